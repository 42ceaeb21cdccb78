using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalnetra.Tests
{
    /// <summary>
    /// Starts the program in the test's output folder, which holds its exe, its data files and the
    /// Tools stand-ins, as the program's own start does from its output folder.
    /// </summary>
    static class TestApp
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

        // The program finds its folder through Application.StartupPath, the folder of the first
        // command-line argument; under the test host that is the host's exe, so it is pointed at
        // the program's exe in this folder.
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static TestApp()
        {
            mono_runtime_set_main_args(1, new[] { Path.Combine(Folder, "Zalnetra.exe") });
        }

        /// <summary>
        /// Writes the shipped settings file back (with its first-run flag as asked), then builds
        /// and shows the main window with the given command line.
        /// </summary>
        public static MainForm Start(bool firstRun = false, params string[] args)
        {
            WriteSettings(firstRun);
            MainForm form = new MainForm(args);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void WriteSettings(bool firstRun)
        {
            string shipped = File.ReadAllText(SourceFile("src/Settings/Program.xml"));
            if (!firstRun)
                shipped = shipped.Replace("<firstRun>true</firstRun>", "<firstRun>false</firstRun>");
            File.WriteAllText(Path.Combine(Folder, "Settings/Program.xml"), shipped);
        }

        public static ConversionBridge Bridge(MainForm form)
        {
            return (ConversionBridge)Field(form, "conversionQueue");
        }

        public static AppController Controller(MainForm form)
        {
            return (AppController)Field(Bridge(form), "m_pluginLoader");
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls a form's private event handler as its control would, with no sender.
        /// </summary>
        public static void Handle(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the window's message loop until the condition holds; fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A fresh empty folder under the system temp folder.
        /// </summary>
        public static string TempFolder(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "zalnetra-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id, name);
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A test clip made with ffmpeg (5 s unless told, 320x240, with sound) in the given format.
        /// </summary>
        public static string MakeClip(string folder, string name, string extraArgs = "", int seconds = 5)
        {
            string path = Path.Combine(folder, name);
            Output("ffmpeg", "-y -v error -f lavfi -i testsrc=duration=" + seconds + ":size=320x240:rate=25 -f lavfi -i sine=duration=" + seconds + " -shortest " + extraArgs + " \"" + path + "\"");
            return path;
        }

        /// <summary>
        /// What a program (ffmpeg, ffprobe, ps) writes to standard output; unless told otherwise,
        /// it must end with 0.
        /// </summary>
        public static string Output(string program, string arguments, bool mustSucceed = true)
        {
            var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(program, arguments)
                { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (mustSucceed)
                Assert.Equal(0, p.ExitCode);
            return output;
        }

        static string SourceFile(string relative, [CallerFilePath] string me = "")
        {
            return Path.Combine(Path.GetDirectoryName(me), "../..", relative);
        }
    }
}
