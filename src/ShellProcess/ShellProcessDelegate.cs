using System;

namespace Zalnetra.ShellProcess
{

    /// <summary>
    /// Delegate to handle Shell Process events.
    /// </summary>
    /// <param name="sender"> Object Sender of the event.</param>
    /// <param name="e"> Class containing the process result information.</param>
    public delegate void ShellProcessEventHandler(object sender, ProcessOutputEventArgs e);

}
