namespace Zalnetra.Settings
{
    /// <summary>
    /// Holds the settings of the app
    /// </summary>
    public class AppSettings
    {
        XmlSettingCollection mainSettings;
        RuntimeSetting runSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppSettings"/> class.
        /// </summary>
        /// <param name="firstRun">if set to <c>true</c> [first run].</param>
        /// <param name="title">The title.</param>
        /// <param name="windowTop">The window top.</param>
        /// <param name="windowLeft">The window left.</param>
        /// <param name="windowWidth">Width of the window.</param>
        /// <param name="windowHeight">Height of the window.</param>
        /// <param name="columnTitle">The column title.</param>
        /// <param name="columnDevice">The column device.</param>
        /// <param name="columnProfile">The column profile.</param>
        /// <param name="device">The device.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="processPriority">The process priority.</param>
        /// <param name="zalnetraDirectory">The zalnetra directory.</param>
        /// <param name="autoQueue">if set to <c>true</c> [auto queue].</param>
        /// <param name="autoQFolder">The auto Q folder.</param>
        /// <param name="autoQDelay">The auto Q delay.</param>
        /// <param name="downloadFolder">The download folder.</param>
        /// <param name="downloadAutoConvert">if set to <c>true</c> [download auto convert].</param>
        /// <param name="ipodFolderMp4">The ipod folder mp4.</param>
        /// <param name="ipodFolderH264">The ipod folder h264.</param>
        /// <param name="ipodDeviceFolder">The ipod device folder.</param>
        /// <param name="ipodAutoItunesAdd">if set to <c>true</c> [ipod auto itunes add].</param>
        /// <param name="ipodModel">The ipod model.</param>
        /// <param name="ipodGeneration">The ipod generation.</param>
        /// <param name="iphoneFolderMp4">The iphone folder mp4.</param>
        /// <param name="iphoneFolderH264">The iphone folder h264.</param>
        /// <param name="iphoneDeviceFolder">The iphone device folder.</param>
        /// <param name="iphoneAutoItunesAdd">if set to <c>true</c> [iphone auto itunes add].</param>
        /// <param name="iphoneModel">The iphone model.</param>
        /// <param name="iphoneGeneration">The iphone generation.</param>
        /// <param name="appletvFolderMp4">The appletv folder mp4.</param>
        /// <param name="appletvFolderH264">The appletv folder h264.</param>
        /// <param name="appletvDeviceFolder">The appletv device folder.</param>
        /// <param name="appletvAutoItunesAdd">if set to <c>true</c> [appletv auto itunes add].</param>
        /// <param name="pspFolderMp4">The PSP folder mp4.</param>
        /// <param name="pspFolderAvc">The PSP folder AVC.</param>
        /// <param name="pspFolderMjpg">The PSP folder MJPG.</param>
        /// <param name="pspFolderPmp">The PSP folder PMP.</param>
        /// <param name="pspFolderPmpAvc">The PSP folder PMP AVC.</param>
        /// <param name="pspDeviceFolder">The PSP device folder.</param>
        /// <param name="pspLegacyVideo">if set to <c>true</c> [PSP legacy video].</param>
        /// <param name="pspVideoNum">The PSP video num.</param>
        /// <param name="pspFirmware">The PSP firmware.</param>
        /// <param name="ps3FolderMp1">The ps3 folder mp1.</param>
        /// <param name="ps3FolderMp2Ps">The ps3 folder mp2 ps.</param>
        /// <param name="ps3FolderMp2Ts">The ps3 folder mp2 ts.</param>
        /// <param name="ps3FolderMp4">The ps3 folder mp4.</param>
        /// <param name="ps3FolderAvc">The ps3 folder avc.</param>
        /// <param name="ps3FolderFlv">The ps3 folder FLV.</param>
        /// <param name="ps3DeviceFolder">The ps3 device folder.</param>
        /// <param name="dsFolderMp4">The DS folder mp4.</param>
        /// <param name="dsDeviceFolder">The DS device folder.</param>
        /// <param name="wiiFolderMjpg">The wii folder mjpg.</param>
        /// <param name="wiiFolderFlv">The wii folder flv.</param>
        /// <param name="wiiDeviceFolder">The wii device folder.</param>
        /// <param name="x360FolderMp4">The x360 folder mp4.</param>
        /// <param name="x360FolderH264">The x360 folder h264.</param>
        /// <param name="x360FolderMp2Ps">The x360 folder mp2 ps.</param>
        /// <param name="x360FolderWmv">The x360 folder WMV.</param>
        /// <param name="x360DeviceFolder">The x360 device folder.</param>
        public AppSettings(bool firstRun, string title, int windowTop,
                    int windowLeft, int windowWidth, int windowHeight, int columnTitle,
                    int columnDevice, int columnProfile, string device, string profile,
                    string processPriority, string zalnetraDirectory, bool autoQueue,
                    string autoQFolder, int autoQDelay, string downloadFolder,
                    bool downloadAutoConvert, string ipodFolderMp4,
                    string ipodFolderH264, string ipodDeviceFolder, bool ipodAutoItunesAdd,
                    string ipodModel, int ipodGeneration, string iphoneFolderMp4,
                    string iphoneFolderH264, string iphoneDeviceFolder,
                    bool iphoneAutoItunesAdd, string iphoneModel, int iphoneGeneration,
                    string appletvFolderMp4, string appletvFolderH264,
                    string appletvDeviceFolder, bool appletvAutoItunesAdd,
                    string pspFolderMp4, string pspFolderAvc, string pspFolderMjpg,
                    string pspFolderPmp, string pspFolderPmpAvc, string pspDeviceFolder,
                    bool pspLegacyVideo, int pspVideoNum, string pspFirmware,
                    string ps3FolderMp1, string ps3FolderMp2Ps, string ps3FolderMp2Ts,
                    string ps3FolderMp4, string ps3FolderAvc, string ps3FolderFlv, string ps3DeviceFolder,
                    string dsFolderMp4, string dsDeviceFolder,
                    string wiiFolderMjpg, string wiiFolderFlv,  
                    string wiiDeviceFolder, string x360FolderMp4, 
                    string x360FolderH264, string x360FolderMp2Ps, 
                    string x360FolderWmv, string x360DeviceFolder)
        {
            // The constructor copies every argument into a fresh pair of holders and checks none
            // of them: null strings, negative or zero numbers and empty paths are all stored as
            // given, so callers must validate before calling.
            mainSettings = new XmlSettingCollection();
            // firstRun and title go straight onto the collection; the window and sort values below
            // go onto sub-objects that the collection built in its own constructor, so those
            // getters never return null here.
            mainSettings.SetFirstRun(firstRun);
            mainSettings.SetTitle(title);

            // Window position and size are stored unchecked, so a negative top or left, or a zero
            // width, reaches the window code as it is.
            mainSettings.GetMainWindowSettings().SetWindowTop(windowTop);
            mainSettings.GetMainWindowSettings().SetWindowLeft(windowLeft);
            mainSettings.GetMainWindowSettings().SetWindowWidth(windowWidth);
            mainSettings.GetMainWindowSettings().SetWindowHeight(windowHeight);
            // These three ints are kept as plain numbers; nothing here ties them to a column index
            // range.
            mainSettings.GetSortColumnSettings().SetSortColumnTitle(columnTitle);
            mainSettings.GetSortColumnSettings().SetSortColumnDevice(columnDevice);
            mainSettings.GetSortColumnSettings().SetSortColumnProfile(columnProfile);

            // The runtime holder is built separately from the main settings, so the order of the
            // two blocks does not matter; no setter in either reads the other.
            runSettings = new RuntimeSetting();
            runSettings.GetMainRuntimeSettings().SetDevice(device);
            runSettings.GetMainRuntimeSettings().SetProfile(profile);
            // Priority is kept as a string and is never parsed here, so a value that does not
            // match a priority name only shows up where it is read.
            runSettings.GetMainRuntimeSettings().SetPriority(processPriority);

            runSettings.GetGeneralOptionsSettings().SetZalnetraDirectory(zalnetraDirectory);
            runSettings.GetGeneralOptionsSettings().SetAutoQueue(autoQueue);
            runSettings.GetGeneralOptionsSettings().SetAutoQueueFolder(autoQFolder);
            // The delay is stored as any int, including zero or negative values.
            runSettings.GetGeneralOptionsSettings().SetAutoQueueDelay(autoQDelay);

            runSettings.GetDownloadOptionsSettings().SetDownloadFolder(downloadFolder);
            runSettings.GetDownloadOptionsSettings().SetAutoconvert(downloadAutoConvert);

            // The iPod options live in the class AutoItunesAdd, which holds the same six fields as
            // IphoneMine.
            runSettings.GetIpodMine().SetFolderMp4(ipodFolderMp4);
            runSettings.GetIpodMine().SetFolderH264(ipodFolderH264);
            runSettings.GetIpodMine().SetDeviceFolder(ipodDeviceFolder);
            runSettings.GetIpodMine().SetAutoItunesAdd(ipodAutoItunesAdd);
            runSettings.GetIpodMine().SetModel(ipodModel);
            runSettings.GetIpodMine().SetGeneration(ipodGeneration);

            runSettings.GetIphoneMine().SetFolderMp4(iphoneFolderMp4);
            runSettings.GetIphoneMine().SetFolderH264(iphoneFolderH264);
            runSettings.GetIphoneMine().SetDeviceFolder(iphoneDeviceFolder);
            runSettings.GetIphoneMine().SetAutoItunesAdd(iphoneAutoItunesAdd);
            runSettings.GetIphoneMine().SetModel(iphoneModel);
            runSettings.GetIphoneMine().SetGeneration(iphoneGeneration);

            // Apple TV has no model or generation, unlike the iPod and iPhone.
            runSettings.GetApppleTvMine().SetFolderMp4(appletvFolderMp4);
            runSettings.GetApppleTvMine().SetFolderH264(appletvFolderH264);
            runSettings.GetApppleTvMine().SetDeviceFolder(appletvDeviceFolder);
            runSettings.GetApppleTvMine().SetAutoItunesAdd(appletvAutoItunesAdd);

            runSettings.GetPspMine().SetFolderMp4(pspFolderMp4);
            runSettings.GetPspMine().SetFolderAvc(pspFolderAvc);
            runSettings.GetPspMine().SetFolderMJpg(pspFolderMjpg);
            runSettings.GetPspMine().SetFolderPMP(pspFolderPmp);
            // The PMP AVC folder set here is read back through GetFolderPMPAV.
            runSettings.GetPspMine().SetFolderPMPAVC(pspFolderPmpAvc);
            runSettings.GetPspMine().SetDeviceFolder(pspDeviceFolder);
            runSettings.GetPspMine().SetLegacyVideo(pspLegacyVideo);
            // The value given as pspVideoNum is stored in videoChan and read back through GetChan.
            runSettings.GetPspMine().SetVideoChan(pspVideoNum);
            runSettings.GetPspMine().SetFirmware(pspFirmware);

            runSettings.GetPs3Mine().SetFolderMp1(ps3FolderMp1);
            runSettings.GetPs3Mine().SetFolderMp2Ps(ps3FolderMp2Ps);
            runSettings.GetPs3Mine().SetFolderMp2Ts(ps3FolderMp2Ts);
            runSettings.GetPs3Mine().SetFolderMp4(ps3FolderMp4);
            runSettings.GetPs3Mine().SetFolderAvc(ps3FolderAvc);
            runSettings.GetPs3Mine().SetFolderFlv(ps3FolderFlv);
            runSettings.GetPs3Mine().SetDeviceFolder(ps3DeviceFolder);

            runSettings.GetDsMine().SetFolderMp4(dsFolderMp4);
            runSettings.GetDsMine().SetDeviceFolder(dsDeviceFolder);


            runSettings.GetWiiMine().SetFolderMjpg(wiiFolderMjpg);
            runSettings.GetWiiMine().SetFolderFlv(wiiFolderFlv);

            runSettings.GetWiiMine().SetDeviceFolder(wiiDeviceFolder);

            runSettings.GetXbox360Mine().SetFolderMp4(x360FolderMp4);
            runSettings.GetXbox360Mine().SetFolderH264(x360FolderH264);
            runSettings.GetXbox360Mine().SetFolderMp2Ps(x360FolderMp2Ps);
            runSettings.GetXbox360Mine().SetFolderWmv(x360FolderWmv);
            runSettings.GetXbox360Mine().SetDeviceFolder(x360DeviceFolder);
        }

