/*
 * Bundles a source file path with a device name, a profile name and a title for one conversion
 * run; the device, profile and title can be changed later, but the path is fixed once the job is
 * built.
 */
using System;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video
{
    public class ConversionJob
    {
        private string title;
        private string device;
        private string profile;
        private string file;

        /// <summary>
        /// Gets the title from the file path through FileDeleter.GetFileTitle, while the
        /// four-argument form below takes the title as given.
        /// </summary>
        public ConversionJob(string file, string device, string profile)
        {
            title = FileDeleter.GetFileTitle(file);
            this.device = device;
            this.profile = profile;
            this.file = file;
        }

        public ConversionJob(string file, string device, string profile, string title)
        {
            this.title = title;
            this.device = device;
            this.profile = profile;
            this.file = file;
        }

        public String GetTitle()
        {
            return title;
        }

        public String GetDevice()
        {
            return device;
        }

        public String GetProfile()
        {
            return profile;
        }

        /// <summary>
        /// Joins device and profile with a bar, so device Phone and profile HD give Phone|HD; a
        /// null part joins as empty text, so a null device gives |HD.
        /// </summary>
        public String GetDeviceProfileKey()
        {
            return device + "|" + profile;
        }

        public String GetFile()
        {
            return file;
        }

        public void SetTitle(String value)
        {
            title = value;
        }

        public void SetDevice(String value)
        {
            device = value;
        }

        public void SetProfile(String value)
        {
            profile = value;
        }
    }
}
