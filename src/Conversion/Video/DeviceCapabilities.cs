/*
 * Describes, per target device, which video and audio encoding choices are offered, and looks them
 * up by exact string match. Static string arrays hold the choices. Lookup methods pick one array
 * by device, then video format, then level or audio codec, so a caller narrows step by step from
 * GetFormats and GetAudioCodecs down to bitrates, sizes and audio settings. The Is methods parse
 * numeric strings and apply pixel-count, bitrate and codec-pairing limits. Other methods read
 * output folder strings from AppSettings, and GetFormatFromFile maps a file extension back to a
 * format string the lookups accept.
 */
using System;

using Zalnetra.Settings;

namespace Zalnetra.Conversion.Video
{
    /// <summary>
    /// Holds no instance state: every member is static, and the lookups return the shared array
    /// objects themselves, not copies. A caller that writes into a returned array therefore changes
    /// what every later call sees. Unmatched inputs, null included, make the array and folder
    /// lookups return null rather than throw, because string == treats null as an ordinary unequal
    /// value.
    /// </summary>
    internal class DeviceCapabilities
    {
        /// <summary>
        /// Device keys are compared against deviceMode with ordinal, case-sensitive equality. A
        /// value such as "ipod" or "IPod" matches no branch, so every lookup falls through to its
        /// null or default result.
        /// </summary>
        private const string iPod = "iPod";
		private const string iPhone = "iPhone";
		private const string AppleTV = "AppleTV";
		private const string PSP = "PSP";
		private const string PS3 = "PS3";
		private const string DS = "DS";
        private const string Wii = "Wii";
		private const string Xbox360 = "Xbox360";
		
        /// <summary>
        /// Video format names that the format tables hold and GetFormatFromFile returns. A caller
        /// must pass back exactly one of these strings as deviceVideoFormat for the per-format
        /// lookups to match anything.
        /// </summary>
        private const string MPEG1 = "MPEG-1";
		private const string MPEG2PS = "MPEG-2 PS";
		private const string MPEG2TS = "MPEG-2 TS";
		private const string MPEG4 = "MPEG-4";
		private const string MPEG4SP = "MPEG-4 SP";
		/// <summary>
		/// There are two distinct H.264 names. The PSP and PS3 tables and branches use H264
		/// ("MPEG-4 AVC"), while iPod, iPhone, AppleTV and Xbox360 use H264X ("H.264"). Passing the
		/// other spelling for a device makes every format-keyed lookup for it return null; for
		/// example, GetProfiles with PSP and "H.264" finds no branch.
		/// </summary>
		private const string H264 = "MPEG-4 AVC";
		private const string H264X = "H.264";
		private const string PMP = "PMP";
		private const string PMPAVC = "PMPAVC";
		private const string MJPEG = "MJPEG";
		private const string FLV = "FLV";
		private const string WMV = "WMV";
		
		/// <summary>
		/// Profile names that GetProfiles returns. The H.264 tables draw from Baseline, Main and
		/// High, every MPEG-4 table offers only Simple Profile, and both MPEG-2 tables offer only
		/// Main Profile.
		/// </summary>
		private const string SIMP = "Simple Profile";
		private const string BASE = "Baseline Profile";
		private const string MAINP = "Main Profile";
		private const string HIGHP = "High Profile";
		
		/// <summary>
		/// Serves both as a profile and as a level entry for formats with no such choice here: the
		/// MPEG-1, FLV and MJPEG profiles and levels, and the MPEG-4 level. The profile and level
		/// lookups therefore return a one-entry array for these formats rather than null.
		/// </summary>
		private const string UNRESTRICTED = "Unrestricted";
		
		/// <summary>
		/// Main Level and High Level pair with MPEG-2; the numbered levels pair with H.264. The
		/// level-keyed lookups (bitrates, widths, heights, resolutions) compare level to these
		/// exact strings. A level that GetLevels does not offer for that device and format leaves
		/// those lookups returning null.
		/// </summary>
		private const string MAIN = "Main Level";
		private const string HIGHL = "High Level";
        private const string LEVEL_1_3 = "Level 1.3";
		private const string LEVEL_2_1 = "Level 2.1";
		private const string LEVEL_3 = "Level 3";
		private const string LEVEL_3_1 = "Level 3.1";
		private const string LEVEL_4 = "Level 4";
		private const string LEVEL_4_1 = "Level 4.1";
		private const string LEVEL_4_2 = "Level 4.2";

        /// <summary>
        /// WAV is listed as an audio codec only by PSP and Wii. In the audio-setting lookups it is
        /// accepted only beside MJPEG video.
        /// </summary>
        private const string WAV = "WAV";

        /// <summary>
        /// In the audio-setting lookups, MP2 pairs with MPEG-1 and MPEG-2, MP3 with FLV, and AAC-LC
        /// with MPEG-4 and H.264. A mismatched codec makes those lookups return null even when the
        /// device lists the codec.
        /// </summary>
        private const string MP2 = "MP2";
        private const string MP3 = "MP3";
        private const string AAC_LC = "AAC-LC";

		// iPod
		private static string[] m_iPodFormats = {MPEG4, H264X};
		/// <summary>
		/// iPod tables. The MPEG-4 settings come from one set of arrays whatever the level. The
		/// H.264 bitrates, widths, heights and resolutions are split into a Level 1.3 set and a
		/// Level 3 set, matching m_iPodH264Levels. Frame rates, aspect ratios and audio settings
		/// are keyed per format only.
		/// </summary>
		private static string[] m_iPodMpeg4Profiles = {SIMP};
		private static string[] m_iPodMpeg4Levels = {UNRESTRICTED};
		/// <summary>
		/// Rate-control entries are plain labels. Only the iPod, iPhone and PSP MPEG-4 and H.264
		/// tables offer the two-entry list; every other video rate-control table in this class
		/// offers ABR alone.
		/// </summary>
		private static string[] m_iPodMpeg4RateControls = {"ABR", "Automated 2-Pass"};
		private static string[] m_iPodH264Profiles = {BASE};
		private static string[] m_iPodH264Levels = {LEVEL_1_3, LEVEL_3};
		private static string[] m_iPodH264RateControls = {"ABR", "Automated 2-Pass"};
		private static string[] m_iPodAudioCodecs = {AAC_LC};
		private static string[] m_iPodAacRateControls = {"ABR"};
		/// <summary>
		/// Bitrates are numeric strings that IsBitrateAllowed parses with int.Parse. Its iPod rule
		/// rejects any value above 192, so 128 is the only entry in this list that it accepts.
		/// </summary>
		private static string[] m_iPodMpeg4Bitrates = {"128", "256", "384", "512", "576", "640", "768", "1024", "1500", "2500"};
		/// <summary>
		/// Width lists start with the non-numeric "Original". IsResolutionAllowed calls int.Parse
		/// on width and height, so a caller has to turn Original into numbers before asking it.
		/// </summary>
		private static string[] m_iPodMpeg4Widths = {"Original", "160", "320", "480", "640", "720"};
		/// <summary>
		/// Entries are not in numeric order (360 precedes 306), so an entry's position says nothing
		/// about its size.
		/// </summary>
		private static string[] m_iPodMpeg4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_iPodMpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_iPodMpeg4AspectRatios = {"Original"};
		/// <summary>
		/// Resolutions are "WxH" strings kept apart from the width and height lists. Nothing in
		/// this class parses them, and IsResolutionAllowed works from separate width and height
		/// values instead.
		/// </summary>
		private static string[] m_iPodMpeg4Resolutions = {"320x240", "640x480"};
		private static string[] m_iPodMpeg4AudioBitrates = {"32", "48", "64", "80", "96", "112", "128", "160"};
		private static string[] m_iPodMpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_iPodMpeg4AudioSampleRates = {"Original", "24000", "44100", "48000"};
		/// <summary>
		/// Level 1.3 has the smallest H.264 sets, with widths up to 480 and heights up to 240.
		/// Pairs such as 480x240 (115200 pixels) appear in these lists yet fail
		/// IsResolutionAllowed's 320x240 cap for iPod Level 1.3; 368x208 (76544) passes.
		/// </summary>
		private static string[] m_iPodH264Level13Bitrates = {"192", "256", "384", "512", "576", "640"};
		private static string[] m_iPodH264Level13Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_iPodH264Level13Heights = {"Original", "120", "180", "208", "240"};
		private static string[] m_iPodH264Level13Resolutions = {"320x240"};
		private static string[] m_iPodH264Level3Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1500"};
		private static string[] m_iPodH264Level3Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_iPodH264Level3Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_iPodH264Level3Resolutions = {"640x480"};
		/// <summary>
		/// Every frame-rate list in this class is identical, Original plus five fixed rates, and it
		/// is returned without regard to level.
		/// </summary>
		private static string[] m_iPodH264FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_iPodH264AspectRatios = {"Original"};
		private static string[] m_iPodH264AudioBitrates = {"32", "48", "64", "128", "160"};
		private static string[] m_iPodH264AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_iPodH264AudioSampleRates = {"Original", "24000", "44100", "48000"};

