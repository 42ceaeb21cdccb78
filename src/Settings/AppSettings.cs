/*
 * Takes a flat list of settings values and sorts them into a fixed tree of holder objects:
 * AppSettings owns a GeneralSettings (window, column and video branches, the video branch holding
 * progress and video file settings) and a ConverterSettings (device, automatic queue and download
 * branches). Each container builds its child objects in its own constructor and never replaces
 * them, so chained calls such as GetDevice().SetProfile(...) cannot meet a null branch. The leaf
 * classes only store and return values, and a field that is never set keeps the C# default: 0 for
 * int, false for bool, null for string.
 */
namespace Zalnetra.Settings
{

    /// <summary>
    /// Holds all settings of the application.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Both branches are created in the constructor and have no setter, so the getters below
        /// always return the same instances.
        /// </summary>
        private GeneralSettings generalSettings;
        private ConverterSettings converterSettings;

        /// <summary>
        /// Each parameter is copied into exactly one leaf, in the order the parameters are listed;
        /// nothing is checked or converted, so a null string or a negative size is stored as it is.
        /// </summary>
        public AppSettings(bool firstRun, string title, int windowTop, int windowLeft, int windowWidth, int windowHeight, int columnTitle, bool progressDetails, string videoFileSteps, string videoFileMode, string device, string profile, string processPriority, string outputFolder, bool autoItunesAdd, string zalnetraDirectory, bool autoQActive, string autoQFolder, int autoQDelay, string downloadFolder, bool downloadAutoConvert)
        {
            // The GeneralSettings constructor must run before the setters below, because it
            // creates the window, column and video objects they reach through.
            generalSettings = new GeneralSettings();
            generalSettings.SetFirstRun(firstRun);
            generalSettings.SetTitle(title);
            generalSettings.GetWindow().SetTop(windowTop);
            generalSettings.GetWindow().SetLeft(windowLeft);
            generalSettings.GetWindow().SetWidth(windowWidth);
            generalSettings.GetWindow().SetHeight(windowHeight);
            generalSettings.GetColumn().SetColumnTitle(columnTitle);
            // Goes two levels deep: VideoSettings has already built its ProgressSettings and
            // VideoFileSettings in its own constructor.
            generalSettings.GetVideo().GetProgress().SetProgressDetails(progressDetails);
            generalSettings.GetVideo().GetVideoFile().SetSteps(videoFileSteps);
            generalSettings.GetVideo().GetVideoFile().SetMode(videoFileMode);
            // The ConverterSettings constructor creates its device, automatic queue and download
            // objects, which the following chained setters depend on.
            converterSettings = new ConverterSettings();
            converterSettings.GetDevice().SetDeviceName(device);
            converterSettings.GetDevice().SetProfile(profile);
            converterSettings.GetDevice().SetProcessPriority(processPriority);
            converterSettings.GetDevice().SetOutputFolder(outputFolder);
            converterSettings.GetDevice().SetAutoItunesAdd(autoItunesAdd);
            converterSettings.GetAutoQ().SetZalnetraDirectory(zalnetraDirectory);
            converterSettings.GetAutoQ().SetAutoQActive(autoQActive);
            converterSettings.GetAutoQ().SetAutoQFolder(autoQFolder);
            converterSettings.GetAutoQ().SetAutoQDelay(autoQDelay);
            converterSettings.GetDownload().SetDownloadFolder(downloadFolder);
            converterSettings.GetDownload().SetDownloadAutoConvert(downloadAutoConvert);
        }

        /// <summary>
        /// Returns the live object rather than a copy, so setters called on the result change the
        /// settings held here.
        /// </summary>
        public GeneralSettings GetGeneralSettings()
        {
            return generalSettings;
        }

