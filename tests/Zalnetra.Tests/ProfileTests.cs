/*
 * Runs the settings page's profile editor as a user would: a device is picked in
 * "sourceFormatCombo", a profile is picked in "targetPresetCombo", the Add, Edit or Delete handler
 * is invoked by name, and the ProfileForm that opens is filled in and confirmed through its
 * private controls. Each save is checked in the shipped profile XML, in the window's profile lists
 * and through the controller's GetProfile. The shipped XML is read before each test and written
 * back in its finally block, so edits do not carry over to other tests. Message boxes are answered
 * by Dialogs, which polls the open forms with a timer while the action runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Shipped profile files under the program folder; the tests change them and restore them
        /// afterwards.
        /// </summary>
        static readonly string IpodFile = Path.Combine(TestApp.Folder, "Profiles/Video/iPod.xml");
        static readonly string PspFile = Path.Combine(TestApp.Folder, "Profiles/Video/PSP.xml");

        [Fact]
        public void IpodProfileIsAddedRenamedAndDeletedFromTheSettingsPage()
        {
            // Snapshots taken before the window starts, so the finally block can write back the
            // original text.
            string shipped = File.ReadAllText(IpodFile);
            string pspShipped = File.ReadAllText(PspFile);
            MainForm form = TestApp.Start();
            try
            {
                ComboBox profiles = Combo(form, "targetPresetCombo");
                ShowDevice(form, "iPod");

                // "Standard" is the template: its "Original" width and height go through the checks.
                Save(OpenEditor(form, "AddProfile", "Standard"), "Test A", null);
                Save(OpenEditor(form, "AddProfile", "Standard"), "Test B", null);
                Assert.Contains("name=\"Test A\"", File.ReadAllText(IpodFile));
                Assert.True(profiles.Items.Contains("Test B"));

                // Renaming "Test A", which is not the last entry, takes the old name out of every list.
                Save(OpenEditor(form, "EditProfile", "Test A"), "Test C", "1000");
                string xml = File.ReadAllText(IpodFile);
                Assert.DoesNotContain("name=\"Test A\"", xml);
                // The renamed entry keeps an encoder attribute alongside its new name.
                Assert.Contains("name=\"Test C\" encoder=\"iPod 1-Pass - FFmpeg MINB\"", xml);
                // Profiles are keyed by device and name joined with "|".
                Assert.Equal(1000, TestApp.Controller(form).GetProfile("iPod|Test C").GetVideoBitrate());
                foreach (string list in new[] { "targetPresetCombo", "resolutionCombo", "qualityComboBox" })
                {
                    // The list name is passed as the failure message to show which list still
                    // holds the old name.
                    Assert.False(Combo(form, list).Items.Contains("Test A"), list);
                    Assert.True(Combo(form, list).Items.Contains("Test B"));
                    Assert.True(Combo(form, list).Items.Contains("Test C"));
                }

                foreach (string name in new[] { "Test B", "Test C" })
                {
                    profiles.SelectedItem = name;
                    // Answer clicks Yes on the confirmation box and returns its text, which ends
                    // with the profile name.
                    Assert.Equal("Are you sure you want to delete the profile: " + name, Dialogs.Answer(DialogResult.Yes, () => TestApp.Handle(form, "DeleteProfile")));
                }
                Assert.DoesNotContain("Test", File.ReadAllText(IpodFile));
                Assert.False(profiles.Items.Contains("Test C"));
                Assert.Null(TestApp.Controller(form).GetProfile("iPod|Test C"));

                // The PSP's AVC level 2.1 offers 480x272, so its shipped profile at that size saves.
                ShowDevice(form, "PSP");
                ProfileForm editor = OpenEditor(form, "EditProfile", "AVC 480x272");
                // A null answer means no message box appeared, so the shipped PSP profile passed
                // the checks and the editor closed.
                Assert.Null(Dialogs.Answer(DialogResult.OK, ((Button)TestApp.Field(editor, "cmdOk")).PerformClick));
                Assert.False(editor.Visible);
            }
            finally
            {
                form.Close();
                File.WriteAllText(IpodFile, shipped);
                File.WriteAllText(PspFile, pspShipped);
            }
        }

        [Fact]
        public void ProfileEditorRefusesATakenNameAndUnsupportedValuesAndSavesNothing()
        {
            string shipped = File.ReadAllText(IpodFile);
            MainForm form = TestApp.Start();
            try
            {
                ShowDevice(form, "iPod");
                ProfileForm editor = OpenEditor(form, "AddProfile", "MPEG-4 320x240");
                Button ok = (Button)TestApp.Field(editor, "cmdOk");

                Text(editor, "txtGPName", "Standard");
                // Each refusal shows a message box and leaves the editor open, so the next check
                // can run in the same editor.
                Assert.StartsWith("A Profile with that name already exists.", Dialogs.Answer(DialogResult.OK, ok.PerformClick));

                Text(editor, "txtGPName", "Too Big");
                Text(editor, "cmbV1RWidth", "720");
                Text(editor, "cmbV1RHeight", "480");
                Assert.StartsWith("The resolution you have chosen is not supported.", Dialogs.Answer(DialogResult.OK, ok.PerformClick));

                // The resolution is set back to a valid one, so only the audio bitrate can be
                // refused.
                Text(editor, "cmbV1RWidth", "320");
                Text(editor, "cmbV1RHeight", "240");
                Text(editor, "cmbA1PBitrate", "256");
                Assert.StartsWith("The bitrate you have chosen is not supported.", Dialogs.Answer(DialogResult.OK, ok.PerformClick));

                Assert.True(editor.Visible);
                // None of the refused saves wrote to the file or added a profile.
                Assert.Equal(shipped, File.ReadAllText(IpodFile));
                Assert.Null(TestApp.Controller(form).GetProfile("iPod|Too Big"));
                editor.Close();
            }
            finally
            {
                form.Close();
                File.WriteAllText(IpodFile, shipped);
            }
        }

        static void ShowDevice(MainForm form, string device)
        {
            Combo(form, "sourceFormatCombo").SelectedItem = device;
        }

        /// <summary>
        /// Opens the profile editor through the settings page's Add/Edit handler for the given
        /// profile, as the window's buttons do.
        /// </summary>
        static ProfileForm OpenEditor(MainForm form, string handler, string profile)
        {
            Combo(form, "targetPresetCombo").SelectedItem = profile;
            TestApp.Handle(form, handler);
            // Lets the editor show before the open forms are searched; if no editor is found, the
            // test fails with an exception.
            Application.DoEvents();
            foreach (Form open in Application.OpenForms)
                if (open is ProfileForm)
                    return (ProfileForm)open;
            throw new InvalidOperationException("no profile editor");
        }

        static void Save(ProfileForm editor, string name, string videoBitrate)
        {
            Text(editor, "txtGPName", name);
            if (videoBitrate != null)
                Text(editor, "cmbV1BBitrate", videoBitrate);
            ((Button)TestApp.Field(editor, "cmdOk")).PerformClick();
            // After the click, a hidden editor means the values were accepted and the editor
            // closed.
            Application.DoEvents();
            Assert.False(editor.Visible);
        }

        static void Text(Form owner, string control, string text)
        {
            ((Control)TestApp.Field(owner, control)).Text = text;
        }

        static ComboBox Combo(MainForm form, string name)
        {
            return (ComboBox)TestApp.Field(form, name);
        }
    }

    /// <summary>
    /// Answers the message box the action shows (Mono's message box is a modal form) and returns
    /// its text; null when none was shown.
    /// </summary>
    static class Dialogs
    {
        /// <summary>
        /// Runs the action on the calling thread; a message box it opens blocks inside the action,
        /// and the Windows Forms timer's ticks run within that modal loop. Every 100 ms a tick
        /// looks for the message box form by its type name, reads its private text field and sets
        /// DialogResult, which closes the box. The timer is stopped after the action, so a later
        /// dialog is not answered; if no box appeared, the text stays null.
        /// </summary>
        public static string Answer(DialogResult result, Action action)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        text = (string)TestApp.Field(open, "msgbox_text");
                        open.DialogResult = result;
                        return;
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return text;
        }
    }
}
