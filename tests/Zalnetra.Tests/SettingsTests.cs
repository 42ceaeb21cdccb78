/*
 * Checks that settings saved by the main window are written to Settings/Program.xml under the test
 * folder and shown again by a new window. Each test runs a first window and closes it. It then
 * opens another with no arguments through Restart and compares control texts. The first start also
 * creates default folders under the user's Personal folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class SettingsTests
    {
        static string Stored()
        {
            return File.ReadAllText(Path.Combine(TestApp.Folder, "Settings/Program.xml"));
        }

        /// <summary>
        /// Shows the window and pumps pending messages so its load-time handlers have filled the
        /// controls before they are read.
        /// </summary>
        static MainForm Restart()
        {
            MainForm form = new MainForm(new string[0]);
            form.Show();
            Application.DoEvents();
            return form;
        }

        static string Box(MainForm form, string name)
        {
            return ((Control)TestApp.Field(form, name)).Text;
        }

        [Fact]
        public void FirstStartFillsAndCreatesTheDefaultFoldersAndALaterStartKeepsThem()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string dsFolder = Path.Combine(home, "Converted Videos/DS/MPEG4");
            // Only an empty folder is deleted, so anything kept there survives while the test can
            // still see the first start create it again.
            if (Directory.Exists(dsFolder) && Directory.GetFileSystemEntries(dsFolder).Length == 0)
                Directory.Delete(dsFolder);
            MainForm form = TestApp.Start(firstRun: true);
            try
            {
                Assert.Contains("<firstRun>false</firstRun>", Stored());
                // The default path is joined with backslashes after the home folder, so the stored
                // text is compared in exactly that form.
                Assert.Contains("<h264>" + home + "\\Converted Videos\\iPod\\H264</h264>", Stored());
                Assert.True(Directory.Exists(dsFolder));
                Assert.True(Directory.Exists(Path.Combine(home, "Video Downloads")));
            }
            finally
            {
                // Closing every open form covers any extra window the first start opened; the list
                // is copied first because closing a form removes it from OpenForms during the
                // loop.
                foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
                    open.Close();
            }

            form = Restart();
            try
            {
                Assert.Equal(home + "\\Converted Videos\\iPod\\H264", Box(form, "emailBox"));
                Assert.Equal(home + "\\Video Downloads", Box(form, "iPhoneTextBoxFour"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ValuesSavedOnTheSettingsPagesAndOnClosingAreShownAfterARestart()
        {
            MainForm form = TestApp.Start();
            try
            {
                ((Control)TestApp.Field(form, "emailBox")).Text = "/videos/ipod";
                ((Control)TestApp.Field(form, "shortcutKeyBox")).Text = "10042";
                ((Control)TestApp.Field(form, "iPhoneTextBoxFour")).Text = "/videos/downloads";
                ((Control)TestApp.Field(form, "ffmpegPathBox")).Text = "7";
                ((Control)TestApp.Field(form, "attachPathBox")).Text = "/media/iphone";
                ((Control)TestApp.Field(form, "appleTvTextBoxOne")).Text = "/media/appletv";
                ((ColumnHeader)TestApp.Field(form, "fileNameColumn")).Width = 321;
                // Both settings pages are saved through their handlers before the window closes,
                // and the restart below checks every value set above.
                TestApp.Handle(form, "OnSaveAllSettingsClick");
                TestApp.Handle(form, "OnSaveSourceSettingsClick");
            }
            finally
            {
                form.Close();
            }

            form = Restart();
            try
            {
                Assert.Equal("/videos/ipod", Box(form, "emailBox"));
                Assert.Equal("10042", Box(form, "shortcutKeyBox"));
                Assert.Equal("/videos/downloads", Box(form, "iPhoneTextBoxFour"));
                Assert.Equal("7", Box(form, "ffmpegPathBox"));
                // The output path asked for iPod H.264 comes back as the text typed into emailBox.
                Assert.Equal("/videos/ipod", TestApp.Controller(form).GetOutputPath("iPod", "H.264"));
                Assert.Equal(321, ((ColumnHeader)TestApp.Field(form, "fileNameColumn")).Width);
                // Each device with a stored drive is listed on the library page.
                Assert.Equal(new[] { "iPhone", "AppleTV" }, ((ListView)TestApp.Field(form, "deviceListView")).Items.Cast<ListViewItem>().Select(i => i.Text));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
