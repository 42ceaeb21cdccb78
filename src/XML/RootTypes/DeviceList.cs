/*
 * Saves and loads a table of DeviceInfo objects, keyed by device name, as an XML file with a
 * deviceList root and one device element per entry. The Devices property converts between the
 * table and an array of Device elements, which is what XmlSerializer actually reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Zalnetra.Conversion.Video;
using Zalnetra.XML.ElementTypes;

namespace Zalnetra.XML.RootTypes
{
    [XmlRoot("deviceList")]
    public class DeviceList
    {
        /// <summary>
        /// Keys are device names and values are DeviceInfo objects; the second constructor shares
        /// the caller's table rather than copying it.
        /// </summary>
        private System.Collections.Hashtable devices;

        public DeviceList()
        {
            devices = new System.Collections.Hashtable();
        }

        public DeviceList(System.Collections.Hashtable devices)
        {
            this.devices = devices;
        }

        [XmlElement("device")]
        public Device[] Devices
        {
            get 
            {
                Device[] tmp = new Device[devices.Count];
                DeviceInfo[] keepDeviceOrder = new DeviceInfo[devices.Count];

                // Entries come out in the order Hashtable.Values enumerates them, which the
                // table's hashing decides.
                devices.Values.CopyTo(keepDeviceOrder,0);
                for(int cnt = 0;cnt < devices.Count;cnt++)
                {
                    tmp[cnt] = Device.getXMLProfile(keepDeviceOrder[cnt]);
                }

                return tmp; 
            }
            set 
            {
                if (value == null)
                    return;
                Device[] profiles = value;
                // Deserialization replaces the table's contents; Hashtable.Add throws on a
                // repeated or null name, so a file with two devices of the same name fails to
                // load.
                devices.Clear();
                DeviceInfo device;
                foreach (Device p in profiles)
                {
                    device = p.getDevice();
                    devices.Add(device.GetDeviceName(), device);
                }
            }
        }

        public static void saveDeviceList(System.Collections.Hashtable devices, string applicationPath, string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));
        	// The path is the application folder joined to the file name with a backslash, and
        	// StreamWriter replaces any existing file there.
        	TextWriter writer = new StreamWriter(applicationPath + @"\" + file);
            serializer.Serialize(writer, new DeviceList(devices));
            writer.Close();
        }

        public static System.Collections.Hashtable loadDeviceList(string applicationPath, string file)
        {
            DeviceList p = null;
            XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));
            TextReader reader = new StreamReader(applicationPath + @"\" + file);
            p = (DeviceList)serializer.Deserialize(reader);
            reader.Close();
            return p.getHashtable();
        }

        public System.Collections.Hashtable getHashtable()
        {
            return this.devices;
        }
    }
}
