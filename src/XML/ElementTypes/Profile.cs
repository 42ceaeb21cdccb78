/*
 * Holds one encoding profile in the form XmlSerializer reads and writes, with one XML attribute
 * per setting. getXMLProfile copies every value out of an EncodingOptions through its getters, and
 * getProfile builds a new EncodingOptions from the fields, so a profile can round-trip between the
 * program and an XML file. Adding a setting means adding a field here and a line in both methods,
 * and keeping the attribute name stable for files already written.
 */
using System.Xml.Serialization;
using Zalnetra.Conversion.Video;

namespace Zalnetra.XML.ElementTypes
{
    /// <summary>
    /// Fields are public because XmlSerializer only writes public fields and properties; each
    /// becomes an attribute named by its XmlAttribute, and those names are what saved files
    /// contain, so renaming one makes older files load with the default value.
    /// </summary>
    public class Profile
    {
        [XmlAttribute("name")]
        public string name;

        [XmlAttribute("encoder")]
        public string encoder;

        [XmlAttribute("position")]
        public int position;

        [XmlAttribute("duration")]
        public int duration;

        /// <summary>
        /// Fields starting with v are filled from the Video getters of EncodingOptions, and those
        /// starting with a are filled from the Audio getters.
        /// </summary>
        [XmlAttribute("vcodec")]
        public string vcodec;

        [XmlAttribute("vprofile")]
        public string vprofile;

        [XmlAttribute("vlevel")]
        public string vlevel;

        [XmlAttribute("vmode")]
        public string vmode;

        [XmlAttribute("vbitrate")]
        public int vbitrate;

        /// <summary>
        /// Doubles such as vquality and vframerate are written in XmlSerializer's culture-invariant
        /// format, so a file saved under one locale reads back the same under another.
        /// </summary>
        [XmlAttribute("vquality")]
        public double vquality;

        [XmlAttribute("vquantizer")]
        public int vquantizer;

        [XmlAttribute("vwidth")]
        public int vwidth;

        [XmlAttribute("vheight")]
        public int vheight;

        [XmlAttribute("vaspect")]
        public string vaspect;

        [XmlAttribute("vframerate")]
        public double vframerate;

        /// <summary>
        /// The var fields come from the VideoAutoResize getters, and vafenabled comes from
        /// IsVideoAutoFramerateEnabled.
        /// </summary>
        [XmlAttribute("varenabled")]
        public bool varenabled;

        [XmlAttribute("varmaxres")]
        public string varmaxres;

        [XmlAttribute("varmod16")]
        public bool varmod16;

        [XmlAttribute("vartotal")]
        public bool vartotal;

        [XmlAttribute("vafenabled")]
        public bool vafenabled;

        /// <summary>
        /// Four crop values and, below them, four pad values, one per edge, each copied from its
        /// own getter.
        /// </summary>
        [XmlAttribute("vcroptop")]
        public int vcroptop;

        [XmlAttribute("vcropbottom")]
        public int vcropbottom;

        [XmlAttribute("vcropleft")]
        public int vcropleft;

        [XmlAttribute("vcropright")]
        public int vcropright;

        [XmlAttribute("vpadtop")]
        public int vpadtop;

        [XmlAttribute("vpadbottom")]
        public int vpadbottom;

        [XmlAttribute("vpadleft")]
        public int vpadleft;

        [XmlAttribute("vpadright")]
        public int vpadright;

        /// <summary>
        /// vcli and acli are free strings taken from GetVideoCli and GetAudioCli and stored
        /// unchanged.
        /// </summary>
        [XmlAttribute("vcli")]
        public string vcli;

        /// <summary>
        /// The vavs fields come from the VideoAviSynth getters.
        /// </summary>
        [XmlAttribute("vavsenabled")]
        public bool vavsenabled;

        [XmlAttribute("vavsautofps")]
        public bool vavsautofps;

        [XmlAttribute("vavsmanualfps")]
        public double vavsmanualfps;

        [XmlAttribute("vavsconvertfps")]
        public bool vavsconvertfps;

        [XmlAttribute("vbufsize")]
        public int vbufsize;

        [XmlAttribute("vminrate")]
        public int vminrate;

        [XmlAttribute("vmaxrate")]
        public int vmaxrate;

        [XmlAttribute("vkeyint")]
        public int vkeyint;

        [XmlAttribute("vthreads")]
        public int vthreads;

        [XmlAttribute("vcabac")]
        public bool vcabac;

        [XmlAttribute("acodec")]
        public string acodec;

        [XmlAttribute("amode")]
        public string amode;

        [XmlAttribute("abitrate")]
        public int abitrate;

        [XmlAttribute("achannels")]
        public int achannels;

        [XmlAttribute("asamplerate")]
        public int asamplerate;