		// iPhone
		private static string[] m_iPhoneFormats = {MPEG4, H264X};
		/// <summary>
		/// iPhone tables follow the iPod layout, but the H.264 levels are 2.1 and 3 instead of 1.3
		/// and 3, so the per-level arrays are Level21 and Level3. Asking the H.264 level-keyed
		/// lookups for Level 1.3 on iPhone returns null.
		/// </summary>
		private static string[] m_iPhoneMpeg4Profiles = {SIMP};
		private static string[] m_iPhoneMpeg4Levels = {UNRESTRICTED};
		private static string[] m_iPhoneMpeg4RateControls = {"ABR", "Automated 2-Pass"};
		private static string[] m_iPhoneH264Profiles = {BASE};
		/// <summary>
		/// These two strings are the only levels the iPhone H.264 branches of GetBitrates,
		/// GetWidths, GetHeights and GetResolutions accept.
		/// </summary>
		private static string[] m_iPhoneH264Levels = {LEVEL_2_1, LEVEL_3};
		private static string[] m_iPhoneH264RateControls = {"ABR", "Automated 2-Pass"};
		private static string[] m_iPhoneAudioCodecs = {AAC_LC};
		private static string[] m_iPhoneAacRateControls = {"ABR"};
		private static string[] m_iPhoneMpeg4Bitrates = {"128", "256", "384", "512", "576", "640", "768", "1024", "1500", "2500"};
		private static string[] m_iPhoneMpeg4Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_iPhoneMpeg4Heights = {"Original", "120", "180", "240", "270", "272", "306", "320", "360", "480"};
		private static string[] m_iPhoneMpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_iPhoneMpeg4AspectRatios = {"Original"};
		/// <summary>
		/// IsResolutionAllowed has no iPhone branch, so it returns true for any iPhone size it can
		/// parse, whatever these lists hold.
		/// </summary>
		private static string[] m_iPhoneMpeg4Resolutions = {"480x320", "640x480"};
		private static string[] m_iPhoneMpeg4AudioBitrates = {"32", "48", "64", "80", "96", "112", "128", "160"};
		private static string[] m_iPhoneMpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_iPhoneMpeg4AudioSampleRates = {"Original", "24000", "44100", "48000"};
		private static string[] m_iPhoneH264Level21Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1500"};
		private static string[] m_iPhoneH264Level21Widths = {"Original", "160", "320", "480"};
		private static string[] m_iPhoneH264Level21Heights = {"Original", "120", "180", "240", "270", "272"};
		private static string[] m_iPhoneH264Level21Resolutions = {"480x320"};
		private static string[] m_iPhoneH264Level3Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1500"};
		private static string[] m_iPhoneH264Level3Widths = {"Original", "160", "320", "480", "640"};
		private static string[] m_iPhoneH264Level3Heights = {"Original", "120", "180", "240", "270", "272", "306", "320", "360", "480"};
		private static string[] m_iPhoneH264Level3Resolutions = {"640x480"};
		private static string[] m_iPhoneH264FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_iPhoneH264AspectRatios = {"Original"};
		private static string[] m_iPhoneH264AudioBitrates = {"32", "48", "64", "128", "160"};
		private static string[] m_iPhoneH264AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_iPhoneH264AudioSampleRates = {"Original", "24000", "44100", "48000"};

		// AppleTV
		private static string[] m_appleTVFormats = {MPEG4, H264X};
		/// <summary>
		/// AppleTV tables add a third H.264 level, 3.1, with its own bitrate and size arrays
		/// reaching 1280x720. Its rate controls are ABR only, and neither IsResolutionAllowed nor
		/// IsBitrateAllowed applies an AppleTV limit.
		/// </summary>
		private static string[] m_appleTVMpeg4Profiles = {SIMP};
		private static string[] m_appleTVMpeg4Levels = {UNRESTRICTED};
		private static string[] m_appleTVMpeg4RateControls = {"ABR"};
		private static string[] m_appleTVH264Profiles = {BASE, MAINP};
		/// <summary>
		/// Each of the three levels has its own bitrate, width, height and resolution arrays below,
		/// selected by exact match on these strings.
		/// </summary>
		private static string[] m_appleTVH264Levels = {LEVEL_1_3, LEVEL_3, LEVEL_3_1};
		private static string[] m_appleTVH264RateControls = {"ABR"};
		private static string[] m_appleTVAudioCodecs = {AAC_LC};
		private static string[] m_appleTVAacRateControls = {"ABR"};
		private static string[] m_appleTVMpeg4Bitrates = {"128", "256", "384", "512", "576", "640", "768", "1024", "1500", "2500"};
		private static string[] m_appleTVMpeg4Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_appleTVMpeg4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_appleTVMpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_appleTVMpeg4AspectRatios = {"Original"};
		private static string[] m_appleTVMpeg4Resolutions = {"640x480"};
		private static string[] m_appleTVMpeg4AudioBitrates = {"32", "48", "64", "80", "96", "112", "128", "160"};
		private static string[] m_appleTVMpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_appleTVMpeg4AudioSampleRates = {"Original", "24000", "44100", "48000"};
		private static string[] m_appleTVH264Level13Bitrates = {"192", "256", "384", "512", "576", "640"};
		private static string[] m_appleTVH264Level13Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_appleTVH264Level13Heights = {"Original", "120", "180", "208", "240"};
		private static string[] m_appleTVH264Level13Resolutions = {"320x240"};
		private static string[] m_appleTVH264Level3Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1500"};
		private static string[] m_appleTVH264Level3Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_appleTVH264Level3Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_appleTVH264Level3Resolutions = {"640x480"};
		/// <summary>
		/// The Level 3.1 bitrates start higher than the Level 3 list (1024 against 192) and run to
		/// 10240. A bitrate chosen under Level 3, such as 192, is therefore absent from the Level
		/// 3.1 list.
		/// </summary>
		private static string[] m_appleTVH264Level31Bitrates = {"1024", "2048", "3072", "4096", "5120", "8192", "10240"};
		private static string[] m_appleTVH264Level31Widths = {"Original", "160", "320", "480", "640", "720", "1280"};
		private static string[] m_appleTVH264Level31Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720"};
		private static string[] m_appleTVH264Level31Resolutions = {"1280x720"};
		private static string[] m_appleTVH264FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_appleTVH264AspectRatios = {"Original"};
		private static string[] m_appleTVH264AudioBitrates = {"32", "48", "64", "128", "160"};
		private static string[] m_appleTVH264AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_appleTVH264AudioSampleRates = {"Original", "24000", "44100", "48000"};

