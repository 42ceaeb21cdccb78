/*
 * Copies the converter options out of an AppSettings store into a tree of plain objects with
 * public fields. The store constructor reads the run settings once and then fills one object per
 * section: one-click, automatic queue, downloads and one per device. Each device gets its own
 * OutputFolders object, and only the formats that device uses are filled. The device classes build
 * on each other: SimpleDevice, then AppleTvDevice, then IpodDevice, with PspDevice as a separate
 * branch from SimpleDevice. Every value is stored as the store's getter returns it, with no checks
 * or defaults.
 */
using Zalnetra.Settings;

namespace Zalnetra.XML.ElementTypes
{
    /// <summary>
    /// The Converter section of the settings file: the one-click device and profile, the
    /// automatic queue, the download folder and each device's folders and options.
    /// </summary>
    public class Converter
    {
        public OneClick oneClick;
        public ItvCasting itvCasting;
        public DownloadSection download;
        /// <summary>
        /// iPod and iPhone share IpodDevice, so both carry a model, a generation and the
        /// AutoItunesAdd flag inherited from AppleTvDevice.
        /// </summary>
        public IpodDevice iPod;
        public IpodDevice iPhone;
        public AppleTvDevice appletv;
        public PspDevice psp;
        /// <summary>
        /// These four devices share SimpleDevice; they differ only in which OutputFolders fields
        /// the store constructor fills.
        /// </summary>
        public SimpleDevice ps3;
        public SimpleDevice ds;
        public SimpleDevice wii;
        public SimpleDevice xbox360;

        /// <summary>
        /// Leaves every section null and is used when an empty instance is needed that will be
        /// filled field by field.
        /// </summary>
        public Converter()
        {
        }

