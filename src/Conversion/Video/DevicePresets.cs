/*
 * Serves as a fixed lookup table of encoding choices for five device keys: which video formats,
 * profiles, levels, rate modes, bitrates, frame sizes, frame rates, scale modes and audio settings
 * each device offers. Every getter compares its string arguments by value against private
 * constants and returns one of the static string arrays declared below the methods, or null when
 * no branch matches. The arguments form a chain: a device key selects formats and audio codecs, a
 * device plus video codec selects profiles and levels, and for H.264 a level taken from GetLevels
 * picks the bitrate, width, height and resolution lists. Two checks parse numeric text and test it
 * against thresholds equal to the area of the listed resolutions and to the top listed audio
 * bitrate. Nothing is written after type initialization, so every call reads the same shared
 * arrays.
 */
namespace Zalnetra.Conversion.Video
{
    /// <summary>
    /// All members are static and the class holds no instance state, so it is used only through its
    /// type name. Arguments are matched with the string == operator, which compares ordinally and
    /// case-sensitively. As a result, "ipod_5g" or a value with a trailing space finds no branch:
    /// the getters return null and the two checks give their permissive result of true.
    /// </summary>
    internal class DevicePresets
    {
        /// <summary>
        /// Tests the device against the five keys in a fixed order and returns that device's format
        /// list. Every device's list holds the same two entries, "MPEG-4" and "H.264", and these
        /// strings equal the Mpeg4 and H264 constants. An entry picked from the result can
        /// therefore be passed straight back as the videoCodec argument of the other getters.
        /// </summary>
        public static string[] GetDeviceFormats(string device)
        {
            if (device == DevicePresets.IPod5G)
            {
                return DevicePresets.IPod5GFormats;
            }
            if (device == DevicePresets.IPhone1G)
            {
                return DevicePresets.IPhone1GFormats;
            }
            if (device == DevicePresets.IPodClassic6G)
            {
                return DevicePresets.IPodClassic6GFormats;
            }
            if (device == DevicePresets.IPodNano3G)
            {
                return DevicePresets.IPodNano3GFormats;
            }
            if (device == DevicePresets.IPodTouch1G)
            {
                return DevicePresets.IPodTouch1GFormats;
            }
            // Reached for a null device or any text other than the five keys, so a caller binding
            // the result to a list has to handle null rather than an empty array.
            return null;
        }

