/*
 * Runs a four-stage chain of external tools that turns one queued video into an MP4-container file
 * (for the MPEG-4 and H.264 codecs) and can then add it to a media library. The host asks
 * ChangeState for the next stage number, then getExecutable and getExecutableArguements for that
 * stage's program and command line, and passes each console line back to ParseConsoleLine. Stage 1
 * parses MediaInfo output into shared source fields (length, size, aspect, frame rate). Stage 2
 * uses those fields to build the FFmpeg command and to show progress. Stage 3 muxes an
 * intermediate file, for H.264 Level 3 only, and stage 4 runs AddToItunes. Failures flagged while
 * parsing are shown to the user only when FinishedEncoding calls CleanUpFiles.
 */
#region Using Directives

using System;
using System.Text;

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using System.Globalization;
using Zalnetra.ShellProcess;

#endregion

namespace Zalnetra.Conversion.Video.EncoderFlows.iPod
{
    #region Encoding Process

    // IpodEncoderFlow holds instructions for encoding input to the iPod
    internal class IpodEncoderFlow : EncoderBase
    {
        #region Variables

        /// <summary>
        /// Product name passed to ResolveEnginePath together with the video codec to choose the
        /// output directory.
        /// </summary>
        private const string              m_PRODUCT_IPOD              = "iPod";   // define a product name

        // define codecs for encoding
        private const string              m_ENCODING_AV_MPEG4         = "MPEG-4";
        /// <summary>
        /// Codec names are matched against GetVideoCodec by exact string equality; any other value
        /// gives no file extension, no -f mp4 option, no -vcodec option and no video bitrate
        /// option.
        /// </summary>
        private const string              m_ENCODING_VIDEO_H264       = "H.264";

        // define decoding modes
        private const string              m_ENCODING_VIDEO_SP         = "Simple Profile";
        /// <summary>
        /// Level strings are matched against GetVideoLevel; "Level 1.3" and "Level 3" add FFmpeg
        /// -level options, and "Level 3" together with H.264 switches on the "-1" intermediate file
        /// and the mux stage.
        /// </summary>
        private const string              m_ENCODING_VIDEO_BP         = "Baseline Profile";
        private const string              m_ENCODING_VIDEO_UR         = "Unrestricted";
        private const string              m_ENCODING_VIDEO_L13        = "Level 1.3";
        private const string              m_ENCODING_VIDEO_L30        = "Level 3";

        // define audio codec encoding
        private const string              m_ENCODING_AUDIO_LC         = "AAC-LC";

        // general vars
        private DateTime                  m_LaunchTime;
        /// <summary>
        /// Final output path: the engine directory, a backslash, the possibly shortened title and
        /// the extension. The .avs script name and the "-1" intermediate name are both derived from
        /// it.
        /// </summary>
        private string                    m_OutputFile                = "";
        /// <summary>
        /// -1 means the length has not been read yet and 0 means it is unknown; FFmpegMNG looks for
        /// a Duration line only while the value is 0.
        /// </summary>
        private double                    m_StreamLength              = -1;
        /// <summary>
        /// Width and height stay -1 until MediaInfo reports them. They are 0 when unknown or when
        /// no resize is wanted, and nonzero values are sent to FFmpeg as -s WxH.
        /// </summary>
        private int                       m_Width                     = -1;
        private int                       m_Height                    = -1;
        /// <summary>
        /// Parsed as the integer part plus ToFraction of the decimals, e.g. "1.778"; AutoResize
        /// compares it exactly with 1.333 and 1.778.
        /// </summary>
        private double                    m_AspectRatio               = -1;
        /// <summary>
        /// Detected frames per second, e.g. 23.976; 0 turns off automatic frame rate handling in
        /// both the FFmpeg command and the AviSynth script.
        /// </summary>
        private double                    m_Framerate                 = -1;
        /// <summary>
        /// Set only once the MediaInfo summary line has been handled; until then CheckState will
        /// not move past stage 1.
        /// </summary>
        private bool                      m_HasBeenInitialized        = false;
        /// <summary>
        /// Records that CheckState was asked to leave stage 1 too early, so the MediaInfo summary
        /// handler calls RunProcess(1) once the values are ready.
        /// </summary>
        private bool                      m_HasOutOfOrderExecution    = false;
        /// <summary>
        /// 0 means no failure, 1 means FFmpeg could not open a file and 2 means an output codec
        /// error. Any nonzero value ends the chain after stage 2 and triggers a prompt at cleanup.
        /// </summary>
        private int                       m_ConversionFailureCode     = 0;
        /// <summary>
        /// Set when the library tool prints a line starting with "Failed"; CleanUpFiles reads it.
        /// </summary>
        private bool                      m_iTunesAddFailurePrompt    = false;
        /// <summary>
        /// The job that supplies the profile, the queue item, the tool base path and every GUI and
        /// status call.
        /// </summary>
        private EncodingJob               m_EncoderFlow;

        #endregion

        #region Constructor

        // ctor with profile
        public IpodEncoderFlow(
            EncodingJob                       session
            )
        {
            // Both supported codecs map to ".mp4"; for any other codec the extension stays empty,
            // so the output path gets none.
            string                              extension   = "";
            if (session.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4)
            {
                extension = ".mp4";
            }
            if (session.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264)
            {
                extension = ".mp4";
            }

            // copy session vars
            m_EncoderFlow                       = session;

            // define vars
            m_LaunchTime                        = DateTime.Now;
            // define file name and destination
            if (m_EncoderFlow.GetQueueItem().GetTitle().Length > 59)
            {
                // Titles longer than 59 characters are cut to their first 59 on the shared queue
                // item itself. Every later GetTitle call (output name, FFmpeg -title, mux tag, GUI
                // text) therefore sees the shortened form; a 70-character title keeps characters 0
                // to 58.
                m_EncoderFlow.GetQueueItem().SetTitle(
                    m_EncoderFlow.GetQueueItem().GetTitle().Substring(0, 59)
                    );
            }
            // Example: engine path C:\Out, title Clip and codec H.264 give C:\Out\Clip.mp4. The
            // stage 2 and stage 3 command lines and both delete methods build on this value.
            m_OutputFile                        = m_EncoderFlow.ResolveEnginePath(
                m_PRODUCT_IPOD,
                m_EncoderFlow.GetProfile().GetVideoCodec()
                ) + "\\" + m_EncoderFlow.GetQueueItem().GetTitle() + extension;
            // Resets the sentinel values so that parsing for this job starts from "not read".
            m_StreamLength                      = -1;
            m_Width                             = -1;
            m_Height                            = -1;
            m_AspectRatio                       = -1;
            m_Framerate                         = -1;
            m_HasBeenInitialized                = false;
            m_HasOutOfOrderExecution            = false;
            m_ConversionFailureCode             = 0;
            m_iTunesAddFailurePrompt            = false;
        }

