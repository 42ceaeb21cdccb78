/*
 * Converts a generated clip once per call for the DS, Wii and Xbox360 profiles and checks the
 * output with ffprobe. Convert starts the window, points the profile's output folder at the clip's
 * folder through the setFolder callback, queues the clip under the title "clip", and waits for the
 * converter to go idle. It then closes the form, asserts that "clip" plus the expected extension
 * exists, and returns ffprobe's per-stream summary for Plays to match.
 */
using System;
using System.IO;
using Xunit;
using Zalnetra.Settings;

namespace Zalnetra.Tests
{
    /// <summary>
    /// The DS, Wii and Xbox360 flows, each run from the program's start on a generated clip queued
    /// through the bridge as the window's queue button does.
    /// </summary>
    public class DsWiiXboxFlowTests
    {
        /// <summary>
        /// clipArgs go to MakeClip, so a test can choose the source's own codecs, as the Matroska
        /// test does for an H.264/AC-3 input.
        /// </summary>
        static string Convert(string device, string profile, Action<RuntimeSetting, string> setFolder, string output, string clipName = "in.avi", string clipArgs = "")
        {
            string dir = TestApp.TempFolder("dswiixbox");
            string clip = TestApp.MakeClip(dir, clipName, clipArgs);
            MainForm form = TestApp.Start();
            try
            {
                setFolder(TestApp.Controller(form).GetSettings().GetRunSettings(), dir);
                TestApp.Bridge(form).UpdateEntry(clip, device, profile, "clip");
                TestApp.WaitFor(() => TestApp.Controller(form).IsConverterIdle(), 120);
            }
            finally
            {
                form.Close();
            }
            // The file name comes from the queued title "clip", not from the clip's own name.
            string file = Path.Combine(dir, "clip" + output);
            Assert.True(File.Exists(file), file);
            return Probe(file);
        }

        static string Probe(string file)
        {
            // -count_frames makes ffprobe decode the whole stream to fill nb_read_frames. The
            // compact output puts each stream on one line of '|'-separated key=value pairs.
            return TestApp.Output("ffprobe", "-v error -count_frames -show_entries stream=codec_name,width,height,nb_read_frames:format=format_name -of compact \"" + file + "\"");
        }

        // The whole 5 s clip decodes from the file (125 frames, 126 where ffmpeg doubles one).
        static void Plays(string info, string video, string audio)
        {
            // The '|' separators are escaped so the regex matches them literally.
            Assert.Matches("codec_name=" + video + @"\|width=320\|height=240\|nb_read_frames=12[56]", info);
            Assert.Contains("codec_name=" + audio, info);
        }

        [Fact]
        public void DsOnePassMakesMpeg4()
        {
            string info = Convert("DS", "Standard", (s, d) => s.GetDsMine().SetFolderMp4(d), ".mp4");
            Plays(info, "mpeg4", "aac");
        }

        [Fact]
        public void WiiOnePassMakesFlvAndMjpeg()
        {
            string flv = Convert("Wii", "Standard", (s, d) => s.GetWiiMine().SetFolderFlv(d), ".flv");
            Plays(flv, "flv1", "mp3");
            string avi = Convert("Wii", "MJPEG", (s, d) => s.GetWiiMine().SetFolderMjpg(d), ".avi");
            Plays(avi, "mjpeg", "pcm_s16le");
        }

        [Fact]
        public void Xbox360OnePassMakesMpeg4()
        {
            string info = Convert("Xbox360", "Standard", (s, d) => s.GetXbox360Mine().SetFolderMp4(d), ".mp4");
            Plays(info, "mpeg4", "aac");
            string mpg = Convert("Xbox360", "MPEG-2", (s, d) => s.GetXbox360Mine().SetFolderMp2Ps(d), ".mpg");
            Plays(mpg, "mpeg2video", "mp2");
        }

        [Fact]
        public void Xbox360TwoPassMakesH264()
        {
            string info = Convert("Xbox360", "H.264 2-Pass", (s, d) => s.GetXbox360Mine().SetFolderH264(d), ".mp4");
            Plays(info, "h264", "aac");
        }

        [Fact]
        public void Xbox360MatroskaRemuxKeepsH264AndMakesAac()
        {
            // The MKV source already carries H.264 video with AC-3 audio. The output must keep the
            // H.264 video and carry AAC audio.
            string info = Convert("Xbox360", "Matroska Remux", (s, d) => s.GetXbox360Mine().SetFolderH264(d), ".mp4", "in.mkv", "-c:v libx264 -pix_fmt yuv420p -c:a ac3");
            Plays(info, "h264", "aac");
        }
    }
}