        /// <summary>
        /// Picks the profile list for a device and video codec pair, and both must match for a
        /// branch to fire. A known device with a codec other than "MPEG-4" or "H.264" therefore
        /// returns null. Every MPEG-4 list is the single entry "Simple Profile" and every H.264
        /// list the single entry "Baseline Profile". For example, ("iPodNano_3G", "H.264") fails
        /// the first seven tests, matches the eighth and returns IPodNano3GH264Profiles.
        /// </summary>
        public static string[] GetProfiles(string device, string videoCodec)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4Profiles;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPod5GH264Profiles;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4Profiles;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPhone1GH264Profiles;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4Profiles;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodClassic6GH264Profiles;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4Profiles;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodNano3GH264Profiles;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4Profiles;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodTouch1GH264Profiles;
            }
            // Null here means either the device or the codec matched no branch; the two cases are
            // not told apart.
            return null;
        }

        /// <summary>
        /// Returns the level list whose entries feed the level-keyed getters further down. The
        /// MPEG-4 list is always the single value "Unrestricted", which no branch compares against,
        /// because MPEG-4 branches never test the level. For H.264, IPod5G, IPodClassic6G and
        /// IPodNano3G offer "Level 1.3" and "Level 3", while IPhone1G and IPodTouch1G offer "Level
        /// 2.1" and "Level 3". Passing a level from the other group to a level-keyed getter finds
        /// no branch and yields null.
        /// </summary>
        public static string[] GetLevels(string device, string videoCodec)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4Levels;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPod5GH264Levels;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4Levels;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPhone1GH264Levels;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4Levels;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodClassic6GH264Levels;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4Levels;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodNano3GH264Levels;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4Levels;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodTouch1GH264Levels;
            }
            return null;
        }

        /// <summary>
        /// Returns the video rate-mode list for a device and codec. Every one of the ten branches
        /// returns a list holding "ABR" and "Automated 2-Pass", so they differ only in which field
        /// they hand back. Changing one device's modes means editing that device's own field.
        /// </summary>
        public static string[] GetRateModes(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4RateModes;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPod5GH264RateModes;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4RateModes;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPhone1GH264RateModes;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4RateModes;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodClassic6GH264RateModes;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4RateModes;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodNano3GH264RateModes;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4RateModes;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodTouch1GH264RateModes;
            }
            return null;
        }

        /// <summary>
        /// Returns allowed video bitrates as text of whole numbers. MPEG-4 branches skip the level
        /// test and return a ten-entry list from "128" to "2500". H.264 branches need an exact
        /// level: "Level 1.3" gives a list ending at "640", while "Level 2.1" and "Level 3" lists
        /// run to "1500". For example, ("iPod_5G", "H.264", "Level 3") fails the MPEG-4 test and
        /// the Level 1.3 test, then matches and returns IPod5GH264Level3VideoBitrates.
        /// </summary>
        public static string[] GetVideoBitrates(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4VideoBitrates;
            }
            // The literal "Level 1.3" holds the same text as the Level13 constant, so the two
            // forms compare equal, and a caller must pass exactly this spelling.
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPod5GH264Level13VideoBitrates;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPod5GH264Level3VideoBitrates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4VideoBitrates;
            }
            // IPhone1G branches key on Level 2.1 instead of Level 1.3, in line with the H.264
            // levels that GetLevels lists for this device.
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPhone1GH264Level21VideoBitrates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPhone1GH264Level3VideoBitrates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4VideoBitrates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodClassic6GH264Level13VideoBitrates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodClassic6GH264Level3VideoBitrates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4VideoBitrates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodNano3GH264Level13VideoBitrates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodNano3GH264Level3VideoBitrates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4VideoBitrates;
            }
            // IPodTouch1G follows the same Level 2.1 and Level 3 pairing as IPhone1G.
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPodTouch1GH264Level21VideoBitrates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodTouch1GH264Level3VideoBitrates;
            }
            // Also reached when H.264 comes with a null level or "Unrestricted", because every
            // H.264 branch here requires a concrete level string.
            return null;
        }

        /// <summary>
        /// Returns width choices for the device, codec and level, branching exactly as
        /// GetVideoBitrates does. Each list starts with "Auto" and "Original" before its numeric
        /// widths, and IsWithinResolutionLimit's int.Parse throws FormatException on those two
        /// words. A chosen word must therefore become a number before it reaches that check. The
        /// top numeric width is "720" for MPEG-4 and for H.264 Level 3 on IPod5G, IPodClassic6G and
        /// IPodNano3G. It is "640" for Level 3 on IPhone1G and IPodTouch1G, and "480" for Level 1.3
        /// and Level 2.1.
        /// </summary>
        public static string[] GetVideoWidths(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4Widths;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPod5GH264Level13Widths;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPod5GH264Level3Widths;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4Widths;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPhone1GH264Level21Widths;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPhone1GH264Level3Widths;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4Widths;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodClassic6GH264Level13Widths;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodClassic6GH264Level3Widths;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4Widths;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodNano3GH264Level13Widths;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodNano3GH264Level3Widths;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4Widths;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPodTouch1GH264Level21Widths;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodTouch1GH264Level3Widths;
            }
            return null;
        }

        /// <summary>
        /// Returns height choices, branching the same way as GetVideoWidths, with "Auto" and
        /// "Original" leading each list. IPod5G, IPodClassic6G and IPodNano3G list ten entries for
        /// MPEG-4 and Level 3, and six for Level 1.3, topping out at "240". IPhone1G and
        /// IPodTouch1G list eleven entries, including "270", for every codec and level. Nothing in
        /// these lists ties a width to a height; IsWithinResolutionLimit is where a pair is tested
        /// against an area limit.
        /// </summary>
        public static string[] GetVideoHeights(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4Heights;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPod5GH264Level13Heights;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPod5GH264Level3Heights;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4Heights;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPhone1GH264Level21Heights;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPhone1GH264Level3Heights;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4Heights;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodClassic6GH264Level13Heights;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodClassic6GH264Level3Heights;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4Heights;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodNano3GH264Level13Heights;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodNano3GH264Level3Heights;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4Heights;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPodTouch1GH264Level21Heights;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodTouch1GH264Level3Heights;
            }
            return null;
        }

        /// <summary>
        /// Returns frame-rate choices as text, with branches that test device and codec. All ten
        /// lists hold "Auto", "Original" and the five values "14.985" through "30.000". Entries
        /// keep their own number of decimals, for example "29.97" beside "30.000", so matching a
        /// rate by string equality needs the exact spelling.
        /// </summary>
        public static string[] GetFrameRates(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4FrameRates;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPod5GH264FrameRates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4FrameRates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPhone1GH264FrameRates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4FrameRates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodClassic6GH264FrameRates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4FrameRates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodNano3GH264FrameRates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4FrameRates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodTouch1GH264FrameRates;
            }
            return null;
        }

        /// <summary>
        /// Returns scale-mode choices. All ten lists hold the single entry "Original", so any
        /// matched device and codec pair yields a one-item list and an unmatched pair yields null.
        /// </summary>
        public static string[] GetScaleModes(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4ScaleModes;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPod5GH264ScaleModes;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4ScaleModes;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPhone1GH264ScaleModes;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4ScaleModes;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodClassic6GH264ScaleModes;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4ScaleModes;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodNano3GH264ScaleModes;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4ScaleModes;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264)
            {
                return DevicePresets.IPodTouch1GH264ScaleModes;
            }
            return null;
        }

        /// <summary>
        /// Returns resolution strings written as width, "x", height. MPEG-4 gets two entries, while
        /// H.264 gets the one belonging to its level: "320x240" for Level 1.3, "480x320" for Level
        /// 2.1 and "640x480" for Level 3. The MPEG-4 pair is "320x240" and "640x480" on IPod5G,
        /// IPodClassic6G and IPodNano3G, but "480x320" and "640x480" on IPhone1G and IPodTouch1G.
        /// These areas line up with IsWithinResolutionLimit: 320 × 240 = 76800 and 640 × 480 =
        /// 307200, the two thresholds it checks.
        /// </summary>
        public static string[] GetVideoResolutions(string device, string videoCodec, string level)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPod5GMpeg4Resolutions;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPod5GH264Level13Resolutions;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPod5GH264Level3Resolutions;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPhone1GMpeg4Resolutions;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPhone1GH264Level21Resolutions;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPhone1GH264Level3Resolutions;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodClassic6GMpeg4Resolutions;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodClassic6GH264Level13Resolutions;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodClassic6GH264Level3Resolutions;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodNano3GMpeg4Resolutions;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == "Level 1.3")
            {
                return DevicePresets.IPodNano3GH264Level13Resolutions;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodNano3GH264Level3Resolutions;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4)
            {
                return DevicePresets.IPodTouch1GMpeg4Resolutions;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level21)
            {
                return DevicePresets.IPodTouch1GH264Level21Resolutions;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)
            {
                return DevicePresets.IPodTouch1GH264Level3Resolutions;
            }
            return null;
        }

        /// <summary>
        /// Returns the audio codec list for a device. Each of the five lists holds only "AAC-LC",
        /// the same text as the AacLc constant the audio getters below test for, so the value can
        /// be passed on as their audioCodec argument.
        /// </summary>
        public static string[] GetAudioCodecs(string device)
        {
            if (device == DevicePresets.IPod5G)
            {
                return DevicePresets.IPod5GAudioCodecs;
            }
            if (device == DevicePresets.IPhone1G)
            {
                return DevicePresets.IPhone1GAudioCodecs;
            }
            if (device == DevicePresets.IPodClassic6G)
            {
                return DevicePresets.IPodClassic6GAudioCodecs;
            }
            if (device == DevicePresets.IPodNano3G)
            {
                return DevicePresets.IPodNano3GAudioCodecs;
            }
            if (device == DevicePresets.IPodTouch1G)
            {
                return DevicePresets.IPodTouch1GAudioCodecs;
            }
            return null;
        }

        /// <summary>
        /// Returns audio rate modes with branches that test device and audio codec, so the same
        /// list comes back for either video codec. Every list is the single entry "ABR". A codec
        /// other than "AAC-LC" returns null even for a known device.
        /// </summary>
        public static string[] GetAudioRateModes(string device, string videoCodec, string audioCodec)
        {
            if (device == DevicePresets.IPod5G && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GAudioRateModes;
            }
            if (device == DevicePresets.IPhone1G && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GAudioRateModes;
            }
            if (device == DevicePresets.IPodClassic6G && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GAudioRateModes;
            }
            if (device == DevicePresets.IPodNano3G && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GAudioRateModes;
            }
            if (device == DevicePresets.IPodTouch1G && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GAudioRateModes;
            }
            return null;
        }

        /// <summary>
        /// Returns audio bitrate text, and device, video codec and audio codec must all match.
        /// MPEG-4 lists run through eight values from "32" to "160". H.264 lists keep five values,
        /// "32", "48", "64", "128" and "160", leaving out 80, 96 and 112. The top value "160" on
        /// every list is the largest bitrate IsWithinAudioBitrateLimit accepts for these devices,
        /// so any listed choice passes that check.
        /// </summary>
        public static string[] GetAudioBitrates(string device, string videoCodec, string audioCodec)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GMpeg4AudioBitrates;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GH264AudioBitrates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GMpeg4AudioBitrates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GH264AudioBitrates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GMpeg4AudioBitrates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GH264AudioBitrates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GMpeg4AudioBitrates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GH264AudioBitrates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GMpeg4AudioBitrates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GH264AudioBitrates;
            }
            return null;
        }

        /// <summary>
        /// Returns channel options. Every list holds "Original", "Mono" and "Stereo", and selection
        /// needs device, video codec and "AAC-LC" to match. For example, ("iPod_5G", "H.264",
        /// "MP3") returns null even though the list would be the same as for "AAC-LC".
        /// </summary>
        public static string[] GetAudioChannels(string device, string videoCodec, string audioCodec)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GMpeg4AudioChannels;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GH264AudioChannels;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GMpeg4AudioChannels;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GH264AudioChannels;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GMpeg4AudioChannels;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GH264AudioChannels;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GMpeg4AudioChannels;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GH264AudioChannels;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GMpeg4AudioChannels;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GH264AudioChannels;
            }
            return null;
        }

        /// <summary>
        /// Returns sample rates as text. Each list is "Original" followed by "24000", "44100" and
        /// "48000". The three-way match works as in GetAudioChannels, so the H.264 and MPEG-4
        /// fields are separate arrays with equal contents.
        /// </summary>
        public static string[] GetAudioSampleRates(string device, string videoCodec, string audioCodec)
        {
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GMpeg4SampleRates;
            }
            if (device == DevicePresets.IPod5G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPod5GH264SampleRates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GMpeg4SampleRates;
            }
            if (device == DevicePresets.IPhone1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPhone1GH264SampleRates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GMpeg4SampleRates;
            }
            if (device == DevicePresets.IPodClassic6G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodClassic6GH264SampleRates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GMpeg4SampleRates;
            }
            if (device == DevicePresets.IPodNano3G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodNano3GH264SampleRates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.Mpeg4 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GMpeg4SampleRates;
            }
            if (device == DevicePresets.IPodTouch1G && videoCodec == DevicePresets.H264 && audioCodec == DevicePresets.AacLc)
            {
                return DevicePresets.IPodTouch1GH264SampleRates;
            }
            return null;
        }

        /// <summary>
        /// Reports whether a width and height given as text fit the area limit for the device,
        /// codec and level. The limit is on the pixel count width × height, not on either side
        /// alone. Unknown devices, other codecs and unmatched levels fit neither rule and return
        /// true.
        /// </summary>
        public static bool IsWithinResolutionLimit(string device, string videoCodec, string profile, string level, string widthText, string heightText)
        {
            // Parsing happens before any device test, so "Auto", "Original" or an empty string
            // throws FormatException and null throws ArgumentNullException, even for an unknown
            // device.
            int width = int.Parse(widthText);
            int height = int.Parse(heightText);
            // First rule: for MPEG-4 at any level, or H.264 at Level 3, the area must not exceed
            // 307200. For example, 640 × 480 = 307200 is not greater and passes, while 720 × 480 =
            // 345600 is greater and the method returns false at once.
            if ((device == DevicePresets.IPod5G || device == DevicePresets.IPhone1G || device == DevicePresets.IPodClassic6G || device == DevicePresets.IPodNano3G || device == DevicePresets.IPodTouch1G) && (videoCodec == DevicePresets.Mpeg4 || (videoCodec == DevicePresets.H264 && level == DevicePresets.Level3)) && width * height > 307200)
            {
                return false;
            }
            // Second rule: H.264 at Level 1.3 is capped at 76800 pixels. 320 × 240 = 76800 passes
            // and 368 × 208 = 76544 passes, while 480 × 240 = 115200 fails. H.264 at Level 2.1
            // meets neither rule, so 480 × 320 or any other size returns true.
            if ((device == DevicePresets.IPod5G || device == DevicePresets.IPhone1G || device == DevicePresets.IPodClassic6G || device == DevicePresets.IPodNano3G || device == DevicePresets.IPodTouch1G) && videoCodec == DevicePresets.H264 && level == "Level 1.3" && width * height > 76800)
            {
                return false;
            }
            // Reached for every size within the cap that applies, and for any combination of
            // device, codec and level that neither rule covers.
            return true;
        }

        /// <summary>
        /// Reports whether an audio bitrate given as text is allowed. The text is parsed before any
        /// test, so non-numeric text throws even when the device is unknown.
        /// </summary>
        public static bool IsWithinAudioBitrateLimit(string device, string codec, string bitrateText)
        {
            int bitrate = int.Parse(bitrateText);
            // True when the device is none of the five keys, whatever the bitrate; otherwise the
            // bitrate must be at most 160. For example, ("iPhone_1G", "AAC-LC", "160") returns
            // true and "192" returns false, while an unknown device with "320" returns true.
            return (device != DevicePresets.IPod5G && device != DevicePresets.IPhone1G && device != DevicePresets.IPodClassic6G && device != DevicePresets.IPodNano3G && device != DevicePresets.IPodTouch1G) || bitrate <= 160;
        }

        /// <summary>
        /// The device key constants. Their exact text is what callers must pass as the device
        /// argument, because every getter and both checks compare against these values.
        /// </summary>
        private const string IPod5G = "iPod_5G";

        private const string IPhone1G = "iPhone_1G";

        private const string IPodClassic6G = "iPodClassic_6G";

        private const string IPodNano3G = "iPodNano_3G";

        private const string IPodTouch1G = "iPodTouch_1G";

        /// <summary>
        /// The video codec keys. Their values equal the entries of every Formats list, so a format
        /// read from GetDeviceFormats works unchanged as a codec argument.
        /// </summary>
        private const string Mpeg4 = "MPEG-4";

        private const string H264 = "H.264";

        private const string SimpleProfile = "Simple Profile";

        private const string BaselineProfile = "Baseline Profile";

        private const string MainProfile = "Main Profile";

        private const string HighProfile = "High Profile";

        private const string Unrestricted = "Unrestricted";

        private const string MainLevel = "Main Level";

        private const string HighLevel = "High Level";

        private const string Level13 = "Level 1.3";

        /// <summary>
        /// Level21 and Level3 are compared through these constants, while Level 1.3 branches spell
        /// the same text as a literal.
        /// </summary>
        private const string Level21 = "Level 2.1";

        private const string Level3 = "Level 3";

        /// <summary>
        /// The only audio codec value any audio getter accepts; it equals the single entry of every
        /// AudioCodecs list.
        /// </summary>
        private const string AacLc = "AAC-LC";

        /// <summary>
        /// The IPod5G tables start here. Each device block repeats the same set of arrays, named by
        /// device, codec, optional level and setting. A getter returns the field's own array, so a
        /// change made through a returned array is seen by every later call.
        /// </summary>
        private static string[] IPod5GFormats = new string[]
		{
			"MPEG-4",
			"H.264"
		};

        private static string[] IPod5GMpeg4Profiles = new string[]
		{
			"Simple Profile"
		};

        /// <summary>
        /// MPEG-4 branches skip the level test, so passing "Unrestricted" from this list to a
        /// level-keyed getter still works for MPEG-4. With H.264 it matches nothing.
        /// </summary>
        private static string[] IPod5GMpeg4Levels = new string[]
		{
			"Unrestricted"
		};

        private static string[] IPod5GMpeg4RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPod5GH264Profiles = new string[]
		{
			"Baseline Profile"
		};

        /// <summary>
        /// These are the exact level strings the H.264 level-keyed branches test for IPod5G. Level
        /// 1.3 selects the 320x240 tables and Level 3 the 640x480 tables.
        /// </summary>
        private static string[] IPod5GH264Levels = new string[]
		{
			"Level 1.3",
			"Level 3"
		};

        private static string[] IPod5GH264RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPod5GAudioCodecs = new string[]
		{
			"AAC-LC"
		};

        private static string[] IPod5GAudioRateModes = new string[]
		{
			"ABR"
		};

        /// <summary>
        /// Ten MPEG-4 bitrates in ascending order from "128" to "2500". Only MPEG-4 lists reach
        /// "2500"; the H.264 lists stop at "1500" or "640".
        /// </summary>
        private static string[] IPod5GMpeg4VideoBitrates = new string[]
		{
			"128",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500",
			"2500"
		};

        /// <summary>
        /// The largest width "720" with the tallest height "480" gives 720 × 480 = 345600.
        /// IsWithinResolutionLimit rejects that area for MPEG-4, so both values are listed but that
        /// pair does not pass the check.
        /// </summary>
        private static string[] IPod5GMpeg4Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        /// <summary>
        /// Paired with the widths above, 640 × 480 sits exactly on the 307200 MPEG-4 limit, and 480
        /// × 320 = 153600 falls well below it.
        /// </summary>
        private static string[] IPod5GMpeg4Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        private static string[] IPod5GMpeg4FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPod5GMpeg4ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// Two resolutions whose areas, 76800 and 307200, equal the two thresholds in
        /// IsWithinResolutionLimit.
        /// </summary>
        private static string[] IPod5GMpeg4Resolutions = new string[]
		{
			"320x240",
			"640x480"
		};

        /// <summary>
        /// Eight bitrates ending at "160", the highest value IsWithinAudioBitrateLimit allows for
        /// this device.
        /// </summary>
        private static string[] IPod5GMpeg4AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"80",
			"96",
			"112",
			"128",
			"160"
		};

        private static string[] IPod5GMpeg4AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        /// <summary>
        /// "Original" comes first and is a word, so it must be handled before the remaining entries
        /// are treated as numbers.
        /// </summary>
        private static string[] IPod5GMpeg4SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// Level 1.3 bitrates stop at "640", below the "1500" ceiling of the Level 3 list; for this
        /// device the H.264 level is what changes the bitrate ceiling.
        /// </summary>
        private static string[] IPod5GH264Level13VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640"
		};

        /// <summary>
        /// "368" appears only in Level 1.3 width tables. 368 × 208 = 76544 stays under 76800, while
        /// the top pair 480 × 240 = 115200 exceeds it and fails the Level 1.3 check.
        /// </summary>
        private static string[] IPod5GH264Level13Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"368",
			"480"
		};

        /// <summary>
        /// Heights stop at "240", so width 320 with height 240 gives 76800, exactly the Level 1.3
        /// cap.
        /// </summary>
        private static string[] IPod5GH264Level13Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"208",
			"240"
		};

        /// <summary>
        /// The single resolution, whose 76800-pixel area equals the Level 1.3 threshold.
        /// </summary>
        private static string[] IPod5GH264Level13Resolutions = new string[]
		{
			"320x240"
		};

        /// <summary>
        /// Nine entries: the MPEG-4 list with "128" replaced by "192" and "2500" removed.
        /// </summary>
        private static string[] IPod5GH264Level3VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        /// <summary>
        /// Same widths as the MPEG-4 table for this device, and both fall under the same 307200
        /// area cap.
        /// </summary>
        private static string[] IPod5GH264Level3Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPod5GH264Level3Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        /// <summary>
        /// Only 640x480, the frame whose area sits exactly at the 307200 cap.
        /// </summary>
        private static string[] IPod5GH264Level3Resolutions = new string[]
		{
			"640x480"
		};

        private static string[] IPod5GH264FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPod5GH264ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// Five entries, leaving out 80, 96 and 112 from the MPEG-4 list while keeping the "160"
        /// ceiling.
        /// </summary>
        private static string[] IPod5GH264AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"128",
			"160"
		};

        private static string[] IPod5GH264AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPod5GH264SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// The IPodClassic6G block: each array holds the same values as the IPod5G array in the
        /// same role, but as a separate object, so editing one device's table leaves the other
        /// untouched.
        /// </summary>
        private static string[] IPodClassic6GFormats = new string[]
		{
			"MPEG-4",
			"H.264"
		};

        private static string[] IPodClassic6GMpeg4Profiles = new string[]
		{
			"Simple Profile"
		};

        private static string[] IPodClassic6GMpeg4Levels = new string[]
		{
			"Unrestricted"
		};

        private static string[] IPodClassic6GMpeg4RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodClassic6GH264Profiles = new string[]
		{
			"Baseline Profile"
		};

        /// <summary>
        /// The same Level 1.3 and Level 3 pair as IPod5G, so IPodClassic6G takes the "Level 1.3"
        /// branches in the level-keyed getters.
        /// </summary>
        private static string[] IPodClassic6GH264Levels = new string[]
		{
			"Level 1.3",
			"Level 3"
		};

        private static string[] IPodClassic6GH264RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodClassic6GAudioCodecs = new string[]
		{
			"AAC-LC"
		};

        private static string[] IPodClassic6GAudioRateModes = new string[]
		{
			"ABR"
		};

        /// <summary>
        /// Same ten values as IPod5GMpeg4VideoBitrates, up to "2500".
        /// </summary>
        private static string[] IPodClassic6GMpeg4VideoBitrates = new string[]
		{
			"128",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500",
			"2500"
		};

        private static string[] IPodClassic6GMpeg4Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPodClassic6GMpeg4Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        private static string[] IPodClassic6GMpeg4FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodClassic6GMpeg4ScaleModes = new string[]
		{
			"Original"
		};

        private static string[] IPodClassic6GMpeg4Resolutions = new string[]
		{
			"320x240",
			"640x480"
		};

        private static string[] IPodClassic6GMpeg4AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"80",
			"96",
			"112",
			"128",
			"160"
		};

        private static string[] IPodClassic6GMpeg4AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodClassic6GMpeg4SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// Level 1.3 bitrates end at "640", as for IPod5G.
        /// </summary>
        private static string[] IPodClassic6GH264Level13VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640"
		};

        private static string[] IPodClassic6GH264Level13Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"368",
			"480"
		};

        private static string[] IPodClassic6GH264Level13Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"208",
			"240"
		};

        private static string[] IPodClassic6GH264Level13Resolutions = new string[]
		{
			"320x240"
		};

        /// <summary>
        /// Level 3 bitrates run from "192" to "1500".
        /// </summary>
        private static string[] IPodClassic6GH264Level3VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        private static string[] IPodClassic6GH264Level3Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPodClassic6GH264Level3Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        /// <summary>
        /// Only 640x480, matching the 307200 cap for H.264 Level 3.
        /// </summary>
        private static string[] IPodClassic6GH264Level3Resolutions = new string[]
		{
			"640x480"
		};

        private static string[] IPodClassic6GH264FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodClassic6GH264ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// H.264 audio bitrates keep the same five values and "160" ceiling as IPod5G.
        /// </summary>
        private static string[] IPodClassic6GH264AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"128",
			"160"
		};

        private static string[] IPodClassic6GH264AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodClassic6GH264SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// The IPodNano3G block holds the same values as the IPod5G and IPodClassic6G blocks, role
        /// by role.
        /// </summary>
        private static string[] IPodNano3GFormats = new string[]
		{
			"MPEG-4",
			"H.264"
		};

        private static string[] IPodNano3GMpeg4Profiles = new string[]
		{
			"Simple Profile"
		};

        private static string[] IPodNano3GMpeg4Levels = new string[]
		{
			"Unrestricted"
		};

        private static string[] IPodNano3GMpeg4RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodNano3GH264Profiles = new string[]
		{
			"Baseline Profile"
		};

        /// <summary>
        /// Level 1.3 and Level 3 again, so the nano branches in the level-keyed getters test "Level
        /// 1.3" as a literal and Level3 as a constant.
        /// </summary>
        private static string[] IPodNano3GH264Levels = new string[]
		{
			"Level 1.3",
			"Level 3"
		};

        private static string[] IPodNano3GH264RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodNano3GAudioCodecs = new string[]
		{
			"AAC-LC"
		};

        private static string[] IPodNano3GAudioRateModes = new string[]
		{
			"ABR"
		};

        /// <summary>
        /// Ten MPEG-4 bitrates, the same as the other two devices that use Level 1.3.
        /// </summary>
        private static string[] IPodNano3GMpeg4VideoBitrates = new string[]
		{
			"128",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500",
			"2500"
		};

        private static string[] IPodNano3GMpeg4Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPodNano3GMpeg4Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        private static string[] IPodNano3GMpeg4FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodNano3GMpeg4ScaleModes = new string[]
		{
			"Original"
		};

        private static string[] IPodNano3GMpeg4Resolutions = new string[]
		{
			"320x240",
			"640x480"
		};

        private static string[] IPodNano3GMpeg4AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"80",
			"96",
			"112",
			"128",
			"160"
		};

        private static string[] IPodNano3GMpeg4AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodNano3GMpeg4SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        private static string[] IPodNano3GH264Level13VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640"
		};

        /// <summary>
        /// Level 1.3 widths, including "368", which pairs with "208" below for an area of 76544.
        /// </summary>
        private static string[] IPodNano3GH264Level13Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"368",
			"480"
		};

        private static string[] IPodNano3GH264Level13Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"208",
			"240"
		};

        /// <summary>
        /// The single Level 1.3 resolution, 320 × 240 = 76800 pixels.
        /// </summary>
        private static string[] IPodNano3GH264Level13Resolutions = new string[]
		{
			"320x240"
		};

        private static string[] IPodNano3GH264Level3VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        private static string[] IPodNano3GH264Level3Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPodNano3GH264Level3Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"272",
			"360",
			"306",
			"320",
			"480"
		};

        private static string[] IPodNano3GH264Level3Resolutions = new string[]
		{
			"640x480"
		};

        private static string[] IPodNano3GH264FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodNano3GH264ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// Five H.264 audio bitrates with "160" on top.
        /// </summary>
        private static string[] IPodNano3GH264AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"128",
			"160"
		};

        private static string[] IPodNano3GH264AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodNano3GH264SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// The IPodTouch1G block differs from the first three devices: H.264 uses Level 2.1 instead
        /// of Level 1.3, heights include "270", the MPEG-4 resolutions list "480x320" first, and
        /// H.264 Level 3 widths stop at "640".
        /// </summary>
        private static string[] IPodTouch1GFormats = new string[]
		{
			"MPEG-4",
			"H.264"
		};

        private static string[] IPodTouch1GMpeg4Profiles = new string[]
		{
			"Simple Profile"
		};

        private static string[] IPodTouch1GMpeg4Levels = new string[]
		{
			"Unrestricted"
		};

        private static string[] IPodTouch1GMpeg4RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodTouch1GH264Profiles = new string[]
		{
			"Baseline Profile"
		};

        /// <summary>
        /// Level 2.1 takes the place of Level 1.3, so passing "Level 1.3" for this device to a
        /// level-keyed getter returns null.
        /// </summary>
        private static string[] IPodTouch1GH264Levels = new string[]
		{
			"Level 2.1",
			"Level 3"
		};

        private static string[] IPodTouch1GH264RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPodTouch1GAudioCodecs = new string[]
		{
			"AAC-LC"
		};

        private static string[] IPodTouch1GAudioRateModes = new string[]
		{
			"ABR"
		};

        private static string[] IPodTouch1GMpeg4VideoBitrates = new string[]
		{
			"128",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500",
			"2500"
		};

        private static string[] IPodTouch1GMpeg4Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        /// <summary>
        /// Eleven heights, with the numeric ones in ascending order, including "270", which the
        /// first three devices do not list.
        /// </summary>
        private static string[] IPodTouch1GMpeg4Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        private static string[] IPodTouch1GMpeg4FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodTouch1GMpeg4ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// 480 × 320 = 153600, half the 307200 area of 640x480, and both pass the MPEG-4 check.
        /// </summary>
        private static string[] IPodTouch1GMpeg4Resolutions = new string[]
		{
			"480x320",
			"640x480"
		};

        private static string[] IPodTouch1GMpeg4AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"80",
			"96",
			"112",
			"128",
			"160"
		};

        private static string[] IPodTouch1GMpeg4AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodTouch1GMpeg4SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// Level 2.1 bitrates equal the Level 3 list, up to "1500", unlike Level 1.3 lists, which
        /// end at "640".
        /// </summary>
        private static string[] IPodTouch1GH264Level21VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        /// <summary>
        /// Level 2.1 widths stop at "480". IsWithinResolutionLimit applies no cap at Level 2.1, so
        /// 480 × 480, taken from these width and height lists, returns true there.
        /// </summary>
        private static string[] IPodTouch1GH264Level21Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480"
		};

        private static string[] IPodTouch1GH264Level21Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        /// <summary>
        /// The single Level 2.1 resolution; its 153600-pixel area exceeds the Level 1.3 cap, which
        /// is never applied to Level 2.1.
        /// </summary>
        private static string[] IPodTouch1GH264Level21Resolutions = new string[]
		{
			"480x320"
		};

        private static string[] IPodTouch1GH264Level3VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        /// <summary>
        /// Level 3 widths end at "640", one entry short of the Level 3 table of the first three
        /// devices; with height 480 this gives 307200, exactly at the cap.
        /// </summary>
        private static string[] IPodTouch1GH264Level3Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640"
		};

        private static string[] IPodTouch1GH264Level3Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        /// <summary>
        /// Only 640x480, the largest area IsWithinResolutionLimit allows at Level 3.
        /// </summary>
        private static string[] IPodTouch1GH264Level3Resolutions = new string[]
		{
			"640x480"
		};

        private static string[] IPodTouch1GH264FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPodTouch1GH264ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// Five H.264 audio bitrates, the same set as the other devices.
        /// </summary>
        private static string[] IPodTouch1GH264AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"128",
			"160"
		};

        private static string[] IPodTouch1GH264AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPodTouch1GH264SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// The IPhone1G block holds the same values as the IPodTouch1G block, role by role,
        /// including Level 2.1, the "270" height and the "480x320" resolutions.
        /// </summary>
        private static string[] IPhone1GFormats = new string[]
		{
			"MPEG-4",
			"H.264"
		};

        private static string[] IPhone1GMpeg4Profiles = new string[]
		{
			"Simple Profile"
		};

        private static string[] IPhone1GMpeg4Levels = new string[]
		{
			"Unrestricted"
		};

        private static string[] IPhone1GMpeg4RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPhone1GH264Profiles = new string[]
		{
			"Baseline Profile"
		};

        /// <summary>
        /// Level 2.1 and Level 3, the pair that routes IPhone1G to the Level 2.1 branches of the
        /// level-keyed getters.
        /// </summary>
        private static string[] IPhone1GH264Levels = new string[]
		{
			"Level 2.1",
			"Level 3"
		};

        private static string[] IPhone1GH264RateModes = new string[]
		{
			"ABR",
			"Automated 2-Pass"
		};

        private static string[] IPhone1GAudioCodecs = new string[]
		{
			"AAC-LC"
		};

        private static string[] IPhone1GAudioRateModes = new string[]
		{
			"ABR"
		};

        /// <summary>
        /// Ten MPEG-4 bitrates from "128" to "2500", the same as every other device.
        /// </summary>
        private static string[] IPhone1GMpeg4VideoBitrates = new string[]
		{
			"128",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500",
			"2500"
		};

        private static string[] IPhone1GMpeg4Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640",
			"720"
		};

        private static string[] IPhone1GMpeg4Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        private static string[] IPhone1GMpeg4FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPhone1GMpeg4ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// MPEG-4 resolutions 480x320 and 640x480, with areas 153600 and 307200, both within the
        /// MPEG-4 cap.
        /// </summary>
        private static string[] IPhone1GMpeg4Resolutions = new string[]
		{
			"480x320",
			"640x480"
		};

        private static string[] IPhone1GMpeg4AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"80",
			"96",
			"112",
			"128",
			"160"
		};

        private static string[] IPhone1GMpeg4AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        private static string[] IPhone1GMpeg4SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};

        /// <summary>
        /// Level 2.1 bitrates run to "1500", equal to the Level 3 list below.
        /// </summary>
        private static string[] IPhone1GH264Level21VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        /// <summary>
        /// Level 2.1 widths end at "480", and no area rule covers this level in
        /// IsWithinResolutionLimit.
        /// </summary>
        private static string[] IPhone1GH264Level21Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480"
		};

        private static string[] IPhone1GH264Level21Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        private static string[] IPhone1GH264Level21Resolutions = new string[]
		{
			"480x320"
		};

        private static string[] IPhone1GH264Level3VideoBitrates = new string[]
		{
			"192",
			"256",
			"384",
			"512",
			"576",
			"640",
			"768",
			"1024",
			"1500"
		};

        /// <summary>
        /// Level 3 widths end at "640"; 640 × 480 meets the 307200 cap exactly.
        /// </summary>
        private static string[] IPhone1GH264Level3Widths = new string[]
		{
			"Auto",
			"Original",
			"160",
			"320",
			"480",
			"640"
		};

        private static string[] IPhone1GH264Level3Heights = new string[]
		{
			"Auto",
			"Original",
			"120",
			"180",
			"240",
			"270",
			"272",
			"306",
			"320",
			"360",
			"480"
		};

        private static string[] IPhone1GH264Level3Resolutions = new string[]
		{
			"640x480"
		};

        private static string[] IPhone1GH264FrameRates = new string[]
		{
			"Auto",
			"Original",
			"14.985",
			"23.976",
			"25.000",
			"29.97",
			"30.000"
		};

        private static string[] IPhone1GH264ScaleModes = new string[]
		{
			"Original"
		};

        /// <summary>
        /// Five H.264 audio bitrates; "160" is the limit IsWithinAudioBitrateLimit enforces for
        /// IPhone1G.
        /// </summary>
        private static string[] IPhone1GH264AudioBitrates = new string[]
		{
			"32",
			"48",
			"64",
			"128",
			"160"
		};

        private static string[] IPhone1GH264AudioChannels = new string[]
		{
			"Original",
			"Mono",
			"Stereo"
		};

        /// <summary>
        /// The last table: the same four sample-rate entries as every other device, with "Original"
        /// first.
        /// </summary>
        private static string[] IPhone1GH264SampleRates = new string[]
		{
			"Original",
			"24000",
			"44100",
			"48000"
		};
    }
}
