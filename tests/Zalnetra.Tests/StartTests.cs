/*
 * Starts the main window, either through TestApp or directly with command-line arguments, and
 * reads its private controls by field name. It checks that the shipped devices and profiles are
 * loaded, that a device switch renames the window and the tray icon, and that closing writes the
 * window bounds and a column width to Settings/Program.xml. A later window built in the same test
 * restores from that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class StartTests
    {
        static object Field(MainForm form, string name)
        {
            return TestApp.Field(form, name);
        }

        [Fact]
        public void MainFormStartsWithTheShippedDevicesAndProfiles()
        {
            MainForm form = TestApp.Start();
            try
            {
                Assert.True(form.Visible);
                Assert.True(form.Enabled);
                Assert.Equal("Standard", TestApp.Controller(form).GetProfile("iPod|Standard").GetName());
                // Each of the eight devices must be in each of the three device lists; the combo
                // and device names are passed as the failure message.
                string[] devices = { "iPod", "iPhone", "AppleTV", "PSP", "PS3", "DS", "Wii", "Xbox360" };
                foreach (string combo in new[] { "presetCombo", "sourceFormatCombo", "formatComboBox" })
                    foreach (string device in devices)
                        Assert.True(((ComboBox)Field(form, combo)).Items.Contains(device), combo + " " + device);
                // The disabled-device list holds one row per device, eight in all.
                Assert.Equal(devices.Length, ((ListView)Field(form, "disabledListView")).Items.Count);
                Assert.Equal("iPod", ((ComboBox)Field(form, "formatComboBox")).Text);
                Assert.Equal("Standard", ((ComboBox)Field(form, "qualityComboBox")).Text);
                Assert.True(((ComboBox)Field(form, "resolutionCombo")).Items.Contains("MPEG-4 320x240"));
                Assert.Equal("No Active Conversion", ((Label)Field(form, "remainingLabel")).Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DeviceSwitchBrandsTheWindow()
        {
            // TestApp.Start runs and closes first; the form under test is then built directly, so
            // the "-PSP" argument reaches its constructor.
            TestApp.Start().Close();
            MainForm form = new MainForm(new[] { "-PSP" });
            form.Show();
            try
            {
                Assert.Equal("PSP Video 9", form.Text);
                Assert.Equal("PSP Video 9", ((NotifyIcon)Field(form, "trayIcon")).Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ClosingSavesTheLayoutAndAMinimizedWindowWaitsInTheTray()
        {
            MainForm form = TestApp.Start();
            // These values are chosen to be checked in the saved file: Left 60, Top 70, Width 850,
            // Height 620, and 222 for the file name column, which is stored under Title.
            form.SetBounds(60, 70, 850, 620);
            ((ColumnHeader)Field(form, "fileNameColumn")).Width = 222;
            form.Close();
            string stored = File.ReadAllText(Path.Combine(TestApp.Folder, "Settings/Program.xml"));
            Assert.Contains("<Top>70</Top>", stored);
            Assert.Contains("<Left>60</Left>", stored);
            Assert.Contains("<Width>850</Width>", stored);
            Assert.Contains("<Height>620</Height>", stored);
            Assert.Contains("<Title>222</Title>", stored);

            // Without a window manager the state can only be set before the window is shown; the
            // toolkit then raises the resize that the minimize handler answers.
            form = new MainForm(new string[0]);
            // The tray menu's first item restores the hidden window.
            form.WindowState = FormWindowState.Minimized;
            form.Show();
            Application.DoEvents();
            try
            {
                NotifyIcon tray = (NotifyIcon)Field(form, "trayIcon");
                Assert.False(form.Visible);
                Assert.True(tray.Visible);

                // The restored window comes back in the normal state, with the bounds and column
                // width that the first window saved on closing.
                ToolStripItem open = ((ContextMenuStrip)Field(form, "trayMenu")).Items[0];
                open.PerformClick();
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.False(tray.Visible);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.Equal(new System.Drawing.Rectangle(60, 70, 850, 620), form.Bounds);
                Assert.Equal(222, ((ColumnHeader)Field(form, "fileNameColumn")).Width);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
