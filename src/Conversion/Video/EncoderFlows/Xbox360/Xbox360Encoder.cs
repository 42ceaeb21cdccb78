/*
 * Runs a three-state conversion of one queued video into the profile's Xbox 360 format. State 1
 * runs a MediaInfo batch file, and states 2 and 3 run FFmpeg for passes 1 and 2. The host asks
 * this class for each state's executable and arguments, feeds every console line back to
 * ParseConsoleLine, and calls ChangeState to get the next state, ending with 0. Source properties
 * parsed from MediaInfo lines are stored in fields, normalized and possibly auto-resized when the
 * "MediaInfo Command line" marker arrives, and then used to fill the FFmpeg argument templates.
 * FFmpeg progress lines drive the GUI percentage and remaining-time display.
 */
namespace Zalnetra.Conversion.Video.EncoderFlows.Xbox360 {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using Zalnetra;
    using Zalnetra.ShellProcess;

    internal class Xbox360Encoder : EncoderBase {
        private const string EncoderName = "Xbox360";
        private const string FormatMpeg2Ps = "MPEG-2 PS";
        private const string FormatMpeg4 = "MPEG-4";
        private const string FormatH264 = "H.264";
        private const string ProfileSimple = "Simple Profile";
        private const string ProfileBaseline = "Baseline Profile";
        private const string ProfileMain = "Main Profile";
        private const string ProfileHigh = "High Profile";
        private const string ProfileUnrestricted = "Unrestricted";
        private const string LevelMain = "Main Level";
        private const string LevelHigh = "High Level";
        private const string Level13 = "Level 1.3";
        private const string Level3 = "Level 3";
        private const string Level31 = "Level 3.1";
        private const string Level4 = "Level 4";
        private const string Level41 = "Level 4.1";
        private const string AudioMp2 = "MP2";
        private const string AudioAacLc = "AAC-LC";
        /// <summary>
        /// Captured at construction, so the elapsed and remaining times shown during encoding
        /// include the MediaInfo stage and, in pass 2, all of pass 1.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Full output path. Its last four characters are replaced with ".avs" to name the AviSynth
        /// script, so with an unmatched codec (empty extension) the cut removes the end of the
        /// title instead.
        /// </summary>
        private string outputFile;
        /// <summary>
        /// Seconds. -1 means not yet read and 0 means unknown after normalization; ParseFFmpegLine
        /// reads the FFmpeg Duration line only while this is 0.
        /// </summary>
        private double videoLength;
        /// <summary>
        /// After the MediaInfo marker, a width and height of 0 mean the profile's own dimensions
        /// fill &lt;%resolution%&gt;, and nonzero values are the auto-resized target.
        /// </summary>
        private int videoWidth;
        private int videoHeight;
        /// <summary>
        /// AutoResize compares this exactly against 1.333 and 1.778, so only values parsed with
        /// exactly those digits select the fixed 4:3 or 16:9 sizes.
        /// </summary>
        private double aspectRatio;
        private double frameRate;
        /// <summary>
        /// Set only when the MediaInfo marker line has been fully processed; NextState will not
        /// move from state 1 to 2 until it is true.
        /// </summary>
        private bool mediaInfoDone;
        /// <summary>
        /// Set when NextState sees state 1 end before the marker line. The marker handler then
        /// clears it and calls job.RunProcess(1).
        /// </summary>
        private bool outOfOrder;
        private EncodingJob job;

        /// <summary>
        /// Initializes a new instance of the <see cref="Xbox360Encoder"/> class.
        /// </summary>
        /// <param name="session">The encoding job.</param>
        public Xbox360Encoder(EncodingJob session) {
            // Chooses the extension by codec: ".mpg" for MPEG-2 PS and ".mp4" for MPEG-4 and
            // H.264. Any other codec string leaves it empty.
            string extension = "";
            if (session.GetProfile().GetVideoCodec() == "MPEG-2 PS")
                extension = ".mpg";
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
                extension = ".mp4";
            if (session.GetProfile().GetVideoCodec() == "H.264")
                extension = ".mp4";
            this.job = session;
            this.startTime = DateTime.Now;
            // For example, the title "Clip" with H.264 gives "<engine path>\Clip.mp4", where the
            // engine path comes from job.ResolveEnginePath for "Xbox360" and the codec.
            this.outputFile = this.job.ResolveEnginePath("Xbox360", this.job.GetProfile().GetVideoCodec()) + @"\" + this.job.GetQueueItem().GetTitle() + extension;
            // -1 marks each source property as unread. The MediaInfo marker handler turns any
            // value still at -1 into 0.
            this.videoLength = -1;
            this.videoWidth = -1;
            this.videoHeight = -1;
            this.aspectRatio = -1;
            this.frameRate = -1;
            this.mediaInfoDone = false;
            this.outOfOrder = false;
        }

        /// <summary>
        /// State 1 gives the MediaInfo batch file, states 2 and 3 give ffmpeg.exe, and any other
        /// state gives an empty string.
        /// </summary>
        public override string getExecutable(int state) {
            return this.GetExecutablePath(state);
        }

        /// <summary>
        /// Only states 1 to 3 produce arguments; the pass number for FFmpeg is derived from the
        /// state in BuildArguments.
        /// </summary>
        public override string getExecutableArguements(int state) {
            return this.GetArguments(state);
        }

        /// <summary>
        /// Returns 2, 3, 0 or -1 for states 1 to 3 (see NextState). Other states come back
        /// unchanged.
        /// </summary>
        public override int ChangeState(int state) {
            return this.NextState(state);
        }

        /// <summary>
        /// Routes the line by state. Lines from a file ending in mediainfobatch.bat are always
        /// treated as state 1.
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line) {
            this.ParseLine(state, filename, line);
        }

