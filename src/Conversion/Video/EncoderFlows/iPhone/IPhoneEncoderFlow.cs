/*
 * Runs a four-step conversion of one queued video for the iPhone target through external tools:
 * MediaInfo reads the source's length, size, aspect ratio and frame rate, FFmpeg encodes,
 * NicMP4Box remuxes H.264 output with a title tag, and AddToItunes adds the result. The session
 * calls the overrides with an integer state from 1 to 4. GetNextState picks the following step,
 * returning 0 after the last step or on failure and -1 to wait for MediaInfo. GetArguments builds
 * each tool's command line, and ParseLine routes each console line to the matching parser. The
 * parsers fill shared fields (video properties, failure code, iTunes flag) that later command
 * builders, state changes and cleanup read, so MediaInfo's values must be finalized before the
 * FFmpeg command is built.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.iPhone
{
    class IPhoneEncoderFlow : EncoderBase
    {
        // ************************************************************
        // PRIVATE STRINGS
        // ************************************************************
        const string TargetPlayer = "iPhone";
        /// <summary>
        /// Codec, level and audio names are compared for exact equality with the profile's strings,
        /// so a profile value that differs in case or spacing matches none of the branches below.
        /// </summary>
        const string VideoFormatMP4 = "MPEG-4";
        const string VideoFormatH264 = "H.264";
        const string VideoProfileSP = "Simple Profile";
        const string VideoProfileBP = "Baseline Profile";
        const string VideoLevelU = "Unrestricted";
        const string VideoLevel21 = "Level 2.1";
        const string VideoLevel30 = "Level 3";
        const string AudioCodecAAC = "AAC-LC";

        // ************************************************************
        // PRIVATE VARIABLES
        // ************************************************************
        DateTime startTime;
        /// <summary>
        /// Final file path: engine folder, title cut to 59 characters, and .mp4 for the two known
        /// codecs. H.264 encoding first writes to this path plus "-1", which NicMP4Box then muxes
        /// into this path.
        /// </summary>
        string outputFile;
        /// <summary>
        /// The five media values start at -1, meaning MediaInfo has not reported them yet. A failed
        /// parse sets 0, and when MediaInfo finalizes, any value still at -1 becomes 0, so later
        /// code treats 0 as unknown. videoLength is in seconds.
        /// </summary>
        double videoLength;
        /// <summary>
        /// After MediaInfo finalizes, width and height no longer hold the source size but the
        /// resize target, or 0 when the profile's own dimensions should be used.
        /// </summary>
        int videoWidth;
        int videoHeight;
        double aspectRatio;
        double frameRate;
        /// <summary>
        /// mediaInfoDone is set once MediaInfo's closing line has been parsed. mediaInfoPending
        /// records that GetNextState was asked to leave state 1 before that, so the parser can
        /// resume the chain itself.
        /// </summary>
        bool mediaInfoDone;
        bool mediaInfoPending;
        /// <summary>
        /// 0 means no failure. FFmpeg output sets 1 when a file could not be opened and 2 when the
        /// output codec could not be opened. Any nonzero value stops the chain after FFmpeg and
        /// selects a dialog at finish.
        /// </summary>
        int failureCode;
        /// <summary>
        /// Set when AddToItunes prints a line starting with "Failed". It only triggers a dialog at
        /// finish and does not change the state chain.
        /// </summary>
        bool addToItunesFailed;
        EncodingJob session;

        // ************************************************************
        // PUBLIC METHODS
        // ************************************************************
        public IPhoneEncoderFlow(EncodingJob session)
        {
            string extension = "";
            // Only MPEG-4 and H.264 get the .mp4 extension; any other codec leaves the path
            // without an extension.
            if (session.GetProfile().GetVideoCodec() == VideoFormatMP4) { extension = ".mp4"; }
            if (session.GetProfile().GetVideoCodec() == VideoFormatH264) { extension = ".mp4"; }
            this.session = session;
            this.startTime = DateTime.Now;
            // The queue item's title itself is shortened, so every later use (file name, title
            // tags, GUI text) sees at most 59 characters.
            if (this.session.GetQueueItem().GetTitle().Length > 59) { this.session.GetQueueItem().SetTitle(this.session.GetQueueItem().GetTitle().Substring(0, 59)); }
            // For example, title Holiday with H.264 gives <engine path>\Holiday.mp4, and FFmpeg
            // then writes <engine path>\Holiday.mp4-1.
            this.outputFile = this.session.ResolveEnginePath(TargetPlayer, this.session.GetProfile().GetVideoCodec()) + "\\" + this.session.GetQueueItem().GetTitle() + extension;
            this.videoLength = -1;
            this.videoWidth = -1;
            this.videoHeight = -1;
            this.aspectRatio = -1;
            this.frameRate = -1;
            this.mediaInfoDone = false;
            this.mediaInfoPending = false;
            this.failureCode = 0;
            this.addToItunesFailed = false;
        }

        // ************************************************************
        // PUBLIC OVERRIDE METHODS
        // ************************************************************
        public override string getExecutable(int state)
        {
            // The overrides only forward to the private helpers below, which hold the per-state
            // logic.
            return this.GetExecutablePath(state);
        }
        public override string getExecutableArguements(int state)
        {
            return this.GetArguments(state);
        }
        public override int ChangeState(int state)
        {
            return this.GetNextState(state);
        }
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            this.ParseLine(state, filename, line);
        }
        public override void CanceledEncoding()
        {
            this.CleanupAfterCancel();
        }
        public override void FinishedEncoding()
        {
            this.CleanupAfterFinish();
        }

        // ************************************************************
        // PRIVATE METHODS
        // ************************************************************
        string GetExecutablePath(int state)
        {
            string exe = "";
            switch (state)
            {
                // Step 1 runs MediaInfo through a batch file, 2 runs FFmpeg, 3 NicMP4Box and 4
                // AddToItunes. Each path is prefixed with the value of session.GetGuiTitle(), and
                // any other state yields an empty path.
                case 1: exe = this.session.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat"; break;
                case 2: exe = this.session.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe"; break;
                case 3: exe = this.session.GetGuiTitle() + "\\Tools\\NicMP4Box\\NicMP4Box.exe"; break;
                case 4: exe = this.session.GetGuiTitle() + "\\Tools\\AddToItunes\\AddToItunes.exe"; break;
            }


            return exe;
        }
        string GetArguments(int state)
        {
            string arg = "";
            // States outside 1 to 4 give an empty argument string.
            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    {
                        arg = this.BuildCommand(state);
                        break;
                    }
            }
            return arg;
        }
        int GetNextState(int state)
        {
            int next = state;
            switch (next)
            {
                case 1:
                    {
                        // State 1 cannot advance until MediaInfo's closing line has been parsed.
                        // Returning -1 marks the request as pending, and iphoneMediaInfoParse
                        // later calls session.RunProcess(1) itself.
                        if (this.mediaInfoDone == false)
                        {
                            this.mediaInfoPending = true;
                            return -1;
                        }
                        else
                        {
                            return 2;
                        }
                    }
                case 2:
                    {
                        // After FFmpeg, a failure code ends the chain. H.264 goes on to muxing in
                        // step 3 because FFmpeg wrote the "-1" intermediate. Other codecs go
                        // straight to AddToItunes when session.CanStartEncoding() is true, and
                        // otherwise end with 0.
                        if (this.failureCode > 0) { return 0; }
                        else if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264) { return 3; }
                        else if (this.session.CanStartEncoding()) { return 4; }
                        else { return 0; }
                    }
                case 3:
                    {
                        // The same check decides whether the muxed H.264 file is passed to
                        // AddToItunes.
                        if (this.session.CanStartEncoding()) { return 4; }
                        else { return 0; }
                    }
                case 4:
                    {
                        return 0;
                    }
                // Unknown states are returned unchanged.
                default: return state;
            }
        }
        /// <summary>
        /// Maps each state to its command builder; GetArguments only calls it for states 1 to 4.
        /// </summary>
        string BuildCommand(int state)
        {
            int nextState = state;
            switch (nextState)
            {
                case 1: return this.iphoneCommand1_MediaInfo();
                case 2: return this.iphoneCommand2_FFmpeg();
                case 3: return this.iphoneCommand3_NicMP4Box();
                case 4: return this.iphoneCommand4_AddToItunes();
                default: return "";
            }
        }

        void ParseLine(int state, string file, string line)
        {
            // The console file name overrides the passed state for the MediaInfo batch, NicMP4Box
            // and AddToItunes, so their lines reach the right parser whatever state argument
            // arrives. ffmpeg.exe has no such check and relies on the passed state.
            if (file.EndsWith("mediainfobatch.bat")) { state = 1; }
            if (file.EndsWith("NicMP4Box.exe")) { state = 3; }
            if (file.EndsWith("AddToItunes.exe")) { state = 4; }
            TimeSpan span;
            switch (state)
            {
                case 1: this.iphoneMediaInfoParse(line); break;
                case 2: this.iphoneFFmpegParse(line); break;
                case 3: this.iphoneMP4BoxParse(line); break;
                case 4: this.iphoneAddToItunesParse(line); break;
            }
            // After every line, the time since this flow was constructed is written as HH:MM:SS;
            // for example 3725 seconds gives 01:02:05.
            DateTime now = DateTime.Now;
            span = now.Subtract(this.startTime);
            this.session.WriteGuiOutput(span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00"));
        }

        public void CleanupAfterCancel()
        {
            // Until muxing, H.264 encoding has only produced the "-1" intermediate, so that is the
            // file deleted on cancel; other codecs delete the final path.
            string myfile = this.outputFile;
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264) { myfile = this.outputFile + "-1"; }
            // A failed delete is reported as two warnings rather than thrown, so cancellation
            // continues.
            try
            {
                this.session.ShowInfo("DELETE: " + myfile);
                FileDeleter.DeleteFile(myfile);
            }
            catch (Exception ex)
            {
                this.session.ShowWarning("ERROR 0002 - Could not delete the following file: " + myfile);
                this.session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
            }
        }
        public void CleanupAfterFinish()
        {
            if (this.session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                string myfile = this.outputFile;
                // The AviSynth script sits beside the output with its last four characters
                // replaced, e.g. ...\Holiday.mp4 becomes ...\Holiday.avs. This relies on
                // outputFile ending in a four-character extension.
                myfile = myfile.Substring(0, myfile.Length - 4) + ".avs";
                try
                {
                    this.session.ShowInfo("DELETE: " + myfile);
                    FileDeleter.DeleteFile(myfile);
                }
                catch (Exception ex)
                {
                    this.session.ShowWarning("ERROR 0002 - Could not delete the following file: " + myfile);
                    this.session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }
            // The H.264 intermediate is no longer needed once NicMP4Box has written the final
            // file.
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264)
            {
                try
                {
                    this.session.ShowInfo("DELETE: " + this.outputFile + "-1");
                    FileDeleter.DeleteFile(this.outputFile + "-1");
                }
                catch (Exception ex)
                {
                    this.session.ShowWarning("ERROR 0002 - Could not delete the following file: " + this.outputFile + "-1");
                    this.session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }
            // Cleanup runs first. Dialogs only appear when FFmpeg set a failure code or
            // AddToItunes reported a failure.
            if (this.failureCode > 0 || this.addToItunesFailed == true)
            {
                this.ShowFailureMessages();
            }
        }
        void ShowFailureMessages()
        {
            // Each condition opens its own dialog, so an FFmpeg failure and an iTunes failure in
            // one job give two dialogs.
            if (this.failureCode == 1)
            {
                string error = "Your converted video could not be created in the specified directory.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                this.session.ShowDetails("Failed to Convert Video", error, "OK", "Exclamation");
            }
            if (this.failureCode == 2)
            {
                string error = "Your video could not be converted due to a bad bitrate, framerate or resolution setting.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                this.session.ShowDetails("Failed to Convert Video", error, "OK", "Exclamation");
            }
            if (this.addToItunesFailed == true)
            {
                string error = "Your converted video could not be added to your iTunes Library.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                this.session.ShowDetails("Failed to Add Video to iTunes", error, "OK", "Exclamation");
            }
        }
        /// <summary>
        /// Backslash-escapes double quotes so a title can sit inside the quoted -title and -itags
        /// arguments; Say "Hi" becomes Say \"Hi\". Null is returned as is.
        /// </summary>
        static string EscapeQuotes(string value)
        {
            if (value == null) { return value; }
            return value.Replace("\"", "\\\"");
        }
        string iphoneCommand1_MediaInfo()
        {
            string command = "";
            // The whole MediaInfo command, executable included, is returned as the argument string
            // for mediainfobatch.bat. The input path is inserted as is, without quote escaping.
            command = "\"" + this.session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            command = command + "\"" + this.session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
            command = command.Replace("<%inputfile%>", this.session.GetQueueItem().GetFile());
            return command;
        }
        string iphoneCommand2_FFmpeg()
        {
            string command = "";
            // Built in two passes. First, flags are appended with <%name%> placeholders according
            // to the profile and the MediaInfo results. Then each placeholder is replaced with its
            // value, and placeholders for flags that were not appended find nothing to replace.
            command = "-y -i \"<%inputfile%>\" ";
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatMP4) { command += "-f mp4 "; }
            else if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264) { command += "-f mp4 "; }
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatMP4 || this.session.GetProfile().GetVideoCodec() == VideoFormatH264)
            {
                // Both MP4 codecs get a title and a -timestamp of the current local time in
                // yyyy-MM-dd HH:mm:ss form.
                command = command + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }
            // For MPEG-4, a source that is itself an .avs file or any job with AviSynth enabled
            // uses the mpeg4 encoder, and other MPEG-4 jobs use xvid. H.264 always uses h264.
            if (this.session.GetQueueItem().GetFile().EndsWith(".avs") || this.session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                if (this.session.GetProfile().GetVideoCodec() == VideoFormatMP4) { command += "-vcodec mpeg4 "; }
            }
            else if (this.session.GetProfile().GetVideoCodec() == VideoFormatMP4) { command += "-vcodec xvid "; }
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264) { command += "-vcodec h264 "; }
            if (this.session.GetProfile().GetVideoLevel() == VideoLevel21) { command += "-level 21 "; }
            else if (this.session.GetProfile().GetVideoLevel() == VideoLevel30) { command += "-level 30 "; }
            if (this.session.GetProfile().HasVideoCrop() == true)
            {
                command += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }
            if (this.session.GetProfile().HasVideoPad() == true)
            {
                command += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }
            // -s is added when the profile sets dimensions or MediaInfo left a resize target. The
            // value filled in later prefers that target over the profile's width and height.
            if (this.session.GetProfile().HasVideoDimensions() == true || (this.videoWidth != 0 && this.videoHeight != 0))
            {
                command += "-s <%resolution%> ";
            }
            // With auto frame rate on and a detected rate, only exactly 23.976 or 29.97 adds a -r
            // flag. Any other detected rate, such as 25, adds none, and because of the else the
            // profile's manual rate is skipped too.
            if (this.session.GetProfile().IsVideoAutoFramerateEnabled() == true && this.frameRate != 0)
            {
                this.session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                // A MediaInfo FrameRate of "23.976" reaches this test as 23 + 976/1000.
                if (this.frameRate == 23.976) { command += "-r 24000/1001 "; }
                if (this.frameRate == 29.97) { command += "-r 30000/1001 "; }
            }
            else if (this.session.GetProfile().GetVideoFramerate() != 0)
            {
                command += "-r <%framerate%> ";
            }
            // H.264 sets both -b and the -bt tolerance to the video bitrate in kbit/s; MPEG-4 sets
            // only -b.
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264)
            {
                command += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatMP4)
            {
                command += "-b <%vbitrate%>k ";
            }
            // The aspect flag is left out only for the exact text "Original".
            if (this.session.GetProfile().GetVideoAspectRatio() != "Original")
            {
                command += "-aspect <%aspect%> ";
            }
            // Position, duration, buffer size, rate limits and keyframe interval are each written
            // only when nonzero, so 0 leaves the flag out.
            if (this.session.GetProfile().GetPosition() != 0)
            {
                command += "-ss <%position%> ";
            }
            if (this.session.GetProfile().GetDuration() != 0)
            {
                command += "-t <%duration%> ";
            }
            if (this.session.GetProfile().GetVideoBufferSize() != 0)
            {
                command += "-bufsize <%bufsize%>k ";
            }
            if (this.session.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                command += "-minrate <%minrate%>k ";
            }
            if (this.session.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                command += "-maxrate <%maxrate%>k ";
            }
            if (this.session.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                command += "-g <%keyint%> ";
            }
            // For H.264 the CABAC setting becomes -coder 1 or -coder 0; other codecs get no -coder
            // flag.
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264 && this.session.GetProfile().IsVideoCabac() == true)
            {
                command += "-coder 1 ";
            }
            else if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264 && this.session.GetProfile().IsVideoCabac() == false)
            {
                command += "-coder 0 ";
            }
            // Extra CLI text from the profile is inserted raw, without quoting or escaping.
            if (this.session.GetProfile().GetVideoCli() != "")
            {
                command += "<%videocli%> ";
            }
            // -threads is added only when the thread count differs from 1.
            if (this.session.GetProfile().GetVideoThreads() != 1)
            {
                command += "-threads <%threads%> ";
            }
            // Only AAC-LC sets -acodec aac; other audio codec names add no -acodec flag. The audio
            // bitrate -ab is always added.
            if (this.session.GetProfile().GetAudioCodec() == AudioCodecAAC)
            {
                command += "-acodec aac ";
            }
            if (this.session.GetProfile().GetAudioChannels() != 0)
            {
                command += "-ac <%stereo%> ";
            }
            if (this.session.GetProfile().GetAudioSampleRate() != 0)
            {
                command += "-ar <%samplerate%> ";
            }
            command += "-ab <%abitrate%>k ";
            // -vol appears only when the volume is not 100 percent.
            if (this.session.GetProfile().GetAudioVolume() != 100)
            {
                command += "-vol <%volume%> ";
            }
            if (this.session.GetProfile().GetAudioCli() != "")
            {
                command += "<%audiocli%> ";
            }
            command += "\"<%outputfile%>\"";
            string file;
            // With AviSynth on, FFmpeg reads the .avs script that WriteAvisynthScript wrote beside
            // the output, not the source file.
            if (this.session.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                file = this.outputFile;
                file = file.Substring(0, file.Length - 4) + ".avs";
                command = command.Replace("<%inputfile%>", file);
            }
            else
            {
                command = command.Replace("<%inputfile%>", this.session.GetQueueItem().GetFile());
            }
            command = command.Replace("<%title%>", EscapeQuotes(this.session.GetQueueItem().GetTitle()));
            command = command.Replace("<%vbitrate%>", this.session.GetProfile().GetVideoBitrate().ToString());
            // The resize target wins. For example, AutoResize leaving 640x360 yields -s 640x360,
            // while 0x0 falls back to the profile's width and height.
            if (this.videoWidth != 0 && this.videoHeight != 0)
            {
                command = command.Replace("<%resolution%>", this.videoWidth + "x" + this.videoHeight);
            }
            else
            {
                command = command.Replace("<%resolution%>", this.session.GetProfile().GetVideoWidth().ToString() + "x" + this.session.GetProfile().GetVideoHeight().ToString());
            }
            command = command.Replace("<%aspect%>", this.session.GetProfile().GetVideoAspectRatio());
            // The frame rate is formatted with the en-US number format, so a fractional value uses
            // a period (29.97 rather than 29,97 under a comma-decimal culture). The other values
            // use the current culture's ToString.
            CultureInfo cultureGrabber = new CultureInfo("en-US");
            NumberFormatInfo myformat = cultureGrabber.NumberFormat;
            string calculatedframerate = this.session.GetProfile().GetVideoFramerate().ToString(myformat);
            command = command.Replace("<%framerate%>", calculatedframerate);
            command = command.Replace("<%croptop%>", this.session.GetProfile().GetVideoCropTop().ToString());
            command = command.Replace("<%cropbottom%>", this.session.GetProfile().GetVideoCropBottom().ToString());
            command = command.Replace("<%cropleft%>", this.session.GetProfile().GetVideoCropLeft().ToString());
            command = command.Replace("<%cropright%>", this.session.GetProfile().GetVideoCropRight().ToString());
            command = command.Replace("<%padtop%>", this.session.GetProfile().GetVideoPadTop().ToString());
            command = command.Replace("<%padbottom%>", this.session.GetProfile().GetVideoPadBottom().ToString());
            command = command.Replace("<%padleft%>", this.session.GetProfile().GetVideoPadLeft().ToString());
            command = command.Replace("<%padright%>", this.session.GetProfile().GetVideoPadRight().ToString());
            command = command.Replace("<%bufsize%>", this.session.GetProfile().GetVideoBufferSize().ToString());
            command = command.Replace("<%minrate%>", this.session.GetProfile().GetVideoMinimumBitrate().ToString());
            command = command.Replace("<%maxrate%>", this.session.GetProfile().GetVideoMaximumBitrate().ToString());
            command = command.Replace("<%keyint%>", this.session.GetProfile().GetVideoKeyframeInterval().ToString());
            command = command.Replace("<%videocli%>", this.session.GetProfile().GetVideoCli());
            command = command.Replace("<%threads%>", this.session.GetProfile().GetVideoThreads().ToString());
            command = command.Replace("<%position%>", this.session.GetProfile().GetPosition().ToString());
            command = command.Replace("<%duration%>", this.session.GetProfile().GetDuration().ToString());
            int onlyNum = this.session.GetProfile().GetAudioBitrate();
            command = command.Replace("<%abitrate%>", onlyNum.ToString());
            command = command.Replace("<%stereo%>", this.session.GetProfile().GetAudioChannels().ToString());
            command = command.Replace("<%samplerate%>", this.session.GetProfile().GetAudioSampleRate().ToString());
            // The profile volume is a percentage mapped onto a 256 scale and truncated. 100 gives
            // 256 (flag omitted), 150 gives 384, and 33 gives 84.48, which becomes 84.
            double calculatedvolume = (this.session.GetProfile().GetAudioVolume() / 100.0) * 256;
            int intVolume = (int)calculatedvolume;
            command = command.Replace("<%volume%>", intVolume.ToString());
            command = command.Replace("<%audiocli%>", this.session.GetProfile().GetAudioCli());
            // H.264 writes to the "-1" intermediate that step 3 remuxes; other codecs write the
            // final file directly.
            if (this.session.GetProfile().GetVideoCodec() == VideoFormatH264)
            {
                command = command.Replace("<%outputfile%>", this.outputFile + "-1");
            }
            else
            {
                command = command.Replace("<%outputfile%>", this.outputFile);
            }
            return command;
        }
        string iphoneCommand3_NicMP4Box()
        {
            string command = "";
            // Step 3 copies the H.264 intermediate into the final .mp4 and sets its Name tag to
            // the escaped title.
            command = "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" \"<%outputfile%>\"";
            command = command.Replace("<%title%>", EscapeQuotes(this.session.GetQueueItem().GetTitle()));
            command = command.Replace("<%inputfile%>", this.outputFile + "-1");
            command = command.Replace("<%outputfile%>", this.outputFile);
            return command;
        }
        string iphoneCommand4_AddToItunes()
        {
            string command = "";
            // Step 4 passes the final file, so for H.264 it runs on NicMP4Box's output.
            command = "-add \"<%inputfile%>\"";
            command = command.Replace("<%inputfile%>", this.outputFile);
            return command;
        }
        void iphoneMediaInfoParse(string line)
        {
            Match matchgrabber;
            // MediaInfo output is read as Key=value lines, and each recognized key is handled
            // independently. The values only take effect when the "MediaInfo Command line" line
            // finalizes them.
            if (line.StartsWith("PlayTime"))
            {
                this.session.SetGuiTitle("Accessing Video Properties");
                // HH:MM:SS.fff becomes whole seconds with the fraction dropped:
                // "PlayTime=01:02:03.500" gives 3600 + 120 + 3 = 3723. A line that does not match
                // leaves the groups empty, double.Parse throws, and the length becomes 0.
                matchgrabber = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    this.videoLength = double.Parse(matchgrabber.Groups[1].Value) * 60 * 60 + double.Parse(matchgrabber.Groups[2].Value) * 60 + double.Parse(matchgrabber.Groups[3].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    this.videoLength = 0;
                }
                // A profile duration replaces the source length, so progress is measured against
                // the part actually encoded.
                if (this.session.GetProfile().GetDuration() != 0)
                {
                    this.videoLength = this.session.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith("Width"))
            {
                // Width and height follow the same pattern: an unreadable number gives 0 instead
                // of -1.
                matchgrabber = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    this.videoWidth = int.Parse(matchgrabber.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    this.videoWidth = 0;
                }
            }
            if (line.StartsWith("Height"))
            {
                matchgrabber = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    this.videoHeight = int.Parse(matchgrabber.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    this.videoHeight = 0;
                }
            }
            if (line.StartsWith("AspectRatio"))
            {
                matchgrabber = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The integer part is added to ToFraction of the digits after the separator:
                    // "AspectRatio=1.778" gives 1 + 778/1000 = 1.778, the value AutoResize
                    // compares against.
                    this.aspectRatio = double.Parse(matchgrabber.Groups[1].Value) + this.ToFraction(matchgrabber.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    this.aspectRatio = 0;
                }
            }
            if (line.StartsWith("FrameRate"))
            {
                matchgrabber = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The frame rate is built the same way: "FrameRate=29.970" gives 29 + 970/1000
                    // = 29.97.
                    this.frameRate = double.Parse(matchgrabber.Groups[1].Value) + this.ToFraction(matchgrabber.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    this.frameRate = 0;
                }
            }
            // This line finalizes MediaInfo. It logs what was read, turns remaining -1 values into
            // 0, writes the AviSynth script, computes the resize target and then releases any
            // pending state change.
            if (line.StartsWith("MediaInfo Command line"))
            {
                this.session.SetGuiTitle("Converting " + this.session.GetQueueItem().GetTitle());
                this.session.SetGuiProgress(0);
                this.session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this.session.SetStatus("MSG - Converter - Version: " + this.session.GetGuiStatus());
                this.session.SetStatus("MSG - Converter - Profile: " + this.session.GetProfile().GetName());
                this.session.SetStatus("MSG - MediaInfo - Length: " + this.videoLength.ToString() + "s");
                this.session.SetStatus("MSG - MediaInfo - Width: " + this.videoWidth.ToString() + " pixels");
                this.session.SetStatus("MSG - MediaInfo - Height: " + this.videoHeight.ToString() + " pixels");
                this.session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + this.aspectRatio.ToString());
                this.session.SetStatus("MSG - MediaInfo - Framerate: " + this.frameRate.ToString() + " fps");
                // The flag is set when width or height was never reported. It must be taken before
                // the -1 values are cleared below.
                bool detectedRes = false;
                if (this.videoWidth == -1 || this.videoHeight == -1)
                {
                    detectedRes = true;
                }
                if (this.videoLength == -1) { this.videoLength = 0; }
                if (this.videoWidth == -1) { this.videoWidth = 0; }
                if (this.videoHeight == -1) { this.videoHeight = 0; }
                if (this.aspectRatio == -1) { this.aspectRatio = 0; }
                if (this.frameRate == -1) { this.frameRate = 0; }
                // The script is written here, after the frame rate is known, because it may embed
                // that rate.
                if (this.session.GetProfile().IsVideoAviSynthEnabled() == true)
                {
                    this.WriteAvisynthScript();
                }
                // Without auto-resize both dimensions are zeroed, so the FFmpeg command uses the
                // profile's own resolution.
                if (this.session.GetProfile().IsVideoAutoResizeEnabled() == true)
                {
                    this.AutoResize(this.aspectRatio);
                }
                else
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                }
                // If the source size was never reported, AutoResize returned at once on the zero
                // dimensions, so the max resolution string is used instead. "480x320" gives 480
                // and 320, and a malformed string gives 0x0.
                if (detectedRes == true && this.session.GetProfile().IsVideoAutoResizeEnabled() == true)
                {
                    this.session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] ar = this.session.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        this.videoWidth = int.Parse(ar[0]);
                        this.videoHeight = int.Parse(ar[1]);
                        this.session.SetStatus("MSG - Converter - Width: " + this.videoWidth.ToString() + " pixels");
                        this.session.SetStatus("MSG - Converter - Height: " + this.videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        this.session.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        this.videoWidth = 0;
                        this.videoHeight = 0;
                    }
                }
                // Setting done first lets a later GetNextState(1) return 2 directly. If a call was
                // already refused with -1, RunProcess(1) is called here to resume the chain.
                this.mediaInfoDone = true;
                if (this.mediaInfoPending == true)
                {
                    this.session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    this.mediaInfoPending = false;
                    this.session.RunProcess(1);
                }
            }
        }
        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }
        void WriteAvisynthScript()
        {
            // This is the same sibling path used for FFmpeg's input and for cleanup;
            // ...\Holiday.mp4 gives ...\Holiday.avs.
            string file = this.outputFile;
            file = file.Substring(0, file.Length - 4) + ".avs";
            string avisynth1 = "DirectShowSource(\"" + this.session.GetQueueItem().GetFile() + "\"";
            if (this.session.GetProfile().IsVideoAviSynthAutoFps() == true && this.frameRate != 0)
            {
                // The frame rate is added with a decimal point, whatever the current culture.
                avisynth1 = avisynth1 + ", fps=" + this.frameRate.ToString(CultureInfo.InvariantCulture);
            }
            if (this.session.GetProfile().IsVideoAviSynthAutoFps() == false && this.session.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                avisynth1 = avisynth1 + ", fps=" + this.session.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }
            if (this.session.GetProfile().IsVideoAviSynthConvertFps())
            {
                avisynth1 = avisynth1 + ", convertfps=true";
            }
            avisynth1 = avisynth1 + ")";
            string avisynth2 = "";
            if (this.session.GetProfile().IsVideoAutoFramerateEnabled() == true && this.frameRate != 0)
            {
                this.session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (this.frameRate == 23.976) { avisynth2 = "ChangeFPS(24000/1001)"; }
                if (this.frameRate == 29.97) { avisynth2 = "ChangeFPS(30000/1001)"; }
            }
            this.session.ShowInfo("WRITE: " + file);
            this.session.SetStatus("Line 1: " + avisynth1);
            if (avisynth2 != "")
                this.session.SetStatus("Line 2: " + avisynth2);
            // StreamWriter replaces any existing script at this path.
            System.IO.TextWriter tw = new System.IO.StreamWriter(file);
            tw.WriteLine(avisynth1);
            if (avisynth2 != "")
                tw.WriteLine(avisynth2);
            tw.Close();
        }
        void AutoResize(double aspect)
        {
            // A zero dimension means the source size is unknown, so nothing is scaled and both
            // values stay as they are.
            if (this.videoWidth == 0 || this.videoHeight == 0) { return; }
            // Only the exact strings "640x480" and "480x320" are handled; any other max resolution
            // keeps the source size as the target.
            if (this.session.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                // A source that already fits is not resized. Both values become 0, so FFmpeg uses
                // the profile's dimensions, or no -s at all if the profile has none. The early
                // return also skips the status messages.
                if (this.videoWidth <= 640 && this.videoHeight <= 480)
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                else if (aspect == 1.333)
                {
                    // Aspect ratios of exactly 1.333 and 1.778 get fixed sizes.
                    this.videoWidth = 640;
                    this.videoHeight = 480;
                }
                else if (aspect == 1.778)
                {
                    this.videoWidth = 640;
                    this.videoHeight = 360;
                }
                else
                {
                    // Other ratios are scaled to width 640 using integer division and an even
                    // height, then capped at 480. For example, 1000x800 gives 640x512, which is
                    // too tall, so the result becomes 600x480.
                    this.videoHeight = this.videoHeight * 640 / this.videoWidth;
                    this.videoWidth = 640;
                    if (this.videoHeight % 2 != 0) { this.videoHeight--; }
                    if (this.videoHeight > 480)
                    {
                        this.videoWidth = this.videoWidth * 480 / this.videoHeight;
                        this.videoHeight = 480;
                        if (this.videoWidth % 2 != 0) { this.videoWidth--; }
                    }
                }
                // With mod-16 on, a 1.778 result whose height is not a multiple of 16 (360 is not)
                // becomes 624x352, and both of those are multiples of 16.
                if (this.videoHeight % 16 != 0 && this.session.GetProfile().IsVideoAutoResizeMod16() == true && aspect == 1.778)
                {
                    this.videoWidth = 624;
                    this.videoHeight = 352;
                }
            }
            if (this.session.GetProfile().GetVideoAutoResizeMaxRes() == "480x320")
            {
                if (this.videoWidth <= 480 && this.videoHeight <= 320)
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }
                else if (aspect == 1.333)
                {
                    // The same rules apply for 480x320: 1.333 gives 426x320, 1.778 gives 480x270,
                    // and other ratios are scaled to width 480 and capped at height 320.
                    this.videoWidth = 426;
                    this.videoHeight = 320;
                }
                else if (aspect == 1.778)
                {
                    this.videoWidth = 480;
                    this.videoHeight = 270;
                }
                else
                {
                    this.videoHeight = this.videoHeight * 480 / this.videoWidth;
                    this.videoWidth = 480;
                    if (this.videoHeight % 2 != 0) { this.videoHeight--; }
                    if (this.videoHeight > 320)
                    {
                        this.videoWidth = this.videoWidth * 320 / this.videoHeight;
                        this.videoHeight = 320;
                        if (this.videoWidth % 2 != 0) { this.videoWidth--; }
                    }
                }
                if (this.videoHeight % 16 != 0 && this.session.GetProfile().IsVideoAutoResizeMod16() == true && aspect == 1.778 && this.session.GetProfile().IsVideoAutoResizeTotalPixels() == true)
                {
                    this.videoWidth = 480;
                    this.videoHeight = 270;
                }
            }
            // Logged whenever neither early return was taken, including when the max resolution
            // matched neither string.
            this.session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            this.session.SetStatus("MSG - Converter - New Width:" + this.videoWidth + " | New Height: " + this.videoHeight);
        }
        void iphoneFFmpegParse(string line)
        {
            // When MediaInfo gave no length, FFmpeg's Duration header supplies it with the
            // fraction ignored: "  Duration: 00:01:30.25" gives 90. If parsing fails, 7200 seconds
            // is assumed, and a profile duration still takes priority.
            if (this.videoLength == 0)
            {
                if (line.StartsWith("  Duration"))
                {
                    this.session.SetGuiTitle("Converting " + this.session.GetQueueItem().GetTitle());
                    Match matchgrabber = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                    try
                    {
                        this.videoLength = double.Parse(matchgrabber.Groups[1].Value) * 60 * 60 + double.Parse(matchgrabber.Groups[2].Value) * 60 + double.Parse(matchgrabber.Groups[3].Value);
                    }
                    catch (Exception)
                    {
                        this.session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                        this.videoLength = 7200;
                    }
                    if (this.session.GetProfile().GetDuration() != 0)
                    {
                        this.videoLength = this.session.GetProfile().GetDuration();
                    }
                    this.session.SetStatus("MSG - FFmpeg - Video Length is " + this.videoLength.ToString() + "s");
                }
            }
            // Frame count, size in kB, bitrate and time are each passed to a session method. If
            // time is missing, double.Parse throws and the exception is logged as ERROR 1000.
            if (line.StartsWith("frame"))
            {
                try
                {
                    Match matchgrabber;
                    this.session.SetGuiLabel("1");
                    matchgrabber = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    this.session.SetGuiMessage(matchgrabber.Groups[1].Value);
                    matchgrabber = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    this.session.SetGuiWarning(matchgrabber.Groups[1].Value + "kB");
                    matchgrabber = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    this.session.ShowGuiError(matchgrabber.Groups[1].Value + "." + matchgrabber.Groups[2].Value);
                    matchgrabber = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    this.session.SetGuiDetail(matchgrabber.Groups[1].Value + "." + matchgrabber.Groups[2].Value + "s");
                    // Time is whole seconds plus one tenths digit, so "time=45.3" gives 45.3. It
                    // is capped at videoLength so progress stays at or below 100.
                    double currenttime = double.Parse(matchgrabber.Groups[1].Value) + double.Parse(matchgrabber.Groups[2].Value) * 0.1;
                    if (currenttime > this.videoLength)
                    {
                        currenttime = this.videoLength;
                    }
                    // The percentage is truncated: 45.3 of 90 seconds gives 50.
                    int progressbarvalue = (int)((currenttime / this.videoLength) * 100);
                    this.session.SetGuiProgress(progressbarvalue);
                    string cursessionTextBox = "Converting: ";
                    if (this.session.GetQueueItem().GetTitle().Length > 30)
                    {
                        cursessionTextBox = cursessionTextBox + this.session.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else { cursessionTextBox = cursessionTextBox + this.session.GetQueueItem().GetTitle(); }
                    cursessionTextBox = cursessionTextBox + " - " + progressbarvalue.ToString() + "%";
                    this.session.ShowGuiNotice(cursessionTextBox);
                    TimeSpan timenow;
                    double mydifference;
                    int myseconds;
                    TimeSpan myremaining;
                    DateTime now = DateTime.Now;
                    timenow = now.Subtract(this.startTime);
                    mydifference = this.videoLength - currenttime;
                    // Remaining time assumes constant speed since the flow was created: (90 -
                    // 45.3) / 45.3 times 60 elapsed seconds is about 59.2, shown as 00:00:59.
                    myseconds = (int)((mydifference / currenttime) * timenow.TotalSeconds);
                    myremaining = new TimeSpan(0, 0, myseconds);
                    this.session.AppendGuiOutput(myremaining.Hours.ToString("00") + ":" + myremaining.Minutes.ToString("00") + ":" + myremaining.Seconds.ToString("00"));
                }
                catch (Exception ex)
                {
                    this.session.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
            // These two messages set the failure code that stops the chain after step 2 and
            // selects the dialog at finish. If both appear, the later one wins.
            if (line.StartsWith("Could not open"))
            {
                this.failureCode = 1;
                this.session.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 1)");
            }
            if (line.StartsWith("Error while opening codec for output stream"))
            {
                this.failureCode = 2;
                this.session.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 2)");
            }
        }
        void iphoneMP4BoxParse(string line)
        {
            Match matchgrabber;
            int progressbarvalue = 0;
            // The (01/100) step of each NicMP4Box phase names that phase in the GUI title:
            // Importing marks reading and ISO marks writing.
            if (line.EndsWith("(01/100)") == true)
            {
                if (line.StartsWith("Importing") == true)
                {
                    this.session.SetGuiTitle("Muxing - Reading A/V Streams of " + this.session.GetQueueItem().GetTitle());
                }
                if (line.StartsWith("ISO") == true)
                {
                    this.session.SetGuiTitle("Muxing - Writing A/V Streams of " + this.session.GetQueueItem().GetTitle());
                }
            }
            // For any line starting with I (both Importing and ISO), the number after the first
            // "(" is taken as the percent, so "(45/100)" gives 45. A line without one only logs
            // ERROR 3001.
            if (line.StartsWith("I") == true)
            {
                matchgrabber = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    progressbarvalue = int.Parse(matchgrabber.Groups[1].Value);
                    this.session.SetGuiProgress(progressbarvalue);
                }
                catch (Exception)
                {
                    this.session.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    progressbarvalue = 0;
                }
            }
        }
        void iphoneAddToItunesParse(string line)
        {
            // Only two prefixes matter here: the tool's banner sets the title, and a line starting
            // with "Failed" marks the add as failed for the finish dialog.
            if (line.StartsWith("iTunes Library Tool"))
            {
                this.session.SetGuiTitle("Adding Converted Video to iTunes Library");
            }
            if (line.StartsWith("Failed"))
            {
                this.addToItunesFailed = true;
            }
        }
    }
}
