/*
 * Declares what each encoder supplies: an executable and arguments chosen by state, a state
 * transition, parsing of each console line, and cancel and finish callbacks.
 */
using System.Windows.Forms;

using Zalnetra.Core;

namespace Zalnetra.Conversion
{
    internal abstract class EncoderBase
    {
        public abstract string getExecutable(int state);
        public abstract string getExecutableArguements(int state);
        public abstract int ChangeState(int state);

        public abstract void ParseConsoleLine(int state, string filename, string line);
        public abstract void CanceledEncoding();
        public abstract void FinishedEncoding();
    }
}
