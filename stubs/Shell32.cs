// Stand-in for the Windows Shell32 COM library ("Microsoft Shell Controls And Automation"), which
// does not exist here. It holds only the members the program calls: BrowseForFolder, which shows
// the Windows Forms folder dialog and returns the chosen folder, or null when it is cancelled.
using System.Windows.Forms;

namespace Shell32
{
    public interface Shell
    {
        Folder BrowseForFolder(int hwnd, string title, int options, object rootFolder);
    }

    public interface Folder
    {
    }

    public interface Folder2 : Folder
    {
        FolderItem Self { get; }
    }

    public interface FolderItem
    {
        string Path { get; }
    }

    public class ShellClass : Shell
    {
        public Folder BrowseForFolder(int hwnd, string title, int options, object rootFolder)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = title;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                return new ChosenFolder(dialog.SelectedPath);
            }
        }

        private class ChosenFolder : Folder2, FolderItem
        {
            private string path;

            public ChosenFolder(string path)
            {
                this.path = path;
            }

            public FolderItem Self
            {
                get { return this; }
            }

            public string Path
            {
                get { return path; }
            }
        }
    }
}
