/*
 * Stores a name and a file path, both set in the constructor and replaceable later; the name goes
 * through the base class's getName/setName overrides and the path through InputFile and
 * SetInputFile.
 */
using Zalnetra.ShellProcess;

namespace Zalnetra.CommandLine.ToolItems.Tools
{
    class FileToolItem : CommandLineItem
    {
        string name;
        string file;

        public FileToolItem(string name, string file)
        {
            this.name = name;
            this.file = file;
        }
        public override string getName()
        {
            return this.name;
        }
        public string InputFile() { return this.file; }

        public override void setName(string value)
        {
            this.name = value;
        }
        public void SetInputFile(string file)
        {
            this.file = file;
        }
    }
}