        /// <summary>
        /// Gets the main settings.
        /// </summary>
        /// <returns></returns>
        public XmlSettingCollection GetMainSettings()
        {
            // Returns the live instance, not a copy: setters called on it change what this object
            // holds.
            return mainSettings;
        }

        /// <summary>
        /// Gets the run settings.
        /// </summary>
        /// <returns></returns>
        public RuntimeSetting GetRunSettings()
        {
            // Returns the live instance, not a copy: changes made through it are shared with every
            // other holder of this object.
            return runSettings;
        }
    }

    /// <summary>
    /// A class that can store the different xml setting collections
    /// </summary>
    public class XmlSettingCollection
    {
        private bool firstRun;
        public string title;
        private XmlMainWindowSettings xmlMainWindowSettings;
        private XmlSortColumnSettings xmlSortColumnSettings;
       

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSettingCollection"/> class.
        /// </summary>
        public XmlSettingCollection()
        {
            // firstRun stays false until SetFirstRun is called.
            firstRun = false;
            title = "";
            // Both sub-objects are created up front so their getters never return null.
            xmlMainWindowSettings = new XmlMainWindowSettings();
            xmlSortColumnSettings = new XmlSortColumnSettings();
        }

        /// <summary>
        /// Gets the first run.
        /// </summary>
        /// <returns></returns>
        public bool GetFirstRun()
        {
            return firstRun;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns></returns>
        public string GetTitle()
        {
            return title;
        }
        
        /// <summary>
        /// Gets the main window settings.
        /// </summary>
        /// <returns></returns>
        public XmlMainWindowSettings GetMainWindowSettings()
        {
            // Returns the same instance each time, so edits through it persist in this collection.
            return xmlMainWindowSettings;
        }

        /// <summary>
        /// Gets the sort column settings.
        /// </summary>
        /// <returns></returns>
        public XmlSortColumnSettings GetSortColumnSettings()
        {
            return xmlSortColumnSettings;
        }

        /// <summary>
        /// Sets the first run.
        /// </summary>
        /// <param name="firstRun">if set to <c>true</c> [first run].</param>
        public void SetFirstRun(bool firstRun)
        {
            this.firstRun = firstRun;
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="title">The title.</param>
        public void SetTitle(string title)
        {
            this.title = title;
        }
    }

    /// <summary>
    /// Stores the position and size of
    /// the main window.
    /// </summary>
    public class XmlMainWindowSettings
    {
        /// <summary>
        /// These fields start at 0 until their setters run.
        /// </summary>
        int mainWindowTop;
        int mainWindowLeft;
        int mainWindowWidth;
        int mainWindowHeight;

        /// <summary>
        /// Gets the window top.
        /// </summary>
        /// <returns></returns>
        public int GetWindowTop()
        {
            return mainWindowTop;
        }

        /// <summary>
        /// Gets the window left.
        /// </summary>
        /// <returns></returns>
        public int GetWindowLeft()
        {
            return mainWindowLeft;
        }

        /// <summary>
        /// Gets the width of the window.
        /// </summary>
        /// <returns></returns>
        public int GetWindowWidth()
        {
            return mainWindowWidth;
        }

        /// <summary>
        /// Gets the height of the window.
        /// </summary>
        /// <returns></returns>
        public int GetWindowHeight()
        {
            return mainWindowHeight;
        }

        /// <summary>
        /// Sets the window top.
        /// </summary>
        /// <param name="mainWindowTop">The main window top.</param>
        public void SetWindowTop(int mainWindowTop)
        {
            this.mainWindowTop = mainWindowTop;
        }

        /// <summary>
        /// Sets the window left.
        /// </summary>
        /// <param name="mainWindowLeft">The main window left.</param>
        public void SetWindowLeft(int mainWindowLeft)
        {
            this.mainWindowLeft = mainWindowLeft;
        }

        /// <summary>
        /// Sets the width of the window.
        /// </summary>
        /// <param name="mainWindowWidth">Width of the main window.</param>
        public void SetWindowWidth(int mainWindowWidth)
        {
            this.mainWindowWidth = mainWindowWidth;
        }


        /// <summary>
        /// Sets the height of the window.
        /// </summary>
        /// <param name="windowHeight">Height of the window.</param>
        public void SetWindowHeight(int windowHeight)
        {
            this.mainWindowHeight = windowHeight;
        }
    }

    /// <summary>
    /// Stores the sort order of the
    /// list columns.
    /// </summary>
    public class XmlSortColumnSettings
    {
        /// <summary>
        /// These fields start at 0 until their setters run.
        /// </summary>
        int columnTitle;
        int columnDevice;
        int columnProfile;

        /// <summary>
        /// Gets the sort column title.
        /// </summary>
        /// <returns></returns>
        public int GetSortColumnTitle()
        {
            return columnTitle;
        }

        /// <summary>
        /// Gets the sort column device.
        /// </summary>
        /// <returns></returns>
        public int GetSortColumnDevice()
        {
            return columnDevice;
        }

        /// <summary>
        /// Gets the sort column profile.
        /// </summary>
        /// <returns></returns>
        public int GetSortColumnProfile()
        {
            return columnProfile;
        }

        /// <summary>
        /// Sets the sort column title.
        /// </summary>
        /// <param name="columnTitle">The column title.</param>
        public void SetSortColumnTitle(int columnTitle)
        {
            this.columnTitle = columnTitle;
        }

        /// <summary>
        /// Sets the sort column device.
        /// </summary>
        /// <param name="columnDevice">The column device.</param>
        public void SetSortColumnDevice(int columnDevice)
        {
            this.columnDevice = columnDevice;
        }

        /// <summary>
        /// Sets the sort column profile.
        /// </summary>
        /// <param name="columnProfile">The column profile.</param>
        public void SetSortColumnProfile(int columnProfile)
        {
            this.columnProfile = columnProfile;
        }
    }

    /// <summary>
    /// A set of settings for the 
    /// run time of the application
    /// </summary>
    public class RuntimeSetting
    {
        /// <summary>
        /// Each group of options is its own object, created once in the constructor and handed out
        /// by reference.
        /// </summary>
        private DefaultSettings defaultSettings;
        private GeneralOptions generalOptions;
        private DownloadOptions downloadOptions;
        private AutoItunesAdd ipodMine;
        private IphoneMine iphoneMine;
        private AppleTvMine appletvMine;
        private PspMine pspMine;
        private Ps3Mine ps3Mine;
        private DsMine dsMine;
        private WiiMine wiiMine;
        private Xbox360 xbox360Mine;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeSetting"/> class.
        /// </summary>
        public RuntimeSetting()
        {
            // Every holder is created here, so none of the getters below ever returns null.
            defaultSettings = new DefaultSettings();
            generalOptions = new GeneralOptions();
            downloadOptions = new DownloadOptions();
            ipodMine = new AutoItunesAdd();
            iphoneMine = new IphoneMine();
            appletvMine = new AppleTvMine();
            pspMine = new PspMine();
            ps3Mine = new Ps3Mine();
            dsMine = new DsMine();
            wiiMine = new WiiMine();
            xbox360Mine = new Xbox360();
        }

        /// <summary>
        /// Gets the main runtime settings.
        /// </summary>
        /// <returns></returns>
        public DefaultSettings GetMainRuntimeSettings()
        {
            return defaultSettings;
        }

        /// <summary>
        /// Gets the general options settings.
        /// </summary>
        /// <returns></returns>
        public GeneralOptions GetGeneralOptionsSettings()
        {
            return generalOptions;
        }

        /// <summary>
        /// Gets the download options settings.
        /// </summary>
        /// <returns></returns>
        public DownloadOptions GetDownloadOptionsSettings() 
        {
            return downloadOptions;
        }

        /// <summary>
        /// Gets the ipod mine.
        /// </summary>
        /// <returns></returns>
        public AutoItunesAdd GetIpodMine()
        {
            return ipodMine;
        }

        /// <summary>
        /// Gets the iphone mine.
        /// </summary>
        /// <returns></returns>
        public IphoneMine GetIphoneMine()
        {
            return iphoneMine;
        }

        /// <summary>
        /// Gets the appletv mine.
        /// </summary>
        /// <returns></returns>
        public AppleTvMine GetApppleTvMine()
        {
            return appletvMine;
        }

        /// <summary>
        /// Gets the PSP mine.
        /// </summary>
        /// <returns></returns>
        public PspMine GetPspMine()
        {
            return pspMine;
        }

        /// <summary>
        /// Gets the ps3 mine.
        /// </summary>
        /// <returns></returns>
        public Ps3Mine GetPs3Mine()
        {
            return ps3Mine;
        }

        /// <summary>
        /// Gets the ds mine.
        /// </summary>
        /// <returns></returns>
        public DsMine GetDsMine()
        {
            return dsMine;
        }

        /// <summary>
        /// Gets the wii mine.
        /// </summary>
        /// <returns></returns>
        public WiiMine GetWiiMine()
        {
            return wiiMine;
        }

        /// <summary>
        /// Gets the xbox360 mine.
        /// </summary>
        /// <returns></returns>
        public Xbox360 GetXbox360Mine()
        {
            return xbox360Mine;
        }
    }
    /// <summary>
    /// Basic default setup for the app
    /// on start.
    /// </summary>
    public class DefaultSettings
    {
        /// <summary>
        /// These strings stay null until set.
        /// </summary>
        string device;
        string profile;
        string priority;

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <returns></returns>
        public string GetDevice()
        {
            return device;
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <returns></returns>
        public string GetProfile()
        {
            return profile;
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <returns></returns>
        public string GetPriority()
        {
            return priority;
        }

        /// <summary>
        /// Sets the device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void SetDevice(string device)
        {
            this.device = device;
        }

        /// <summary>
        /// Sets the profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void SetProfile(string profile)
        {
            this.profile = profile;
        }

        /// <summary>
        /// Sets the priority.
        /// </summary>
        /// <param name="processPriority">The process priority.</param>
        public void SetPriority(string processPriority)
        {
            this.priority = processPriority;
        }
    }

    /// <summary>
    /// General options for the
    /// app
    /// </summary>
    public class GeneralOptions
    {
        /// <summary>
        /// Strings stay null and the delay stays 0 until set; autoQueue starts false.
        /// </summary>
        string zalnetraDirectory;
        bool autoQueue;
        string autoQFolder;
        int autoQDelay;

        /// <summary>
        /// Gets the zalnetra directory.
        /// </summary>
        /// <returns></returns>
        public string GetZalnetraDirectory()
        {
            return zalnetraDirectory;
        }

        /// <summary>
        /// Gets the auto queue.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoQueue()
        {
            return autoQueue;
        }

        /// <summary>
        /// Gets the auto queue folder.
        /// </summary>
        /// <returns></returns>
        public string GetAutoQueueFolder()
        {
            return autoQFolder;
        }

        /// <summary>
        /// Gets the auto queue delay.
        /// </summary>
        /// <returns></returns>
        public int GetAutoQueueDelay()
        {
            return autoQDelay;
        }

        /// <summary>
        /// Sets the zalnetra directory.
        /// </summary>
        /// <param name="zalnetraDirectory">The zalnetra directory.</param>
        public void SetZalnetraDirectory(string zalnetraDirectory)
        {
            this.zalnetraDirectory = zalnetraDirectory;
        }

        /// <summary>
        /// Sets the auto queue.
        /// </summary>
        /// <param name="autoQueue">if set to <c>true</c> [auto queue].</param>
        public void SetAutoQueue(bool autoQueue)
        {
            this.autoQueue = autoQueue;
        }

        /// <summary>
        /// Sets the auto queue folder.
        /// </summary>
        /// <param name="autoQFolder">The auto Q folder.</param>
        public void SetAutoQueueFolder(string autoQFolder)
        {
            this.autoQFolder = autoQFolder; 
        }

        /// <summary>
        /// Sets the auto queue delay.
        /// </summary>
        /// <param name="autoQDelay">The auto Q delay.</param>
        public void SetAutoQueueDelay(int autoQDelay)
        {
            this.autoQDelay = autoQDelay;
        }
    }

    /// <summary>
    /// Download options for Zalnetra
    /// </summary>
    public class DownloadOptions
    {
        /// <summary>
        /// downloadFolder stays null and downloadAutoConvert false until set.
        /// </summary>
        string downloadFolder;
        bool downloadAutoConvert;

        /// <summary>
        /// Gets the download folder.
        /// </summary>
        /// <returns></returns>
        public string GetDownloadFolder()
        {
            return downloadFolder;
        }

        /// <summary>
        /// Gets the auto convert.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoConvert()
        {
            return downloadAutoConvert;
        }

        /// <summary>
        /// Sets the download folder.
        /// </summary>
        /// <param name="downloadFolder">The download folder.</param>
        public void SetDownloadFolder(string downloadFolder)
        {
            this.downloadFolder = downloadFolder;
        }

        /// <summary>
        /// Sets the autoconvert.
        /// </summary>
        /// <param name="downloadAutoConvert">if set to <c>true</c> [download auto convert].</param>
        public void SetAutoconvert(bool downloadAutoConvert)
        {
            this.downloadAutoConvert = downloadAutoConvert;
        }
    }


    /// <summary>
    /// iPod options
    /// </summary>
    public class AutoItunesAdd
    {
        /// <summary>
        /// Strings stay null, generation 0 and autoItunesAdd false until set.
        /// </summary>
        string folderMp4;
        string folderH264;
        string deviceFolder;
        bool autoItunesAdd;
        string model;
        int generation;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder H264.
        /// </summary>
        /// <returns></returns>
        public string GetFolderH264()
        {
            return folderH264;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Gets the auto itunes add.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoItunesAdd()
        {
            return autoItunesAdd;
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns></returns>
        public string GetModel()
        {
            return model;
        }

        /// <summary>
        /// Gets the generation.
        /// </summary>
        /// <returns></returns>
        public int GetGeneration()
        {
            return generation;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="folderMp4">The folder mp4.</param>
        public void SetFolderMp4(string folderMp4)
        {
            this.folderMp4 = folderMp4;
        }

        /// <summary>
        /// Sets the folder H264.
        /// </summary>
        /// <param name="folderH264">The folder h264.</param>
        public void SetFolderH264(string folderH264)
        {
            this.folderH264 = folderH264;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="deviceFolder">The device folder.</param>
        public void SetDeviceFolder(string deviceFolder)
        {
            this.deviceFolder = deviceFolder;
        }

        /// <summary>
        /// Sets the auto itunes add.
        /// </summary>
        /// <param name="autoItunesAdd">if set to <c>true</c> [auto itunes add].</param>
        public void SetAutoItunesAdd(bool autoItunesAdd)
        {
            this.autoItunesAdd = autoItunesAdd;
        }

        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SetModel(string model)
        {
            this.model = model;
        }

        /// <summary>
        /// Sets the generation.
        /// </summary>
        /// <param name="generation">The generation.</param>
        public void SetGeneration(int generation)
        {
            this.generation = generation;
        }
    }

    /// <summary>
    /// iPhone options
    /// </summary>
    public class IphoneMine
    {
        string folderMp4;
        string folderH264;
        string deviceFolder;
        bool autoItunesAdd;
        string model;
        int generation;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder H264.
        /// </summary>
        /// <returns></returns>
        public string GetFolderH264()
        {
            return folderH264;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Gets the auto itunes add.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoItunesAdd()
        {
            return autoItunesAdd;
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns></returns>
        public string GetModel()
        {
            return model;
        }

        /// <summary>
        /// Gets the generation.
        /// </summary>
        /// <returns></returns>
        public int GetGeneration()
        {
            return generation;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="iphoneFolderMp4">The iphone folder mp4.</param>
        public void SetFolderMp4(string iphoneFolderMp4)
        {
            this.folderMp4 = iphoneFolderMp4;
        }

        /// <summary>
        /// Sets the folder H264.
        /// </summary>
        /// <param name="iphoneFolderH264">The iphone folder h264.</param>
        public void SetFolderH264(string iphoneFolderH264)
        {
            this.folderH264 = iphoneFolderH264;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="iphoneDeviceFolder">The iphone device folder.</param>
        public void SetDeviceFolder(string iphoneDeviceFolder)
        {
            this.deviceFolder = iphoneDeviceFolder;
        }

        /// <summary>
        /// Sets the auto itunes add.
        /// </summary>
        /// <param name="iphoneAutoItunesAdd">if set to <c>true</c> [iphone auto itunes add].</param>
        public void SetAutoItunesAdd(bool iphoneAutoItunesAdd)
        {
            this.autoItunesAdd = iphoneAutoItunesAdd;
        }

        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="iphoneModel">The iphone model.</param>
        public void SetModel(string iphoneModel)
        {
            this.model = iphoneModel;
        }

        /// <summary>
        /// Sets the generation.
        /// </summary>
        /// <param name="iphoneGeneration">The iphone generation.</param>
        public void SetGeneration(int iphoneGeneration)
        {
            this.generation = iphoneGeneration;
        }
    }

    /// <summary>
    /// Apple TV options
    /// </summary>
    public class AppleTvMine
    {
        string folderMp4;
        string folderH264;
        string deviceFolder;
        bool autoItunesAdd;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder H264.
        /// </summary>
        /// <returns></returns>
        public string GetFolderH264()
        {
            return folderH264;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Gets the auto itunes add.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoItunesAdd()
        {
            return autoItunesAdd;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="appletvFolderMp4">The appletv folder mp4.</param>
        public void SetFolderMp4(string appletvFolderMp4)
        {
            this.folderMp4 = appletvFolderMp4;
        }

        /// <summary>
        /// Sets the folder H264.
        /// </summary>
        /// <param name="appletvFolderH264">The appletv folder h264.</param>
        public void SetFolderH264(string appletvFolderH264)
        {
            this.folderH264 = appletvFolderH264;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="appletvDeviceFolder">The appletv device folder.</param>
        public void SetDeviceFolder(string appletvDeviceFolder)
        {
            this.deviceFolder = appletvDeviceFolder;
        }

        /// <summary>
        /// Sets the auto itunes add.
        /// </summary>
        /// <param name="appletvAutoItunesAdd">if set to <c>true</c> [appletv auto itunes add].</param>
        public void SetAutoItunesAdd(bool appletvAutoItunesAdd)
        {
            this.autoItunesAdd = appletvAutoItunesAdd;
        }
    }

    /// <summary>
    /// PSP options
    /// </summary>
    public class PspMine
    {
        string folderMp4;
        string folderAvc;
        string folderMJpg;
        string folderPMP;
        /// <summary>
        /// Written by SetFolderPMPAVC and read by GetFolderPMPAV.
        /// </summary>
        string folderPmpAvc;
        string deviceFolder;
        bool legacyVideo;
        /// <summary>
        /// Written by SetVideoChan and read by GetChan.
        /// </summary>
        int videoChan;
        string firmware;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder avc.
        /// </summary>
        /// <returns></returns>
        public string GetFolderAvc()
        {
            return folderAvc;
        }

        /// <summary>
        /// Gets the folder M jpg.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMJpg()
        {
            return folderMJpg;
        }

        /// <summary>
        /// Gets the folder PMP.
        /// </summary>
        /// <returns></returns>
        public string GetFolderPMP()
        {
            return folderPMP;
        }

        /// <summary>
        /// Gets the folder PMP AV.
        /// </summary>
        /// <returns></returns>
        public string GetFolderPMPAV()
        {
            // Returns the value stored by SetFolderPMPAVC.
            return folderPmpAvc;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Gets the legacy video.
        /// </summary>
        /// <returns></returns>
        public bool GetLegacyVideo()
        {
            return legacyVideo;
        }

        /// <summary>
        /// Gets the chan.
        /// </summary>
        /// <returns></returns>
        public int GetChan()
        {
            // Returns the value stored by SetVideoChan.
            return videoChan;
        }

        /// <summary>
        /// Gets the firmware.
        /// </summary>
        /// <returns></returns>
        public string GetFirmware()
        {
            return firmware;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="pspFolderMp4">The PSP folder mp4.</param>
        public void SetFolderMp4(string pspFolderMp4)
        {
            this.folderMp4 = pspFolderMp4;
        }

        /// <summary>
        /// Sets the folder avc.
        /// </summary>
        /// <param name="pspFolderAvc">The PSP folder AVC.</param>
        public void SetFolderAvc(string pspFolderAvc)
        {
            this.folderAvc = pspFolderAvc;
        }

        /// <summary>
        /// Sets the folder M jpg.
        /// </summary>
        /// <param name="pspFolderMjpg">The PSP folder MJPG.</param>
        public void SetFolderMJpg(string pspFolderMjpg)
        {
            this.folderMJpg = pspFolderMjpg;
        }

        /// <summary>
        /// Sets the folder PMP.
        /// </summary>
        /// <param name="pspFolderPMP">The PSP folder PMP.</param>
        public void SetFolderPMP(string pspFolderPMP)
        {
            this.folderPMP = pspFolderPMP;
        }

        /// <summary>
        /// Sets the folder PMPAVC.
        /// </summary>
        /// <param name="pspFolderPMPAVC">The PSP folder PMPAVC.</param>
        public void SetFolderPMPAVC(string pspFolderPMPAVC)
        {
            this.folderPmpAvc = pspFolderPMPAVC;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="pspDeviceFolder">The PSP device folder.</param>
        public void SetDeviceFolder(string pspDeviceFolder)
        {
            this.deviceFolder = pspDeviceFolder;
        }

        /// <summary>
        /// Sets the legacy video.
        /// </summary>
        /// <param name="pspLegacyVideo">if set to <c>true</c> [PSP legacy video].</param>
        public void SetLegacyVideo(bool pspLegacyVideo)
        {
            this.legacyVideo = pspLegacyVideo;
        }

        /// <summary>
        /// Sets the video chan.
        /// </summary>
        /// <param name="pspVideoNum">The PSP video num.</param>
        public void SetVideoChan(int pspVideoNum)
        {
            this.videoChan = pspVideoNum;
        }

        /// <summary>
        /// Sets the firmware.
        /// </summary>
        /// <param name="pspFirmware">The PSP firmware.</param>
        public void SetFirmware(string pspFirmware)
        {
            this.firmware = pspFirmware;
        }
    }

    /// <summary>
    /// PS3 options
    /// </summary>
    public class Ps3Mine
    {
        string folderMp1;
        string folderMp2Ps;
        string folderMp2Ts;
        string folderMp4;
        string folderAvc;
        string folderFlv;
        string deviceFolder;

        /// <summary>
        /// Gets the folder mp1.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp1()
        {
            return folderMp1;
        }

        /// <summary>
        /// Gets the folder mp2 ps.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp2Ps()
        {
            return folderMp2Ps;
        }

        /// <summary>
        /// Gets the folder mp2 ts.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp2Ts()
        {
            return folderMp2Ts;
        }

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder avc.
        /// </summary>
        /// <returns></returns>
        public string GetFolderAvc()
        {
            return folderAvc;
        }

        /// <summary>
        /// Gets the folder FLV.
        /// </summary>
        /// <returns></returns>
        public string GetFolderFlv()
        {
            return folderFlv;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }
        /// <summary>
        /// Sets the folder mp1.
        /// </summary>
        /// <param name="ps3FolderMp1">The ps3 folder mp1.</param>
        public void SetFolderMp1(string ps3FolderMp1)
        {
            this.folderMp1 = ps3FolderMp1;
        }

        /// <summary>
        /// Sets the folder mp2 ps.
        /// </summary>
        /// <param name="ps3FolderMp2Ps">The ps3 folder mp2 ps.</param>
        public void SetFolderMp2Ps(string ps3FolderMp2Ps)
        {
            this.folderMp2Ps = ps3FolderMp2Ps;
        }

        /// <summary>
        /// Sets the folder mp2 ts.
        /// </summary>
        /// <param name="ps3FolderMp2Ts">The ps3 folder mp2 ts.</param>
        public void SetFolderMp2Ts(string ps3FolderMp2Ts)
        {
            this.folderMp2Ts = ps3FolderMp2Ts;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="ps3FolderMp4">The ps3 folder mp4.</param>
        public void SetFolderMp4(string ps3FolderMp4)
        {
            this.folderMp4 = ps3FolderMp4;
        }

        /// <summary>
        /// Sets the folder avc.
        /// </summary>
        /// <param name="ps3FolderAvc">The ps3 folder avc.</param>
        public void SetFolderAvc(string ps3FolderAvc)
        {
            this.folderAvc = ps3FolderAvc;
        }

        /// <summary>
        /// Sets the folder FLV.
        /// </summary>
        /// <param name="ps3FolderFlv">The ps3 folder FLV.</param>
        public void SetFolderFlv(string ps3FolderFlv)
        {
            this.folderFlv = ps3FolderFlv;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="ps3DeviceFolder">The ps3 device folder.</param>
        public void SetDeviceFolder(string ps3DeviceFolder)
        {
            this.deviceFolder = ps3DeviceFolder;
        }
    }

    /// <summary>
    /// DS options
    /// </summary>
    public class DsMine
    {
        string folderMp4;
        string deviceFolder;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="dsFolderMp4">The DS folder mp4.</param>
        public void SetFolderMp4(string dsFolderMp4)
        {
            this.folderMp4 = dsFolderMp4;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="dsDeviceFolder">The ds device folder.</param>
        public void SetDeviceFolder(string dsDeviceFolder)
        {
            this.deviceFolder = dsDeviceFolder;
        }
    }

    /// <summary>
    /// Wii options
    /// </summary>
    public class WiiMine
    {
        string folderMjpg;
        string folderFlv;
        string deviceFolder;

        /// <summary>
        /// Gets the folder M jpg.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMjpg()
        {
            return folderMjpg;
        }

        /// <summary>
        /// Gets the folder flv.
        /// </summary>
        /// <returns></returns>
        public string GetFolderFlv()
        {
            return folderFlv;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Sets the folder M jpg.
        /// </summary>
        /// <param name="wiiFolderMjpg">The wii folder mjpg.</param>
        public void SetFolderMjpg(string wiiFolderMjpg)
        {
            this.folderMjpg = wiiFolderMjpg;
        }

        /// <summary>
        /// Sets the folder flv.
        /// </summary>
        /// <param name="wiiFolderFlv">The wii folder flv.</param>
        public void SetFolderFlv(string wiiFolderFlv)
        {
            this.folderFlv = wiiFolderFlv;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="wiiDeviceFolder">The wii device folder.</param>
        public void SetDeviceFolder(string wiiDeviceFolder)
        {
            this.deviceFolder = wiiDeviceFolder;
        }
    }

    /// <summary>
    /// Xbox360 options 
    /// </summary>
    public class Xbox360
    {
        string folderMp4;
        string folderH264;
        string folderMp2Ps;
        string folderWmv;
        string deviceFolder;

        /// <summary>
        /// Gets the folder mp4.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp4()
        {
            return folderMp4;
        }

        /// <summary>
        /// Gets the folder H264.
        /// </summary>
        /// <returns></returns>
        public string GetFolderH264()
        {
            return folderH264;
        }

        /// <summary>
        /// Gets the folder mp2 ps.
        /// </summary>
        /// <returns></returns>
        public string GetFolderMp2Ps()
        {
            return folderMp2Ps;
        }

        /// <summary>
        /// Gets the folder WMV.
        /// </summary>
        /// <returns></returns>
        public string GetFolderWmv()
        {
            return folderWmv;
        }

        /// <summary>
        /// Gets the device folder.
        /// </summary>
        /// <returns></returns>
        public string GetDeviceFolder()
        {
            return deviceFolder;
        }

        /// <summary>
        /// Sets the folder mp4.
        /// </summary>
        /// <param name="x360FolderMp4">The x360 folder mp4.</param>
        public void SetFolderMp4(string x360FolderMp4)
        {
            this.folderMp4 = x360FolderMp4;
        }

        /// <summary>
        /// Sets the folder H264.
        /// </summary>
        /// <param name="x360FolderH264">The x360 folder h264.</param>
        public void SetFolderH264(string x360FolderH264)
        {
            this.folderH264 = x360FolderH264;
        }

        /// <summary>
        /// Sets the folder mp2 ps.
        /// </summary>
        /// <param name="x360FolderMp2Ps">The x360 folder mp2 ps.</param>
        public void SetFolderMp2Ps(string x360FolderMp2Ps)
        {
            this.folderMp2Ps = x360FolderMp2Ps;
        }

        /// <summary>
        /// Sets the folder WMV.
        /// </summary>
        /// <param name="x360FolderWmv">The x360 folder WMV.</param>
        public void SetFolderWmv(string x360FolderWmv)
        {
            this.folderWmv = x360FolderWmv;
        }

        /// <summary>
        /// Sets the device folder.
        /// </summary>
        /// <param name="x360DeviceFolder">The x360 device folder.</param>
        public void SetDeviceFolder(string x360DeviceFolder)
        {
            this.deviceFolder = x360DeviceFolder;
        }
    }
}
