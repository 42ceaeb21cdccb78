/*
 * Holds one encoding preset as a flat set of private fields: naming, encoder flow, video rate
 * control, sizing, cropping and padding, the videoAviSynth options, and audio settings. The full
 * constructor and Update copy each argument into its field one by one, and Update leaves the name
 * unchanged. The parameterless constructor leaves every field at its default of null, zero or
 * false. Callers read values back only through the Get methods. HasCropping, HasPadding and
 * HasResolution report whether any crop, pad or size value is non-zero, and no value is checked or
 * converted on the way in or out.
 */
using System.Xml.Serialization;

namespace Zalnetra.Conversion.Video
{
    /// <summary>
    /// The class keeps no derived state: every getter returns a field exactly as last stored, so a
    /// consumer sees precisely what the constructor or the last Update call passed in.
    /// </summary>
    public class EncodingProfile
    {
        /// <summary>
        /// Assigned only by the full constructor. Update has no name parameter, so a profile keeps
        /// the name it was built with, or null after the parameterless constructor.
        /// </summary>
        private string name;
        /// <summary>
        /// Stored as an opaque string and returned by GetEncoderFlow; nothing in this class parses
        /// it.
        /// </summary>
        private string encoderFlow;
        /// <summary>
        /// Position and duration are plain integers with no unit or range enforced here; they are
        /// read back through GetPosition and GetDuration.
        /// </summary>
        private int position;
        private int duration;
        private string videoCodec;
        private string videoProfile;
        private string videoLevel;
        /// <summary>
        /// Stored as free text and never checked against the bitrate, quality and quantizer fields
        /// below, which are all kept whatever mode is set.
        /// </summary>
        private string videoEncodeMode;
        private int videoBitrate;
        private double videoQuality;
        private int videoQuantizer;
        /// <summary>
        /// HasResolution treats a width and height that are both zero as no explicit size; any
        /// other pair counts as set, even with one side zero.
        /// </summary>
        private int videoWidth;
        private int videoHeight;
        /// <summary>
        /// Kept as a string, so whatever ratio format a caller chooses passes through unchanged.
        /// </summary>
        private string videoAspectRatio;
        private double videoFramerate;
        /// <summary>
        /// The auto-resize switch and its three options are independent fields; the options are
        /// stored even when the switch is false.
        /// </summary>
        private bool videoAutoResiseEnabled;
        private string videoAutoResiseMaxRes;
        private bool videoAutoResiseMod16;
        private bool videoAutoResiseTotalPixels;
        private bool videoAutoFramerateEnabled;
        /// <summary>
        /// Crop values feed HasCropping and pad values feed HasPadding. Each side is a separate int
        /// with no sign check, so a negative value also counts as present.
        /// </summary>
        private int videoCropTop;
        private int videoCropBottom;
        private int videoCropLeft;
        private int videoCropRight;
        private int videoPadTop;
        private int videoPadBottom;
        private int videoPadLeft;
        private int videoPadRight;
        /// <summary>
        /// Free-form text returned by GetVideoCli, with audioCli as the audio-side field; neither
        /// is split or escaped here.
        /// </summary>
        private string videoCli;
        /// <summary>
        /// The six videoAviSynth fields are stored independently. The manual frame rate and audio
        /// delay are doubles kept even when the enable flag is false.
        /// </summary>
        private bool videoAviSynthEnabled;
        private bool videoAviSynthAutoFps;
        private double videoAviSynthManualFps;
        private bool videoAviSynthConvertFps;
        private double videoAviSynthAudioDelay;
        private bool videoAviSynthSubtitles;
        /// <summary>
        /// Buffer size and the minimum and maximum bitrates are independent ints; nothing here
        /// keeps minimum at or below maximum or relates either to videoBitrate.
        /// </summary>
        private int videoBufferSize;
        private int videoMinimumBitrate;
        private int videoMaximumBitrate;
        private int videoKeyframeInterval;
        private bool videoDeinterlace;
        private int videoThreads;
        private bool videoCabac;
        private bool videoVgaUuid;
        /// <summary>
        /// Audio settings follow the same pattern as video: strings for codec and mode, ints for
        /// bitrate, channels, sample rate and volume, with no range checks.
        /// </summary>
        private string audioCodec;
        private string audioEncodeMode;
        private int audioBitrate;
        private int audioChannels;
        private int audioSampleRate;
        private int audioVolume;
        private string audioCli;

