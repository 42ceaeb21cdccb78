/*
 * Runs the iPod, iPhone and AppleTV conversion flows from a freshly started window and checks what
 * lands on disk. Start points every output folder of the three devices at one temp folder, sets
 * the iTunes option and hooks the header and percentage labels so their changes are recorded. Each
 * test then queues clips through Job.Queue, and Job.Run blocks until the controller reports the
 * converter idle, closing and recording any failure dialog on the way. The asserts read the
 * results back through ffprobe (codec, size, bitrate, title tag) and compare the recorded headers,
 * progress and dialogs. Every test closes the form in finally, so a failed assert still shuts the
 * window.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    /// <summary>
    /// The iPod, iPhone and AppleTV encoder flows, each run from the program's start: files are
    /// queued through the bridge as the window's queue button does, and the device's output
    /// folder is checked with ffprobe.
    /// </summary>
    public class AppleFlowTests
    {
        [Fact]
        public void IpodOnePassConvertsAndTheNextQueuedFileFollows()
        {
            Job job = Start("ipod-1pass", "iPod", false);
            try
            {
                job.Queue(job.Clip("in.avi", "320:240", 5), "Standard", "first");
                // A 640x480 source under the "MPEG-4 320x240" profile is expected back at 320x240.
                // The one-second clip passes 0 as the bitrate, so AssertVideo skips that check.
                job.Queue(job.Clip("next.avi", "640:480", 1), "MPEG-4 320x240", "second");
                job.Run();
                // The five-second noisy clip must land between 268 and 499 kbit/s: 384 * 7 / 10
                // and 384 * 13 / 10 in integer arithmetic.
                job.AssertVideo("first.mp4", "h264", 320, 240, 384);
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
                job.AssertProgressShown();
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void IpodTwoPassMuxesLevel3AndAddsToItunes()
        {
            // A 16:9 source over 640x480 is fitted to 640x360, then to 624x352 for mod 16 (only
            // when MediaInfo's aspect line reads exactly 1.778).
            Job job = Start("ipod-2pass", "iPod", true);
            try
            {
                job.Queue(job.Clip("in.avi", "704:396", 5), "H.264 640x480 (2-Pass)", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                // 624x352 is the mod-16 fit of 640x360 that the comment above describes. The
                // bitrate must fall between 537 and 998 kbit/s around 768.
                job.AssertVideo("first.mp4", "h264", 624, 352, 768);
                job.AssertMuxedWithTitle("first");
                job.AssertVideo("second.mp4", "h264", 320, 240, 0);
                job.AssertProgressShown();
                // Start passed addToItunes true for this test, so the iTunes header is expected
                // among the recorded headers.
                Assert.Contains("Adding Converted Video to iTunes Library", job.Headers);
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void IphoneOnePassConvertsAndTheNextQueuedFileFollows()
        {
            Job job = Start("iphone-1pass", "iPhone", false);
            try
            {
                job.Queue(job.Clip("in.avi", "320:240", 5), "Standard", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                // Unlike the iPod's Standard profile, which gives h264, the iPhone's Standard is
                // expected to produce MPEG-4 at about 768 kbit/s.
                job.AssertVideo("first.mp4", "mpeg4", 320, 240, 768);
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
                job.AssertProgressShown();
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void IphoneTwoPassMuxesH264AndTheNextQueuedFileFollows()
        {
            Job job = Start("iphone-2pass", "iPhone", false);
            try
            {
                // The 4:3 480x360 source is expected at 426x320: it keeps its shape within 320
                // rows, since 480 * 320 / 360 = 426.67.
                job.Queue(job.Clip("in.avi", "480:360", 5), "H.264 480x320 (2-Pass)", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                job.AssertVideo("first.mp4", "h264", 426, 320, 768);
                job.AssertMuxedWithTitle("first");
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
                job.AssertProgressShown();
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void AppleTvOnePassConvertsAndAddsToItunes()
        {
            Job job = Start("appletv-1pass", "AppleTV", true);
            try
            {
                job.Queue(job.Clip("in.avi", "320:240", 5), "Standard", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                // The AppleTV Standard profile is checked at 1500 kbit/s, which allows 1050 to
                // 1950.
                job.AssertVideo("first.mp4", "mpeg4", 320, 240, 1500);
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
                job.AssertProgressShown();
                Assert.Contains("Adding Converted Video to iTunes Library", job.Headers);
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void AppleTvTwoPassMuxesLevel3AndTheNextQueuedFileFollows()
        {
            Job job = Start("appletv-2pass", "AppleTV", false);
            try
            {
                // The 320x240 source is expected to stay 320x240 under the 640x480 profile rather
                // than be enlarged.
                job.Queue(job.Clip("in.avi", "320:240", 5), "H.264 640x480 (2-Pass)", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                job.AssertVideo("first.mp4", "h264", 320, 240, 1500);
                // Profile is read straight from ffprobe's "profile" entry, since AssertVideo does
                // not compare it.
                Assert.Equal("Main", job.Probe("first.mp4")["profile"]);
                job.AssertMuxedWithTitle("first");
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
                job.AssertProgressShown();
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void FfmpegFailureLinesEndTheJobWithTheFlowsMessage()
        {
            // "Could not open" (the output folder is missing) and "Error while opening codec for
            // output stream" (x264 refuses an odd size that fits the profile and is kept).
            Job job = Start("ffmpeg-failures", "iPhone", false);
            try
            {
                // Points only the iPod's H.264 folder at a subfolder that is never created. The
                // iPod Standard profile produces h264 (as the first test shows), so the first job
                // writes there.
                TestApp.Controller(job.Form).GetSettings().GetRunSettings().GetIpodMine().SetFolderH264(Path.Combine(job.Folder, "missing"));
                // The device argument overrides the test's iPhone default for this one entry.
                job.Queue(job.Clip("in.avi", "320:240", 1), "Standard", "first", "iPod");
                // 321x241 is odd in both dimensions. Under the iPhone 2-pass profile it is
                // expected to reach x264 unchanged.
                job.Queue(job.Clip("odd.avi", "321:241", 1), "H.264 480x320 (2-Pass)", "second");
                job.Run();
                // Dialogs hold "title: first line" in the order the timer closed them, so this
                // also checks that the iPod job failed before the iPhone one.
                Assert.Equal(new[] {
                    "Failed to Convert Video: Your converted video could not be created in the specified directory.",
                    "Failed to Convert Video: Your video could not be converted due to a bad bitrate, framerate or resolution setting." }, job.Dialogs.ToArray());
                // The pattern "*.mp4*" also matches FFmpeg's intermediate ".mp4-1" files, so
                // neither finished nor half-written outputs may remain anywhere below the folder.
                Assert.Empty(Directory.GetFiles(job.Folder, "*.mp4*", SearchOption.AllDirectories));
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void MissingInputEndsTheJobAndTheNextQueuedFileFollows()
        {
            // Nothing is encoded; the only failure the AppleTV flows report is the iTunes step's.
            Job job = Start("missing-input", "AppleTV", true);
            try
            {
                // The input path is never created.
                job.Queue(Path.Combine(job.Folder, "gone.avi"), "H.264 640x480 (2-Pass)", "first");
                job.Queue(job.Clip("next.avi", "320:240", 1), "Standard", "second");
                job.Run();
                // Exactly one dialog is expected; a second would mean the missing input was
                // reported by another step.
                Assert.Equal(new[] { "Failed to Add Video to iTunes: Your converted video could not be added to your iTunes Library." }, job.Dialogs.ToArray());
                Assert.False(File.Exists(Path.Combine(job.Folder, "first.mp4")));
                job.AssertVideo("second.mp4", "mpeg4", 320, 240, 0);
            }
            finally
            {
                job.Form.Close();
            }
        }

        [Fact]
        public void LengthComesFromFfmpegAndSizeFromTheMaxResolutionWhenMediaInfoCannotReadTheFile()
        {
            // MediaInfo prints an empty PlayTime and no picture lines for NUT files.
            Job job = Start("mediainfo-unread", "AppleTV", false);
            try
            {
                job.Queue(job.Clip("in.nut", "320:240", 5), "Standard", "first");
                job.Run();
                // The 320x240 source is expected at 640x480, the size used when MediaInfo reports
                // no picture lines. The bitrate is unchecked (0).
                job.AssertVideo("first.mp4", "mpeg4", 640, 480, 0);
                job.AssertProgressShown();
                // Either 4 or 5 seconds is accepted for the length FFmpeg reports for the
                // five-second clip.
                Assert.Matches("MSG - FFmpeg - Video Length is [45]s", job.Log());
            }
            finally
            {
                job.Form.Close();
            }
        }

        static Job Start(string name, string device, bool addToItunes)
        {
            Job job = new Job();
            job.Device = device;
            // Other checkouts' test runs use the same temp folder names at the same time.
            job.Folder = TestApp.TempFolder(name + "-" + TestApp.Folder.GetHashCode().ToString("x"));
            // The settings below are changed on the running program, after it has started.
            job.Form = TestApp.Start();
            var run = TestApp.Controller(job.Form).GetSettings().GetRunSettings();
            run.GetIpodMine().SetFolderMp4(job.Folder);
            run.GetIpodMine().SetFolderH264(job.Folder);
            // The iPhone flows take the iPod's iTunes setting too.
            run.GetIpodMine().SetAutoItunesAdd(addToItunes);
            run.GetIphoneMine().SetFolderMp4(job.Folder);
            run.GetIphoneMine().SetFolderH264(job.Folder);
            run.GetApppleTvMine().SetFolderMp4(job.Folder);
            run.GetApppleTvMine().SetFolderH264(job.Folder);
            run.GetApppleTvMine().SetAutoItunesAdd(addToItunes);
            ((CheckBox)TestApp.Field(job.Form, "overwriteCheck")).Checked = true;
            // The header and percentage labels the bridge's setters write to, as they change.
            Label header = (Label)TestApp.Field(job.Form, "remainingLabel");
            // TextChanged fires each time a setter writes the label, so Headers keeps the full
            // history, not only the last text. The lock on job pairs with lock(this) in
            // AssertProgressShown.
            header.TextChanged += (s, e) => { lock (job) job.Headers.Add(header.Text); };
            ((Label)TestApp.Field(job.Form, "elapsedLabel")).TextChanged += (s, e) => { lock (job) job.Progress.Add(header.Text + ": " + ((Label)s).Text); };
            return job;
        }

        /// <summary>
        /// Per-test state: the window, the default device, the shared output folder, and what the
        /// label and dialog hooks have recorded.
        /// </summary>
        class Job
        {
            public MainForm Form;
            public string Device;
            public string Folder;
            public List<string> Progress = new List<string>();
            public List<string> Headers = new List<string>();
            public List<string> Dialogs = new List<string>();

            // A noisy clip, so that the encoders reach the profile's bitrate.
            public string Clip(string name, string size, int seconds)
            {
                // For example, Clip("in.avi", "320:240", 5) passes "-t 5 -vf
                // scale=320:240,setsar=1,noise=alls=8:allf=t -q:v 4". setsar=1 gives square
                // pixels, so the requested size is also the display size.
                return TestApp.MakeClip(Folder, name, "-t " + seconds + " -vf scale=" + size + ",setsar=1,noise=alls=8:allf=t -q:v 4");
            }

            // As the window's queue button does.
            public void Queue(string file, string profile, string title, string device = null)
            {
                // device ?? Device lets one entry use another device than the test's, as the
                // ffmpeg-failures test does with "iPod".
                TestApp.Bridge(Form).UpdateEntry(file, device ?? Device, profile, title);
            }

            /// <summary>
            /// Waits until the queue is done. The flows' failure dialogs are modal message boxes
            /// on the window's thread, which hold the job until closed: a timer there records each
            /// ("title: first line") and closes it.
            /// </summary>
            public void Run()
            {
                // A closed box may still be listed on the next tick, so seen keeps each one from
                // being recorded twice.
                HashSet<Form> seen = new HashSet<Form>();
                using (Timer closer = new Timer { Interval = 100 })
                {
                    closer.Tick += delegate
                    {
                        // The loop walks backwards because Close can remove the box from
                        // Application.OpenForms while the loop is still running.
                        for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                        {
                            Form box = Application.OpenForms[i];
                            if (box is MainForm || !box.Visible || !seen.Add(box))
                                continue;
                            // Reads the box's msgbox_text field directly; only its first line goes
                            // into Dialogs.
                            string text = (string)TestApp.Field(box, "msgbox_text");
                            Dialogs.Add(box.Text + ": " + text.Split('\n')[0]);
                            box.Close();
                        }
                    };
                    closer.Start();
                    // Leaving the using block disposes the timer, so no dialog is closed after the
                    // wait ends.
                    TestApp.WaitFor(() => TestApp.Controller(Form).IsConverterIdle(), 180);
                }
            }

            public string Log()
            {
                return ((RichTextBox)TestApp.Field(Form, "logBox")).Text;
            }

            public Dictionary<string, string> Probe(string name)
            {
                // With nw=1, ffprobe prints bare key=value lines. The title tag comes out as
                // "TAG:title=first" and is stored under "title".
                string text = TestApp.Output("ffprobe", "-v error -select_streams v:0 -show_entries stream=codec_name,profile,width,height,bit_rate:format_tags=title -of default=nw=1 \"" + Path.Combine(Folder, name) + "\"");
                var values = new Dictionary<string, string>();
                foreach (string line in text.Split('\n'))
                    if (line.Contains("="))
                        values[line.Substring(0, line.IndexOf('=')).Replace("TAG:", "")] = line.Substring(line.IndexOf('=') + 1);
                return values;
            }

            /// <summary>
            /// Codec and size, and the video bitrate within 30% of the profile's (kbit/s; 0 = not
            /// checked, for the one-second clips).
            /// </summary>
            public void AssertVideo(string name, string codec, int width, int height, int kbits)
            {
                var video = Probe(name);
                // Codec and size are compared as one string, such as "h264 320x240", so a failure
                // shows all three at once.
                Assert.Equal(codec + " " + width + "x" + height, video["codec_name"] + " " + video["width"] + "x" + video["height"]);
                if (kbits != 0)
                    Assert.InRange(int.Parse(video["bit_rate"]) / 1000, kbits * 7 / 10, kbits * 13 / 10);
            }

            // NicMP4Box wrote the file with its title tag and FFmpeg's "-1" file is gone.
            public void AssertMuxedWithTitle(string title)
            {
                // The title is looked up under "title", the key Probe stores after dropping the
                // "TAG:" prefix.
                Assert.Equal(title, Probe(title + ".mp4")["title"]);
                Assert.False(File.Exists(Path.Combine(Folder, title + ".mp4-1")));
                Assert.Contains("Muxing - Writing A/V Streams of " + title, Headers);
            }

            // FFmpeg's progress, not only the muxer's.
            public void AssertProgressShown()
            {
                // Matches an entry such as "Converting ...: 42%". An entry ending in " 0%" does
                // not count, so FFmpeg must have reported real progress.
                lock (this)
                    Assert.Contains(Progress, p => p.StartsWith("Converting") && p.EndsWith("%") && !p.EndsWith(" 0%"));
            }
        }
    }
}