        #endregion

        #region Parent Overrides

        // get the executable by the state
        public override string getExecutable(
            int                                 state
            )
        {
            // Each of these overrides forwards the state number to a private method of the same
            // role, which holds the stage logic.
            return Executable(state);
        }

        // get the executable's cli by the state
        public override string getExecutableArguements(
            int                                 state
            )
        {
            return ExecutableArguments(state);
        }

        // check for state change
        public override int ChangeState(
            int                                 state
            )
        {
            return CheckState(state);
        }

        // parse the console output
        public override void ParseConsoleLine(
            int                                 state,
            string                              filename,
            string                              line
            )
        {
            // ParseConsole may replace this state with one derived from the running program's file
            // name.
            ParseConsole(state, filename, line);
        }

        // finalize non-optional actions
        public override void CanceledEncoding()
        {
            // On cancel, only the file chosen by DeleteOutputFiles is removed; the AviSynth script
            // and the prompts are handled only by CleanUpFiles.
            DeleteOutputFiles();
        }

        // finalize optional actions
        public override void FinishedEncoding()
        {
            CleanUpFiles();
        }

        #endregion

        #region Executable Decider

        /// <summary>
        /// Maps stages 1 to 4 to a tool path under the directory string that GetGuiTitle returns;
        /// any other state returns an empty string. Stage 1 launches a batch file, and Stage1String
        /// passes the real MediaInfo.exe path to it as the first argument.
        /// </summary>
        private string Executable(
            int                                 state
            )
        {
            string                                  CLIEXEC     = "";
            switch(state)
            {
                case 1:
                    // Retrieve video information with MediaInfo
                    CLIEXEC = m_EncoderFlow.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                case 2:
                    // AV Encoding using FFmpeg
                    CLIEXEC = m_EncoderFlow.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    // Muxing using MP4Box
                    CLIEXEC = m_EncoderFlow.GetGuiTitle() + "\\Tools\\NicMP4Box\\NicMP4Box.exe";
                    break;
                case 4:
                    // Adding Video to iTunes
                    CLIEXEC = m_EncoderFlow.GetGuiTitle() + "\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }
            return CLIEXEC;
        }

        #endregion

        #region Parameter Decider

        /// <summary>
        /// Only states 1 to 4 get a command line from GetCLIString; all others yield "".
        /// </summary>
        private string ExecutableArguments(
            int                                 state
            )
        {
            string                                  CLIPARAM    = "";
            switch(state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    CLIPARAM = GetCLIString(state);
                    break;
            }
            return CLIPARAM;
        }

        #endregion

        #region Check For State Change

        /// <summary>
        /// Decides which stage follows the given one. With an MPEG-4 profile and CanStartEncoding
        /// true the sequence is 1, 2, 4, then 0. H.264 Level 3 runs 1, 2, 3, 4, 0, and a nonzero
        /// failure code after stage 2 gives 0 at once. Unknown states are returned unchanged.
        /// </summary>
        private int CheckState(
            int                                 state
            )
        {
            int                                     CODE        = state;
            switch(CODE)
            {
                case 1:
                    // Stage 1 cannot end until the MediaInfo summary line has set
                    // m_HasBeenInitialized. Until then -1 is returned, and the flag set here tells
                    // MediaInfoBatch to call RunProcess(1) when the summary arrives.
                    if (m_HasBeenInitialized == false)
                    {
                        m_HasOutOfOrderExecution = true;
                        return -1;
                    }
                    else
                    {
                        return 2;
                    }
                case 2:
                    // A failed FFmpeg run stops the chain here, so neither the mux nor the library
                    // add runs on a missing or broken file.
                    if (m_ConversionFailureCode > 0)
                    {
                        return 0;
                    }

                    // Only this codec and level pair wrote FFmpeg output to the "-1" intermediate,
                    // which stage 3 must turn into the final file.
                    if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L30)
                    {
                        return 3;
                    }

                    // CanStartEncoding decides whether the library add stage runs; when it is
                    // false the chain ends after encoding.
                    if (m_EncoderFlow.CanStartEncoding())
                    {
                        return 4;
                    }
                    return 0;	// finished
                case 3:
                    if (m_EncoderFlow.CanStartEncoding())
                    {
                        return 4;
                    }
                    return 0;	// finished
                case 4:
                    return 0;	// finished
                default:
                    return state;
            }
        }

        #endregion

        #region Translate the Integer to a Full CLI String

        /// <summary>
        /// Picks the command builder for each stage; anything outside 1 to 4 returns an empty
        /// command line.
        /// </summary>
        private string GetCLIString(
            int                                 state
            )
        {
            int                                     MODE        = state;
            switch(MODE)
            {
                case 1:     // get video information
                    return Stage1String();
                case 2:     // encode A/V with FFmpeg
                    return Stage2String();
                case 3:     // mux with NicMP4Box
                    return Stage3String();
                case 4:     // add to iTunes
                    return Stage4String();
            }
            return "";
        }

        #endregion

        #region Parsing A11n Library

        /// <summary>
        /// For stages 1, 3 and 4 the state passed in is overridden from the program's file name.
        /// FFmpeg output is recognized only through the state argument: a line goes to FFmpegMNG
        /// when state is 2 and the file name matches none of the three suffixes.
        /// </summary>
        private void ParseConsole(
            int                                 state,
            string                              fileName,
            string                              line
            )
        {
            if (fileName.EndsWith(@"mediainfobatch.bat"))
            {
                state = 1;
            }
            if (fileName.EndsWith(@"NicMP4Box.exe"))
            {
                state = 3;
            }
            if (fileName.EndsWith(@"AddToItunes.exe"))
            {
                state = 4;
            }

            // Each line is handled by exactly one parser. A state outside 1 to 4 parses nothing,
            // but the elapsed time is still written.
            switch(state)
            {
                case 1: // Stage 1) MediaInfo
                    MediaInfoBatch(line);
                    break;
                case 2: // Stage 2) FFmpeg
                    FFmpegMNG(line);
                    break;
                case 3: // Stage 3) NicMP4Box
                    NicMP4BoxMNG(line);
                    break;
                case 4: // Stage 4) AddToItunes
                    AddToItunes(line);
                    break;
            }

            // After every line the time since construction is written as hh:mm:ss; 3725 seconds
            // shows as 01:02:05. The count covers all stages, not just the current one.
            TimeSpan                                ts          = DateTime.Now.Subtract(m_LaunchTime);
            m_EncoderFlow.WriteGuiOutput(
                ts.Hours.ToString("00") + ":" 
                + ts.Minutes.ToString("00") + ":" 
                + ts.Seconds.ToString("00")
                );

        }