		// PSP
		private static string[] m_pspFormats = {MPEG4, H264, MJPEG};
		/// <summary>
		/// PSP tables key H.264 under the H264 constant ("MPEG-4 AVC") and add MJPEG. The H.264
		/// arrays are named Avc and split into Level 1.3, 2.1 and 3 sets.
		/// </summary>
		private static string[] m_pspMpeg4Profiles = {SIMP};
		private static string[] m_pspMpeg4Levels = {UNRESTRICTED};
		private static string[] m_pspMpeg4RateControls = {"ABR", "Automated 2-Pass"};
		private static string[] m_pspAvcProfiles = {BASE, MAINP};
		/// <summary>
		/// Three AVC levels map to three per-level table sets in the level-keyed lookups, with no
		/// level shared between sets.
		/// </summary>
		private static string[] m_pspAvcLevels = {LEVEL_1_3, LEVEL_2_1, LEVEL_3};
		private static string[] m_pspAvcRateControls = {"ABR", "Automated 2-Pass"};
		/// <summary>
		/// MJPEG has no profile or level choice, so both lists hold only Unrestricted, and the
		/// level-keyed lookups ignore level for MJPEG.
		/// </summary>
		private static string[] m_pspMjpegProfiles = {UNRESTRICTED};
		private static string[] m_pspMjpegLevels = {UNRESTRICTED};
		private static string[] m_pspMjpegRateControls = {"ABR"};
		/// <summary>
		/// For PSP, AAC-LC pairs with MPEG-4 and H.264, and WAV pairs with MJPEG, in the
		/// audio-setting lookups. PSP MJPEG with AAC-LC returns null there although AAC-LC is in
		/// this list.
		/// </summary>
		private static string[] m_pspAudioCodecs = {AAC_LC, WAV};
		private static string[] m_pspAacRateControls = {"ABR"};
		private static string[] m_pspWavRateControls = {"ABR"};
		private static string[] m_pspMpeg4Bitrates = {"128", "256", "384", "512", "576", "640", "768", "1024", "1500", "2500"};
		private static string[] m_pspMpeg4Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_pspMpeg4Heights = {"Original", "120", "180", "208", "240", "272"};
		private static string[] m_pspMpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_pspMpeg4AspectRatios = {"Original"};
		private static string[] m_pspMpeg4Resolutions = {"320x240"};
		private static string[] m_pspMpeg4AudioBitrates = {"32", "48", "64", "80", "96", "112", "128", "160"};
		private static string[] m_pspMpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_pspMpeg4AudioSampleRates = {"Original", "24000", "44100", "48000"};
		private static string[] m_pspAvcLevel13Bitrates = {"192", "256", "384", "512", "576", "640", "768"};
		private static string[] m_pspAvcLevel13Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_pspAvcLevel13Heights = {"Original", "120", "180", "208", "240"};
		private static string[] m_pspAvcLevel13Resolutions = {"320x240"};
		/// <summary>
		/// The Level 2.1 and Level 3 bitrate lists hold the same values but are separate arrays, so
		/// editing one leaves the other unchanged.
		/// </summary>
		private static string[] m_pspAvcLevel21Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1512", "2048", "3072"};
		private static string[] m_pspAvcLevel21Widths = {"Original", "160", "320", "352", "480"};
		private static string[] m_pspAvcLevel21Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		/// <summary>
		/// Level 2.1 offers 480x272. IsResolutionAllowed applies its PSP pixel cap only to MPEG-4
		/// and Level 1.3, so 480x272 under Level 2.1 passes.
		/// </summary>
		private static string[] m_pspAvcLevel21Resolutions = {"320x240", "480x272"};
		private static string[] m_pspAvcLevel3Bitrates = {"192", "256", "384", "512", "576", "640", "768", "1024", "1512", "2048", "3072"};
		private static string[] m_pspAvcLevel3Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_pspAvcLevel3Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_pspAvcLevel3Resolutions = {"720x480"};
		private static string[] m_pspAvcFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_pspAvcAspectRatios = {"Original"};
		private static string[] m_pspAvcAudioBitrates = {"32", "48", "64", "128", "160"};
		private static string[] m_pspAvcAudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_pspAvcAudioSampleRates = {"Original", "24000", "44100", "48000"};
		/// <summary>
		/// The MJPEG arrays are flat: one set for every level, with bitrates from 1024 to 8192, and
		/// audio lists that are returned only when the codec is WAV.
		/// </summary>
		private static string[] m_pspMjpegBitrates = {"1024", "2048", "3072", "4096", "5120", "6144", "7168", "8192"};
		private static string[] m_pspMjpegWidths = {"Original", "160", "320", "480"};
		private static string[] m_pspMjpegHeights = {"Original", "120", "180", "240", "272"};
		private static string[] m_pspMjpegFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_pspMjpegAspectRatios = {"Original"};
		private static string[] m_pspMjpegResolutions = {"320x240", "480x272"};
		/// <summary>
		/// WAV audio bitrates here run from 128 to 576, higher than any AAC-LC list for PSP.
		/// </summary>
		private static string[] m_pspMjpegAudioBitrates = {"128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_pspMjpegAudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_pspMjpegAudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};

		// PS3
		private static string[] m_ps3Formats = {MPEG1, MPEG2PS, MPEG2TS, MPEG4, H264, FLV};
		/// <summary>
		/// PS3 has six formats, the most of any device, in the same order that GetSettings returns
		/// its folders. MPEG-2 PS and TS share every encoding table. MPEG-1, MPEG-4 and FLV have
		/// flat tables, and H.264 (keyed as H264) has per-level tables.
		/// </summary>
		private static string[] m_ps3Mpeg1Profiles = {UNRESTRICTED};
		private static string[] m_ps3Mpeg1Levels = {UNRESTRICTED};
		private static string[] m_ps3Mpeg1RateControls = {"ABR"};
		private static string[] m_ps3Mpeg2Profiles = {MAINP};
		/// <summary>
		/// Only MPEG-2 uses Main Level and High Level. The level-keyed lookups pick the MainLevel
		/// or HighLevel arrays by these exact strings, for both PS and TS.
		/// </summary>
		private static string[] m_ps3Mpeg2Levels = {MAIN, HIGHL};
		private static string[] m_ps3Mpeg2RateControls = {"ABR"};
		private static string[] m_ps3Mpeg4Profiles = {SIMP};
		private static string[] m_ps3Mpeg4Levels = {UNRESTRICTED};
		private static string[] m_ps3Mpeg4RateControls = {"ABR"};
		private static string[] m_ps3AvcProfiles = {BASE, MAINP, HIGHP};
		/// <summary>
		/// Six H.264 levels are offered, but the level-keyed lookups have only four table sets:
		/// Levels 4, 4.1 and 4.2 all map to the Level4 arrays.
		/// </summary>
		private static string[] m_ps3AvcLevels = {LEVEL_1_3, LEVEL_3, LEVEL_3_1,
									LEVEL_4, LEVEL_4_1, LEVEL_4_2};
		private static string[] m_ps3AvcRateControls = {"ABR"};
		private static string[] m_ps3FlvProfiles = {UNRESTRICTED};
		private static string[] m_ps3FlvLevels = {UNRESTRICTED};
		private static string[] m_ps3FlvRateControls = {"ABR"};
		/// <summary>
		/// PS3 audio pairing is checked in two places. The audio-setting lookups match MP2 to
		/// MPEG-1 and MPEG-2, AAC-LC to MPEG-4 and H.264, and MP3 to FLV. IsAudioCodecAllowed
		/// separately rejects non-MP2 audio with MPEG-1 or MPEG-2, and rejects MP2 with any other
		/// format.
		/// </summary>
		private static string[] m_ps3AudioCodecs = {AAC_LC, MP2, MP3};
		private static string[] m_ps3AacRateControls = {"ABR"};
		private static string[] m_ps3Mp2RateControls = {"ABR"};
		private static string[] m_ps3Mp3RateControls = {"ABR"};
		private static string[] m_ps3Mpeg1Bitrates = {"1024", "2048", "3072", "4096", "5120", "6144", "7168", "8192"};
		private static string[] m_ps3Mpeg1Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_ps3Mpeg1Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_ps3Mpeg1FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_ps3Mpeg1AspectRatios = {"Original"};
		/// <summary>
		/// MPEG-1 ignores level, so these two resolutions come back for any level value.
		/// </summary>
		private static string[] m_ps3Mpeg1Resolutions = {"320x240", "640x480"};
		private static string[] m_ps3Mpeg1AudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_ps3Mpeg1AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_ps3Mpeg1AudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		/// <summary>
		/// Main Level tops out at 720x480 in its resolution list and at 8192 in bitrate. High Level
		/// adds 1280 and 1920 widths, 720 and 1080 heights, and bitrates up to 19456.
		/// </summary>
		private static string[] m_ps3Mpeg2MainLevelBitrates = {"768", "1024", "2048", "3072", "4096", "8192"};
		private static string[] m_ps3Mpeg2MainLevelWidths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_ps3Mpeg2MainLevelHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_ps3Mpeg2MainLevelResolutions = {"320x240", "720x480"};
		private static string[] m_ps3Mpeg2HighLevelBitrates = {"1024", "2048", "3072", "4096", "5120", "8192", "10240", "15360", "19456"};
		private static string[] m_ps3Mpeg2HighLevelWidths = {"Original", "160", "320", "480", "640", "720", "1280", "1920"};
		private static string[] m_ps3Mpeg2HighLevelHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720", "1080"};
		private static string[] m_ps3Mpeg2HighLevelResolutions = {"1280x720", "1920x1080"};
		private static string[] m_ps3Mpeg2FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		/// <summary>
		/// Only the MPEG-2 tables offer 4:3 and 16:9 besides Original; every other aspect-ratio
		/// list in this class holds Original alone.
		/// </summary>
		private static string[] m_ps3Mpeg2AspectRatios = {"Original", "4:3", "16:9"};
		private static string[] m_ps3Mpeg2AudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_ps3Mpeg2AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_ps3Mpeg2AudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		/// <summary>
		/// The PS3 MPEG-4 and FLV bitrate lists hold identical values in separate arrays.
		/// </summary>
		private static string[] m_ps3Mpeg4Bitrates = {"128", "256", "384", "512", "768", "1024", "1536", "2048", "2560", "3072", "4096"};
		private static string[] m_ps3Mpeg4Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_ps3Mpeg4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_ps3Mpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_ps3Mpeg4AspectRatios = {"Original"};
		private static string[] m_ps3Mpeg4Resolutions = {"320x240", "640x480"};
		private static string[] m_ps3Mpeg4AudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_ps3Mpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_ps3Mpeg4AudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		private static string[] m_ps3AvcLevel13Bitrates = {"192", "256", "384", "512", "576", "640", "768"};
		private static string[] m_ps3AvcLevel13Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_ps3AvcLevel13Heights = {"Original", "120", "180", "208", "240"};
		private static string[] m_ps3AvcLevel13Resolutions = {"320x240"};
		/// <summary>
		/// The H.264 Level 3 bitrates equal the MPEG-2 Main Level list, starting at 768 rather than
		/// the 192 used by Level 1.3.
		/// </summary>
		private static string[] m_ps3AvcLevel3Bitrates = {"768", "1024", "2048", "3072", "4096", "8192"};
		private static string[] m_ps3AvcLevel3Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_ps3AvcLevel3Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_ps3AvcLevel3Resolutions = {"720x480"};
		private static string[] m_ps3AvcLevel31Bitrates = {"1024", "2048", "3072", "4096", "5120", "8192", "10240"};
		private static string[] m_ps3AvcLevel31Widths = {"Original", "160", "320", "480", "640", "720", "1280"};
		private static string[] m_ps3AvcLevel31Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720"};
		private static string[] m_ps3AvcLevel31Resolutions = {"1280x720"};
		/// <summary>
		/// Shared by Levels 4, 4.1 and 4.2 through the grouped condition in the level-keyed
		/// lookups, so editing this array changes all three.
		/// </summary>
		private static string[] m_ps3AvcLevel4Bitrates = {"1024", "2048", "3072", "4096", "5120", "8192", "10240", "15360"};
		private static string[] m_ps3AvcLevel4Widths = {"Original", "160", "320", "480", "640", "720", "1280", "1920"};
		private static string[] m_ps3AvcLevel4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720", "1080"};
		private static string[] m_ps3AvcLevel4Resolutions = {"1920x1080"};
		private static string[] m_ps3AvcFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_ps3AvcAspectRatios = {"Original"};
		private static string[] m_ps3AvcAudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_ps3AvcAudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_ps3AvcAudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		private static string[] m_ps3FlvBitrates = {"128", "256", "384", "512", "768", "1024", "1536", "2048", "2560", "3072", "4096"};
		private static string[] m_ps3FlvWidths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_ps3FlvHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_ps3FlvFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_ps3FlvAspectRatios = {"Original"};
		private static string[] m_ps3FlvResolutions = {"320x240", "640x480"};
		private static string[] m_ps3FlvAudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_ps3FlvAudioChannels = {"Original", "Mono", "Stereo"};
		/// <summary>
		/// This list and the Wii FLV list are the only sample-rate lists without an Original entry;
		/// both hold three fixed rates.
		/// </summary>
		private static string[] m_ps3FlvAudioSampleRates = {"11025", "22050", "44100"};

		// DS
		private static string[] m_dsFormats = {MPEG4};
		/// <summary>
		/// DS offers MPEG-4 only. GetProfiles, GetLevels and GetRateControls match DS on the device
		/// alone, so any format string returns these arrays there. The later lookups also require
		/// MPEG-4 and return null otherwise.
		/// </summary>
		private static string[] m_dsMpeg4Profiles = {SIMP};
		private static string[] m_dsMpeg4Levels = {UNRESTRICTED};
		private static string[] m_dsMpeg4RateControls = {"ABR"};
		private static string[] m_dsAudioCodecs = {AAC_LC};
		private static string[] m_dsAacRateControls = {"ABR"};
		/// <summary>
		/// DS bitrates run from 64 to 1000, and IsBitrateAllowed applies no DS limit to them.
		/// </summary>
		private static string[] m_dsMpeg4Bitrates = {"64", "128", "256", "384", "512", "576", "640", "768", "900", "1000"};
		/// <summary>
		/// DS sizes top out at 320x240 (76800 pixels), under IsResolutionAllowed's DS cap of
		/// 352x288 (101376). Every numeric pair from these lists therefore passes that check.
		/// </summary>
		private static string[] m_dsMpeg4Widths = {"Original", "160", "212", "240", "320"};
		private static string[] m_dsMpeg4Heights = {"Original", "100", "120", "128", "136", "160", "240"};
		private static string[] m_dsMpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_dsMpeg4AspectRatios = {"Original"};
		private static string[] m_dsMpeg4Resolutions = {"320x240"};
		private static string[] m_dsMpeg4AudioBitrates = {"16", "32", "48", "64", "80", "96", "112", "128", "192", "256", "320"};
		private static string[] m_dsMpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_dsMpeg4AudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};

