/*
 * Starts the main window with a device's computer-side and device-side folders set, then checks
 * the two library lists ("logList" for the computer, "recentList" for the device) and the files on
 * disk. The bridge calls act on rows by index: SetProgress and SetLiveProgress rename, SetRanges
 * and SetLiveRanges delete, SetTrack and SetTrackAlt send from computer to device, and SetMapping
 * and SetMappingAlt fetch back. The start helpers set the folders through the controller's run
 * settings before the device is chosen through the bridge, and the tests read the lists straight
 * after with no other step. The PSP tests build real folders under a top-level "/P" folder outside
 * the temp area and remove them in every finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Core;

namespace Zalnetra.Tests
{
    /// <summary>
    /// The video library as its buttons use it through the bridge: the computer list (a device's
    /// output folders) and the device list (its device folder, and for the PSP the MP_ROOT
    /// folders at the drive root), with real files in folders on this machine.
    /// </summary>
    public class LibraryTests
    {
        // The PSP's MP_ROOT folders sit at the root of the device folder's drive: the program keeps
        // the first three characters of the device folder, so here a one-letter top folder.
        const string PspRoot = "/P";
        /// <summary>
        /// The PSP's device folder: its first three characters "/P/" give the root, so the MP_ROOT
        /// folders resolve to "/P/MP_ROOT".
        /// </summary>
        const string PspVideo = PspRoot + "/VIDEO";
        /// <summary>
        /// The MP_ROOT subfolder holding tagged M4V videos; a send of a tagged video lands here
        /// rather than in PspVideo.
        /// </summary>
        const string PspMpeg4 = PspRoot + "/MP_ROOT/100MNV01";

        /// <summary>
        /// Returns every row's text in ordinal order, so the assertions do not depend on the order
        /// in which the list was filled.
        /// </summary>
        static string[] Titles(MainForm form, string list)
        {
            return ((ListView)TestApp.Field(form, list)).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Maps a title to the row index the bridge methods take; Single fails the test if no row
        /// or more than one row has that text.
        /// </summary>
        static int Row(MainForm form, string list, string title)
        {
            ListViewItem item = ((ListView)TestApp.Field(form, list)).Items.Cast<ListViewItem>().Single(i => i.Text == title);
            return item.Index;
        }

        // Computer side: iPod output folders (both formats in one folder); device side: its
        // device folder.
        static MainForm StartIpod(string computer, string device)
        {
            // Both iPod output formats point at one folder, so the computer list shows them side
            // by side.
            MainForm form = TestApp.Start();
            var iPod = TestApp.Controller(form).GetSettings().GetRunSettings().GetIpodMine();
            iPod.SetFolderMp4(computer);
            iPod.SetFolderH264(computer);
            iPod.SetDeviceFolder(device);
            // Both bridge calls get the device name.
            TestApp.Bridge(form).SetMessage("iPod");
            TestApp.Bridge(form).SetLabel("iPod");
            return form;
        }

        [Fact]
        public void ListsShowTheComputerAndDeviceVideos()
        {
            string computer = TestApp.TempFolder("library-computer");
            string device = TestApp.TempFolder("library-device");
            string a = TestApp.MakeClip(computer, "a.mp4");
            // A non-video file in the output folder; the Single call below proves it is left out
            // of the computer list.
            File.WriteAllText(Path.Combine(computer, "notes.txt"), "");
            string b = TestApp.MakeClip(device, "b.avi");
            MainForm form = StartIpod(computer, device);
            try
            {
                // Single also asserts that exactly one row is listed, the clip.
                ListViewItem row = ((ListView)TestApp.Field(form, "logList")).Items.Cast<ListViewItem>().Single();
                FileInfo info = new FileInfo(a);
                // Columns: name, format, size in MB to one decimal place, and last write time to
                // the minute; for example, 1572864 bytes / 1048576 = 1.5, giving "1.5 MB".
                Assert.Equal(new[] { "a.mp4", "MPEG-4", (info.Length / 1048576.0).ToString("0.0") + " MB", info.LastWriteTime.ToString("yyyy-MM-dd HH:mm") },
                    row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(new[] { "b.avi" }, Titles(form, "recentList"));
                // The second column of the device row holds the format name.
                Assert.Equal("MJPEG", ((ListView)TestApp.Field(form, "recentList")).Items[0].SubItems[1].Text);
                // Both calls return the full path of the file behind row 0 on their side.
                Assert.Equal(a, TestApp.Bridge(form).GetProgressText(0));
                Assert.Equal(b, TestApp.Bridge(form).GetLiveProgressText(0));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void RenameAndDeleteChangeTheFilesOnBothSides()
        {
            string computer = TestApp.TempFolder("library-computer");
            string device = TestApp.TempFolder("library-device");
            TestApp.MakeClip(computer, "a.mp4");
            TestApp.MakeClip(device, "b.avi");
            MainForm form = StartIpod(computer, device);
            try
            {
                ConversionBridge bridge = TestApp.Bridge(form);
                // The new name is given without an extension; the file keeps its own, so "renamed"
                // becomes "renamed.mp4".
                bridge.SetProgress("iPod", 0, "renamed");
                bridge.SetLiveProgress("iPod", 0, "other");
                Assert.Equal(new[] { "renamed.mp4" }, Directory.GetFiles(computer).Select(Path.GetFileName));
                Assert.Equal(new[] { "other.avi" }, Directory.GetFiles(device).Select(Path.GetFileName));
                Assert.Equal(new[] { "renamed.mp4" }, Titles(form, "logList"));
                Assert.Equal(new[] { "other.avi" }, Titles(form, "recentList"));

                // Deleting by row index removes both the file and its row, on each side.
                bridge.SetRanges("iPod", new[] { 0 });
                bridge.SetLiveRanges("iPod", new[] { 0 });
                Assert.Empty(Directory.GetFiles(computer));
                Assert.Empty(Directory.GetFiles(device));
                Assert.Empty(Titles(form, "logList"));
                Assert.Empty(Titles(form, "recentList"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void SendAndFetchMoveOrCopyTheFiles()
        {
            string computer = TestApp.TempFolder("library-computer");
            string device = TestApp.TempFolder("library-device");
            TestApp.MakeClip(computer, "a.mp4");
            TestApp.MakeClip(computer, "c.mp4");
            MainForm form = StartIpod(computer, device);
            try
            {
                ConversionBridge bridge = TestApp.Bridge(form);
                // A send moves the file: it leaves the computer list and folder and appears in the
                // device list.
                bridge.SetTrack("iPod", "iPod", new[] { Row(form, "logList", "a.mp4") });
                Assert.Equal(new[] { "c.mp4" }, Titles(form, "logList"));
                Assert.Equal(new[] { "a.mp4" }, Titles(form, "recentList"));
                // The row index is looked up again, because the move shifted the rows; the Alt
                // variant copies, so c.mp4 stays on the computer.
                bridge.SetTrackAlt("iPod", "iPod", new[] { Row(form, "logList", "c.mp4") });
                Assert.True(File.Exists(Path.Combine(computer, "c.mp4")));
                Assert.Equal(new[] { "a.mp4", "c.mp4" }, Titles(form, "recentList"));

                bridge.SetMapping("iPod", "iPod", new[] { Row(form, "recentList", "a.mp4") });
                Assert.Equal(new[] { "c.mp4" }, Titles(form, "recentList"));
                Assert.Equal(new[] { "a.mp4", "c.mp4" }, Titles(form, "logList"));
                // With the computer's copy gone, the copying fetch below can be told apart from a
                // move by c.mp4 staying on the device.
                File.Delete(Path.Combine(computer, "c.mp4"));
                // Row 0 is c.mp4, the only row left in the device list.
                bridge.SetMappingAlt("iPod", "iPod", new[] { 0 });
                Assert.True(File.Exists(Path.Combine(device, "c.mp4")));
                Assert.Equal(new[] { "a.mp4", "c.mp4" }, Titles(form, "logList"));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void MissingDeviceFolderMovesNothing()
        {
            string computer = TestApp.TempFolder("library-computer");
            string device = TestApp.TempFolder("library-device");
            TestApp.MakeClip(computer, "a.mp4");
            TestApp.MakeClip(device, "b.mp4");
            MainForm form = StartIpod(computer, device);
            try
            {
                // The device folder is pointed at a path that does not exist after the lists are
                // built; a send and a fetch of row 0 must then leave both folders as they were.
                TestApp.Controller(form).GetSettings().GetRunSettings().GetIpodMine().SetDeviceFolder(device + "-gone");
                TestApp.Bridge(form).SetTrack("iPod", "iPod", new[] { 0 });
                TestApp.Bridge(form).SetMapping("iPod", "iPod", new[] { 0 });
                Assert.Equal(new[] { "a.mp4" }, Directory.GetFiles(computer).Select(Path.GetFileName));
                Assert.Equal(new[] { "b.mp4" }, Directory.GetFiles(device).Select(Path.GetFileName));
            }
            finally
            {
                form.Close();
            }
        }

        // A PSP set up with its MPEG-4 and AVC output folders on the computer and its device
        // folder under the PSP root: on the computer a tagged M4V video and a plain one, each
        // with its thumbnail; on the device's MP_ROOT a tagged M4V video named as a PSP names it,
        // with an upper-case extension.
        static MainForm StartPsp(string computer, string avc)
        {
            // Clears what an earlier run left under the PSP root, so MP_ROOT holds exactly the
            // files written here.
            foreach (string folder in new[] { PspVideo, PspRoot + "/MP_ROOT" })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            Directory.CreateDirectory(PspVideo);
            Directory.CreateDirectory(PspMpeg4);
            // The ffmpeg arguments tag a title; the list then shows "My Holiday" in place of the
            // file name. The .thm beside it is its thumbnail.
            TestApp.MakeClip(computer, "M4V10001.mp4", "-f psp -metadata title=\"My Holiday\"");
            File.WriteAllText(Path.Combine(computer, "M4V10001.thm"), "thumbnail");
            // An untagged video listed by its file name, with a .jpg thumbnail that shares its
            // base name.
            TestApp.MakeClip(computer, "walk.mp4");
            File.WriteAllText(Path.Combine(computer, "walk.jpg"), "thumbnail");
            // The upper-case .MP4 checks that the extension is matched regardless of case.
            TestApp.MakeClip(PspMpeg4, "M4V10002.MP4", "-f psp -metadata title=Beach");
            File.WriteAllText(Path.Combine(PspMpeg4, "M4V10002.thm"), "thumbnail");

            MainForm form = TestApp.Start();
            var psp = TestApp.Controller(form).GetSettings().GetRunSettings().GetPspMine();
            psp.SetFolderMp4(computer);
            psp.SetFolderAvc(avc);
            // Only PspVideo is set; the MP_ROOT folders are found from its root.
            psp.SetDeviceFolder(PspVideo);
            TestApp.Bridge(form).SetMessage("PSP");
            TestApp.Bridge(form).SetLabel("PSP");
            return form;
        }

        /// <summary>
        /// Removes the two PSP subtrees, then "/P" itself only when nothing else is left in it.
        /// </summary>
        static void RemovePspRoot()
        {
            foreach (string folder in new[] { PspVideo, PspRoot + "/MP_ROOT" })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            if (Directory.Exists(PspRoot) && !Directory.EnumerateFileSystemEntries(PspRoot).Any())
                Directory.Delete(PspRoot);
        }

        /// <summary>
        /// File names only, in ordinal order, for exact comparison.
        /// </summary>
        static string[] Files(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void PspListsShowTagTitlesAndRenameRewritesTheTag()
        {
            string computer = TestApp.TempFolder("library-psp");
            MainForm form = StartPsp(computer, TestApp.TempFolder("library-psp-avc"));
            try
            {
                // The tagged video is listed by its tag title and the untagged one by its file
                // name.
                Assert.Equal(new[] { "My Holiday", "walk.mp4" }, Titles(form, "logList"));
                Assert.Equal(new[] { "Beach" }, Titles(form, "recentList"));
                // The upper-case .MP4 in MP_ROOT is still listed and reads as MPEG-4.
                Assert.Equal("MPEG-4", ((ListView)TestApp.Field(form, "recentList")).Items[0].SubItems[1].Text);

                ConversionBridge bridge = TestApp.Bridge(form);
                // Renaming a tagged video rewrites its title tag and keeps its file names;
                // renaming the untagged one renames the video and its .jpg together, as the file
                // list below shows.
                bridge.SetProgress("PSP", Row(form, "logList", "My Holiday"), "Trip");
                bridge.SetProgress("PSP", Row(form, "logList", "walk.mp4"), "stroll");
                bridge.SetLiveProgress("PSP", 0, "Sea side");
                Assert.Equal(new[] { "M4V10001.mp4", "M4V10001.thm", "stroll.jpg", "stroll.mp4" }, Files(computer));
                Assert.Equal(new[] { "Trip", "stroll.mp4" }, Titles(form, "logList"));
                Assert.Equal(new[] { "Sea side" }, Titles(form, "recentList"));

                // The retagged video still plays to its end.
                Assert.StartsWith("5.0", TestApp.Output("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + Path.Combine(computer, "M4V10001.mp4") + "\""));
            }
            finally
            {
                form.Close();
                // The PSP root lies outside the temp folders, so it is removed even when an
                // assertion fails.
                RemovePspRoot();
            }
        }

        [Fact]
        public void PspDeleteSendAndFetchCarryTheThumbnails()
        {
            string computer = TestApp.TempFolder("library-psp");
            string avc = TestApp.TempFolder("library-psp-avc");
            MainForm form = StartPsp(computer, avc);
            try
            {
                ConversionBridge bridge = TestApp.Bridge(form);
                // Each video goes with its thumbnail: the tagged one into MP_ROOT/100MNV01 and the
                // untagged one into the device folder; the device list then shows both places
                // together.
                bridge.SetTrack("PSP", "PSP", new[] { Row(form, "logList", "My Holiday"), Row(form, "logList", "walk.mp4") });
                Assert.Empty(Files(computer));
                Assert.Equal(new[] { "M4V10001.mp4", "M4V10001.thm", "M4V10002.MP4", "M4V10002.thm" }, Files(PspMpeg4));
                Assert.Equal(new[] { "walk.jpg", "walk.mp4" }, Files(PspVideo));
                Assert.Equal(new[] { "Beach", "My Holiday", "walk.mp4" }, Titles(form, "recentList"));

                // Deleting on the device removes the .MP4 and its .thm.
                bridge.SetLiveRanges("PSP", new[] { Row(form, "recentList", "Beach") });
                Assert.Equal(new[] { "M4V10001.mp4", "M4V10001.thm" }, Files(PspMpeg4));

                // Fetching sends the tagged video back to the MPEG-4 output folder and the
                // untagged one to the AVC folder, each with its thumbnail.
                bridge.SetMapping("PSP", "PSP", new[] { Row(form, "recentList", "My Holiday"), Row(form, "recentList", "walk.mp4") });
                Assert.Equal(new[] { "M4V10001.mp4", "M4V10001.thm" }, Files(computer));
                Assert.Equal(new[] { "walk.jpg", "walk.mp4" }, Files(avc));
                Assert.Empty(Files(PspMpeg4));
                Assert.Empty(Titles(form, "recentList"));
                Assert.Equal(new[] { "My Holiday", "walk.mp4" }, Titles(form, "logList"));

                // A computer-side delete reaches both output folders and their thumbnails.
                bridge.SetRanges("PSP", new[] { Row(form, "logList", "My Holiday"), Row(form, "logList", "walk.mp4") });
                Assert.Empty(Files(computer));
                Assert.Empty(Files(avc));
            }
            finally
            {
                form.Close();
                RemovePspRoot();
            }
        }
    }
}
