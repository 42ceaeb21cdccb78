using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using Zalnetra.Conversion.Video;
using Zalnetra.Conversion.Video.EncoderFlows.PS3;
using Zalnetra.Settings;

namespace Zalnetra.Tests
{
    /// <summary>
    /// The four PS3 flows, each run from the program's start on a clip made with ffmpeg and queued
    /// through the bridge as the window's queue button does.
    /// </summary>
    public class Ps3FlowTests
    {
        // Named by process, as other runs of the suite may be using the temp folder at the same time.
        static readonly string Scratch = "ps3-" + Process.GetCurrentProcess().Id;

        static string Convert(string profile, Action<Ps3Mine, string> setFolder, string output, string clipName = "in.avi", string clipArgs = "")
        {
            string dir = TestApp.TempFolder(Scratch);
            string clip = TestApp.MakeClip(dir, clipName, clipArgs);
            MainForm form = TestApp.Start();
            try
            {
                setFolder(TestApp.Controller(form).GetSettings().GetRunSettings().GetPs3Mine(), dir);
                TestApp.Bridge(form).UpdateEntry(clip, "PS3", profile, "clip");
                TestApp.WaitFor(() => TestApp.Controller(form).IsConverterIdle(), 120);
            }
            finally
            {
                form.Close();
            }
            string file = Path.Combine(dir, "clip" + output);
            Assert.True(File.Exists(file), file);
            return TestApp.Output("ffprobe", "-v error -show_entries stream=codec_name,profile,level,width,height:format=format_name -of compact \"" + file + "\"");
        }

        // One profile per format the 1-pass flow branches on; MPEG-2 TS is written as a .ts.
        [Theory]
        [InlineData("Standard", ".mp4", "mpeg4", "aac", "mov,mp4")]
        [InlineData("MPEG-1", ".mpg", "mpeg1video", "mp2", "mpeg")]
        [InlineData("MPEG-2 PS", ".mpg", "mpeg2video", "mp2", "mpeg")]
        [InlineData("MPEG-2 TS HD", ".ts", "mpeg2video", "mp2", "mpegts")]
        [InlineData("FLV", ".flv", "flv1", "mp3", "flv")]
        public void OnePassMakesEachFormat(string profile, string ext, string video, string audio, string format)
        {
            string info = Convert(profile, (s, d) => { s.SetFolderMp1(d); s.SetFolderMp2Ps(d); s.SetFolderMp2Ts(d); s.SetFolderMp4(d); s.SetFolderFlv(d); }, ext);
            Assert.Contains("codec_name=" + video + "|", info);
            Assert.Contains("codec_name=" + audio + "|", info);
            Assert.Contains("format_name=" + format, info);
        }

        [Fact]
        public void TwoPassMakesH264()
        {
            string info = Convert("AVC 2-Pass", (s, d) => s.SetFolderAvc(d), ".mp4");
            Assert.Contains("codec_name=h264|profile=Main|width=320|height=240|level=31", info);
            Assert.Contains("codec_name=aac", info);
        }

        // The AC-3 becomes AAC, the H.264 is kept and its level 5.1 is patched to the profile's 4.1.
        [Fact]
        public void MatroskaRemuxKeepsH264AndPatchesItsLevel()
        {
            string info = Convert("Matroska Remux", (s, d) => s.SetFolderAvc(d), ".mp4", "in.mkv", "-c:v libx264 -pix_fmt yuv420p -profile:v high -level 51 -c:a ac3");
            Assert.Contains("codec_name=h264|profile=High|width=320|height=240|level=41", info);
            Assert.Contains("codec_name=aac", info);
        }

        [Fact]
        public void QuickTimeRemuxKeepsH264AndAac()
        {
            string info = Convert("QuickTime HD Remux", (s, d) => s.SetFolderAvc(d), ".mp4", "in.mov", "-c:v libx264 -pix_fmt yuv420p -c:a aac");
            Assert.Contains("codec_name=h264|profile=High|width=320|height=240", info);
            Assert.Contains("codec_name=aac", info);
        }

        // mkvinfo: the A_AC3 and V_MPEG4/ISO/AVC track numbers go to mkvextract; MP4Box -info: the
        // AVC track is extracted raw, the MPEG-4 Audio one alone. Without either the flow stops.
        // The job they are made for is a .avi queued for the MOV remux, which refuses it.
        [Fact]
        public void RemuxFlowsTakeTheirTracksFromTheInfoLines()
        {
            string dir = TestApp.TempFolder(Scratch);
            string clip = TestApp.MakeClip(dir, "in.avi");
            MainForm form = TestApp.Start();
            try
            {
                TestApp.Controller(form).GetSettings().GetRunSettings().GetPs3Mine().SetFolderAvc(dir);
                TestApp.Bridge(form).UpdateEntry(clip, "PS3", "QuickTime HD Remux", "clip");
                EncodingJob job = (EncodingJob)TestApp.Field(TestApp.Controller(form), "conversionJob");

                string[] mkvinfo = { "|  + Track number: 1 (track ID for mkvmerge & mkvextract: 0)", "|  + Codec ID: A_AAC",
                    "|  + Track number: 2 (track ID for mkvmerge & mkvextract: 1)", "|  + Codec ID: V_MPEG4/ISO/AVC",
                    "|  + Track number: 3 (track ID for mkvmerge & mkvextract: 2)", "|  + Codec ID: A_AC3", "|+ Cluster" };
                PS3EncoderFlow mkv = new PS3EncoderFlow(job), mkvNoAc3 = new PS3EncoderFlow(job);
                foreach (string line in mkvinfo)
                    mkv.ParseConsoleLine(2, "mkvinfo.exe", line);
                foreach (string line in new[] { mkvinfo[2], mkvinfo[3], mkvinfo[6] })
                    mkvNoAc3.ParseConsoleLine(2, "mkvinfo.exe", line);
                Assert.Equal(3, mkv.ChangeState(2));
                Assert.StartsWith("tracks \"" + clip + "\" 3:\"" + dir + "\\clip.ac3\" 2:\"", mkv.getExecutableArguements(3));
                Assert.Equal(0, mkvNoAc3.ChangeState(2));

                string[] info = { "Track # 1 Info - TrackID 1 - Duration 5.000000", "MPEG-4 Audio AAC LC - 2 Channel(s) - SampleRate 48000",
                    "Track # 2 Info - TrackID 2 - Duration 5.000000", "AVC/H264 Video - Visual Size 320 x 240 - Profile High @ Level 1.3" };
                Ps3EncoderFlow3 mov = new Ps3EncoderFlow3(job), movNoAvc = new Ps3EncoderFlow3(job);
                foreach (string line in info)
                    mov.ParseConsoleLine(2, "MP4Box.exe", line);
                movNoAvc.ParseConsoleLine(2, "MP4Box.exe", info[0]);
                movNoAvc.ParseConsoleLine(2, "MP4Box.exe", info[1]);
                Assert.Equal("-raw 2 \"" + clip + "\" ", mov.getExecutableArguements(3));
                Assert.Equal("-single 1 \"" + clip + "\" ", mov.getExecutableArguements(4));
                Assert.Equal("", movNoAvc.getExecutableArguements(3));
                Assert.Equal(0, movNoAvc.ChangeState(3));

                TestApp.WaitFor(() => TestApp.Controller(form).IsConverterIdle());
                Assert.False(File.Exists(Path.Combine(dir, "clip.mp4")));
            }
            finally
            {
                form.Close();
            }
        }
    }
}
