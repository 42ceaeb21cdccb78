/*
 * Holds one named set of video and audio encoding settings as plain fields, each read back through
 * its own getter. Values arrive either all at once through the long constructor or later through
 * Update, which overwrites every setting except the name. The parameterless constructor leaves all
 * numbers at zero, all flags false and all strings null. The three Has methods turn the numbers
 * into yes-or-no answers, treating zero on every relevant side as unset, so a default instance
 * reports no crop, no pad and no dimensions.
 */
using System;

namespace Zalnetra.Conversion.Video
{
    public class EncodingOptions
    {
        /// <summary>
        /// Only the full constructor sets this, because Update has no parameter for it. It stays
        /// fixed for an instance built with a name and stays null for one built with the
        /// parameterless constructor.
        /// </summary>
        private string name;
        private string encoderFlow;
        /// <summary>
        /// Position and duration are stored and returned as given; nothing here checks range or
        /// sign, so zero or negative values are kept.
        /// </summary>
        private int position;
        private int duration;

        // VCodec
        private string videoCodec;
        private string videoProfile;
        private string videoLevel;

        // VRate
        private string videoEncodeMode;
        private int videoBitrate;
        /// <summary>
        /// All three rate settings are kept at once, whatever videoEncodeMode holds; nothing here
        /// clears or checks the ones that mode may not use.
        /// </summary>
        private double videoQuality;
        private int videoQuantizer;

        // VScale
        private int videoWidth;
        private int videoHeight;
        /// <summary>
        /// Held as text; nothing here parses it or checks it against width and height.
        /// </summary>
        private string videoAspectRatio;
        private double videoFramerate;
        /// <summary>
        /// The resize flags and the max resolution are kept alongside videoWidth and videoHeight;
        /// nothing here decides which of them takes effect or links them.
        /// </summary>
        private bool videoAutoResizeEnabled;
        /// <summary>
        /// Stored as an unparsed string; nothing here splits it into numbers or checks its form.
        /// </summary>
        private String videoAutoResizeMaxRes;
        private bool videoAutoResizeMod16;
        private bool videoAutoResizeTotalPixels;
        private bool videoAutoFramerateEnabled;

        // VCrop
        private int videoCropTop;
        private int videoCropBottom;
        private int videoCropLeft;
        private int videoCropRight;

        // VPad
        private int videoPadTop;
        private int videoPadBottom;
        private int videoPadLeft;
        private int videoPadRight;

        // VIntermediate
        private String videoCli;
        /// <summary>
        /// videoAviSynthManualFps is stored even when videoAviSynthAutoFps is true; nothing here
        /// clears one setting based on the other.
        /// </summary>
        private bool videoAviSynthEnabled;
        private bool videoAviSynthAutoFps;
        private double videoAviSynthManualFps;
        private bool videoAviSynthConvertFps;

        // VBuffer
        private int videoBufferSize;
        /// <summary>
        /// Minimum and maximum are stored independently; nothing here compares them with each other
        /// or with videoBitrate.
        /// </summary>
        private int videoMinimumBitrate;
        private int videoMaximumBitrate;
        private int videoKeyframeInterval;
        private int videoThreads;
        private bool videoCabac;

        // ACodec
        private string audioCodec;
        private string audioEncodeMode;
        private int audioBitrate;
        private int audioChannels;
        private int audioSampleRate;
        /// <summary>
        /// A plain int with no range applied here; zero is kept as zero rather than treated as
        /// unset.
        /// </summary>
        private int audioVolume;

        // AIntermediate
        private String audioCli;

        /// <summary>
        /// Leaves every field at its default: numbers 0, flags false, and strings null, including
        /// the name. Later values can come only through Update, which still leaves the name null.
        /// </summary>
        public EncodingOptions()
        {
        }