        /// <summary>
        /// Leaves every field at its default, so string getters return null and HasCropping,
        /// HasPadding and HasResolution all return false until Update is called; name stays null
        /// even after Update.
        /// </summary>
        public EncodingProfile()
        {
        }
        /// <summary>
        /// Parameters map one to one onto fields in declaration order. The two spelled with
        /// capitals, videoCABAC and videoVGAUUID, land in videoCabac and videoVgaUuid. String
        /// arguments are stored as given, so a null stays null.
        /// </summary>
        public EncodingProfile(string name, string encoderFlow, int position, int duration, string videoCodec, string videoProfile, string videoLevel, string videoEncodeMode, int videoBitrate, double videoQuality, int videoQuantizer, int videoWidth, int videoHeight, string videoAspectRatio, double videoFramerate, bool videoAutoResiseEnabled, string videoAutoResiseMaxRes, bool videoAutoResiseMod16, bool videoAutoResiseTotalPixels, bool videoAutoFramerateEnabled, int videoCropTop, int videoCropBottom, int videoCropLeft, int videoCropRight, int videoPadTop, int videoPadBottom, int videoPadLeft, int videoPadRight, string videoCli, bool videoAviSynthEnabled, bool videoAviSynthAutoFps, double videoAviSynthManualFps, bool videoAviSynthConvertFps, double videoAviSynthAudioDelay, bool videoAviSynthSubtitles, int videoBufferSize, int videoMinimumBitrate, int videoMaximumBitrate, int videoKeyframeInterval, bool videoDeinterlace, int videoThreads, bool videoCABAC, bool videoVGAUUID, string audioCodec, string audioEncodeMode, int audioBitrate, int audioChannels, int audioSampleRate, int audioVolume, string audioCli)
        {
            this.name = name;
            this.encoderFlow = encoderFlow;
            this.position = position;
            this.duration = duration;
            this.videoCodec = videoCodec;
            this.videoProfile = videoProfile;
            this.videoLevel = videoLevel;
            this.videoEncodeMode = videoEncodeMode;
            this.videoBitrate = videoBitrate;
            this.videoQuality = videoQuality;
            this.videoQuantizer = videoQuantizer;
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoAspectRatio = videoAspectRatio;
            this.videoFramerate = videoFramerate;
            this.videoAutoResiseEnabled = videoAutoResiseEnabled;
            this.videoAutoResiseMaxRes = videoAutoResiseMaxRes;
            this.videoAutoResiseMod16 = videoAutoResiseMod16;
            this.videoAutoResiseTotalPixels = videoAutoResiseTotalPixels;
            this.videoAutoFramerateEnabled = videoAutoFramerateEnabled;
            this.videoCropTop = videoCropTop;
            this.videoCropBottom = videoCropBottom;
            this.videoCropLeft = videoCropLeft;
            this.videoCropRight = videoCropRight;
            this.videoCropTop = videoCropTop;
            this.videoPadTop = videoPadTop;
            this.videoPadBottom = videoPadBottom;
            this.videoPadLeft = videoPadLeft;
            this.videoPadRight = videoPadRight;
            this.videoCli = videoCli;
            this.videoAviSynthEnabled = videoAviSynthEnabled;
            this.videoAviSynthAutoFps = videoAviSynthAutoFps;
            this.videoAviSynthManualFps = videoAviSynthManualFps;
            this.videoAviSynthConvertFps = videoAviSynthConvertFps;
            this.videoAviSynthAudioDelay = videoAviSynthAudioDelay;
            this.videoAviSynthSubtitles = videoAviSynthSubtitles;
            this.videoBufferSize = videoBufferSize;
            this.videoMinimumBitrate = videoMinimumBitrate;
            this.videoMaximumBitrate = videoMaximumBitrate;
            this.videoKeyframeInterval = videoKeyframeInterval;
            this.videoDeinterlace = videoDeinterlace;
            this.videoThreads = videoThreads;
            this.videoCabac = videoCABAC;
            this.videoVgaUuid = videoVGAUUID;
            this.audioCodec = audioCodec;
            this.audioEncodeMode = audioEncodeMode;
            this.audioBitrate = audioBitrate;
            this.audioChannels = audioChannels;
            this.audioSampleRate = audioSampleRate;
            this.audioVolume = audioVolume;
            this.audioCli = audioCli;
        }

