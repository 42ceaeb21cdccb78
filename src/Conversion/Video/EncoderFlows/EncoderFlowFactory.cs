/*
 * Turns a flow-name string into a new encoder flow object bound to an encoding job, and publishes
 * the list of names that can be offered. CreateFlow compares the name against string constants in
 * a run of independent if statements. Every constant is distinct, so at most one branch assigns,
 * and an unmatched or null name leaves the result null. The name array is built from the same
 * constants, so each of its entries matches a branch of CreateFlow.
 */
using Zalnetra.Conversion.Video.EncoderFlows.iPod;
using Zalnetra.Conversion.Video.EncoderFlows.iPhone;
using Zalnetra.Conversion.Video.EncoderFlows.AppleTV;
using Zalnetra.Conversion.Video.EncoderFlows.PSP;
using Zalnetra.Conversion.Video.EncoderFlows.PS3;
using Zalnetra.Conversion.Video.EncoderFlows.DS;
using Zalnetra.Conversion.Video.EncoderFlows.Wii;
using Zalnetra.Conversion.Video.EncoderFlows.Xbox360;

namespace Zalnetra.Conversion.Video.EncoderFlows
{
    class EncoderFlowFactory
    {
        /// <summary>
        /// Each constant is the exact key CreateFlow tests with ==, which compares strings
        /// ordinally and case-sensitively, so a stored profile value must match character for
        /// character, spaces included.
        /// </summary>
        private const string IPOD_ONE_PASS = "iPod 1-Pass - FFmpeg MINB";
        private const string IPOD_TWO_PASS = "iPod 2-Pass - FFmpeg MINB";
        private const string IPHONE_ONE_PASS = "iPhone 1-Pass - FFmpeg MINB";
        private const string IPHONE_TWO_PASS = "iPhone 2-Pass - FFmpeg MINB";
        private const string APPLETV_ONE_PASS = "AppleTV 1-Pass - FFmpeg MINB";
        private const string APPLETV_TWO_PASS = "AppleTV 2-Pass - FFmpeg MINB";

        /// <summary>
        /// The two PSP pairs differ only in their trailing text, and that difference alone routes a
        /// name to a different PSP class.
        /// </summary>
        private const string PSP_ONE_PASS = "PSP 1-Pass - FFmpeg_MH MI";
        private const string PSP_TWO_PASS = "PSP 2-Pass - FFmpeg_MH MI";
        private const string PSPBEANCONTER_ONE_PASS = "PSP 1-Pass - FFmpeg MIMB";
        private const string PSPBEANCONTER_TWO_PASS = "PSP 2-Pass - FFmpeg MIMB";

        private const string PS3_ONE_PASS = "PS3 1-Pass - FFmpeg MI";
        private const string PS3_TWO_PASS = "PS3 2-Pass - FFmpeg MI";
        private const string PS3_REMUX_MATROSKA = "PS3 Matroska - Remux MKV";
        private const string PS3_REMUX_QUICKTIME_HD = "PS3 QuickTime HD - Remux MOV";

        private const string DS_ONE_PASS = "DS 1-Pass - FFmpeg MI";

        private const string WII_ONE_PASS = "Wii 1-Pass - FFmpeg MI";

        private const string XBOX360_ONE_PASS = "Xbox360 1-Pass - FFmpeg MI";
        private const string XBOX360_TWO_PASS = "Xbox360 2-Pass - FFmpeg MI";
        private const string XBOX360_REMUX_MATROSKA = "Xbox360 Matroska - Remux MKV";

        /// <summary>
        /// Returns a fresh flow constructed with job, or null when flowName equals none of the
        /// constants; a null flowName also yields null, since == against these non-null constants
        /// is false. Callers must check for null before using the result.
        /// </summary>
        public static EncoderBase CreateFlow(string flowName, EncodingJob job)
        {
            // Stays null unless one of the branches below matches.
            EncoderBase rett = null;
            if (flowName == IPOD_ONE_PASS)
            {
                rett = new IpodEncoderFlow(job);
            }

            if (flowName == IPOD_TWO_PASS)
            {
                rett = new IPodConversionFlow(job);
            }

            if (flowName == IPHONE_ONE_PASS)
            {
                rett = new IPhoneEncoderFlow(job);
            }

            if (flowName == IPHONE_TWO_PASS)
            {
                rett = new IPhoneEncoderFlow2(job);
            }

            if (flowName == APPLETV_ONE_PASS)
            {
                rett = new AppleTVEncoderFlow(job);
            }

            if (flowName == APPLETV_TWO_PASS)
            {
                rett = new AppleTvEncoderFlow(job);
            }

            // The pairing of pass count to class is fixed here, not by class-name suffix: the
            // one-pass PSP name builds PspEncoderFlow2 and the two-pass name builds
            // PspEncoderFlow.
            if (flowName == PSP_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PSP.PspEncoderFlow2(job);
            }

            if (flowName == PSP_TWO_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PSP.PspEncoderFlow(job);
            }

            if (flowName == PSPBEANCONTER_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PSP.PspEncodingFlow(job);
            }

            if (flowName == PSPBEANCONTER_TWO_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PSP.PspEncoderFlow3(job);
            }

            if (flowName == PS3_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PS3.Ps3EncoderFlow2(job);
            }

            if (flowName == PS3_TWO_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PS3.Ps3EncoderFlow(job);
            }
            // Remux names map to classes of their own rather than to either pass variant.
            if (flowName == PS3_REMUX_MATROSKA)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PS3.PS3EncoderFlow(job);
            }
            if (flowName == PS3_REMUX_QUICKTIME_HD)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.PS3.Ps3EncoderFlow3(job);
            }


            if (flowName == DS_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.DS.DirectShowEncoderFlow(job);
            }

            if (flowName == WII_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.Wii.WiiEncoderFlow(job);
            }


            if (flowName == XBOX360_ONE_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.Xbox360.Xbox360Encoder2(job);
            }
            if (flowName == XBOX360_TWO_PASS)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.Xbox360.Xbox360Encoder(job);
            }

            if (flowName == XBOX360_REMUX_MATROSKA)
            {
                rett = new Zalnetra.Conversion.Video.EncoderFlows.Xbox360.Xbox360EncoderFlow(job);
            }


            // No branch returns early, so every comparison runs even after a match; with distinct
            // constants this only costs the extra checks.
            return rett;
        }
        /// <summary>
        /// Callers of GetFlowNames receive the entries in this order; the entries reuse the
        /// constants, so they cannot drift from the keys CreateFlow tests.
        /// </summary>
        private static string[] flowNames = { IPOD_ONE_PASS, IPOD_TWO_PASS, IPHONE_ONE_PASS, IPHONE_TWO_PASS, APPLETV_ONE_PASS, APPLETV_TWO_PASS, PSP_ONE_PASS, PSP_TWO_PASS, PSPBEANCONTER_ONE_PASS, PSPBEANCONTER_TWO_PASS, PS3_ONE_PASS, PS3_TWO_PASS, PS3_REMUX_MATROSKA, PS3_REMUX_QUICKTIME_HD, DS_ONE_PASS, WII_ONE_PASS, XBOX360_ONE_PASS, XBOX360_TWO_PASS};

        /// <summary>
        /// Hands back the one static array, not a copy, so an element a caller overwrites is what
        /// every later caller sees.
        /// </summary>
        public static string[] GetFlowNames()
        {
            return flowNames;
        }
        

    }
}