        /// <summary>
        /// Copies each argument into its field with no checks or defaults, so nulls and
        /// out-of-range numbers are kept as given. The parameters spelled with Resise feed the
        /// AutoResize fields, and videoCABAC feeds videoCabac. Callers pass arguments by position
        /// in this order, so inserting a parameter shifts every later argument.
        /// </summary>
        public EncodingOptions(string name, string encoderFlow, int position, int duration, string videoCodec, string videoProfile,
            string videoLevel, string videoEncodeMode, int videoBitrate, double videoQuality, int videoQuantizer, int videoWidth,
            int videoHeight, string videoAspectRatio, double videoFramerate, bool videoAutoResiseEnabled, string videoAutoResiseMaxRes,
            bool videoAutoResiseMod16, bool videoAutoResiseTotalPixels, bool videoAutoFramerateEnabled, int videoCropTop, int videoCropBottom,
            int videoCropLeft, int videoCropRight, int videoPadTop, int videoPadBottom, int videoPadLeft, int videoPadRight, string videoCli,
            bool videoAviSynthEnabled, bool videoAviSynthAutoFps, double videoAviSynthManualFps, bool videoAviSynthConvertFps, int videoBufferSize,
            int videoMinimumBitrate, int videoMaximumBitrate, int videoKeyframeInterval, int videoThreads, bool videoCABAC,
            string audioCodec, string audioEncodeMode, int audioBitrate, int audioChannels, int audioSampleRate, int audioVolume, string audioCli)
        {
            this.name = name;
            this.encoderFlow = encoderFlow;
            this.position = position;
            this.duration = duration;

            // VCodec
            this.videoCodec = videoCodec;
            this.videoProfile = videoProfile;
            this.videoLevel = videoLevel;

            // VRate
            this.videoEncodeMode = videoEncodeMode;
            this.videoBitrate = videoBitrate;
            this.videoQuality = videoQuality;
            this.videoQuantizer = videoQuantizer;

            // VScale
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoAspectRatio = videoAspectRatio;
            this.videoFramerate = videoFramerate;
            videoAutoResizeEnabled = videoAutoResiseEnabled;
            videoAutoResizeMaxRes = videoAutoResiseMaxRes;
            videoAutoResizeMod16 = videoAutoResiseMod16;
            videoAutoResizeTotalPixels = videoAutoResiseTotalPixels;
            this.videoAutoFramerateEnabled = videoAutoFramerateEnabled;

            // VCrop
            this.videoCropTop = videoCropTop;
            this.videoCropBottom = videoCropBottom;
            this.videoCropLeft = videoCropLeft;
            this.videoCropRight = videoCropRight;

            // VPad
            this.videoCropTop = videoCropTop;
            this.videoPadTop = videoPadTop;
            this.videoPadBottom = videoPadBottom;
            this.videoPadLeft = videoPadLeft;
            this.videoPadRight = videoPadRight;

            // VIntermediate
            this.videoCli = videoCli;
            this.videoAviSynthEnabled = videoAviSynthEnabled;
            this.videoAviSynthAutoFps = videoAviSynthAutoFps;
            this.videoAviSynthManualFps = videoAviSynthManualFps;
            this.videoAviSynthConvertFps = videoAviSynthConvertFps;

            // VBuffer
            this.videoBufferSize = videoBufferSize;
            this.videoMinimumBitrate = videoMinimumBitrate;
            this.videoMaximumBitrate = videoMaximumBitrate;
            this.videoKeyframeInterval = videoKeyframeInterval;
            this.videoThreads = videoThreads;
            videoCabac = videoCABAC;

            // ACodec
            this.audioCodec = audioCodec;
            this.audioEncodeMode = audioEncodeMode;
            this.audioBitrate = audioBitrate;
            this.audioChannels = audioChannels;
            this.audioSampleRate = audioSampleRate;
            this.audioVolume = audioVolume;

            // AIntermediate
            this.audioCli = audioCli;
        }

        /// <summary>
        /// The getters return stored values unchanged and compute or substitute nothing, so a null
        /// or zero read here is whatever was last assigned, or the default.
        /// </summary>
        public string GetName()
        {
            return name;
        }

        public String GetEncoderFlow()
        {
            return encoderFlow;
        }

        public String GetVideoCodec()
        {
            return videoCodec;
        }

        public String GetVideoProfile()
        {
            return videoProfile;
        }

        public String GetVideoLevel()
        {
            return videoLevel;
        }

        public String GetVideoEncodeMode()
        {
            return videoEncodeMode;
        }

        public string GetVideoAspectRatio()
        {
            return videoAspectRatio;
        }

        public String GetVideoAutoResizeMaxRes()
        {
            return videoAutoResizeMaxRes;
        }

        public String GetVideoCli()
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

        public double GetVideoAviSynthManualFps()
        {
            return videoAviSynthManualFps;
        }

        public bool IsVideoAutoResizeEnabled()
        {
            return videoAutoResizeEnabled;
        }

        public bool IsVideoAutoResizeMod16()
        {
            return videoAutoResizeMod16;
        }

        public bool IsVideoAutoResizeTotalPixels()
        {
            return videoAutoResizeTotalPixels;
        }

        public bool IsVideoAutoFramerateEnabled()
        {
            return videoAutoFramerateEnabled;
        }

        public bool IsVideoAviSynthEnabled()
        {
            return videoAviSynthEnabled;
        }

        public bool IsVideoAviSynthAutoFps()
        {
            return videoAviSynthAutoFps;
        }

        public bool IsVideoAviSynthConvertFps()
        {
            return videoAviSynthConvertFps;
        }

        public bool IsVideoCabac()
        {
            return videoCabac;
        }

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

        public string GetAudioCodec()
        {
            return audioCodec;
        }

        public String GetAudioEncodeMode()
        {
            return audioEncodeMode;
        }

