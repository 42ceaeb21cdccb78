using System.Collections;
using System.IO;
using Xunit;
using Zalnetra.Conversion.Video;
using Zalnetra.XML.RootTypes;

namespace Zalnetra.Tests
{
    public class DataFileTests
    {
        static readonly string AppFolder = Path.GetDirectoryName(typeof(DataFileTests).Assembly.Location);

        [Fact]
        public void ShippedDeviceListNamesTheEightDevicesAndEachHasItsProfiles()
        {
            Hashtable devices = DeviceList.loadDeviceList(AppFolder, "Settings\\Devices.xml");
            Assert.Equal(new[] { "AppleTV", "DS", "PS3", "PSP", "Wii", "Xbox360", "iPhone", "iPod" }, Sorted(devices.Keys));
            foreach (DeviceInfo device in devices.Values)
            {
                Assert.True(device.IsActive());
                Hashtable profiles = ProfileList.loadProfileList(AppFolder, "Profiles\\Video\\" + device.GetDeviceName() + ".xml");
                Assert.NotEmpty(profiles);
            }
        }

        static string[] Sorted(ICollection keys)
        {
            string[] names = new string[keys.Count];
            keys.CopyTo(names, 0);
            System.Array.Sort(names, System.StringComparer.Ordinal);
            return names;
        }
    }
}
