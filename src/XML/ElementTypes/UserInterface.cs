/*
 * Copies the main window settings out of an AppSettings store into plain fields: first-run flag,
 * title, window position and size, and three column widths. Values are stored as the getters
 * return them.
 */
using Zalnetra.Settings;

namespace Zalnetra.XML.ElementTypes
{
    /// <summary>
    /// The UserInterface section of the settings file: first-run flag, title, window bounds and
    /// the queue's column widths. XmlSerializer writes the public fields as elements.
    /// </summary>
    public class UserInterface
    {
        public bool firstRun;
        public string title;
        public WindowState windowState;
        public ColumnWidths columnWidths;

        /// <summary>
        /// XmlSerializer needs this public constructor with no arguments so it can create the
        /// object before setting its fields when reading the file.
        /// </summary>
        public UserInterface()
        {
        }

        public UserInterface(AppSettings store)
        {
            // The main settings are fetched once; the window and column getters are called again
            // for each value.
            XmlSettingCollection main = store.GetMainSettings();
            firstRun = main.GetFirstRun();
            title = main.GetTitle();
            windowState = new WindowState();
            windowState.Top = main.GetMainWindowSettings().GetWindowTop();
            windowState.Left = main.GetMainWindowSettings().GetWindowLeft();
            windowState.Width = main.GetMainWindowSettings().GetWindowWidth();
            windowState.Height = main.GetMainWindowSettings().GetWindowHeight();
            columnWidths = new ColumnWidths();
            // The widths are read from the getters named GetSortColumn, one for each of the
            // queue's three columns.
            columnWidths.Title = main.GetSortColumnSettings().GetSortColumnTitle();
            columnWidths.Device = main.GetSortColumnSettings().GetSortColumnDevice();
            columnWidths.Profile = main.GetSortColumnSettings().GetSortColumnProfile();
        }
    }

    public class WindowState
    {
        public int Top;
        public int Left;
        public int Width;
        public int Height;
    }

    public class ColumnWidths
    {
        public int Title;
        public int Device;
        public int Profile;
    }
}