        /// <summary>
        /// Getters are grouped by return type rather than by topic. Each returns its field with no
        /// formatting, and any string getter may return null.
        /// </summary>
        public string GetProfileName()
        {
            return name;
        }
        public string GetEncoderFlow()
        {
            return encoderFlow;
        }
        public string GetVideoCodec()
        {
            return videoCodec;
        }
        public string GetVideoProfile()
        {
            return videoProfile;
        }
        public string GetVideoLevel()
        {
            return videoLevel;
        }
        public string GetVideoEncodeMode()
        {
            return videoEncodeMode;
        }
        public string GetVideoAspectRatio()
        {
            return videoAspectRatio;
        }
        public string GetVideoAutoResiseMaxRes()
        {
            return videoAutoResiseMaxRes;
        }
        public string GetVideoCli()
        {
            return videoCli;
        }
        public double GetVideoQuality()
        {
            return videoQuality;
        }
        public double GetVideoFramerate()
        {
            return videoFramerate;
        }
        /// <summary>
        /// These getters drop the video prefix of their fields, for example GetAviSynthManualFps
        /// reads videoAviSynthManualFps.
        /// </summary>
        public double GetAviSynthManualFps()
        {
            return videoAviSynthManualFps;
        }
        public double GetAviSynthAudioDelay()
        {
            return videoAviSynthAudioDelay;
        }
        public bool GetVideoAutoResiseEnabled()
        {
            return videoAutoResiseEnabled;
        }
        public bool GetVideoAutoResiseMod16()
        {
            return videoAutoResiseMod16;
        }
        public bool GetVideoAutoResiseTotalPixels()
        {
            return videoAutoResiseTotalPixels;
        }
        public bool GetVideoAutoFramerateEnabled()
        {
            return videoAutoFramerateEnabled;
        }
        public bool GetAviSynthEnabled()
        {
            return videoAviSynthEnabled;
        }
        public bool GetAviSynthAutoFps()
        {
            return videoAviSynthAutoFps;
        }
        public bool GetAviSynthConvertFps()
        {
            return videoAviSynthConvertFps;
        }
        public bool GetAviSynthSubtitles()
        {
            return videoAviSynthSubtitles;
        }
        public bool GetVideoDeinterlace()
        {
            return videoDeinterlace;
        }
        public bool GetVideoCabac()
        {
            return videoCabac;
        }
        public bool GetVideoVgaUuid()
        {
            return videoVgaUuid;
        }
        /// <summary>
        /// Integer getters return zero for any value never set, and HasCropping, HasPadding and
        /// HasResolution read zero as absent.
        /// </summary>
        public int GetPosition()
        {
            return position;
        }
        public int GetDuration()
        {
            return duration;
        }
        public int GetVideoBitrate()
        {
            return videoBitrate;
        }
        public int GetVideoQuantizer()
        {
            return videoQuantizer;
        }
        public int GetVideoWidth()
        {
            return videoWidth;
        }
        public int GetVideoHeight()
        {
            return videoHeight;
        }
        public int GetVideoCropTop()
        {
            return videoCropTop;
        }
        public int GetVideoCropBottom()
        {
            return videoCropBottom;
        }
        public int GetVideoCropLeft()
        {
            return videoCropLeft;
        }
        public int GetVideoCropRight()
        {
            return videoCropRight;
        }
        public int GetVideoPadTop()
        {
            return videoPadTop;
        }
        public int GetVideoPadBottom()
        {
            return videoPadBottom;
        }
        public int GetVideoPadLeft()
        {
            return videoPadLeft;
        }
        public int GetVideoPadRight()
        {
            return videoPadRight;
        }
        public int GetVideoBufferSize()
        {
            return videoBufferSize;
        }
        public int GetVideoMinimumBitrate()
        {
            return videoMinimumBitrate;
        }
        public int GetVideoMaximumBitrate()
        {
            return videoMaximumBitrate;
        }
        public int GetVideoKeyframeInterval()
        {
            return videoKeyframeInterval;
        }
        public int GetVideoThreads()
        {
            return videoThreads;
        }
        /// <summary>
        /// Audio getters sit apart from the video ones but behave the same way.
        /// </summary>
        public string GetAudioCodec()
        {
            return audioCodec;
        }
        public string GetAudioEncodeMode()
        {
            return audioEncodeMode;
        }
        public string GetAudioCli()
        {
            return audioCli;
        }
        public int GetAudioBitrate()
        {
            return audioBitrate;
        }
        public int GetAudioChannels()
        {
            return audioChannels;
        }
        public int GetAudioSampleRate()
        {
            return audioSampleRate;
        }
        public int GetAudioVolume()
        {
            return audioVolume;
        }

