/*
 * Maps a device's name and active flag to XML attributes and converts between this form and
 * DeviceInfo in both directions.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Zalnetra.XML.ElementTypes
{
    public class Device
    {
        [XmlAttribute("name")]
        public string name;
        [XmlAttribute("active")]
        public bool active;

        public Device()
        {
        }

        public static Device getXMLProfile(Zalnetra.Conversion.Video.DeviceInfo device)
        {
            Device xmlDevice = new Device();
            xmlDevice.name = device.GetDeviceName();
            xmlDevice.active = device.IsActive();
            return xmlDevice;
        }

        /// <summary>
        /// Builds a new DeviceInfo on each call from the current attribute values.
        /// </summary>
        public Zalnetra.Conversion.Video.DeviceInfo getDevice()
        {
            Zalnetra.Conversion.Video.DeviceInfo device = new Zalnetra.Conversion.Video.DeviceInfo(name, active);
            return device;
        }
    }
}