        // delete the output file
        public void DeleteOutputFiles()
        {
            // For H.264 Level 3 the file to remove is the "-1" intermediate that FFmpeg writes;
            // for every other profile it is the final output path.
            string                                  inputName       = m_OutputFile;

            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L30)
            {
                inputName = m_OutputFile + "-1";
            }

            // A failed delete is reported as two warnings (the file name, then the exception text)
            // and does not propagate.
            try
            {
                m_EncoderFlow.ShowInfo("DELETE: " + inputName);
                Zalnetra.ShellProcess.FileDeleter.DeleteFile(inputName);
            }
            catch (Exception e)
            {
                m_EncoderFlow.ShowWarning("ERROR 0002 - Could not delete the following file: " + inputName);
                m_EncoderFlow.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
            }
        }

        // optionally delete extra files
        public void CleanUpFiles()
        {
            // The AviSynth script sits beside the output with the last four characters swapped for
            // ".avs", so C:\Out\Clip.mp4 maps to C:\Out\Clip.avs. This relies on the
            // four-character ".mp4" extension.
            if (m_EncoderFlow.GetProfile().IsVideoAviSynthEnabled())
            {
                string       avsName         = m_OutputFile;
                avsName  = avsName.Substring(0, avsName.Length - 4) + ".avs";
                
                try
                {
                    m_EncoderFlow.ShowInfo("DELETE: " + avsName);
                    Zalnetra.ShellProcess.FileDeleter.DeleteFile(avsName);
                }
                catch (Exception e)
                {
                    m_EncoderFlow.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsName);
                    m_EncoderFlow.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
                }
            }