        /// <summary>
        /// Removes the output file and, if AviSynth is enabled, the generated script.
        /// </summary>
        public override void CanceledEncoding() {
            this.DeleteOutputFiles();
        }

        /// <summary>
        /// Keeps the encoded output and removes only the AviSynth script, if one was used.
        /// </summary>
        public override void FinishedEncoding() {
            this.DeleteIntermediateScript();
        }

        /// <summary>
        /// Every tool path is rooted at the string returned by job.GetGuiTitle(); states 2 and 3
        /// use the same ffmpeg.exe.
        /// </summary>
        private string GetExecutablePath(int state) {
            string executable = "";

            switch (state) {
                case 1:
                    executable = this.job.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    executable = this.job.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                case 3:
                    executable = this.job.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
            }
            return executable;
        }

        private string GetArguments(int state) {
            string executableArguements = "";
            switch (state) {
                case 1:
                case 2:
                case 3:
                    executableArguements = this.BuildArguments(state);
                    break;
            }
            return executableArguements;
        }

        /// <summary>
        /// 1 advances to 2 only after mediaInfoDone; otherwise it records outOfOrder and returns
        /// -1. 2 advances to 3, 3 finishes with 0, and anything else is returned as given.
        /// </summary>
        private int NextState(int state) {
            int newState = state;
            switch (newState) {
                case 1:
                    if (this.mediaInfoDone == false) {
                        this.outOfOrder = true;
                        return -1;
                    }
                    return 2;
                case 2:
                    // The pass 2 title and label are set here because, after a successful
                    // MediaInfo read, ParseFFmpegLine never sets them.
                    this.job.SetGuiTitle("Converting (Pass 2) " + this.job.GetQueueItem().GetTitle());
                    this.job.SetGuiLabel("2");
                    return 3;
                case 3:
                    return 0;
            }
            return state;
        }

        /// <summary>
        /// Maps state 2 to FFmpeg pass 1 and state 3 to pass 2; the same template builder serves
        /// both passes.
        /// </summary>
        private string BuildArguments(int state) {
            int s = state;
            switch (s) {
                case 1:
                    return this.BuildMediaInfoArguments();
                case 2:
                    return this.BuildFFmpegArguments(1);
                case 3:
                    return this.BuildFFmpegArguments(2);
            }
            return "";
        }

