/*
 * Base type for command-line items, requiring subclasses to expose a readable and writable name.
 */
namespace Zalnetra.CommandLine
{
    abstract class CommandLineItem
    {
        public abstract string getName();

        public abstract void setName( string value );
    }
}
