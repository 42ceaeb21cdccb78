/*
 * Saves and loads a Hashtable of encoding profiles, keyed by profile name, as XML through
 * XmlSerializer. The Profiles property is the serialized view: its getter turns each
 * EncodingOptions value into an XML profile element, and its setter rebuilds the table from
 * deserialized elements. saveProfileList wraps a table and writes it out; loadProfileList reads
 * the file back and returns the rebuilt table.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml.Serialization;
using System.Xml;

using System.Collections;

namespace Zalnetra.XML.RootTypes
{
    [XmlRoot("profileList")]
    public class ProfileList
    {
        private Hashtable profiles;

        public ProfileList()
        {
            profiles = new Hashtable();
        }

        public ProfileList(Hashtable profiles)
        {
            this.profiles = profiles;
        }

        [XmlElement("profile")]
        public Zalnetra.XML.ElementTypes.Profile[] Profiles
        {
            get
            {
                // Elements follow Hashtable enumeration order, so profile order in the file is
                // unspecified.
                Zalnetra.XML.ElementTypes.Profile[] xmlProfiles = new Zalnetra.XML.ElementTypes.Profile[profiles.Count];
                Zalnetra.Conversion.Video.EncodingOptions[] options = new Zalnetra.Conversion.Video.EncodingOptions[profiles.Count];
                profiles.Values.CopyTo(options, 0);
                for (int i = 0; i < profiles.Count; i++)
                {
                    xmlProfiles[i] = Zalnetra.XML.ElementTypes.Profile.getXMLProfile(options[i]);
                }
                return xmlProfiles;
            }
            set
            {
                // Null leaves the table unchanged. Otherwise it is cleared and refilled by name,
                // and two profiles with the same name make Hashtable.Add throw.
                if (value == null) return;
                Zalnetra.XML.ElementTypes.Profile[] xmlProfiles = (Zalnetra.XML.ElementTypes.Profile[])value;
                profiles.Clear();
                foreach (Zalnetra.XML.ElementTypes.Profile xmlProfile in xmlProfiles)
                {
                    Zalnetra.Conversion.Video.EncodingOptions profile = xmlProfile.getProfile();
                    profiles.Add(profile.GetName(), profile);
                }
            }
        }

        public static void saveProfileList(Hashtable profiles, string applicationPath, string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProfileList));
            // The StreamWriter creates or overwrites the file at applicationPath\file.
            TextWriter writer = new StreamWriter(applicationPath + "\\" + file);
            serializer.Serialize(writer, new ProfileList(profiles));
            writer.Close();
        }

        public static Hashtable loadProfileList(string applicationPath, string file)
        {
            ProfileList list = null;
            XmlSerializer serializer = new XmlSerializer(typeof(ProfileList));
            TextReader reader = new StreamReader(applicationPath + "\\" + file);
            list = (ProfileList)serializer.Deserialize(reader);
            reader.Close();
            return list.getHashtable();
        }

        /// <summary>
        /// Returns the live table rather than a copy.
        /// </summary>
        public Hashtable getHashtable()
        {
            return this.profiles;
        }
    }
}
