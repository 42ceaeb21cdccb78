using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Zalnetra.ShellProcess;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
{
    /// <summary>
    /// Flow for one queued item: state 1 runs MediaInfo to read the source's properties, state 2
    /// runs FFmpeg with arguments built from those properties and the profile. The fields below
    /// carry results from the first state into the second.
    /// </summary>
    class Ps3EncoderFlow2 : EncoderBase
    {
        private const string DeviceName = "PS3";
        private const string FormatMpeg1 = "MPEG-1";
        private const string FormatMpeg2Ps = "MPEG-2 PS";
        private const string FormatMpeg2Ts = "MPEG-2 TS";
        private const string FormatMpeg4 = "MPEG-4";
        private const string FormatMpeg4Avc = "MPEG-4 AVC";
        private const string FormatFlv = "FLV";
        private const string ProfileSimple = "Simple Profile";
        private const string ProfileBaseline = "Baseline Profile";
        private const string ProfileMain = "Main Profile";
        private const string LevelUnrestricted = "Unrestricted";
        private const string LevelMain = "Main Level";
        private const string LevelHigh = "High Level";
        private const string Level13 = "Level 1.3";
        private const string Level30 = "Level 3";
        private const string Level31 = "Level 3.1";
        private const string Level40 = "Level 4";
        private const string Level41 = "Level 4.1";
        private const string Level42 = "Level 4.2";
        private const string AudioMp2 = "MP2";
        private const string AudioMp3 = "MP3";
        private const string AudioAacLc = "AAC-LC";

        private DateTime startTime;  //used for forming console output
        private string outputFile; //the complete output file
        /// <summary>
        /// The five media fields start at -1 to mean "not reported yet". They become 0 when
        /// MediaInfo finishes or a value fails to parse, so later code only ever tests for 0.
        /// </summary>
        private double videoLength;
        private int videoWidth;
        private int videoHeight;
        private double aspectRatio;
        private double frameRate;
        private bool mediaInfoDone;
        /// <summary>
        /// Set when the runner asks to leave state 1 before MediaInfo's final line has been parsed.
        /// That line then starts state 1 again.
        /// </summary>
        private bool needsRestart;
        private EncodingJob job;

        public Ps3EncoderFlow2(EncodingJob session)
        {
            //vars
            string extension=""; //extension

            //get extension
            if(session.GetProfile().GetVideoCodec() == "MPEG-1") { extension = ".mpg"; }
            // MPEG-1 and MPEG-2 PS share ".mpg"; for MPEG-2 TS the ".ts" name picks FFmpeg's
            // container. The ".avs" path built elsewhere cuts the last four characters.
            if (session.GetProfile().GetVideoCodec() == "MPEG-2 PS") { extension = ".mpg"; }
            if (session.GetProfile().GetVideoCodec()=="MPEG-2 TS") { extension=".ts"; }
            if (session.GetProfile().GetVideoCodec() == "MPEG-4") { extension = ".mp4"; }
            if (session.GetProfile().GetVideoCodec()=="MPEG-4 AVC") { extension=".mp4"; }
            if (session.GetProfile().GetVideoCodec() == "FLV") { extension = ".flv"; }

            //set defaults
            job= session;
            startTime = DateTime.Now;  //used for forming console output
            // The output path is fixed once here. Cancel cleanup, the script path and the
            // <%outputfile%> value all derive from this string.
            outputFile = job.ResolveEnginePath("PS3", job.GetProfile().GetVideoCodec()) + "\\" + job.GetQueueItem().GetTitle() + extension;

            //media info vars - -1=invalid
            videoLength = -1;
            videoWidth = -1; //width
            videoHeight = -1; //height
            aspectRatio = -1; //aspect ratio
            frameRate = -1; //framerate
            mediaInfoDone = false; //is mediainfo complete
            needsRestart = false; //do we need to restart
        }

        //Encoder Class Override Methods
        public override string getExecutable(int state)
        { return GetExecutablePath(state); }

        public override string getExecutableArguements(int state)
        { return GetArguments(state); }

        /// <summary>
        /// The runner calls this after each process exits. It returns the next state, -1 to stop,
        /// or 0 when the work is done.
        /// </summary>
        public override int ChangeState(int state)
        { return GetNextState(state); }


        /// <summary>
        /// Passes the process's file name so that MediaInfo output is recognised whatever state the
        /// runner reports.
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line)
        { HandleConsoleLine(state, filename, line); }

        public override void CanceledEncoding()
        { DeleteOutputFiles(); }

        public override void FinishedEncoding()
        { DeleteScriptFile(); }

        /// <summary>
        /// getExecutable - return the path to the executable
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetExecutablePath(int state)
        {
            string path = "";

            //return
            switch (state)
            {
                case 1: path = job.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat"; break;
                case 2: path = job.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe"; break;
            }

            return path;
        }

        /// <summary>
        /// getExecutableArguements - Gets the string of parameters to pass to an executable
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetArguments(int state)
        {
            string args="";

            //return
            switch (state)
            {
                case 1:
                case 2: args = BuildArguments(state); break;
            }

            return args;
        }

        /// <summary>
        /// ChangeState - returns the new state or -1 for done
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int GetNextState(int state)
        {
            switch (state)
            {
                // Leaving state 1 is only allowed once the final MediaInfo line has set
                // mediaInfoDone. Without that, FFmpeg would start with width, height and frame
                // rate still at -1.
                case 1: if (mediaInfoDone)
                    {
                        return 2;
                    }
                    else
                    {
                        // Stops for now and flags a restart. The MediaInfo completion handler sees
                        // the flag and reruns state 1.
                        needsRestart = true;
                        return -1;
                    }
                // After FFmpeg, 0 ends the flow.
                case 2: return 0;
                // Unknown states are returned unchanged.
                default: return state;
            }
        }

        /// <summary>
        /// getExecutableArguements2 - returns the cmdline values
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string BuildArguments(int state)
        {
            switch (state)
            {
                case 1: return GetMediaInfoArguments();
                case 2: return GetFfmpegArguments();
            }
            return "";
        }

        /// <summary>
        /// ParseConsoleLine - Edits and dispatches console lines
        /// </summary>
        /// <param name="state"></param>
        /// <param name="filename"></param>
        /// <param name="line"></param>
        private void HandleConsoleLine(int state, string filename, string line)
        {
            //alter state
            if (filename.EndsWith("mediainfobatch.bat"))
            {
                // Lines from the MediaInfo batch file are always routed to the MediaInfo parser,
                // even if the runner passes a different state.
                state=1;
            }

            //parse all messages
            switch (state)
            {
                case 1: ParseMediaInfoLine(line); break; //MediaInfo
                case 2: ParseFfmpegLine(line); break; //Conversion
            }

            //Get Difference
            //time spent converting
            DateTime now = DateTime.Now;
            // Elapsed time is shown as hh:mm:ss. Hours is the 0-23 component of the TimeSpan, so a
            // run of 25 hours shows as 01.
            TimeSpan elapsed = now.Subtract(startTime);

            EncodingJob target = job;
            string[] parts=new string[5];
            parts[0]=elapsed.Hours.ToString("00");
            parts[1]=":";
            parts[2]=elapsed.Minutes.ToString("00");
            parts[3]=":";
            parts[4]=elapsed.Seconds.ToString("00");
            target.WriteGuiOutput(string.Concat(parts));

        }

        /// <summary>
        /// Deletes the output file and the avisynth file when the encoding is canceled
        /// </summary>
        public void DeleteOutputFiles()
        {
            //delete the video file.
            string file = outputFile;
            // Each file gets its own try block, so a failure to delete the video still lets the
            // script deletion run.
            try
            {
                job.ShowInfo("DELETE: " + file);
                Zalnetra.ShellProcess.FileDeleter.DeleteFile(file);
            }
            catch (Exception ex)
            {
                //send to observers
                job.ShowWarning("ERROR 0002 - Could not delete the following file: " + file);
                job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
            }

            //check avisynth
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                //file
                string avsFile = outputFile;
                // Swaps the four-character extension for ".avs". For example, C:\out\clip.mpg
                // becomes C:\out\clip.avs, the same path WriteAviSynthFile writes.
                avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";

                //delete temp avs
                try
                {
                    job.ShowInfo("DELETE: " + avsFile);
                    Zalnetra.ShellProcess.FileDeleter.DeleteFile(avsFile);
                }
                catch (Exception ex2)
                {
                    //send to observers
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsFile);
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex2.ToString());
                }
            }
        }

        /// <summary>
        /// Deletes avisynth files when done.
        /// </summary>
        public void DeleteScriptFile()
        {
            //check avisynth
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                //file
                string avsFile = outputFile;
                avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";

                //delete temp avs
                try
                {
                    job.ShowInfo("DELETE: " + avsFile);
                    Zalnetra.ShellProcess.FileDeleter.DeleteFile(avsFile);
                }
                catch (Exception ex)
                {
                    //send to observers
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsFile);
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
                }
            }

        }

        /// <summary>
        /// MediaInfo Cmdline Option
        /// </summary>
        /// <returns></returns>
        private string GetMediaInfoArguments()
        {
            //vars
            string args="";

            //run args
            args = "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";

            //parameters
            args += "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";

            //replace inputfile var only
            args=args.Replace("<%inputfile%>", job.GetQueueItem().GetFile());

            //return
            return args;
        }

        /// <summary>
        /// Ffmpeg cmdline option
        /// </summary>
        /// <returns></returns>
        private string GetFfmpegArguments()
        {
            // The command is built in two passes. First every option is appended with <%name%>
            // placeholders, then each placeholder is replaced. Replacing a placeholder that was
            // never appended does nothing.
            string args = "";

            //append the input file parameter for normal files
            args = "-y -i \"<%inputfile%>\" ";

            //then file format
            if (job.GetProfile().GetVideoCodec() == "MPEG-1") { args += "-f mpeg "; }
            if (job.GetProfile().GetVideoCodec() == "MPEG-2 PS") { args += "-f vob "; }
            // Transport stream output gets no -f option, so FFmpeg decides the container itself.
            if (job.GetProfile().GetVideoCodec() == "MPEG-2 TS") { args += ""; }
            if (job.GetProfile().GetVideoCodec() == "MPEG-4") { args += "-f mp4 "; }
            if (job.GetProfile().GetVideoCodec() == "MPEG-4 AVC") { args += "-f mp4 "; }
            if (job.GetProfile().GetVideoCodec() == "FLV") { args += "-f flv "; }

            //append the video title and tag option for MPEG-4
            if (job.GetProfile().GetVideoCodec() == "MPEG-4" || job.GetProfile().GetVideoCodec() == "MPEG-4 AVC")
            {
                // The timestamp is taken when the arguments are built, not when encoding starts.
                args = args + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            //append the video codec parameter
            if (job.GetQueueItem().GetFile().EndsWith(".avs") || job.GetProfile().IsVideoAviSynthEnabled())
            {
                // When the input is an AviSynth script, the mpeg4 encoder is named instead of
                // xvid.
                if (job.GetProfile().GetVideoCodec() == "MPEG-4") { args += "-vcodec mpeg4 "; }
            }
            else //not avisynth
            {
                if (job.GetProfile().GetVideoCodec() == "MPEG-4") { args += "-vcodec xvid "; }
            }

            //use internal codec
            if (job.GetProfile().GetVideoCodec() == "MPEG-4 AVC") { args += "-vcodec h264 "; }

            //level parameters
            if (job.GetProfile().GetVideoLevel() == "Level 1.3") { args += "-level 13 "; } //level
            else if (job.GetProfile().GetVideoLevel() == "Level 3") { args += "-level 30 "; }
            else if (job.GetProfile().GetVideoLevel() == "Level 3.1") { args += "-level 31 "; }
            else if (job.GetProfile().GetVideoLevel() == "Level 4") { args += "-level 40 "; }
            else if (job.GetProfile().GetVideoLevel() == "Level 4.1") { args += "-level 41 "; }
            else if (job.GetProfile().GetVideoLevel() == "Level 4.2") { args += "-level 42 "; }

            //append the cropping parameters
            if (job.GetProfile().HasVideoCrop())
            { args += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> "; }

            //append the pad paramters
            if (job.GetProfile().HasVideoPad())
            { args += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> "; }

            //append the resolution parameter
            if (job.GetProfile().HasVideoDimensions() || (videoWidth != 0 && videoHeight != 0))
            { args += "-s <%resolution%> "; }

            //use the original video framerate when detected
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
            {
                // Only 23.976 and 29.97 are mapped, to their exact NTSC fractions. Any other
                // detected rate adds no -r option at all.
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");

                //try to figure out the correct framerate
                if (frameRate == 23.976) { args += "-r 24000/1001 "; }
                // These are exact double comparisons. They match because the parser builds 29 +
                // 0.97 from "29.970" and 23 + 0.976 from "23.976".
                if (frameRate == 29.97) { args += "-r 30000/1001 "; }
            }
            else if (job.GetProfile().GetVideoFramerate() != 0)
            {
                // The profile's fixed frame rate is used only when auto frame rate is off or no
                // rate was detected.
                args += "-r <%framerate%> ";
            }

            //use -b and -bt to set bitrate and target bitrate for mpeg-4 avc
            if (job.GetProfile().GetVideoCodec() == "MPEG-4 AVC")
            {
                // For H.264 the same rate is passed as both -b and -bt.
                args += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }
            else //use just -b for all other formats
            {
                args += "-b <%vbitrate%>k ";
            }

            //insert aspectratio
            if (job.GetProfile().GetVideoAspectRatio() != "Original") { args += "-aspect <%aspect%> "; }

            //seek position
            if (job.GetProfile().GetPosition() != 0) { args += "-ss <%position%> "; }

            //duration
            if (job.GetProfile().GetDuration() != 0) { args += "-t <%duration%> "; }

            //append VBV buffer size
            if (job.GetProfile().GetVideoBufferSize() != 0) { args += "-bufsize <%bufsize%>k "; }

            //append VBR min rate
            if (job.GetProfile().GetVideoMinimumBitrate() != 0) { args += "-minrate <%minrate%>k "; }

            //append VBR max rate
            if (job.GetProfile().GetVideoMaximumBitrate() != 0) { args += "-maxrate <%maxrate%>k "; }

            //append keyframe rate
            if (job.GetProfile().GetVideoKeyframeInterval() != 0) { args += "-g <%keyint%> "; }

            //Set CAVLC AND THEN CABAC codeing types
            if (job.GetProfile().GetVideoCodec() == "MPEG-4 AVC" && job.GetProfile().IsVideoCabac() == true)
            {
                //enable CABAC Coding
                args += "-coder 1 ";
            }
            else if (job.GetProfile().GetVideoCodec() == "MPEG-4 AVC" && job.GetProfile().IsVideoCabac() == false)
            {
                //enable CAVLC Coding
                args += "-coder 0 ";
            }

            //append other video options now
            if (job.GetProfile().GetVideoCli() != "") { args += "<%videocli%> "; }

            //allow for multi-threading when specified
            if (job.GetProfile().GetVideoThreads() != 1) { args += "-threads <%threads%> "; }

            //append the audio specific items now

            //acodec
            if (job.GetProfile().GetAudioCodec() == "AAC-LC") { args += "-acodec aac "; }

            //channels
            if (job.GetProfile().GetAudioChannels() != 0) { args += "-ac <%stereo%> "; }

            //samplerate
            if (job.GetProfile().GetAudioSampleRate() != 0) { args += "-ar <%samplerate%> "; }

            //append the audio bitrate
            args += "-ab <%abitrate%>k ";

            //volume - default is 100
            if (job.GetProfile().GetAudioVolume() != 100.0) { args += "-vol <%volume%> "; }

            //append other audio options now
            if (job.GetProfile().GetAudioCli() != "") { args += "<%audiocli%> "; }

            //append the output file parameter last
            args += "\"<%outputfile%>\"";

            //check if we are using avisynth and replace inputfile
            string avsfile;
            // With AviSynth on, FFmpeg reads the generated script beside the output file rather
            // than the source. The script is written when MediaInfo completes, which is before
            // this state runs.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                avsfile = outputFile;
                avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";
                args = args.Replace("<%inputfile%>", avsfile);
            }
            else
            {
                args = args.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            }

            //title
            args = args.Replace("<%title%>", job.GetQueueItem().GetTitle().Replace("\"", "\\\""));

            //vbitrate
            args = args.Replace("<%vbitrate%>", job.GetProfile().GetVideoBitrate().ToString());

            //resolution
            if (videoWidth != 0 && videoHeight != 0)
            {
                // A size found by AutoResize takes priority over the profile's own width and
                // height.
                args = args.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
            }
            else
            {
                args = args.Replace("<%resolution%>", job.GetProfile().GetVideoWidth().ToString() + "x" + job.GetProfile().GetVideoHeight().ToString());
            }

            //aspect
            args = args.Replace("<%aspect%>", job.GetProfile().GetVideoAspectRatio());

            //framerate
            CultureInfo culture = new CultureInfo("en-US");
            // en-US formatting forces a dot as the decimal separator, so 29.97 is never written as
            // "29,97" on a system using a comma.
            NumberFormatInfo numberFormat = culture.NumberFormat;
            string frameRateText = job.GetProfile().GetVideoFramerate().ToString(numberFormat);
            args = args.Replace("<%framerate%>", frameRateText);

            //crop
            args = args.Replace("<%croptop%>", job.GetProfile().GetVideoCropTop().ToString());
            args = args.Replace("<%cropbottom%>", job.GetProfile().GetVideoCropBottom().ToString());
            args = args.Replace("<%cropleft%>", job.GetProfile().GetVideoCropLeft().ToString());
            args = args.Replace("<%cropright%>", job.GetProfile().GetVideoCropRight().ToString());

            //pad
            args = args.Replace("<%padtop%>", job.GetProfile().GetVideoPadTop().ToString());
            args = args.Replace("<%padbottom%>", job.GetProfile().GetVideoPadBottom().ToString());
            args = args.Replace("<%padleft%>", job.GetProfile().GetVideoPadLeft().ToString());
            args = args.Replace("<%padright%>", job.GetProfile().GetVideoPadRight().ToString());

            //bufsize
            args = args.Replace("<%bufsize%>", job.GetProfile().GetVideoBufferSize().ToString());

            //minrate
            args = args.Replace("<%minrate%>", job.GetProfile().GetVideoMinimumBitrate().ToString());

            //maxrate
            args = args.Replace("<%maxrate%>", job.GetProfile().GetVideoMaximumBitrate().ToString());

            //keyint
            args = args.Replace("<%keyint%>", job.GetProfile().GetVideoKeyframeInterval().ToString());

            //videocli
            args = args.Replace("<%videocli%>", job.GetProfile().GetVideoCli());

            //threads
            args = args.Replace("<%threads%>", job.GetProfile().GetVideoThreads().ToString());

            //position
            args = args.Replace("<%position%>", job.GetProfile().GetPosition().ToString());

            //duration
            args = args.Replace("<%duration%>", job.GetProfile().GetDuration().ToString());

            //abitrate
            int audioBitrate = job.GetProfile().GetAudioBitrate();
            // -ab is always appended, so this placeholder is always present.
            args = args.Replace("<%abitrate%>", audioBitrate.ToString());

            //stereo
            args = args.Replace("<%stereo%>", job.GetProfile().GetAudioChannels().ToString());

            //sampleret
            args = args.Replace("<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());

            //audio volume - default is 100, optimal is 256. 
            double volume = (job.GetProfile().GetAudioVolume() / 100.0) * 256;
            // Converts the percentage into FFmpeg's volume scale, where 256 means unchanged. For
            // example, 100 gives 256, 150 gives 384 and 50 gives 128. Any fraction is cut off by
            // the cast.
            int volumeLevel = (int)volume;

            args = args.Replace("<%volume%>", volumeLevel.ToString());

            //audiocli
            args = args.Replace("<%audiocli%>", job.GetProfile().GetAudioCli());

            //output file - always using the temp file
            args = args.Replace("<%outputfile%>", outputFile);

            //return
            return args;
        }

        private void ParseMediaInfoLine(string line)
        {
            //PlayTime=2932914
            if (line.StartsWith("PlayTime"))
            {
                // Keys are matched by prefix, one per line, in any order. The properties are only
                // used once the "MediaInfo Command line" line arrives.
                job.SetGuiTitle("Accessing Video Properties");

                // Reads hours:minutes:seconds and ignores the fraction. For example, 01:02:03.500
                // gives 3723 seconds. If the line has no match, the empty groups make Parse throw,
                // which gives 0.
                Match match = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    videoLength = (double.Parse(match.Groups[1].Value) * 60 * 60) + (double.Parse(match.Groups[2].Value) * 60) + (double.Parse(match.Groups[3].Value));
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }

                //allow to be overridden
                if (job.GetProfile().GetDuration() != 0)
                {
                    // A non-zero duration in the profile replaces the measured length, because
                    // only that much is encoded and progress must be based on it.
                    videoLength = job.GetProfile().GetDuration();
                }
            }


            //Width=720
            if (line.StartsWith("Width"))
            {
                Match match = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoWidth = int.Parse(match.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    videoWidth = 0;
                }
            }

            //Height=576
            if (line.StartsWith("Height"))
            {
                Match match = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoHeight = int.Parse(match.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    videoHeight = 0;
                }
            }

            //AspectRatio=1.778
            if (line.StartsWith("AspectRatio"))
            {
                // The "." in these patterns matches any single character, not only a dot.
                Match match = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The integer and fractional digits are parsed separately and then recombined.
                    // For example, "1.778" becomes 1 + 0.778.
                    aspectRatio = double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    aspectRatio = 0;
                }
            }

            //FrameRate=25.000
            if (line.StartsWith("FrameRate"))
            {
                Match match = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    frameRate = double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }

            //MediaInfo Command line
            if (line.StartsWith("MediaInfo Command line"))
            {
                //display notification
                job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());
                job.SetGuiProgress(0);

                //display version information
                job.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                job.SetStatus("MSG - Converter - Version: " + job.GetGuiStatus());
                job.SetStatus("MSG - Converter - Profile: " + job.GetProfile().GetName());

                //display video length
                job.SetStatus("MSG - MediaInfo - Length: " + videoLength.ToString() + "s");

                //display width and height
                job.SetStatus("MSG - MediaInfo - Width: " + videoWidth.ToString() + " pixels");
                job.SetStatus("MSG - MediaInfo - Height: " + videoHeight.ToString() + " pixels");

                //display aspect ratio
                job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectRatio.ToString());

                //display framerate
                job.SetStatus("MSG - MediaInfo - Framerate: " + frameRate.ToString() + " fps");

                //check for errors
                bool resolutionMissing = false;
                // Captured before the -1 values are turned into 0. After that, a missing
                // resolution could not be told apart from a failed parse.
                if (videoWidth == -1 || videoHeight == -1) { resolutionMissing = true; }

                //check for errors and put in all 0's
                if (videoLength == -1) { videoLength = 0; }
                if (videoWidth == -1) { videoWidth = 0; }
                if (videoHeight == -1) { videoHeight = 0; }
                if (aspectRatio == -1) { aspectRatio = 0; }
                if (frameRate == -1) { frameRate = 0; }

                //write the avisynth file and calculate the resolution
                if (job.GetProfile().IsVideoAviSynthEnabled()) { WriteAviSynthFile(); }
                if (job.GetProfile().IsVideoAutoResizeEnabled())
                {
                    // AutoResize either sets a target size, or sets both dimensions to 0 to mean
                    // "keep the source size".
                    AutoResize(aspectRatio);
                }
                else //force to 0
                {
                    // With AutoResize off, 0x0 makes the argument builder fall back to the
                    // profile's resolution.
                    videoWidth = 0;
                    videoHeight = 0;
                }

                //force a default resolution if not done yet
                if (resolutionMissing && job.GetProfile().IsVideoAutoResizeEnabled())
                {
                    //display hint
                    job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");

                    // The field is expected to be "WIDTHxHEIGHT", for example "1280x720". A
                    // missing "x" leaves one element, so index 1 throws and both dimensions become
                    // 0.
                    string[] resolution = job.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        videoWidth = int.Parse(resolution[0]);
                        videoHeight = int.Parse(resolution[1]);

                        job.SetStatus("MSG - Converter - Width: " + videoWidth.ToString() + " pixels");
                        job.SetStatus("MSG - Converter - Height: " + videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        job.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        videoWidth = 0;
                        videoHeight = 0;
                    }
                }

                //indicate that we are done
                mediaInfoDone = true;

                //got back to mediainfo if required
                if (needsRestart)
                {
                    job.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    needsRestart = false;
                    // Reruns MediaInfo because the runner already tried to leave state 1 and was
                    // stopped.
                    job.RunProcess(1);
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
        /// Writes the avisynth file
        /// </summary>
        private void WriteAviSynthFile()
        {
            // Must match the ".avs" path used in the argument builder and in both delete methods.
            string avsfile = outputFile;
            avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";

            string line;
            line = "DirectShowSource(\"" + job.GetQueueItem().GetFile() + "\"";
            if(job.GetProfile().IsVideoAviSynthAutoFps() && frameRate!=0)
            {
                // Invariant culture keeps a dot in the fps value written to the script.
                line += ", fps=" + frameRate.ToString(CultureInfo.InvariantCulture);
            }
            // The detected rate and the profile rate are mutually exclusive, selected by the same
            // flag, so fps= is added at most once.
            if(!job.GetProfile().IsVideoAviSynthAutoFps() && job.GetProfile().GetVideoAviSynthManualFps()!=0)
            {
                line += ", fps=" + job.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            //check for faulty fps detection
            if (job.GetProfile().IsVideoAviSynthConvertFps())
            {
                // convertfps is appended after any fps value, inside the same DirectShowSource
                // call.
                line += ", convertfps=true";
            }

            line += ")";

            //generate fps
            string fpsline="";
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");

                //try to figure out the correct framerate
                if (frameRate == 23.976) { fpsline = "ChangeFPS(24000/1001)"; }
                if (frameRate == 29.97) { fpsline = "ChangeFPS(30000/1001)"; }
            }

            //write avisynth file
            job.ShowInfo("WRITE: " + avsfile);
            job.SetStatus("Line 1: " + line);
            if (fpsline != "") { job.SetStatus("Line 2: " + fpsline); }

            //open
            TextWriter tw = new StreamWriter(avsfile);

            //write lines
            tw.WriteLine(line);
            if (fpsline != "") { tw.WriteLine(fpsline); }

            //done
            tw.Close();
        }

        /// <summary>
        /// Fits the source inside the profile's maximum size, keeping width and height even. Sizes
        /// that already fit are reported as 0x0, which means "no -s change".
        /// </summary>
        private void AutoResize(double aspect)
        {
            //no autosize when resolution does not exist
            if (videoWidth == 0 || videoHeight == 0) { return; }

            //HD Resolution
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "1920x1080")
            {
                //no change
                if (videoWidth <= 1920 && videoHeight <= 1080) { videoWidth = 0; videoHeight = 0; return; }

                //try to special case
                if (aspect == 1.333) { videoWidth = 1440; videoHeight = 1080; }
                else if (aspect == 1.778) { videoWidth = 1920; videoHeight = 1080; }
                else
                {
                    //resize regular input or special case fail
                    videoHeight = videoHeight * 1920 / videoWidth; //adjust the height
                    // Multiplying before dividing keeps integer precision. For example, 2048x858
                    // gives 858 * 1920 / 2048 = 804 (804.375 truncated), so the result is
                    // 1920x804.
                    videoWidth = 1920; //adjust the width

                    //make sure height is a multiple of two since this always fixes the width
                    if (videoHeight % 2 != 0) { videoHeight--; }

                    //check if neither values are exceeded
                    if (videoHeight > 1080)
                    {
                        // If the width-based fit is still too tall, it refits by height. For
                        // example, 2000x1500 gives 1920x1440 first, then 1440 * 1080 / 1440 =
                        // 1440, so the result is 1440x1080.
                        videoWidth = videoWidth * 1080 / videoHeight; //adjust the width
                        videoHeight = 1080;

                        //make sure width is a multiple of two
                        if (videoWidth % 2 != 0) { videoWidth--; }
                    }
                }

                //check for multiple of 16 and attempt to scale accordingly if needed and not special case
                if (videoHeight % 16 != 0) { job.GetProfile().IsVideoAutoResizeMod16(); }
            }

            //HD Resolution
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720")
            {
                //no change
                if (videoWidth <= 1280 && videoHeight <= 720) { videoWidth = 0; videoHeight = 0; return; }

                //try to special case
                if (aspect == 1.333) { videoWidth = 960; videoHeight = 720; }
                else if (aspect == 1.778) { videoWidth = 1280; videoHeight = 720; }
                else
                {
                    //resize regular input or special case fail
                    videoHeight = videoHeight * 1280 / videoWidth; //adjust the height
                    // Same fit as the 1080 branch. For example, 1920x800 gives 800 * 1280 / 1920 =
                    // 533, which is then decremented to the even 532.
                    videoWidth = 1280; //adjust the width

                    //make sure height is a multiple of two since this always fixes the width
                    if (videoHeight % 2 != 0) { videoHeight--; }

                    //check if neither values are exceeded
                    if (videoHeight > 720)
                    {
                        videoWidth = videoWidth * 720 / videoHeight; //adjust the width
                        videoHeight = 720;

                        //make sure width is a multiple of two
                        if (videoWidth % 2 != 0) { videoWidth--; }
                    }
                }

                //check for multiple of 16 and attempt to scale accordingly if needed and not special case
                if (videoHeight % 16 != 0) { job.GetProfile().IsVideoAutoResizeMod16(); }
            }

            //SD Resolution
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "720x480")
            {
                //no change
                if (videoWidth <= 720 && videoHeight <= 480) { videoWidth = 0; videoHeight = 0; return; }

                //try to special case
                if (aspect == 1.333) { videoWidth = 640; videoHeight = 480; }
                else if (aspect == 1.778) { videoWidth = 640; videoHeight = 360; }
                else
                {
                    //resize regular input or special case fail
                    videoHeight = videoHeight * 720 / videoWidth; //adjust the height
                    videoWidth = 720; //adjust the width

                    //make sure height is a multiple of two since this always fixes the width
                    if (videoHeight % 2 != 0) { videoHeight--; }

                    //check if neither values are exceeded
                    if (videoHeight > 480)
                    {
                        videoWidth = videoWidth * 480 / videoHeight; //adjust the width
                        videoHeight = 480;

                        //make sure width is a multiple of two
                        if (videoWidth % 2 != 0) { videoWidth--; }
                    }
                }

                //check for multiple of 16 and attempt to scale accordingly if needed and not special case
                if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778)
                {
                    //special case if scale fails - we know this res works, so set it
                    videoWidth = 624;
                    videoHeight = 352;
                }
            }

            //SD Resolution
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                //no change
                if (videoWidth <= 320 && videoHeight <= 240) { videoWidth = 0; videoHeight = 0; return; }

                //try to special case
                if (aspect == 1.333) { videoWidth = 320; videoHeight = 240; }
                else if (aspect == 1.778) { videoWidth = 320; videoHeight = 180; }
                else
                {
                    //resize regular input or special case fail
                    videoHeight = videoHeight * 320 / videoWidth; //adjust the height
                    videoWidth = 320; //adjust the width

                    //make sure height is a multiple of two since this always fixes the width
                    if (videoHeight % 2 != 0) { videoHeight--; }

                    //check if neither values are exceeded
                    if (videoHeight > 240)
                    {
                        videoWidth = videoWidth * 240 / videoHeight; //adjust the width
                        videoHeight = 240;

                        //make sure width is a multiple of two
                        if (videoWidth % 2 != 0) { videoWidth--; }
                    }
                }

                //check for multiple of 16 and attempt to scale accordingly if needed and not special case
                if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778 && job.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    // Same idea as the 720x480 case: 368x208 are both multiples of 16, used only
                    // when the extra profile flag is set as well.
                    videoWidth = 368;
                    videoHeight = 208;
                }
            }

            //show message
            job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            // Reports the final size. 0x0 here means no resize is needed.
            job.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
        }

        private void ParseFfmpegLine(string line)
        {
            //get initial video length
            if (videoLength == 0 && line.StartsWith("  Duration"))
            {
                job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());

                Match match = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = (double.Parse(match.Groups[1].Value) * 60 * 60) + (double.Parse(match.Groups[2].Value) * 60) + double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // Falls back to 7200 seconds so the progress and time-left divisions never
                    // divide by 0.
                    videoLength = (60 * 60 * 2); //2 hours for some divide by zero protection
                }

                //allow to be overridden
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = job.GetProfile().GetDuration();
                }

                //show user
                job.SetStatus("MSG - FFmpeg - Video Length is " + videoLength.ToString() + "s");
            }

            // FFmpeg progress lines start with "frame". A line missing a field throws and is
            // reported, without stopping the encode.
            if (line.StartsWith("frame"))
            {
                try
                {
                    //show progress bar
                    job.SetGuiLabel("1");

                    //frames
                    Match match = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    job.SetGuiMessage(match.Groups[1].Value);

                    //size
                    match = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    job.SetGuiWarning(match.Groups[1].Value + "kB");

                    //bitrate
                    match = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    job.ShowGuiError(match.Groups[1].Value + "." + match.Groups[2].Value);

                    //time
                    match = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    job.SetGuiDetail(match.Groups[1].Value + "." + match.Groups[2].Value + "s");

                    //calculate some time realted stuff
                    double position = double.Parse(match.Groups[1].Value) + (double.Parse(match.Groups[2].Value) * 0.1);

                    //if we exceed the video length, max it
                    if (position > videoLength) { position = videoLength; }

                    //progress
                    int percent = (int)((position / videoLength) * 100);
                    job.SetGuiProgress(percent);

                    //the title
                    string title = "Converting: ";
                    // Only the first 30 characters of the name are shown in the notice title.
                    if (job.GetQueueItem().GetTitle().Length > 30) { title += job.GetQueueItem().GetTitle().Substring(0, 30); }
                    else { title += job.GetQueueItem().GetTitle(); }
                    title = title + " - " + percent + "%";
                    job.ShowGuiNotice(title);

                    //Get Difference
                    //time spent converting
                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(startTime);

                    //calculate estimation
                    //video seconds left to encode
                    double remaining = videoLength - position;

                    //realtime encoding left
                    int secondsLeft = (int)((remaining / position) * elapsed.TotalSeconds);

                    //output
                    TimeSpan timeLeft = new TimeSpan(0, 0, secondsLeft);

                    // Like the elapsed display, this shows the Hours component, not total hours.
                    job.AppendGuiOutput(timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00"));
                }
                catch (Exception ex)
                {
                    job.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
        }

    }
}
