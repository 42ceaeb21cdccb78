/*
 * Runs one queued video through a chain of external tools, picked by an integer state, to produce
 * an MP4 for the AppleTV profile. State 1 runs a MediaInfo batch whose output fills the length,
 * size, aspect and frame rate fields. States 2 and 3 are the ffmpeg first and second passes. State
 * 4 remuxes with NicMP4Box, which only H.264 Level 3 uses because its ffmpeg output goes to an
 * "-1" side file. State 5 adds the result to iTunes. The public overrides delegate to private
 * methods: one gives each state's executable and arguments, one picks the next state, and one
 * routes each console line to a parser whose fields later feed argument building and progress. The
 * MediaInfo parser must see its "MediaInfo Command line" line before ChangeState(1) for pass 1 to
 * start normally; otherwise a handshake through _beganSecondPass and _detectOOE restarts it.
 */
using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.AppleTV
{
    class AppleTvEncoderFlow : EncoderBase
    {
        //Encoding States
        private const string APPLETV = "AppleTV";
        private const string MPEG4 = "MPEG-4";
        private const string H264 = "H.264";
        private const string SIMPLEPROFILE = "Simple Profile";
        private const string BASELINEPROFILE = "Baseline Profile";
        private const string MAINPROFILE = "Main Profile";
        private const string UNRESTRICTED = "Unrestricted";
        private const string LEVEL1p3 = "Level 1.3";
        private const string LEVEL3 = "Level 3";
        private const string LEVEL31 = "Level 3.1";
        private const string AACLC = "AAC-LC";
        /// <summary>
        /// Set once at construction; both the elapsed-time display and the ETA estimate measure
        /// from here.
        /// </summary>
        private DateTime timeStart;
        private string outputFile;
        /// <summary>
        /// The five video fields start at -1, meaning MediaInfo has not reported them. They become
        /// 0 when a value is unreadable or still missing once MediaInfo finishes. Width and height
        /// are then reused to carry the resize target, and 0 there means "use the profile's own
        /// dimensions".
        /// </summary>
        private double videoLength;
        private int videoWidth;
        private int videoHeight;
        private double videoAspectRatio;
        private double videoFrameRate;
        /// <summary>
        /// _beganSecondPass and _detectOOE form a handshake between PerformChangeState and the
        /// MediaInfo parser, so a state change that arrives before MediaInfo has finished can be
        /// caught and pass 1 rerun.
        /// </summary>
        private bool _beganSecondPass;
        private bool _detectOOE;
        /// <summary>
        /// Set by the iTunes output parser when a line starts with "Failed"; CleanUpAfterFinish
        /// then shows a dialog.
        /// </summary>
        private bool _encodingFailed;
        private EncodingJob _session;

        /// <summary>
        /// The extension is ".mp4" for either supported codec and empty for any other codec. The
        /// title is shortened to 59 characters on the queue item itself, so every later use sees
        /// the shortened title: the output name, the ffmpeg -title, the MP4 name tag and the
        /// progress text. Example: title "Movie" with H.264 gives the engine path + "\Movie.mp4".
        /// </summary>
        public AppleTvEncoderFlow(EncodingJob session)
        {
            string ext = "";
            if (session.GetProfile().GetVideoCodec() == MPEG4)
                ext = ".mp4";
            if (session.GetProfile().GetVideoCodec() == H264)
                ext = ".mp4";

            _session = session;
            timeStart = DateTime.Now;
            if (_session.GetQueueItem().GetTitle().Length > 59)
                _session.GetQueueItem().SetTitle(_session.GetQueueItem().GetTitle().Substring(0, 59));
            outputFile = _session.ResolveEnginePath(APPLETV, _session.GetProfile().GetVideoCodec()) + "\\" + _session.GetQueueItem().GetTitle() + ext;
            videoLength = -1;
            videoWidth = -1;
            videoHeight = -1;
            videoAspectRatio = -1;
            videoFrameRate = -1;
            _beganSecondPass = false;
            _detectOOE = false;
            _encodingFailed = false;
        }
        /// <summary>
        /// These overrides are thin forwarders; the state numbers 1 to 5 that they pass on are
        /// shared by every switch below.
        /// </summary>
        public override string getExecutable(int state)
        {
            return GetExecutableFile(state);
        }
        public override string getExecutableArguements(int state)
        {
            return GetExecutableArguments(state);
        }
        public override int ChangeState(int state)
        {
            return PerformChangeState(state);
        }
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLineForEncoding(state, filename, line);
        }
        public override void CanceledEncoding()
        {
            DeleteOutputFiles();
        }
        public override void FinishedEncoding()
        {
            CleanUpAfterFinish();
        }
        /// <summary>
        /// Each tool path is the value of _session.GetGuiTitle() followed by a Tools subfolder.
        /// States 2 and 3 both use ffmpeg.exe, and any other state yields an empty string.
        /// </summary>
        private string GetExecutableFile(int state)
        {
            string exe = "";
            switch (state)
            {
                case 1:
                    exe = _session.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                case 2:
                    exe = _session.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    exe = _session.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 4:
                    exe = _session.GetGuiTitle() + "\\Tools\\NicMP4Box\\NicMP4Box.exe";
                    break;
                case 5:
                    exe = _session.GetGuiTitle() + "\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }
            return exe;
        }
        private string GetExecutableArguments(int state)
        {
            // Unknown states get empty arguments, matching GetExecutableFile, which gives an empty
            // path for them.
            string args = "";
            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    args = GetArguments(state);
                    break;
            }
            return args;
        }
        /// <summary>
        /// Given the state that just ran, returns the next one. H.264 at Level 3 goes 1, 2, 3, 4,
        /// 5, 0. Every other profile skips state 4 and goes 1, 2, 3, 5, 0. From states 3 and 4,
        /// state 5 is chosen only if the engine reports idle; otherwise the result is 0. An
        /// unlisted state is returned unchanged.
        /// </summary>
        private int PerformChangeState(int state)
        {
            int newState = state;
            switch (newState)
            {
                // If MediaInfo has not yet printed its final "MediaInfo Command line" line,
                // _detectOOE is still false. The method then records _beganSecondPass and returns
                // -1 instead of 2, and the MediaInfo parser reruns state 1 through RunProcess(1)
                // when that line arrives.
                case 1:
                    if (_detectOOE == false)
                    {
                        _beganSecondPass = true;
                        return -1;
                    }
                    return 2;
                case 2:
                    // The pass 2 title and label are set here, when the move into state 3 is
                    // decided. Pass 1's title is set by the MediaInfo parser.
                    _session.SetGuiTitle("Converting (Pass 2) " + _session.GetQueueItem().GetTitle());
                    _session.SetGuiLabel("2");
                    return 3;
                case 3:
                    // Only H.264 Level 3 needs the NicMP4Box step, because for that profile ffmpeg
                    // writes to outputFile + "-1" and state 4 copies it into outputFile.
                    if (_session.GetProfile().GetVideoCodec() == H264 && _session.GetProfile().GetVideoLevel() == LEVEL3)
                    {
                        return 4;
                    }
                    if (_session.IsEngineIdle())
                        return 5;
                    else
                        return 0;
                case 4:
                    if (_session.IsEngineIdle())
                        return 5;
                    else
                        return 0;
                case 5:
                    return 0;
                default:
                    return state;
            }
        }
        private string GetArguments(int state)
        {
            int currentState = state;
            switch (currentState)
            {
                case 1:
                    return BuildMediaInfoArguments();
                case 2:
                    return BuildFFmpegArguments(1);
                case 3:
                    return BuildFFmpegArguments(2);
                case 4:
                    return BuildNicMP4BoxArguments();
                case 5:
                    return BuildiTunesArguements();
                default:
                    return "";
            }
        }
        /// <summary>
        /// Parses the state and line output and performs the appropriate function.
        /// </summary>
        /// <param name="state">The current state for the function</param>
        /// <param name="line">The line from the console output</param>
        private void ParseLineForEncoding(int state, string filename, string line)
        {
            // The process file name overrides the passed state for MediaInfo, NicMP4Box and iTunes
            // lines, so their output reaches the right parser whatever state is passed. ffmpeg
            // lines have no override, so telling pass 1 from pass 2 depends on the caller's state.
            if (filename.EndsWith("mediainfobatch.bat"))
                state = 1;

            if (filename.EndsWith("NicMP4Box.exe"))
                state = 4;

            if (filename.EndsWith("AddToItunes.exe"))
                state = 5;

            switch (state)
            {
                case 1:
                    ParseLineMediaInfoProperties(line);
                    break;
                case 2:
                    ParseLineFFmpegProgress(line, 1);
                    break;
                case 3:
                    ParseLineFFmpegProgress(line, 2);
                    break;
                case 4:
                    ParseLineNicMP4BoxProgress(line);
                    break;
                case 5:
                    ParseLineiTunes(line);
                    break;
            }
            // After every line the elapsed time since construction is written as HH:MM:SS.
            // TimeSpan.Hours is the hours component, so a run longer than a day wraps back to 00.
            DateTime now = DateTime.Now;
            TimeSpan ts = now.Subtract(timeStart);
            this._session.WriteGuiOutput(ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00"));
        }

        /// <summary>
        /// On cancel, deletes one file: the "-1" intermediate for H.264 Level 3, or outputFile for
        /// every other profile. Any exception is reported as two warnings and not rethrown.
        /// </summary>
        public void DeleteOutputFiles()
        {
            string f = outputFile;
            if (this._session.GetProfile().GetVideoCodec() == H264 && this._session.GetProfile().GetVideoLevel() == LEVEL3)
            {
                f = outputFile + "-1";
            }
            try
            {
                this._session.ShowInfo("DELETE: " + f);
                FileDeleter.DeleteFile(f);
            }
            catch (Exception e1)
            {
                this._session.ShowWarning("ERROR 0002 - Could not delete the following file: " + f);
                this._session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e1);
            }

        }
        public void CleanUpAfterFinish()
        {
            //Delete for Level 3 file
            if (this._session.GetProfile().IsVideoAviSynthEnabled())
            {
                string niceFile = outputFile;
                niceFile = niceFile.Substring(0, (niceFile.Length - 4)) + ".avs";
                try
                {
                    this._session.ShowInfo("DELETE: " + niceFile);
                    FileDeleter.DeleteFile(niceFile);
                }
                catch (Exception e1)
                {
                    this._session.ShowWarning("ERROR 0002 - Could not delete the following file: " + niceFile);
                    this._session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e1);
                }
            }
            // For H.264 Level 3, the "-1" intermediate has been muxed into outputFile by state 4
            // and is no longer needed.
            if (this._session.GetProfile().GetVideoCodec() == H264 && this._session.GetProfile().GetVideoLevel() == LEVEL3)
            {
                try
                {
                    //Making call to delete the *-1 file.
                    this._session.ShowInfo("DELETE: " + outputFile + "-1");
                    FileDeleter.DeleteFile(outputFile + "-1");
                }
                catch (Exception e1)
                {
                    this._session.ShowWarning("ERROR 0002 - Could not delete the following file: " + outputFile + "-1");
                    this._session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e1);
                }
            }
            // _encodingFailed is set only by ParseLineiTunes, so this dialog appears only after
            // AddToItunes printed a line starting with "Failed".
            if (_encodingFailed)
            {
                string e = "Your converted video could not be added to your iTunes Library.\n";
                e += "Please see the Troubleshooting section in the Help menu for more details.\n";
                this._session.ShowDetails("Failed to Add Video to iTunes", e, "OK", "Exclamation");
            }
        }
        private string BuildMediaInfoArguments()
        {
            //[CommandLine]
            //"<%progFiles%>\Tools\MediaInfo\MediaInfo.exe" "<%progFiles%>\Tools\MediaInfo\parameters.txt" "<%inputfile%>"
            string cmd = "";
            // The batch file gets three quoted arguments: the MediaInfo executable, the parameters
            // file and the input file. The parser then looks for its output lines that start with
            // PlayTime, Width, Height, AspectRatio, FrameRate and "MediaInfo Command line".
            cmd = "\"" + this._session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            cmd += "\"" + this._session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";

            cmd = cmd.Replace("<%inputfile%>", this._session.GetQueueItem().GetFile());

            return cmd;
        }
        /// <summary>
        /// Works in two phases. First it appends options chosen by the profile, using
        /// &lt;%name%&gt; placeholders. Then it replaces every placeholder with its value.
        /// Replacing a placeholder that was never appended changes nothing, so the second phase can
        /// run every Replace unconditionally. Pass 1 drops audio with -an; pass 2 adds the audio
        /// options.
        /// </summary>
        private string BuildFFmpegArguments(short pass)
        {
            string cmd = "";

            cmd = "-y -i \"<%inputfile%>\" ";
            if (pass == 1)
            {
                cmd += "-an -pass 1 ";
            }
            else if (pass == 2)
            {
                cmd += "-pass 2 ";
            }

            if (_session.GetProfile().GetVideoCodec() == MPEG4)
            {
                cmd += "-f mp4 ";
            }
            else if (_session.GetProfile().GetVideoCodec() == H264)
            {
                cmd += "-f mp4 ";
            }

            if (_session.GetProfile().GetVideoCodec() == MPEG4 || _session.GetProfile().GetVideoCodec() == H264)
            {
                // The MP4 timestamp is the time this argument string is built, so passes 1 and 2
                // get slightly different values.
                cmd = cmd + "-title \"<%title%>\" -timestamp \"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // For MPEG-4, AviSynth input (a .avs source or AviSynth enabled in the profile)
            // selects ffmpeg's mpeg4 encoder, and other input selects xvid. H.264 uses h264 either
            // way, just below.
            if (_session.GetQueueItem().GetFile().EndsWith(".avs") || _session.GetProfile().IsVideoAviSynthEnabled())
            {
                if (_session.GetProfile().GetVideoCodec() == MPEG4)
                {
                    cmd += "-vcodec mpeg4 ";
                }
            }
            else
            {
                if (_session.GetProfile().GetVideoCodec() == MPEG4)
                {
                    cmd += "-vcodec xvid ";
                }
            }

            if (_session.GetProfile().GetVideoCodec() == H264)
            {
                cmd += "-vcodec h264 ";
            }

            // Maps the profile level names to ffmpeg's numeric levels, so "Level 3.1" becomes
            // -level 31. Other level names add no -level option.
            if (_session.GetProfile().GetVideoLevel() == LEVEL1p3)
            {
                cmd += "-level 13 ";
            }
            else if (_session.GetProfile().GetVideoLevel() == LEVEL3)
            {
                cmd += "-level 30 ";
            }
            else if (_session.GetProfile().GetVideoLevel() == LEVEL31)
            {
                cmd += "-level 31 ";
            }

            if (_session.GetProfile().HasVideoCrop())
            {
                cmd += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            if (_session.GetProfile().HasVideoPad())
            {
                cmd += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // -s is added when the profile has dimensions or when width and height are both
            // nonzero. Both are nonzero only when the MediaInfo parser left a resize target. With
            // auto resize off, it zeroes them, so only the profile's dimensions count.
            if (_session.GetProfile().HasVideoDimensions() || (videoWidth != 0 && videoHeight != 0))
            {
                cmd += "-s <%resolution%> ";
            }

            // With auto frame rate on and a detected rate, only the two values matched here
            // produce -r, as the exact fractions 24000/1001 and 30000/1001. Any other detected
            // rate adds no -r, and the profile's frame rate is not used in that branch.
            if (_session.GetProfile().IsVideoAutoFramerateEnabled() && videoFrameRate != 0)
            {
                this._session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (videoFrameRate == (double)23.976)
                {
                    cmd += "-r 24000/1001 ";
                }
                if (videoFrameRate == (double)29.97)
                {
                    cmd += "-r 30000/1001 ";
                }
            }
            else if (_session.GetProfile().GetVideoFramerate() != 0)
            {
                cmd += "-r <%framerate%> ";
            }

            if (_session.GetProfile().GetVideoCodec() == H264)
            {
                // H.264 also gets a bitrate tolerance equal to the bitrate, so a profile bitrate
                // of 1500 gives "-b 1500k -bt 1500k".
                cmd += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }
            if (_session.GetProfile().GetVideoCodec() == MPEG4)
            {
                cmd += "-b <%vbitrate%>k ";
            }

            // The aspect option is skipped only for the exact string "Original".
            if (_session.GetProfile().GetVideoAspectRatio() != "Original")
            {
                cmd += "-aspect <%aspect%> ";
            }
            if (_session.GetProfile().GetPosition() != 0)
            {
                cmd += "-ss <%position%> ";
            }
            if (_session.GetProfile().GetDuration() != 0)
            {
                cmd += "-t <%duration%> ";
            }
            if (_session.GetProfile().GetVideoBufferSize() != 0)
            {
                cmd += "-bufsize <%bufsize%>k ";
            }
            if (_session.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                cmd += "-minrate <%minrate%>k ";
            }
            if (_session.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                cmd += "-maxrate <%maxrate%>k ";
            }
            if (_session.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                cmd += "-g <%keyint%> ";
            }
            if (_session.GetProfile().GetVideoCodec() == H264 && _session.GetProfile().IsVideoCabac())
            {
                cmd += "-coder 1 ";
            }
            else if (_session.GetProfile().GetVideoCodec() == H264 && !_session.GetProfile().IsVideoCabac())
            {
                cmd += "-coder 0 ";
            }
            if (_session.GetProfile().GetVideoCli() != "")
            {
                cmd += "<%videocli%> ";
            }
            if (_session.GetProfile().GetVideoThreads() != 1)
            {
                cmd += "-threads <%threads%> ";
            }
            // Audio options are built only for pass 2, since pass 1 ran with -an. The audio
            // bitrate is added in every pass 2, unlike the other audio options, which are added
            // only when they are non-default.
            if (pass == 2)
            {
                if (_session.GetProfile().GetAudioCodec() == AACLC)
                {
                    cmd += "-acodec aac ";
                }
                if (_session.GetProfile().GetAudioChannels() != 0)
                {
                    cmd += "-ac <%stereo%> ";
                }
                if (_session.GetProfile().GetAudioSampleRate() != 0)
                {
                    cmd += "-ar <%samplerate%> ";
                }
                cmd += "-ab <%abitrate%>k ";
                if (_session.GetProfile().GetAudioVolume() != 100)
                {
                    cmd += "-vol <%volume%> ";
                }
                if (_session.GetProfile().GetAudioCli() != "")
                {
                    cmd += "<%audiocli%> ";
                }
            }
            cmd += "\"<%outputfile%>\"";

            string nicefile;

            // With AviSynth enabled, ffmpeg reads the .avs script that CreateAVSfile wrote next to
            // the output, not the queued file.
            if (_session.GetProfile().IsVideoAviSynthEnabled())
            {
                nicefile = outputFile;
                nicefile = nicefile.Substring(0, (nicefile.Length - 4)) + ".avs";
                cmd = cmd.Replace("<%inputfile%>", nicefile);
            }
            else
            {
                cmd = cmd.Replace("<%inputfile%>", this._session.GetQueueItem().GetFile());
            }
            cmd = cmd.Replace("<%title%>", this._session.GetQueueItem().GetTitle());
            cmd = cmd.Replace("<%vbitrate%>", _session.GetProfile().GetVideoBitrate().ToString());
            // A resize target left by the MediaInfo parser wins over the profile's width and
            // height, e.g. a target of 1152 and 720 gives "-s 1152x720".
            if (videoWidth != 0 && videoHeight != 0)
            {
                cmd = cmd.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
            }
            else
            {
                cmd = cmd.Replace("<%resolution%>", _session.GetProfile().GetVideoWidth() + "x" + _session.GetProfile().GetVideoHeight());
            }

            cmd = cmd.Replace("<%aspect%>", _session.GetProfile().GetVideoAspectRatio());
            // The frame rate is formatted with en-US numbers so the decimal mark is a dot, e.g.
            // 29.97 rather than "29,97" under a comma culture.
            System.Globalization.CultureInfo cultUS = new System.Globalization.CultureInfo("en-US");
            System.Globalization.NumberFormatInfo nfDec = cultUS.NumberFormat;
            string fr = _session.GetProfile().GetVideoFramerate().ToString(nfDec);
            cmd = cmd.Replace("<%framerate%>", fr);
            cmd = cmd.Replace("<%croptop%>", this._session.GetProfile().GetVideoCropTop().ToString());
            cmd = cmd.Replace("<%cropbottom%>", this._session.GetProfile().GetVideoCropBottom().ToString());
            cmd = cmd.Replace("<%cropleft%>", this._session.GetProfile().GetVideoCropLeft().ToString());
            cmd = cmd.Replace("<%cropright%>", this._session.GetProfile().GetVideoCropRight().ToString());
            cmd = cmd.Replace("<%padtop%>", this._session.GetProfile().GetVideoPadTop().ToString());
            cmd = cmd.Replace("<%padbottom%>", this._session.GetProfile().GetVideoPadBottom().ToString());
            cmd = cmd.Replace("<%padleft%>", this._session.GetProfile().GetVideoPadLeft().ToString());
            cmd = cmd.Replace("<%padright%>", this._session.GetProfile().GetVideoPadRight().ToString());
            cmd = cmd.Replace("<%bufsize%>", this._session.GetProfile().GetVideoBufferSize().ToString());
            cmd = cmd.Replace("<%minrate%>", this._session.GetProfile().GetVideoMinimumBitrate().ToString());
            cmd = cmd.Replace("<%maxrate%>", this._session.GetProfile().GetVideoMaximumBitrate().ToString());
            cmd = cmd.Replace("<%keyint%>", this._session.GetProfile().GetVideoKeyframeInterval().ToString());
            // In pass 1 for H.264 at Levels 1.3 and 3, cheaper settings replace an exact substring
            // of the profile's video CLI. If the CLI does not contain that exact text, Replace
            // leaves it unchanged. Pass 2 and other profiles use the CLI as given.
            if (pass == 1 && _session.GetProfile().GetVideoCodec() == H264)
            {
                string cli = _session.GetProfile().GetVideoCli();
                if (_session.GetProfile().GetVideoLevel() == LEVEL1p3)
                {
                    cli = cli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (_session.GetProfile().GetVideoLevel() == LEVEL3)
                {
                    cli = cli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }
                cmd = cmd.Replace("<%videocli%>", cli);
            }
            else
            {
                cmd = cmd.Replace("<%videocli%>", _session.GetProfile().GetVideoCli());
            }
            cmd = cmd.Replace("<%threads%>", this._session.GetProfile().GetVideoThreads().ToString());
            cmd = cmd.Replace("<%position%>", this._session.GetProfile().GetPosition().ToString());
            cmd = cmd.Replace("<%duration%>", this._session.GetProfile().GetDuration().ToString());
            int tempabitrate = this._session.GetProfile().GetAudioBitrate();
            cmd = cmd.Replace("<%abitrate%>", tempabitrate.ToString());
            cmd = cmd.Replace("<%stereo%>", this._session.GetProfile().GetAudioChannels().ToString());
            cmd = cmd.Replace("<%samplerate%>", this._session.GetProfile().GetAudioSampleRate().ToString());
            // Converts a volume percentage to a 256-based scale, truncated to an integer: 50 gives
            // 128, 150 gives 384, 33 gives 84.48 and then 84. At 100 the -vol option was never
            // added.
            double volume = (this._session.GetProfile().GetAudioVolume() / 100.0) * 256;
            int volumeint = (int)volume;
            cmd = cmd.Replace("<%volume%>", volumeint.ToString());
            cmd = cmd.Replace("<%audiocli%>", this._session.GetProfile().GetAudioCli());
            // For H.264 Level 3, ffmpeg writes the "-1" intermediate, which
            // BuildNicMP4BoxArguments reads and DeleteOutputFiles and CleanUpAfterFinish remove.
            if (_session.GetProfile().GetVideoCodec() == H264 && _session.GetProfile().GetVideoLevel() == LEVEL3)
            {
                cmd = cmd.Replace("<%outputfile%>", outputFile + "-1");
            }
            else
            {
                cmd = cmd.Replace("<%outputfile%>", outputFile);
            }

            return cmd;
        }
        private string BuildNicMP4BoxArguments()
        {
            string cmd = "";

            // Adds the "-1" intermediate into outputFile and tags it with the queue item title as
            // its Name.
            cmd = "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" \"<%outputfile%>\"";

            cmd = cmd.Replace("<%title%>", _session.GetQueueItem().GetTitle());
            cmd = cmd.Replace("<%inputfile%>", outputFile + "-1");
            cmd = cmd.Replace("<%outputfile%>", outputFile);
            return cmd;
        }

        private string BuildiTunesArguements()
        {
            string cmd = "";
            // AddToItunes receives the final output path, which for Level 3 is the file NicMP4Box
            // wrote.
            cmd = "-add \"<%inputfile%>\"";
            cmd = cmd.Replace("<%inputfile%>", outputFile);
            return cmd;
        }
        /// <summary>
        /// Each recognized line sets one field. If its regex does not match, the group value is
        /// empty, double.Parse or int.Parse throws, and the field becomes 0 with a status message.
        /// The final "MediaInfo Command line" line then uses the collected values.
        /// </summary>
        private void ParseLineMediaInfoProperties(string line)
        {
            if (line.StartsWith("PlayTime"))
            {
                this._session.SetGuiTitle("Accessing Video Properties");
                // Example: "PlayTime=01:02:03.500" gives 3600 + 120 + 3 = 3723 seconds. The
                // fractional group is captured but not added.
                Match res = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The regex dot matches any character, so other separators between the time
                    // fields are accepted as well.
                    videoLength = (double.Parse(res.Groups[1].Value) * 60 * 60) + (double.Parse(res.Groups[2].Value) * 60) + double.Parse(res.Groups[3].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }
                //Added this to fix start or end options when using AVS scripts.
                if (_session.GetProfile().GetDuration() != 0)
                {
                    videoLength = this._session.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith("Width"))
            {
                Match res = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    // Example: "Width=1920" sets 1920. Only digits right after "Width=" are taken.
                    videoWidth = int.Parse(res.Groups[1].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    videoWidth = 0;
                }
            }
            if (line.StartsWith("Height"))
            {
                Match res = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoHeight = int.Parse(res.Groups[1].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    videoHeight = 0;
                }
            }
            if (line.StartsWith("AspectRatio"))
            {
                Match res = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The regex dot matches any character, so "1.778" splits into the groups 1 and
                    // 778, and this adds 1 + 0.778. Leading zeros count: "2.05" gives 2 + 0.05.
                    videoAspectRatio = double.Parse(res.Groups[1].Value) + ToFraction(res.Groups[2].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    videoAspectRatio = 0;
                }
            }
            if (line.StartsWith("FrameRate"))
            {
                Match res = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // Example: "FrameRate=29.970" gives 29 + 970/1000 = 29.97 through ToFraction.
                    videoFrameRate = double.Parse(res.Groups[1].Value) + ToFraction(res.Groups[2].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    videoFrameRate = 0;
                }
            }
            // This line marks the end of MediaInfo's output. It logs what was read, turns any -1
            // still left into 0, writes the AviSynth script, computes the resize target and
            // completes the handshake with PerformChangeState.
            if (line.StartsWith("MediaInfo Command line"))
            {
                this._session.SetGuiTitle("Converting (Pass 1) " + _session.GetQueueItem().GetTitle());
                this._session.SetGuiLabel("1");
                _session.SetGuiProgress(0);

                //Version Log for Debugging
                this._session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this._session.SetStatus("MSG - Converter - Version: " + _session.GetGuiStatus());
                this._session.SetStatus("MSG - Converter - Profile: " + _session.GetProfile().GetName());
                this._session.SetStatus("MSG - MediaInfo - Length: " + videoLength.ToString() + "s");
                this._session.SetStatus("MSG - MediaInfo - Width: " + videoWidth.ToString() + " pixels");
                this._session.SetStatus("MSG - MediaInfo - Height: " + videoHeight.ToString() + " pixels");
                this._session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + videoAspectRatio.ToString());
                this._session.SetStatus("MSG - MediaInfo - Framerate: " + videoFrameRate.ToString() + " fps");
                // resError is taken before the -1 values are turned into 0, because afterwards an
                // unreported size cannot be told from one that failed to parse.
                bool resError = false;
                if (videoWidth == -1 || videoHeight == -1)
                {
                    resError = true;
                }
                if (videoLength == -1)
                    videoLength = 0;
                if (videoWidth == -1)
                    videoWidth = 0;
                if (videoHeight == -1)
                    videoHeight = 0;
                if (videoAspectRatio == -1)
                    videoAspectRatio = 0;
                if (videoFrameRate == -1)
                    videoFrameRate = 0;

                if (_session.GetProfile().IsVideoAviSynthEnabled())
                {
                    // The script is written before resizing and uses the detected frame rate,
                    // which must already be set at this point.
                    CreateAVSfile();
                }

                if (_session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    AutomaticResizing(videoAspectRatio);
                }
                else
                {
                    //For resolution detection to work properly, width and height need to reset
                    // to ensure the values of the previous file don't affect the
                    // dectection of that resolution again.
                    videoWidth = 0;
                    videoHeight = 0; 
                }
                // When MediaInfo gave no width or height and auto resize is on, the
                // maximum-resolution string is split on 'x', so "640x480" gives 640 by 480. A
                // string without two integer parts throws, and the size falls back to 0 by 0.
                if (resError && _session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    this._session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] res = this._session.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        this.videoWidth = int.Parse(res[0]);
                        this.videoHeight = int.Parse(res[1]);
                        this._session.SetStatus("MSG - Converter - Width: " + videoWidth.ToString() + " pixels");
                        this._session.SetStatus("MSG - Converter - Height: " + videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        this._session.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        this.videoWidth = 0;
                        this.videoHeight = 0;
                    }
                }
                // Setting _detectOOE lets later PerformChangeState(1) calls return 2. If a state
                // change already came early (_beganSecondPass), the flag is cleared and state 1 is
                // run again.
                this._detectOOE = true;
                if (this._beganSecondPass)
                {
                    //Out of Order Execution Detected
                    this._session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    this._beganSecondPass = false;
                    this._session.RunProcess(1);
                }

            }//end mediainfo parse
        }
        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private double ToFraction(string digits)
        {
            // Math.Pow(10, digits.Length) scales by the digit count: "976" gives 976 / 1000.
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }
        private void CreateAVSfile()
        {
            // Same ".mp4" to ".avs" name swap as in CleanUpAfterFinish and BuildFFmpegArguments,
            // so all three use one path.
            string aviSynthFile = outputFile;
            aviSynthFile = aviSynthFile.Substring(0, (aviSynthFile.Length - 4)) + ".avs";
            //Start of creation of AviSynth File.
            string line1 = "DirectShowSource(\"" + this._session.GetQueueItem().GetFile() + "\"";
            // The auto and manual fps options exclude each other through IsVideoAviSynthAutoFps.
            // Auto uses the detected rate, and is skipped when that rate is 0. Manual uses the
            // profile value when it is nonzero. Both are written with invariant formatting, e.g.
            // DirectShowSource("C:\in.mkv", fps=23.976, convertfps=true).
            if (this._session.GetProfile().IsVideoAviSynthAutoFps() && this.videoFrameRate != 0)
            {
                line1 += ", fps=" + this.videoFrameRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (!this._session.GetProfile().IsVideoAviSynthAutoFps() && _session.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                line1 += ", fps=" + _session.GetProfile().GetVideoAviSynthManualFps().ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (this._session.GetProfile().IsVideoAviSynthConvertFps())
            {
                line1 += ", convertfps=true";
            }
            line1 += ")";

            string line2 = "";
            // A second ChangeFPS line is written only for the same two exact detected rates that
            // BuildFFmpegArguments handles with -r.
            if (this._session.GetProfile().IsVideoAutoFramerateEnabled() && this.videoFrameRate != 0)
            {
                this._session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (this.videoFrameRate == (double)23.976)
                {
                    line2 = "ChangeFPS(24000/1001)";
                }
                if (this.videoFrameRate == (double)29.97)
                {
                    line2 = "ChangeFPS(30000/1001)";
                }
            }
            this._session.ShowInfo("WRITE: " + aviSynthFile);
            this._session.SetStatus("Line 1: " + line1);
            if (line2 != "")
            {
                this._session.SetStatus("Line 2: " + line2);
            }
            // The script is written with the StreamWriter defaults and overwrites any existing
            // file at that path.
            TextWriter file = new StreamWriter(aviSynthFile);
            file.WriteLine(line1);
            if (line2 != "")
            {
                file.WriteLine(line2);
            }
            file.Close();

        }
        /// <summary>
        /// Sets videoWidth and videoHeight to a target size for the chosen maximum resolution, or
        /// to 0 by 0 when the source already fits, which leaves sizing to the profile. An aspect
        /// ratio of exactly 1.333 or 1.778 gets a fixed size. Any other ratio scales the width to
        /// the limit with integer division, drops one pixel to make it even, then refits the height
        /// if it is still too tall. A maximum string that matches none of the three branches leaves
        /// the detected size in place.
        /// </summary>
        private void AutomaticResizing(double aspectRatio)
        {
            // A zero side means the size is unknown, so no target can be computed and the fields
            // stay as they are.
            if ((videoWidth == 0 || videoHeight == 0))
            {
                return;
            }
            if (this._session.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720")
            {
                if (this.videoWidth <= 1280 && this.videoHeight <= 720)
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                else
                {
                    // Exact 4:3 and 16:9 ratios, as rebuilt by ToFraction, get fixed sizes.
                    // Other ratios are scaled from the pixel size.
                    if (aspectRatio == 1.333)
                    {
                        this.videoWidth = 960;
                        this.videoHeight = 720;
                    }
                    else if (aspectRatio == 1.778)
                    {
                        this.videoWidth = 1280;
                        this.videoHeight = 720;
                    }
                    else
                    {
                        // Example: 1920x1200 gives a height of 1200 * 1280 / 1920 = 800. That is
                        // even but above 720, so the width becomes 1280 * 720 / 800 = 1152 and the
                        // result is 1152x720.
                        this.videoHeight = this.videoHeight * 1280 / this.videoWidth;
                        this.videoWidth = 1280;
                        if (this.videoHeight % 2 != 0)
                            this.videoHeight--;
                        if (this.videoHeight > 720)
                        {
                            this.videoWidth = this.videoWidth * 720 / this.videoHeight;
                            this.videoHeight = 720;
                            if (this.videoWidth % 2 != 0)
                                this.videoWidth--;
                        }
                    }
                    if (this.videoHeight % 16 != 0)
                    {
                        _session.GetProfile().IsVideoAutoResizeMod16();

                    }
                }
            }
            if (this._session.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                if (this.videoWidth <= 640 && this.videoHeight <= 480)
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                else
                {
                    if (aspectRatio == 1.333)
                    {
                        this.videoWidth = 640;
                        this.videoHeight = 480;
                    }
                    else if (aspectRatio == 1.778)
                    {
                        this.videoWidth = 640;
                        this.videoHeight = 360;
                    }
                    else
                    {
                        // Example: 720x576 gives 576 * 640 / 720 = 512. That is above 480, so the
                        // width becomes 640 * 480 / 512 = 600 and the result is 600x480.
                        this.videoHeight = this.videoHeight * 640 / this.videoWidth;
                        this.videoWidth = 640;
                        if (this.videoHeight % 2 != 0)
                            this.videoHeight--;
                        if (this.videoHeight > 480)
                        {
                            this.videoWidth = this.videoWidth * 480 / this.videoHeight;
                            this.videoHeight = 480;
                            if (this.videoWidth % 2 != 0)
                                this.videoWidth--;
                        }
                    }
                    // With mod-16 enabled, a 16:9 source whose 640x360 height is not a multiple of
                    // 16 is replaced by the fixed 624x352.
                    if (this.videoHeight % 16 != 0 && _session.GetProfile().IsVideoAutoResizeMod16() && aspectRatio == 1.778)
                    {
                        this.videoWidth = 624;
                        this.videoHeight = 352;
                    }
                }
            }
            if (this._session.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (this.videoWidth <= 320 && this.videoHeight <= 240)
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                else
                {
                    if (aspectRatio == 1.333)
                    {
                        this.videoWidth = 320;
                        this.videoHeight = 240;
                    }
                    else if (aspectRatio == 1.778)
                    {
                        this.videoWidth = 320;
                        this.videoHeight = 180;
                    }
                    else
                    {
                        // Example: 352x288 gives 288 * 320 / 352 = 261, made even to 260. That is
                        // above 240, so the width becomes 320 * 240 / 260 = 295, made even to 294,
                        // and the result is 294x240.
                        this.videoHeight = this.videoHeight * 320 / this.videoWidth;
                        this.videoWidth = 320;
                        if (this.videoHeight % 2 != 0)
                            this.videoHeight--;
                        if (this.videoHeight > 240)
                        {
                            this.videoWidth = this.videoWidth * 240 / this.videoHeight;
                            this.videoHeight = 240;
                            if (this.videoWidth % 2 != 0)
                                this.videoWidth--;
                        }
                    }
                    // This 16:9 override to 368x208 also requires the total-pixels option, unlike
                    // the 640x480 branch.
                    if (this.videoHeight % 16 != 0 && _session.GetProfile().IsVideoAutoResizeMod16() && aspectRatio == 1.778 && _session.GetProfile().IsVideoAutoResizeTotalPixels())
                    {
                        this.videoWidth = 368;
                        this.videoHeight = 208;
                    }
                }
            }
            // Reached only when no branch returned early, including when the maximum string
            // matched no branch and the size is unchanged.
            this._session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            this._session.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
        }
        private void ParseLineFFmpegProgress(string line, short pass)
        {
            // FFmpeg's Duration line is used only if MediaInfo left the length at 0. If it cannot
            // be parsed, 7200 seconds is assumed so that progress can still be computed. A profile
            // duration overrides both. Example: "  Duration: 00:45:10.50" gives 2710 seconds.
            if (videoLength == 0 && line.StartsWith("  Duration"))
            {
                this._session.SetGuiTitle("Converting (Pass " + pass + ") " + _session.GetQueueItem().GetTitle());
                this._session.SetGuiLabel("" + pass);
                Match res = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = (double.Parse(res.Groups[1].Value) * 60 * 60) + (double.Parse(res.Groups[2].Value) * 60) + double.Parse(res.Groups[3].Value);
                }
                catch (Exception)
                {
                    this._session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    videoLength = 7200;
                }
                //Added this to fix start or end options when using AVS scripts.
                if (_session.GetProfile().GetDuration() != 0)
                {
                    videoLength = _session.GetProfile().GetDuration();
                }
                this._session.SetStatus("MSG - FFmpeg - Video Length is " + videoLength.ToString() + "s");
            }
            // Reads the frame, size, bitrate and time fields from each ffmpeg status line and
            // shows them. It then turns the time into a percentage and an ETA. Any exception, such
            // as a parse failure on an unmatched field, is logged as ERROR 1000 and the line is
            // skipped.
            if (line.StartsWith("frame"))
            {
                try
                {
                    Match res = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    this._session.SetGuiMessage(res.Groups[1].Value);
                    res = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    this._session.SetGuiWarning(res.Groups[1].Value + "kB");
                    res = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    this._session.ShowGuiError(res.Groups[1].Value + "." + res.Groups[2].Value);
                    res = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    this._session.SetGuiDetail(res.Groups[1].Value + "." + res.Groups[2].Value + "s");
                    // For "time=90.52" the groups are 90 and 5, giving 90.5 seconds; only one
                    // decimal digit is read.
                    double prog = double.Parse(res.Groups[1].Value) + double.Parse(res.Groups[2].Value) * 0.1;
                    //check to see if FFmpeg has exceeded video length
                    if (prog > this.videoLength)
                    {
                        prog = this.videoLength;
                    }
                    // Example: at 90.5 s of a 181 s video, 90.5 / 181 * 100 gives 50.
                    int percent = (int)((prog / this.videoLength) * 100);
                    this._session.SetGuiProgress(percent);
                    string msg = "Converting: ";
                    if (this._session.GetQueueItem().GetTitle().Length > 30)
                        msg += this._session.GetQueueItem().GetTitle().Substring(0, 30);
                    else
                        msg += this._session.GetQueueItem().GetTitle();
                    msg += " - " + percent + "%";
                    this._session.ShowGuiNotice(msg);
                    DateTime now = DateTime.Now;
                    TimeSpan ts = now.Subtract(timeStart);
                    double timeLeftInSeconds = this.videoLength - prog;
                    // The ETA assumes the speed so far continues: remaining / done * elapsed. At
                    // 90.5 of 181 seconds after 60 s elapsed, that is 90.5 / 90.5 * 60 = 60 s,
                    // shown as 00:01:00.
                    int eta = (int)((timeLeftInSeconds / prog) * (double)ts.TotalSeconds);
                    TimeSpan tsn = new TimeSpan(0, 0, eta);
                    this._session.AppendGuiOutput(tsn.Hours.ToString("00") + ":" + tsn.Minutes.ToString("00") + ":" + tsn.Seconds.ToString("00"));
                }
                catch (Exception e)
                {
                    this._session.SetStatus("ERROR 1000 - " + e);
                }
            }
        }
        private void ParseLineNicMP4BoxProgress(string line)
        {
            Match res;
            int progInt = 0;
            // A line ending "(01/100)" marks the start of a NicMP4Box phase. The title shows
            // reading for "Importing" lines and writing for "ISO" lines.
            if (line.EndsWith("(01/100)"))
            {
                if (line.StartsWith("Importing"))
                {
                    this._session.SetGuiTitle("Muxing - Reading A/V Streams of " + _session.GetQueueItem().GetTitle());
                }
                if (line.StartsWith("ISO"))
                {
                    this._session.SetGuiTitle("Muxing - Writing A/V Streams of " + _session.GetQueueItem().GetTitle());
                }
            }
            // Every line starting with "I", which covers both phases, takes the number after the
            // first "(" as the percentage, e.g. "Importing ... (45/100)" sets 45.
            if (line.StartsWith("I"))
            {
                res = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    progInt = int.Parse(res.Groups[1].Value);
                    this._session.SetGuiProgress(progInt);

                }
                catch (Exception)
                {
                    this._session.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    progInt = 0;
                }
            }
        }
        private void ParseLineiTunes(string line)
        {
            if (line.StartsWith("iTunes Library Tool"))
            {
                this._session.SetGuiTitle("Adding Converted Video to iTunes Library");
            }
            // A line starting with "Failed" is remembered and reported by CleanUpAfterFinish after
            // the run ends.
            if (line.StartsWith("Failed"))
            {
                this._encodingFailed = true;
            }
        }

    }
}
