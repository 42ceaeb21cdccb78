/*
 * Drives the main window end to end through its private controls and the conversion bridge,
 * running real ffmpeg conversions on generated clips and checking the results with ffprobe, ps and
 * the stored job list. Each test starts a fresh window with TestApp.Start and points the H.264
 * output folder at a temp folder through the settings. It then queues clips and polls until the
 * converter reports idle. The window is closed in finally, so a failed assert still tears it down.
 * The helpers read the encoder's nice value and the queue's job titles, so scheduling and priority
 * can be checked while ffmpeg runs.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Conversion.Video;
using Zalnetra.Core;
using Zalnetra.Win32;

namespace Zalnetra.Tests
{
    public class ConversionQueueTests
    {
        /// <summary>
        /// Prints the chosen fields of the first video stream as bare comma-separated values, so a
        /// 320x240 H.264 file yields "h264,320,240"; the format=duration entry used later yields a
        /// plain number of seconds instead.
        /// </summary>
        static string Probe(string file, string entries = "stream=codec_name,width,height")
        {
            return TestApp.Output("ffprobe", "-v error -select_streams v:0 -show_entries " + entries + " -of csv=p=0 \"" + file + "\"").Trim();
        }

        // The nice value of the running ffmpeg (ps ends with 1 while none runs).
        static string EncoderNice()
        {
            return TestApp.Output("ps", "-o ni= -C ffmpeg", false).Trim();
        }

        static string Titles(AppController controller)
        {
            // Reaches the private job list through the queue object the controller holds; titles
            // are joined with single spaces in queue order, so an empty queue gives an empty
            // string after Trim.
            System.Collections.ArrayList jobs = (System.Collections.ArrayList)TestApp.Field(TestApp.Field(controller, "conversionQueue"), "jobs");
            string titles = "";
            foreach (ConversionJob job in jobs)
                titles += job.GetTitle() + " ";
            return titles.Trim();
        }

        [Fact]
        public void TwoOpenedFilesConvertOneAfterTheOtherWithTheDefaultProfileAndTheConsoleShowsTheToolsLines()
        {
            MainForm form = TestApp.Start();
            try
            {
                string input = TestApp.TempFolder("queue-in");
                string output = TestApp.TempFolder("queue-out");
                AppController controller = TestApp.Controller(form);
                controller.GetSettings().GetRunSettings().GetIpodMine().SetFolderH264(output);
                ((CheckBox)TestApp.Field(form, "useDefaultsCheck")).Checked = true;
                ((CheckBox)TestApp.Field(form, "overwriteCheck")).Checked = true;
                ProgressBar bar = (ProgressBar)TestApp.Field(form, "conversionProgress");
                int progress = 0;
                // Captured before any work because the counter is static, so the end can check
                // that exactly one power-off request came from this run whatever earlier tests
                // did.
                int powerOffs = PowerControl.PowerOffRequests;
                string a = TestApp.MakeClip(input, "a.avi");
                string b = TestApp.MakeClip(input, "b.avi");
                // The tools' lines reach the log box (the console) on the window's thread only.
                Control logBox = (Control)TestApp.Field(form, "logBox");
                int windowThread = Thread.CurrentThread.ManagedThreadId;
                bool offThread = false;
                // Any change made from another thread sets the flag, and it is never reset, so a
                // single stray update anywhere in the run fails the final assert.
                logBox.TextChanged += delegate { offThread |= Thread.CurrentThread.ManagedThreadId != windowThread; };

                // Both clips given here end up converted, and the converter is already busy when
                // the call returns.
                TestApp.Bridge(form).RemoveItems(new string[] { a, b });
                Assert.False(controller.IsConverterIdle());
                Assert.Single(((ListView)TestApp.Field(form, "fileList")).Items);

                // Keeps the highest bar value seen while polling, because a single read once the
                // converter is idle could find the bar back at zero and miss that progress was
                // shown.
                TestApp.WaitFor(() => { progress = System.Math.Max(progress, bar.Value); return controller.IsConverterIdle(); }, 120);
                Assert.True(progress > 0);
                Assert.Equal("h264,320,240", Probe(Path.Combine(output, "a.mp4")));
                Assert.Equal("h264,320,240", Probe(Path.Combine(output, "b.mp4")));
                // a.mp4 written no later than b.mp4 shows the jobs ran in the order they were
                // given.
                Assert.True(File.GetLastWriteTime(Path.Combine(output, "a.mp4")) <= File.GetLastWriteTime(Path.Combine(output, "b.mp4")));
                Assert.Equal(powerOffs + 1, PowerControl.PowerOffRequests);
                string log = logBox.Text;
                // The log must hold the launched command line, ffmpeg's own output and the
                // completion message, so both tool output and status reach the console.
                Assert.Contains("EXEC:", log);
                Assert.Contains("Stream mapping:", log);
                Assert.Contains("Conversion Complete", log);
                Assert.False(offThread);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AutomaticQueueNeedsZalnetraExeThenATickConvertsANewClipAndAMissingFolderStillGetsTheNextTick()
        {
            MainForm form = TestApp.Start();
            try
            {
                string watched = TestApp.TempFolder("watched");
                string output = TestApp.TempFolder("watched-out");
                AppController controller = TestApp.Controller(form);
                controller.GetSettings().GetRunSettings().GetIpodMine().SetFolderH264(output);
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)TestApp.Field(form, "queueTimer");
                CheckBox autoQueue = (CheckBox)TestApp.Field(form, "autoQueueCheckBox");
                TextBox zalnetraFolder = (TextBox)TestApp.Field(form, "installPathTextBox");
                TextBox watchedFolder = (TextBox)TestApp.Field(form, "sourceTextBox");

                // A folder under the test root is given as the install path; saving with it makes
                // the automatic queue option available.
                zalnetraFolder.Text = Path.Combine(TestApp.Folder, "Tools", "Zalnetra");
                TestApp.Handle(form, "OnSaveSourceSettingsClick");
                Assert.True(autoQueue.Enabled);
                autoQueue.Checked = true;
                watchedFolder.Text = watched;
                ((TextBox)TestApp.Field(form, "ffmpegPathBox")).Text = "1";
                // Saving again with the box checked and a watched folder set starts the queue
                // timer.
                TestApp.Handle(form, "OnSaveSourceSettingsClick");
                Assert.True(timer.Enabled);
                TestApp.MakeClip(watched, "new.avi");
                // The tick handler is called directly instead of waiting for the timer, so the new
                // clip is picked up at once and converted into the output folder.
                TestApp.Handle(form, "OnQueueTimerTick");
                TestApp.WaitFor(() => controller.IsConverterIdle(), 120);
                Assert.Equal("h264,320,240", Probe(Path.Combine(output, "new.mp4")));

                // A watched folder that does not exist must not stop polling: after the tick the
                // timer is still running.
                watchedFolder.Text = Path.Combine(watched, "not-there");
                TestApp.Handle(form, "OnQueueTimerTick");
                Assert.True(timer.Enabled);

                // Switching the install path to another temp folder and saving again both clears
                // and disables the automatic queue option.
                zalnetraFolder.Text = TestApp.TempFolder("no-zalnetra");
                TestApp.Handle(form, "OnSaveSourceSettingsClick");
                Assert.False(autoQueue.Checked);
                Assert.False(autoQueue.Enabled);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void QueueEditsTakeEffectCancelStartsTheNextAndCpuUsageSetsTheEncodersPriority()
        {
            MainForm form = TestApp.Start();
            try
            {
                string input = TestApp.TempFolder("edits-in");
                string output = TestApp.TempFolder("edits-out");
                AppController controller = TestApp.Controller(form);
                ConversionBridge bridge = TestApp.Bridge(form);
                controller.GetSettings().GetRunSettings().GetIpodMine().SetFolderH264(output);
                ProgressBar bar = (ProgressBar)TestApp.Field(form, "conversionProgress");
                int powerOffs = PowerControl.PowerOffRequests;
                // This clip converts to an output longer than 110 seconds, as the last assert
                // checks, which keeps the encoder running while the priority is changed below.
                string longClip = TestApp.MakeClip(input, "long.avi", "", 120);
                string b = TestApp.MakeClip(input, "b.avi");
                string c = TestApp.MakeClip(input, "c.avi");

                bridge.RemoveItem(longClip);
                // Gives the long clip's job the title "second", which is also the name its output
                // is written under.
                bridge.UpdateEntry(longClip, "iPod", "Standard", "second");
                bridge.RemoveItems(new string[] { b, c });
                // The titles trace each edit: retry on index 2 moves c from last to middle, cancel
                // on index 0 moves second to the middle, RemoveAt(2) drops b, and the edit by id 0
                // renames c.
                Assert.Equal("second b c", Titles(controller));
                bridge.RetryEntry(2);
                Assert.Equal("second c b", Titles(controller));
                bridge.CancelEntry(0);
                Assert.Equal("c second b", Titles(controller));
                bridge.RemoveAt(2);
                bridge.UpdateEntryById(0, "iPod", "Standard", "renamed");
                Assert.Equal("renamed second", Titles(controller));
                // Apply after a queue row was picked and then unpicked changes nothing.
                TestApp.Handle(form, "ShowConvertTab");
                Application.DoEvents();
                ListView fileList = (ListView)TestApp.Field(form, "fileList");
                fileList.Items[0].Selected = true;
                Assert.Equal("Edit Queue Item", ((Control)TestApp.Field(form, "presetGroup")).Text);
                fileList.Items[0].Selected = false;
                TestApp.Handle(form, "ApplyQueueAction");
                Assert.Equal("renamed second", Titles(controller));

                TestApp.WaitFor(() => bar.Value > 0);
                // Clearing empties the job list while the encoder already running keeps going, as
                // the wait for an empty list with the bar still above zero checks.
                bridge.ClearAll();
                TestApp.WaitFor(() => Titles(controller) == "" && bar.Value > 0);
                // No long.mp4 is written because the long clip's output is second.mp4, and b was
                // removed from the queue, so it produces no file.
                Assert.False(File.Exists(Path.Combine(output, "long.mp4")));
                Assert.Equal("h264,320,240", Probe(Path.Combine(output, "renamed.mp4")));
                ComboBox cpuUsage = (ComboBox)TestApp.Field(form, "presetComboBox");
                // Changing the CPU usage choice while ffmpeg runs renices it: BelowNormal gives 10
                // and Low gives 19.
                cpuUsage.SelectedItem = "BelowNormal";
                TestApp.WaitFor(() => EncoderNice() == "10");
                cpuUsage.SelectedItem = "Low";
                TestApp.WaitFor(() => EncoderNice() == "19");
                TestApp.WaitFor(() => controller.IsConverterIdle());
                Assert.True(double.Parse(Probe(Path.Combine(output, "second.mp4"), "format=duration"), System.Globalization.CultureInfo.InvariantCulture) > 110);
                Assert.False(File.Exists(Path.Combine(output, "b.mp4")));
                // Unlike the first test, no power-off request is counted for this run.
                Assert.Equal(powerOffs, PowerControl.PowerOffRequests);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