        /// <summary>
        /// Overwrites every field except name, taking the constructor's parameters minus the first
        /// one. There is no partial update: a caller changing one setting must pass the current
        /// values of all the others, for example read back through the getters, or those fields are
        /// replaced too.
        /// </summary>
        public void Update(string encoderFlow, int position, int duration, string videoCodec, string videoProfile, string videoLevel, string videoEncodeMode, int videoBitrate, double videoQuality, int videoQuantizer, int videoWidth, int videoHeight, string videoAspectRatio, double videoFramerate, bool videoAutoResiseEnabled, string videoAutoResiseMaxRes, bool videoAutoResiseMod16, bool videoAutoResiseTotalPixels, bool videoAutoFramerateEnabled, int videoCropTop, int videoCropBottom, int videoCropLeft, int videoCropRight, int videoPadTop, int videoPadBottom, int videoPadLeft, int videoPadRight, string videoCli, bool videoAviSynthEnabled, bool videoAviSynthAutoFps, double videoAviSynthManualFps, bool videoAviSynthConvertFps, double videoAviSynthAudioDelay, bool videoAviSynthSubtitles, int videoBufferSize, int videoMinimumBitrate, int videoMaximumBitrate, int videoKeyframeInterval, bool videoDeinterlace, int videoThreads, bool videoCabac, bool videoVgaUuid, string audioCodec, string audioEncodeMode, int audioBitrate, int audioChannels, int audioSampleRate, int audioVolume, string audioCli)
        {
            this.encoderFlow = encoderFlow;
            this.position = position;
            this.duration = duration;
            this.videoCodec = videoCodec;
            this.videoProfile = videoProfile;
            this.videoLevel = videoLevel;
            this.videoEncodeMode = videoEncodeMode;
            this.videoBitrate = videoBitrate;
            this.videoQuality = videoQuality;
            this.videoQuantizer = videoQuantizer;
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoAspectRatio = videoAspectRatio;
            this.videoFramerate = videoFramerate;
            this.videoAutoResiseEnabled = videoAutoResiseEnabled;
            this.videoAutoResiseMaxRes = videoAutoResiseMaxRes;
            this.videoAutoResiseMod16 = videoAutoResiseMod16;
            this.videoAutoResiseTotalPixels = videoAutoResiseTotalPixels;
            this.videoAutoFramerateEnabled = videoAutoFramerateEnabled;
            this.videoCropTop = videoCropTop;
            this.videoCropBottom = videoCropBottom;
            this.videoCropLeft = videoCropLeft;
            this.videoCropRight = videoCropRight;
            this.videoCropTop = videoCropTop;
            this.videoPadTop = videoPadTop;
            this.videoPadBottom = videoPadBottom;
            this.videoPadLeft = videoPadLeft;
            this.videoPadRight = videoPadRight;
            this.videoCli = videoCli;
            this.videoAviSynthEnabled = videoAviSynthEnabled;
            this.videoAviSynthAutoFps = videoAviSynthAutoFps;
            this.videoAviSynthManualFps = videoAviSynthManualFps;
            this.videoAviSynthConvertFps = videoAviSynthConvertFps;
            this.videoAviSynthAudioDelay = videoAviSynthAudioDelay;
            this.videoAviSynthSubtitles = videoAviSynthSubtitles;
            this.videoBufferSize = videoBufferSize;
            this.videoMinimumBitrate = videoMinimumBitrate;
            this.videoMaximumBitrate = videoMaximumBitrate;
            this.videoKeyframeInterval = videoKeyframeInterval;
            this.videoDeinterlace = videoDeinterlace;
            this.videoThreads = videoThreads;
            this.videoCabac = videoCabac;
            this.videoVgaUuid = videoVgaUuid;
            this.audioCodec = audioCodec;
            this.audioEncodeMode = audioEncodeMode;
            this.audioBitrate = audioBitrate;
            this.audioChannels = audioChannels;
            this.audioSampleRate = audioSampleRate;
            this.audioVolume = audioVolume;
            this.audioCli = audioCli;
        }

        /// <summary>
        /// Returns true when at least one crop side is non-zero. For example, top 8 with the other
        /// sides 0 gives true; all four at 0 gives false.
        /// </summary>
        public bool HasCropping()
        {
            if (this.videoCropTop == 0 && this.videoCropBottom == 0 && this.videoCropLeft == 0 && this.videoCropRight == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test for the pad sides: a left pad of 4 with the rest 0 gives true, and only all
        /// zeros gives false.
        /// </summary>
        public bool HasPadding()
        {
            if (this.videoPadTop == 0 && this.videoPadBottom == 0 && this.videoPadLeft == 0 && this.videoPadRight == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only width and height both zero give false. A width of 640 with a height of 0 still
        /// returns true, so a caller needing a complete size must check each side itself.
        /// </summary>
        public bool HasResolution()
        {
            if (this.videoWidth == 0 && this.videoHeight == 0)
            {
                return false;
            }
            return true;
        }
    }
}
