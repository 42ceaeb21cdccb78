using System.Xml;
using System.Xml.Serialization;

namespace Zalnetra.XML.ElementTypes
{
    /// <summary>
    /// Device entry for settings files. XmlSerializer writes the public fields as "name" and
    /// "active" attributes and needs the public parameterless constructor.
    /// </summary>
    public class Device
    {
        [XmlAttribute("name")]
        public string name;
        [XmlAttribute("active")]
        public bool active;

        public Device()
        {
        }

        /// <summary>
        /// Copies only name and active state; getDevice rebuilds a profile from the same two
        /// values.
        /// </summary>
        public static Device getXMLProfile(Zalnetra.Conversion.Video.DeviceProfile device)
        {
            Device xmlDevice = new Device();
            xmlDevice.name = device.GetName();
            xmlDevice.active = device.IsActive();
            return xmlDevice;
        }

        public Zalnetra.Conversion.Video.DeviceProfile getDevice()
        {
            Zalnetra.Conversion.Video.DeviceProfile device = new Zalnetra.Conversion.Video.DeviceProfile(name, active);
            return device;
        }
    }
}
