using System;

namespace Zalnetra.ShellProcess
{
    /// <summary>
    /// One line that a running process wrote to its standard output or standard error.
    /// </summary>
    public class ProcessOutputEventArgs : EventArgs
    {
        private string output;

        public ProcessOutputEventArgs(string output)
        {
            this.output = output;
        }

        public string Output
        {
            get { return output; }
        }
    }
}
