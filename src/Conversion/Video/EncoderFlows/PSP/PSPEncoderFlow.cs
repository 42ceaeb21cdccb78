/*
 * Builds command lines for a four-state encoding run (1: a MediaInfo probe through a batch file, 2
 * and 3: two FFmpeg passes, 4: an FFmpeg thumbnail) and reads each tool's console output back to
 * fill shared fields and drive GUI progress on the EncodingJob. The MediaInfo parser stores the
 * source length, width, height, aspect ratio and framerate in fields that start at -1. When the
 * line starting with "MediaInfo Command line" arrives, it clears those sentinels, optionally
 * writes an AviSynth script and resizes, and sets _canConvert. ChangeState will not leave state 1
 * until _canConvert is set. If it was asked too early, the parser restarts the run itself through
 * RunProcess(1). SetFFmpegCmd then turns the profile and the detected values into
 * placeholder-based arguments for each pass.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.PSP
{
    /// <summary>
    /// One instance holds the detected properties of a single queue item, so the MediaInfo parser
    /// must run on it before its FFmpeg arguments are built.
    /// </summary>
    internal class PspEncoderFlow : EncoderBase
    {
        ///<summary>PSP Constant.</summary>
        private const string PSP = "PSP";

        ///<summary>MPEG-4 Constant.</summary>
        private const string MPEG4 = "MPEG-4";

        ///<summary>MPEG-4 AVC Constant.</summary>
        private const string MPEG4_AVC = "MPEG-4 AVC";

        ///<summary>Simple Profile Constant.</summary>
        private const string SIMPLE_PROFILE = "Simple Profile";

        ///<summary>Baseline Constant.</summary>
        private const string BASELINE = "Baseline Profile";

        ///<summary>Unrestricted Constant.</summary>
        private const string UNRESTRICTED = "Unrestricted";

        ///<summary>Level 1.3 Constant.</summary>
        private const string LEVEL13 = "Level 1.3";

        ///<summary>AAC-LC Constant.</summary>
        private const string AAC = "AAC-LC";

        ///<summary>Stores the time the first encoder began encoding.</summary>
        private DateTime _timeBegin;

        ///<summary>Stores the full path to the output PSP/MP4 object file.</summary>
        private string _fullPath;

        ///<summary>Stores the length of the video file.</summary>
        private double _videoLength;

        ///<summary>Stores the video width of the video file.</summary>
        private int _videoWidth;

        ///<summary>Stores the video height of the video file.</summary>
        private int _videoHeight;

        ///<summary>Stores the original aspect ratio of the video file.</summary>
        private double _originalAspectRatio;

        ///<summary>Stores the original framerate of the video file.</summary>
        private double _originalFramerate;

        ///<summary>Stores true if the video file can be converted.</summary>
        private bool _canConvert;

        ///<summary>This is used so that the encoder can run after we have determined the MediaInfo.</summary>
        private bool _outOfOrderExecution;

        ///<summary>The encoding job this flow belongs to.</summary>
        private EncodingJob _session;

        /// <summary>
        /// Create the EncoderFlow and fill it with our instructions.
        /// </summary>
        /// <param name="session">The encoding job.</param>
        public PspEncoderFlow(EncodingJob session)
        {
            // The extension stays empty for any codec other than the two MPEG-4 variants, so
            // _fullPath then ends with the bare title.
            string extension = "";

            if (session.GetProfile().GetVideoCodec() == MPEG4)
            {
                extension = ".mp4";
            }
            if (session.GetProfile().GetVideoCodec() == MPEG4_AVC)
            {
                extension = ".mp4";
            }

            _session = session;
            // The clock starts at construction, so the elapsed time and the remaining-time
            // estimate both include the MediaInfo run and any earlier pass.
            _timeBegin = DateTime.Now;

            // With a resolved engine path of "D:\Out", the title "Clip" and the MPEG-4 codec, this
            // gives "D:\Out\Clip.mp4".
            _fullPath = _session.ResolveEnginePath(PSP, _session.GetProfile().GetVideoCodec()) + @"\" + _session.GetQueueItem().GetTitle() + extension;

            // When the session reports an engine error, the title is replaced by "M4V" or "MAQ"
            // (chosen by codec) followed by GetEngineLog() and the same extension.
            if (_session.HasEngineError())
            {
                _fullPath = _session.ResolveEnginePath(PSP, _session.GetProfile().GetVideoCodec()) + @"\";
                if (session.GetProfile().GetVideoCodec() == MPEG4)
                {
                    _fullPath += "M4V";
                }
                if (session.GetProfile().GetVideoCodec() == MPEG4_AVC)
                {
                    _fullPath += "MAQ";
                }
                _fullPath = _fullPath + _session.GetEngineLog() + extension;
            }

            // A value of -1 means "not yet read from MediaInfo". ParseMediaInfo later turns any
            // leftover -1 into 0 and uses a -1 width or height to detect an unreadable resolution.
            _videoLength = -1;
            _videoWidth = -1;
            _videoHeight = -1;
            _originalAspectRatio = -1;
            _originalFramerate = -1;
            _canConvert = false;
            _outOfOrderExecution = false;
        }

        /// <summary>
        /// Gets the executable.
        /// </summary>
        /// <returns>A string with the path to the executable.</returns>
        public override string getExecutable(int state)
        {
            // States 1 to 4 map to tool paths. Any other state yields an empty string.
            return GetStateExecutable(state);
        }

        /// <summary>
        /// Gets the executable arguements.
        /// </summary>
        /// <returns>A string with the executable arguements.</returns>
        public override string getExecutableArguements(int state)
        {
            // The arguments are built when they are requested. The FFmpeg passes therefore see
            // whatever the MediaInfo parser stored up to that moment.
            return GetStateExecutableArguements(state);
        }

        /// <summary>
        /// Changes the current state of the EncoderFlow.
        /// </summary>
        /// <returns>A new state to change the EncoderFlow to.</returns>
        public override int ChangeState(int state)
        {
            // The returned value is the next state: -1 to wait, or 0 after the thumbnail step.
            return SetStateChange(state);
        }

        /// <summary>
        /// Parses the console output for each executable in an per state basis.
        /// </summary>
        /// <param name="state">The current state of the executable.</param>
        /// <param name="line">The line of output from the executable.</param>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            // The filename is passed through so MediaInfo output can be recognised regardless of
            // the state value.
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// Used to delete files created by the encoding flow if the encoding process is cancelled.
        /// </summary>
        public override void CanceledEncoding()
        {
            // Only the main output file at _fullPath is removed. A .avs script or thumbnail
            // written earlier stays in place.
            DeleteOutputFile();
        }

        /// <summary>
        /// Used to delete the temporary files created by the encoding flow upon completion.
        /// </summary>
        public override void FinishedEncoding()
        {
            // Nothing is deleted unless the profile has AviSynth enabled, because only then does
            // CreateScript write the .avs file.
            DeleteIntermediateAvs();
        }

        #region Since 2.22 Internal Methods

        /// <summary>
        /// Returns the path to the executable given the number it belongs to.
        /// </summary>
        /// <param name="executableNumber">The number of the executable.</param>
        private string GetStateExecutable(int executableNumber)
        {
            // An unknown state number returns an empty path.
            string exe = "";

            switch (executableNumber)
            {
                case 1: // MediaInfo
                    // The value of _session.GetGuiTitle() serves as the base folder for every
                    // tool. ParseLine recognises MediaInfo output by this batch file name.
                    exe = _session.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2: //FFmpeg Pass 1
                    // Both passes and the thumbnail step use the same FFmpeg executable and differ
                    // only in their arguments.
                    exe = _session.GetGuiTitle() + @"\Tools\FFmpeg_MH\ffmpeg.exe";
                    break;
                case 3: //FFmpeg Pass 2
                    exe = _session.GetGuiTitle() + @"\Tools\FFmpeg_MH\ffmpeg.exe";
                    break;
                case 4: //FFmpeg Thumbnail
                    exe = _session.GetGuiTitle() + @"\Tools\FFmpeg_MH\ffmpeg.exe";
                    break;
            }
            return exe;
        }

        /// <summary>
        /// Returns the executable arguements given the number it belongs to.
        /// </summary>
        /// <param name="executableNumber">The number of the executable.</param>
        private string GetStateExecutableArguements(int executableNumber)
        {
            // An empty string is returned for any state outside 1 to 4.
            string args = "";

            switch (executableNumber)
            {
                case 1: // MediaInfo
                case 2: //Pass 1
                case 3: //Pass 2
                case 4: //FFmpeg Thumbnail
                    args = SetExecutableArgs(executableNumber);
                    break;

            }

            return args;
        }

        /// <summary>
        /// Changes the state if auto execution is needed.
        /// </summary>
        /// <param name="state">The current state.</param>
        /// <returns>The next state for the system to prepare for.</returns>
        private int SetStateChange(int state)
        {
            // Transitions: 1 goes to 2 once MediaInfo data is ready, otherwise to -1. 2 goes to 3,
            // 3 goes to 4, 4 goes to 0, and any other value is returned unchanged.
            int newState = state;
            switch (newState)
            {
                case 1: // Mediainfo
                    if (!_canConvert)
                    {
                        // The flag tells ParseMediaInfo that the caller was refused. Once the data
                        // is ready, the parser calls RunProcess(1) itself so the run continues.
                        _outOfOrderExecution = true;
                        return -1; //Forces the current session to wait
                    }
                    return 2;
                case 2:
                    // This is set while leaving state 2, so the GUI already shows pass 2 before
                    // the second FFmpeg run starts.
                    _session.SetGuiTitle("Converting (Pass 2) " + _session.GetQueueItem().GetTitle());
                    _session.SetGuiLabel("2"); //Allows the converter to show Pass 1 as Completed
                    return 3;
                case 3:
                    return 4;
                case 4:
                    return 0;
                default:
                    return state;
            }
        }

        /// <summary>
        /// Sets the executable arguements for the state/executable given.
        /// </summary>
        /// <param name="executableNumber">The number of the executable.</param>
        /// <returns>The arguements for the executable.</returns>
        private string SetExecutableArgs(int executableNumber)
        {
            // For the FFmpeg states, the pass number is the state minus one: state 2 builds pass 1
            // and state 3 builds pass 2.
            int current = executableNumber;
            switch (current)
            {
                case 1: //MediaInfo
                    return SetMediaInfoCmd();
                case 2: //Pass 1
                    return SetFFmpegCmd(1);
                case 3: //Pass 2
                    return SetFFmpegCmd(2);
                case 4: //FFmpeg Thumbnail
                    return SetThumbnailCmd();
                default:
                    return ""; // No arguements
            }
        }

        /// <summary>
        /// Parses the line depending on the state set.
        /// </summary>
        /// <param name="state">The current state.</param>
        /// <param name="line">The line of output.</param>
        private void ParseLine(int state, string filename, string line)
        {

            // Lines from the MediaInfo batch file are always routed to ParseMediaInfo, whatever
            // state the caller passed, for example while the flow is waiting after returning -1.
            if (filename.EndsWith(@"mediainfobatch.bat"))
            {
                state = 1;
            }

            switch (state)
            {
                case 1: //MediaInfo
                    ParseMediaInfo(line);
                    break;
                case 2: //Pass 1
                    ParseFFmpeg(line, 1);
                    break;
                case 3: //Pass 2
                    ParseFFmpeg(line, 2);
                    break;
                case 4: //FFmpeg Thumbnail
                    ParseFFmpegThumbnail(line);
                    break;

            }


            // Every output line refreshes the elapsed time since construction as HH:MM:SS. For
            // example, 1 h 2 min 5 s shows as "01:02:05".
            DateTime dt = DateTime.Now;
            TimeSpan span = dt.Subtract(_timeBegin);
            _session.WriteGuiOutput(span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00"));
        }

        /// <summary>
        /// Deletes the the output file if the operation was cancelled.
        /// </summary>
        public void DeleteOutputFile()
        {
            string output = _fullPath;

            // A failed delete is reported as two warnings and is not rethrown, so cancellation
            // still completes.
            try
            {
                _session.ShowInfo("DELETE: " + output);
                FileDeleter.DeleteFile(output);
            }
            catch (Exception er)
            {
                _session.ShowWarning("ERROR 0002 - Could not delete the following file: " + output);
                _session.ShowWarning("ERROR 0001 - Exception raised: " + System.Environment.NewLine + er.ToString());
            }


        }



        /// <summary>
        /// Deletes the the temporary files if the operation was complete.
        /// </summary>
        public void DeleteIntermediateAvs()
        {
            // The script path is derived the same way here, in CreateScript and in SetFFmpegCmd:
            // drop the last four characters of _fullPath and append ".avs", so "D:\Out\Clip.mp4"
            // becomes "D:\Out\Clip.avs". All three places must stay in step.
            if (_session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                string avsfile = _fullPath;
                avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";

                try
                {
                    _session.ShowInfo("DELETE: " + avsfile);
                    FileDeleter.DeleteFile(avsfile);
                }
                catch (Exception er)
                {
                    _session.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsfile);
                    _session.ShowWarning("ERROR 0001 - Exception raised: " + System.Environment.NewLine + er.ToString());


                }
            }

        }

        #endregion

        #region Executable/Argument Builder Methods

        /// <summary>
        /// Constructs the command line for MediaInfo
        /// </summary>
        private string SetMediaInfoCmd()
        {
            string mediainfo = "";

            // The executable for state 1 is a batch file, so these arguments start with the quoted
            // MediaInfo.exe path, followed by the quoted parameters file and the quoted input.
            mediainfo = "\"" + _session.GetGuiTitle() + @"\Tools\MediaInfo\MediaInfo.exe" + "\" "; //MediaInfo
            mediainfo += "\"" + _session.GetGuiTitle() + @"\Tools\MediaInfo\parameters.txt" + "\" \"<%inputfile%>\""; //Parameters

            // The <%inputfile%> placeholder is filled here with the queued file path, which is
            // already inside quotes.
            mediainfo = mediainfo.Replace(@"<%inputfile%>", _session.GetQueueItem().GetFile());
            return mediainfo;

        }

        /// <summary>
        /// Constructs the command line for FFmpeg depending on the pass being encoded.
        /// </summary>
        /// <param name="pass">The pass for the command line.</param>
        private string SetFFmpegCmd(int pass)
        {
            string cmd = "";

            #region FFmpeg Input Command Line

            // -y lets FFmpeg overwrite an existing output. Every <%name%> token added below is
            // filled in the Variable Replacement section.
            cmd = @"-y -i ""<%inputfile%>"" ";

            #endregion


            #region FFmpeg Pass

            // Any pass value other than 1 or 2 adds no -pass flag.
            if (pass == 1)
                cmd += @"-pass 1 ";
            else if (pass == 2)
                cmd += @"-pass 2 ";

            #endregion

            #region FFmpeg Output Profile

            // An engine error forces the psp container and takes priority over the codec-based mp4
            // choice.
            if (_session.HasEngineError())
                cmd += @"-f psp ";
            else if (_session.GetProfile().GetVideoCodec() == MPEG4)
                cmd += @"-f mp4 ";
            else if (_session.GetProfile().GetVideoCodec() == MPEG4_AVC)
                cmd += @"-f mp4 ";

            #endregion

            #region Metadata

            // The timestamp is taken when the arguments are built, so pass 1 and pass 2 carry
            // slightly different timestamps.
            if (_session.GetProfile().GetVideoCodec() == MPEG4 || _session.GetProfile().GetVideoCodec() == MPEG4_AVC)
                cmd += @"-title ""<%title%>"" -timestamp """ + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @""" ";

            #endregion

            #region FFmpeg Ouput Video Codec

            // For MPEG-4, AviSynth input (a queued .avs file or AviSynth enabled in the profile)
            // selects FFmpeg's mpeg4 encoder, and any other input selects xvid.
            if (_session.GetQueueItem().GetFile().EndsWith(".avs") || _session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                if (_session.GetProfile().GetVideoCodec() == MPEG4)
                {
                    cmd += @"-vcodec mpeg4 ";
                }
            }
            else
            {
                if (_session.GetProfile().GetVideoCodec() == MPEG4)
                {
                    cmd += @"-vcodec xvid ";
                }
            }

            // MPEG-4 AVC always uses h264, whatever the input type.
            if (_session.GetProfile().GetVideoCodec() == MPEG4_AVC)
            {
                cmd += @"-vcodec h264 ";
            }

            #endregion

            #region Video Level

            // The level flag is left out under an engine error even when the profile asks for
            // Level 1.3.
            if (!_session.HasEngineError())
            {
                if (_session.GetProfile().GetVideoLevel() == LEVEL13)
                    cmd += @"-level 13 ";
            }

            #endregion

            #region Crop Settings

            // The four crop values are inserted later and can be zero, because only HasVideoCrop
            // decides inclusion.
            if (_session.GetProfile().HasVideoCrop())
            {
                cmd += @"-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            #endregion

            #region Pad Settings

            if (_session.GetProfile().HasVideoPad())
            {
                cmd += @"-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            #endregion

            #region Video Resolution

            // -s is added when the profile fixes dimensions or when the detected or resized width
            // and height are both non-zero. Without auto-resize, ParseMediaInfo zeroes them, so
            // only the profile can add it.
            if ((_session.GetProfile().HasVideoDimensions()) || (_videoWidth != 0 && _videoHeight != 0))
            {
                cmd += @"-s <%resolution%> ";
            }

            #endregion

            #region Video Frame-Per-Second

            // Auto framerate applies only when a rate was detected. Only exact matches of 23.976
            // and 29.97 add -r. For example, "FrameRate=29.970" parses to 29 + 0.970 = 29.97 and
            // gives -r 30000/1001. Any other detected rate adds no -r at all, and the profile rate
            // is ignored.
            if (_session.GetProfile().IsVideoAutoFramerateEnabled() && _originalFramerate != 0)
            {
                _session.SetStatus("MSG - Converter - Automatically Generating Framerate");

                if (_originalFramerate == 23.976)
                {
                    cmd += @"-r 24000/1001 ";
                }
                if (_originalFramerate == 29.97)
                {
                    cmd += @"-r 30000/1001 ";
                }
            }
            else
            {
                // A profile framerate of 0.0 means no -r flag.
                if (_session.GetProfile().GetVideoFramerate() != 0.0)
                {
                    cmd += @"-r <%framerate%> ";
                }
            }

            #endregion

            #region Video Bit-Rate

            // For AVC, the same kbit/s value is used as both the target bitrate (-b) and the
            // tolerance (-bt).
            if (_session.GetProfile().GetVideoCodec() == MPEG4_AVC)
            {
                cmd += @"-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }

            if (_session.GetProfile().GetVideoCodec() == MPEG4)
            {
                cmd += @"-b <%vbitrate%>k ";
            }

            #endregion

            #region FFmpeg Ouput Video Aspect

            // The literal "Original" keeps the source aspect. Any other profile value is passed to
            // -aspect unchanged.
            if (_session.GetProfile().GetVideoAspectRatio() != "Original")
            {
                cmd += @"-aspect <%aspect%> ";
            }

            #endregion

            #region FFmpeg Output Position/Time

            // These options follow -i, so FFmpeg applies the seek and the duration to the output.
            // A value of 0 omits the option.
            if (_session.GetProfile().GetPosition() != 0)
            {
                cmd += @"-ss <%position%> ";
            }

            if (_session.GetProfile().GetDuration() != 0)
            {
                cmd += @"-t <%duration%> ";
            }

            #endregion

            #region Buffer/Min/Max Rate

            // Zero means "not set" for the buffer size, the minimum rate and the maximum rate, and
            // each is given in kbit.
            if (_session.GetProfile().GetVideoBufferSize() != 0)
            {
                cmd += @"-bufsize <%bufsize%>k ";
            }

            if (_session.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                cmd += @"-minrate <%minrate%>k ";
            }

            if (_session.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                cmd += @"-maxrate <%maxrate%>k ";
            }

            #endregion

            #region Key Frame Spacing

            if (_session.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                cmd += @"-g <%keyint%> ";
            }

            #endregion

            #region CABAC/CAVLC

            // -coder 1 selects CABAC and -coder 0 selects CAVLC. The inner else-if repeats the
            // outer codec test, so it acts as a plain else.
            if (_session.GetProfile().GetVideoCodec() == MPEG4_AVC)
            {
                if (_session.GetProfile().IsVideoCabac())
                {
                    cmd += @"-coder 1 ";
                }
                else if (_session.GetProfile().GetVideoCodec() == MPEG4_AVC && !_session.GetProfile().IsVideoCabac())
                {
                    cmd += @"-coder 0 ";
                }
            }

            #endregion

            #region Video Advanced

            // The custom video options are inserted through a placeholder so pass 1 can receive a
            // modified copy further down.
            if (_session.GetProfile().GetVideoCli() != "")
            {
                cmd += @"<%videocli%> ";
            }

            #endregion

            #region Video Threads

            // A thread count of 1 omits -threads.
            if (_session.GetProfile().GetVideoThreads() != 1)
            {
                cmd += @"-threads <%threads%> ";
            }

            #endregion

            #region Audio Codec

            // Only "AAC-LC" maps to an audio encoder. Any other audio codec value adds no -acodec
            // flag.
            if (_session.GetProfile().GetAudioCodec() == AAC)
            {
                cmd += @"-acodec aac ";
            }

            #endregion

            #region Audio Stereo

            if (_session.GetProfile().GetAudioChannels() != 0)
            {
                cmd += @"-ac <%stereo%> ";
            }

            #endregion

            #region Audio Sample Rate

            if (_session.GetProfile().GetAudioSampleRate() != 0)
            {
                cmd += @"-ar <%samplerate%> ";
            }

            #endregion

            #region Audio Bit-Rate

            // The audio bitrate is always added, even when the profile value is 0.
            cmd += @"-ab <%abitrate%>k ";

            #endregion

            #region Audio Volume

            // A volume of 100 percent omits -vol.
            if (_session.GetProfile().GetAudioVolume() != 100)
            {
                cmd += @"-vol <%volume%> ";
            }

            #endregion
            
            #region Audio Advanced

            if (_session.GetProfile().GetAudioCli() != "")
            {
                cmd += @"<%audiocli%> ";
            }

            #endregion

            #region FFmpeg Output

            // The output path is quoted so spaces in the title or folder survive.
            cmd += @"""<%outputfile%>""";

            #endregion

            #region Variable Replacement

            // With AviSynth enabled, FFmpeg reads the script written by CreateScript instead of
            // the queued file.
            if (_session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                string avsfile = _fullPath;
                avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";
                cmd = cmd.Replace(@"<%inputfile%>", avsfile);
            }
            else
            {
                cmd = cmd.Replace(@"<%inputfile%>", _session.GetQueueItem().GetFile());
            }

            cmd = cmd.Replace(@"<%title%>", _session.GetQueueItem().GetTitle());
            // Replace substitutes every occurrence, so both <%vbitrate%> tokens of the AVC line
            // are filled.
            cmd = cmd.Replace(@"<%vbitrate%>", _session.GetProfile().GetVideoBitrate().ToString());


            // Detected or resized dimensions take priority over the profile's own width and
            // height.
            if (_videoWidth != 0 && _videoHeight != 0)
            {
                cmd = cmd.Replace(@"<%resolution%>", _videoWidth + "x" + _videoHeight);
            }
            else
            {
                cmd = cmd.Replace(@"<%resolution%>", _session.GetProfile().GetVideoWidth().ToString() + "x" + _session.GetProfile().GetVideoHeight().ToString());
            }

            // The en-US format keeps a '.' decimal separator, so a framerate of 25.5 is written as
            // "25.5" even on systems that use a comma.
            CultureInfo usCulture = new CultureInfo("en-US");
            NumberFormatInfo usNumberFormat = usCulture.NumberFormat;

            cmd = cmd.Replace(@"<%aspect%>", _session.GetProfile().GetVideoAspectRatio());

            string framerate = _session.GetProfile().GetVideoFramerate().ToString(usNumberFormat);
            cmd = cmd.Replace(@"<%framerate%>", framerate);

            cmd = cmd.Replace(@"<%croptop%>", _session.GetProfile().GetVideoCropTop().ToString());
            cmd = cmd.Replace(@"<%cropbottom%>", _session.GetProfile().GetVideoCropBottom().ToString());
            cmd = cmd.Replace(@"<%cropleft%>", _session.GetProfile().GetVideoCropLeft().ToString());
            cmd = cmd.Replace(@"<%cropright%>", _session.GetProfile().GetVideoCropRight().ToString());

            cmd = cmd.Replace(@"<%padtop%>", _session.GetProfile().GetVideoPadTop().ToString());
            cmd = cmd.Replace(@"<%padbottom%>", _session.GetProfile().GetVideoPadBottom().ToString());
            cmd = cmd.Replace(@"<%padleft%>", _session.GetProfile().GetVideoPadLeft().ToString());
            cmd = cmd.Replace(@"<%padright%>", _session.GetProfile().GetVideoPadRight().ToString());

            cmd = cmd.Replace(@"<%bufsize%>", _session.GetProfile().GetVideoBufferSize().ToString());
            cmd = cmd.Replace(@"<%minrate%>", _session.GetProfile().GetVideoMinimumBitrate().ToString());
            cmd = cmd.Replace(@"<%maxrate%>", _session.GetProfile().GetVideoMaximumBitrate().ToString());
            cmd = cmd.Replace(@"<%keyint%>", _session.GetProfile().GetVideoKeyframeInterval().ToString());

            // Only pass 1 of AVC at Level 1.3 swaps this exact option string for a lighter set.
            // The text must match character for character, and pass 2 always gets the full
            // options.
            if (pass == 1 && _session.GetProfile().GetVideoCodec() == MPEG4_AVC)
            {
                string encoderOptions = _session.GetProfile().GetVideoCli();

                if (_session.GetProfile().GetVideoLevel() == LEVEL13)
                {
                    encoderOptions = encoderOptions.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }

                cmd = cmd.Replace(@"<%videocli%>", encoderOptions);
            }
            else
            {
                cmd = cmd.Replace(@"<%videocli%>", _session.GetProfile().GetVideoCli());
            }

            cmd = cmd.Replace(@"<%threads%>", _session.GetProfile().GetVideoThreads().ToString());
            cmd = cmd.Replace(@"<%position%>", _session.GetProfile().GetPosition().ToString());
            cmd = cmd.Replace(@"<%duration%>", _session.GetProfile().GetDuration().ToString());

            int bitrate = (_session.GetProfile().GetAudioBitrate());
            cmd = cmd.Replace(@"<%abitrate%>", bitrate.ToString());

            cmd = cmd.Replace(@"<%stereo%>", _session.GetProfile().GetAudioChannels().ToString());
            cmd = cmd.Replace(@"<%samplerate%>", _session.GetProfile().GetAudioSampleRate().ToString());

            // FFmpeg's -vol uses 256 for unchanged volume, so the percentage is rescaled and
            // truncated: 50 gives 128, 75 gives 192, and 33 gives 84.48, which becomes 84.
            double volume = ((double)_session.GetProfile().GetAudioVolume() / 100) * 256;
            int volumeFFmpeg = (int)volume;

            cmd = cmd.Replace(@"<%volume%>", volumeFFmpeg.ToString());

            cmd = cmd.Replace(@"<%audiocli%>", _session.GetProfile().GetAudioCli());

            cmd = cmd.Replace(@"<%outputfile%>", _fullPath);
            #endregion

            return cmd;
        }

        /// <summary>
        /// Constructs the command line for FFmpeg Thumbnail
        /// </summary>
        private string SetThumbnailCmd()
        {
            string cmd = "";

            // The last three characters of _fullPath are replaced, so "Clip.mp4" becomes
            // "Clip.jpg", or "Clip.thm" under an engine error.
            string fullPath = _fullPath.Substring(0, _fullPath.Length - 3) + "jpg";

            if(_session.HasEngineError())
                fullPath = _fullPath.Substring(0, _fullPath.Length - 3) + "thm";

            #region FFmpeg Input Command Line

            cmd = @"-y -i ""<%inputfile%>"" ";

            #endregion

            #region FFmpeg Output

            // One 160x120 JPEG frame is taken 20 seconds into the input, with audio disabled.
            cmd += @"-f image2 -ss 20 -vframes 1 -s 160x120 -an ";

            #endregion

            #region FFmpeg Output

            cmd += @"""<%outputfile%>""";

            #endregion

            #region Variable Replacement
            // The thumbnail always reads the queued file, even when the passes read the AviSynth
            // script.
            cmd = cmd.Replace(@"<%inputfile%>", _session.GetQueueItem().GetFile());
            cmd = cmd.Replace(@"<%outputfile%>", fullPath);
            #endregion

            return cmd;
        }

        #endregion

        #region MediaInfo/FFmpeg Line Parsers

        /// <summary>
        /// Parses the MediaInfo output line.
        /// </summary>
        /// <param name="line">The line of output.</param>
        private void ParseMediaInfo(string line)
        {
            // The fraction after the seconds is ignored. "PlayTime=01:02:03.500" gives 3600 + 120
            // + 3 = 3723 seconds. A non-matching line leaves the groups empty, so Parse throws and
            // the length becomes 0.
            if (line.StartsWith(@"PlayTime"))
            {
                _session.SetGuiTitle("Accessing Video Properties");

                Match mediaLengthRegex = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    _videoLength = Double.Parse(mediaLengthRegex.Groups[1].Value) * 60 * 60 + Double.Parse(mediaLengthRegex.Groups[2].Value) * 60 + Double.Parse(mediaLengthRegex.Groups[3].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    _videoLength = 0;
                }

                // A profile duration replaces the detected length, because only that many seconds
                // are encoded and progress is measured against it.
                if (_session.GetProfile().GetDuration() != 0)
                    _videoLength = _session.GetProfile().GetDuration();

            }


            if (line.StartsWith(@"Width"))
            {
                // A line that starts with "Width" but does not match leaves the group empty, so
                // Parse throws and the width becomes 0.
                Match videoWidthRegex = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    _videoWidth = Int32.Parse(videoWidthRegex.Groups[1].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    _videoWidth = 0;
                }
            }

            if (line.StartsWith(@"Height"))
            {
                Match videoHeightRegex = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    _videoHeight = Int32.Parse(videoHeightRegex.Groups[1].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    _videoHeight = 0;
                }
            }

            if (line.StartsWith(@"AspectRatio"))
            {
                Match videoAspectRatioRegex = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The "." in the pattern matches any character. The fraction comes from
                    // ToFraction, so "1.778" gives 1 + 0.778.
                    _originalAspectRatio = Double.Parse(videoAspectRatioRegex.Groups[1].Value) + ToFraction(videoAspectRatioRegex.Groups[2].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    _originalAspectRatio = 0;
                }
            }

            if (line.StartsWith(@"FrameRate"))
            {
                // "FrameRate=23.976" gives 23 + 0.976 = 23.976, which SetFFmpegCmd and
                // CreateScript then compare exactly.
                Match videoFrameRateRegex = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    _originalFramerate = Double.Parse(videoFrameRateRegex.Groups[1].Value) + ToFraction(videoFrameRateRegex.Groups[2].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    _originalFramerate = 0;
                }
            }

            #region Parse Check Prior To FFmpeg
            // The properties reported here are those parsed from earlier lines, so this marker
            // must follow them in the MediaInfo output.
            if (line.StartsWith("MediaInfo Command line"))
            {
                _session.SetGuiTitle("Converting (Pass 1) " + _session.GetQueueItem().GetTitle());
                _session.SetGuiLabel("1");
                _session.SetGuiProgress(0);
                _session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                _session.SetStatus("MSG - Converter - Version: " + _session.GetGuiStatus());
                _session.SetStatus("MSG - Converter - Profile: " + _session.GetProfile().GetName());
                _session.SetStatus("MSG - MediaInfo - Length: " + _videoLength.ToString() + "s");
                _session.SetStatus("MSG - MediaInfo - Width: " + _videoWidth.ToString() + " pixels");
                _session.SetStatus("MSG - MediaInfo - Height: " + _videoHeight.ToString() + " pixels");
                _session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + _originalAspectRatio.ToString());
                _session.SetStatus("MSG - MediaInfo - Framerate: " + _originalFramerate.ToString() + " fps");

                bool resNotReadable = false;

                // An unreadable resolution is recorded before the sentinels are cleared, because
                // after that -1 can no longer be told apart from 0.
                if (_videoWidth == -1 || _videoHeight == -1)
                    resNotReadable = true;

                // After this point 0 means unknown. A length of 0 makes ParseFFmpeg take the
                // length from FFmpeg's Duration line instead.
                if (_videoLength == -1)
                    _videoLength = 0;
                if (_videoWidth == -1)
                    _videoWidth = 0;
                if (_videoHeight == -1)
                    _videoHeight = 0;
                if (_originalAspectRatio == -1)
                    _originalAspectRatio = 0;
                if (_originalFramerate == -1)
                    _originalFramerate = 0;

                // The script is written before resizing and reads _originalFramerate, which has
                // just been normalised.
                if (_session.GetProfile().IsVideoAviSynthEnabled() == true)
                {
                    CreateScript();
                }

                // Without auto-resize, the detected size is discarded so SetFFmpegCmd falls back
                // to the profile dimensions.
                if (_session.GetProfile().IsVideoAutoResizeEnabled() == true)
                {
                    ProcessResize(_originalAspectRatio);
                }
                else
                {
                    _videoWidth = 0;
                    _videoHeight = 0;
                }

                // Only with auto-resize on does an unreadable resolution fall back to the "WxH"
                // max-resolution text. A value that fails to parse leaves both dimensions at 0.
                if (resNotReadable && _session.GetProfile().IsVideoAutoResizeEnabled() == true)
                {
                    _session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");

                    string[] resolutionSplit = _session.GetProfile().GetVideoAutoResizeMaxRes().Split('x');

                    try
                    {
                        _videoWidth = Int32.Parse(resolutionSplit[0]);
                        _videoHeight = Int32.Parse(resolutionSplit[1]);
                        _session.SetStatus("MSG - Converter - Width: " + _videoWidth.ToString() + " pixels");
                        _session.SetStatus("MSG - Converter - Height: " + _videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        _session.SetStatus(@"ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        _videoWidth = 0;
                        _videoHeight = 0;
                    }
                }

                // Setting this flag lets ChangeState move from state 1 to state 2.
                _canConvert = true;

				   
				#region Out of Order Execution
                // The flag is cleared before RunProcess(1) is called, so the restart happens at
                // most once per refusal.
                if (_outOfOrderExecution)
                {
                    _session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    _outOfOrderExecution = false;
                    _session.RunProcess(1);
                }
                #endregion
			    
            }
            #endregion
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private double ToFraction(string digits)
        {
            // The digit count includes leading zeros, so the scale follows the text and not the
            // numeric value.
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// Creates the script used by FFmpeg to convert using AviSynth.
        /// </summary>
        private void CreateScript()
        {
            // The script path uses the same ".avs" derivation as SetFFmpegCmd, so FFmpeg later
            // opens exactly this file.
            string avsfile = _fullPath;
            avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";
            // The source path is written between quotes, and optional named arguments are appended
            // before the closing parenthesis.
            string dssource = "DirectShowSource(\"" + _session.GetQueueItem().GetFile() + "\"";

            // Auto FPS uses the detected rate in invariant format, such as "fps=23.976". Manual
            // FPS applies only when auto is off and the value is non-zero.
            if (_session.GetProfile().IsVideoAviSynthAutoFps() == true && _originalFramerate != 0)
            {
                dssource = dssource + ", fps=" + _originalFramerate.ToString(CultureInfo.InvariantCulture);
            }

            if (_session.GetProfile().IsVideoAviSynthAutoFps() == false && _session.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                dssource = dssource + ", fps=" + _session.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            if (_session.GetProfile().IsVideoAviSynthConvertFps() == true)
            {
                dssource += ", convertfps=true";
            }

            dssource += ")";

            string addons = "";

            // This uses the same exact-match rule as the FFmpeg -r flags. When auto framerate is
            // on, the script adds ChangeFPS and the command line also adds -r.
            if (_session.GetProfile().IsVideoAutoFramerateEnabled() == true && _originalFramerate != 0)
            {
                _session.SetStatus("MSG - Converter - Automatically Generating Framerate");

                if (_originalFramerate == 23.976)
                {
                    addons = "ChangeFPS(24000/1001)";
                }
                if (_originalFramerate == 29.97)
                {
                    addons = "ChangeFPS(30000/1001)";
                }
            }

            _session.ShowInfo("WRITE: " + avsfile);
            _session.SetStatus("Line 1: " + dssource);
            if (addons != "")
            {
                _session.SetStatus("Line 2: " + addons);
            }

            // StreamWriter overwrites any existing script at this path.
            TextWriter tw = new StreamWriter(avsfile);
            tw.WriteLine(dssource);
            if (addons != "")
            {
                tw.WriteLine(addons);
            }
            tw.Close();
        }

        /// <summary>
        /// This process takes the original aspect ratio and the video width/height
        /// to determine a new width and height based on the max resolution defined.
        /// </summary>
        /// <param name="aspectRatio">The original aspect ratio.</param>
        private void ProcessResize(double aspectRatio)
        {
            // Zero dimensions mean unknown, so no resize is attempted and nothing is reported.
            if (_videoWidth == 0 || _videoHeight == 0)
            {
                return;
            }

            // Only the "320x240" maximum is handled. With any other maximum, the detected
            // dimensions pass through unchanged and become the -s value.
            if (_session.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                // A source that already fits is left alone by zeroing the dimensions, so no
                // detected size is forced on FFmpeg.
                if (_videoWidth <= 320 && _videoHeight <= 240)
                {
                    _videoWidth = 0;
                    _videoHeight = 0;
                    return;
                }
                else
                {
                    if (aspectRatio == 1.333)
                    {
                        _videoWidth = 320;
                        _videoHeight = 240;
                    }
                    else if (aspectRatio == 1.778)
                    {
                        _videoWidth = 320;
                        _videoHeight = 180;
                    }
                    else
                    {
                        // Integer math scales to width 320 and rounds the height down to even.
                        // 720x400 gives 400*320/720 = 177, then 176. 640x512 gives 256, which
                        // exceeds 240, so the width becomes 320*240/256 = 300 and the result is
                        // 300x240.
                        _videoHeight = _videoHeight * 320 / _videoWidth;
                        _videoWidth = 320;

                        if (_videoHeight % 2 != 0)
                        {
                            _videoHeight = _videoHeight - 1;
                        }

                        if (_videoHeight > 240)
                        {
                            _videoWidth = _videoWidth * 240 / _videoHeight;
                            _videoHeight = 240;

                            if (_videoWidth % 2 != 0)
                            {
                                _videoWidth = _videoWidth - 1;
                            }
                        }
                    }

                    // Only the 16:9 case applies. Its height of 180 is not a multiple of 16, so
                    // with both profile flags set the size becomes 368x208.
                    if (_videoHeight % 16 != 0 && _session.GetProfile().IsVideoAutoResizeMod16() == true && aspectRatio == 1.778 && _session.GetProfile().IsVideoAutoResizeTotalPixels())
                    {
                        _videoWidth = 368;
                        _videoHeight = 208;
                    }

                }
            }


            // This is reported for any non-zero result, including the unchanged dimensions kept
            // when the maximum is not 320x240.
            _session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            _session.SetStatus("MSG - Converter - New Width:" + _videoWidth + " | New Height: " + _videoHeight);



        }

        /// <summary>
        /// Parses the FFmpeg output line.
        /// </summary>
        /// <param name="line">The line of output.</param>
        private void ParseFFmpeg(string line, int pass)
        {

            // The Duration line is read only while the length is unknown (0). "  Duration:
            // 00:10:30.5" gives 630 seconds, and a parse failure falls back to 7200 seconds.
            if (_videoLength == 0 && line.StartsWith("  Duration"))
            {

                // The pass title and label are also set here, because under a known length the
                // MediaInfo marker was the only other place that did so.
                _session.SetGuiTitle("Converting (Pass " + pass + ") " + _session.GetQueueItem().GetTitle());
                _session.SetGuiLabel(pass + "");

                Match mediaLengthRegex = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    _videoLength = Double.Parse(mediaLengthRegex.Groups[1].Value) * 60 * 60 + Double.Parse(mediaLengthRegex.Groups[2].Value) * 60 + Double.Parse(mediaLengthRegex.Groups[3].Value);
                }
                catch (Exception)
                {
                    _session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    _videoLength = 7200;
                }

                if (_session.GetProfile().GetDuration() != 0)
                    _videoLength = _session.GetProfile().GetDuration();
                _session.SetStatus("MSG - FFmpeg - Video Length is " + _videoLength.ToString() + "s");
            }

            // A missing field leaves its group empty, so a Parse below throws and the whole line
            // is reported as ERROR 1000 instead of updating progress.
            if (line.StartsWith("frame"))
            {
                try
                {
                    Match frames = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    _session.SetGuiMessage(frames.Groups[1].Value);

                    Match fileSize = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    _session.SetGuiWarning(fileSize.Groups[1].Value + "kB");

                    Match kbitrate = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    _session.ShowGuiError(kbitrate.Groups[1].Value + "." + kbitrate.Groups[2].Value);

                    // Only whole seconds and one digit after the separator are read: "time=125.40"
                    // gives 125 + 4*0.1 = 125.4.
                    Match mediaTime = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    _session.SetGuiDetail(mediaTime.Groups[1].Value + "." + mediaTime.Groups[2].Value + "s");

                    double fftime = Double.Parse(mediaTime.Groups[1].Value) + Double.Parse(mediaTime.Groups[2].Value) * 0.1;

                    // Clamping keeps progress at 100 percent or below when FFmpeg runs past the
                    // expected length.
                    if (fftime > _videoLength)
                    {
                        fftime = _videoLength;
                    }

                    // The value is truncated: 125.4 of 630 seconds gives 19.9, which becomes 19
                    // percent.
                    int output = (int)((fftime / _videoLength) * 100);
                    _session.SetGuiProgress(output);

                    String title = "Converting: ";

                    // Long titles are cut to 30 characters before the percentage is appended.
                    if (_session.GetQueueItem().GetTitle().Length > 30)
                    {
                        title += _session.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        title += _session.GetQueueItem().GetTitle();
                    }
                    title = title + " - " + output + "%";

                    _session.ShowGuiNotice(title);

                    DateTime dt = DateTime.Now;
                    TimeSpan span = dt.Subtract(_timeBegin);
                    double nextTime = _videoLength - fftime;
                    // The remaining time is the remaining media time divided by the encoded media
                    // time, multiplied by the elapsed wall time. With 125.4 of 630 s done after 60
                    // s, 504.6/125.4*60 gives about 241 s, shown as "00:04:01".
                    int desiredVal = (int)((nextTime / (fftime) * span.TotalSeconds));

                    TimeSpan outputTime = new TimeSpan(0, 0, desiredVal);
                    _session.AppendGuiOutput(outputTime.Hours.ToString("00") + ":" + outputTime.Minutes.ToString("00") + ":" + outputTime.Seconds.ToString("00"));

                }
                catch (Exception erros)
                {
                    _session.SetStatus("ERROR 1000 - " + erros.ToString());
                }
            }
        }

        /// <summary>
        /// Parses the FFmpeg thumbnail output line.
        /// </summary>
        /// <param name="line">The line of output.</param>
        private void ParseFFmpegThumbnail(string line)
        {
            // When FFmpeg prints its Input line for the thumbnail run, the pass-progress fields
            // are cleared and the title changes. Every other thumbnail line is ignored.
            if (line.StartsWith("Input"))
            {
                _session.SetGuiMessage("");
                _session.SetGuiWarning("");
                _session.ShowGuiError("");
                _session.SetGuiDetail("");
                _session.AppendGuiOutput("");
                _session.SetGuiTitle("Creating Thumbnail");

            }



        }
        #endregion
    }
}
