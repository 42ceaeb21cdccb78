/*
 * Runs a session's external commands one after another as child processes, starting with command 1
 * as soon as the object is built. Each process streams its output into the session for display and
 * parsing. When a process exits, the session's ChangeState picks the next command number: 0 ends
 * the run, -1 leaves things as they are, and any other value starts that command. Stop and
 * SendInput act on the process started most recently.
 */
using System;
using Zalnetra.CommandLine;

namespace Zalnetra.ShellProcess
{
    class ConversionRunner
    {
        /// <summary>
        /// Number of the command now running; set to 0 once the run finishes or is canceled.
        /// </summary>
        private int currentCommand;
        private ToolSession commandLineSession;
        /// <summary>
        /// Reassigned on every start, so it refers to the most recently started process.
        /// </summary>
        private ProcessRunner2 shell;

        public ConversionRunner(ToolSession commandLineSession)
        {
            currentCommand = 1;
            this.commandLineSession = commandLineSession;
            runProcessHandler();
        }

        private void runProcessHandler()
        {
            string applicationPath = "";
            string arguments = "";

            applicationPath = commandLineSession.GetExecutable(currentCommand);
            arguments = commandLineSession.GetExecutableArguments(currentCommand);
            commandLineSession.Log("EXEC: " + applicationPath + " " + arguments + Environment.NewLine);

            shell = new ProcessRunner2(commandLineSession.GetPriority());
            shell.Executable = applicationPath;
            shell.Arguments = arguments;
            shell.WorkingDirectory = commandLineSession.GetWorkFolder();

            // Standard output and standard error share one handler, so the session parses lines
            // from both streams alike.
            shell.OutputDataReceived += new ShellProcessEventHandler(shell_StandardOutputData);
            shell.ErrorDataReceived += new ShellProcessEventHandler(shell_StandardOutputData);
            shell.Exited += new EventHandler(shell_Exited);
            // A cancellation ends the whole run instead of advancing to the next command as a
            // normal exit does.
            shell.Canceled += new EventHandler(shell_TimeOut);

            shell.Start();
        }

        public void Stop()
        {
            if(shell == null)
                return;
            shell.Cancel();
        }

        public void SendInput(string to)
        {
            if (shell == null)
                return;
            shell.WriteInput(to);
        }

        /// <summary>
        /// Moves the run to another step; ChangeState's result is handled the same way as after a
        /// process exits.
        /// </summary>
        public void SetCurrentStep(int qualityPos)
        {
            currentCommand = commandLineSession.ChangeState(qualityPos);
            if (currentCommand != -1)
            {
                if (currentCommand == 0)
                    updateDone();
                else
                    runProcessHandler();
            }
        }

        private void shell_StandardOutputData(object sender, ProcessOutputEventArgs e)
        {
            commandLineSession.ShowStatus(e.Output);
            // The command number and executable are passed along so the session can tell which
            // step produced the line.
            commandLineSession.ParseConsoleLine(currentCommand, shell.Executable,e.Output);
        }

        private void shell_Exited(object sender, EventArgs e)
        {
            // For example, when command 1 exits and ChangeState(1) returns 2, command 2 starts; if
            // it returns 0, the run finishes.
            currentCommand = commandLineSession.ChangeState(currentCommand);
            if (currentCommand != -1)
            {
                if (currentCommand == 0)
                    updateDone();
                else
                    runProcessHandler();
            }
        }
        
        private void shell_TimeOut(object sender, EventArgs e)
        {
            currentCommand = 0;
            commandLineSession.Cancel();
            commandLineSession.Initialize();   
        }



        private void updateDone()
        {
            currentCommand = 0;
            commandLineSession.Finish();
            commandLineSession.Initialize();
            
        }

    }
}
