/*
 * Declares an abstract job contract whose executable, arguments, state change and line parsing
 * each take an int state, plus Canceled and Finished hooks.
 */
namespace Zalnetra.CommandLine
{
    abstract class ConsoleJob
    {
        #region Abstract Methods

        public abstract string getExecutable(int state);
        public abstract string getExecutableArguements(int state);
        public abstract int ChangeState(int state);
        public abstract void ParseConsoleLine(int state, string filename, string line);

        public abstract void Canceled();
        public abstract void Finished();

        #endregion
    }
}
