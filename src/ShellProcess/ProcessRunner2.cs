using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Zalnetra.ShellProcess
{
    /// <summary>
    /// Runs one outside program with its arguments, working folder and priority. Each line the
    /// program writes to standard output or standard error is raised as an event; Exited is raised
    /// once the program has ended and both streams are read to the end, or Canceled instead when
    /// the run was cancelled. When the runner is made on a window's thread, the events come there in
    /// order (through the first window open on it), as their handlers use the window's controls.
    /// </summary>
    class ProcessRunner2
    {
        private string priority;
        private Process process;
        private bool canceled;
        private int openParts;
        private Control window;

        public string Executable;
        public string Arguments;
        public string WorkingDirectory;

        public event ShellProcessEventHandler OutputDataReceived;
        public event ShellProcessEventHandler ErrorDataReceived;
        public event EventHandler Exited;
        public event EventHandler Canceled;

        public ProcessRunner2(string priority)
        {
            this.priority = priority;
            foreach (Form form in Application.OpenForms)
                if (window == null && !form.InvokeRequired)
                    window = form;
        }

        public void Start()
        {
            process = new Process();
            process.StartInfo.FileName = Executable;
            process.StartInfo.Arguments = Arguments;
            if (!String.IsNullOrEmpty(WorkingDirectory))
                process.StartInfo.WorkingDirectory = WorkingDirectory;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = true;
            process.EnableRaisingEvents = true;
            // Standard output, standard error and the exit each close one part; the run ends
            // when all three are closed, so no line arrives after Exited.
            openParts = 3;
            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) { OnData(e.Data, OutputDataReceived); };
            process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { OnData(e.Data, ErrorDataReceived); };
            process.Exited += delegate(object sender, EventArgs e) { ClosePart(); };
            process.Start();
            SetPriority(priority);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public void Cancel()
        {
            canceled = true;
            try
            {
                if (process != null && !process.HasExited)
                    process.Kill();
            }
            catch (InvalidOperationException)
            {
                // The program ended on its own meanwhile.
            }
        }

        public void WriteInput(string input)
        {
            if (process == null || process.HasExited)
                return;
            process.StandardInput.Write(input);
            process.StandardInput.Flush();
        }

        private void OnData(string line, ShellProcessEventHandler handler)
        {
            if (line == null)
            {
                ClosePart();
                return;
            }
            Raise(handler, new ProcessOutputEventArgs(line));
        }

        private void ClosePart()
        {
            lock (this)
            {
                openParts--;
                if (openParts != 0)
                    return;
            }
            Raise(canceled ? Canceled : Exited, EventArgs.Empty);
        }

        private void Raise(Delegate handler, EventArgs e)
        {
            if (handler == null)
                return;
            if (window == null)
                handler.DynamicInvoke(this, e);
            else if (window.IsHandleCreated)
                window.BeginInvoke(handler, this, e);
        }

        /// <summary>
        /// Sets the running program's priority from its name, as the runner's priority is set at
        /// start.
        /// </summary>
        public void SetPriority(string priority)
        {
            ProcessPriorityClass priorityClass;
            switch (priority)
            {
                case "Low": priorityClass = ProcessPriorityClass.Idle; break;
                case "BelowNormal": priorityClass = ProcessPriorityClass.BelowNormal; break;
                case "Normal": priorityClass = ProcessPriorityClass.Normal; break;
                case "AboveNormal": priorityClass = ProcessPriorityClass.AboveNormal; break;
                case "High": priorityClass = ProcessPriorityClass.High; break;
                default: return;
            }
            try
            {
                process.PriorityClass = priorityClass;
            }
            catch (Exception)
            {
                // Raising the priority needs rights this user may not have; the program then
                // runs at normal priority.
            }
        }
    }
}
