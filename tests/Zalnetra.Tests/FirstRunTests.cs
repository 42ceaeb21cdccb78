/*
 * Checks the first-run wizard that the "-PSP" switch brings up on a first start, and what its
 * Finish button stores and applies. Each test starts the main window, finds the wizard among the
 * visible open forms, drives its controls by field name and closes the window in finally. The last
 * test restarts with the saved settings to show that the wizard appears only once.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class FirstRunTests
    {
        static Control Get(Form form, string name)
        {
            return (Control)TestApp.Field(form, name);
        }

        /// <summary>
        /// Returns the first visible wizard window, or null when none is shown, so tests can assert
        /// both that it opened and that Finish closed it.
        /// </summary>
        static FirstRunForm OpenWizard()
        {
            foreach (Form open in Application.OpenForms)
                if (open is FirstRunForm && open.Visible)
                    return (FirstRunForm)open;
            return null;
        }

        [Fact]
        public void FirstStartWithoutTheDeviceSwitchShowsNoWizardAndLeavesTheWindowEnabled()
        {
            // The true argument marks a first start; with no device switch, no wizard appears and
            // the window stays usable.
            MainForm form = TestApp.Start(true);
            try
            {
                Assert.Null(OpenWizard());
                Assert.True(form.Enabled);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void FinishWithNoPspFolderAddsNoPspToTheDeviceList()
        {
            // Clicking Finish straight away, with no PSP folder given, must leave the device list
            // empty.
            MainForm form = TestApp.Start(true, "-PSP");
            try
            {
                ((Button)Get(OpenWizard(), "cmdFinish")).PerformClick();
                Application.DoEvents();
                Assert.Empty(((ListView)Get(form, "deviceListView")).Items);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void FirstPspStartShowsTheWizardItsFinishSavesFirmwareAndFolderAndTheNextStartSkipsIt()
        {
            string pspFolder = TestApp.TempFolder("first-run-psp");
            // The window is disabled while the wizard is open, but only once it is shown: under
            // Mono a window disabled before it exists takes no mouse input when enabled again.
            TestApp.WriteSettings(true);
            // Constructed and shown by hand rather than through TestApp.Start, so the window can
            // be checked as enabled before Show and disabled once the wizard is up.
            MainForm form = new MainForm(new[] { "-PSP" });
            Assert.True(form.Enabled);
            form.Show();
            Application.DoEvents();
            try
            {
                FirstRunForm wizard = OpenWizard();
                Assert.NotNull(wizard);
                Assert.False(form.Enabled);
                // The search looks at drive letters, so on this machine it finds no PSP and the
                // folder is given by hand.
                Assert.True(Get(wizard, "lblPSPDirNotFound").Visible);
                ((CheckBox)Get(wizard, "chkPSPDir")).Checked = true;
                // Ticking the manual-folder box is what enables the folder combo, which then takes
                // the path as typed text.
                Assert.True(Get(wizard, "cmbPSPDir").Enabled);
                Get(wizard, "cmbPSPDir").Text = pspFolder;
                ((ComboBox)Get(wizard, "cmbPSPFw")).SelectedItem = "2.50";
                ((Button)Get(wizard, "cmdFinish")).PerformClick();
                Application.DoEvents();

                Assert.Null(OpenWizard());
                Assert.True(form.Enabled);
                // Whitespace between tags is removed so the Contains checks can match consecutive
                // elements however the file is indented.
                string stored = Regex.Replace(File.ReadAllText(Path.Combine(TestApp.Folder, "Settings/Program.xml")), ">\\s+<", "><");
                // Finish writes the folder, firmware and the other device values side by side in
                // this order, while the profile is checked as its own element.
                Assert.Contains("<DeviceFolder>" + pspFolder + "</DeviceFolder><LegacyVideo>true</LegacyVideo><VideoNumber>10001</VideoNumber><Firmware>2.50</Firmware>", stored);
                Assert.Contains("<Profile>Fw2.00+ AVC 320x240 768kbps Stereo/128kbps</Profile>", stored);
                // The saved values also show in the main window right away, with PSP listed and
                // selected and the wizard's profile as the quality.
                Assert.Equal(pspFolder, Get(form, "shortcutsBox").Text);
                Assert.Equal("2.50", Get(form, "iPhoneComboBox").Text);
                Assert.Equal("PSP", ((ListView)Get(form, "deviceListView")).Items[0].Text);
                Assert.True(((CheckBox)Get(form, "shortcutsEnabledCheck")).Checked);
                Assert.Equal("PSP", Get(form, "formatComboBox").Text);
                Assert.Equal("Fw2.00+ AVC 320x240 768kbps Stereo/128kbps", Get(form, "qualityComboBox").Text);

                // "Add Videos..." converts with the wizard's profile into the PSP's AVC folder.
                string output = TestApp.TempFolder("first-run-out");
                Zalnetra.Core.AppController controller = TestApp.Controller(form);
                // PSP AVC output is sent to a temp folder, and the queued clip must produce
                // exactly one file matching the pattern, where ? matches any single character.
                controller.GetSettings().GetRunSettings().GetPspMine().SetFolderAvc(output);
                TestApp.Bridge(form).RemoveItems(new[] { TestApp.MakeClip(TestApp.TempFolder("first-run-in"), "clip.avi") });
                TestApp.WaitFor(() => controller.IsConverterIdle(), 120);
                Assert.Single(Directory.GetFiles(output, "MAQ1000?.mp4"));
            }
            finally
            {
                form.Close();
            }

            // A second window reads the saved settings; the wizard must not reappear, and the
            // stored folder and firmware are shown again.
            form = new MainForm(new[] { "-PSP" });
            form.Show();
            Application.DoEvents();
            try
            {
                Assert.Null(OpenWizard());
                Assert.True(form.Enabled);
                Assert.Equal(pspFolder, Get(form, "shortcutsBox").Text);
                Assert.Equal("2.50", Get(form, "iPhoneComboBox").Text);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
