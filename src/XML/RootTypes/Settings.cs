/*
 * Stores the application's settings as an XML file with a Settings root holding a UserInterface
 * element and a Converter element. The constructor taking AppSettings splits the in-memory store
 * into those two parts for saving, and getSettings flattens a loaded object back into a single
 * AppSettings. saveSettings and loadSettings write and read the file at appPath joined with a
 * backslash to the file name.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using Zalnetra.XML.ElementTypes;
using Zalnetra.Settings;

namespace Zalnetra.XML.RootTypes
{
    [XmlRoot("Settings")]
    public class Settings
    {
        /// <summary>
        /// Each of the two elements is built from the same AppSettings store by the second
        /// constructor.
        /// </summary>
        [XmlElement("UserInterface")]
        public UserInterface userInterface;

        [XmlElement("Converter")]
        public Converter converter;

        /// <summary>
        /// Used by XmlSerializer while loading; elements missing from the file leave their fields
        /// null.
        /// </summary>
        public Settings() { }

        public Settings(AppSettings store)
        {
            userInterface = new UserInterface(store);
            converter = new Converter(store);
        }

        public static void saveSettings(Settings settings, string appPath, string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
        	// StreamWriter replaces any existing file of that name.
        	TextWriter writer = new StreamWriter(appPath + @"\" + file);
            serializer.Serialize(writer, settings);
            writer.Close();
        }

        public static Settings loadSettings(string appPath, string file)
        {
            Settings item = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
        	TextReader reader = new StreamReader(appPath + @"\" + file);
            // The cast holds because the serializer was built for the Settings type; a file with
            // another root makes Deserialize throw InvalidOperationException.
            item = (Settings)serializer.Deserialize(reader);
            reader.Close();
            return item;
        }

        /// <summary>
        /// Every nested element read below must have been in the loaded file; a missing
        /// UserInterface, Converter or inner element leaves that field null and the access throws
        /// NullReferenceException.
        /// </summary>
        public AppSettings getSettings()
        {
            // Values are passed by position and must match the AppSettings constructor order:
            // user-interface values first (first-run flag, title, window position and size, column
            // widths), then the one-click, casting and download options, then each device's output
            // folders and device folder.
            AppSettings settings = new AppSettings(
                   userInterface.firstRun,
                   userInterface.title,
                   userInterface.windowState.Top,
                   userInterface.windowState.Left,
                   userInterface.windowState.Width,
                   userInterface.windowState.Height,
                   userInterface.columnWidths.Title,
                   userInterface.columnWidths.Device,
                   userInterface.columnWidths.Profile,

                   converter.oneClick.Device,
                   converter.oneClick.Profile,
                   converter.oneClick.ProcessPriority,

                   converter.itvCasting.ZalnetraFolder,
                   converter.itvCasting.AutoQueueActive,
                   converter.itvCasting.AutoQueueFolder,
                   converter.itvCasting.AutoQueueDelay,

                   converter.download.Folder,
                   converter.download.AutoConvert,

                   converter.iPod.OutputFolder.mp4,
                   converter.iPod.OutputFolder.h264,
                   converter.iPod.DeviceFolder,
                   converter.iPod.AutoItunesAdd,
                   converter.iPod.Model,
                   converter.iPod.Generation,

                   converter.iPhone.OutputFolder.mp4,
                   converter.iPhone.OutputFolder.h264,
                   converter.iPhone.DeviceFolder,
                   converter.iPhone.AutoItunesAdd,
                   converter.iPhone.Model,
                   converter.iPhone.Generation,

                   converter.appletv.OutputFolder.mp4,
                   converter.appletv.OutputFolder.h264,
                   converter.appletv.DeviceFolder,
                   converter.appletv.AutoItunesAdd,

                   converter.psp.OutputFolder.mp4,
                   converter.psp.OutputFolder.mp4AVC,
                   converter.psp.OutputFolder.mjpg,
                   converter.psp.OutputFolder.pmp,
                   converter.psp.OutputFolder.pmpAVC,
                   converter.psp.DeviceFolder,
                   converter.psp.LegacyVideo,

                   converter.psp.VideoNumber,
                   converter.psp.Firmware,

                   converter.ps3.OutputFolder.mp1,
                   converter.ps3.OutputFolder.mp2PS,
                   converter.ps3.OutputFolder.mp2TS,
                   converter.ps3.OutputFolder.mp4,
                   converter.ps3.OutputFolder.mp4AVC,
                   converter.ps3.OutputFolder.flv,
                   converter.ps3.DeviceFolder,

                   converter.ds.OutputFolder.mp4,
                   converter.ds.DeviceFolder,

                   converter.wii.OutputFolder.mjpg,
                   converter.wii.OutputFolder.flv,
                   converter.wii.DeviceFolder,

                   converter.xbox360.OutputFolder.mp4,
                   converter.xbox360.OutputFolder.h264,
                   converter.xbox360.OutputFolder.mp2PS,
                   converter.xbox360.OutputFolder.wmv,
                   converter.xbox360.DeviceFolder
                   
                );

            return settings;

        }
    }
}
