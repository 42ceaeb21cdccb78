/*
 * Converts one queued video for an iPhone profile by running a fixed series of external tools,
 * each step numbered as a state. State 1 runs a MediaInfo batch script, states 2 and 3 run
 * FFmpeg's first and second passes, state 4 muxes H.264 output with NicMP4Box, and state 5 adds
 * the result to iTunes. The host asks for each state's executable and arguments, feeds every
 * console line to ParseConsoleLine, and calls ChangeState for the next state. Source length, size,
 * aspect and frame rate parsed in state 1 are stored in fields and later shape the FFmpeg
 * arguments, while failureCode and iTunesFailed steer the state changes and the final messages.
 * Pass 1 must not start before MediaInfo's last line is parsed, so an early ChangeState(1) is
 * parked in pendingStart and resumed from the parser.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.iPhone
{
    /// <summary>
    /// Each EncoderBase override hands off to a private helper of this class, so the host only ever
    /// sees state numbers and console lines.
    /// </summary>
    class IPhoneEncoderFlow2 : EncoderBase
    {
        /// <summary>
        /// Passed to job.ResolveEnginePath together with the codec to choose the output folder.
        /// </summary>
        private const string DeviceName                         = "iPhone";
        /// <summary>
        /// Codec and level names are matched with exact, case-sensitive string equality against
        /// profile values, so a profile must use these spellings for any codec-specific option to
        /// be applied.
        /// </summary>
        private const string Mpeg4Codec                         = "MPEG-4";
        private const string H264Codec                          = "H.264";

        private const string SimpleProfile                      = "Simple Profile";
        private const string BaselineProfile                    = "Baseline Profile";
        private const string Unrestricted                       = "Unrestricted";
        private const string Level21                            = "Level 2.1";
        private const string Level3                             = "Level 3";
        
        /// <summary>
        /// Only an AAC-LC audio codec produces an explicit -acodec aac; any other value leaves the
        /// audio encoder to FFmpeg.
        /// </summary>
        private const string AacLc                              = "AAC-LC"; 

        /// <summary>
        /// Set once in the constructor; the elapsed clock and the ETA both measure from here, so
        /// they include the MediaInfo step and earlier passes.
        /// </summary>
        private DateTime startTime;
        private string outputFile;
        /// <summary>
        /// -1 marks a value MediaInfo has not reported; once MediaInfo's final line arrives, every
        /// remaining -1 becomes 0, which later code treats as unknown.
        /// </summary>
        private double videoLength = -1;
        /// <summary>
        /// After AutoResize these hold the target FFmpeg resolution rather than the source size; 0
        /// in either one means the profile's own width and height are used.
        /// </summary>
        private int videoWidth = -1;
        private int videoHeight = -1;
        private double aspectRatio = -1;
        private double frameRate = -1;
        /// <summary>
        /// mediaInfoDone and pendingStart form a handshake between NextState(1) and
        /// ParseMediaInfoLine so pass 1 cannot begin before the source properties are known.
        /// </summary>
        private bool mediaInfoDone = false;
        private bool pendingStart = false;
        /// <summary>
        /// 0 means no FFmpeg failure seen, 1 an input or output could not be opened, 2 the output
        /// codec could not be opened; any value above 0 ends the flow after the current pass.
        /// </summary>
        private int failureCode = 0;
        private bool iTunesFailed = false;
        private EncodingJob job;

        /// <summary>
        /// Both known codecs get ".mp4"; any other codec name leaves the extension empty.
        /// </summary>
        public IPhoneEncoderFlow2(EncodingJob session)
        {
            string MediumTypeExtention = "";
            if (session.GetProfile().GetVideoCodec() == Mpeg4Codec)                           { MediumTypeExtention = ".mp4"; }
            if (session.GetProfile().GetVideoCodec() == H264Codec)                            { MediumTypeExtention = ".mp4"; }

            job = session;
            startTime = DateTime.Now;
            // Titles longer than 59 characters are cut to their first 59 and written back to the
            // queue item, so the GUI text, the -title option, the mux tag and the file name all
            // see the shortened title.
            if (job.GetQueueItem().GetTitle().Length > 59)          {job.GetQueueItem().SetTitle(job.GetQueueItem().GetTitle().Substring(0, 59));}
            // The output path is engine folder + "\" + title + extension; for H.264 the passes
            // write to this path plus "-1" and only the mux step creates this exact file.
            outputFile = job.ResolveEnginePath(DeviceName,job.GetProfile().GetVideoCodec())+"\\"+job.GetQueueItem().GetTitle()+MediumTypeExtention;
        }

        

        public override string getExecutable(int state)
        {
            return GetToolExecutable(state);
        }

        public override string getExecutableArguements(int state)
        {
            return GetToolArguments(state);
        }
 
        public override int ChangeState(int state)
        {
            return NextState(state);
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        public override void CanceledEncoding()
        {
            DeleteOutputFiles();
        }

        public override void FinishedEncoding()
        {
            CleanUpAfterEncoding();
        }

        /// <summary>
        /// Every tool path is built from job.GetGuiTitle() plus a fixed "\Tools" subpath; a state
        /// outside 1 to 5 yields an empty string.
        /// </summary>
        private string GetToolExecutable(int state)
        {
            string toolExe = "";
            switch (state)
            {
                case 1:
                    toolExe = job.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                // Both FFmpeg passes use the same executable, so only the state number tells them
                // apart.
                case 2:
                    toolExe = job.GetGuiTitle()+"\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    toolExe = job.GetGuiTitle()+"\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 4:
                    toolExe = job.GetGuiTitle()+"\\Tools\\NicMP4Box\\NicMP4Box.exe";
                    break;
                case 5:
                    toolExe = job.GetGuiTitle()+"\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }
            return toolExe;
        }

        /// <summary>
        /// Unknown states, including 0 and -1, get an empty argument string instead of reaching
        /// BuildArguments.
        /// </summary>
        private string GetToolArguments(int state)
        {
            string toolArgument = "";

            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    toolArgument = BuildArguments(state);
                    break;
            }

            return toolArgument;
        }

        /// <summary>
        /// Returns the state to run next: -1 means wait, 0 is returned after the last step or after
        /// a failure, and any other value names the next tool.
        /// </summary>
        private int NextState(int state)
        {
            switch (state)
            {
                case 1:
                    // If MediaInfo has not yet printed its final line, the request is remembered
                    // in pendingStart and -1 is returned; ParseMediaInfoLine later calls
                    // job.RunProcess(1) once the properties are ready.
                    if (mediaInfoDone == false)
                    {
                        pendingStart = true;
                        return -1; //Do Nothing
                    }
                    else
                    {
                        return 2; //Go to Second State
                    }

                case 2:
                    // A failure seen during pass 1 stops the flow before pass 2 starts.
                    if (failureCode > 0)
                    {
                        return 0;
                    }
                    else
                    {
                        // The GUI is switched to pass 2 here, because pass 2 only sets its own
                        // title when the length still has to be read from FFmpeg.
                        job.SetGuiTitle("Converting (Pass 2) "+job.GetQueueItem().GetTitle());
                        job.SetGuiLabel("2");
                        return 3; //Go to Third State
                    }

                case 3:
                    if (failureCode > 0)
                    {
                        return 0;
                    }
                    else if (job.GetProfile().GetVideoCodec() == H264Codec)
                    {
                        return 4;
                    }
                    else if (job.CanStartEncoding())
                    {
                        return 5; //Go to Fifth State
                    }
                    else
                    {
                        return 0;
                    }

                case 4:
                    if (job.CanStartEncoding())
                    {
                        return 5;
                    }
                    else
                    {
                        return 0;
                    }
                case 5:
                    return 0;
                default:
                    // Any other state, such as 0 or -1, is returned unchanged.
                    return state;                 
            }
        }

        /// <summary>
        /// Pass numbers are passed explicitly because FFmpeg is used in two states and the pass
        /// changes both audio handling and the custom options.
        /// </summary>
        private string BuildArguments(int state)
        {
            switch (state)
            {
                case 1:
                    return BuildMediaInfoArguments();

                case 2:
                    return BuildFfmpegArguments(1);

                case 3:
                    return BuildFfmpegArguments(2);

                case 4:
                    return BuildMuxArguments();

                case 5:
                    return BuildITunesArguments();

                default:
                    return "";
            }
        }

        /// <summary>
        /// The file name overrides the state for the MediaInfo batch, NicMP4Box and AddToItunes, so
        /// their lines reach the right parser even if the state given does not match; FFmpeg lines
        /// depend on the state to tell pass 1 from pass 2.
        /// </summary>
        private void ParseLine(int state, string filename, string line)
        {
            if (filename.EndsWith("mediainfobatch.bat")) { state = 1; }
            if (filename.EndsWith("NicMP4Box.exe"))     { state = 4; }
            if (filename.EndsWith("AddToItunes.exe"))   { state = 5; }

            switch (state)
            {
                case 1:
                    ParseMediaInfoLine(line);
                    break;
                case 2:
                    ParseFfmpegLine(line,1);
                    break;
                case 3:
                    ParseFfmpegLine(line, 2);
                    break;
                case 4:
                    ParseMuxLine(line);
                    break;
                case 5:
                    ParseITunesLine(line);
                    break;
            }

            // After every line the elapsed time since construction is shown as hh:mm:ss, e.g. 1 h
            // 5 min 9 s gives "01:05:09"; only the Hours component is used, so whole days are not
            // shown.
            DateTime now = DateTime.Now;
            TimeSpan elapsed = now.Subtract(startTime);
            job.WriteGuiOutput(elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00"));
        }

        /// <summary>
        /// On cancel, removes the file being written at that point: the "-1" intermediate for
        /// H.264, the final output otherwise. A failed delete is reported as two warnings and not
        /// rethrown.
        /// </summary>
        public void DeleteOutputFiles()
        {
            string file = outputFile;
            if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                file = outputFile + "-1"; 
            }

            try
            {
                job.ShowInfo("DELETE: " + file);
                FileDeleter.DeleteFile(file);
            }
            catch (Exception ex)
            {
                job.ShowWarning("ERROR 0002 - Could not delete the following file: " + file);
                job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Removes temporary files after a run, first the AviSynth script if one was used, then the
        /// H.264 intermediate, and only then shows any failure dialogs; each delete reports its own
        /// exception and does not stop the next.
        /// </summary>
        public void CleanUpAfterEncoding()
        {   
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                string file = outputFile;
                // The script path replaces the last four characters of the output path, e.g.
                // "clip.mp4" becomes "clip.avs", matching the path WriteAviSynthScript wrote.
                file = file.Substring(0, file.Length - 4) + ".avs";

                try
                {
                    job.ShowInfo("DELETE: " + file);
                    FileDeleter.DeleteFile(file);
                }
                catch (Exception ex)
                {
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + file);
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }

            if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                try
                {
                    job.ShowInfo("DELETE: " + outputFile + "-1");
                    FileDeleter.DeleteFile(outputFile + "-1");
                }
                catch (Exception ex)
                {
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + outputFile + "-1");
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }

            if (failureCode > 0 || iTunesFailed)
            {
                ShowFailureMessages();
            }
        }

        /// <summary>
        /// failureCode holds a single value, so at most one of the two conversion messages appears,
        /// while the iTunes message can appear alongside either of them.
        /// </summary>
        private void ShowFailureMessages()
        {
            if (failureCode == 1)
            {
                string message = "Your converted video could not be created in the specified directory.\n";
                message += "Please see the Troubleshooting section in the Help menu for more details.\n";
                job.ShowDetails("Failed to Convert Video", message, "OK", "Exclamation");
            }

            if (failureCode == 2)
            {
                string message = "Your video could not be converted due to a bad bitrate, framerate or resolution setting.\n";
                message += "Please see the Troubleshooting section in the Help menu for more details.\n";
                job.ShowDetails("Failed to Convert Video", message, "OK", "Exclamation");
            }

            if (iTunesFailed)
            {
                string message = "Your converted video could not be added to your iTunes Library.\n";
                message += "Please see the Troubleshooting section in the Help menu for more details.\n";
                job.ShowDetails("Failed to Add Video to iTunes", message, "OK", "Exclamation");
            }  
        }

        /// <summary>
        /// The batch script gets three quoted arguments: the MediaInfo.exe path, the parameters.txt
        /// path and the input file, which replaces its placeholder unaltered.
        /// </summary>
        private string BuildMediaInfoArguments()
        {
            string argument = "";
            argument = @"""" + job.GetGuiTitle()+"\\Tools\\MediaInfo\\MediaInfo.exe" + @""" ";
            argument += @""""+ job.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt" + @""" """ + "<%inputfile%>" + @"""";

            argument = argument.Replace("<%inputfile%>", job.GetQueueItem().GetFile());

            return argument;
        }

        /// <summary>
        /// Builds the command in two phases: the first appends options containing &lt;%name%&gt;
        /// placeholders only when the profile asks for them, and the second replaces each
        /// placeholder with its value. A placeholder that was never appended has nothing to
        /// replace, so the second phase can run every Replace without checks.
        /// </summary>
        private string BuildFfmpegArguments(int pass)
        {
            string argument = "";
            argument = "-y -i \"" + "<%inputfile%>" + @""" ";

            if (pass == 1)
            {
                // Pass 1 drops audio with -an; audio options are added only for pass 2.
                argument += "-an -pass 1 ";
            }
            else if (pass == 2)
            {
                argument += "-pass 2 ";
            }

            if (job.GetProfile().GetVideoCodec() == Mpeg4Codec)
            {
                argument += "-f mp4 ";
            }
            else if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                argument += "-f mp4 ";
            }

            if (job.GetProfile().GetVideoCodec() == Mpeg4Codec || job.GetProfile().GetVideoCodec() == H264Codec)
            {
                // The timestamp is the local time when the arguments are built, so the two passes
                // embed different values.
                argument += "-title \"" + "<%title%>" + "\" " + "-timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";  
            }

            // AviSynth input, whether a queued .avs file or a generated script, uses the mpeg4
            // encoder for MPEG-4; other input uses xvid. H.264 is handled separately below.
            if (job.GetQueueItem().GetFile().EndsWith(".avs") || job.GetProfile().IsVideoAviSynthEnabled() == true)
            {
                if (job.GetProfile().GetVideoCodec() == Mpeg4Codec)
                {
                    argument += "-vcodec mpeg4 ";
                }
            }
            else
            {
                if (job.GetProfile().GetVideoCodec() == Mpeg4Codec)
                {
                    argument += "-vcodec xvid ";
                }
            }

            if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                argument += "-vcodec " + "h264 ";
            }

            // Profile level names map to FFmpeg's numeric form: "Level 2.1" gives 21 and "Level 3"
            // gives 30.
            if (job.GetProfile().GetVideoLevel() == Level21)
            {
                argument += "-level 21 ";
            }
            else if (job.GetProfile().GetVideoLevel() == Level3)
            {
                argument += "-level 30 ";
            }

            if (job.GetProfile().HasVideoCrop() == true)
            {
                argument += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            if (job.GetProfile().HasVideoPad() == true)
            {
                argument += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // -s is added when the profile asks for it or when a detected size survived
            // AutoResize. The placeholder is filled with the detected size, or with GetVideoWidth x
            // GetVideoHeight when that size is 0.
            if (job.GetProfile().HasVideoDimensions() == true || (videoWidth != 0 && videoHeight != 0))
            {
                argument += "-s <%resolution%> ";
            }

            // Only 23.976 and 29.97 are turned into exact NTSC ratios. Any other detected rate
            // adds no -r here, and the profile's GetVideoFramerate() rate is then not used.
            if (job.GetProfile().IsVideoAutoFramerateEnabled() == true && frameRate != 0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (frameRate == 23.976) { argument += "-r " + "24000/1001 ";  }
                if (frameRate == 29.97) { argument += "-r " + "30000/1001 "; }
            }
            else if (job.GetProfile().GetVideoFramerate() != 0)
            {
                argument += "-r " + "<%framerate%> ";
            }

            if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                // H.264 uses the same kbps value for -b and -bt.
                argument += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }

            if (job.GetProfile().GetVideoCodec() == Mpeg4Codec)
            {
                argument += "-b " + "<%vbitrate%>k ";
            }

            // Any aspect other than the literal "Original" is passed to -aspect exactly as written
            // in the profile.
            if (job.GetProfile().GetVideoAspectRatio() != "Original")
            {
                argument += "-aspect " + "<%aspect%> ";
            }

            if (job.GetProfile().GetPosition() != 0)
            {
                argument += "-ss " + "<%position%> ";
            }

            if (job.GetProfile().GetDuration() != 0)
            {
                argument += "-t " + "<%duration%> ";
            }

            if (job.GetProfile().GetVideoBufferSize() != 0)
            {
                argument += "-bufsize " + "<%bufsize%>k ";
            }

            if (job.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                argument += "-minrate " + "<%minrate%>k ";
            }

            if (job.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                argument += "-maxrate " + "<%maxrate%>k ";
            }

            if (job.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                argument += "-g " + "<%keyint%> ";
            }

            // For H.264 exactly one of -coder 1 or -coder 0 is always added, following the
            // profile's CABAC flag; MPEG-4 gets neither.
            if (job.GetProfile().GetVideoCodec() == H264Codec && job.GetProfile().IsVideoCabac() == true)
            {
                argument += "-coder " + "1 ";
            }
            else if (job.GetProfile().GetVideoCodec() == H264Codec && job.GetProfile().IsVideoCabac() == false)
            {
                argument += "-coder " + "0 ";
            }

            // The custom video options go in as a placeholder so that pass 1 can rewrite them
            // before insertion.
            if (job.GetProfile().GetVideoCli() != "")
            {
                argument += "<%videocli%> ";
            }

            // A thread count of 1 adds no -threads option.
            if (job.GetProfile().GetVideoThreads() != 1)
            {
                argument += "-threads " + "<%threads%> ";
            }

            if (pass == 2)
            {
                if (job.GetProfile().GetAudioCodec() == AacLc) { argument += "-acodec " + "aac "; }
                if (job.GetProfile().GetAudioChannels() != 0) { argument += "-ac " + "<%stereo%> "; }
                if (job.GetProfile().GetAudioSampleRate() != 0) { argument += "-ar " + "<%samplerate%> "; }
                // -ab is added in pass 2 whatever the profile's audio bitrate is, even when it is
                // 0.
                argument += "-ab " + "<%abitrate%>k ";
                if (job.GetProfile().GetAudioVolume() != 100) { argument += "-vol " + "<%volume%> "; }
                if (job.GetProfile().GetAudioCli() != "") { argument += "<%audiocli%> "; }
            }

            argument += "\"<%outputfile%>\"";

            string file;

            // With AviSynth on, FFmpeg reads the script written during the MediaInfo step instead
            // of the source, which is one more reason pass 1 must wait for MediaInfo.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                file = outputFile;
                file = file.Substring(0, file.Length - 4) + ".avs";
                argument = argument.Replace("<%inputfile%>", file);
            }
            else
            {
                argument = argument.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            }


            argument = argument.Replace("<%title%>", job.GetQueueItem().GetTitle());
            argument = argument.Replace("<%vbitrate%>", job.GetProfile().GetVideoBitrate().ToString());

            if (videoWidth != 0 && videoHeight != 0)
            {
                argument = argument.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
            }
            else
            {
                argument = argument.Replace("<%resolution%>", job.GetProfile().GetVideoWidth().ToString() + "x" + job.GetProfile().GetVideoHeight().ToString());
            }

            argument = argument.Replace("<%aspect%>", job.GetProfile().GetVideoAspectRatio());

            // en-US number formatting keeps "." as the decimal separator, e.g. 29.97 stays "29.97"
            // and not "29,97" under a comma-decimal system culture.
            CultureInfo myCIintl = new CultureInfo("en-US");
            NumberFormatInfo enhancedVideo = myCIintl.NumberFormat;
            string framerate = job.GetProfile().GetVideoFramerate().ToString(enhancedVideo);
            argument = argument.Replace("<%framerate%>", framerate);

            argument = argument.Replace("<%croptop%>", job.GetProfile().GetVideoCropTop().ToString());
            argument = argument.Replace("<%cropbottom%>", job.GetProfile().GetVideoCropBottom().ToString());
            argument = argument.Replace("<%cropleft%>", job.GetProfile().GetVideoCropLeft().ToString());
            argument = argument.Replace("<%cropright%>", job.GetProfile().GetVideoCropRight().ToString());

            argument = argument.Replace("<%padtop%>", job.GetProfile().GetVideoPadTop().ToString());
            argument = argument.Replace("<%padbottom%>", job.GetProfile().GetVideoPadBottom().ToString());
            argument = argument.Replace("<%padleft%>", job.GetProfile().GetVideoPadLeft().ToString());
            argument = argument.Replace("<%padright%>", job.GetProfile().GetVideoPadRight().ToString());

            argument = argument.Replace("<%bufsize%>", job.GetProfile().GetVideoBufferSize().ToString());
            argument = argument.Replace("<%minrate%>", job.GetProfile().GetVideoMinimumBitrate().ToString());
            argument = argument.Replace("<%maxrate%>", job.GetProfile().GetVideoMaximumBitrate().ToString());
            argument = argument.Replace("<%keyint%>", job.GetProfile().GetVideoKeyframeInterval().ToString());
        
            // In pass 1 of H.264 at level 2.1 or 3, one exact high-effort option string in the
            // custom video options is swapped for a lighter one; if the options do not contain
            // that exact text they pass through unchanged, and pass 2 always uses them unchanged.
            if (pass == 1 && job.GetProfile().GetVideoCodec() == H264Codec)
            {
                string tempHolder = job.GetProfile().GetVideoCli();
                if (job.GetProfile().GetVideoLevel() == Level21)
                {
                    tempHolder = tempHolder.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }
                else if (job.GetProfile().GetVideoLevel() == Level3)
                {
                    tempHolder = tempHolder.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }

                argument = argument.Replace("<%videocli%>", tempHolder);
            }
            else
            {
                argument = argument.Replace("<%videocli%>", job.GetProfile().GetVideoCli());
            }

            argument = argument.Replace("<%threads%>", job.GetProfile().GetVideoThreads().ToString());
            argument = argument.Replace("<%position%>", job.GetProfile().GetPosition().ToString());
            argument = argument.Replace("<%duration%>", job.GetProfile().GetDuration().ToString());

            int abitrate = job.GetProfile().GetAudioBitrate();
            argument = argument.Replace("<%abitrate%>", abitrate.ToString());
            argument = argument.Replace("<%stereo%>", job.GetProfile().GetAudioChannels().ToString());
            argument = argument.Replace("<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());

            // Converts the percentage to FFmpeg's 256-based volume scale and truncates it, e.g.
            // 150 gives 384 and 33 gives 84.48, which becomes 84; -vol is only present when the
            // volume is not 100.
            double volume1 = ((double)job.GetProfile().GetAudioVolume() / 100) * 256;
            int volume = (int)volume1;
            argument = argument.Replace("<%volume%>", volume.ToString());

            argument = argument.Replace("<%audiocli%>", job.GetProfile().GetAudioCli());

            // H.264 passes write to the "-1" intermediate, which BuildMuxArguments later uses as
            // its input.
            if (job.GetProfile().GetVideoCodec() == H264Codec)
            {
                argument = argument.Replace("<%outputfile%>", outputFile + "-1");
            }
            else
            {
                argument = argument.Replace("<%outputfile%>", outputFile);
            }

            return argument;
        }

        /// <summary>
        /// Wraps the "-1" intermediate into the final output path and tags it with the queue title.
        /// </summary>
        private string BuildMuxArguments()
        {
            string argument = "";
            argument = @"-itags ""Name=<%title%>"" -add ""<%inputfile%>"" ""<%outputfile%>""";

            argument = argument.Replace("<%title%>", job.GetQueueItem().GetTitle());
            argument = argument.Replace("<%inputfile%>", outputFile + "-1");
            argument = argument.Replace("<%outputfile%>", outputFile);

            return argument;
        }

        /// <summary>
        /// Hands the final output file to the iTunes tool; for H.264 this is the muxed file created
        /// in state 4.
        /// </summary>
        private string BuildITunesArguments()
        {
            string argument = "";
            argument = @"-add ""<%inputfile%>""";
            argument = argument.Replace("<%inputfile%>", outputFile);
            return argument;
        }

        /// <summary>
        /// Reads one MediaInfo line at a time into the source fields; the line starting "MediaInfo
        /// Command line" is treated as the end of the output and triggers all derived decisions, so
        /// every property line must come before it.
        /// </summary>
        private void ParseMediaInfoLine(string line)
        {
            if (line.StartsWith("PlayTime"))
            {
                job.SetGuiTitle("Accessing Video Properties");
                // Hours, minutes and seconds are summed and the fraction is ignored, e.g.
                // "PlayTime=01:02:03.500" gives 3723 s. If the regex fails, the empty group makes
                // Double.Parse throw and the length becomes 0.
                Match PlayTimeRegex = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    videoLength = Double.Parse(PlayTimeRegex.Groups[1].Value) * 60 * 60 + Double.Parse(PlayTimeRegex.Groups[2].Value) * 60 + Double.Parse(PlayTimeRegex.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }

                // A profile duration replaces the source length, so progress is measured against
                // the span actually encoded.
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = job.GetProfile().GetDuration();
                }
            }

            if (line.StartsWith("Width"))
            {
                Match WidthRegex = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoWidth = int.Parse(WidthRegex.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    videoWidth = 0;
                }
            }

            if (line.StartsWith("Height"))
            {
                Match HeightRegex = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    videoHeight = int.Parse(HeightRegex.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    videoHeight = 0;
                }
            }

            if (line.StartsWith("AspectRatio"))
            {
                // The value is split into integer and fraction digits, e.g. "AspectRatio=1.778"
                // gives 1 + 778/1000 = 1.778, the form AutoResize compares against exactly.
                Match AspectRatioRegex = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    aspectRatio = double.Parse(AspectRatioRegex.Groups[1].Value) + ToFraction(AspectRatioRegex.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    aspectRatio = 0;
                }
            }

            if (line.StartsWith("FrameRate"))
            {
                // Parsed the same way as the aspect ratio, e.g. "FrameRate=29.970" gives 29 +
                // 970/1000 = 29.97.
                Match FrameRateRegex = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    frameRate = double.Parse(FrameRateRegex.Groups[1].Value) + ToFraction(FrameRateRegex.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }

            if (line.StartsWith("MediaInfo Command line"))
            {
                job.SetGuiTitle("Converting (Pass 1) " + job.GetQueueItem().GetTitle());
                job.SetGuiLabel("1");
                job.SetGuiProgress(0);
                job.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                job.SetStatus("MSG - Converter - Version: " + job.GetGuiStatus());
                job.SetStatus("MSG - Converter - Profile: " + job.GetProfile().GetName());
                job.SetStatus("MSG - MediaInfo - Length: " + videoLength.ToString() + "s");
                job.SetStatus("MSG - MediaInfo - Width: " + videoWidth.ToString() + " pixels");
                job.SetStatus("MSG - MediaInfo - Height: " + videoHeight.ToString() + " pixels");
                job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectRatio.ToString());
                job.SetStatus("MSG - MediaInfo - Framerate: " + frameRate.ToString() + " fps");

                bool detectResolution = false;
                // Whether width or height was never reported has to be recorded now, because the
                // next lines turn -1 into 0.
                if (videoWidth == -1 || videoHeight == -1)                          { detectResolution = true; }
                if (videoLength == -1)                                              {videoLength = 0;}
                if (videoWidth == -1)                                               {videoWidth = 0;}
                if (videoHeight == -1)                                              {videoHeight = 0;}
                if (aspectRatio == -1)                                              {aspectRatio = 0;}
                if (frameRate == -1)                                                {frameRate = 0;}

                // The script is written before AutoResize changes the size fields, and it uses the
                // frame rate already normalised above.
                if (job.GetProfile().IsVideoAviSynthEnabled() == true)                                 { WriteAviSynthScript(); }
                // Without automatic resizing, the width and height are zeroed so the FFmpeg
                // arguments fall back to the profile's GetVideoWidth x GetVideoHeight resolution.
                if (job.GetProfile().IsVideoAutoResizeEnabled())                                         { AutoResize(aspectRatio); }else{videoWidth = 0;videoHeight = 0;}

                // When the source size is unknown, AutoResize has returned early on the zero size,
                // so the maximum "WxH" string is used instead, e.g. "480x320" gives 480 and 320; a
                // malformed string leaves 0 so the profile size is used.
                if (detectResolution == true && job.GetProfile().IsVideoAutoResizeEnabled() == true)
                {
                    job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] arrResolution = job.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        videoWidth = int.Parse(arrResolution[0]);
                        videoHeight = int.Parse(arrResolution[1]);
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

                // Set only after every field is final, so NextState(1) moves on to pass 1 only
                // with complete data; if an earlier call had already returned -1,
                // job.RunProcess(1) is called here instead.
                mediaInfoDone = true;
                if (pendingStart == true)
                {
                    job.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    pendingStart = false;
                    job.RunProcess(1);
                }
            }  
        }

        /// <summary>
        /// Turns fraction digits into their decimal value while keeping leading zeros, e.g. "976"
        /// gives 976/1000 = 0.976 and "05" gives 5/100 = 0.05; an empty string makes double.Parse
        /// throw, which the callers catch.
        /// </summary>
        private double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// Writes a one- or two-line AviSynth script next to the output, e.g.
        /// DirectShowSource("in.avi", fps=29.97, convertfps=true) followed by ChangeFPS(30000/1001)
        /// when auto frame rate is on and 29.97 was detected.
        /// </summary>
        private void WriteAviSynthScript()
        {
            string file = outputFile;
            file = file.Substring(0, file.Length - 4) + ".avs";

            string InputFile = "DirectShowSource(\"" + job.GetQueueItem().GetFile() + "\"" ;

            // The script's fps is taken either from the detected rate when IsVideoAviSynthAutoFps()
            // is set, or from the profile's GetVideoAviSynthManualFps() value when it is not.
            if (job.GetProfile().IsVideoAviSynthAutoFps() == true && frameRate != 0)
            { 
                // Invariant culture keeps "." in the fps value inside the script.
                InputFile += ", fps=" + frameRate.ToString(CultureInfo.InvariantCulture);
            }

            if (job.GetProfile().IsVideoAviSynthAutoFps() == false && job.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                InputFile += ", fps=" + job.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            if (job.GetProfile().IsVideoAviSynthConvertFps() == true)
            {
                InputFile += ", convertfps=true";
            }

            InputFile += ")";

            // ChangeFPS is written only for the two NTSC rates, using the same exact comparisons
            // as the FFmpeg -r choice.
            string AutoFPS = "";
            if (job.GetProfile().IsVideoAutoFramerateEnabled() == true && frameRate != 0)
            { 
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (frameRate == 23.976) { AutoFPS = "ChangeFPS(24000/1001)"; }
                if (frameRate == 29.97) { AutoFPS = "ChangeFPS(30000/1001)"; }
            }

            job.ShowInfo("WRITE: " + file);
            job.SetStatus("Line 1: " + InputFile);
            if (AutoFPS != "")
            {
                job.SetStatus("Line 2: " + AutoFPS);
            }

            // StreamWriter creates the file or overwrites an existing one at the .avs path that
            // CleanUpAfterEncoding later deletes.
            TextWriter tw = new StreamWriter(file);
            tw.WriteLine(InputFile);

            if (AutoFPS != "")
            {
                tw.WriteLine(AutoFPS);
            }
            tw.Close();
        }
        
        /// <summary>
        /// Fits the detected size inside the profile's maximum resolution. Only "640x480" and
        /// "480x320" are handled; a zero size returns without logging, and any other maximum keeps
        /// the detected size. A source already inside the limit is zeroed so the profile size is
        /// used.
        /// </summary>
        private void AutoResize(double aspect)
        {
            if (videoWidth == 0 || videoHeight == 0) { return; }

            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                if (videoWidth <= 640 && videoHeight <= 480)
                {
                    videoWidth = 0;
                    videoHeight = 0;
                    return;
                }
                else
                {
                    // 4:3 and 16:9 sources get fixed sizes; aspect values must match the
                    // three-digit forms exactly.
                    if (aspect == 1.333) 
                    {
                        videoWidth = 640;
                        videoHeight = 480;
                    }
                    else if (aspect == 1.778)
                    {
                        videoWidth = 640;
                        videoHeight = 360;
                    }
                    else
                    {

                        // Scales to the maximum width, keeping the ratio with integer division,
                        // and rounds an odd height down to even; if the height is still too tall,
                        // it rescales from the height. E.g. 720x576 gives 640x512, and since 512 >
                        // 480 it becomes 600x480.
                        videoHeight = (videoHeight * 640) / videoWidth;
                        videoWidth = 640;
                        if ((videoHeight % 2) != 0)
                        {
                            videoHeight = videoHeight - 1;
                        }

                        if (videoHeight > 480)
                        {
                            videoWidth = (videoWidth * 480) / videoHeight;
                            videoHeight = 480;
                            if ((videoWidth % 2) != 0)
                            {
                                videoWidth = videoWidth - 1;
                            }
                        }
                    }

                    //Crop for 16:9 Anamorphic
                    if ((videoHeight % 16) != 0 && job.GetProfile().IsVideoAutoResizeMod16() == true && aspect == 1.778) 
                    {
                        // E.g. a 1280x720 16:9 source first becomes 640x360; 360 is not a multiple
                        // of 16, so with Mod16 on it becomes 624x352.
                        videoWidth = 624;
                        videoHeight = 352;
                    } 
                }
            }
 
            else if (job.GetProfile().GetVideoAutoResizeMaxRes() == "480x320")
            {
                if (videoWidth <= 480 && videoHeight <= 320)
                {
                    videoWidth = 0;
                    videoHeight = 0;
                    return;
                }

                else
                {
                    // A 4:3 source becomes 426x320 here; a 16:9 source becomes 480x270.
                    if (aspect == 1.333)
                    {
                        videoWidth = 426;
                        videoHeight = 320;
                    }
                    else if (aspect == 1.778)
                    {
                        videoWidth = 480;
                        videoHeight = 270;
                    }
                    else
                    {
                        // Same scaling as the 640 branch with 480 and 320 as limits, e.g. 1000x600
                        // gives 480x288, which already fits under 320.
                        videoHeight = (videoHeight * 480) / videoWidth;
                        videoWidth = 480;
                        if ((videoHeight % 2) != 0)
                        {
                            videoHeight = videoHeight - 1;
                        }

                        if (videoHeight > 320)
                        {
                            videoWidth = (videoWidth * 320) / videoHeight;
                            videoHeight = 320;
                            if ((videoWidth % 2) != 0)
                            {
                                videoWidth = videoWidth - 1;
                            }
                        }
                    }

                    //Crop for 16:9 Anamorphic
                    if ((videoHeight % 16) != 0 && job.GetProfile().IsVideoAutoResizeMod16() == true && aspect == 1.778 && job.GetProfile().IsVideoAutoResizeTotalPixels() == true)
                    {
                        videoWidth = 480;
                        videoHeight = 270;
                    } 
                }
            }

            job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            job.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
        }

        /// <summary>
        /// Updates progress for one FFmpeg line and records failures that NextState checks after
        /// the pass ends.
        /// </summary>
        private void ParseFfmpegLine(string line, int pass)
        {
            // FFmpeg's Duration line is only used when MediaInfo gave no length; its regex needs
            // two-digit hours, minutes and seconds.
            if (videoLength == 0 && line.StartsWith("  Duration"))
            {
                job.SetGuiTitle("Converting (Pass " + pass.ToString() + ") " + job.GetQueueItem().GetTitle());
                job.SetGuiLabel(pass.ToString());
                Match LengthRegex = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = Double.Parse(LengthRegex.Groups[1].Value) * 60 * 60 + Double.Parse(LengthRegex.Groups[2].Value) * 60 + Double.Parse(LengthRegex.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    videoLength = 7200; // Set to 2 hours if problems are had getting length
                }

                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = job.GetProfile().GetDuration();
                }

                job.SetStatus("MSG - FFmpeg - Video Length is " + videoLength.ToString() + "s");
            }

            // The frame, size, bitrate and time values on a progress line go to separate GUI
            // setters; any parse error is caught below and logged as ERROR 1000.
            if (line.StartsWith("frame"))
            {
                try
                {
                    Match FrameRegex = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    job.SetGuiMessage(FrameRegex.Groups[1].Value);

                    FrameRegex = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    job.SetGuiWarning(FrameRegex.Groups[1].Value + "kB");

                    FrameRegex = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    job.ShowGuiError(FrameRegex.Groups[1].Value + "." + FrameRegex.Groups[2].Value);

                    FrameRegex = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    job.SetGuiDetail(FrameRegex.Groups[1].Value + "." + FrameRegex.Groups[2].Value + "s");

                    // The time is whole seconds plus one tenth digit, e.g. "time=12.3" gives 12.3,
                    // clamped to the length so progress never passes 100.
                    double zero = Double.Parse(FrameRegex.Groups[1].Value) + Double.Parse(FrameRegex.Groups[2].Value) * .1;
                    if (zero > videoLength) { zero = videoLength; }

                    // E.g. 12.3 s of a 123 s source gives 10 percent; the time restarts in each
                    // pass, so the bar runs from 0 to 100 twice.
                    int progress = (int)((zero / videoLength) * 100);
                    job.SetGuiProgress(progress);

                    string status;
                    status = "Converting: ";
                    if (job.GetQueueItem().GetTitle().Length > 30)
                    {
                        status += job.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        status += job.GetQueueItem().GetTitle();
                    }
                    status = status + " - " + progress.ToString() + "%";
                    job.ShowGuiNotice(status);

                    DateTime now = DateTime.Now;
                    TimeSpan datediff = now.Subtract(startTime);

                    double Internal = videoLength - zero;
                    // Remaining time is the elapsed time scaled by remaining over done, e.g.
                    // 110.7/12.3 × 30 s elapsed = 270 s, shown as "00:04:30".
                    int Result = (int)((Internal / zero) * datediff.TotalSeconds);

                    TimeSpan eta = new TimeSpan(0, 0, Result);
                    job.AppendGuiOutput(eta.Hours.ToString("00") + ":" + eta.Minutes.ToString("00") + ":" + eta.Seconds.ToString("00"));
                }
                catch (Exception ex)
                {
                    job.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }

            // These two messages set failureCode; if both appear, the later line decides the
            // value.
            if (line.StartsWith("Could not open"))
            {
                failureCode = 1;
                job.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 1)");
            }

            if (line.StartsWith("Error while opening codec for output stream"))
            {
                failureCode = 2;
                job.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 2)");
            }
        }

        /// <summary>
        /// Shows mux progress; lines ending "(01/100)" mark the start of the reading or writing
        /// phase.
        /// </summary>
        private void ParseMuxLine(string line)
        {
            int muxingProgress = 0;

            if (line.EndsWith("(01/100)"))
            {
                if (line.StartsWith("Importing"))
                {
                    job.SetGuiTitle("Muxing - Reading A/V Streams of " + job.GetQueueItem().GetTitle());
                }

                if (line.StartsWith("ISO"))
                {
                    job.SetGuiTitle("Muxing - Writing A/V Streams of " + job.GetQueueItem().GetTitle());
                }
            }

            // Any line starting with "I" has the first number after "(" read as a percentage, e.g.
            // "(45/100)" gives 45.
            if (line.StartsWith("I"))
            {
                Match MP4BoxRegex = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    muxingProgress = int.Parse(MP4BoxRegex.Groups[1].Value);
                    job.SetGuiProgress(muxingProgress);
                }
                catch (Exception)
                {
                    job.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    muxingProgress = 0;
                }
            }
        }

        /// <summary>
        /// A line starting "Failed" sets iTunesFailed, which leads CleanUpAfterEncoding to show the
        /// iTunes message.
        /// </summary>
        private void ParseITunesLine(string line)
        {
            if (line.StartsWith("iTunes Library Tool"))
            {
                job.SetGuiTitle("Adding Converted Video to iTunes Library");
            }

            if (line.StartsWith("Failed"))
            {
                iTunesFailed = true;
            }
        }
    }
}