        public ConverterSettings GetConverterSettings()
        {
            return converterSettings;
        }
    }

    /// <summary>
    /// General settings of the application.
    /// </summary>
    public class GeneralSettings
    {
        private bool firstRun;
        /// <summary>
        /// Unlike the other fields this one is public, so it can be changed directly as well as
        /// through SetTitle; both paths write the same storage.
        /// </summary>
        public string Title;
        private WindowSettings window;
        private ColumnSettings column;
        private VideoSettings video;

        public GeneralSettings()
        {
            // Starts with firstRun false and an empty title rather than null; the AppSettings
            // constructor then overwrites both.
            firstRun = false;
            Title = "";
            window = new WindowSettings();
            column = new ColumnSettings();
            video = new VideoSettings();
        }

        public bool GetFirstRun()
        {
            return firstRun;
        }

        public string GetTitle()
        {
            return Title;
        }

        public WindowSettings GetWindow()
        {
            return window;
        }

        public ColumnSettings GetColumn()
        {
            return column;
        }

        public VideoSettings GetVideo()
        {
            return video;
        }

        public void SetFirstRun(bool value)
        {
            firstRun = value;
        }

        public void SetTitle(string value)
        {
            Title = value;
        }
    }

    /// <summary>
    /// Position and size of the main window.
    /// </summary>
    public class WindowSettings
    {
        /// <summary>
        /// All four values stay 0 until set, because the constructor below leaves them at their
        /// defaults.
        /// </summary>
        private int top;
        private int left;
        private int width;
        private int height;

        public int GetTop()
        {
            return top;
        }

        public int GetLeft()
        {
            return left;
        }

        public int GetWidth()
        {
            return width;
        }

        public int GetHeight()
        {
            return height;
        }

        public void SetTop(int value)
        {
            top = value;
        }

        public void SetLeft(int value)
        {
            left = value;
        }

        public void SetWidth(int value)
        {
            width = value;
        }

        public void SetHeight(int value)
        {
            height = value;
        }

        /// <summary>
        /// Empty constructor: every field keeps its default until a setter runs.
        /// </summary>
        public WindowSettings()
        {
        }
    }

    /// <summary>
    /// Column settings of the list.
    /// </summary>
    public class ColumnSettings
    {
        /// <summary>
        /// An int column setting that defaults to 0 and is stored without any range check.
        /// </summary>
        private int columnTitle;

        public int GetColumnTitle()
        {
            return columnTitle;
        }

        public void SetColumnTitle(int value)
        {
            columnTitle = value;
        }

        public ColumnSettings()
        {
        }
    }

    /// <summary>
    /// Video related settings.
    /// </summary>
    public class VideoSettings
    {
        private ProgressSettings progress;
        private VideoFileSettings videoFile;

        /// <summary>
        /// Builds both child objects up front so callers can chain GetProgress() or GetVideoFile()
        /// straight into a setter.
        /// </summary>
        public VideoSettings()
        {
            progress = new ProgressSettings();
            videoFile = new VideoFileSettings();
        }

        public ProgressSettings GetProgress()
        {
            return progress;
        }

        public VideoFileSettings GetVideoFile()
        {
            return videoFile;
        }
    }

    /// <summary>
    /// Progress display settings.
    /// </summary>
    public class ProgressSettings
    {
        /// <summary>
        /// Defaults to false until SetProgressDetails is called.
        /// </summary>
        private bool progressDetails;

        public bool GetProgressDetails()
        {
            return progressDetails;
        }

        public void SetProgressDetails(bool value)
        {
            progressDetails = value;
        }

        public ProgressSettings()
        {
        }
    }

    /// <summary>
    /// Video file settings.
    /// </summary>
    public class VideoFileSettings
    {
        /// <summary>
        /// Both strings stay null until set, and the AppSettings constructor passes its arguments
        /// through unchanged, so they may still be null afterwards.
        /// </summary>
        private string steps;
        private string mode;

        public string GetSteps()
        {
            return steps;
        }

        public string GetMode()
        {
            return mode;
        }

        public void SetSteps(string value)
        {
            steps = value;
        }

        public void SetMode(string value)
        {
            mode = value;
        }

        public VideoFileSettings()
        {
        }
    }

    /// <summary>
    /// Settings of the converter.
    /// </summary>
    public class ConverterSettings
    {
        private DeviceSettings device;
        private AutoQSettings autoQ;
        private DownloadSettings download;

        /// <summary>
        /// Creates all three branches at once; like the other containers it exposes getters only,
        /// so the branches are fixed for the object's lifetime.
        /// </summary>
        public ConverterSettings()
        {
            device = new DeviceSettings();
            autoQ = new AutoQSettings();
            download = new DownloadSettings();
        }

        public DeviceSettings GetDevice()
        {
            return device;
        }

        public AutoQSettings GetAutoQ()
        {
            return autoQ;
        }

        public DownloadSettings GetDownload()
        {
            return download;
        }
    }

    /// <summary>
    /// Target device settings.
    /// </summary>
    public class DeviceSettings
    {
        /// <summary>
        /// Every setting here, the priority included, is held as plain text; nothing in this class
        /// parses or checks it.
        /// </summary>
        private string deviceName;
        private string profile;
        private string processPriority;
        private string outputFolder;
        /// <summary>
        /// Boolean flag that defaults to false and is set from the matching AppSettings constructor
        /// argument.
        /// </summary>
        private bool autoItunesAdd;

        public string GetDeviceName()
        {
            return deviceName;
        }

        public string GetProfile()
        {
            return profile;
        }

        public string GetProcessPriority()
        {
            return processPriority;
        }

        public string GetOutputFolder()
        {
            return outputFolder;
        }

        public bool GetAutoItunesAdd()
        {
            return autoItunesAdd;
        }

        public void SetDeviceName(string value)
        {
            deviceName = value;
        }

        public void SetProfile(string value)
        {
            profile = value;
        }

        public void SetProcessPriority(string value)
        {
            processPriority = value;
        }

        public void SetOutputFolder(string value)
        {
            outputFolder = value;
        }

        public void SetAutoItunesAdd(bool value)
        {
            autoItunesAdd = value;
        }

        public DeviceSettings()
        {
        }
    }

    /// <summary>
    /// Automatic queue settings.
    /// </summary>
    public class AutoQSettings
    {
        private string zalnetraDirectory;
        private bool autoQActive;
        private string autoQFolder;
        /// <summary>
        /// Delay stored as a raw int with no unit or bounds applied here; 0 is both the default and
        /// a value a caller can pass.
        /// </summary>
        private int autoQDelay;

        public string GetZalnetraDirectory()
        {
            return zalnetraDirectory;
        }

        public bool GetAutoQActive()
        {
            return autoQActive;
        }

        public string GetAutoQFolder()
        {
            return autoQFolder;
        }

        public int GetAutoQDelay()
        {
            return autoQDelay;
        }

        public void SetZalnetraDirectory(string value)
        {
            zalnetraDirectory = value;
        }

        public void SetAutoQActive(bool value)
        {
            autoQActive = value;
        }

        public void SetAutoQFolder(string value)
        {
            autoQFolder = value;
        }

        public void SetAutoQDelay(int value)
        {
            autoQDelay = value;
        }

        public AutoQSettings()
        {
        }
    }

    /// <summary>
    /// Download settings.
    /// </summary>
    public class DownloadSettings
    {
        /// <summary>
        /// The folder path is held as given, with no check that it exists or is well formed.
        /// </summary>
        private string downloadFolder;
        private bool downloadAutoConvert;

        public string GetDownloadFolder()
        {
            return downloadFolder;
        }

        public bool GetDownloadAutoConvert()
        {
            return downloadAutoConvert;
        }

        public void SetDownloadFolder(string value)
        {
            downloadFolder = value;
        }

        public void SetDownloadAutoConvert(bool value)
        {
            downloadAutoConvert = value;
        }

        /// <summary>
        /// Empty constructor: the folder stays null and the auto convert flag stays false until
        /// their setters run.
        /// </summary>
        public DownloadSettings()
        {
        }
    }

}
