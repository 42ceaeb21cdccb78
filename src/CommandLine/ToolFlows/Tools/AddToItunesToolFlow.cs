/*
 * Runs an external AddToItunes program once for the selected file and reads its console output.
 * One output line triggers a status message and another marks the add as failed. Finished turns
 * that mark into a warning dialog.
 */
using Zalnetra.CommandLine.ToolItems.Tools;

namespace Zalnetra.CommandLine.ToolFlows.Tools
{
    /// <summary>
    /// One-step flow: state 1 runs AddToItunes on the item's file, and 0 ends the job. A line
    /// starting with "Failed" makes Finished tell the user the file was not added.
    /// </summary>
    class AddToItunesToolFlow : ToolHandler
    {
        private ToolSession session;
        private NamedFileTool toolItem;
        private bool addFailed;

        public AddToItunesToolFlow(ToolSession session)
        {
            this.session = session;
            // The session's tool item must be a NamedFileTool, or this cast throws.
            this.toolItem = (NamedFileTool)session.GetToolItem();
            addFailed = false;
        }

        public override string getExecutable(int state)
        {
            // The executable sits under Tools\AddToItunes inside the folder the GUI reports as its
            // last folder. Any other state yields an empty path.
            if (state == 1)
                return session.GetGui().GetLastFolder() + "\\Tools\\AddToItunes\\AddToItunes.exe";
            return "";
        }

        public override string getExecutableArguements(int state)
        {
            // The file path is wrapped in quotes so a path containing spaces stays one argument.
            if (state == 1)
                return "-add \"" + toolItem.GetFilePath() + "\"";
            return "";
        }

        public override int ChangeState(int state)
        {
            // Zero is returned whatever the incoming state is, so the flow never moves to a second
            // step.
            return 0;
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            if (line.StartsWith("iTunes Library Tool"))
            {
                session.ShowStatus("MSG - Adding Video to iTunes Library: " + toolItem.GetFilePath());
            }

            // addFailed is never cleared within the flow, so a single line starting with Failed
            // anywhere in the output is enough for Finished to report failure.
            if (line.StartsWith("Failed"))
            {
                addFailed = true;
            }
        }

        public override void Canceled()
        {
        }

        public override void Finished()
        {
            if (addFailed)
            {
                string failMsg = "";

                failMsg = "Your video could not be added to your iTunes Library." + "\n";
                failMsg = failMsg + "Please see the Troubleshooting section in the Help menu for more details." + "\n";

                session.ShowMessage("Failed to Add Video to iTunes", failMsg, "OK", "Exclamation");
            }
        }
    }
}
