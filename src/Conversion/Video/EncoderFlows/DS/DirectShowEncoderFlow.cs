/*
 * Runs a two-step conversion of one queued file: step 1 runs a MediaInfo batch script on the
 * source and step 2 runs FFmpeg. Console lines from step 1 fill in the source duration, size,
 * aspect ratio and frame rate. When the "MediaInfo Command line" marker line arrives, those values
 * are normalized, an optional AviSynth script is written beside the output, a target resolution is
 * worked out, and the job is marked ready for step 2. The FFmpeg command is built as a template of
 * <%...%> placeholders chosen from the profile and then filled in. FFmpeg console lines drive the
 * progress bar, the percent notice and a remaining-time estimate through the session; cancelling
 * deletes the output and script, and finishing deletes only the script.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using Zalnetra.ShellProcess;
using System.Globalization;
using Zalnetra.Conversion.Video.EncoderFlows;
using Zalnetra.Conversion.Video.EncoderFlows.DS;

namespace Zalnetra.Conversion.Video.EncoderFlows.DS
{
    /// <summary>
    /// Engine flow whose integer state selects the tool: 1 is the MediaInfo batch script, 2 is
    /// FFmpeg, and any other value yields empty executables and arguments.
    /// </summary>
    class DirectShowEncoderFlow : EncoderBase
    {

        /// <summary>
        /// Passed with the profile's video codec to ResolveEnginePath to choose the directory that
        /// outputFile is placed in.
        /// </summary>
        private const string EngineName = "DS";
        private const string ProfileTypeMpeg4 = "MPEG-4";
        private const string VideoProfile = "Simple Profile";
        private const string VideoLevel = "Unrestricted";
        /// <summary>
        /// Compared with the profile's audio codec; only this value adds "-acodec aac", and any
        /// other codec leaves FFmpeg's audio codec unset.
        /// </summary>
        private const string AudioCodecAacLc = "AAC-LC";

        /// <summary>
        /// Taken once at construction, so every elapsed-time display and remaining-time estimate
        /// counts from when the flow was created, not from when FFmpeg started.
        /// </summary>
        DateTime startTime;
        /// <summary>
        /// Full output path; the AviSynth script path is derived from it by replacing its last four
        /// characters with ".avs".
        /// </summary>
        String outputFile;
        /// <summary>
        /// These five measurements start at -1 to mean "not reported yet"; once the MediaInfo
        /// marker line is handled, -1 becomes 0, and 0 then means unknown or "use the profile
        /// value".
        /// </summary>
        double videoTime;
        int videoWidth;
        int videoHeight;
        double videoAspectRatio;
        double videoFramerate;
        /// <summary>
        /// Set only when the MediaInfo marker line has been processed; ChangeState refuses to move
        /// from state 1 to 2 until then.
        /// </summary>
        bool JobReadyForExecution;
        /// <summary>
        /// Records that ChangeState was asked to leave state 1 before MediaInfo finished, so the
        /// marker handler can restart step 1 itself.
        /// </summary>
        bool jobInvalidExecutionOrder;
        EncodingJob session;

        public DirectShowEncoderFlow(EncodingJob session)
        {
            string outputExtension = "";
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                outputExtension = ".mp4";
            }
            this.session = session;
            this.startTime = DateTime.Now;
            // For example, a title "Clip" with codec "MPEG-4" gives "<engine dir>\Clip.mp4"; any
            // other codec gets no extension at all.
            this.outputFile = session.ResolveEnginePath(EngineName, session.GetProfile().GetVideoCodec()) + "\\" + session.GetQueueItem().GetTitle() + outputExtension;
            // All measurements begin at the -1 sentinel so the marker handler can tell missing
            // fields apart from fields that failed to parse, which are set to 0.
            this.videoTime = -1;
            this.videoWidth = -1;
            this.videoHeight = -1;
            this.videoAspectRatio = -1;
            this.videoFramerate = -1;
            this.JobReadyForExecution = false;
            this.jobInvalidExecutionOrder = false;

        }

        /// <summary>
        /// These four overrides only forward to the private helpers below, which switch on the same
        /// state numbers.
        /// </summary>
        public override string getExecutable(int state)
        {
            return getEXEargs(state);
        }

        public override string getExecutableArguements(int state)
        {
            return getARGargs(state);
        }

        /// <summary>
        /// Returns the next state to run; see changeSTATEargs for the 1 to 2 gate.
        /// </summary>
        public override int ChangeState(int state)
        {
            return changeSTATEargs(state);
        }

        public override void ParseConsoleLine(int state, string filename, String line)
        {
            parseCONargs(state, filename, line);
        }

        /// <summary>
        /// Removes the FFmpeg output and, when AviSynth is on, the generated script.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFiles();
        }

        /// <summary>
        /// On success the encoded output is kept and only the intermediate .avs script is removed.
        /// </summary>
        public override void FinishedEncoding()
        {
            DeleteIntermediateAvs();
        }

        /// <summary>
        /// Both tools are located under the folder returned by session.GetGuiTitle(); state 1 runs
        /// the batch wrapper rather than MediaInfo.exe directly, and the real MediaInfo path goes
        /// into its arguments.
        /// </summary>
        private string getEXEargs(int index)
        {
            string args = "";
            switch (index)
            {
                case 1:
                    args = session.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    args = session.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                default:
                    break;
            }
            return args;
        }

        /// <summary>
        /// States 1 and 2 share one builder, and every other state gets an empty argument string.
        /// </summary>
        private string getARGargs(int index)
        {
            string args = "";
            switch (index)
            {
                case 1:
                case 2:
                    args = getArgumentLine(index);
                    break;
                default:
                    break;
            }
            return args;
        }

        /// <summary>
        /// State 1 moves to 2 only after the MediaInfo results are complete; state 2 returns 0, and
        /// any other state is returned unchanged.
        /// </summary>
        private int changeSTATEargs(int index)
        {
            int state = index;
            switch (state)
            {
                case 1:
                    if (JobReadyForExecution == true)
                    {
                        return 2;
                    }
                    else
                    {
                        // Returns -1 instead of 2 and leaves a flag, so that parseMediaInfo calls
                        // session.RunProcess(1) once the marker line arrives.
                        jobInvalidExecutionOrder = true;
                        return -1;
                    }
                case 2:
                    // FFmpeg is the last step, so its successor is 0.
                    return 0;
                default:
                    return index;
            }
        }

        private string getArgumentLine(int index)
        {
            int state = index;
            switch (state)
            {
                case 1:
                    return getMediaInfoArguments();
                case 2:
                    return getFFmpegArguments();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Routes one console line to the parser for its step, then shows the elapsed time since
        /// construction as hh:mm:ss after every line, whether or not the line was recognized.
        /// </summary>
        private void parseCONargs(int index, string filename, String line)
        {
            // Output from the MediaInfo batch file is always parsed as step 1, whatever state
            // number the caller passed.
            if (filename.EndsWith(@"mediainfobatch.bat"))
            {
                index = 1;
            }
            
            switch (index)
            {
                case 1:
                    parseMediaInfo(line);
                    break;
                case 2:
                    parseFFmpegRead(line);
                    break;
                default:
                    break;
            }

            // For example, 3725 seconds elapsed shows as "01:02:05"; Hours is the hours component,
            // so runs of a day or more wrap.
            DateTime endTime = DateTime.Now;
            TimeSpan elapsedTime = endTime.Subtract(startTime);
            session.WriteGuiOutput(elapsedTime.Hours.ToString("00") + ":" + elapsedTime.Minutes.ToString("00") + ":" + elapsedTime.Seconds.ToString("00"));
        }

        /// <summary>
        /// Each deletion has its own try, so a failure to remove the output still lets the .avs
        /// removal run; failures become two warnings each and nothing is thrown.
        /// </summary>
        public void DeleteOutputFiles()
        {
            string tmp = this.outputFile;
            try
            {
                session.ShowInfo("DELETE: " + tmp);
                FileDeleter.DeleteFile(tmp);
            }catch(Exception e)
            {
                session.ShowWarning("ERROR 0002 - Could not delete the following file: " + tmp);
                session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
            }

            if (session.GetProfile().IsVideoAviSynthEnabled())
            {
                string tmp2 = this.outputFile;
                // Cutting four characters assumes the output ends in a four-character extension
                // such as ".mp4".
                tmp2 = tmp2.Substring(0, tmp2.Length - 4) + ".avs";
                try
                {
                    session.ShowInfo("DELETE: " + tmp2);
                    FileDeleter.DeleteFile(tmp2);
                }
                catch (Exception e)
                {
                    session.ShowWarning("ERROR 0002 - Could not delete the following file: " + tmp2);
                    session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
                }
            }
        }

        /// <summary>
        /// Same .avs path rule and warning handling as DeleteOutputFiles, without touching the
        /// encoded output.
        /// </summary>
        public void DeleteIntermediateAvs()
        {
            if (session.GetProfile().IsVideoAviSynthEnabled())
            {
                string tmp = this.outputFile;
                tmp = tmp.Substring(0, tmp.Length - 4) + ".avs";
                try
                {
                    session.ShowInfo("DELETE: " + tmp);
                    FileDeleter.DeleteFile(tmp);
                }
                catch (Exception e)
                {
                    session.ShowWarning("ERROR 0002 - Could not delete the following file: " + tmp);
                    session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + e);
                }
            }
        }

        /// <summary>
        /// Produces three quoted arguments for the batch file: the MediaInfo.exe path, the
        /// parameters.txt path and the source file.
        /// </summary>
        private string getMediaInfoArguments()
        {
            string args = "";
            args = "\"" + session.GetGuiTitle() + @"\Tools\MediaInfo\MediaInfo.exe"+"\" ";
            args += "\"" + session.GetGuiTitle() + @"\Tools\MediaInfo\parameters.txt" + "\" \"<%inputfile%>\"";
            // Quotes are removed from the source path because the placeholder is already wrapped
            // in quotes.
            args = args.Replace("<%inputfile%>", StripQuotes(session.GetQueueItem().GetFile()));
            return args;
        }

        /// <summary>
        /// Removes every double quote so a value can sit inside the quoted placeholders; null is
        /// passed through as null.
        /// </summary>
        private static string StripQuotes(string value)
        {
            return value == null ? null : value.Replace("\"", "");
        }

        /// <summary>
        /// Builds the command in two passes: first it appends only the options the profile enables,
        /// each with a &lt;%name%&gt; placeholder, and then it replaces every placeholder with its
        /// value. A Replace on a placeholder that was never appended does nothing.
        /// </summary>
        private string getFFmpegArguments()
        {
            string args = "";
            // Ok, lets setup the input file
            args = "-y -i \"<%inputfile%>\" ";
            // container used <- for mp4 containers
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                // The MP4 container is forced only for the MPEG-4 codec.
                args += "-f mp4 ";
            }

            // title 
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                // The timestamp is the local time at which the arguments are built, formatted as
                // "yyyy-MM-dd HH:mm:ss".
                args += "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // video stream, were using mpeg4
            if (session.GetQueueItem().GetFile().EndsWith(".avs") || session.GetProfile().IsVideoAviSynthEnabled())
            {
                // For MPEG-4, AviSynth or .avs input uses the mpeg4 encoder and other input uses
                // xvid; any other codec adds no -vcodec.
                if (session.GetProfile().GetVideoCodec() == "MPEG-4")
                {
                    args += "-vcodec mpeg4 ";
                }
            }
            else
            {
                if (session.GetProfile().GetVideoCodec() == "MPEG-4")
                {
                    args += "-vcodec xvid ";
                }
            }

            // crop & resizing
            if (session.GetProfile().HasVideoCrop())
            {
                args += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            if (session.GetProfile().HasVideoPad())
            {
                args += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // -s is added when the profile fixes dimensions or when a nonzero measured size
            // survived parseMediaInfo; the value itself prefers the measured size.
            if (session.GetProfile().HasVideoDimensions() || ((videoWidth != 0) && (videoHeight != 0)))
            {
                args += "-s <%resolution%> ";
            }

            // framerate. if autogen, then use the source framerate, otherwise use manual framerate, ignore if its zero
            // FPS's that are standard to MediaInfo: 
            // 23.976, 25, 29.97, 50, 59,94
            // FPS's that are non-standard to MediaInfo:
            // can be custom defined using the non-autogen settings
            if (session.GetProfile().IsVideoAutoFramerateEnabled() && videoFramerate != 0)
            {
                session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                // Exact double equality, so only these two rates get an NTSC fraction; any other
                // detected rate adds no -r and also skips the manual rate below.
                if (videoFramerate == 23.976)
                {
                    args += "-r 24000/1001 ";
                }
                if (videoFramerate == 29.97)
                {
                    args += "-r 30000/1001 ";
                }
            }
            else if (session.GetProfile().GetVideoFramerate() != 0)
            {
                // The manual rate is used only when automatic frame rate is off or no source rate
                // was detected.
                args += "-r <%framerate%> ";
            }

            // video bitrate
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                // The bitrate option is added only for MPEG-4 and is in kilobits, so 800 becomes
                // "-b 800k".
                args += "-b <%vbitrate%>k ";
            }

            // aspect ratio
            if (session.GetProfile().GetVideoAspectRatio() != "Original")
            {
                // Any aspect setting other than "Original" is passed to FFmpeg as it stands.
                args += "-aspect <%aspect%> ";
            }

            // setup clipping
            if (session.GetProfile().GetPosition() != 0)
            {
                args += "-ss <%position%> ";
            }

            if (session.GetProfile().GetDuration() != 0)
            {
                args += "-t <%duration%> ";
            }

            // buffer - bufsize, minrate, maxrate, keyint
            if (session.GetProfile().GetVideoBufferSize() != 0)
            {
                args += "-bufsize <%bufsize%>k ";
            }

            if (session.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                args += "-minrate <%minrate%>k ";
            }

            if (session.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                args += "-maxrate <%maxrate%>k ";
            }

            if (session.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                args += "-g <%keyint%> ";
            }

            // OPTIONAL - custom cli additions - last video
            if (session.GetProfile().GetVideoCli() != "")
            {
                // Custom video options are inserted as they stand, without quoting, after all the
                // generated video options.
                args += "<%videocli%> ";
            }

            // OPTIONAL - threads
            if (session.GetProfile().GetVideoThreads() != 1)
            {
                // Thread count 1 is treated as the default and omitted.
                args += "-threads <%threads%> ";
            }

            // Audio Codec
            if (session.GetProfile().GetAudioCodec() == AudioCodecAacLc)
            {
                args += "-acodec aac ";
            }

            // OPTIONAL, Shouldnt be in the mix unless the user changed it / stereo setting
            if (session.GetProfile().GetAudioChannels() != 0)
            {
                // A value of 0 for channels or sample rate means "keep the source", so the option
                // is left out.
                args += "-ac <%stereo%> ";
            }

            // OPTIONAL, Shouldnt be in the mix unless the user changed it / sampling rate
            if (session.GetProfile().GetAudioSampleRate() != 0)
            {
                args += "-ar <%samplerate%> ";
            }

            // Standard Audio Bitrate
            args += "-ab <%abitrate%>k ";

            // volume, only when changed from the default
            if (session.GetProfile().GetAudioVolume() != 100)
            {
                // 100 is treated as unchanged; the -ab option above is always present.
                args += "-vol <%volume%> ";
            }

            // OPTIONAL - custom additions - last audio 
            if (session.GetProfile().GetAudioCli() != "")
            {
                args += "<%audiocli%> ";
            }

            // output file is the last argument
            args += "\"<%outputfile%>\"";

            // now parse the arguments

            string inputfile;

            // With AviSynth on, FFmpeg reads the generated script beside the output instead of the
            // queued file.
            if (session.GetProfile().IsVideoAviSynthEnabled())
            {
                inputfile = this.outputFile;
                inputfile = inputfile.Substring(0, inputfile.Length - 4) + ".avs";
                args = args.Replace("<%inputfile%>", StripQuotes(inputfile));
            }
            else
            {
                args = args.Replace("<%inputfile%>", StripQuotes(session.GetQueueItem().GetFile()));
            }
            string title = session.GetQueueItem().GetTitle();
            // Quotes are removed from the title because it sits inside "-title \"...\"".
            args = args.Replace("<%title%>", title == null ? null : title.Replace("\"", ""));
            
            args = args.Replace("<%vbitrate%>", session.GetProfile().GetVideoBitrate().ToString());

            // Resizing settings
            if ((videoWidth != 0) && (videoHeight != 0))
            {
                // A measured or auto-resized size such as 320x180 wins over the profile; if either
                // side is 0, the profile's width and height are used.
                args = args.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
            }
            else
            {
                args = args.Replace("<%resolution%>", session.GetProfile().GetVideoWidth().ToString() + "x" + session.GetProfile().GetVideoHeight().ToString());
            }
            args = args.Replace("<%aspect%>", session.GetProfile().GetVideoAspectRatio());

            CultureInfo ci = new CultureInfo("en-US");
            NumberFormatInfo nfi = ci.NumberFormat;
            // en-US formatting keeps a '.' decimal separator, so 23.976 stays "23.976" on machines
            // whose culture uses commas.
            string framerateField = session.GetProfile().GetVideoFramerate().ToString(nfi);
            args = args.Replace("<%framerate%>", framerateField);

            //Cropping
            args = args.Replace("<%croptop%>", session.GetProfile().GetVideoCropTop().ToString());
            args = args.Replace("<%cropbottom%>", session.GetProfile().GetVideoCropBottom().ToString());
            args = args.Replace("<%cropleft%>", session.GetProfile().GetVideoCropLeft().ToString());
            args = args.Replace("<%cropright%>", session.GetProfile().GetVideoCropRight().ToString());

            //Padding
            args = args.Replace("<%padtop%>", session.GetProfile().GetVideoPadTop().ToString());
            args = args.Replace("<%padbottom%>", session.GetProfile().GetVideoPadBottom().ToString());
            args = args.Replace("<%padleft%>", session.GetProfile().GetVideoPadLeft().ToString());
            args = args.Replace("<%padright%>", session.GetProfile().GetVideoPadRight().ToString());

            //General Video Settings
            args = args.Replace("<%bufsize%>", session.GetProfile().GetVideoBufferSize().ToString());
            args = args.Replace("<%minrate%>", session.GetProfile().GetVideoMinimumBitrate().ToString());
            args = args.Replace("<%maxrate%>", session.GetProfile().GetVideoMaximumBitrate().ToString());
            args = args.Replace("<%keyint%>", session.GetProfile().GetVideoKeyframeInterval().ToString());
            args = args.Replace("<%videocli%>", session.GetProfile().GetVideoCli());
            args = args.Replace("<%threads%>", session.GetProfile().GetVideoThreads().ToString());

            // Clipping
            args = args.Replace("<%position%>", session.GetProfile().GetPosition().ToString());
            args = args.Replace("<%duration%>", session.GetProfile().GetDuration().ToString());

            // Audio Streams
            int boffset = session.GetProfile().GetAudioBitrate();
            args = args.Replace("<%abitrate%>", boffset.ToString());
            args = args.Replace("<%stereo%>", session.GetProfile().GetAudioChannels().ToString());
            args = args.Replace("<%samplerate%>", session.GetProfile().GetAudioSampleRate().ToString());
            // FFmpeg's -vol uses 256 as unity, so a profile volume of 150 becomes 384 and 50
            // becomes 128; the fraction is truncated by the int cast.
            double vol = ((double)session.GetProfile().GetAudioVolume() / (double)100) * (double)256;
            int offs = (int)vol;
            args = args.Replace("<%volume%>", offs.ToString());
            args = args.Replace("<%audiocli%>", session.GetProfile().GetAudioCli());

            // Output file
            args = args.Replace("<%outputfile%>", StripQuotes(this.outputFile));

            // Options appear in build order and the quoted output path comes last.
            return args;
        }

        /// <summary>
        /// Handles one "Key=value" line from MediaInfo. A failed match leaves an empty group, so
        /// Parse throws and the field is set to 0, which is kept apart from -1 (never seen).
        /// </summary>
        private void parseMediaInfo(string line)
        {
            if (line.StartsWith("PlayTime"))
            {
                session.SetGuiTitle("Accessing Video Properties");

                // The '.' is unescaped and matches any character; for "PlayTime=00:01:30.500" this
                // gives 0*3600 + 1*60 + 30 = 90 seconds, and the fraction is dropped.
                Match m = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    videoTime = double.Parse(m.Groups[1].Value) * 60 * 60 + double.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoTime = 0;
                }

                // A nonzero clip duration replaces the measured length, so progress percentages
                // are relative to the clipped part.
                if (session.GetProfile().GetDuration() != 0)
                {
                    videoTime = session.GetProfile().GetDuration();
                }
            }
            //Example format: Width=640
            if (line.StartsWith("Width"))
            {
                Match m = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoWidth = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    videoWidth = 0;
                }
            }
            //Example format: Height=480
            if (line.StartsWith("Height"))
            {
                Match m = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoHeight = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    videoHeight = 0;
                }
            }
            //Example format: AspectRatio=1.333
            if (line.StartsWith("AspectRatio"))
            {
                Match m = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // Whole part plus digits scaled by their count, e.g. "AspectRatio=1.333" gives
                    // 1 + 333/1000 = 1.333.
                    videoAspectRatio = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    videoAspectRatio = 0;
                }
            }
            //Example format: FrameRate=29.970
            if (line.StartsWith("FrameRate"))
            {
                Match m = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // "FrameRate=29.970" gives 29 + 970/1000; the result is later compared exactly
                    // against 23.976 and 29.97.
                    videoFramerate = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    videoFramerate = 0;
                }
            }

            // This line is treated as the end of MediaInfo's output: the values are logged,
            // normalized and acted on, and the job is then released.
            if (line.StartsWith("MediaInfo Command line"))
            {
                // Initialize Information Reporting
                session.SetGuiTitle("Converting " + session.GetQueueItem().GetTitle());
                session.SetGuiProgress(0);

                session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                session.SetStatus("MSG - Converter - Version: " + session.GetGuiStatus());

                session.SetStatus("MSG - Converter - Profile: " + session.GetProfile().GetName());
                // These status lines are written before the normalization below, so unreported
                // fields appear as -1.
                session.SetStatus("MSG - MediaInfo - Length: " + videoTime.ToString() + "s");
                session.SetStatus("MSG - MediaInfo - Width: " + videoWidth.ToString() + " pixels");
                session.SetStatus("MSG - MediaInfo - Height: " + videoHeight.ToString() + " pixels");
                session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + videoAspectRatio.ToString());
                session.SetStatus("MSG - MediaInfo - Framerate: " + videoFramerate.ToString() + " fps");

                // Remembered before -1 turns into 0, because afterwards a missing size cannot be
                // told apart from a parse failure.
                bool mediaInfoWidthHeightError = false;
                if (videoWidth == -1 || videoHeight == -1)
                {
                    mediaInfoWidthHeightError = true;
                }

                // From here on, 0 is the single "unknown" value that the FFmpeg builder and the
                // resize check test for.
                if (videoTime == -1)
                {
                    videoTime = 0;
                }
                if (videoWidth == -1)
                {
                    videoWidth = 0;
                }
                if (videoHeight == -1)
                {
                    videoHeight = 0;
                }

                if (videoAspectRatio == -1)
                {
                    videoAspectRatio = 0;
                }

                if (videoFramerate == -1)
                {
                    videoFramerate = 0;
                }

                // The script is written using the measured frame rate before resizing changes any
                // fields.
                if (session.GetProfile().IsVideoAviSynthEnabled())
                {
                    createAVSynthScript();
                }
                // Without auto-resize the measured size is dropped, so the FFmpeg command falls
                // back to the profile dimensions.
                if (session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    automaticResizingCheck(videoAspectRatio);
                }
                else
                {
                    videoWidth = 0;
                    videoHeight = 0;
                }

                // Runs after automaticResizingCheck, which returns early on a zero size, so a
                // missing size becomes the max-resolution setting with no further adjustment.
                if (mediaInfoWidthHeightError && session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    // For example, "320x240" splits into width 320 and height 240; a value with no
                    // 'x' or with non-numbers sets both to 0.
                    string[] words = session.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        videoWidth = int.Parse(words[0]);
                        videoHeight = int.Parse(words[1]);
                        session.SetStatus("MSG - Converter - Width: " + videoWidth.ToString() + " pixels");
                        session.SetStatus("MSG - Converter - Height: " + videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        session.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        videoWidth = 0;
                        videoHeight = 0;
                    }
                }

                // This must be set before RunProcess(1) so that the repeated ChangeState(1) call
                // now returns 2.
                JobReadyForExecution = true;
                if (jobInvalidExecutionOrder)
                {
                    session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    jobInvalidExecutionOrder = false;
                    // The earlier ChangeState(1) returned -1, so step 1 is started again here to
                    // move the job forward.
                    session.RunProcess(1);
                }
            }

        }

        /// <summary>
        /// Turns fractional digits into their value, e.g. "333" becomes 333/10^3 = 0.333 and "5"
        /// becomes 0.5.
        /// </summary>
        private double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// Writes one DirectShowSource line, and optionally a ChangeFPS line, to the .avs path
        /// taken from outputFile; the file is opened with StreamWriter(path), which replaces an
        /// existing file.
        /// </summary>
        private void createAVSynthScript()
        {
            string outputFilename = this.outputFile;
            outputFilename = outputFilename.Substring(0, outputFilename.Length - 4) + ".avs";
            // The source path is put inside quotes as it stands, without StripQuotes.
            string avsLine1 = "DirectShowSource(\"" + session.GetQueueItem().GetFile() + "\"";
            if (session.GetProfile().IsVideoAviSynthAutoFps() && videoFramerate != 0)
            {
                // An automatic fps is added only when a rate was detected, and a manual fps only
                // when it is nonzero; invariant formatting keeps the '.' separator.
                avsLine1 += ", fps=" + videoFramerate.ToString(CultureInfo.InvariantCulture);
            }
            if (!session.GetProfile().IsVideoAviSynthAutoFps() && session.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                avsLine1 += ", fps=" + session.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }
            if (session.GetProfile().IsVideoAviSynthConvertFps())
            {
                avsLine1 += ", convertfps=true";
            }
            avsLine1 += ")";

            string avsLine2 = "";
            // Uses the same exact 23.976 and 29.97 tests as the FFmpeg builder, so other rates get
            // no second line.
            if (session.GetProfile().IsVideoAutoFramerateEnabled() && videoFramerate != 0)
            {
                session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (videoFramerate == 23.976)
                {
                    avsLine2 = "ChangeFPS(24000/1001)";
                }
                if (videoFramerate == 29.97)
                {
                    avsLine2 = "ChangeFPS(30000/1001)";
                }
            }

            session.ShowInfo("WRITE: " + outputFilename);
            session.SetStatus("Line 1: " + avsLine1);
            
            if (avsLine2 != "")
            {
                session.SetStatus("Line 2: " + avsLine2);
            }

            // The status log gets the script lines above before the file itself is written.
            System.IO.TextWriter avsscript = new System.IO.StreamWriter(outputFilename);
            avsscript.WriteLine(avsLine1);
            if (avsLine2 != "")
            {
                avsscript.WriteLine(avsLine2);
            }
            avsscript.Close();

        }

        /// <summary>
        /// Adjusts videoWidth and videoHeight only when the max resolution is "320x240"; for any
        /// other setting it just logs the size unchanged.
        /// </summary>
        private void automaticResizingCheck(double aspectRatio)
        {
            // A zero side means unknown, so no resize or status message is produced.
            if (videoWidth == 0 || videoHeight == 0)
            {
                return;
            }

            // 320x240 is a special case to be dealt with first. Due to the bitrate and 
            // insane need for compression, we can in "some cases" go from 320x240 to a 
            // lower resolution with responidble bitrate allocation as mind boggling as it
            // sounds.
            if (session.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                // Setting both sides to 0 makes the FFmpeg builder use the profile size instead of
                // upscaling.
                if (videoWidth <= 320 && videoHeight <= 240)
                {
                    // do nothing because we dont resize up
                    videoWidth = 0;
                    videoHeight = 0;
                    return;
                }

                // Compared exactly against the values produced by ToFraction, so only a
                // reported "1.333" or "1.778" matches.
                if (aspectRatio == 1.333)
                {
                    // 4:3 <-> 320x240
                    videoWidth = 320;
                    videoHeight = 240;
                }
                else if (aspectRatio == 1.778)
                {
                    // 16:9 <-> 320x180
                    videoWidth = 320;
                    videoHeight = 180;
                }
                else
                {
                    // Special Resolutions, our job is to deal with these.
                    // first pass width to 320, then divide accordingly to the aspect ratio
                    // to adjust height.
                    videoHeight = videoHeight * 320 / videoWidth;
                    videoWidth = 320;

                    // now we make adjustments to fit the newly calculated viewing resolution
                    // lets round this collumn to even numbers
                    if (videoHeight % 2 != 0)
                    {
                        // Example: 720x480 at aspect 1.5 gives height 480*320/720 = 213 in integer
                        // math, rounded down to even 212, so the result is 320x212.
                        videoHeight -= 1;
                    }

                    if (videoHeight > 240)
                    {
                        // Example: 480x640 gives height 426 above; since that is over 240, width
                        // becomes 320*240/426 = 180, which is already even, so the result is
                        // 180x240.
                        videoWidth = videoWidth * 240 / videoHeight;
                        videoHeight = 240;

                        // lets round this collumn to even numbers
                        if (videoWidth % 2 != 0)
                        {
                            videoWidth -= 1;
                        }
                    }
                }

                // Applies only after 16:9 sizing with mod-16 and total-pixel options on; 180 % 16
                // = 4, so 320x180 becomes 368x208.
                if ((videoHeight % 16) != 0 && session.GetProfile().IsVideoAutoResizeMod16() && aspectRatio == 1.778 && session.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    // for 320x180 <-> 368x208, our aspect hacking location.
                    videoWidth = 368;
                    videoHeight = 208;
                }
            }

            // Logs the final size; when both are 0, FFmpeg falls back to the profile size.
            session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            session.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
        }

        /// <summary>
        /// Reads FFmpeg's stderr: a Duration line gives the length only if MediaInfo left it at 0,
        /// and each "frame" line updates the counters, percent and remaining time.
        /// </summary>
        private void parseFFmpegRead(string line)
        {
            // Checks videoTime == 0, so a length already known from MediaInfo or a clip duration
            // is not overwritten.
            if (videoTime == 0 && line.StartsWith("  Duration"))
            {
                session.SetGuiTitle("Converting " + session.GetQueueItem().GetTitle());
                Match m = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoTime = double.Parse(m.Groups[1].Value) * 60 * 60 + double.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // If the header cannot be parsed, 7200 seconds is assumed so the percentage
                    // math still has a divisor.
                    videoTime = 7200;
                }
                if (session.GetProfile().GetDuration() != 0)
                {
                    videoTime = session.GetProfile().GetDuration();
                }
                session.SetStatus("MSG - FFmpeg - Video Length is " + videoTime.ToString() + "s");
            }

            // Any missing field makes a group empty, so double.Parse throws and the whole update
            // is logged as ERROR 1000 rather than stopping the encode.
            if (line.StartsWith("frame"))
            {
                try
                {
                    session.SetGuiLabel("1");

                    Match m = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    session.SetGuiMessage(m.Groups[1].Value);

                    m = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    session.SetGuiWarning(m.Groups[1].Value + "kB");

                    m = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    session.ShowGuiError(m.Groups[1].Value + "." + m.Groups[2].Value);

                    // The '.' is unescaped; "time=12.3" gives 12 + 3*0.1 = 12.3 seconds, and only
                    // the first fractional digit is read.
                    m = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    session.SetGuiDetail(m.Groups[1].Value + "." + m.Groups[2].Value + "s");

                    // we'll calculate the time along the process as well
                    double currentTime = double.Parse(m.Groups[1].Value) + double.Parse(m.Groups[2].Value) * .1;


                    // Clamped so the percent never goes above 100 when FFmpeg reports slightly
                    // past the expected length.
                    if (currentTime > videoTime)
                    {
                        currentTime = videoTime;
                    }

                    // For example, 45 of 90 seconds gives (45/90)*100 = 50; the cast truncates.
                    int percent = (int)((currentTime / videoTime) * 100);

                    session.SetGuiProgress(percent);

                    string outstatus = "Converting: ";
                    // Titles longer than 30 characters are cut to their first 30 for the notice.
                    if (session.GetQueueItem().GetTitle().Length > 30)
                    {
                        outstatus += session.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        outstatus += session.GetQueueItem().GetTitle();
                    }
                    outstatus += " - " + percent.ToString() + "%";
                    session.ShowGuiNotice(outstatus);

                    // and time estimation
                    DateTime endTime = DateTime.Now;
                    TimeSpan elapsedTime = endTime.Subtract(startTime);

                    double timeRemaining = videoTime - currentTime;

                    // Scales elapsed wall time by remaining/encoded media time; after 30 s with 45
                    // of 90 s done, (45/45)*30 = 30 s, shown as "00:00:30".
                    int seconds = (int)((timeRemaining / currentTime) * elapsedTime.TotalSeconds);

                    TimeSpan fsTime = new TimeSpan(0, 0, seconds);
                    session.AppendGuiOutput(fsTime.Hours.ToString("00") + ":" + fsTime.Minutes.ToString("00") + ":" + fsTime.Seconds.ToString("00"));

                }
                catch (Exception ex)
                {
                    // Parse failures on a progress line land here and the next line is tried on
                    // its own.
                    session.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
        }

    }
}