        public String GetAudioCli()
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
        /// Replaces every setting except the name in one call, taking the same values in the same
        /// order as the full constructor minus its first argument. There is no partial form, so to
        /// change one value a caller must pass back all the others, for example read through the
        /// getters, or they are overwritten.
        /// </summary>
        public void Update(String encoderFlow, int position, int duration, string videoCodec, string videoProfile, string videoLevel,
            string videoEncodeMode, int videoBitrate, double videoQuality, int videoQuantizer, int videoWidth, int videoHeight, string videoAspectRatio, double videoFramerate,
            bool videoAutoResizeEnabled, String videoAutoResizeMaxRes, bool videoAutoResizeMod16, bool videoAutoResizeTotalPixels, bool videoAutoFramerateEnabled, int videoCropTop, int videoCropBottom, int videoCropLeft, int videoCropRight, int videoPadTop,
            int videoPadBottom, int videoPadLeft, int videoPadRight, String videoCli, bool videoAviSynthEnabled,
            bool videoAviSynthAutoFps, double videoAviSynthManualFps, bool videoAviSynthConvertFps, int videoBufferSize, int videoMinimumBitrate, int videoMaximumBitrate, int videoKeyframeInterval, int videoThreads, bool videoCabac,
            string audioCodec, String audioEncodeMode, int audioBitrate, int audioChannels, int audioSampleRate, int audioVolume,
            String audioCli)
        {
            // The name is not assigned here, so an edited set keeps the name it was created with.
            this.encoderFlow = encoderFlow;
            this.position = position;
            this.duration = duration;

            // VCodec
            this.videoCodec = videoCodec;
            this.videoProfile = videoProfile;
            this.videoLevel = videoLevel;

            // VRate
            this.videoEncodeMode = videoEncodeMode;
            this.videoBitrate = videoBitrate;
            this.videoQuality = videoQuality;
            this.videoQuantizer = videoQuantizer;

            // VScale
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoAspectRatio = videoAspectRatio;
            this.videoFramerate = videoFramerate;
            this.videoAutoResizeEnabled = videoAutoResizeEnabled;
            this.videoAutoResizeMaxRes = videoAutoResizeMaxRes;
            this.videoAutoResizeMod16 = videoAutoResizeMod16;
            this.videoAutoResizeTotalPixels = videoAutoResizeTotalPixels;
            this.videoAutoFramerateEnabled = videoAutoFramerateEnabled;

            // VCrop
            this.videoCropTop = videoCropTop;
            this.videoCropBottom = videoCropBottom;
            this.videoCropLeft = videoCropLeft;
            this.videoCropRight = videoCropRight;

            // VPad
            this.videoCropTop = videoCropTop;
            this.videoPadTop = videoPadTop;
            this.videoPadBottom = videoPadBottom;
            this.videoPadLeft = videoPadLeft;
            this.videoPadRight = videoPadRight;

            // VIntermediate
            this.videoCli = videoCli;
            this.videoAviSynthEnabled = videoAviSynthEnabled;
            this.videoAviSynthAutoFps = videoAviSynthAutoFps;
            this.videoAviSynthManualFps = videoAviSynthManualFps;
            this.videoAviSynthConvertFps = videoAviSynthConvertFps;

            // VBuffer
            this.videoBufferSize = videoBufferSize;
            this.videoMinimumBitrate = videoMinimumBitrate;
            this.videoMaximumBitrate = videoMaximumBitrate;
            this.videoKeyframeInterval = videoKeyframeInterval;
            this.videoThreads = videoThreads;
            this.videoCabac = videoCabac;

            // ACodec
            this.audioCodec = audioCodec;
            this.audioEncodeMode = audioEncodeMode;
            this.audioBitrate = audioBitrate;
            this.audioChannels = audioChannels;
            this.audioSampleRate = audioSampleRate;
            this.audioVolume = audioVolume;

            // AIntermediate
            this.audioCli = audioCli;
        }

        /// <summary>
        /// Returns true when at least one side differs from zero, including a negative value. For
        /// example, top 8 with the other three sides 0 gives true, while all four sides 0 gives
        /// false, as on a default instance.
        /// </summary>
        public bool HasVideoCrop()
        {
            if (videoCropTop == 0 && videoCropBottom == 0 && videoCropLeft == 0 && videoCropRight == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the same test as HasVideoCrop to the pad sides: left 4 with the rest 0 gives
        /// true, so one nonzero side is enough for the pad to count as present.
        /// </summary>
        public bool HasVideoPad()
        {
            if (videoPadTop == 0 && videoPadBottom == 0 && videoPadLeft == 0 && videoPadRight == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false only when width and height are both zero. One set dimension is enough, so
        /// width 1280 with height 0 gives true, and callers that need both must still check each
        /// one.
        /// </summary>
        public bool HasVideoDimensions()
        {
            // Both values are compared only against zero, so a negative width or height also
            // counts as set.
            if (videoWidth == 0 && videoHeight == 0)
            {
                return false;
            }
            return true;
        }
    }
}
