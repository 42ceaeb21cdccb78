/*
 * Holds a display name and a file path as a command-line item. Both are set in the constructor and
 * can be replaced through setters.
 */
namespace Zalnetra.CommandLine.ToolItems.Tools
{
    class NamedFileTool : CommandLineItem
    {
        string name;
        /// <summary>
        /// The path is stored exactly as given; nothing here checks that it exists or is well
        /// formed.
        /// </summary>
        string file;

        public NamedFileTool(string name, string file)
        {
            this.name = name;
            this.file = file;
        }

        public override string getName()
        {
            return name;
        }

        public string GetFilePath()
        {
            return file;
        }

        public override void setName(string value)
        {
            this.name = value;
        }

        public void SetFilePath(string file)
        {
            this.file = file;
        }
    }
}