        /// <summary>
        /// Each section object is created fresh here, so an instance built from a store never
        /// shares objects with another instance.
        /// </summary>
        public Converter(AppSettings store)
        {
            RuntimeSetting run = store.GetRunSettings();
            // The main runtime settings are fetched again for each value rather than once into a
            // local variable.
            oneClick = new OneClick();
            oneClick.Device = run.GetMainRuntimeSettings().GetDevice();
            oneClick.Profile = run.GetMainRuntimeSettings().GetProfile();
            oneClick.ProcessPriority = run.GetMainRuntimeSettings().GetPriority();

            itvCasting = new ItvCasting();
            itvCasting.ZalnetraFolder = run.GetGeneralOptionsSettings().GetZalnetraDirectory();
            itvCasting.AutoQueueActive = run.GetGeneralOptionsSettings().GetAutoQueue();
            itvCasting.AutoQueueFolder = run.GetGeneralOptionsSettings().GetAutoQueueFolder();
            itvCasting.AutoQueueDelay = run.GetGeneralOptionsSettings().GetAutoQueueDelay();

            download = new DownloadSection();
            download.Folder = run.GetDownloadOptionsSettings().GetDownloadFolder();
            download.AutoConvert = run.GetDownloadOptionsSettings().GetAutoConvert();

            // Each device block follows the same steps: fetch that device's store object once,
            // create the device and a new OutputFolders, then copy only the formats it uses.
            AutoItunesAdd ipodStore = run.GetIpodMine();
            iPod = new IpodDevice();
            iPod.OutputFolder = new OutputFolders();
            iPod.OutputFolder.mp4 = ipodStore.GetFolderMp4();
            iPod.OutputFolder.h264 = ipodStore.GetFolderH264();
            iPod.DeviceFolder = ipodStore.GetDeviceFolder();
            iPod.AutoItunesAdd = ipodStore.GetAutoItunesAdd();
            iPod.Model = ipodStore.GetModel();
            iPod.Generation = ipodStore.GetGeneration();

            IphoneMine iphoneStore = run.GetIphoneMine();
            iPhone = new IpodDevice();
            iPhone.OutputFolder = new OutputFolders();
            iPhone.OutputFolder.mp4 = iphoneStore.GetFolderMp4();
            iPhone.OutputFolder.h264 = iphoneStore.GetFolderH264();
            iPhone.DeviceFolder = iphoneStore.GetDeviceFolder();
            iPhone.AutoItunesAdd = iphoneStore.GetAutoItunesAdd();
            iPhone.Model = iphoneStore.GetModel();
            iPhone.Generation = iphoneStore.GetGeneration();

            // Apple TV has no model or generation, so its object stops at AppleTvDevice and sets
            // only the iTunes flag beyond the folders.
            AppleTvMine appletvStore = run.GetApppleTvMine();
            appletv = new AppleTvDevice();
            appletv.OutputFolder = new OutputFolders();
            appletv.OutputFolder.mp4 = appletvStore.GetFolderMp4();
            appletv.OutputFolder.h264 = appletvStore.GetFolderH264();
            appletv.DeviceFolder = appletvStore.GetDeviceFolder();
            appletv.AutoItunesAdd = appletvStore.GetAutoItunesAdd();

            // PSP fills five of the format folders, more than any other device, and adds its own
            // options.
            PspMine pspStore = run.GetPspMine();
            psp = new PspDevice();
            psp.OutputFolder = new OutputFolders();
            psp.OutputFolder.mp4 = pspStore.GetFolderMp4();
            psp.OutputFolder.mp4AVC = pspStore.GetFolderAvc();
            psp.OutputFolder.mjpg = pspStore.GetFolderMJpg();
            psp.OutputFolder.pmp = pspStore.GetFolderPMP();
            psp.OutputFolder.pmpAVC = pspStore.GetFolderPMPAV();
            psp.DeviceFolder = pspStore.GetDeviceFolder();
            psp.LegacyVideo = pspStore.GetLegacyVideo();
            // VideoNumber takes the value returned by GetChan unchanged.
            psp.VideoNumber = pspStore.GetChan();
            psp.Firmware = pspStore.GetFirmware();

            Ps3Mine ps3Store = run.GetPs3Mine();
            ps3 = new SimpleDevice();
            ps3.OutputFolder = new OutputFolders();
            ps3.OutputFolder.mp1 = ps3Store.GetFolderMp1();
            ps3.OutputFolder.mp2PS = ps3Store.GetFolderMp2Ps();
            ps3.OutputFolder.mp2TS = ps3Store.GetFolderMp2Ts();
            ps3.OutputFolder.mp4 = ps3Store.GetFolderMp4();
            ps3.OutputFolder.mp4AVC = ps3Store.GetFolderAvc();
            ps3.OutputFolder.flv = ps3Store.GetFolderFlv();
            ps3.DeviceFolder = ps3Store.GetDeviceFolder();

            // The DS and Wii blocks call run.GetDsMine() and run.GetWiiMine() once for every value
            // instead of keeping the store object in a local variable.
            ds = new SimpleDevice();
            ds.OutputFolder = new OutputFolders();
            ds.OutputFolder.mp4 = run.GetDsMine().GetFolderMp4();
            ds.DeviceFolder = run.GetDsMine().GetDeviceFolder();

            wii = new SimpleDevice();
            wii.OutputFolder = new OutputFolders();
            wii.OutputFolder.mjpg = run.GetWiiMine().GetFolderMjpg();
            wii.OutputFolder.flv = run.GetWiiMine().GetFolderFlv();
            wii.DeviceFolder = run.GetWiiMine().GetDeviceFolder();

            // Xbox 360 fills mp4, h264, mp2PS and wmv, so its other format fields stay null.
            Xbox360 xboxStore = run.GetXbox360Mine();
            xbox360 = new SimpleDevice();
            xbox360.OutputFolder = new OutputFolders();
            xbox360.OutputFolder.mp4 = xboxStore.GetFolderMp4();
            xbox360.OutputFolder.h264 = xboxStore.GetFolderH264();
            xbox360.OutputFolder.mp2PS = xboxStore.GetFolderMp2Ps();
            xbox360.OutputFolder.wmv = xboxStore.GetFolderWmv();
            xbox360.DeviceFolder = xboxStore.GetDeviceFolder();
        }
    }

    public class OneClick
    {
        public string Device;
        public string Profile;
        public string ProcessPriority;
    }

    public class ItvCasting
    {
        public string ZalnetraFolder;
        public bool AutoQueueActive;
        public string AutoQueueFolder;
        public int AutoQueueDelay;
    }

    public class DownloadSection
    {
        public string Folder;
        public bool AutoConvert;
    }

    /// <summary>
    /// A device's output folder per format; a device uses only its own formats, and the folders
    /// it does not use stay null and are not written.
    /// </summary>
    public class OutputFolders
    {
        public string mp4;
        public string h264;
        public string mp4AVC;
        public string mjpg;
        public string pmp;
        public string pmpAVC;
        public string mp1;
        public string mp2PS;
        public string mp2TS;
        public string flv;
        public string wmv;
    }

    /// <summary>
    /// Base type for every device: one folder per output format and the folder on the device
    /// itself.
    /// </summary>
    public class SimpleDevice
    {
        public OutputFolders OutputFolder;
        public string DeviceFolder;
    }

    public class AppleTvDevice : SimpleDevice
    {
        public bool AutoItunesAdd;
    }

    /// <summary>
    /// Inherits OutputFolder, DeviceFolder and AutoItunesAdd, so the iPod and iPhone fields are a
    /// superset of the Apple TV fields.
    /// </summary>
    public class IpodDevice : AppleTvDevice
    {
        public string Model;
        public int Generation;
    }

    public class PspDevice : SimpleDevice
    {
        public bool LegacyVideo;
        public int VideoNumber;
        public string Firmware;
    }
}