            // Stage 3 has already muxed the "-1" intermediate into the final output, so it is
            // removed here.
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L30)
            {
                try
                {
                    m_EncoderFlow.ShowInfo("DELETE: " + m_OutputFile + "-1");
                    Zalnetra.ShellProcess.FileDeleter.DeleteFile(m_OutputFile + "-1");
                }
                catch (Exception e)
                {
                    m_EncoderFlow.ShowWarning("ERROR 0002 - Could not delete the following file: " + m_OutputFile + "-1");
                    m_EncoderFlow.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
                }
            }

            // Prompts appear only here, after all stages, so a failure found while parsing never
            // interrupts a running tool.
            if (m_ConversionFailureCode > 0 || m_iTunesAddFailurePrompt == true)
            {
                PromptUserOfFailure();
            }
        }

        // Let the user know what failed
        private void PromptUserOfFailure()
        {
            // The checks are independent: a failure code of 1 or 2 and the library-add flag each
            // show their own dialog, so one run can show two dialogs.
            if (m_ConversionFailureCode == 1)
            {
                string                                      failMsg     = "";

                failMsg                                     = "Your converted video could not be created in the specified directory." + "\n";
                failMsg                                     = failMsg + "Please see the Troubleshooting section in the Help menu for more details." + "\n";

                m_EncoderFlow.ShowDetails("Failed to Convert Video", failMsg, "OK", "Exclamation");
            }
            if (m_ConversionFailureCode == 2)
            {
                string                                      failMsg     = "";

                failMsg                                     = "Your video could not be converted due to a bad bitrate, framerate or resolution setting." + "\n";
                failMsg                                     = failMsg + "Please see the Troubleshooting section in the Help menu for more details." + "\n";

                m_EncoderFlow.ShowDetails("Failed to Convert Video", failMsg, "OK", "Exclamation");
            }
            if (m_iTunesAddFailurePrompt == true)
            {
                string                                      failMsg     = "";
                
                failMsg                                     = "Your converted video could not be added to your iTunes Library." + "\n";
                failMsg                                     = failMsg + "Please see the Troubleshooting section in the Help menu for more details." + "\n";

                m_EncoderFlow.ShowDetails("Failed to Add Video to iTunes", failMsg, "OK", "Exclamation");
            }
        }

        #endregion

        #region State String Builders

        // build Stage 1, MediaInfo, string
        private string Stage1String()
        {
            // Builds the batch-file arguments: the quoted MediaInfo.exe path, the quoted
            // parameters file, then the quoted input file, which is filled in last by plain text
            // replacement.
            string                                  cliLine     = "";

            cliLine = "\"" + m_EncoderFlow.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe" + "\" ";
            cliLine = cliLine + "\"" + m_EncoderFlow.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt" + "\" ";
            cliLine = cliLine + "\"" + "<%inputfile%>" + "\"";

            cliLine = cliLine.Replace("<%inputfile%>", m_EncoderFlow.GetQueueItem().GetFile());

            return cliLine;
        }

        // build Stage 2, FFmpeg, string
        private string Stage2String()
        {
            // Works in two passes. The first appends option templates with <%name%> placeholders,
            // chosen by profile flags and detected values; the second replaces every placeholder
            // with its value. Replacing a placeholder that was never added changes nothing, so the
            // second pass runs unconditionally. The result is one FFmpeg argument string that ends
            // with the quoted output file.
            string                                  cliLine     = "";

            // start with the source
            cliLine = "-y -i \"<%inputfile%>\" ";

            // set the container format
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4)
            {
                cliLine = cliLine + "-f mp4 ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264)
            {
                cliLine = cliLine + "-f mp4 ";
            }

            // set mp4 related properties
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4 || m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264)
            {
                // The title is filled in later with its double quotes escaped, and the timestamp
                // is the local time at the moment the command is built.
                cliLine = cliLine + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // With AviSynth input (an .avs queue file or a generated script), MPEG-4 uses FFmpeg's
            // mpeg4 encoder; direct input uses xvid. H.264 uses h264 in both cases.
            if (m_EncoderFlow.GetQueueItem().GetFile().EndsWith(".avs") || m_EncoderFlow.GetProfile().IsVideoAviSynthEnabled())
            {
                if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4)
                {
                    cliLine = cliLine + "-vcodec mpeg4 ";
                }
            }
            else
            {
                if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4)
                {
                    cliLine = cliLine + "-vcodec xvid ";
                }
            }
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264)
            {
                cliLine = cliLine + "-vcodec h264 ";
            }
            
            // misc options for backwards compatibility
            if (m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L13)
            {
                // The level strings map to -level 13 and -level 30; any other level adds no
                // option.
                cliLine = cliLine + "-level 13 ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L30)
            {
                cliLine = cliLine + "-level 30 ";
            }
            
            // apply video options
            if (m_EncoderFlow.GetProfile().HasVideoCrop())
                cliLine = cliLine + "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            if (m_EncoderFlow.GetProfile().HasVideoPad())
                cliLine = cliLine + "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            // -s is added when the profile sets dimensions, or when MediaInfo and AutoResize left
            // a nonzero width and height. The value filled in later prefers the detected pair.
            if (m_EncoderFlow.GetProfile().HasVideoDimensions() || (m_Width != 0 && m_Height != 0))
                cliLine = cliLine + "-s <%resolution%> ";
            // With automatic frame rate on and a detected rate, -r is added only for exactly
            // 23.976 (as 24000/1001) or 29.97 (as 30000/1001). Any other detected rate adds no -r,
            // and the profile rate is then ignored; the profile rate is used only when automatic
            // mode is off or nothing was detected.
            if (m_EncoderFlow.GetProfile().IsVideoAutoFramerateEnabled() && m_Framerate != 0)
            {
                m_EncoderFlow.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (m_Framerate == 23.976)
                    cliLine = cliLine + "-r 24000/1001 ";
                if (m_Framerate == 29.97)
                    cliLine = cliLine + "-r 30000/1001 ";
            }
            else
            {
                if (m_EncoderFlow.GetProfile().GetVideoFramerate() != 0)
                cliLine = cliLine + "-r <%framerate%> ";
            }
            // H.264 gets both -b and -bt at the video bitrate in kbit/s, and MPEG-4 gets -b only.
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264)
            {
                cliLine = cliLine + "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_AV_MPEG4)
            {
                cliLine = cliLine + "-b <%vbitrate%>k ";
            }
            // "Original" keeps the source aspect by leaving out -aspect; any other profile text is
            // passed through as it is.
            if (m_EncoderFlow.GetProfile().GetVideoAspectRatio() != "Original")
                cliLine = cliLine + "-aspect <%aspect%> ";
            // A zero position, duration, buffer size, minimum rate, maximum rate or keyframe
            // interval means unset, and that option is left out.
            if (m_EncoderFlow.GetProfile().GetPosition() != 0)
            {
                cliLine = cliLine + "-ss <%position%> ";
            }
            if (m_EncoderFlow.GetProfile().GetDuration() != 0)
            {
                cliLine = cliLine + "-t <%duration%> ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoBufferSize() != 0)
            {
                cliLine = cliLine + "-bufsize <%bufsize%>k ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                cliLine = cliLine + "-minrate <%minrate%>k ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                cliLine = cliLine + "-maxrate <%maxrate%>k ";
            }
            if (m_EncoderFlow.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                cliLine = cliLine + "-g <%keyint%> ";
            }
            // For H.264, CABAC on gives -coder 1 and CABAC off gives -coder 0; other codecs get no
            // -coder option.
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().IsVideoCabac())
            {
                cliLine = cliLine + "-coder 1 ";
            }
            else if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().IsVideoCabac() == false)
            {
                cliLine = cliLine + "-coder 0 ";
            }

            // Free-form profile text is inserted verbatim, so it must already be valid FFmpeg
            // syntax.
            if (m_EncoderFlow.GetProfile().GetVideoCli() != "")
                cliLine = cliLine + "<%videocli%> ";
            // One thread is treated as the default and is not written.
            if (m_EncoderFlow.GetProfile().GetVideoThreads() != 1)
                cliLine = cliLine + "-threads <%threads%> ";

            // apply audio options
            if (m_EncoderFlow.GetProfile().GetAudioCodec() == m_ENCODING_AUDIO_LC)
            {
                cliLine = cliLine + "-acodec aac ";
            }
            if (m_EncoderFlow.GetProfile().GetAudioChannels() != 0)
                cliLine = cliLine + "-ac <%stereo%> ";
            if (m_EncoderFlow.GetProfile().GetAudioSampleRate() != 0)
                cliLine = cliLine + "-ar <%samplerate%> ";
            // -ab is always present, whatever the audio codec.
            cliLine = cliLine + "-ab <%abitrate%>k ";
            if (m_EncoderFlow.GetProfile().GetAudioVolume() != 100)
                cliLine = cliLine + "-vol <%volume%> ";

            if (m_EncoderFlow.GetProfile().GetAudioCli() != "")
                cliLine = cliLine + "<%audiocli%> ";

            cliLine = cliLine + "\"<%outputfile%>\"";

            // apply the input source
            if (m_EncoderFlow.GetProfile().IsVideoAviSynthEnabled())
            {
                // With AviSynth on, FFmpeg reads the script that GenerateAviSynthScript wrote at
                // the derived .avs path instead of the queued file.
                string                              avsName         = m_OutputFile;
                avsName         = avsName.Substring(0, avsName.Length - 4) + ".avs";
                cliLine     = cliLine.Replace("<%inputfile%>", avsName);
            }
            else
            {
                cliLine     = cliLine.Replace("<%inputfile%>", m_EncoderFlow.GetQueueItem().GetFile());
            }

            // Double quotes inside the title become \" so the quoted -title argument stays one
            // token; Clip "A" becomes Clip \"A\".
            cliLine = cliLine.Replace("<%title%>", m_EncoderFlow.GetQueueItem().GetTitle().Replace("\"", "\\\""));

            // set the video necessities
            cliLine = cliLine.Replace("<%vbitrate%>", m_EncoderFlow.GetProfile().GetVideoBitrate().ToString());
            // A detected or auto-resized size wins over the profile's own; m_Width 640 and
            // m_Height 360 give 640x360.
            if (m_Width != 0 && m_Height != 0)
            {
                cliLine = cliLine.Replace("<%resolution%>", m_Width.ToString() + "x" + m_Height.ToString());
            }
            else
            {
                cliLine = cliLine.Replace("<%resolution%>", m_EncoderFlow.GetProfile().GetVideoWidth().ToString() + "x" + m_EncoderFlow.GetProfile().GetVideoHeight().ToString());
            }
            cliLine = cliLine.Replace("<%aspect%>", m_EncoderFlow.GetProfile().GetVideoAspectRatio());
            // en-US formatting forces a dot as the decimal separator, so 29.97 stays "29.97" even
            // where the current culture writes a comma.
            CultureInfo                             ci          = new CultureInfo("en-US");
            NumberFormatInfo                        nfi         = ci.NumberFormat;
            string                                  framerate   = m_EncoderFlow.GetProfile().GetVideoFramerate().ToString(nfi);
            cliLine = cliLine.Replace("<%framerate%>", framerate);

            // apply crop/pad values
            cliLine = cliLine.Replace("<%croptop%>", m_EncoderFlow.GetProfile().GetVideoCropTop().ToString());
            cliLine = cliLine.Replace("<%cropbottom%>", m_EncoderFlow.GetProfile().GetVideoCropBottom().ToString());
            cliLine = cliLine.Replace("<%cropleft%>", m_EncoderFlow.GetProfile().GetVideoCropLeft().ToString());
            cliLine = cliLine.Replace("<%cropright%>", m_EncoderFlow.GetProfile().GetVideoCropRight().ToString());
            cliLine = cliLine.Replace("<%padtop%>", m_EncoderFlow.GetProfile().GetVideoPadTop().ToString());
            cliLine = cliLine.Replace("<%padbottom%>", m_EncoderFlow.GetProfile().GetVideoPadBottom().ToString());
            cliLine = cliLine.Replace("<%padleft%>", m_EncoderFlow.GetProfile().GetVideoPadLeft().ToString());
            cliLine = cliLine.Replace("<%padright%>", m_EncoderFlow.GetProfile().GetVideoPadRight().ToString());

            // set the encoding process if variable rate
            cliLine = cliLine.Replace("<%bufsize%>", m_EncoderFlow.GetProfile().GetVideoBufferSize().ToString());
            cliLine = cliLine.Replace("<%minrate%>", m_EncoderFlow.GetProfile().GetVideoMinimumBitrate().ToString());
            cliLine = cliLine.Replace("<%maxrate%>", m_EncoderFlow.GetProfile().GetVideoMaximumBitrate().ToString());

            // important keyframe placement
            cliLine = cliLine.Replace("<%keyint%>", m_EncoderFlow.GetProfile().GetVideoKeyframeInterval().ToString());

            // user defined cli for backwards compatibility
            cliLine = cliLine.Replace("<%videocli%>", m_EncoderFlow.GetProfile().GetVideoCli());
            cliLine = cliLine.Replace("<%threads%>", m_EncoderFlow.GetProfile().GetVideoThreads().ToString());

            // trimming
            cliLine = cliLine.Replace("<%position%>", m_EncoderFlow.GetProfile().GetPosition().ToString());
            cliLine = cliLine.Replace("<%duration%>", m_EncoderFlow.GetProfile().GetDuration().ToString());

            // set the audio necessities
            int                                     audioBitrate        = m_EncoderFlow.GetProfile().GetAudioBitrate();
            cliLine = cliLine.Replace("<%abitrate%>", audioBitrate.ToString());
            cliLine     = cliLine.Replace("<%stereo%>", m_EncoderFlow.GetProfile().GetAudioChannels().ToString());
            cliLine     = cliLine.Replace("<%samplerate%>", m_EncoderFlow.GetProfile().GetAudioSampleRate().ToString());
            // The volume percent is scaled to a 256-based value and truncated: 50 gives 128 and 33
            // gives 84 (from 84.48). 100 would give 256, but -vol is left out at 100.
            double                                  vol                 = (m_EncoderFlow.GetProfile().GetAudioVolume() / 100d) * 256d;
            int                                     intVol              = (int) vol;
            cliLine = cliLine.Replace("<%volume%>", intVol.ToString());

            // user defined cli for backwards compatibility
            cliLine = cliLine.Replace("<%audiocli%>", m_EncoderFlow.GetProfile().GetAudioCli());

            // H.264 Level 3 output goes to the "-1" intermediate, which stage 3 reads;
            // CleanUpFiles and DeleteOutputFiles use the same name.
            if (m_EncoderFlow.GetProfile().GetVideoCodec() == m_ENCODING_VIDEO_H264 && m_EncoderFlow.GetProfile().GetVideoLevel() == m_ENCODING_VIDEO_L30)
            {
                cliLine = cliLine.Replace("<%outputfile%>", m_OutputFile + "-1");
            }
            else
            {
                cliLine = cliLine.Replace("<%outputfile%>", m_OutputFile);
            }

            return cliLine;
        }

        // build Stage 3, NicMP4Box, string
        private string Stage3String()
        {
            // Tags the result with the title, reads the "-1" intermediate and writes the final
            // output path. CheckState reaches this stage only for H.264 Level 3.
            string                                  cliLine         = "";

            // build cli
            cliLine = "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" \"<%outputfile%>\"";

            // apply character replaces
            cliLine = cliLine.Replace("<%title%>", m_EncoderFlow.GetQueueItem().GetTitle().Replace("\"", "\\\""));
            cliLine = cliLine.Replace("<%inputfile%>", m_OutputFile + "-1");
            cliLine = cliLine.Replace("<%outputfile%>", m_OutputFile);

            return cliLine;
        }

        // build Stage 4, AddToiTunes, string
        private string Stage4String()
        {
            // The library tool receives the final output path, which for H.264 Level 3 is the
            // muxed file.
            string                                  cliLine         = "";

            // build cli
            cliLine = "-add \"<%inputfile%>\"";

            cliLine = cliLine.Replace("<%inputfile%>", m_OutputFile);

            return cliLine;
        }

        #endregion

        #region Stage 1, MediaInfo, Parsing

        // parse the output of mediainfo
        private void MediaInfoBatch(
            string                              line
            )
        {
            // Reads one key=value line of MediaInfo output. Property lines fill the fields, and
            // the line starting "MediaInfo Command line" is handled as the summary that logs and
            // normalizes them, so the property lines must come before it. A value that fails to
            // parse becomes 0 and a status message is logged.
            Match                                   rm          = null;

            // Search the line for the needed data
            if (line.StartsWith(@"PlayTime"))
            {
                m_EncoderFlow.SetGuiTitle("Accessing Video Properties");

                // The fractional part is ignored: PlayTime=01:02:03.500 gives 3600 + 120 + 3 =
                // 3723 seconds. If the pattern does not match, group 1 is empty, double.Parse
                // throws and the length becomes 0.
                rm = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the video length
                    m_StreamLength = (double.Parse(rm.Groups[1].Value) * 3600) + (double.Parse(rm.Groups[2].Value) * 60) + double.Parse(rm.Groups[3].Value);
                }
                catch (Exception)
                {
                    m_EncoderFlow.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    m_StreamLength = 0;
                }

                // A nonzero value from GetDuration is also passed to FFmpeg as -t, so it
                // replaces the source length for progress.
                if (m_EncoderFlow.GetProfile().GetDuration() != 0)
                {
                    m_StreamLength = m_EncoderFlow.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith(@"Width"))
            {
                rm = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the video width
                    m_Width = int.Parse(rm.Groups[1].Value);        
                }
                catch (Exception)
                {
                    m_EncoderFlow.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    m_Width = 0;
                }
            }
            if (line.StartsWith(@"Height"))
            {
                rm = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the video height
                    m_Height = int.Parse(rm.Groups[1].Value);
                }
                catch (Exception)
                {
                    m_EncoderFlow.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    m_Height = 0;
                }
            }
            if (line.StartsWith(@"AspectRatio"))
            {
                // AspectRatio=1.778 gives 1 + ToFraction("778") = 1.778; the dot in the pattern
                // matches any character.
                rm = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the video aspect ratio
                    m_AspectRatio = double.Parse(rm.Groups[1].Value) + ToFraction(rm.Groups[2].Value);
                }
                catch (Exception)
                {
                    m_EncoderFlow.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    m_AspectRatio = 0;
                }
            }
            if (line.StartsWith(@"FrameRate"))
            {
                // FrameRate=23.976 gives 23 + 0.976; later code compares the result exactly with
                // 23.976 and 29.97.
                rm = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the video framerate
                    m_Framerate = double.Parse(rm.Groups[1].Value) + ToFraction(rm.Groups[2].Value);
                }
                catch (Exception)
                {
                    m_EncoderFlow.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    m_Framerate = 0;
                }
            }
            if (line.StartsWith(@"MediaInfo Command line"))
            {
                // Switches the GUI to the converting title and resets progress to 0, then logs the
                // environment, the profile and the parsed values.
                m_EncoderFlow.SetGuiTitle("Converting " + m_EncoderFlow.GetQueueItem().GetTitle());
                m_EncoderFlow.SetGuiProgress(0);
                m_EncoderFlow.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                m_EncoderFlow.SetStatus("MSG - Converter - Version: " + m_EncoderFlow.GetGuiStatus());

                m_EncoderFlow.SetStatus("MSG - Converter - Profile: " + m_EncoderFlow.GetProfile().GetName());
                m_EncoderFlow.SetStatus("MSG - MediaInfo - Length: " + m_StreamLength.ToString() + "s");
                m_EncoderFlow.SetStatus("MSG - MediaInfo - Width: " + m_Width.ToString() + " pixels");
                m_EncoderFlow.SetStatus("MSG - MediaInfo - Height: " + m_Height.ToString() + " pixels");
                m_EncoderFlow.SetStatus("MSG - MediaInfo - Aspect Ratio: " + m_AspectRatio.ToString());
                m_EncoderFlow.SetStatus("MSG - MediaInfo - Framerate: " + m_Framerate.ToString() + " fps");

                // We know that mediainfo is no exporting the resolution so we will set a flag here
                bool        ResolutionNotFound  = false;
                // A value of -1 here means the line never appeared. A line that appeared but
                // failed to parse has already set 0, so it does not count as not found.
                if (m_Width == -1 || m_Height == -1)
                {
                    ResolutionNotFound      = true;
                }

                // set all of the setting to be run properly inside FFmpeg
                if (m_StreamLength == -1)
                    m_StreamLength = 0;
                // Each remaining -1 becomes 0, the value that later code reads as unknown; a
                // length of 0 makes FFmpegMNG take the length from FFmpeg's Duration line instead.
                if (m_Width == -1)
                    m_Width = 0;
                if (m_Height == -1)
                    m_Height = 0;
                if (m_AspectRatio == -1)
                    m_AspectRatio = 0;
                if (m_Framerate == -1)
                    m_Framerate = 0;

                // generate an avisynth script
                if (m_EncoderFlow.GetProfile().IsVideoAviSynthEnabled())
                {
                    // The script reads m_Framerate and is written before AutoResize runs;
                    // AutoResize does not touch the frame rate.
                    GenerateAviSynthScript();
                }

                // Without automatic resize the detected size is dropped, so -s then comes only
                // from the profile's own dimensions.
                if (m_EncoderFlow.GetProfile().IsVideoAutoResizeEnabled())
                {
                     AutoResize(m_AspectRatio);
                }
                else
                {
                    m_Width = 0;
                    m_Height = 0;
                }

                // AutoResize returns early when width or height is 0, so an undetected source
                // falls back to the profile maximum; "640x480" splits into 640 and 480. A string
                // without an "x" or with non-numeric parts leaves 0x0.
                if (ResolutionNotFound && m_EncoderFlow.GetProfile().IsVideoAutoResizeEnabled())
                {
                    m_EncoderFlow.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");

                    string                                  maxResolution   = m_EncoderFlow.GetProfile().GetVideoAutoResizeMaxRes();
                    string[]                                resArray        = maxResolution.Split('x');

                    try
                    {
                        m_Width     = int.Parse(resArray[0]);
                        m_Height    = int.Parse(resArray[1]);

                        m_EncoderFlow.SetStatus("MSG - Converter - Width: " + m_Width.ToString() + " pixels");
                        m_EncoderFlow.SetStatus("MSG - Converter - Height: " + m_Height.ToString() + " pixels");

                    }
                    catch (Exception)
                    {
                        m_EncoderFlow.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");

                        m_Width = 0;
                        m_Height = 0;
                    }
                }

                // From this point CheckState lets stage 1 advance to stage 2.
                m_HasBeenInitialized        = true;

                // If the host asked to leave stage 1 before the summary arrived, RunProcess(1) is
                // called now, and the flag is cleared so this happens once for each early request.
                if (m_HasOutOfOrderExecution)
                {
                    m_EncoderFlow.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    m_HasOutOfOrderExecution = false;
                    m_EncoderFlow.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fractional value: "976" gives 976 /
        /// 10^3 = 0.976 and "5" gives 0.5. Leading zeros count, so "05" gives 0.05.
        /// </summary>
        private double ToFraction(
            string                              digits
            )
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// Writes a one- or two-line AviSynth script beside the output file, replacing any existing
        /// one. Example: DirectShowSource("C:\In\a.mkv", fps=23.976, convertfps=true), followed by
        /// ChangeFPS(24000/1001).
        /// </summary>
        private void GenerateAviSynthScript()
        {
            string                                  avsName     = m_OutputFile;
            avsName =  avsName.Substring(0, avsName.Length - 4) + ".avs";

            string                                  line1       = "DirectShowSource(\"" + m_EncoderFlow.GetQueueItem().GetFile() + "\"";
            // With IsVideoAviSynthAutoFps set, the detected frame rate is passed to DirectShowSource;
            // otherwise the profile's rate from GetVideoAviSynthManualFps is used when it is nonzero.
            if (m_EncoderFlow.GetProfile().IsVideoAviSynthAutoFps() && m_Framerate != 0)
            {
                // Invariant culture keeps a dot as the decimal separator inside the script.
                line1   = line1 + ", fps=" + m_Framerate.ToString(CultureInfo.InvariantCulture);
            }
            if (m_EncoderFlow.GetProfile().IsVideoAviSynthAutoFps() == false && m_EncoderFlow.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                line1   = line1 + ", fps=" + m_EncoderFlow.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }
            if (m_EncoderFlow.GetProfile().IsVideoAviSynthConvertFps())
            {
                line1   = line1 + ", convertfps=true";
            }
            line1       = line1 + ")";

            string                                  line2       = "";
            // Uses the same exact-rate rule as the FFmpeg builder: only 23.976 and 29.97 add a
            // ChangeFPS line.
            if (m_EncoderFlow.GetProfile().IsVideoAutoFramerateEnabled() && m_Framerate != 0)
            {
                m_EncoderFlow.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (m_Framerate == 23.976)
                {
                    line2   = "ChangeFPS(24000/1001)";
                }
                if (m_Framerate == 29.97)
                {
                    line2   = "ChangeFPS(30000/1001)";
                }
            }

            // Both lines are logged before the file is written.
            m_EncoderFlow.ShowInfo("WRITE: " + avsName);
            m_EncoderFlow.SetStatus("Line 1: " + line1);
            if (line2 != "")
            {
                m_EncoderFlow.SetStatus("Line 2: " + line2);
            }

            // StreamWriter creates the file or truncates an existing one, and Close flushes it. An
            // exception here is not caught and leaves this method.
            TextWriter                              tw          = new StreamWriter(avsName);

            tw.WriteLine(line1);
            if (line2 != "")
            {
                tw.WriteLine(line2);
            }

            tw.Close();
        }

        /// <summary>
        /// Fits the detected size into the profile maximum, "640x480" or "320x240", keeping
        /// dimensions even. A result of 0x0 means no -s option. Any other maximum string leaves the
        /// detected size unchanged, and that size is passed to FFmpeg as it is. aspectRatio is
        /// compared exactly with 1.333 and 1.778.
        /// </summary>
        private void AutoResize(
            double                        aspectRatio
            )
        {
            // skip this if the source resolution was not found
            if (m_Width == 0 || m_Height == 0)
                return;

            if (m_EncoderFlow.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                // skip resizing if both width and height are already smaller
                if (m_Width <= 640 && m_Height <= 480)
                {
                    m_Width     = 0;
                    m_Height    = 0;
                    return;
                }

                // handle ntsc resolutions
                if (aspectRatio == 1.333) // 640x480
                {
                    m_Width     = 640;
                    m_Height    = 480;
                }
                else if (aspectRatio == 1.778) // 640x360
                {
                    m_Width     = 640;
                    m_Height    = 360;
                }
                // handle other resolutions
                else
                {
                    // Scales to 640 wide with integer division, then trims an odd height. 1280x544
                    // gives 544*640/1280 = 272, so 640x272. A portrait 720x1280 gives 819200/720 =
                    // 1137, trimmed to 1136; that exceeds 480, so width becomes 640*480/1136 = 270
                    // and height 480.
                    m_Height    = ((m_Height * 640) / m_Width);
                    m_Width     = 640;

                    if (m_Height % 2 != 0) // to avoid odd numbers
                        m_Height--;

                    if (m_Height > 480) // resize if bound exceeds the max height (extreme wide aspect ratio source)
                    {
                        m_Width     = ((m_Width * 480) / m_Height);
                        m_Height    = 480;

                        if (m_Width % 2 != 0) // to avoid odd numbers
                            m_Width--;
                    }
                }

                // redefine resolution if making a 16:9
                if (m_Height % 16 != 0)
                    if (m_EncoderFlow.GetProfile().IsVideoAutoResizeMod16() && aspectRatio == 1.778)
                    {
                        // Reached only for 16:9 sources with Mod16 on, when the height is not a
                        // multiple of 16: 640x360 (360 mod 16 = 8) becomes 624x352.
                        m_Width     = 624;
                        m_Height    = 352;
                    }
            }
            if (m_EncoderFlow.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                // skip resizing if both width and height are already smaller
                if (m_Width <= 320 && m_Height <= 240)
                {
                    m_Width     = 0;
                    m_Height    = 0;
                    return;
                }

                // handle ntsc resolutions
                if (aspectRatio == 1.333) // 320x240
                {
                    m_Width     = 320;
                    m_Height    = 240;
                }
                else if (aspectRatio == 1.778) // 320x180
                {
                    m_Width     = 320;
                    m_Height    = 180;
                }
                // handle other resolutions
                else
                {
                    // Same arithmetic at 320 wide: 1280x544 gives 544*320/1280 = 136, so 320x136.
                    m_Height    = ((m_Height * 320) / m_Width);
                    m_Width     = 320;

                    if (m_Height % 2 != 0) // to avoid odd numbers
                        m_Height--;

                    if (m_Height > 240) // resize if bound exceeds the max height (extreme wide aspect ratio source)
                    {
                        m_Width     = ((m_Width * 240) / m_Height);
                        m_Height    = 240;

                        if (m_Width % 2 != 0) // to avoid odd numbers
                            m_Width--;
                    }
                }

                // redefine resolution if making a 16:9
                if (m_Height % 16 != 0)
                    if (m_EncoderFlow.GetProfile().IsVideoAutoResizeMod16() && aspectRatio == 1.778 && m_EncoderFlow.GetProfile().IsVideoAutoResizeTotalPixels())
                    {
                        // At this size the 16:9 override also needs IsVideoAutoResizeTotalPixels;
                        // 320x180 (180 mod 16 = 4) becomes 368x208.
                        m_Width     = 368;
                        m_Height    = 208;
                    }
            }

            // Logged for every source that was not skipped, including a size left unchanged by an
            // unmatched maximum string.
            m_EncoderFlow.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            m_EncoderFlow.SetStatus("MSG - Converter - New Width:" + m_Width + " | New Height: " + m_Height);
        }

        #endregion

        #region Stage 2, FFmpeg, Parsing

        /// <summary>
        /// Handles FFmpeg console lines. A Duration line supplies the length when MediaInfo gave
        /// none, progress lines drive the GUI and the time estimate, and two error prefixes set the
        /// failure code that CheckState reads.
        /// </summary>
        private void FFmpegMNG(
            string                              sSerialize
            )
        {
            if (m_StreamLength == 0)
            {
                if (sSerialize.StartsWith("  Duration"))
                {
                    m_EncoderFlow.SetGuiTitle("Converting " + m_EncoderFlow.GetQueueItem().GetTitle());

                    // "  Duration: 00:01:30.50" gives 90 seconds; an unreadable value falls back
                    // to 7200 seconds.
                    Match                               rm              = Regex.Match(@sSerialize, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                    try
                    {
                        m_StreamLength = (double.Parse(rm.Groups[1].Value) * 3600) + (double.Parse(rm.Groups[2].Value) * 60) + double.Parse(rm.Groups[3].Value);
                    }
                    catch (Exception)
                    {
                        m_EncoderFlow.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                        m_StreamLength = 7200;
                    }

                    // A nonzero value from GetDuration is also passed to FFmpeg as -t, so
                    // progress is measured against that length rather than the whole source.
                    if (m_EncoderFlow.GetProfile().GetDuration() != 0)
                    {
                        m_StreamLength = m_EncoderFlow.GetProfile().GetDuration();
                    }

                    m_EncoderFlow.SetStatus("MSG - FFmpeg - Video Length is " + m_StreamLength + "s");
                }
            }

            if (sSerialize.StartsWith("frame"))
            {
                // Any exception while reading a progress line is caught and logged as ERROR 1000,
                // so one malformed line does not stop later parsing.
                try
                {
                    // get the frame that was encoded
                    m_EncoderFlow.SetGuiLabel("1");

                    // start by displaying information
                    Match                                   rm;
                    // The frame number, size in kB, bitrate and time are each passed to a separate
                    // GUI setter.
                    rm = Regex.Match(@sSerialize, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    m_EncoderFlow.SetGuiMessage(rm.Groups[1].Value);
                    rm = Regex.Match(@sSerialize, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    m_EncoderFlow.SetGuiWarning(rm.Groups[1].Value + "kB");
                    rm = Regex.Match(@sSerialize, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    m_EncoderFlow.ShowGuiError(rm.Groups[1].Value + "." + rm.Groups[2].Value);
                    // time=12.3 gives groups "12" and "3"; only one decimal digit is read.
                    rm = Regex.Match(@sSerialize, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    m_EncoderFlow.SetGuiDetail(rm.Groups[1].Value + "." + rm.Groups[2].Value + "s");

                    // then send it to the output for progress
                    double                                  M           = double.Parse(rm.Groups[1].Value) + (double.Parse(rm.Groups[2].Value) * .1);
                    // M is the number of seconds encoded, capped at the stream length so progress
                    // never goes above 100. M of 12.3 out of 90 gives CP = (int)13.66 = 13.
                    if (M > m_StreamLength)
                    {
                        M = m_StreamLength;
                    }
                    int                                     CP          = (int) ((M / m_StreamLength) * 100);
                    m_EncoderFlow.SetGuiProgress(CP);
                    string                                  status      = "Converting: ";
                    // The title in the notice is cut at 30 characters.
                    if (m_EncoderFlow.GetQueueItem().GetTitle().Length > 30)
                    {
                        status     = status + m_EncoderFlow.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        status     = status + m_EncoderFlow.GetQueueItem().GetTitle();
                    }
                    status          = status + " - " + CP.ToString() + "%";
                    m_EncoderFlow.ShowGuiNotice(status);

                    // and calculate the remaining time
                    TimeSpan                                ts;
                    ts = DateTime.Now.Subtract(m_LaunchTime);

                    // The remaining time scales the elapsed time by remaining media over done
                    // media: 77.7 / 12.3 * 20 s elapsed gives 126 s, shown as 00:02:06. Elapsed
                    // time counts from construction, so it includes stage 1.
                    double                                  remaining_media     = ((m_StreamLength - M));
                    int                                     wat                 = (int) ((remaining_media / M) * ts.TotalSeconds);
                    TimeSpan                                aaa;
                    aaa = new TimeSpan(0, 0, wat);
                    m_EncoderFlow.AppendGuiOutput(
                        aaa.Hours.ToString("00") + ":" 
                        + aaa.Minutes.ToString("00") + ":" 
                        + aaa.Seconds.ToString("00")
                        );
                }
                catch (Exception e)
                {
                    m_EncoderFlow.SetStatus("ERROR 1000 - " + e.ToString());
                }
            }

            if (sSerialize.StartsWith("Could not open"))
            {
                // Either error prefix sets the failure code. The run itself continues, and
                // CheckState ends the chain once stage 2 finishes.
                m_ConversionFailureCode = 1;
                m_EncoderFlow.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 1)");
            }

            if (sSerialize.StartsWith("Error while opening codec for output stream"))
            {
                m_ConversionFailureCode = 2;
                m_EncoderFlow.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 2)");
            }

        }

        #endregion

        #region Stage 3, NicMP4Box, Parser

        /// <summary>
        /// Follows the muxer's progress lines; the GUI title changes at the first step of the
        /// import phase and of the write phase.
        /// </summary>
        private void NicMP4BoxMNG(
            string                              Serializer
            )
        {
            // "(01/100)" marks the first step; a line starting with "Importing" or "ISO" at that
            // step sets the matching title.
            if (Serializer.EndsWith("(01/100)"))
            {
                if (Serializer.StartsWith("Importing"))
                {
                    m_EncoderFlow.SetGuiTitle("Muxing - Reading A/V Streams of " + m_EncoderFlow.GetQueueItem().GetTitle());
                }

                if (Serializer.StartsWith("ISO"))
                {
                    m_EncoderFlow.SetGuiTitle("Muxing - Writing A/V Streams of " + m_EncoderFlow.GetQueueItem().GetTitle());
                }
            }

            int                                     ProgThingy          = 0;
            // Any line starting with "I" (both phases) is searched for "(" followed by digits, so
            // "(45/100)" gives progress 45. A line without that pattern logs ERROR 3001.
            if (Serializer.StartsWith("I"))
            {
                Match                               rm              = Regex.Match(Serializer, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    // reads the muxing progress
                    ProgThingy = int.Parse(rm.Groups[1].Value);
                    m_EncoderFlow.SetGuiProgress(ProgThingy);
                }
                catch (Exception)
                {
                    m_EncoderFlow.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    ProgThingy = 0;
                }
            }
        }

        #endregion

        #region Stage 4, AddToiTunes, Parse

        private void AddToItunes(
            string                              line
            )
        {
            // Only two prefixes matter; every other line is ignored.
            if (line.StartsWith("iTunes Library Tool"))
            {
                m_EncoderFlow.SetGuiTitle("Adding Converted Video to iTunes Library");
            }

            if (line.StartsWith("Failed"))
            {
                // A "Failed" line only sets the flag; the dialog appears later, in CleanUpFiles.
                m_iTunesAddFailurePrompt = true;
            }

        }

        #endregion
    }

    #endregion
}