        private void ParseLine(int state, string filename, string line) {
            // The file name check overrides the state passed in, so MediaInfo output is parsed as
            // such even if the host reports another state.
            if (filename.EndsWith("mediainfobatch.bat"))
                state = 1;
            switch (state) {
                case 1:
                    this.ParseMediaInfoLine(line);
                    break;
                case 2:
                    this.ParseFFmpegLine(line, 1);
                    break;
                case 3:
                    this.ParseFFmpegLine(line, 2);
                    break;
            }
            // TimeSpan.Hours excludes whole days, so the shown elapsed time wraps after 24 hours.
            TimeSpan elapsed = DateTime.Now.Subtract(this.startTime);
            this.job.WriteGuiOutput(elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00"));
        }

        /// <summary>
        /// Each deletion has its own try block, so a failure on the output file still lets the
        /// script deletion run. Failures are reported as warnings and not rethrown.
        /// </summary>
        public void DeleteOutputFiles() {
            // Delete the output file
            string outputFile = this.outputFile;
            try {
                this.job.ShowInfo("DELETE: " + outputFile);
                FileDeleter.DeleteFile(outputFile);
            }
            catch (Exception ex) {
                this.job.ShowWarning("ERROR 0002 - Could not delete the following file: " + outputFile);
                this.job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
            }
            // If an AviSynth script was used then also delete it
            if (this.job.GetProfile().IsVideoAviSynthEnabled()) {
                // Builds the same script path that WriteAviSynthScript uses: the output path with
                // its last four characters replaced by ".avs".
                string avsFile = this.outputFile;
                avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";
                try {
                    this.job.ShowInfo("DELETE: " + avsFile);
                    FileDeleter.DeleteFile(avsFile);
                }
                catch (Exception ex) {
                    this.job.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsFile);
                    this.job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }
        }

        /// <summary>
        /// Runs after a finished encode. The path is derived from outputFile the same way as during
        /// cancel and script creation.
        /// </summary>
        public void DeleteIntermediateScript() {
            if (this.job.GetProfile().IsVideoAviSynthEnabled()) {
                string avsFile = this.outputFile;
                avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";
                try {
                    this.job.ShowInfo("DELETE: " + avsFile);
                    FileDeleter.DeleteFile(avsFile);
                }
                catch (Exception ex) {
                    this.job.ShowWarning("ERROR 0002 - Could not delete the following file: " + avsFile);
                    this.job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }
        }

        /// <summary>
        /// Builds the arguments for the batch file: the quoted MediaInfo.exe path, the quoted
        /// parameters.txt path, then the quoted input file.
        /// </summary>
        private string BuildMediaInfoArguments() {
            string mainCMD = "";
            mainCMD = "\"" + this.job.GetGuiTitle() + @"\Tools\MediaInfo\MediaInfo.exe"" ";
            mainCMD = mainCMD + "\"" + this.job.GetGuiTitle() + @"\Tools\MediaInfo\parameters.txt"" ""<%inputfile%>""";
            // The input path is inserted by Replace, after the quoting has been built around the
            // <%inputfile%> token.
            mainCMD = mainCMD.Replace("<%inputfile%>", this.job.GetQueueItem().GetFile());
            return mainCMD;
        }

        /// <summary>
        /// Works in two phases: it first appends flags with &lt;%name%&gt; tokens according to the
        /// profile and pass, then replaces every token with its value. Tokens for flags that were
        /// never appended simply find no match, so each Replace is harmless.
        /// </summary>
        private string BuildFFmpegArguments(int pass) {
            string mainCMD = "";
            //Input file
            mainCMD = "-y -i \"<%inputfile%>\" ";
            //Pass
            if (pass == 1) // If pass = 1
            {
                // Pass 1 encodes video only with -an. Audio flags are appended only in pass 2,
                // further down.
                mainCMD = mainCMD + "-an -pass 1 ";
            }
            else if (pass == 2) {
                mainCMD = mainCMD + "-pass 2 ";
            }
            //Format
            if (this.job.GetProfile().GetVideoCodec() == "MPEG-2 PS")
                mainCMD = mainCMD + "-f vob ";
            else if (this.job.GetProfile().GetVideoCodec() == "MPEG-4")
                mainCMD = mainCMD + "-f mp4 ";
            else if (this.job.GetProfile().GetVideoCodec() == "H.264")
                mainCMD = mainCMD + "-f mp4 ";
            // Title, Timestamp
            if (this.job.GetProfile().GetVideoCodec() == "MPEG-4" || this.job.GetProfile().GetVideoCodec() == "H.264") 
                mainCMD = mainCMD + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            //Video Codec
            if (!this.job.GetQueueItem().GetFile().EndsWith(".avs") && !this.job.GetProfile().IsVideoAviSynthEnabled()) {
                // When the source is not an .avs file and AviSynth is off, MPEG-4 uses the xvid
                // encoder; otherwise the branch below selects mpeg4.
                if (this.job.GetProfile().GetVideoCodec() == "MPEG-4")
                    mainCMD = mainCMD + "-vcodec xvid ";
            }
            else {
                if (this.job.GetProfile().GetVideoCodec() == "MPEG-4")
                    mainCMD = mainCMD + "-vcodec mpeg4 ";
            }
            // H.264 uses h264 either way. The level checks that follow map profile strings to
            // two-digit values, for example "Level 3.1" to 31 and "Level 3" to 30, for any codec
            // whose profile carries a level.
            if (this.job.GetProfile().GetVideoCodec() == "H.264")
                mainCMD = mainCMD + "-vcodec h264 ";
            //H264 Level
            if (this.job.GetProfile().GetVideoLevel() == "Level 1.3")
                mainCMD = mainCMD + "-level 13 ";
            else if (this.job.GetProfile().GetVideoLevel() == "Level 3")
                mainCMD = mainCMD + "-level 30 ";
            else if (this.job.GetProfile().GetVideoLevel() == "Level 3.1")
                mainCMD = mainCMD + "-level 31 ";
            else if (this.job.GetProfile().GetVideoLevel() == "Level 4")
                mainCMD = mainCMD + "-level 40 ";
            else if (this.job.GetProfile().GetVideoLevel() == "Level 4.1")
                mainCMD = mainCMD + "-level 41 ";
            //Apply Cropping
            if (this.job.GetProfile().HasVideoCrop()) 
                mainCMD = mainCMD + "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            // Apply Padding
            if (this.job.GetProfile().HasVideoPad()) 
                mainCMD = mainCMD + "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            //Resize resolution
            if (this.job.GetProfile().HasVideoDimensions() || (this.videoWidth != 0 && this.videoHeight != 0)) {
                // The resolution token is added when the profile has dimensions or when
                // auto-resize left a nonzero width and height. The crop and pad flags above use
                // per-side tokens that are filled in later.
                mainCMD = mainCMD + "-s <%resolution%> ";
            }
            //Framerate
            if (this.job.GetProfile().IsVideoAutoFramerateEnabled() && this.frameRate != 0) {
                // Auto framerate applies only when MediaInfo gave a nonzero rate, and it adds -r
                // only for exactly 23.976 or 29.970. For example, 23.976 becomes "-r 24000/1001",
                // and 25.0 adds no -r at all.
                this.job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (this.frameRate == 23.976)
                    mainCMD = mainCMD + "-r 24000/1001 ";
                if (this.frameRate == 29.970)
                    mainCMD = mainCMD + "-r 30000/1001 ";
            }
            else {
                // Without auto framerate, a nonzero profile framerate is used. It is formatted
                // with en-US rules below, so 29.97 stays "29.97".
                if (this.job.GetProfile().GetVideoFramerate() != 0)
                    mainCMD = mainCMD + "-r <%framerate%> ";
            }
            //Video Bitrate
            if (this.job.GetProfile().GetVideoCodec() == "H.264")
                mainCMD = mainCMD + "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            else
                mainCMD = mainCMD + "-b <%vbitrate%>k ";
            //Aspect Ratio
            if (this.job.GetProfile().GetVideoAspectRatio() != "Original")
                mainCMD = mainCMD + "-aspect <%aspect%> ";
            //Trimming 
            //Trim Start
            if (this.job.GetProfile().GetPosition() != 0)
                mainCMD = mainCMD + "-ss <%position%> ";
            //Trim Duration
            if (this.job.GetProfile().GetDuration() != 0)
                mainCMD = mainCMD + "-t <%duration%> ";
            //Video Buffer (bufsize, minrate, maxrate, keyint). All other settings default
            if (this.job.GetProfile().GetVideoBufferSize() != 0)
                mainCMD = mainCMD + "-bufsize <%bufsize%>k ";
            // The buffer and rate limits are appended only when nonzero, each with a "k" suffix.
            // Before this, H.264 also adds -bt equal to the bitrate, -aspect is skipped for
            // "Original", and -ss and -t appear only for nonzero trim values.
            if (this.job.GetProfile().GetVideoMinimumBitrate() != 0)
                mainCMD = mainCMD + "-minrate <%minrate%>k ";
            // Same rule as the minimum rate: 0 means the flag is left out.
            if (this.job.GetProfile().GetVideoMaximumBitrate() != 0)
                mainCMD = mainCMD + "-maxrate <%maxrate%>k ";
            // The keyframe interval goes to -g with no unit suffix.
            if (this.job.GetProfile().GetVideoKeyframeInterval() != 0)
                mainCMD = mainCMD + "-g <%keyint%> ";
            //Entropy Coding (CAVLC - coder 0), (CABAC - coder 1), only valid for H264
            if (this.job.GetProfile().GetVideoCodec() == "H.264" && this.job.GetProfile().IsVideoCabac())
                mainCMD = mainCMD + "-coder 1 ";
            else if (this.job.GetProfile().GetVideoCodec() == "H.264" && !this.job.GetProfile().IsVideoCabac())
                mainCMD = mainCMD + "-coder 0 ";
            //Advanced Video Options
            if (this.job.GetProfile().GetVideoCli() != "")
                mainCMD = mainCMD + "<%videocli%> ";
            //Threads
            if (this.job.GetProfile().GetVideoThreads() != 1)
                mainCMD = mainCMD + "-threads <%threads%> ";
            // Before this block, H.264 always gets -coder 1 or -coder 0 depending on the CABAC
            // setting, and -threads is omitted when the count is 1. The audio options below appear
            // only in pass 2, matching the -an of pass 1.
            if (pass == 2) {
                //Audio Codec
                if (this.job.GetProfile().GetAudioCodec() == "AAC-LC")
                    mainCMD = mainCMD + "-acodec aac ";
                // Downmix Audio 
                if (this.job.GetProfile().GetAudioChannels() != 0)
                    mainCMD = mainCMD + "-ac <%stereo%> ";
                // Audio Sample Rate
                if (this.job.GetProfile().GetAudioSampleRate() != 0)
                    mainCMD = mainCMD + "-ar <%samplerate%> ";
                // Audio Bitrate
                mainCMD = mainCMD + "-ab <%abitrate%>k ";
                //Audio Volume
                if (this.job.GetProfile().GetAudioVolume() != 100) {
                    // The volume is given as a percentage where 100 means unchanged, so no -vol
                    // flag is added then. The percentage is converted to a 256-based value further
                    // down.
                    mainCMD = mainCMD + "-vol <%volume%> ";
                }
                // Advanced Audio Options
                if (this.job.GetProfile().GetAudioCli() != "")
                    mainCMD = mainCMD + "<%audiocli%> ";
            }
            //Output File
            mainCMD = mainCMD + "\"<%outputfile%>\"";

            // Replace <%inputfile%> and <%title%>
            if (this.job.GetProfile().IsVideoAviSynthEnabled()) {
                // With AviSynth, FFmpeg reads the generated script next to the output instead of
                // the queued file, e.g. "...\Clip.mp4" gives "...\Clip.avs".
                string input = this.outputFile;
                input = input.Substring(0, input.Length - 4) + ".avs";
                mainCMD = mainCMD.Replace("<%inputfile%>", input);
            }
            else {
                // Otherwise the queued source file is passed to FFmpeg directly.
                mainCMD = mainCMD.Replace("<%inputfile%>", this.job.GetQueueItem().GetFile());
            }
            // Only MPEG-4 and H.264 templates contain <%title%>; for MPEG-2 PS this Replace finds
            // nothing.
            mainCMD = mainCMD.Replace("<%title%>", this.job.GetQueueItem().GetTitle());

            // Replace <%vbitrate%>
            mainCMD = mainCMD.Replace("<%vbitrate%>", this.job.GetProfile().GetVideoBitrate().ToString());
            // Replace <%resolution%>
            if (this.videoWidth != 0 && this.videoHeight != 0) {
                // Auto-resized dimensions take precedence, e.g. 1920 and 1080 give "1920x1080".
                mainCMD = mainCMD.Replace("<%resolution%>", this.videoWidth.ToString() + "x" + this.videoHeight.ToString());
            }
            else {
                // With no auto-resized size, the profile's width and height are used, even if the
                // token was added only because the profile has dimensions.
                mainCMD = mainCMD.Replace("<%resolution%>", this.job.GetProfile().GetVideoWidth().ToString() + "x" + this.job.GetProfile().GetVideoHeight().ToString());
            }
            // Replace <%aspect%>
            mainCMD = mainCMD.Replace("<%aspect%>", this.job.GetProfile().GetVideoAspectRatio());
            // Replace <%framerate%>
            CultureInfo cultureUS = new CultureInfo("en-US");
            // en-US number formatting keeps the decimal point a '.' under any system culture.
            NumberFormatInfo nfi = cultureUS.NumberFormat;
            string frameratestr = this.job.GetProfile().GetVideoFramerate().ToString(nfi);
            mainCMD = mainCMD.Replace("<%framerate%>", frameratestr);
            // Replace <%croptop%>, <%cropbottom%>, <%cropleft%>, <%cropright%>
            mainCMD = mainCMD.Replace("<%croptop%>", this.job.GetProfile().GetVideoCropTop().ToString());
            // Crop and pad values are substituted whether or not their flags were appended; an
            // absent token leaves the string unchanged.
            mainCMD = mainCMD.Replace("<%cropbottom%>", this.job.GetProfile().GetVideoCropBottom().ToString());
            mainCMD = mainCMD.Replace("<%cropleft%>", this.job.GetProfile().GetVideoCropLeft().ToString());
            mainCMD = mainCMD.Replace("<%cropright%>", this.job.GetProfile().GetVideoCropRight().ToString());
            // Replace <%padtop%>, <%padbottom%>, <%padleft%>, <%padright%>
            mainCMD = mainCMD.Replace("<%padtop%>", this.job.GetProfile().GetVideoPadTop().ToString());
            mainCMD = mainCMD.Replace("<%padbottom%>", this.job.GetProfile().GetVideoPadBottom().ToString());
            mainCMD = mainCMD.Replace("<%padleft%>", this.job.GetProfile().GetVideoPadLeft().ToString());
            mainCMD = mainCMD.Replace("<%padright%>", this.job.GetProfile().GetVideoPadRight().ToString());
            // Replace <%bufsize%>, <%minrate%>, <%maxrate%>, <%keyint%>
            mainCMD = mainCMD.Replace("<%bufsize%>", this.job.GetProfile().GetVideoBufferSize().ToString());
            // Values are written as bare numbers; the "k" suffix is already in the template where
            // needed.
            mainCMD = mainCMD.Replace("<%minrate%>", this.job.GetProfile().GetVideoMinimumBitrate().ToString());
            mainCMD = mainCMD.Replace("<%maxrate%>", this.job.GetProfile().GetVideoMaximumBitrate().ToString());
            mainCMD = mainCMD.Replace("<%keyint%>", this.job.GetProfile().GetVideoKeyframeInterval().ToString());

            // Replace <%videocli%>
            if (pass == 1 && this.job.GetProfile().GetVideoCodec() == "H.264") {
                // For H.264 pass 1 only, known heavy analysis settings in the user's video CLI are
                // swapped for faster ones. Pass 2 receives the CLI unchanged.
                string cli = this.job.GetProfile().GetVideoCli();
                // The Level 1.3 pattern must match exactly, including -flags2 +mixed_refs and
                // -refs 5. Any other wording in the CLI is left as written.
                if (this.job.GetProfile().GetVideoLevel() == "Level 1.3") {
                    cli = cli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (this.job.GetProfile().GetVideoLevel() == "Level 3" || this.job.GetProfile().GetVideoLevel() == "Level 3.1" || this.job.GetProfile().GetVideoLevel() == "Level 4" || this.job.GetProfile().GetVideoLevel() == "Level 4.1") {
                    // For Levels 3 to 4.1 the pattern omits -flags2 and -refs, so those options
                    // pass through to pass 1 unchanged.
                    cli = cli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }
                // Videocli for Pass 1 is different from Pass 2
                mainCMD = mainCMD.Replace("<%videocli%>", cli);
            }
            else {
                // Used for pass 2 and for codecs other than H.264 in either pass.
                mainCMD = mainCMD.Replace("<%videocli%>", this.job.GetProfile().GetVideoCli());
            }
            // Replace <%threads%>
            mainCMD = mainCMD.Replace("<%threads%>", this.job.GetProfile().GetVideoThreads().ToString());
            // Replace <%position%>
            mainCMD = mainCMD.Replace("<%position%>", this.job.GetProfile().GetPosition().ToString());
            // Replace <%duration%>
            mainCMD = mainCMD.Replace("<%duration%>", this.job.GetProfile().GetDuration().ToString());
            // Replace <%abitrate%>
            int songbitrate = this.job.GetProfile().GetAudioBitrate();
            // The audio bitrate token is always present in pass 2; in pass 1 this Replace matches
            // nothing.
            mainCMD = mainCMD.Replace("<%abitrate%>", songbitrate.ToString());
            // Replace <%stereo%>
            mainCMD = mainCMD.Replace("<%stereo%>", this.job.GetProfile().GetAudioChannels().ToString());
            // Replace <%samplerate%>
            mainCMD = mainCMD.Replace("<%samplerate%>", this.job.GetProfile().GetAudioSampleRate().ToString());
            // Replace <%volume%>
            double dB = (this.job.GetProfile().GetAudioVolume() / 100d * 256d);
            // Converts the percentage to a 256-based scale and truncates it: 150 gives 384, and 33
            // gives 84.48, which becomes 84.
            int songdb = (int)dB;
            mainCMD = mainCMD.Replace("<%volume%>", songdb.ToString());
            // Replace <%audiocli%>
            mainCMD = mainCMD.Replace("<%audiocli%>", this.job.GetProfile().GetAudioCli());
            // Replace <%outputfile%>
            mainCMD = mainCMD.Replace("<%outputfile%>", this.outputFile);

            // The string still contains literal quotes around the input, title, timestamp and
            // output paths from the template.
            return mainCMD;
        }

        /// <summary>
        /// Examines each "Key=value" line by its prefix and stores the parsed value in a field. A
        /// parse failure, including a regex miss that leaves an empty group for Parse, stores 0 and
        /// logs a status message. The "MediaInfo Command line" line ends the stage: it logs,
        /// normalizes, writes the script, resizes, and sets mediaInfoDone.
        /// </summary>
        private void ParseMediaInfoLine(string line) {

            // Hours, minutes and seconds become seconds, and the fractional group is ignored:
            // "PlayTime=01:02:03.500" gives 3723.
            if (line.StartsWith("PlayTime")) {
                this.job.SetGuiTitle("Accessing Video Properties");
                Match match = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try {
                    this.videoLength = (((double.Parse(match.Groups[1].Value) * 60) * 60) + (double.Parse(match.Groups[2].Value) * 60)) + double.Parse(match.Groups[3].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    this.videoLength = 0;
                }
                // A nonzero trim duration replaces the source length, so the progress percentage
                // is measured against the trimmed length.
                if (this.job.GetProfile().GetDuration() != 0)
                    this.videoLength = this.job.GetProfile().GetDuration();
            }
            // Integer pixels; a non-numeric value leaves 0, which AutoResize treats as "do not
            // resize".
            if (line.StartsWith("Width")) {
                Match match = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try {
                    this.videoWidth = int.Parse(match.Groups[1].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    this.videoWidth = 0;
                }
            }
            if (line.StartsWith("Height")) {
                Match match = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try {
                    this.videoHeight = int.Parse(match.Groups[1].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    this.videoHeight = 0;
                }
            }
            // The integer part plus ToFraction of the digits after the separator:
            // "AspectRatio=1.778" gives 1 + 778/1000 = 1.778. A value with no fractional part
            // fails to match and stores 0.
            if (line.StartsWith("AspectRatio")) {
                Match match = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try {
                    this.aspectRatio = double.Parse(match.Groups[1].Value) + this.ToFraction(match.Groups[2].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    this.aspectRatio = 0;
                }
            }
            // Parsed like the aspect ratio: "FrameRate=23.976" gives 23 + 0.976.
            if (line.StartsWith("FrameRate")) {
                Match match = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try {
                    this.frameRate = double.Parse(match.Groups[1].Value) + this.ToFraction(match.Groups[2].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    this.frameRate = 0;
                }
            }
            // This marker line triggers all of the post-processing, so it must follow the property
            // lines it depends on.
            if (line.StartsWith("MediaInfo Command line")) {
                this.job.SetGuiTitle("Converting (Pass 1) " + this.job.GetQueueItem().GetTitle());
                this.job.SetGuiLabel("1");
                this.job.SetGuiProgress(0);
                // Log OS Version, Converter Version, Profile
                this.job.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this.job.SetStatus("MSG - Converter - Version: " + this.job.GetGuiStatus());
                this.job.SetStatus("MSG - Converter - Profile: " + this.job.GetProfile().GetName());
                this.job.SetStatus("MSG - MediaInfo - Length: " + this.videoLength.ToString() + "s");
                this.job.SetStatus("MSG - MediaInfo - Width: " + this.videoWidth.ToString() + " pixels");
                this.job.SetStatus("MSG - MediaInfo - Height: " + this.videoHeight.ToString() + " pixels");
                this.job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + this.aspectRatio.ToString());
                this.job.SetStatus("MSG - MediaInfo - Framerate: " + this.frameRate.ToString() + " fps");

                // Captured before -1 becomes 0, because after that step an absent dimension can no
                // longer be told apart from an unparsable one.
                bool resolutionMissing = false;
                if (this.videoWidth == -1 || this.videoHeight == -1) {
                    resolutionMissing = true;
                }

                // Video Length
                if (this.videoLength == -1)
                    this.videoLength = 0;
                //Video Width
                if (this.videoWidth == -1)
                    this.videoWidth = 0;
                // Video Height
                if (this.videoHeight == -1)
                    this.videoHeight = 0;
                //Video Aspect Ratio
                if (this.aspectRatio == -1)
                    this.aspectRatio = 0;
                //Video Framerate
                if (this.frameRate == -1)
                    this.frameRate = 0;
                // The script is written after normalization, so an unknown framerate is 0 rather
                // than -1 when WriteAviSynthScript tests it.
                if (this.job.GetProfile().IsVideoAviSynthEnabled())
                    this.WriteAviSynthScript();

                //Auto Resize
                if (this.job.GetProfile().IsVideoAutoResizeEnabled()) {
                    // AutoResize either sets a target size or zeroes both dimensions.
                    this.AutoResize(this.aspectRatio);
                }
                else {
                    //No Auto Resize
                    this.videoWidth = 0;
                    // Zero dimensions make BuildFFmpegArguments fall back to the profile's width
                    // and height.
                    this.videoHeight = 0;
                }

                // A missing resolution already made AutoResize return with zeros, so the profile's
                // maximum is parsed here instead: "1280x720" gives 1280 and 720, and a malformed
                // string leaves zeros.
                if (resolutionMissing && this.job.GetProfile().IsVideoAutoResizeEnabled()) {
                    this.job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] strMaxResolution = this.job.GetProfile().GetVideoAutoResizeMaxRes().Split(new char[] { 'x' });
                    try {
                        this.videoWidth = int.Parse(strMaxResolution[0]);
                        this.videoHeight = int.Parse(strMaxResolution[1]);
                        this.job.SetStatus("MSG - Converter - Width: " + this.videoWidth.ToString() + " pixels");
                        this.job.SetStatus("MSG - Converter - Height: " + this.videoHeight.ToString() + " pixels");
                    }
                    catch (Exception) {
                        this.job.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        this.videoWidth = 0;
                        this.videoHeight = 0;
                    }
                }

                // Set after every field is final, so NextState can now advance from state 1.
                this.mediaInfoDone = true;
                // NextState returned -1 earlier because state 1 ended before this line was parsed.
                // job.RunProcess(1) is called once and the flag is cleared.
                if (this.outOfOrder == true) {
                    this.job.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    this.outOfOrder = false;
                    this.job.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal separator into their fraction, keeping leading zeros:
        /// "976" gives 976/10^3 = 0.976, and "05" gives 0.05.
        /// </summary>
        private double ToFraction(string digits) {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        private void WriteAviSynthScript() {
            // Create AviaSynth Script File Name
            string avsFile = this.outputFile;
            avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";
            // Create line 1 - input
            string Line1 = "DirectShowSource(\"" + this.job.GetQueueItem().GetFile() + "\"";
            // Input fps
            if (this.job.GetProfile().IsVideoAviSynthAutoFps() && this.frameRate != 0)
                Line1 = Line1 + ", fps=" + this.frameRate.ToString(CultureInfo.InvariantCulture);
            // The manual fps is used only when auto fps is off and the manual value is nonzero.
            // The invariant culture keeps '.' as the decimal point.
            if (!this.job.GetProfile().IsVideoAviSynthAutoFps() && this.job.GetProfile().GetVideoAviSynthManualFps() != 0)
                Line1 = Line1 + ", fps=" + this.job.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            // ConvertFPS
            if (this.job.GetProfile().IsVideoAviSynthConvertFps())
                Line1 = Line1 + ", convertfps=true";
            // Close Parenthesis
            Line1 = Line1 + ")";
            // Create Line 2
            string Line2 = "";
            if (this.job.GetProfile().IsVideoAutoFramerateEnabled() && this.frameRate != 0) {
                this.job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (this.frameRate == 23.976)
                    Line2 = "ChangeFPS(24000/1001)";
                if (this.frameRate == 29.970)
                    Line2 = "ChangeFPS(30000/1001)";
            }
            // Write Lines to AviaSynth File
            this.job.ShowInfo("WRITE: " + avsFile);
            this.job.SetStatus("Line 1: " + Line1);
            if (Line2 != "")
                this.job.SetStatus("Line 2: " + Line2);
            // StreamWriter with a path creates the file or overwrites an existing one.
            TextWriter myWriter = new StreamWriter(avsFile);
            myWriter.WriteLine(Line1);
            if (Line2 != "")
                myWriter.WriteLine(Line2);
            myWriter.Close();
        }

        /// <summary>
        /// Fits the source into one of four maximum-resolution presets. If the source does not
        /// exceed the preset in either dimension, both values are zeroed, meaning no resize. An
        /// exact 4:3 or 16:9 ratio gets fixed sizes; other ratios are scaled to the preset width,
        /// then to the preset height if still too tall, with odd results reduced by one. An
        /// unmatched preset string leaves the size unchanged.
        /// </summary>
        private void AutoResize(double AspectRatio) {
            // Skip Auto Resize step if no width or height was read
            if (this.videoWidth == 0 || this.videoHeight == 0)
                return;
            if (this.job.GetProfile().GetVideoAutoResizeMaxRes() == "1920x1080") {
                // Original resolution must exceed 1920x1080 before auto resize is enabled
                if ((this.videoWidth <= 1920 && this.videoHeight <= 1080)) {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                if (AspectRatio == 1.333) // 4:3 
                {
                    this.videoWidth = 1440;
                    this.videoHeight = 1080;
                }
                else if (AspectRatio == 1.778) // 16:9
                {
                    this.videoWidth = 1920;
                    this.videoHeight = 1080;
                }
                else // Not 4:3 or 16:9, bigger than 1920x1080, width must be divisible by 2
                {
                    // Integer arithmetic truncates: 2048x1080 gives 1080*1920/2048 = 1012.5, so
                    // 1012, for a result of 1920x1012.
                    this.videoHeight = this.videoHeight * 1920 / this.videoWidth;
                    this.videoWidth = 1920;
                    if (this.videoHeight % 2 != 0)
                        this.videoHeight -= 1;
                    // The source is too tall after width fitting, so it is refitted by height:
                    // 1440x1920 first gives 1920x2560, then 1920*1080/2560 = 810, for 810x1080.
                    if (this.videoHeight > 1080) {
                        this.videoWidth = (this.videoWidth * 1080) / this.videoHeight;
                        this.videoHeight = 1080;
                        if (this.videoWidth % 2 != 0)
                            this.videoWidth -= 1;
                    }
                }
                if (this.videoHeight % 16 != 0)
                    this.job.GetProfile().IsVideoAutoResizeMod16();
            }
            else if (this.job.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720") {
                // Original resolution must exceed 1280x720 before auto resize is enabled
                if ((this.videoWidth <= 1280 && this.videoHeight <= 720)) {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                if (AspectRatio == 1.333) // 4:3 
                {
                    this.videoWidth = 960;
                    this.videoHeight = 720;
                }
                else if (AspectRatio == 1.778) // 16:9
                {
                    this.videoWidth = 1280;
                    this.videoHeight = 720;
                }
                else // Not 4:3 or 16:9, bigger than 1280x720, width must be divisible by 2
                {
                    // Same algorithm at 1280 wide: 1920x800 gives 800*1280/1920 = 533, which is
                    // odd, so 532, for 1280x532.
                    this.videoHeight = this.videoHeight * 1280 / this.videoWidth;
                    this.videoWidth = 1280;
                    if (this.videoHeight % 2 != 0)
                        this.videoHeight -= 1;
                    if (this.videoHeight > 720) {
                        this.videoWidth = (this.videoWidth * 720) / this.videoHeight;
                        this.videoHeight = 720;
                        if (this.videoWidth % 2 != 0)
                            this.videoWidth -= 1;
                    }
                }
                if (this.videoHeight % 16 != 0)
                    this.job.GetProfile().IsVideoAutoResizeMod16();
            }
            else if (this.job.GetProfile().GetVideoAutoResizeMaxRes() == "720x480") {
                // Original resolution must exceed 720x480 before auto resize is enabled
                if ((this.videoWidth <= 720 && this.videoHeight <= 480)) {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                if (AspectRatio == 1.333) // 4:3 
                {
                    this.videoWidth = 640;
                    this.videoHeight = 480;
                }
                else if (AspectRatio == 1.778) // 16:9
                {
                    this.videoWidth = 640;
                    this.videoHeight = 360;
                }
                else // Not 4:3 or 16:9, bigger than 720x480, width must be divisible by 2
                {
                    // For example, 1000x1000 first becomes 720x720, which exceeds 480 in height
                    // and is refitted to 480x480.
                    this.videoHeight = this.videoHeight * 720 / this.videoWidth;
                    this.videoWidth = 720;
                    if (this.videoHeight % 2 != 0)
                        this.videoHeight -= 1;
                    if (this.videoHeight > 480) {
                        this.videoWidth = (this.videoWidth * 480) / this.videoHeight;
                        this.videoHeight = 480;
                        if (this.videoWidth % 2 != 0)
                            this.videoWidth -= 1;
                    }
                }
                // If final height not divisible by 16, use a 16:9 resolution that is
                if (this.videoHeight % 16 != 0) {
                    // The 16:9 size for this preset, 640x360, has 360 % 16 = 8, so with Mod16 on
                    // and an exact 1.778 ratio it becomes 624x352.
                    if (this.job.GetProfile().IsVideoAutoResizeMod16() && (AspectRatio == 1.778)) {
                        this.videoWidth = 624;
                        this.videoHeight = 352;
                    }
                }
            }
            else if (this.job.GetProfile().GetVideoAutoResizeMaxRes() == "320x240") {
                // Original resolution must exceed 320x240 before auto resize is enabled
                if ((this.videoWidth <= 320 && this.videoHeight <= 240)) {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                if (AspectRatio == 1.333) // 4:3 
                {
                    this.videoWidth = 320;
                    this.videoHeight = 240;
                }
                else if (AspectRatio == 1.778) // 16:9
                {
                    this.videoWidth = 320;
                    this.videoHeight = 180;
                }
                else // Not 4:3 or 16:9, bigger than 320x240, width must be divisible by 2
                {
                    this.videoHeight = this.videoHeight * 320 / this.videoWidth;
                    this.videoWidth = 320;
                    if (this.videoHeight % 2 != 0)
                        this.videoHeight -= 1;
                    if (this.videoHeight > 240) {
                        this.videoWidth = (this.videoWidth * 240) / this.videoHeight;
                        this.videoHeight = 240;
                        if (this.videoWidth % 2 != 0)
                            this.videoWidth -= 1;
                    }
                }
                // If final height not divisible by 16, use a 16:9 resolution that is
                if (this.videoHeight % 16 != 0) {
                    // The 16:9 size for this preset, 320x180, has 180 % 16 = 4. It becomes 368x208
                    // only when both the Mod16 and total-pixels options are on.
                    if (this.job.GetProfile().IsVideoAutoResizeMod16() && (AspectRatio == 1.778)) {
                        if (this.job.GetProfile().IsVideoAutoResizeTotalPixels()) {
                            this.videoWidth = 368;
                            this.videoHeight = 208;
                        }
                    }
                }
            }
            // Reached after any resize, including when no preset string matched, so the logged
            // size may be the unchanged source size.
            this.job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            this.job.SetStatus("MSG - Converter - New Width:" + this.videoWidth + " | New Height: " + this.videoHeight);
        }

        /// <summary>
        /// Reads the Duration line only when MediaInfo gave no length, and sets the pass title and
        /// label in that case. Each "frame" line updates the frame count, size, bitrate, time,
        /// percentage and remaining-time displays.
        /// </summary>
        private void ParseFFmpegLine(string line, int pass) {
            if (this.videoLength == 0 && line.StartsWith("  Duration")) {
                this.job.SetGuiTitle("Converting (Pass " + pass.ToString() + ") " + this.job.GetQueueItem().GetTitle());
                this.job.SetGuiLabel(pass.ToString());
                // Each field must be exactly two digits; fractional seconds are ignored, so
                // "Duration: 00:10:05.12" gives 605.
                Match durationMatch = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try {
                    this.videoLength = (((double.Parse(durationMatch.Groups[1].Value) * 60) * 60) + (double.Parse(durationMatch.Groups[2].Value) * 60)) + double.Parse(durationMatch.Groups[3].Value);
                }
                catch (Exception) {
                    this.job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // Falls back to 7200 seconds, so the progress percentage still has a nonzero
                    // denominator.
                    this.videoLength = 7200;
                }
                // A nonzero trim duration overrides the parsed length, as in the MediaInfo stage.
                if (this.job.GetProfile().GetDuration() != 0)
                    this.videoLength = this.job.GetProfile().GetDuration();
                this.job.SetStatus("MSG - FFmpeg - Video Length is " + this.videoLength.ToString() + "s");

            }
            // The frame count goes to SetGuiMessage, the size in kB to SetGuiWarning, the bitrate
            // to ShowGuiError, and the time to SetGuiDetail.
            if (line.StartsWith("frame")) {
                try {
                    Match match = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    this.job.SetGuiMessage(match.Groups[1].Value);
                    match = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    this.job.SetGuiWarning(match.Groups[1].Value + "kB");
                    match = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    this.job.ShowGuiError(match.Groups[1].Value + "." + match.Groups[2].Value);
                    // Keeps whole seconds and one decimal digit: "time=123.45" gives a position of
                    // 123.4.
                    match = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    this.job.SetGuiDetail(match.Groups[1].Value + "." + match.Groups[2].Value + "s");
                    double position = double.Parse(match.Groups[1].Value) + (double.Parse(match.Groups[2].Value) * 0.1);
                    // Clamping keeps the percentage at or below 100 when FFmpeg reports past the
                    // expected length.
                    if (position > this.videoLength) {
                        position = this.videoLength;
                    }
                    // For example, 123.4 of 600 seconds gives 20.56, which truncates to 20%.
                    int percent = (int)((position / this.videoLength) * 100);
                    this.job.SetGuiProgress(percent);
                    string notice = "Converting: ";
                    // Titles longer than 30 characters are cut to their first 30 for the notice.
                    if (this.job.GetQueueItem().GetTitle().Length > 30) {
                        notice = notice + this.job.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else {
                        notice = notice + this.job.GetQueueItem().GetTitle();
                    }
                    notice = (notice + " - ") + percent.ToString() + "%";
                    this.job.ShowGuiNotice(notice);
                    TimeSpan elapsed = DateTime.Now.Subtract(this.startTime);
                    double remaining = this.videoLength - position;
                    // Scales the elapsed time by the ratio of remaining to done: after 60 s at
                    // 123.4 of 600 s, 476.6/123.4*60 gives 231.7, so 231 s, shown as 00:03:51.
                    int remainingSeconds = (int)((remaining / position) * elapsed.TotalSeconds);
                    TimeSpan remainingTime = new TimeSpan(0, 0, remainingSeconds);
                    this.job.AppendGuiOutput(remainingTime.Hours.ToString("00") + ":" + remainingTime.Minutes.ToString("00") + ":" + remainingTime.Seconds.ToString("00"));
                }
                catch (Exception ex) {
                    // Any failure in the block is logged as ERROR 1000 and parsing continues with
                    // the next line; one example is a frame line without a time field, which gives
                    // double.Parse an empty group.
                    this.job.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
        }
    }
}