		// Wii
		private static string[] m_wiiFormats = {MJPEG, FLV};
		/// <summary>
		/// Wii offers MJPEG and FLV only, neither with a profile or level choice. The audio-setting
		/// lookups pair WAV with MJPEG and MP3 with FLV. No Is method has a Wii rule, so each
		/// returns true for Wii input it can parse.
		/// </summary>
		private static string[] m_wiiMjpegProfiles = {UNRESTRICTED};
		private static string[] m_wiiMjpegLevels = {UNRESTRICTED};
		private static string[] m_wiiMjpegRateControls = {"ABR"};
		private static string[] m_wiiFlvProfiles = {UNRESTRICTED};
		private static string[] m_wiiFlvLevels = {UNRESTRICTED};
		private static string[] m_wiiFlvRateControls = {"ABR"};
		private static string[] m_wiiAudioCodecs = {WAV, MP3};
		private static string[] m_wiiWavRateControls = {"ABR"};
		private static string[] m_wiiMp3RateControls = {"ABR"};
		private static string[] m_wiiMjpegBitrates = {"1024", "2048", "3072", "4096", "5120", "6144", "7168", "8192"};
		/// <summary>
		/// 848 is the widest width among the MJPEG tables here, and 848x480 is the only Wii MJPEG
		/// resolution.
		/// </summary>
		private static string[] m_wiiMjpegWidths = {"Original", "160", "320", "480", "640", "720", "848"};
		private static string[] m_wiiMjpegHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_wiiMjpegFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_wiiMjpegAspectRatios = {"Original"};
		private static string[] m_wiiMjpegResolutions = {"848x480"};
		private static string[] m_wiiMjpegAudioBitrates = {"128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_wiiMjpegAudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_wiiMjpegAudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		/// <summary>
		/// Wii FLV is the smaller of the two Wii formats, with bitrates to 1536 and sizes to
		/// 480x272.
		/// </summary>
		private static string[] m_wiiFlvBitrates = {"128", "256", "384", "512", "768", "1024", "1536"};
		private static string[] m_wiiFlvWidths = {"Original", "160", "320", "480"};
		private static string[] m_wiiFlvHeights = {"Original", "120", "180", "240", "272"};
		private static string[] m_wiiFlvFrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_wiiFlvAspectRatios = {"Original"};
		private static string[] m_wiiFlvResolutions = {"320x240", "480x272"};
		private static string[] m_wiiFlvAudioBitrates = {"32", "48", "64", "128", "160", "192"};
		private static string[] m_wiiFlvAudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_wiiFlvAudioSampleRates = {"11025", "22050", "44100"};

		// Xbox360
        private static string[] m_xbox360Formats = { MPEG4, H264X, MPEG2PS };
		/// <summary>
		/// Xbox360 uses H264X for H.264 and offers MPEG-2 only as PS, so a ".ts" file or the MPEG-2
		/// TS string matches no Xbox360 branch. H.264 Levels 4 and 4.1 share the Level4 arrays, and
		/// MPEG-2 uses the same Main/High level split as PS3.
		/// </summary>
		private static string[] m_xbox360Mpeg4Profiles = {SIMP};
		private static string[] m_xbox360Mpeg4Levels = {UNRESTRICTED};
		private static string[] m_xbox360Mpeg4RateControls = {"ABR"};
		private static string[] m_xbox360H264Profiles = {BASE, MAINP, HIGHP};
		/// <summary>
		/// Five levels feed four table sets: Level 4 and Level 4.1 both select the Level4 arrays.
		/// </summary>
		private static string[] m_xbox360H264Levels = {LEVEL_1_3, LEVEL_3, LEVEL_3_1, LEVEL_4, LEVEL_4_1};
		private static string[] m_xbox360H264RateControls = {"ABR"};
		private static string[] m_xbox360Mpeg2Profiles = {MAINP};
		private static string[] m_xbox360Mpeg2Levels = {MAIN, HIGHL};
		private static string[] m_xbox360Mpeg2RateControls = {"ABR"};
		/// <summary>
		/// IsAudioCodecAllowed checks pairings only for PS3, but the audio-setting lookups here
		/// still return null for MP2 with MPEG-4 or H.264, and for AAC-LC with MPEG-2.
		/// </summary>
		private static string[] m_xbox360AudioCodecs = {AAC_LC, MP2};
		private static string[] m_xbox360AacRateControls = {"ABR"};
		private static string[] m_xbox360Mp2RateControls = {"ABR"};
		/// <summary>
		/// Xbox360 MPEG-4 reaches 5000 in bitrate and 1280 in width; IsResolutionAllowed and
		/// IsBitrateAllowed have no Xbox360 rule.
		/// </summary>
		private static string[] m_xbox360Mpeg4Bitrates = {"128", "256", "384", "512", "576", "640", "768", "1024", "1500", "2500", "5000"};
		private static string[] m_xbox360Mpeg4Widths = {"Original", "160", "320", "480", "640", "720", "1280"};
		private static string[] m_xbox360Mpeg4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720"};
		private static string[] m_xbox360Mpeg4FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_xbox360Mpeg4AspectRatios = {"Original"};
		private static string[] m_xbox360Mpeg4Resolutions = {"720x480", "1280x720"};
		private static string[] m_xbox360Mpeg4AudioBitrates = {"32", "48", "64", "80", "96", "112", "128", "160", "320"};
		private static string[] m_xbox360Mpeg4AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_xbox360Mpeg4AudioSampleRates = {"Original", "24000", "44100", "48000"};
		private static string[] m_xbox360H264Level13Bitrates = {"192", "256", "384", "512", "576", "640", "768"};
		private static string[] m_xbox360H264Level13Widths = {"Original", "160", "320", "368", "480"};
		private static string[] m_xbox360H264Level13Heights = {"Original", "120", "180", "208", "240"};
		private static string[] m_xbox360H264Level13Resolutions = {"320x240"};
		/// <summary>
		/// Level 3 bitrates start at 768, so switching from Level 1.3 drops the lower entries 192
		/// through 640.
		/// </summary>
		private static string[] m_xbox360H264Level3Bitrates = {"768", "1024", "1500", "2048", "2500", "3072", "5000"};
		private static string[] m_xbox360H264Level3Widths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_xbox360H264Level3Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_xbox360H264Level3Resolutions = {"720x480"};
		private static string[] m_xbox360H264Level31Bitrates = {"768", "1024", "1500", "2048", "2500", "3072", "5000", "10000"};
		private static string[] m_xbox360H264Level31Widths = {"Original", "160", "320", "480", "640", "720", "1280"};
		private static string[] m_xbox360H264Level31Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720"};
		private static string[] m_xbox360H264Level31Resolutions = {"1280x720"};
		/// <summary>
		/// The Level 4 bitrates equal the Level 3.1 list; between these two sets only the sizes and
		/// the 1920x1080 resolution differ.
		/// </summary>
		private static string[] m_xbox360H264Level4Bitrates = {"768", "1024", "1500", "2048", "2500", "3072", "5000", "10000"};
		private static string[] m_xbox360H264Level4Widths = {"Original", "160", "320", "480", "640", "720", "1280", "1920"};
		private static string[] m_xbox360H264Level4Heights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720", "1080"};
		private static string[] m_xbox360H264Level4Resolutions = {"1920x1080"};
		private static string[] m_xbox360H264FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_xbox360H264AspectRatios = {"Original"};
		private static string[] m_xbox360H264AudioBitrates = {"32", "48", "64", "96", "128", "160", "320"};
		private static string[] m_xbox360H264AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_xbox360H264AudioSampleRates = {"Original", "24000", "44100", "48000"};
		/// <summary>
		/// These values duplicate the PS3 Main Level arrays but are separate objects, so changing
		/// one device's list leaves the other unchanged.
		/// </summary>
		private static string[] m_xbox360Mpeg2MainLevelBitrates = {"768", "1024", "2048", "3072", "4096", "8192"};
		private static string[] m_xbox360Mpeg2MainLevelWidths = {"Original", "160", "320", "480", "640", "720"};
		private static string[] m_xbox360Mpeg2MainLevelHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480"};
		private static string[] m_xbox360Mpeg2MainLevelResolutions = {"320x240", "720x480"};
		private static string[] m_xbox360Mpeg2HighLevelBitrates = {"1024", "2048", "3072", "4096", "5120", "8192", "10240", "15360", "19456"};
		private static string[] m_xbox360Mpeg2HighLevelWidths = {"Original", "160", "320", "480", "640", "720", "1280", "1920"};
		private static string[] m_xbox360Mpeg2HighLevelHeights = {"Original", "120", "180", "240", "272", "360", "306", "320", "480", "720", "1080"};
		/// <summary>
		/// The Xbox360 High Level resolutions include 720x480, which the PS3 High Level list lacks.
		/// </summary>
		private static string[] m_xbox360Mpeg2HighLevelResolutions = {"720x480", "1280x720", "1920x1080"};
		private static string[] m_xbox360Mpeg2FrameRates = {"Original", "14.985", "23.976", "25.000", "29.97", "30.000"};
		private static string[] m_xbox360Mpeg2AspectRatios = {"Original", "4:3", "16:9"};
		private static string[] m_xbox360Mpeg2AudioBitrates = {"32", "48", "64", "128", "160", "192", "224", "256", "320", "384", "576"};
		private static string[] m_xbox360Mpeg2AudioChannels = {"Original", "Mono", "Stereo"};
		private static string[] m_xbox360Mpeg2AudioSampleRates = {"Original", "16000", "22500", "24000", "32000", "44100", "48000"};
		
		/// <summary>
		/// Returns the device's video format list, whose strings are what the other lookups expect
		/// as deviceVideoFormat. For PSP and PS3 the H.264 entry is "MPEG-4 AVC"; for iPod, iPhone,
		/// AppleTV and Xbox360 it is "H.264".
		/// </summary>
		public static string[] GetFormats(string deviceMode)
		{
			// Device keys are tested in a fixed chain. The keys are distinct, so at most one
			// branch can match and the order does not change the result.
			if(deviceMode == iPod)
				return DeviceCapabilities.m_iPodFormats;
			else if(deviceMode == iPhone)
				return DeviceCapabilities.m_iPhoneFormats;
			else if(deviceMode == AppleTV)
				return DeviceCapabilities.m_appleTVFormats;
			else if(deviceMode == PSP)
				return DeviceCapabilities.m_pspFormats;
			else if(deviceMode == PS3)
				return DeviceCapabilities.m_ps3Formats;
			else if(deviceMode == DS)
				return DeviceCapabilities.m_dsFormats;
            else if (deviceMode == Wii)
                return DeviceCapabilities.m_wiiFormats;
            else if (deviceMode == Xbox360)
                return DeviceCapabilities.m_xbox360Formats;

            // Reached for null, unknown or differently cased device strings. The caller gets null,
            // not an empty array, so iterating the result without a check throws.
            return null;
        }
		
		/// <summary>
		/// Chooses the profile list by device and format. MPEG-2 PS and TS both return the one PS3
		/// MPEG-2 array. DS is matched on the device alone, so DS with any format yields the MPEG-4
		/// profile list.
		/// </summary>
		public static string[] GetProfiles(string deviceMode, string deviceVideoFormat)
		{
			// Each branch tests device and format together, so a known device with a format it
			// does not offer, such as iPod with MJPEG, falls through every branch.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Profiles;
			else if (deviceMode == iPod && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPodH264Profiles;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Profiles;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPhoneH264Profiles;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Profiles;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_appleTVH264Profiles;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Profiles;
			else if (deviceMode == PSP && deviceVideoFormat == H264)
				return DeviceCapabilities.m_pspAvcProfiles;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegProfiles;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Profiles;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_ps3Mpeg2Profiles;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return DeviceCapabilities.m_ps3Mpeg2Profiles;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Profiles;
			else if (deviceMode == PS3 && deviceVideoFormat == H264)
				return DeviceCapabilities.m_ps3AvcProfiles;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvProfiles;
			else if (deviceMode == DS)
				return DeviceCapabilities.m_dsMpeg4Profiles;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegProfiles;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvProfiles;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Profiles;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_xbox360H264Profiles;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_xbox360Mpeg2Profiles;

			// Null for unmatched pairs; for example, PSP with "H.264" or Xbox360 with "MPEG-2 TS"
			// ends here.
			return null;
		}

		/// <summary>
		/// Same branch layout as GetProfiles, but returns level lists. The returned strings are the
		/// values the level-keyed lookups test, and each entry here has a matching branch in
		/// GetBitrates, GetWidths, GetHeights and GetResolutions.
		/// </summary>
		public static string[] GetLevels(string deviceMode, string deviceVideoFormat)
		{
			// For iPod H.264 this gives Level 1.3 and Level 3; passing either back to GetBitrates
			// selects the Level13 or Level3 arrays.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Levels;
			else if (deviceMode == iPod && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPodH264Levels;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Levels;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPhoneH264Levels;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Levels;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_appleTVH264Levels;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Levels;
			else if (deviceMode == PSP && deviceVideoFormat == H264)
				return DeviceCapabilities.m_pspAvcLevels;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegLevels;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Levels;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_ps3Mpeg2Levels;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return DeviceCapabilities.m_ps3Mpeg2Levels;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Levels;
			else if (deviceMode == PS3 && deviceVideoFormat == H264)
				return DeviceCapabilities.m_ps3AvcLevels;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvLevels;
			else if (deviceMode == DS)
				return DeviceCapabilities.m_dsMpeg4Levels;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegLevels;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvLevels;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Levels;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_xbox360H264Levels;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_xbox360Mpeg2Levels;

			// Null when device and format don't pair. DS never reaches this line, because its
			// branch ignores the format.
			return null;
		}

		/// <summary>
		/// Returns the rate-control list. The choice depends on device and format only, so every
		/// level of a format gets the same list, and DS again matches on the device alone.
		/// </summary>
		public static string[] GetRateControls(string deviceMode, string deviceVideoFormat, string level)
		{
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4RateControls;
			else if (deviceMode == iPod && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPodH264RateControls;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4RateControls;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPhoneH264RateControls;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4RateControls;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_appleTVH264RateControls;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4RateControls;
			else if (deviceMode == PSP && deviceVideoFormat == H264)
				return DeviceCapabilities.m_pspAvcRateControls;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegRateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1RateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_ps3Mpeg2RateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return DeviceCapabilities.m_ps3Mpeg2RateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4RateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == H264)
				return DeviceCapabilities.m_ps3AvcRateControls;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvRateControls;
			else if (deviceMode == DS)
				return DeviceCapabilities.m_dsMpeg4RateControls;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegRateControls;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvRateControls;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4RateControls;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_xbox360H264RateControls;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_xbox360Mpeg2RateControls;

			// Null for an unknown device or for a format the device does not list.
			return null;
		}
		
		/// <summary>
		/// Chooses a bitrate list. For H.264 and MPEG-2 the level selects the array; for MPEG-1,
		/// MPEG-4, MJPEG and FLV the level is not tested. Example: PS3 with "MPEG-4 AVC" and "Level
		/// 4.1" hits the grouped 4/4.1/4.2 branch and returns m_ps3AvcLevel4Bitrates, which ends at
		/// 15360.
		/// </summary>
		public static string[] GetBitrates(string deviceMode, string deviceVideoFormat, string level)
		{
			// iPod MPEG-4 returns the same array for any level value, null included, because only
			// device and format are tested here.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Bitrates;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_iPodH264Level13Bitrates;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPodH264Level3Bitrates;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Bitrates;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_2_1)
				return DeviceCapabilities.m_iPhoneH264Level21Bitrates;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPhoneH264Level3Bitrates;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Bitrates;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_appleTVH264Level13Bitrates;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_appleTVH264Level3Bitrates;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_appleTVH264Level31Bitrates;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Bitrates;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_pspAvcLevel13Bitrates;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_2_1)
				return DeviceCapabilities.m_pspAvcLevel21Bitrates;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_pspAvcLevel3Bitrates;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegBitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Bitrates;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == MAIN)
				return DeviceCapabilities.m_ps3Mpeg2MainLevelBitrates;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == HIGHL)
				return DeviceCapabilities.m_ps3Mpeg2HighLevelBitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Bitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_ps3AvcLevel13Bitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_ps3AvcLevel3Bitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3_1)
				return DeviceCapabilities.m_ps3AvcLevel31Bitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && (level == LEVEL_4 || level == LEVEL_4_1 || level == LEVEL_4_2))
				return DeviceCapabilities.m_ps3AvcLevel4Bitrates;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvBitrates;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4Bitrates;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegBitrates;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvBitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Bitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_xbox360H264Level13Bitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_xbox360H264Level3Bitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_xbox360H264Level31Bitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && (level == LEVEL_4 || level == LEVEL_4_1))
				return DeviceCapabilities.m_xbox360H264Level4Bitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == MAIN)
				return DeviceCapabilities.m_xbox360Mpeg2MainLevelBitrates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == HIGHL)
				return DeviceCapabilities.m_xbox360Mpeg2HighLevelBitrates;
			
			// Null for any unlisted level, null included. For example, iPod with "H.264" and
			// "Level 3.1" ends here, as does PS3 MPEG-2 given an H.264 level name. In this method
			// DS matches only with MPEG-4.
			return null;
		}

		/// <summary>
		/// Width lookup whose conditions and order match GetBitrates. The four level-keyed methods
		/// must stay in step: a level accepted by one but not another leaves the caller with, say,
		/// a bitrate list and a null width list.
		/// </summary>
		public static string[] GetWidths(string deviceMode, string deviceVideoFormat, string level)
		{
			// As in GetBitrates, the flat formats ignore level, while H.264 and MPEG-2 pick the
			// per-level arrays.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Widths;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_iPodH264Level13Widths;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPodH264Level3Widths;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Widths;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_2_1)
				return DeviceCapabilities.m_iPhoneH264Level21Widths;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPhoneH264Level3Widths;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Widths;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_appleTVH264Level13Widths;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_appleTVH264Level3Widths;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_appleTVH264Level31Widths;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Widths;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_pspAvcLevel13Widths;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_2_1)
				return DeviceCapabilities.m_pspAvcLevel21Widths;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_pspAvcLevel3Widths;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegWidths;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Widths;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == MAIN)
				return DeviceCapabilities.m_ps3Mpeg2MainLevelWidths;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == HIGHL)
				return DeviceCapabilities.m_ps3Mpeg2HighLevelWidths;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Widths;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_ps3AvcLevel13Widths;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_ps3AvcLevel3Widths;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3_1)
				return DeviceCapabilities.m_ps3AvcLevel31Widths;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && (level == LEVEL_4 || level == LEVEL_4_1 || level == LEVEL_4_2))
				return DeviceCapabilities.m_ps3AvcLevel4Widths;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvWidths;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4Widths;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegWidths;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvWidths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Widths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_xbox360H264Level13Widths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_xbox360H264Level3Widths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_xbox360H264Level31Widths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && (level == LEVEL_4 || level == LEVEL_4_1))
				return DeviceCapabilities.m_xbox360H264Level4Widths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == MAIN)
				return DeviceCapabilities.m_xbox360Mpeg2MainLevelWidths;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == HIGHL)
				return DeviceCapabilities.m_xbox360Mpeg2HighLevelWidths;
			
			// The same null cases as GetBitrates reach this line.
			return null;
		}

		/// <summary>
		/// Height lookup mirroring GetWidths. Widths and heights are separate arrays, and only
		/// IsResolutionAllowed relates a chosen pair, by their pixel count.
		/// </summary>
		public static string[] GetHeights(string deviceMode, string deviceVideoFormat, string level)
		{
			// The branch conditions here must stay identical to those in GetWidths, so that a
			// level gives both a width list and a height list, or neither.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Heights;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_iPodH264Level13Heights;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPodH264Level3Heights;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Heights;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_2_1)
				return DeviceCapabilities.m_iPhoneH264Level21Heights;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPhoneH264Level3Heights;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Heights;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_appleTVH264Level13Heights;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_appleTVH264Level3Heights;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_appleTVH264Level31Heights;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Heights;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_pspAvcLevel13Heights;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_2_1)
				return DeviceCapabilities.m_pspAvcLevel21Heights;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_pspAvcLevel3Heights;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegHeights;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Heights;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == MAIN)
				return DeviceCapabilities.m_ps3Mpeg2MainLevelHeights;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == HIGHL)
				return DeviceCapabilities.m_ps3Mpeg2HighLevelHeights;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Heights;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_ps3AvcLevel13Heights;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_ps3AvcLevel3Heights;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3_1)
				return DeviceCapabilities.m_ps3AvcLevel31Heights;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && (level == LEVEL_4 || level == LEVEL_4_1 || level == LEVEL_4_2))
				return DeviceCapabilities.m_ps3AvcLevel4Heights;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvHeights;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4Heights;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegHeights;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvHeights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Heights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_xbox360H264Level13Heights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_xbox360H264Level3Heights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_xbox360H264Level31Heights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && (level == LEVEL_4 || level == LEVEL_4_1))
				return DeviceCapabilities.m_xbox360H264Level4Heights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == MAIN)
				return DeviceCapabilities.m_xbox360Mpeg2MainLevelHeights;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == HIGHL)
				return DeviceCapabilities.m_xbox360Mpeg2HighLevelHeights;
			
			// Null for the same unmatched device, format and level combinations as GetWidths.
			return null;
		}

		/// <summary>
		/// Frame-rate lookup keyed by device and format only; level is not tested. Because every
		/// frame-rate array holds the same six strings, any matched pair returns the same values.
		/// </summary>
		public static string[] GetFrameRates(string deviceMode, string deviceVideoFormat, string level)
		{
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4FrameRates;
			else if (deviceMode == iPod && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPodH264FrameRates;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4FrameRates;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPhoneH264FrameRates;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4FrameRates;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_appleTVH264FrameRates;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4FrameRates;
			else if (deviceMode == PSP && deviceVideoFormat == H264)
				return DeviceCapabilities.m_pspAvcFrameRates;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegFrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1FrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_ps3Mpeg2FrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return DeviceCapabilities.m_ps3Mpeg2FrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4FrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == H264)
				return DeviceCapabilities.m_ps3AvcFrameRates;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvFrameRates;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4FrameRates;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegFrameRates;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvFrameRates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4FrameRates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_xbox360H264FrameRates;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_xbox360Mpeg2FrameRates;

			// Null for unmatched pairs, for example DS with a non-MPEG-4 format, because here DS
			// is checked together with MPEG-4.
			return null;
		}

		/// <summary>
		/// Aspect-ratio lookup keyed by device and format only. Only the MPEG-2 pairs (PS3 PS or
		/// TS, Xbox360 PS) return the three-entry list.
		/// </summary>
		public static string[] GetAspectRatios(string deviceMode, string deviceVideoFormat, string level)
		{
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4AspectRatios;
			else if (deviceMode == iPod && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPodH264AspectRatios;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4AspectRatios;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_iPhoneH264AspectRatios;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4AspectRatios;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_appleTVH264AspectRatios;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4AspectRatios;
			else if (deviceMode == PSP && deviceVideoFormat == H264)
				return DeviceCapabilities.m_pspAvcAspectRatios;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegAspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1AspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_ps3Mpeg2AspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return DeviceCapabilities.m_ps3Mpeg2AspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4AspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == H264)
				return DeviceCapabilities.m_ps3AvcAspectRatios;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvAspectRatios;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4AspectRatios;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegAspectRatios;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvAspectRatios;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4AspectRatios;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return DeviceCapabilities.m_xbox360H264AspectRatios;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return DeviceCapabilities.m_xbox360Mpeg2AspectRatios;

			// Null for the same unmatched pairs as GetFrameRates.
			return null;
		}

		/// <summary>
		/// Resolution lookup with the same shape as GetBitrates and GetWidths. For H.264 levels it
		/// returns one "WxH" string per level; for example, Xbox360 with "H.264" and "Level 3.1"
		/// gives only 1280x720.
		/// </summary>
		public static string[] GetResolutions(string deviceMode, string deviceVideoFormat, string level)
		{
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPodMpeg4Resolutions;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_iPodH264Level13Resolutions;
			else if (deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPodH264Level3Resolutions;
			else if (deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_iPhoneMpeg4Resolutions;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_2_1)
				return DeviceCapabilities.m_iPhoneH264Level21Resolutions;
			else if (deviceMode == iPhone && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_iPhoneH264Level3Resolutions;
			else if (deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_appleTVMpeg4Resolutions;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_appleTVH264Level13Resolutions;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_appleTVH264Level3Resolutions;
			else if (deviceMode == AppleTV && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_appleTVH264Level31Resolutions;
			else if (deviceMode == PSP && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_pspMpeg4Resolutions;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_pspAvcLevel13Resolutions;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_2_1)
				return DeviceCapabilities.m_pspAvcLevel21Resolutions;
			else if (deviceMode == PSP && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_pspAvcLevel3Resolutions;
			else if (deviceMode == PSP && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_pspMjpegResolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return DeviceCapabilities.m_ps3Mpeg1Resolutions;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == MAIN)
				return DeviceCapabilities.m_ps3Mpeg2MainLevelResolutions;
			else if (deviceMode == PS3 && (deviceVideoFormat == MPEG2PS || deviceVideoFormat == MPEG2TS) && level == HIGHL)
				return DeviceCapabilities.m_ps3Mpeg2HighLevelResolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_ps3Mpeg4Resolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_1_3)
				return DeviceCapabilities.m_ps3AvcLevel13Resolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3)
				return DeviceCapabilities.m_ps3AvcLevel3Resolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && level == LEVEL_3_1)
				return DeviceCapabilities.m_ps3AvcLevel31Resolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == H264 && (level == LEVEL_4 || level == LEVEL_4_1 || level == LEVEL_4_2))
				return DeviceCapabilities.m_ps3AvcLevel4Resolutions;
			else if (deviceMode == PS3 && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_ps3FlvResolutions;
			else if (deviceMode == DS && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_dsMpeg4Resolutions;
			else if (deviceMode == Wii && deviceVideoFormat == MJPEG)
				return DeviceCapabilities.m_wiiMjpegResolutions;
			else if (deviceMode == Wii && deviceVideoFormat == FLV)
				return DeviceCapabilities.m_wiiFlvResolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return DeviceCapabilities.m_xbox360Mpeg4Resolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_1_3)
				return DeviceCapabilities.m_xbox360H264Level13Resolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3)
				return DeviceCapabilities.m_xbox360H264Level3Resolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && level == LEVEL_3_1)
				return DeviceCapabilities.m_xbox360H264Level31Resolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == H264X && (level == LEVEL_4 || level == LEVEL_4_1))
				return DeviceCapabilities.m_xbox360H264Level4Resolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == MAIN)
				return DeviceCapabilities.m_xbox360Mpeg2MainLevelResolutions;
			else if (deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && level == HIGHL)
				return DeviceCapabilities.m_xbox360Mpeg2HighLevelResolutions;
			
			// Null on the same device, format and level mismatches as the other level-keyed
			// lookups.
			return null;
		}

        /// <summary>
        /// Returns the audio codecs a device lists, keyed by device alone. A codec from this list
        /// can still fail to pair with the chosen video format in the audio-setting lookups and, on
        /// PS3, in IsAudioCodecAllowed.
        /// </summary>
        public static string[] GetAudioCodecs(string deviceMode)
        {
			if(deviceMode == iPod)
				return DeviceCapabilities.m_iPodAudioCodecs;
			else if(deviceMode == iPhone)
				return DeviceCapabilities.m_iPhoneAudioCodecs;
			else if(deviceMode == AppleTV)
				return DeviceCapabilities.m_appleTVAudioCodecs;
			else if(deviceMode == PSP)
				return DeviceCapabilities.m_pspAudioCodecs;
			else if(deviceMode == PS3)
				return DeviceCapabilities.m_ps3AudioCodecs;
			else if(deviceMode == DS)
				return DeviceCapabilities.m_dsAudioCodecs;
			else if(deviceMode == Wii)
				return DeviceCapabilities.m_wiiAudioCodecs;
			else if(deviceMode == Xbox360)
				return DeviceCapabilities.m_xbox360AudioCodecs;

			// Null for unknown or differently cased device strings.
			return null;
        }

        /// <summary>
        /// Returns the audio rate-control list. The match uses device and audio codec, not
        /// deviceVideoFormat, and every list it can return holds ABR alone.
        /// </summary>
        public static string[] GetAudioRateControls(string deviceMode, string deviceVideoFormat, string audioCodec)
        {
			// Codec strings must equal the constants exactly, for example "AAC-LC". A device
			// paired with a codec it does not list, such as iPod with MP3, returns null.
			if(deviceMode == iPod && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodAacRateControls;
			else if(deviceMode == iPhone && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneAacRateControls;
			else if(deviceMode == AppleTV && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVAacRateControls;
			else if(deviceMode == PSP && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspAacRateControls;
			else if(deviceMode == PSP && audioCodec == WAV)
				return DeviceCapabilities.m_pspWavRateControls;
			else if(deviceMode == PS3 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3AacRateControls;
			else if(deviceMode == PS3 && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mp2RateControls;
			else if(deviceMode == PS3 && audioCodec == MP3)
				return DeviceCapabilities.m_ps3Mp3RateControls;
			else if(deviceMode == DS && audioCodec == AAC_LC)
				return DeviceCapabilities.m_dsAacRateControls;
			else if(deviceMode == Wii && audioCodec == WAV)
				return DeviceCapabilities.m_wiiWavRateControls;
			else if(deviceMode == Wii && audioCodec == MP3)
				return DeviceCapabilities.m_wiiMp3RateControls;
			else if(deviceMode == Xbox360 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360AacRateControls;
			else if(deviceMode == Xbox360 && audioCodec == MP2)
				return DeviceCapabilities.m_xbox360Mp2RateControls;

			// Null for unmatched device and codec pairs.
			return null;
        }

        /// <summary>
        /// Returns the audio bitrate list for device, video format and audio codec together.
        /// Example: Wii with "FLV" and "MP3" returns the list ending at 192, while Wii with "FLV"
        /// and "WAV" returns null, because here WAV pairs only with MJPEG.
        /// </summary>
        public static string[] GetAudioBitrates(string deviceMode, string deviceVideoFormat, string audioCodec)
        {
			if(deviceMode == iPod && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodMpeg4AudioBitrates;
			else if(deviceMode == iPod && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodH264AudioBitrates;
			else if(deviceMode == iPhone && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneMpeg4AudioBitrates;
			else if(deviceMode == iPhone && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneH264AudioBitrates;
			else if(deviceMode == AppleTV && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVMpeg4AudioBitrates;
			else if(deviceMode == AppleTV && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVH264AudioBitrates;
			else if(deviceMode == PSP && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspMpeg4AudioBitrates;
			else if(deviceMode == PSP && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspAvcAudioBitrates;
			else if(deviceMode == PSP && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_pspMjpegAudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG1 && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg1AudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2TS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3Mpeg4AudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3AvcAudioBitrates;
			else if(deviceMode == PS3 && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_ps3FlvAudioBitrates;
			else if(deviceMode == DS && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_dsMpeg4AudioBitrates;
			else if(deviceMode == Wii && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_wiiMjpegAudioBitrates;
			else if(deviceMode == Wii && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_wiiFlvAudioBitrates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360Mpeg4AudioBitrates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360H264AudioBitrates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_xbox360Mpeg2AudioBitrates;

			// Null whenever any one of the three keys fails to pair.
			return null;
        }

        /// <summary>
        /// Same three-key matching as GetAudioBitrates. Every channel array holds the same three
        /// strings, so the combination only decides whether null comes back.
        /// </summary>
        public static string[] GetAudioChannels(string deviceMode, string deviceVideoFormat, string audioCodec)
        {
			if(deviceMode == iPod && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodMpeg4AudioChannels;
			else if(deviceMode == iPod && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodH264AudioChannels;
			else if(deviceMode == iPhone && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneMpeg4AudioChannels;
			else if(deviceMode == iPhone && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneH264AudioChannels;
			else if(deviceMode == AppleTV && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVMpeg4AudioChannels;
			else if(deviceMode == AppleTV && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVH264AudioChannels;
			else if(deviceMode == PSP && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspMpeg4AudioChannels;
			else if(deviceMode == PSP && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspAvcAudioChannels;
			else if(deviceMode == PSP && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_pspMjpegAudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG1 && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg1AudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2TS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3Mpeg4AudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3AvcAudioChannels;
			else if(deviceMode == PS3 && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_ps3FlvAudioChannels;
			else if(deviceMode == DS && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_dsMpeg4AudioChannels;
			else if(deviceMode == Wii && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_wiiMjpegAudioChannels;
			else if(deviceMode == Wii && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_wiiFlvAudioChannels;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360Mpeg4AudioChannels;
			else if(deviceMode == Xbox360 && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360H264AudioChannels;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_xbox360Mpeg2AudioChannels;

			// Null on the same mismatches as GetAudioBitrates.
			return null;
        }

        /// <summary>
        /// Same three-key matching again. The two FLV pairs (PS3 and Wii with MP3) return lists
        /// without Original; every other match returns a list that starts with it.
        /// </summary>
        public static string[] GetAudioSampleRates(string deviceMode, string deviceVideoFormat, string audioCodec)
        {
			if(deviceMode == iPod && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodMpeg4AudioSampleRates;
			else if(deviceMode == iPod && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPodH264AudioSampleRates;
			else if(deviceMode == iPhone && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneMpeg4AudioSampleRates;
			else if(deviceMode == iPhone && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_iPhoneH264AudioSampleRates;
			else if(deviceMode == AppleTV && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVMpeg4AudioSampleRates;
			else if(deviceMode == AppleTV && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_appleTVH264AudioSampleRates;
			else if(deviceMode == PSP && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspMpeg4AudioSampleRates;
			else if(deviceMode == PSP && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_pspAvcAudioSampleRates;
			else if(deviceMode == PSP && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_pspMjpegAudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG1 && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg1AudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG2TS && audioCodec == MP2)
				return DeviceCapabilities.m_ps3Mpeg2AudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3Mpeg4AudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == H264 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_ps3AvcAudioSampleRates;
			else if(deviceMode == PS3 && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_ps3FlvAudioSampleRates;
			else if(deviceMode == DS && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_dsMpeg4AudioSampleRates;
			else if(deviceMode == Wii && deviceVideoFormat == MJPEG && audioCodec == WAV)
				return DeviceCapabilities.m_wiiMjpegAudioSampleRates;
			else if(deviceMode == Wii && deviceVideoFormat == FLV && audioCodec == MP3)
				return DeviceCapabilities.m_wiiFlvAudioSampleRates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG4 && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360Mpeg4AudioSampleRates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == H264X && audioCodec == AAC_LC)
				return DeviceCapabilities.m_xbox360H264AudioSampleRates;
			else if(deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS && audioCodec == MP2)
				return DeviceCapabilities.m_xbox360Mpeg2AudioSampleRates;

			// Null on the same mismatches as the other audio-setting lookups.
			return null;
        }
		
		/// <summary>
		/// Checks a width and height against per-device pixel-count caps and returns false only
		/// when a cap is exceeded. iPhone, AppleTV, PS3, Wii and Xbox360 have no rule here, so for
		/// them any parseable pair returns true.
		/// </summary>
		public static bool IsResolutionAllowed(string deviceMode, string deviceVideoFormat, string profile, string level, string width, string height)
		{
			// int.Parse accepts only integer text, so "Original", an empty string or null throws
			// here before any rule runs. The caller must resolve Original to numbers first.
			int w = int.Parse(width);
			int h = int.Parse(height);
            
			// For iPod, MPEG-4 and H.264 Level 3 share the 640x480 cap of 307200 pixels.
			if(deviceMode == iPod)
			{
                if (deviceVideoFormat == MPEG4 || (deviceVideoFormat == H264X && level == LEVEL_3))
				{
					// The comparison is strict: 640x480 (307200) itself passes, while 720x480
					// (345600) fails.
					if((w * h) > 640 * 480)
						return false;
				}
			}
				
			// iPod H.264 Level 1.3 uses the 320x240 cap of 76800 pixels: 368x208 (76544) passes
			// and 480x240 (115200) fails. iPod H.264 at any other level meets no cap here.
			if(deviceMode == iPod && deviceVideoFormat == H264X && level == LEVEL_1_3 && (w * h) > 320 * 240)
				return false;
			
			// The PSP cap of 76800 pixels applies to MPEG-4 and H.264 level 1.3. For example,
			// 480x272 = 130560 fails there.
			if (deviceMode == PSP && (deviceVideoFormat == MPEG4 || (deviceVideoFormat == H264 && level == LEVEL_1_3)) && (w * h) > 320 * 240)
                return false;
			
			// The DS cap of 352x288 (101376 pixels) applies to every format: 320x240 (76800)
			// passes and 400x300 (120000) fails.
			if(deviceMode == DS && (w * h) > 352 * 288)
				return false;
		
			// Reached when no cap fired, including for unknown devices.
			return true;
		}
		
		/// <summary>
		/// Parses the bitrate text and applies two device limits; other devices pass once the text
		/// parses. currentBitrate must be integer text, or int.Parse throws before any rule runs.
		/// </summary>
		public static bool IsBitrateAllowed(string deviceMode, string deviceVideoFormat, string currentBitrate)
		{
			int bVal = int.Parse(currentBitrate);
			
			// Fires only when the format string equals the MPEG-4 SP constant exactly and the
			// parsed value exceeds 128: 128 passes and 129 fails.
			if(deviceMode == PSP && deviceVideoFormat == MPEG4SP && bVal > 128)
				return false;

            // The iPod limit ignores format: any value above 192 fails, for example "256" for iPod
            // MPEG-4 or H.264, while "192" passes.
            if (deviceMode == iPod && bVal > 192)
                return false;

            return true;
		}

        /// <summary>
        /// Checks audio/video pairing only for PS3: MPEG-1 and MPEG-2 PS or TS need MP2, and MP2 is
        /// refused with every other format. Other devices return true for any codec.
        /// </summary>
        public static bool IsAudioCodecAllowed(string deviceMode, string deviceVideoFormat, string audioCodec)
        {
			// Every check below sits inside this device test, so non-PS3 devices skip them all.
			if(deviceMode == PS3)
			{
                // Example: PS3 MPEG-2 PS with AAC-LC fails here, while with MP2 it passes all four
                // tests.
                if (deviceVideoFormat == MPEG2PS && audioCodec != MP2)
                    return false;
                if (deviceVideoFormat == MPEG2TS && audioCodec != MP2)
                    return false;
                if (deviceVideoFormat == MPEG1 && audioCodec != MP2)
                    return false;
                // Covers the reverse direction: PS3 with MPEG-4, H.264 or FLV and MP2 fails, for
                // example FLV with MP2. FLV with AAC-LC passes this method, although the
                // audio-setting lookups pair FLV only with MP3.
                if (deviceVideoFormat != MPEG2PS && deviceVideoFormat != MPEG2TS && deviceVideoFormat != MPEG1 && audioCodec == MP2)
                    return false;
            }
			
			return true;
		}
		
		/// <summary>
		/// Returns the folder string stored in AppSettings for one device and format, reached
		/// through GetRunSettings and the device's own settings object. Each format string maps to
		/// its own folder getter: PSP with "MPEG-4 AVC" reads GetFolderAvc, while PSP with "H.264"
		/// matches nothing.
		/// </summary>
		public static string GetSetting(string deviceMode, string deviceVideoFormat, AppSettings settings)
		{
			// Each branch returns at its first match. Unmatched pairs never touch settings, so a
			// null settings object throws only when some branch matches.
			if(deviceMode == iPod && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetIpodMine().GetFolderMp4();
			
			if(deviceMode == iPod && deviceVideoFormat == H264X)
				return settings.GetRunSettings().GetIpodMine().GetFolderH264();
			
			if(deviceMode == iPhone && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetIphoneMine().GetFolderMp4();
			
			if(deviceMode == iPhone && deviceVideoFormat == H264X)
				return settings.GetRunSettings().GetIphoneMine().GetFolderH264();

			if(deviceMode == AppleTV && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetApppleTvMine().GetFolderMp4();
			
			if(deviceMode == AppleTV && deviceVideoFormat == H264X)
				return settings.GetRunSettings().GetApppleTvMine().GetFolderH264();

			if(deviceMode == PSP && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetPspMine().GetFolderMp4();
			
			// PSP's H.264 folder is keyed by the H264 string ("MPEG-4 AVC"), the same spelling
			// GetFormats returns for PSP.
			if(deviceMode == PSP && deviceVideoFormat == H264)
				return settings.GetRunSettings().GetPspMine().GetFolderAvc();
			
			if(deviceMode == PSP && deviceVideoFormat == MJPEG)
				return settings.GetRunSettings().GetPspMine().GetFolderMJpg();

			if(deviceMode == PS3 && deviceVideoFormat == MPEG1)
				return settings.GetRunSettings().GetPs3Mine().GetFolderMp1();
			
			if(deviceMode == PS3 && deviceVideoFormat == MPEG2PS)
				return settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ps();

			if(deviceMode == PS3 && deviceVideoFormat == MPEG2TS)
				return settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ts();

			if(deviceMode == PS3 && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetPs3Mine().GetFolderMp4();
			
			if(deviceMode == PS3 && deviceVideoFormat == H264)
				return settings.GetRunSettings().GetPs3Mine().GetFolderAvc();
			
			if(deviceMode == PS3 && deviceVideoFormat == FLV)
				return settings.GetRunSettings().GetPs3Mine().GetFolderFlv();

			// Here DS requires MPEG-4, unlike GetProfiles, which matches DS alone, so DS with any
			// other format returns null.
			if(deviceMode == DS && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetDsMine().GetFolderMp4();

			if(deviceMode == Wii && deviceVideoFormat == MJPEG)
				return settings.GetRunSettings().GetWiiMine().GetFolderMjpg();
			
			if(deviceMode == Wii && deviceVideoFormat == FLV)
				return settings.GetRunSettings().GetWiiMine().GetFolderFlv();

			if(deviceMode == Xbox360 && deviceVideoFormat == MPEG4)
				return settings.GetRunSettings().GetXbox360Mine().GetFolderMp4();
			
			if(deviceMode == Xbox360 && deviceVideoFormat == H264X)
				return settings.GetRunSettings().GetXbox360Mine().GetFolderH264();
			
			if(deviceMode == Xbox360 && deviceVideoFormat == MPEG2PS)
				return settings.GetRunSettings().GetXbox360Mine().GetFolderMp2Ps();

			// Null for unknown devices and for formats a device does not list, such as Xbox360
			// with MPEG-2 TS.
			return null;
		}

		/// <summary>
		/// Builds a fresh array of the device's folder strings, one per video format, in the same
		/// order as GetFormats lists them, so index i here belongs to format i there. PS3, for
		/// instance, yields six entries, from MPEG-1 through FLV.
		/// </summary>
		public static string[] GetSettings(string deviceMode, AppSettings settings)
		{
			// Stays null for an unknown device, since no block below runs. The blocks are separate
			// ifs, but the device keys differ, so at most one of them assigns.
			string[] values = null;

			if(deviceMode == iPod)
			{
				// The array length equals the device's format count, 2 for iPod: MPEG-4 at index 0
				// and H.264 at index 1.
				values = new string[2];
				values[0] = settings.GetRunSettings().GetIpodMine().GetFolderMp4();
				values[1] = settings.GetRunSettings().GetIpodMine().GetFolderH264();
			}

			if(deviceMode == iPhone)
			{
				// iPhone uses the same two slots as iPod, MPEG-4 then H.264.
				values = new string[2];
				values[0] = settings.GetRunSettings().GetIphoneMine().GetFolderMp4();
				values[1] = settings.GetRunSettings().GetIphoneMine().GetFolderH264();
			}

			if(deviceMode == AppleTV)
			{
				// AppleTV uses the same two slots, MPEG-4 then H.264.
				values = new string[2];
				values[0] = settings.GetRunSettings().GetApppleTvMine().GetFolderMp4();
				values[1] = settings.GetRunSettings().GetApppleTvMine().GetFolderH264();
			}

			if(deviceMode == PSP)
			{
				// The PSP order is MPEG-4, H.264 (Avc) and MJPEG, matching m_pspFormats.
				values = new string[3];
				values[0] = settings.GetRunSettings().GetPspMine().GetFolderMp4();
				values[1] = settings.GetRunSettings().GetPspMine().GetFolderAvc();
				values[2] = settings.GetRunSettings().GetPspMine().GetFolderMJpg();
			}

			if(deviceMode == PS3)
			{
				// Six PS3 folders; PS and TS get separate folders although they share every
				// encoding table.
				values = new string[6];
				values[0] = settings.GetRunSettings().GetPs3Mine().GetFolderMp1();
				values[1] = settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ps();
				values[2] = settings.GetRunSettings().GetPs3Mine().GetFolderMp2Ts();
				values[3] = settings.GetRunSettings().GetPs3Mine().GetFolderMp4();
				values[4] = settings.GetRunSettings().GetPs3Mine().GetFolderAvc();
				values[5] = settings.GetRunSettings().GetPs3Mine().GetFolderFlv();
			}

			if(deviceMode == DS)
			{
				// DS has one format, so it has one folder.
				values = new string[1];
				values[0] = settings.GetRunSettings().GetDsMine().GetFolderMp4();
			}

			if(deviceMode == Wii)
			{
				// The Wii order is MJPEG then FLV, matching m_wiiFormats.
				values = new string[2];
				values[0] = settings.GetRunSettings().GetWiiMine().GetFolderMjpg();
				values[1] = settings.GetRunSettings().GetWiiMine().GetFolderFlv();
			}

			if(deviceMode == Xbox360)
			{
				// The Xbox360 order is MPEG-4, H.264 and MPEG-2 PS, matching m_xbox360Formats.
				values = new string[3];
				values[0] = settings.GetRunSettings().GetXbox360Mine().GetFolderMp4();
				values[1] = settings.GetRunSettings().GetXbox360Mine().GetFolderH264();
				values[2] = settings.GetRunSettings().GetXbox360Mine().GetFolderMp2Ps();
			}

			// A new array on each call, unlike the encoding lookups, which return shared static
			// arrays.
			return values;
		}

		/// <summary>
		/// Returns the device-level folder rather than a per-format one, read through the same
		/// settings chain. For an unknown device it returns null without touching settings.
		/// </summary>
		public static string GetDefaultSetting(string deviceMode, AppSettings settings)
		{
			if(deviceMode == iPod)
				return settings.GetRunSettings().GetIpodMine().GetDeviceFolder();
			else if(deviceMode == iPhone)
				return settings.GetRunSettings().GetIphoneMine().GetDeviceFolder();
			else if(deviceMode == AppleTV)
				return settings.GetRunSettings().GetApppleTvMine().GetDeviceFolder();
			else if(deviceMode == PSP)
				return settings.GetRunSettings().GetPspMine().GetDeviceFolder();
			else if(deviceMode == PS3)
				return settings.GetRunSettings().GetPs3Mine().GetDeviceFolder();
			else if(deviceMode == DS)
				return settings.GetRunSettings().GetDsMine().GetDeviceFolder();
			else if(deviceMode == Wii)
				return settings.GetRunSettings().GetWiiMine().GetDeviceFolder();
			else if(deviceMode == Xbox360)
				return settings.GetRunSettings().GetXbox360Mine().GetDeviceFolder();

			return null;
		}

		/// <summary>
		/// Derives a video format string from a file name's extension. Later tests overwrite
		/// earlier ones, so the device-specific rules below replace the generic extension mapping.
		/// </summary>
		public static string GetFormatFromFile(string deviceMode, string fileName)
		{
			// Starts empty, so an unrecognized extension such as ".mkv" comes back as an empty
			// string rather than null.
			string format = "";

			// The name is compared in lower case, so ".MP4" matches ".mp4". A null fileName throws.
			fileName = fileName.ToLowerInvariant();
			// ".avi" maps to MJPEG for any device, even one without MJPEG in its format list; for
			// such a device the other lookups then return null.
			if(fileName.EndsWith(".avi"))
				format = MJPEG;
			if(fileName.EndsWith(".mpg"))
				format = MPEG2PS;
			// ".ts" gives MPEG-2 TS, which only PS3 lists among the devices here.
			if(fileName.EndsWith(".ts"))
				format = MPEG2TS;
			if(fileName.EndsWith(".mp4"))
				format = MPEG4;
			// ".flv" gives FLV, which only PS3 and Wii list.
			if(fileName.EndsWith(".flv"))
				format = FLV;
			// WMV appears in no device's format list, so every encoding lookup returns null for
			// it.
			if(fileName.EndsWith(".wmv"))
				format = WMV;

			// A ".mp4" name first becomes MPEG-4, and these device rules then turn it into the
			// device's H.264 spelling. "Clip.MP4" ends as "MPEG-4 AVC" for PSP and as "H.264" for
			// iPhone, while DS and Wii keep MPEG-4.
			if(deviceMode == iPod && fileName.EndsWith(".mp4"))
				format = H264X;
			if(deviceMode == iPhone && fileName.EndsWith(".mp4"))
				format = H264X;
			if(deviceMode == AppleTV && fileName.EndsWith(".mp4"))
				format = H264X;
			if(deviceMode == PSP && fileName.EndsWith(".mp4"))
				format = H264;
			if(deviceMode == PS3 && fileName.EndsWith(".mp4"))
				format = H264;
			if(deviceMode == PS3 && fileName.EndsWith(".mpg"))
				format = MPEG2PS;
			if(deviceMode == Xbox360 && fileName.EndsWith(".mp4"))
				format = H264X;

			// Passed as deviceVideoFormat, a .mp4 result always selects the H.264 tables on iPod,
			// iPhone, AppleTV, PSP, PS3 and Xbox360, never their MPEG-4 entry.
			return format;
		}
    }
}
