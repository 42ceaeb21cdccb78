/*
 * Loads the shipped device list and checks that its keys are exactly the eight expected names. It
 * also checks that each device is active and that its Profiles\Video file loads at least one
 * profile.
 */
using System.Collections;
using Xunit;
using Zalnetra.Conversion.Video;
using Zalnetra.XML.RootTypes;

namespace Zalnetra.Tests
{
    public class DataFileTests
    {
        [Fact]
        public void ShippedDeviceListNamesTheEightDevicesAndEachHasItsProfiles()
        {
            Hashtable devices = DeviceList.loadDeviceList(TestApp.Folder, "Settings\\Devices.xml");
            string[] names = new string[devices.Count];
            devices.Keys.CopyTo(names, 0);
            // Ordinal sorting puts the lowercase "iPhone" and "iPod" after all the uppercase
            // names, which gives the order of the expected array.
            System.Array.Sort(names, System.StringComparer.Ordinal);
            Assert.Equal(new[] { "AppleTV", "DS", "PS3", "PSP", "Wii", "Xbox360", "iPhone", "iPod" }, names);
            foreach (DeviceInfo device in devices.Values)
            {
                Assert.True(device.IsActive());
                Hashtable profiles = ProfileList.loadProfileList(TestApp.Folder, "Profiles\\Video\\" + device.GetDeviceName() + ".xml");
                Assert.NotEmpty(profiles);
            }
        }
    }
}
