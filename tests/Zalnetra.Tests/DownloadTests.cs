/*
 * Drives the online-video download list against an HTTP server on 127.0.0.1. Each test starts the
 * window on the online-video tab with a chosen download folder, hands an address and title to the
 * bridge's SetTitleOf, and then polls the job list's cells: column 0 holds the file name, 3 the
 * status and 4 the percentage. The tests cover a full download, conversion after a download,
 * cancelling a slow transfer, removing finished rows while another still runs, and the error text
 * for a 404 and for an unusable address.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    /// <summary>
    /// Downloads as the online-video pane starts them: its title handler hands the address and
    /// title to the bridge's SetTitleOf. The files come from a server on 127.0.0.1.
    /// </summary>
    public class DownloadTests
    {
        // Serves the files of a folder; "slow.bin" is 20 MB sent in small steps, so a cancel
        // lands midway.
        sealed class LocalServer : IDisposable
        {
            /// <summary>
            /// 20,000,000 bytes sent in 20,000-byte steps is 1000 writes with a 10 ms sleep after
            /// each, so the transfer takes at least 10 seconds.
            /// </summary>
            public const int SlowSize = 20000000;
            readonly HttpListener listener = new HttpListener();
            readonly string folder;
            public readonly string Url;

            public LocalServer(string folder)
            {
                this.folder = folder;
                // Port 0 lets the system pick a free port. The probe is stopped again at once, so
                // that HttpListener can bind that port under its prefix.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread does not keep the test process alive once the tests end.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose has closed the listener, and returning ends
                    // the serving thread.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    // Each request gets its own thread, so a slow.bin transfer does not hold up
                    // clip.avi in the remove-finished test.
                    new Thread(() => Answer(context)) { IsBackground = true }.Start();
                }
            }

            void Answer(HttpListenerContext context)
            {
                // When the client stops reading (for example after a cancel), the writes throw.
                // The exception is swallowed so that the thread simply ends.
                try
                {
                    // An address ending in "/clip.avi" gives the name "clip.avi" inside the served
                    // folder.
                    string name = context.Request.Url.AbsolutePath.TrimStart('/');
                    Stream output = context.Response.OutputStream;
                    if (name == "slow.bin")
                    {
                        // The full length goes into the headers before the first write, even
                        // though the body is trickled out.
                        context.Response.ContentLength64 = SlowSize;
                        byte[] step = new byte[20000];
                        for (int sent = 0; sent < SlowSize; sent += step.Length)
                        {
                            output.Write(step, 0, step.Length);
                            Thread.Sleep(10);
                        }
                    }
                    else if (File.Exists(Path.Combine(folder, name)))
                    {
                        byte[] data = File.ReadAllBytes(Path.Combine(folder, name));
                        context.Response.ContentLength64 = data.Length;
                        output.Write(data, 0, data.Length);
                    }
                    else
                    {
                        // A 404 with an empty body; the bad-address test expects "404" in that
                        // row's status.
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }

            public void Dispose()
            {
                // Stops listening, which makes the blocked GetContext in Serve throw and end the
                // loop.
                listener.Close();
            }
        }

        static ListView Rows(MainForm form)
        {
            return (ListView)TestApp.Field(form, "jobListView");
        }

        static string Cell(MainForm form, int row, int column)
        {
            return Rows(form).Items[row].SubItems[column].Text;
        }

        // Starts the program with its downloads going to the given folder, showing the download
        // list (its buttons act on selected rows).
        static MainForm Start(string downloads, bool autoConvert = false)
        {
            MainForm form = TestApp.Start();
            var options = TestApp.Controller(form).GetSettings().GetRunSettings().GetDownloadOptionsSettings();
            // The folder is set on the running settings, so it applies to downloads started
            // afterwards.
            options.SetDownloadFolder(downloads);
            options.SetAutoconvert(autoConvert);
            ((TabControl)TestApp.Field(form, "mainTabs")).SelectedTab = (TabPage)TestApp.Field(form, "onlineVideoTab");
            return form;
        }

        [Fact]
        public void ServedFileIsDownloadedIntoTheDownloadFolder()
        {
            string served = TestApp.TempFolder("download-served");
            string clip = TestApp.MakeClip(served, "clip.avi");
            string downloads = Path.Combine(TestApp.TempFolder("download-folder"), "Video Downloads");
            using (LocalServer server = new LocalServer(served))
            {
                MainForm form = Start(downloads);
                try
                {
                    // The saved name combines the given title with the extension from the address:
                    // "My Clip" plus ".avi".
                    TestApp.Bridge(form).SetTitleOf(server.Url + "clip.avi", "My Clip");
                    TestApp.WaitFor(() => Cell(form, 0, 3) == "Download Complete");
                    Assert.Equal("My Clip.avi", Cell(form, 0, 0));
                    Assert.Equal("100%", Cell(form, 0, 4));
                    Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(Path.Combine(downloads, "My Clip.avi")));
                    // With auto-convert off, the controller's conversionJob must still be null
                    // after the download completes.
                    Assert.Null(TestApp.Field(TestApp.Controller(form), "conversionJob"));
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void FinishedDownloadIsConvertedWhenAutoConvertIsOnWithTheConsoleOn()
        {
            string served = TestApp.TempFolder("download-served");
            TestApp.MakeClip(served, "clip.avi");
            string converted = TestApp.TempFolder("download-converted");
            using (LocalServer server = new LocalServer(served))
            {
                MainForm form = Start(TestApp.TempFolder("download-folder"), true);
                try
                {
                    // The conversion uses the default device, iPod.
                    var iPod = TestApp.Controller(form).GetSettings().GetRunSettings().GetIpodMine();
                    iPod.SetFolderMp4(converted);
                    iPod.SetFolderH264(converted);
                    ((CheckBox)TestApp.Field(form, "overwriteCheck")).Checked = true;
                    TestApp.Bridge(form).SetTitleOf(server.Url + "clip.avi", "clip");
                    // Both conditions are needed: the file appearing alone could mean the
                    // converter is still busy writing.
                    TestApp.WaitFor(() => Directory.GetFiles(converted).Length > 0 && TestApp.Controller(form).IsConverterIdle());
                    Assert.Contains("Conversion Complete", ((Control)TestApp.Field(form, "logBox")).Text);
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void CancelStopsALargeDownloadMidway()
        {
            string downloads = TestApp.TempFolder("download-folder");
            using (LocalServer server = new LocalServer(TestApp.TempFolder("download-served")))
            {
                MainForm form = Start(downloads);
                try
                {
                    TestApp.Bridge(form).SetTitleOf(server.Url + "slow.bin", "big");
                    // Waiting for "Downloading..." makes the cancel hit a transfer that is already
                    // running, not a queued one.
                    TestApp.WaitFor(() => Cell(form, 0, 3) == "Downloading...");
                    // The download list's buttons act on the selected rows, so the row is selected
                    // before the handler runs.
                    Rows(form).Items[0].Selected = true;
                    TestApp.Handle(form, "CancelDownload");
                    // The row is cleared once the download has stopped.
                    TestApp.WaitFor(() => Cell(form, 0, 4) == "", 10);
                    Assert.Equal("Cancelled", Cell(form, 0, 3));
                    string file = Path.Combine(downloads, "big.bin");
                    // The file size is taken once, then again a second later. An unchanged size
                    // that is below SlowSize shows the transfer stopped partway.
                    long size = new FileInfo(file).Length;
                    DateTime later = DateTime.Now.AddSeconds(1);
                    TestApp.WaitFor(() => DateTime.Now > later);
                    Assert.Equal(size, new FileInfo(file).Length);
                    Assert.True(size < LocalServer.SlowSize);
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void RemoveFinishedTakesFinishedRowsBelowARunningOne()
        {
            string served = TestApp.TempFolder("download-served");
            TestApp.MakeClip(served, "clip.avi");
            using (LocalServer server = new LocalServer(served))
            {
                MainForm form = Start(TestApp.TempFolder("download-folder"));
                try
                {
                    TestApp.Bridge(form).SetTitleOf(server.Url + "slow.bin", "big");
                    TestApp.Bridge(form).SetTitleOf(server.Url + "clip.avi", "clip");
                    // slow.bin is queued first, so it is row 0 and still running, while clip.avi
                    // in row 1 has finished.
                    TestApp.WaitFor(() => Cell(form, 1, 3) == "Download Complete" && Cell(form, 0, 3) == "Downloading...");
                    TestApp.Handle(form, "RemoveCompletedDownloads");
                    // Only the running row may remain, under its saved name "big.bin".
                    Assert.Single(Rows(form).Items);
                    Assert.Equal("big.bin", Cell(form, 0, 0));
                    Rows(form).Items[0].Selected = true;
                    // Cancelling the slow download stops it from running on after the form closes.
                    TestApp.Handle(form, "CancelDownload");
                    TestApp.WaitFor(() => Cell(form, 0, 4) == "", 10);
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void BadAddressShowsTheErrorInItsRow()
        {
            using (LocalServer server = new LocalServer(TestApp.TempFolder("download-served")))
            {
                MainForm form = Start(TestApp.TempFolder("download-folder"));
                try
                {
                    TestApp.Bridge(form).SetTitleOf(server.Url + "missing.avi", "missing");
                    TestApp.Bridge(form).SetTitleOf("no address", "nothing");
                    // Both rows must leave "Queued" before their status text is checked.
                    TestApp.WaitFor(() => Cell(form, 0, 3) != "Queued" && Cell(form, 1, 3) != "Queued");
                    Assert.Contains("404", Cell(form, 0, 3));
                    Assert.StartsWith("Error", Cell(form, 1, 3));
                }
                finally
                {
                    form.Close();
                }
            }
        }
    }
}
