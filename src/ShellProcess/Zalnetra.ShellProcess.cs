/*
 * Declares a sender-plus-arguments delegate for events that carry process output.
 */
using System.Windows.Forms;
namespace Zalnetra.ShellProcess
{
	public delegate void ShellProcessEventHandler(object sender, ProcessOutputEventArgs e);
}
