/*
 * Runs a five-step chain of external tools that turns a Matroska input into an MP4 for a chosen
 * PS3 H.264 level, then patches the level inside the output's header. The overrides supply each
 * state's executable and argument string, take every console line from the running tool, and pick
 * the next state: 0 after the last step or on abort, -1 while MediaInfo data is still missing. The
 * console parsers fill shared fields (length, framerate, track numbers, the aborted flag), and
 * later argument builders read them, so state 2 must finish before state 3 builds its mkvextract
 * command. Every intermediate file is named from one base path.
 */
using System;

using System.Text.RegularExpressions;
using System.Globalization;

using System.Windows.Forms;

using System.IO;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
{
    internal class PS3EncoderFlow : EncoderBase
    {
        //WORKFLOW: 1->2->3->4->5
        //1-> MediaInfo to obtain Length and Framerate
        //2-> MKVInfo to obtain Audio and Video Track Numbers
        //3-> MKVExtract to obtain Video Stream and AND Audio Stream
        //4-> FFMpeg to convert Audio Stream to AAC
        //5-> MP4Box to Mux both streams in one MP4 file, then Set AVC Level on the MP4 file

        private const string PS3_PROFILE = "PS3";
        /// <summary>
        /// These strings are compared with the profile's GetVideoLevel text; Unrestricted makes
        /// modifyPS3LevelFile return without touching the output.
        /// </summary>
        private const string PS3_PROFILE_UNRESTRICTED = "Unrestricted";
        private const string PS3_PROFILE_LEVEL_13 = "Level 1.3";
        private const string PS3_PROFILE_LEVEL_30 = "Level 3";
        private const string PS3_PROFILE_LEVEL_31 = "Level 3.1";
        private const string PS3_PROFILE_LEVEL_40 = "Level 4";
        private const string PS3_PROFILE_LEVEL_41 = "Level 4.1";
        private const string PS3_PROFILE_LEVEL_42 = "Level 4.2";
        private const string PS3_PROFILE_LEVEL_AAC = "AAC-LC";

        //Starting Date/Time
        private DateTime m_startDate = DateTime.Now;

        /// <summary>
        /// Final is the muxed MP4 output, and Temporal is the base path without extension from
        /// which every intermediate name (.h264, .ac3, .m4a) and Final itself are built.
        /// </summary>
        private string Final;
        private string Temporal;

        /// <summary>
        /// framerate and videoLength start at -1 meaning not read yet; MediaInfo's closing line
        /// turns a leftover -1 into 0, and later code treats 0 as unknown.
        /// </summary>
        private double framerate;
        private double videoLength;
        private int videoTrack;
        private int audioTrack;
        /// <summary>
        /// Holds the last track number mkvinfo printed, so the Codec ID line that follows it is
        /// credited to that track.
        /// </summary>
        private int actualTrack;
        /// <summary>
        /// gotMediaInfo and restart handle a state change that arrives before MediaInfo output has
        /// been parsed; see getNewState case 1.
        /// </summary>
        private bool gotMediaInfo;
        private bool restart;
        /// <summary>
        /// Set on low disk space or missing tracks; each transition from states 1 to 4 then returns
        /// 0 so no further tool runs.
        /// </summary>
        private bool aborted;
        
        private EncodingJob m_session;
        
        /// <summary>
        /// Example: if ResolveEnginePath returns C:\work and the title is Movie, Temporal is
        /// C:\work\Movie and Final is C:\work\Movie.mp4.
        /// </summary>
        public PS3EncoderFlow(EncodingJob session)
        {
            string extension = ".mp4";
            m_session = session;

            //Standard Values
            m_startDate = DateTime.Now;
            
            //PS3 Specific Stuff
            Temporal = m_session.ResolveEnginePath(PS3_PROFILE, m_session.GetProfile().GetVideoCodec()) + "\\" + m_session.GetQueueItem().GetTitle();
            Final = Temporal + extension;
            
            //Specific Values
            framerate = -1;
            videoLength = -1;
            
            videoTrack = -1;
            audioTrack = -1;
            actualTrack = -1;
            
            gotMediaInfo = false;
            restart = false;
            aborted = false;
        }

        public override string getExecutable(int state)
        {
            return getWorkflowExecutable(state);
        }

        public override string getExecutableArguements(int state)
        {
            return getWorkflowArguments(state);
        }

        public override int ChangeState(int state)
        {
            return getNewState(state);
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            parseStateLine(state, filename, line);
        }

        /// <summary>
        /// Cancelling removes the partial .mp4 along with the intermediates, while FinishedEncoding
        /// below keeps the .mp4 and deletes only .h264, .ac3 and .m4a.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteTempFiles();
        }

        public override void FinishedEncoding()
        {
            DeleteIntermediateFiles();
        }


        /// <summary>
        /// Tool paths are built under the prefix returned by m_session.GetGuiTitle(); state 1 runs
        /// a batch wrapper, and any state outside 1 to 5 gives an empty string.
        /// </summary>
        private string getWorkflowExecutable(int state)
        {
            string file = "";
            switch(state)
            {
                case 1:
                    //Get Length and Framerate from MediaInfo
                    file = m_session.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                case 2:
                    //Get Track Numbers using MKVInfo
                    file = m_session.GetGuiTitle() + "\\Tools\\MKVToolnix\\mkvinfo.exe";
                    break;
                case 3:
                    //Get Tracks Separated using MKVExtract
                    file = m_session.GetGuiTitle() + "\\Tools\\MKVToolnix\\mkvextract.exe";
                    break;
                case 4:
                    //Convert Audio to AAC
                    file = m_session.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 5:
                    //Create MP4 Container with MP4Box
                    file = m_session.GetGuiTitle() + "\\Tools\\MP4Box\\MP4Box.exe";
                    break;
                default:
                    break;
            }
            return file;
        }

        private string getWorkflowArguments(int state)
        {
            string args = "";
            switch(state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    args = getStateArguments(state);
                    break;
            }
            return args;
        }

        /// <summary>
        /// States advance 1 to 5 in order. For example, once mkvinfo has set aborted,
        /// ChangeState(2) returns 0 and extraction never starts. State 5 does not check aborted: it
        /// patches the header and returns 0.
        /// </summary>
        private int getNewState(int state)
        {
            int newState = state;
            switch(newState)
            {
                case 1:
                    // MediaInfo's closing line has not been parsed yet, so -1 is returned and
                    // restart is set; when that line arrives, getMediaInfoVideoData sees restart
                    // and starts step 1 again through RunProcess(1).
                    if (!gotMediaInfo)
                    {
                        restart = true;
                        return -1;
                    }
                    if (aborted)
                        return 0;
                    return 2;
                case 2:
                    if (aborted)
                        return 0;
                    return 3;
                case 3:
                    if (aborted)
                        return 0;
                    return 4;
                case 4:
                    if (aborted)
                        return 0;
                    return 5;
                case 5:
                    //Re-write PS3 Level on H.264 stream (PS3 compatibility)
                    modifyPS3LevelFile();
                    return 0;
                default:
                    return state;
            }
        }



        private string getStateArguments(int state)
        {
            int newState = state;
            switch(newState)
            {
                case 1:
                    return getMediaInfoArguments();
                case 2:
                    return getMkvInfoArguments();
                case 3:
                    return getMkvExtractArguments();
                case 4:
                    return getFfmpegArguments();
                case 5:
                    return getMp4BoxArguments();
                default:
                    return "";
            }
        }
        
        /// <summary>
        /// For the two info tools the executable name overrides the passed state, so their lines
        /// always reach the right parser. After every line the time elapsed since m_startDate is
        /// written to the GUI as hh:mm:ss.
        /// </summary>
        private void parseStateLine(int state, string exec, string line)
        {
                       
            if (exec.EndsWith("mediainfobatch.bat"))
                state = 1;
            
            if (exec.EndsWith("mkvinfo.exe"))
                state = 2;
            
            switch(state)
            {
                case 1:
                    getMediaInfoVideoData(line);
                    break;
                case 2:
                    getMkvInfoStreamsData(line);
                    break;
                case 3:
                    getMkvExtractProgress(line);
                    break;
                case 4:
                    getFfmpegProgress(line);
                    break;
                case 5:
                    getMp4BoxProgress(line);
                    break;
            }
            
            DateTime endDate = DateTime.Now;
            TimeSpan safeTime = endDate.Subtract(m_startDate);
            m_session.WriteGuiOutput(safeTime.Hours.ToString("00") + ":" + safeTime.Minutes.ToString("00") + ":" + safeTime.Seconds.ToString("00"));
        }

        /// <summary>
        /// Each existing file is logged and then deleted; a failed delete is reported as two
        /// warnings and the loop moves on, so one locked file does not stop the rest.
        /// </summary>
        public void DeleteTempFiles()
        {
            string[] al = { Temporal + ".h264", Temporal + ".ac3", Temporal + ".m4a", Temporal + ".mp4" };
            for (int i = 0; i < al.Length; i++)
            {
                if (FileDeleter.FileExists(al[i]))
                try
                {
                    m_session.ShowInfo("DELETE: " + al[i]);
                    FileDeleter.DeleteFile(al[i]);
                }
                catch (Exception E)
                {
                    m_session.ShowWarning("ERROR 0002 - Could not delete the following file: " + al[i]);
                    m_session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + E);
                }
            }


        }

        public void DeleteIntermediateFiles()
        {
            string[] al = { Temporal + ".h264", Temporal + ".ac3", Temporal + ".m4a" };
            for (int i = 0; i < al.Length; i++)
            {
                if (FileDeleter.FileExists(al[i]))
                try
                {
                    m_session.ShowInfo("DELETE: " + al[i]);
                    FileDeleter.DeleteFile(al[i]);
                }
                catch (Exception E)
                {
                    m_session.ShowWarning("ERROR 0002 - Could not delete the following file: " + al[i]);
                    m_session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + E);
                }
            }
        }


        /// <summary>
        /// The batch wrapper receives MediaInfo.exe, the parameters file and the input, each in
        /// quotes. The input path is substituted after quoting, so a path with spaces stays one
        /// argument.
        /// </summary>
        private string getMediaInfoArguments()
        {
            string arguments = "";
            arguments = "\"" + m_session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            arguments += "\"" + m_session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
            arguments = arguments.Replace("<%inputfile%>", m_session.GetQueueItem().GetFile());
            
            return arguments;
        }
        
        private string getMkvInfoArguments()
        {
            string arguments = "\"<%inputfile%>\"";
            arguments = arguments.Replace("<%inputfile%>", m_session.GetQueueItem().GetFile());
            return arguments;
        }

        /// <summary>
        /// Needs the track numbers found in state 2. Example: audioTrack 2 and videoTrack 1 give
        /// tracks "in.mkv" 2:"C:\work\Movie.ac3" 1:"C:\work\Movie.h264".
        /// </summary>
        private string getMkvExtractArguments()
        {
            string arguments = "";
            arguments = "tracks \"<%inputfile%>\" ";
            arguments = arguments + audioTrack.ToString() + ":\"<%audiotrack%>\" " + videoTrack.ToString() + ":\"<%videotrack%>\"";
            arguments = arguments.Replace("<%inputfile%>", m_session.GetQueueItem().GetFile());
            arguments = arguments.Replace("<%audiotrack%>", Temporal + ".ac3");
            arguments = arguments.Replace("<%videotrack%>", Temporal + ".h264");
            return arguments;
        }

        /// <summary>
        /// Converts the extracted .ac3 into Temporal.m4a. An option is added only when the profile
        /// differs from its default (0 channels, rate, position or duration; volume 100; threads 1;
        /// empty extra CLI), and its placeholder is filled in later.
        /// </summary>
        private string getFfmpegArguments()
        {
            string arguments = "";
            arguments = "-y -i \"<%inputfile%>\" ";
            arguments += "-vn ";
            arguments += "-acodec aac ";
            arguments += "-ab <%abitrate%>k ";
            if (m_session.GetProfile().GetAudioChannels() != 0)
                arguments += "-ac <%stereo%> ";
            if (m_session.GetProfile().GetAudioSampleRate() != 0)
                arguments += "-ar <%samplerate%> ";
            if (m_session.GetProfile().GetAudioVolume() != 100)
                arguments += "-vol <%volume%> ";
            if (m_session.GetProfile().GetAudioCli() != "")
                arguments += "<%audiocli%> ";
            if (m_session.GetProfile().GetVideoThreads() != 1)
                arguments += "-threads <%threads%> ";
            if (m_session.GetProfile().GetPosition() != 0)
                arguments += "-ss <%position%> ";
            if (m_session.GetProfile().GetDuration() != 0)
                arguments += "-t <%duration%> ";

            arguments += "-f mp4 ";
            arguments += "\"<%outputfile%>\"";
            arguments = arguments.Replace("<%inputfile%>", Temporal + ".ac3");
            arguments = arguments.Replace("<%threads%>", m_session.GetProfile().GetVideoThreads().ToString());
            arguments = arguments.Replace("<%position%>", m_session.GetProfile().GetPosition().ToString());
            arguments = arguments.Replace("<%duration%>", m_session.GetProfile().GetDuration().ToString());
            arguments = arguments.Replace("<%abitrate%>", m_session.GetProfile().GetAudioBitrate().ToString());
            arguments = arguments.Replace("<%stereo%>", m_session.GetProfile().GetAudioChannels().ToString());
            arguments = arguments.Replace("<%samplerate%>", m_session.GetProfile().GetAudioSampleRate().ToString());
            //Convert the volume from Percentage to FFmpeg values (256 = 100%)
            int temporalVolume = (int)((double)m_session.GetProfile().GetAudioVolume() / 100.0 * 256.0);
            arguments = arguments.Replace("<%volume%>", temporalVolume.ToString());
            arguments = arguments.Replace("<%audiocli%>", m_session.GetProfile().GetAudioCli());
            arguments = arguments.Replace("<%outputfile%>", Temporal + ".m4a");

            return arguments;
        }

        /// <summary>
        /// -fps is added when either framerate is non-zero; the measured value wins over the
        /// profile's. The en-US format keeps a dot as decimal separator whatever the system
        /// culture, so 23.976 is not written as 23,976.
        /// </summary>
        private string getMp4BoxArguments()
        {
            string arguments = "";
            arguments = "-new -add \"<%videofile%>\" -add \"<%audiofile%>\" ";
            if (framerate != 0 || m_session.GetProfile().GetVideoFramerate() != 0)
                arguments += "-fps <%framerate%> ";
            arguments += "\"<%outputfile%>\"";
            arguments = arguments.Replace("<%title%>", m_session.GetQueueItem().GetTitle());
            arguments = arguments.Replace("<%videofile%>", Temporal + ".h264");
            arguments = arguments.Replace("<%audiofile%>", Temporal + ".m4a");

            if (framerate != 0)
            {
                //Use the actual value
                CultureInfo culture = new CultureInfo("en-US");
                NumberFormatInfo nfi = culture.NumberFormat;
                string temporalFramerate = framerate.ToString(nfi);
                arguments = arguments.Replace("<%framerate%>", temporalFramerate);
            }
            else if (m_session.GetProfile().GetVideoFramerate() != 0)
            {
                //Use the profile's framerate
                CultureInfo culture = new CultureInfo("en-US");
                NumberFormatInfo nfi = culture.NumberFormat;
                string temporalFramerate = m_session.GetProfile().GetVideoFramerate().ToString(nfi);
                arguments = arguments.Replace("<%framerate%>", temporalFramerate);
            }
            arguments = arguments.Replace("<%outputfile%>", Final);

            return arguments;
        }

        /// <summary>
        /// Handles one MediaInfo output line at a time. A line that doesn't match leaves the groups
        /// empty, double.Parse throws, and the catch stores 0. Example: PlayTime=01:30:15.500 gives
        /// 1*3600 + 30*60 + 15 = 5415 seconds; the part after the seconds is ignored. A non-zero
        /// profile duration replaces the measured length.
        /// </summary>
        private void getMediaInfoVideoData(string line)
        {
            Match m1;
            
            if (line.StartsWith("PlayTime"))
            {
                m_session.SetGuiTitle("Accessing Video Properties");
                //Get the real video time (from general)
                m1 = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    videoLength = double.Parse(m1.Groups[1].Value) * 60.0 * 60.0 + double.Parse(m1.Groups[2].Value) * 60.0 + double.Parse(m1.Groups[3].Value);
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }
                if (m_session.GetProfile().GetDuration() != 0)
                    videoLength = m_session.GetProfile().GetDuration();
            }
            if (line.StartsWith("FrameRate"))
            {
                //Get the real framerate (from video)
                m1 = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // For example, "FrameRate=23.976" gives 23 + ToFraction("976"), which is
                    // 23.976.
                    framerate = double.Parse(m1.Groups[1].Value) + ToFraction(m1.Groups[2].Value);
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    framerate = 0;
                }
            }
            // This line finishes step 1. Length and framerate are logged as they were read on
            // earlier lines, then leftover -1 values become 0. Free space is read for the drive
            // named by the first three characters of Final, such as C:\, and must be at least four
            // times the input size: a 2 GB input needs 8 GB free, or the job is aborted.
            if (line.StartsWith("MediaInfo Command line"))
            {
                m_session.SetGuiProgress(0);
                m_session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                m_session.SetStatus("MSG - Converter - Version: " + m_session.GetGuiStatus());
                m_session.SetStatus("MSG - Converter - Profile: " + m_session.GetProfile().GetName());
                m_session.SetStatus("MSG - MediaInfo - Length: " + videoLength.ToString() + "s");
                m_session.SetStatus("MSG - MediaInfo - Framerate: " + framerate.ToString() + " fps");
                
                if (videoLength == -1)
                    videoLength = 0;
                if (framerate == -1)
                    framerate = 0;
                
                double inputSize = FileDeleter.GetFileSize(m_session.GetQueueItem().GetFile());
                double requiredSize = inputSize * 4;
                double freeSize = FileDeleter.GetFreeSpace(Final.Substring(0,3));
                
                m_session.SetStatus("MSG - Converter - File Size: " + inputSize.ToString() + " bytes");
                m_session.SetStatus("MSG - Converter - Required Space: " + requiredSize.ToString() + " bytes");
                m_session.SetStatus("MSG - Converter - Free Space: " + freeSize.ToString() + " bytes");                
                
                if (freeSize < requiredSize)
                {
                    m_session.ShowInfo("MSG - Converter - Aborting Remux. Not Enough Free Space");
                    aborted = true;
                }
                
                gotMediaInfo = true;
                if (restart)
                {
                    m_session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    restart = false;
                    m_session.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// A Track number line sets actualTrack, and the next Codec ID line assigns it to
        /// audioTrack for A_AC3 or to videoTrack for V_MPEG4/ISO/AVC. Any other codec leaves both
        /// untouched, and if several tracks match, the last one wins. The first Cluster line checks
        /// the result and aborts when either track is still -1.
        /// </summary>
        private void getMkvInfoStreamsData(string line)
        {
            if (line.StartsWith("+ EBML head"))
            {
                m_session.SetGuiTitle("Accessing MKV Properties");
            }
            if (line.StartsWith("|  + Track number:"))
            {
                Match m1 = Regex.Match(line, @"Track number: (\d+)", RegexOptions.Compiled);
                try
                {
                    actualTrack = int.Parse(m1.Groups[1].Value);
                    m_session.SetStatus("MSG - MkvInfo - Track Number # detected: " + actualTrack.ToString());
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - MkvInfo - Track Number could not be read");
                }
            }
            if (line.StartsWith("|  + Codec ID:"))
            {
                Match m1 = Regex.Match(line, @"Codec ID: (\w+.\w+.\w+)", RegexOptions.Compiled);
                try
                {
                    if (actualTrack != -1)
                    {
                        if (m1.Groups[1].Value == "A_AC3")
                            audioTrack = actualTrack;
                    }
                    if (actualTrack != -1)
                    {
                        if (m1.Groups[1].Value == "V_MPEG4/ISO/AVC")
                            videoTrack = actualTrack;
                    }
                    m_session.SetStatus("MSG - MkvInfo - Codec ID # detected: " + m1.Groups[1].Value);
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - MkvInfo - Codec ID could not be read");
                }
                
            }
            if (line.StartsWith("|+ Cluster"))
            {
                m_session.SetStatus("MSG - MkvInfo - A_AC3 Track: " + audioTrack.ToString());
                m_session.SetStatus("MSG - MkvInfo - V_MPEG4/ISO/AVC Track: " + videoTrack.ToString());
                if (audioTrack == -1 || videoTrack == -1)
                {
                    m_session.ShowInfo("MSG - Converter - Could not detect Audio/Video Track Number");
                    aborted = true;
                }
            }
        }

        /// <summary>
        /// The number after "progress:" becomes the GUI percentage; at 100% the title switches to
        /// audio conversion and progress resets to 0.
        /// </summary>
        private void getMkvExtractProgress(string line)
        {
            if (line.StartsWith("Extracting track 1"))
            {
                m_session.SetGuiTitle("Extracting A/V Streams of " + m_session.GetQueueItem().GetTitle());
            }
            if (line.StartsWith("progress"))
            {
                Match m1;
                int progress = 0;

                m1 = Regex.Match(line, @"progress: (\d+)", RegexOptions.Compiled);
                try
                {
                    progress = int.Parse(m1.Groups[1].Value);
                    m_session.SetGuiProgress(progress);
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - MkvExtract - Progress could not be read");
                    progress = 0;
                }
            }
            if (line.StartsWith("progress: 100%"))
            {
                m_session.SetGuiTitle("Converting Audio of " + m_session.GetQueueItem().GetTitle());
                m_session.SetGuiProgress(0);

            }
        }

        private void getFfmpegProgress(string line)
        {
            // FFmpeg's Duration line is used only when MediaInfo gave no length (0). A failed
            // parse assumes 7200 seconds, and a non-zero profile duration still takes precedence.
            if (videoLength == 0 && line.StartsWith("  Duration"))
            {
                m_session.SetGuiTitle("Converting Audio of " + m_session.GetQueueItem().GetTitle());
                Match m1 = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = double.Parse(m1.Groups[1].Value) * 60.0 * 60.0 + double.Parse(m1.Groups[2].Value) * 60.0 + double.Parse(m1.Groups[3].Value);
                }
                catch (Exception)
                {
                    m_session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    videoLength = 7200;
                }
                if (m_session.GetProfile().GetDuration() != 0)
                    videoLength = m_session.GetProfile().GetDuration();
                m_session.SetStatus("MSG - FFmpeg - Video Length is " + videoLength.ToString() + "s");
            }

            // Each size line updates size, bitrate and time in the GUI, then the percentage:
            // time=1800.5 against a 5415 s length gives 33%. Time is clamped to the length so the
            // value never passes 100.
            if (line.StartsWith("size"))
            {
                Match m1;
                double progressPercent;

                try
                {
                    m1 = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    m_session.SetGuiWarning(m1.Groups[1].Value + "kB");

                    m1 = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    m_session.ShowGuiError(m1.Groups[1].Value + "." + m1.Groups[2].Value);

                    m1 = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    m_session.SetGuiDetail(m1.Groups[1].Value + "." + m1.Groups[2].Value + "s");
                    double progress = double.Parse(m1.Groups[1].Value) + (double.Parse(m1.Groups[2].Value) * 0.1);
                    if (progress > videoLength)
                        progress = videoLength;
                    progressPercent = (int)(((double)progress / videoLength) * 100);

                    m_session.SetGuiProgress((int)progressPercent);
                    string status = "Converting: ";
                    if (m_session.GetQueueItem().GetTitle().Length > 30)
                    {
                        status += m_session.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        status += m_session.GetQueueItem().GetTitle();
                    }
                    status += " - " + progressPercent.ToString() + "%";
                    m_session.ShowGuiNotice(status);

                    DateTime now = DateTime.Now;
                    TimeSpan safeTime = now.Subtract(m_startDate);
                    double remaining = videoLength - progress;
                    // The estimate scales elapsed time by the remaining share: 1800 s of audio
                    // done after 60 s leaves 3615 s, so 3615 / 1800 * 60 is about 120 s. Elapsed
                    // time counts from m_startDate, so earlier steps are included.
                    int seconds = (int)(((remaining / progress) * safeTime.TotalSeconds));

                    TimeSpan adjusted = new TimeSpan(0, 0, seconds);
                    m_session.AppendGuiOutput(adjusted.Hours.ToString("00") + ":" + adjusted.Minutes.ToString("00") + ":" + adjusted.Seconds.ToString("00"));
                }
                catch (Exception E)
                {
                    m_session.SetStatus("ERROR 1000 - " + E.ToString());
                }
            }
        }

        /// <summary>
        /// The first AVC import line clears the GUI fields left from FFmpeg. The title then follows
        /// the import, audio and saving phases, and on Importing or Writing lines the first number
        /// after an opening parenthesis is taken as the percentage.
        /// </summary>
        private void getMp4BoxProgress(string line)
        {
            if (line.StartsWith("AVC-H264 import"))
            {
                m_session.SetGuiMessage("");
                m_session.SetGuiWarning("");
                m_session.ShowGuiError("");
                m_session.SetGuiDetail("");
                m_session.AppendGuiOutput("");

                m_session.SetGuiTitle("Muxing - Reading Video Streams of " + m_session.GetQueueItem().GetTitle());
            }
            if (line.StartsWith("Import results"))
            {
                m_session.SetGuiTitle("Muxing - Reading Audio Streams of " + m_session.GetQueueItem().GetTitle());
            }
            if (line.StartsWith("Saving"))
            {
                m_session.SetGuiTitle("Muxing - Writing A/V Streams of " + m_session.GetQueueItem().GetTitle());
            }
            if (line.StartsWith("Importing") || line.StartsWith("Writing"))
            {
                Match m1;
                int progress = 0;

                m1 = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    progress = int.Parse(m1.Groups[1].Value);
                    m_session.SetGuiProgress(progress);
                }
                catch (Exception)
                {
                    m_session.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    progress = 0;
                }
            }
        }

        /// <summary>
        /// Reads up to the first 750 bytes of Final. At each position it looks for a byte of 0x4D
        /// or 0x64 with 0x33 two bytes later, and replaces that later byte with the profile's
        /// level. It then writes the whole buffer back over the start of the file. A failed read
        /// returns before anything is written; a failed write is only logged.
        /// </summary>
        private void modifyPS3LevelFile()
        {
            if (m_session.GetProfile().GetVideoLevel() == PS3_PROFILE_UNRESTRICTED)
                return;
            //Read the header of the MP4 file
            byte[] bacList = new byte[750];
            string file = Final;

            try
            {
                using (FileStream fsSource = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    fsSource.Read(bacList, 0, bacList.Length);
                    for (int i = 0; i < bacList.Length - 2; i++)
                    {
                        if ((bacList[i] == 0x4D && bacList[i + 2] == 0x33) || (bacList[i] == 0x64 && bacList[i + 2] == 0x33))
                        {
                            // The level text maps to a number with the dot removed and padded to
                            // two digits: Level 1.3 gives 13, Level 3 gives 30 and Level 4.2 gives
                            // 42; any other text leaves the byte as read.
                            if (m_session.GetProfile().GetVideoLevel() == "Level 1.3")
                                bacList[i + 2] = 13;
                            else if (m_session.GetProfile().GetVideoLevel() == "Level 3")
                                bacList[i + 2] = 30;
                            else if (m_session.GetProfile().GetVideoLevel() == "Level 3.1")
                                bacList[i + 2] = 31;
                            else if (m_session.GetProfile().GetVideoLevel() == "Level 4")
                                bacList[i + 2] = 40;
                            else if (m_session.GetProfile().GetVideoLevel() == "Level 4.1")
                                bacList[i + 2] = 41;
                            else if (m_session.GetProfile().GetVideoLevel() == "Level 4.2")
                                bacList[i + 2] = 42;
                        }
                    }
                    
                    
                    fsSource.Close();
                }
            }
            catch (Exception E)
            {
                m_session.SetStatus("MSG - Converter - Exception: " + E.ToString());
                return;
            }

            try
            {
                using (FileStream fsSource = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                {
                    fsSource.Write(bacList, 0, bacList.Length);
                    fsSource.Close();
                }
            }
            catch (Exception E)
            {
                m_session.SetStatus("MSG - Converter - Exception: " + E.ToString());
            }
        }
    }
}
