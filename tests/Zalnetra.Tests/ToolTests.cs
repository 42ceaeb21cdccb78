/*
 * Drives the main window through its conversion bridge and checks what the tools report: the
 * length a clip's media info sends to the video wizard, the error and zero length logged for a
 * text file, and the command line and answer logged for the iTunes tool. Wizard addresses are
 * caught by Navigations, a proxy put in place of the browser's host, whose Last field WaitFor
 * polls until the window sends one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class ToolTests
    {
        [Fact]
        public void MediaInfoGivesTheLengthOfAClipToTheVideoWizard()
        {
            MainForm form = TestApp.Start();
            try
            {
                string clip = TestApp.MakeClip(TestApp.TempFolder("tools"), "in.avi");
                // Hooked before RemoveByName, because Last is only set through the proxy; an
                // address sent before this would be missed and WaitFor would time out.
                Navigations wizard = Navigations.Of((WebBrowser)TestApp.Field(form, "videoBrowser"));
                TestApp.Bridge(form).RemoveByName(clip);
                TestApp.WaitFor(() => wizard.Last != null);
                Assert.Contains("/videowizard/3.php?version=", wizard.Last);
                // 5 matches the default length of the clip MakeClip made.
                Assert.EndsWith("&length=5", wizard.Last);
            }
            finally
            {
                // Closing in finally means a failed assertion does not leave the window open for
                // the next test, which runs after this one because the assembly turns parallel
                // tests off.
                form.Close();
            }
        }

        [Fact]
        public void MediaInfoOnAFileThatIsNotAVideoLogsTheToolsErrorAndGivesLengthZero()
        {
            MainForm form = TestApp.Start();
            try
            {
                string text = Path.Combine(TestApp.TempFolder("tools"), "notes.txt");
                File.WriteAllText(text, "not a video");
                Navigations wizard = Navigations.Of((WebBrowser)TestApp.Field(form, "videoBrowser"));
                ((CheckBox)TestApp.Field(form, "overwriteCheck")).Checked = true;
                TestApp.Bridge(form).RemoveByName(text);
                TestApp.WaitFor(() => wizard.Last != null);
                Assert.EndsWith("&length=0", wizard.Last);
                // A text file gives length 0 in the wizard address and this error line in the log
                // box.
                Assert.Contains("ERROR 2001 - PlayTime could not be read from MediaInfo", ((RichTextBox)TestApp.Field(form, "logBox")).Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void AddToItunesRunsTheToolOnTheFileAndLogsItsAnswer()
        {
            MainForm form = TestApp.Start();
            try
            {
                string clip = TestApp.MakeClip(TestApp.TempFolder("tools"), "out.mp4");
                RichTextBox log = (RichTextBox)TestApp.Field(form, "logBox");
                ((CheckBox)TestApp.Field(form, "overwriteCheck")).Checked = true;
                TestApp.Bridge(form).RemoveFile(clip);
                TestApp.WaitFor(() => log.Text.Contains("Found " + clip));
                // The log holds the tool's command line, with -add and the quoted path, and then
                // the tool's own output.
                Assert.Contains("AddToItunes.exe -add \"" + clip + "\"", log.Text);
                Assert.Contains("iTunes Library Tool", log.Text);
            }
            finally
            {
                form.Close();
            }
        }

        /// <summary>
        /// Mono's browser here has no engine and keeps no address, so this stands between a
        /// WebBrowser and its engine and keeps the last address the browser was sent to.
        /// </summary>
        class Navigations : RealProxy
        {
            private readonly object target;
            private readonly Navigations owner;
            /// <summary>
            /// Volatile so each read in the WaitFor loop sees the latest address written.
            /// </summary>
            public volatile string Last;

            private Navigations(Type type, object target, Navigations owner) : base(type)
            {
                this.target = target;
                // A nested proxy passes the root's owner, so every Go call, even one on a wrapped
                // Navigation object, lands in the Last field that the test reads.
                this.owner = owner ?? this;
            }

            public static Navigations Of(WebBrowser browser)
            {
                FieldInfo host = typeof(WebBrowserBase).GetField("webHost", BindingFlags.NonPublic | BindingFlags.Instance);
                Navigations log = new Navigations(host.FieldType, host.GetValue(browser), null);
                // From here on, every call the browser makes to its host goes through Invoke.
                host.SetValue(browser, log.GetTransparentProxy());
                return log;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // Only a Go call with one string argument counts as a navigation.
                if (call.MethodName == "Go" && call.ArgCount == 1 && call.Args[0] is string)
                    owner.Last = (string)call.Args[0];
                // The call still goes on to the real object, so the browser acts as it would
                // without the proxy.
                object result = call.MethodBase.Invoke(target, call.Args);
                if (call.MethodName == "get_Navigation")
                    result = new Navigations(((MethodInfo)call.MethodBase).ReturnType, result, owner).GetTransparentProxy();
                // No out arguments are returned; the call context is passed back with the result.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
