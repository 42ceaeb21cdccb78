using System.IO;
using Xunit;
using Zalnetra.Core;
using Zalnetra.Settings;

namespace Zalnetra.Tests
{
    public class PspFlowTests
    {
        // Each shipped PSP profile runs one of the four PSP flows; the 480x272 ones end with
        // MP4Box -par 1=1:1, which undoes the 34:45 pixel aspect the resize to 480x272 gives.
        [Theory]
        [InlineData("Standard", "mpeg4,320,240,1:1")]
        [InlineData("AVC 2-Pass", "h264,320,240,1:1")]
        [InlineData("AVC 480x272", "h264,480,272,1:1")]
        [InlineData("AVC 480x272 2-Pass", "h264,480,272,1:1")]
        public void EachFlowLeavesTheVideoAndThumbnailNamedByTitle(string profile, string video)
        {
            string dir = TestApp.TempFolder("psp-out");
            MainForm form = TestApp.Start();
            try
            {
                AppController controller = ConvertClip(form, dir, false, profile);
                Assert.Equal(video, Probe(Path.Combine(dir, "My Clip.mp4"), "-select_streams v:0 -show_entries stream=codec_name,width,height,sample_aspect_ratio"));
                Assert.True(File.Exists(Path.Combine(dir, "My Clip.jpg")));
                Assert.Equal(10001, controller.GetSettings().GetRunSettings().GetPspMine().GetChan());
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AutoNumberingNamesEachFileFromTheCounterAndSavesIt()
        {
            string dir = TestApp.TempFolder("psp-numbered");
            // A first-pass log left by another test would hide a failed first pass.
            foreach (string log in Directory.GetFiles(TestApp.Folder, "ffmpeg2pass*"))
                File.Delete(log);
            MainForm form = TestApp.Start();
            try
            {
                ConvertClip(form, dir, true, "Standard", "AVC 480x272 2-Pass");
                foreach (string name in new[] { "M4V10001", "MAQ10002" })
                {
                    Assert.Equal("MSNV", Probe(Path.Combine(dir, name + ".mp4"), "-show_entries format_tags=major_brand"));
                    Assert.True(File.Exists(Path.Combine(dir, name + ".thm")));
                }
                Assert.Contains("<VideoNumber>10003</VideoNumber>", File.ReadAllText(Path.Combine(TestApp.Folder, "Settings/Program.xml")));
            }
            finally
            {
                form.Close();
            }
        }

        // Queues the clip once per profile as the window's queue button does and waits for the
        // queue to run empty.
        static AppController ConvertClip(MainForm form, string dir, bool autoNumber, params string[] profiles)
        {
            AppController controller = TestApp.Controller(form);
            PspMine psp = controller.GetSettings().GetRunSettings().GetPspMine();
            psp.SetFolderMp4(dir);
            psp.SetFolderAvc(dir);
            psp.SetLegacyVideo(autoNumber);
            foreach (string profile in profiles)
                TestApp.Bridge(form).UpdateEntry(Clip(), "PSP", profile, "My Clip");
            TestApp.WaitFor(() => controller.IsConverterIdle(), 180);
            return controller;
        }

        // The thumbnail is taken 20 s in, so the clip is longer than TestApp's.
        static string Clip()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zalnetra-tests");
            string path = Path.Combine(folder, "psp-25s.avi");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(folder);
                TestApp.MakeClip(folder, "psp-25s.avi", "", 25);
            }
            return path;
        }

        static string Probe(string file, string entries)
        {
            return TestApp.Output("ffprobe", "-v error " + entries + " -of csv=p=0 \"" + file + "\"").Trim();
        }
    }
}