        [XmlAttribute("avol")]
        public int avol;

        [XmlAttribute("acli")]
        public string acli;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before setting
        /// attributes; any attribute absent from the XML keeps its default of 0, false or null.
        /// </summary>
        public Profile() { }

        /// <summary>
        /// Copies each EncodingOptions value into its matching field, so the result can be
        /// serialized on its own.
        /// </summary>
        public static Profile getXMLProfile(EncodingOptions profile)
        {
            Profile tmp = new Profile();
            tmp.name = profile.GetName();
            tmp.encoder = profile.GetEncoderFlow();
            tmp.position = profile.GetPosition();
            tmp.duration = profile.GetDuration();
            tmp.vcodec = profile.GetVideoCodec();
            tmp.vprofile = profile.GetVideoProfile();
            tmp.vlevel = profile.GetVideoLevel();
            tmp.vmode = profile.GetVideoEncodeMode();
            tmp.vbitrate = profile.GetVideoBitrate();
            tmp.vquality = profile.GetVideoQuality();
            tmp.vquantizer = profile.GetVideoQuantizer();
            tmp.vwidth = profile.GetVideoWidth();
            tmp.vheight = profile.GetVideoHeight();
            tmp.vaspect = profile.GetVideoAspectRatio();
            tmp.vframerate = profile.GetVideoFramerate();
            tmp.varenabled = profile.IsVideoAutoResizeEnabled();
            tmp.varmaxres = profile.GetVideoAutoResizeMaxRes();
            tmp.varmod16 = profile.IsVideoAutoResizeMod16();
            tmp.vartotal = profile.IsVideoAutoResizeTotalPixels();
            tmp.vafenabled = profile.IsVideoAutoFramerateEnabled();
            tmp.vcroptop = profile.GetVideoCropTop();
            tmp.vcropbottom = profile.GetVideoCropBottom();
            tmp.vcropleft = profile.GetVideoCropLeft();
            tmp.vcropright = profile.GetVideoCropRight();
            tmp.vpadtop = profile.GetVideoPadTop();
            tmp.vpadbottom = profile.GetVideoPadBottom();
            tmp.vpadleft = profile.GetVideoPadLeft();
            tmp.vpadright = profile.GetVideoPadRight();
            tmp.vcli = profile.GetVideoCli();
            tmp.vavsenabled = profile.IsVideoAviSynthEnabled();
            tmp.vavsautofps = profile.IsVideoAviSynthAutoFps();
            tmp.vavsmanualfps = profile.GetVideoAviSynthManualFps();
            tmp.vavsconvertfps = profile.IsVideoAviSynthConvertFps();
            tmp.vbufsize = profile.GetVideoBufferSize();
            tmp.vminrate = profile.GetVideoMinimumBitrate();
            tmp.vmaxrate = profile.GetVideoMaximumBitrate();
            tmp.vkeyint = profile.GetVideoKeyframeInterval();
            tmp.vthreads = profile.GetVideoThreads();
            tmp.vcabac = profile.IsVideoCabac();
            tmp.acodec = profile.GetAudioCodec();
            tmp.amode = profile.GetAudioEncodeMode();
            tmp.abitrate = profile.GetAudioBitrate();
            tmp.achannels = profile.GetAudioChannels();
            tmp.asamplerate = profile.GetAudioSampleRate();
            tmp.avol = profile.GetAudioVolume();
            tmp.acli = profile.GetAudioCli();
            return tmp;
        }

        /// <summary>
        /// Rebuilds an EncodingOptions from the fields, for example after loading an XML file;
        /// fields never set stay at their defaults and are passed on as such.
        /// </summary>
        public EncodingOptions getProfile()
        {
            // Arguments are positional and must follow the constructor's parameter order exactly;
            // many neighbours share a type, such as the four crop ints or the bool flags, so
            // swapping two still compiles but mixes up settings.
            EncodingOptions options = new EncodingOptions(
            name,
            encoder,
            position,
            duration,
            
            vcodec,
            vprofile,
            vlevel,
            vmode,
            vbitrate,
            
            vquality,
            vquantizer,
            vwidth,
            vheight,
            vaspect,
            
            vframerate,
            varenabled,
            varmaxres,
            varmod16,
            vartotal,

            vafenabled,
            vcroptop,
            vcropbottom,
            vcropleft,
            vcropright,
            
            vpadtop,
            vpadbottom,
            vpadleft,
            vpadright,
            vcli,

            vavsenabled,
            vavsautofps,
            vavsmanualfps,
            vavsconvertfps,
            vbufsize,
            
            vminrate,
            vmaxrate,
            vkeyint,
            vthreads,
            vcabac,

            acodec,
            amode,
            abitrate,
            achannels,
            asamplerate,
            
            avol,
            acli
            );

            return options;
        }
    }
}
