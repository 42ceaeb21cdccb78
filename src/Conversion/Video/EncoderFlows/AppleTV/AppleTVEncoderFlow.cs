/*
 * Runs a four-step conversion of one queued video. Step 1 runs a media-info batch that reads
 * length, size, aspect and frame rate from the source. Step 2 runs ffmpeg with arguments built
 * from the job's profile and those values, step 3 remuxes with MP4Box only for H.264 at Level 3,
 * and step 4 adds the result to a media library. The host asks for each state's executable and
 * arguments, feeds every console line back through ParseConsoleLine, and calls ChangeState for the
 * next state. Probed values are kept in fields that start at -1 for "not read" and become 0 when
 * missing, and step 2's arguments depend on them.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;

namespace Zalnetra.Conversion.Video.EncoderFlows.AppleTV
{
    /// <summary>
    /// Each EncoderBase hook forwards to a private method; all state belongs to one EncodingJob and
    /// one run through steps 1 to 4.
    /// </summary>
    internal class AppleTVEncoderFlow : EncoderBase
    {
        private const string DeviceName = "AppleTV";
        private const string CodecMpeg4 = "MPEG-4";
        private const string CodecH264 = "H.264";
        private const string ProfileSimple = "Simple Profile";
        private const string ProfileBaseline = "Baseline Profile";
        private const string ProfileMain = "Main Profile";
        private const string LevelUnrestricted = "Unrestricted";
        private const string Level13 = "Level 1.3";
        private const string Level3 = "Level 3";
        private const string Level31 = "Level 3.1";
        private const string AudioCodecAacLc = "AAC-LC";
        /// <summary>
        /// Taken in the constructor; used for the elapsed-time readout after every console line and
        /// for ffmpeg's remaining-time estimate.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// The final output path, from which two other paths are derived: the H.264 Level 3
        /// intermediate, which is this path plus "-1", and the AviSynth script, which swaps the
        /// last four characters for ".avs".
        /// </summary>
        private string outputFile;
        /// <summary>
        /// Seconds. -1 means not yet read, 0 means unknown; at 0, step 2 takes the length from
        /// ffmpeg's Duration line. A non-zero profile duration overrides either source.
        /// </summary>
        private double videoLength;
        /// <summary>
        /// After step 1, a non-zero width and height pair is the target size for ffmpeg's "-s"; 0
        /// means fall back to the profile's dimensions.
        /// </summary>
        private int videoWidth;
        private int videoHeight;
        private double aspectRatio;
        private double frameRate;
        /// <summary>
        /// Set only when the media-info output ends; until then GetNextState(1) refuses to move on
        /// to step 2.
        /// </summary>
        private bool propertiesRead;
        /// <summary>
        /// Records that GetNextState(1) was asked to advance before the properties were ready, so
        /// the end of the media-info output restarts state 1.
        /// </summary>
        private bool outOfOrderExecution;
        /// <summary>
        /// Set by a "Failed" line from the library-add tool; CleanUpFiles reads it to show a
        /// message.
        /// </summary>
        private bool iTunesFailed;
        private EncodingJob job;

        /// <summary>
        /// Picks the extension: ".mp4" for both MPEG-4 and H.264, and no extension for any other
        /// codec. The AviSynth path logic cuts four characters off the end, so it relies on that
        /// ".mp4".
        /// </summary>
        public AppleTVEncoderFlow(EncodingJob session)
        {
            string text = "";
            if (session.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                text = ".mp4";
            }
            if (session.GetProfile().GetVideoCodec() == CodecH264)
            {
                text = ".mp4";
            }
            job = session;
            startTime = DateTime.Now;
            // Cuts the title on the shared queue item itself, so later displays and tags also see
            // it. A 70-character title keeps its first 59 characters.
            if (job.GetQueueItem().GetTitle().Length > 59)
            {
                job.GetQueueItem().SetTitle(job.GetQueueItem().GetTitle().Substring(0, 59));
            }
            outputFile = job.ResolveEnginePath("AppleTV", job.GetProfile().GetVideoCodec()) + "\\" + job.GetQueueItem().GetTitle() + text;
            // -1 marks each probed property as not yet reported; ParseMediaInfoLine turns any
            // value still at -1 into 0 when the media-info output ends.
            videoLength = -1.0;
            videoWidth = -1;
            videoHeight = -1;
            aspectRatio = -1.0;
            frameRate = -1.0;
            propertiesRead = false;
            outOfOrderExecution = false;
            iTunesFailed = false;
        }

        /// <summary>
        /// The host calls these hooks with state numbers 1 to 4; each hook maps the state to that
        /// step's executable, arguments or next state.
        /// </summary>
        public override string getExecutable(int state)
        {
            return GetExecutablePath(state);
        }

        public override string getExecutableArguements(int state)
        {
            return GetArguments(state);
        }

        public override int ChangeState(int state)
        {
            return GetNextState(state);
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// Removes the file ffmpeg writes for this job, which is the "-1" intermediate in the H.264
        /// Level 3 case.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();
        }

        /// <summary>
        /// Runs after the last step to remove the script and intermediate files and to report a
        /// failed library add.
        /// </summary>
        public override void FinishedEncoding()
        {
            CleanUpFiles();
        }

        /// <summary>
        /// Each tool lives under the Tools folder of the path returned by job.GetGuiTitle(). A
        /// state outside 1 to 4 gives an empty string.
        /// </summary>
        private string GetExecutablePath(int state)
        {
            string result = "";
            int step = state;
            switch (step)
            {
                case 1:
                    result = job.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                case 2:
                    result = job.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    result = job.GetGuiTitle() + "\\Tools\\NicMP4Box\\NicMP4Box.exe";
                    break;
                case 4:
                    result = job.GetGuiTitle() + "\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }
            return result;
        }

        private string GetArguments(int state)
        {
            string result = "";
            int step = state;
            switch (step)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    result = BuildArguments(state);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 0 ends the flow and -1 holds it. Any state outside 1 to 4 is returned unchanged.
        /// </summary>
        private int GetNextState(int state)
        {
            int step = state;
            switch (step)
            {
                case 1:
                    // The host may ask for the next state before the last media-info line has been
                    // parsed. Returning -1 holds the flow, and the flag lets ParseMediaInfoLine
                    // restart state 1 once the properties are ready.
                    if (!propertiesRead)
                    {
                        outOfOrderExecution = true;
                        return -1;
                    }
                    return 2;
                case 2:
                    // Only H.264 at Level 3 writes to the "-1" intermediate, so only that case
                    // needs step 3 to remux it into the final file.
                    if (job.GetProfile().GetVideoCodec() == CodecH264 && job.GetProfile().GetVideoLevel() == Level3)
                    {
                        return 3;
                    }
                    // The library add runs only when the engine reports idle; otherwise the flow
                    // ends after encoding.
                    if (job.IsEngineIdle())
                    {
                        return 4;
                    }
                    return 0;
                case 3:
                    if (job.IsEngineIdle())
                    {
                        return 4;
                    }
                    return 0;
                case 4:
                    return 0;
            }
            return state;
        }

        private string BuildArguments(int state)
        {
            int step = state;
            switch (step)
            {
                case 1:
                    return GetMediaInfoArguments();
                case 2:
                    return GetFFmpegArguments();
                case 3:
                    return GetMP4BoxArguments();
                case 4:
                    return GetAddToITunesArguments();
            }
            return "";
        }

        private void ParseLine(int state, string filename, string line)
        {
            // The filename overrides the passed state for steps 1, 3 and 4. ffmpeg lines keep the
            // state the host passes, which is 2.
            if (filename.EndsWith("mediainfobatch.bat"))
            {
                state = 1;
            }
            if (filename.EndsWith("NicMP4Box.exe"))
            {
                state = 3;
            }
            if (filename.EndsWith("AddToItunes.exe"))
            {
                state = 4;
            }
            switch (state)
            {
                    case 1:
                        ParseMediaInfoLine(line);
                        break;
                    case 2:
                        ParseFFmpegLine(line);
                        break;
                    case 3:
                        ParseMP4BoxLine(line);
                        break;
                    case 4:
                        ParseAddToITunesLine(line);
                        break;
            }
            // After each console line, the time since construction is written as hh:mm:ss; for
            // example, 3725 seconds gives "01:02:05".
            DateTime now = DateTime.Now;
            TimeSpan timeSpan = now.Subtract(startTime);
            EncodingJob output = job;
            string[] strings = new string[5];
            strings[0] = timeSpan.Hours.ToString("00");
            strings[1] = ":";
            strings[2] = timeSpan.Minutes.ToString("00");
            strings[3] = ":";
            strings[4] = timeSpan.Seconds.ToString("00");
            output.WriteGuiOutput(string.Concat(strings));
        }
        
        public void DeleteOutputFile()
        {
            string filename = outputFile;
            // In the H.264 Level 3 case ffmpeg writes to outputFile + "-1", so that is the file a
            // cancel removes.
            if (job.GetProfile().GetVideoCodec() == CodecH264 && job.GetProfile().GetVideoLevel() == Level3)
            {
                filename = outputFile + "-1";
            }
            // A failed delete is reported as warnings and not rethrown, so cancelling never throws
            // from here.
            try
            {
                job.ShowInfo("DELETE: " + filename);
                ShellProcess.FileDeleter.DeleteFile(filename);
            }
            catch (Exception ex)
            {
                job.ShowWarning("ERROR 0002 - Could not delete the following file: " + filename);
                job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
            }
        }

        public void CleanUpFiles()
        {
            // Each delete has its own try/catch, so a failure on the script does not skip the
            // intermediate file or the library message.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                string str = outputFile;
                // Swaps the four-character ".mp4" for ".avs": "C:\out\Clip.mp4" becomes
                // "C:\out\Clip.avs", the same path WriteAviSynthScript wrote.
                str = str.Substring(0, str.Length - 4) + ".avs";
                try
                {
                    job.ShowInfo("DELETE: " + str);
                    ShellProcess.FileDeleter.DeleteFile(str);
                }
                catch (Exception ex2)
                {
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + str);
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex2.ToString());
                }
            }
            if (job.GetProfile().GetVideoCodec() == CodecH264 && job.GetProfile().GetVideoLevel() == Level3)
            {
                try
                {
                    job.ShowInfo("DELETE: " + outputFile + "-1");
                    ShellProcess.FileDeleter.DeleteFile(outputFile + "-1");
                }
                catch (Exception ex3)
                {
                    job.ShowWarning("ERROR 0002 - Could not delete the following file: " + outputFile + "-1");
                    job.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex3.ToString());
                }
            }
            // iTunesFailed is only set while step 4's output is parsed, so this message appears
            // only after a library add reported "Failed".
            if (iTunesFailed)
            {
                string str2 = "Your converted video could not be added to your iTunes Library.\n";
                str2 += "Please see the Troubleshooting section in the Help menu for more details.\n";
                job.ShowDetails("Failed to Add Video to iTunes", str2, "OK", "Exclamation");
            }
        }

        private string GetMediaInfoArguments()
        {
            string text = "";
            // The batch file gets three quoted arguments: the MediaInfo executable, its parameter
            // file and the source file, whose output ParseMediaInfoLine reads.
            text = "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            text = text + "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"" + "<%inputfile%>" + "\"";
            text = text.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            return text;
        }

        /// <summary>
        /// Builds a template in which each option appears only when its profile value differs from
        /// the default, and uses &lt;%name%&gt; placeholders for the values. A second pass then
        /// replaces each placeholder; a placeholder that was never inserted finds nothing to
        /// replace.
        /// </summary>
        private string GetFFmpegArguments()
        {
            string text = "";
            // -y lets ffmpeg overwrite an existing output, which matters when a file of the same
            // title was converted before.
            text = "-y -i \"" + "<%inputfile%>" + "\" ";
            if (job.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                text += "-f mp4 ";
            }
            else if (job.GetProfile().GetVideoCodec() == CodecH264)
            {
                text += "-f mp4 ";
            }
            // The title is filled in later with quotes removed by StripQuotes. The timestamp is
            // the local time when the arguments are built.
            if (job.GetProfile().GetVideoCodec() == "MPEG-4" || job.GetProfile().GetVideoCodec() == CodecH264)
            {
                text = text + "-title \"" + "<%title%>" + "\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }
            // For MPEG-4, an AviSynth script or a ".avs" source selects the "mpeg4" encoder and
            // any other input selects "xvid"; H.264 uses "h264" either way.
            if (job.GetQueueItem().GetFile().EndsWith(".avs") || job.GetProfile().IsVideoAviSynthEnabled())
            {
                if (job.GetProfile().GetVideoCodec() == "MPEG-4")
                {
                    text += "-vcodec mpeg4 ";
                }
            }
            else if (job.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                text += "-vcodec xvid ";
            }
            if (job.GetProfile().GetVideoCodec() == CodecH264)
            {
                text += "-vcodec h264 ";
            }
            // Maps the profile's level name to ffmpeg's number: "Level 1.3" gives 13, "Level 3"
            // gives 30 and "Level 3.1" gives 31. "Unrestricted" and any other name add no level.
            if (job.GetProfile().GetVideoLevel() == "Level 1.3")
            {
                text += "-level 13 ";
            }
            else if (job.GetProfile().GetVideoLevel() == Level3)
            {
                text += "-level 30 ";
            }
            else if (job.GetProfile().GetVideoLevel() == Level31)
            {
                text += "-level 31 ";
            }
            if (job.GetProfile().HasVideoCrop())
            {
                text = text + "-croptop " + "<%croptop%>" + " " + "-cropbottom " + "<%cropbottom%>" + " " + "-cropleft " + "<%cropleft%>" + " " + "-cropright " + "<%cropright%>" + " ";
            }
            if (job.GetProfile().HasVideoPad())
            {
                text = text + "-padtop " + "<%padtop%>" + " " + "-padbottom " + "<%padbottom%>" + " " + "-padleft " + "<%padleft%>" + " " + "-padright " + "<%padright%>" + " ";
            }
            // After step 1 the probed width and height are non-zero only when AutoResize chose a
            // new size or the max-resolution fallback applied, so "-s" is added in those cases or
            // when the profile sets dimensions.
            if (job.GetProfile().HasVideoDimensions() || (videoWidth != 0 && videoHeight != 0))
            {
                text += "-s " + "<%resolution%>" + " ";
            }
            // Only a detected rate of exactly 23.976 or 29.97 adds the rational rate. Any other
            // detected non-zero rate adds no "-r" at all, because the manual branch is an else.
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0.0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (frameRate == 23.976)
                {
                    text += "-r 24000/1001 ";
                }
                if (frameRate == 29.97)
                {
                    text += "-r 30000/1001 ";
                }
            }
            else if (job.GetProfile().GetVideoFramerate() != 0.0)
            {
                text += "-r " + "<%framerate%>" + " ";
            }
            if (job.GetProfile().GetVideoCodec() == CodecH264)
            {
                // For H.264 both bitrate and tolerance get the same kbit value; a profile bitrate
                // of 1500 gives "-b 1500k -bt 1500k".
                text = text + "-b " + "<%vbitrate%>" + "k " + "-bt " + "<%vbitrate%>" + "k ";
            }
            if (job.GetProfile().GetVideoCodec() == "MPEG-4")
            {
                text = text + "-b " + "<%vbitrate%>" + "k ";
            }
            // The aspect string is passed to ffmpeg as written unless it is "Original".
            if (job.GetProfile().GetVideoAspectRatio() != "Original")
            {
                text = text + "-aspect " + "<%aspect%>" + " ";
            }
            if (job.GetProfile().GetPosition() != 0)
            {
                text = text + "-ss " + "<%position%>" + " ";
            }
            if (job.GetProfile().GetDuration() != 0)
            {
                text = text + "-t " + "<%duration%>" + " ";
            }
            if (job.GetProfile().GetVideoBufferSize() != 0)
            {
                text = text + "-bufsize " + "<%bufsize%>" + "k ";
            }
            if (job.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                text = text + "-minrate " + "<%minrate%>" + "k ";
            }
            if (job.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                text = text + "-maxrate " + "<%maxrate%>" + "k ";
            }
            if (job.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                text = text + "-g " + "<%keyint%>" + " ";
            }
            if (job.GetProfile().GetVideoCodec() == CodecH264 && job.GetProfile().IsVideoCabac())
            {
                text += "-coder 1 ";
            }
            else if (job.GetProfile().GetVideoCodec() == CodecH264 && !job.GetProfile().IsVideoCabac())
            {
                text += "-coder 0 ";
            }
            // Extra command-line text from the profile is inserted as written, after all generated
            // video options.
            if (job.GetProfile().GetVideoCli() != "")
            {
                text = text + "" + "<%videocli%>" + " ";
            }
            // A thread count of 1 adds no option.
            if (job.GetProfile().GetVideoThreads() != 1)
            {
                text = text + "-threads " + "<%threads%>" + " ";
            }
            if (job.GetProfile().GetAudioCodec() == AudioCodecAacLc)
            {
                text += "-acodec aac ";
            }
            if (job.GetProfile().GetAudioChannels() != 0)
            {
                text = text + "-ac " + "<%stereo%>" + " ";
            }
            if (job.GetProfile().GetAudioSampleRate() != 0)
            {
                text = text + "-ar " + "<%samplerate%>" + " ";
            }
            // The audio bitrate is always added, so a profile audio bitrate of 0 still gives "-ab
            // 0k".
            text = text + "-ab " + "<%abitrate%>" + "k ";
            if (job.GetProfile().GetAudioVolume() != 100)
            {
                text = text + "-vol " + "<%volume%>" + " ";
            }
            if (job.GetProfile().GetAudioCli() != "")
            {
                text = text + "" + "<%audiocli%>" + " ";
            }
            text = text + "\"" + "<%outputfile%>" + "\"";
            string inputfile;
            // With AviSynth on, ffmpeg reads the script that WriteAviSynthScript wrote beside the
            // output during step 1, not the original source.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                inputfile = outputFile;
                inputfile = inputfile.Substring(0, inputfile.Length - 4) + ".avs";
                text = text.Replace("<%inputfile%>", inputfile);
            }
            else
            {
                text = text.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            }
            text = text.Replace("<%title%>", StripQuotes(job.GetQueueItem().GetTitle()));
            text = text.Replace("<%vbitrate%>", job.GetProfile().GetVideoBitrate().ToString());
            // Probed values come first because AutoResize or the max-resolution fallback put the
            // chosen size there; at 0 the profile's width and height are used.
            if (videoWidth != 0 && videoHeight != 0)
            {
                text = text.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
            }
            else
            {
                text = text.Replace("<%resolution%>", job.GetProfile().GetVideoWidth() + "x" + job.GetProfile().GetVideoHeight());
            }
            text = text.Replace("<%aspect%>", job.GetProfile().GetVideoAspectRatio());
            // en-US formatting keeps a "." decimal point for the frame rate on any machine
            // culture; a rate of 29.97 stays "29.97" and not "29,97".
            CultureInfo cultureInfo = new CultureInfo("en-US");
            NumberFormatInfo numberFormat = cultureInfo.NumberFormat;
            string text2 = job.GetProfile().GetVideoFramerate().ToString(numberFormat);
            text = text.Replace("<%framerate%>", text2);
            text = text.Replace("<%croptop%>", job.GetProfile().GetVideoCropTop().ToString());
            text = text.Replace("<%cropbottom%>", job.GetProfile().GetVideoCropBottom().ToString());
            text = text.Replace("<%cropleft%>", job.GetProfile().GetVideoCropLeft().ToString());
            text = text.Replace("<%cropright%>", job.GetProfile().GetVideoCropRight().ToString());
            text = text.Replace("<%padtop%>", job.GetProfile().GetVideoPadTop().ToString());
            text = text.Replace("<%padbottom%>", job.GetProfile().GetVideoPadBottom().ToString());
            text = text.Replace("<%padleft%>", job.GetProfile().GetVideoPadLeft().ToString());
            text = text.Replace("<%padright%>", job.GetProfile().GetVideoPadRight().ToString());
            text = text.Replace("<%bufsize%>", job.GetProfile().GetVideoBufferSize().ToString());
            text = text.Replace("<%minrate%>", job.GetProfile().GetVideoMinimumBitrate().ToString());
            text = text.Replace("<%maxrate%>", job.GetProfile().GetVideoMaximumBitrate().ToString());
            text = text.Replace("<%keyint%>", job.GetProfile().GetVideoKeyframeInterval().ToString());
            text = text.Replace("<%videocli%>", job.GetProfile().GetVideoCli());
            text = text.Replace("<%threads%>", job.GetProfile().GetVideoThreads().ToString());
            text = text.Replace("<%position%>", job.GetProfile().GetPosition().ToString());
            text = text.Replace("<%duration%>", job.GetProfile().GetDuration().ToString());
            int num = job.GetProfile().GetAudioBitrate();
            text = text.Replace("<%abitrate%>", num.ToString());
            text = text.Replace("<%stereo%>", job.GetProfile().GetAudioChannels().ToString());
            text = text.Replace("<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());
            // Scales the volume percent so that 100 becomes 256, and the cast truncates: 50 gives
            // 128, 150 gives 384 and 33 gives 84 (from 84.48). At 100 no "-vol" option was
            // inserted.
            double num2 = (double)job.GetProfile().GetAudioVolume() / 100.0 * 256.0;
            int num3 = (int)num2;
            text = text.Replace("<%volume%>", num3.ToString());
            text = text.Replace("<%audiocli%>", job.GetProfile().GetAudioCli());
            // This "-1" file is what GetMP4BoxArguments reads as its input when step 3 runs.
            if (job.GetProfile().GetVideoCodec() == CodecH264 && job.GetProfile().GetVideoLevel() == Level3)
            {
                text = text.Replace("<%outputfile%>", outputFile + "-1");
            }
            else
            {
                text = text.Replace("<%outputfile%>", outputFile);
            }
            return text;
        }

        private string GetMP4BoxArguments()
        {
            string text = "";
            // Remuxes the "-1" intermediate into the final output path and sets the Name tag from
            // the title with quotes removed.
            text = "-itags \"" + "Name=<%title%>" + "\" -add \"" + "<%inputfile%>" + "\" \"" + "<%outputfile%>" + "\"";
            text = text.Replace("<%title%>", StripQuotes(job.GetQueueItem().GetTitle()));
            text = text.Replace("<%inputfile%>", outputFile + "-1");
            text = text.Replace("<%outputfile%>", outputFile);
            return text;
        }

        private string GetAddToITunesArguments()
        {
            string text = "";
            // The library-add tool gets the final output path, which step 2 or step 3 wrote.
            text = "-add \"" + "<%inputfile%>" + "\"";
            text = text.Replace("<%inputfile%>", outputFile);
            return text;
        }

        /// <summary>
        /// Turns double quotes into single quotes and trims trailing backslashes so the title
        /// cannot close the surrounding quotes on a command line. For example, My "Best" Clip\
        /// becomes My 'Best' Clip. A null value is returned unchanged.
        /// </summary>
        private static string StripQuotes(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\"", "'").TrimEnd('\\');
        }

        /// <summary>
        /// Each media-info line is a key=value pair, and each key fills one field. The "MediaInfo
        /// Command line" line marks the end of the output, finalizes all fields and lets step 2
        /// proceed.
        /// </summary>
        private void ParseMediaInfoLine(string line)
        {
            if (line.StartsWith("PlayTime"))
            {
                job.SetGuiTitle("Accessing Video Properties");
                // Hours, minutes and seconds are summed and the part after the last separator is
                // ignored; "PlayTime=01:02:03.500" gives 3723. A line that doesn't match leaves
                // empty groups, Parse throws, and the length becomes 0.
                Match match = Regex.Match(line, "PlayTime=(\\d+):(\\d+):(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    this.videoLength = Double.Parse(match.Groups[1].Value) * 60.0 * 60.0 + Double.Parse(match.Groups[2].Value) * 60.0 + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }
                // A non-zero profile duration replaces the probed length, so progress is measured
                // against the part actually encoded.
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = (double)job.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith("Width"))
            {
                Match match2 = Regex.Match(line, "Width=(\\d+)", RegexOptions.Compiled);
                try
                {
                    videoWidth = Convert.ToInt32(match2.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    videoWidth = 0;
                }
            }
            if (line.StartsWith("Height"))
            {
                Match match3 = Regex.Match(line, "Height=(\\d+)", RegexOptions.Compiled);
                try
                {
                    videoHeight = Convert.ToInt32(match3.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    videoHeight = 0;
                }
            }
            if (line.StartsWith("AspectRatio"))
            {
                Match match4 = Regex.Match(line, "AspectRatio=(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    // Adds the integer part to the digits after the separator read as a fraction;
                    // "AspectRatio=1.778" gives 1 + 0.778 = 1.778, which AutoResize compares
                    // exactly.
                    aspectRatio = Double.Parse(match4.Groups[1].Value) + ToFraction(match4.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    aspectRatio = 0;
                }
            }
            if (line.StartsWith("FrameRate"))
            {
                Match match5 = Regex.Match(line, "FrameRate=(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    // The same split applies to the frame rate: "FrameRate=23.976" gives 23 +
                    // 0.976, which can then match the exact 23.976 tests in the argument and
                    // script builders.
                    frameRate = Double.Parse(match5.Groups[1].Value) + ToFraction(match5.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }
            if (line.StartsWith("MediaInfo Command line"))
            {
                job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());
                job.SetGuiProgress(0);
                job.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                job.SetStatus("MSG - Converter - Version: " + job.GetGuiStatus());
                job.SetStatus("MSG - Converter - Profile: " + job.GetProfile().GetName());
                job.SetStatus("MSG - MediaInfo - Length: " + videoLength + "s");
                job.SetStatus("MSG - MediaInfo - Width: " + videoWidth + " pixels");
                job.SetStatus("MSG - MediaInfo - Height: " + videoHeight + " pixels");
                job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectRatio);
                job.SetStatus("MSG - MediaInfo - Framerate: " + frameRate + " fps");
                // Records whether width or height was never reported, before the -1 values below
                // are turned into 0.
                bool flag = false;
                if (videoWidth == -1 || videoHeight == -1)
                {
                    flag = true;
                }
                if (videoLength == -1.0)
                {
                    videoLength = 0;
                }
                if (videoWidth == -1)
                {
                    videoWidth = 0;
                }
                if (videoHeight == -1)
                {
                    videoHeight = 0;
                }
                if (aspectRatio == -1.0)
                {
                    aspectRatio = 0;
                }
                if (frameRate == -1.0)
                {
                    frameRate = 0;
                }
                // The script is written before AutoResize changes the size fields; it uses only
                // frameRate and the source path.
                if (job.GetProfile().IsVideoAviSynthEnabled())
                {
                    WriteAviSynthScript();
                }
                // Without AutoResize the probed size is cleared, so ffmpeg's "-s" comes only from
                // the profile's dimensions.
                if (job.GetProfile().IsVideoAutoResizeEnabled())
                {
                    AutoResize(aspectRatio);
                }
                else
                {
                    videoWidth = 0;
                    videoHeight = 0;
                }
                // The max-resolution text is split on 'x', so "640x480" gives 640 and 480. A value
                // that doesn't parse leaves the size at 0.
                if (flag && job.GetProfile().IsVideoAutoResizeEnabled())
                {
                    job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] array = job.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        videoWidth = Int32.Parse(array[0]);
                        videoHeight = Int32.Parse(array[1]);
                        job.SetStatus("MSG - Converter - Width: " + videoWidth + " pixels");
                        job.SetStatus("MSG - Converter - Height: " + videoHeight + " pixels");
                    }
                    catch (Exception)
                    {
                        job.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        videoWidth = 0;
                        videoHeight = 0;
                    }
                }
                // If ChangeState(1) already returned -1, this clears the flag and calls
                // job.RunProcess(1) now that the properties are ready.
                propertiesRead = true;
                if (outOfOrderExecution)
                {
                    job.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    outOfOrderExecution = false;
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
        /// Writes a one- or two-line script at the ".avs" path that ffmpeg later reads. With auto
        /// fps, a detected 25 fps and convertfps on, the first line is
        /// DirectShowSource("C:\in.avi", fps=25, convertfps=true). The detected rate is used only
        /// when auto fps is on and the rate is non-zero; otherwise a non-zero manual rate is used.
        /// </summary>
        private void WriteAviSynthScript()
        {
            string text = outputFile;
            text = text.Substring(0, text.Length - 4) + ".avs";
            string text2 = "DirectShowSource(\"" + job.GetQueueItem().GetFile() + "\"";
            if (job.GetProfile().IsVideoAviSynthAutoFps() && frameRate != 0.0)
            {
                text2 = text2 + ", fps=" + frameRate.ToString(CultureInfo.InvariantCulture);
            }
            if (!job.GetProfile().IsVideoAviSynthAutoFps() && job.GetProfile().GetVideoAviSynthManualFps() != 0.0)
            {
                text2 = text2 + ", fps=" + job.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }
            if (job.GetProfile().IsVideoAviSynthConvertFps())
            {
                text2 += ", convertfps=true";
            }
            text2 += ")";
            string text3 = "";
            // Only an exactly detected 23.976 or 29.97 adds a second ChangeFPS line with the
            // matching rational rate.
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0.0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (frameRate == 23.976)
                {
                    text3 = "ChangeFPS(24000/1001)";
                }
                if (frameRate == 29.97)
                {
                    text3 = "ChangeFPS(30000/1001)";
                }
            }
            job.ShowInfo("WRITE: " + text);
            job.SetStatus("Line 1: " + text2);
            if (text3 != "")
            {
                job.SetStatus("Line 2: " + text3);
            }
            // The StreamWriter creates the file or overwrites an existing one at that path.
            TextWriter textWriter = new StreamWriter(text);
            textWriter.WriteLine(text2);
            if (text3 != "")
            {
                textWriter.WriteLine(text3);
            }
            textWriter.Close();
        }

        /// <summary>
        /// Fits the probed size within the profile's max resolution. A source that already fits
        /// gets width and height 0, which means ffmpeg adds no "-s" from it, and the method returns
        /// without the status messages. Aspects of exactly 1.333 or 1.778 get fixed sizes; other
        /// aspects are scaled by width, then by height, with odd results rounded down to even. A
        /// max resolution other than the three listed keeps the probed size.
        /// </summary>
        private void AutoResize(double aspect)
        {
            // A zero dimension means the size is unknown, and the proportional formulas below
            // divide by the width and height.
            if (videoWidth == 0 || videoHeight == 0)
            {
                return;
            }
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720")
            {
                if (videoWidth <= 1280 && videoHeight <= 720)
                {
                    videoWidth = 0;
                    videoHeight = 0;
                    return;
                }
                else
                {
                    if (aspect == 1.333)
                    {
                        videoWidth = 960;
                        videoHeight = 720;
                    }
                    else
                    {
                        if (aspect == 1.778)
                        {
                            videoWidth = 1280;
                            videoHeight = 720;
                        }
                        else
                        {
                            // Integer division truncates. For 1440x1080 with aspect 1.334: height
                            // = 1080*1280/1440 = 960, which is over 720, so width = 1280*720/960 =
                            // 960 and height = 720.
                            videoHeight = videoHeight * 1280 / videoWidth;
                            videoWidth = 1280;
                            if (videoHeight % 2 != 0)
                            {
                                videoHeight--;
                            }
                            if (videoHeight > 720)
                            {
                                videoWidth = videoWidth * 720 / videoHeight;
                                videoHeight = 720;
                                if (videoWidth % 2 != 0)
                                {
                                    videoWidth--;
                                }
                            }
                        }
                    }
                    if (videoHeight % 16 != 0)
                    {
                        job.GetProfile().IsVideoAutoResizeMod16();
                    }
                }
            }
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
                    if (aspect == 1.333)
                    {
                        videoWidth = 640;
                        videoHeight = 480;
                    }
                    else
                    {
                        if (aspect == 1.778)
                        {
                            videoWidth = 640;
                            videoHeight = 360;
                        }
                        else
                        {
                            // For 720x576 with aspect 1.25: height = 576*640/720 = 512, which is
                            // over 480, so width = 640*480/512 = 600 and height = 480.
                            videoHeight = videoHeight * 640 / videoWidth;
                            videoWidth = 640;
                            if (videoHeight % 2 != 0)
                            {
                                videoHeight--;
                            }
                            if (videoHeight > 480)
                            {
                                videoWidth = videoWidth * 480 / videoHeight;
                                videoHeight = 480;
                                if (videoWidth % 2 != 0)
                                {
                                    videoWidth--;
                                }
                            }
                        }
                    }
                    // Only the exact 1.778 case is changed: 640x360 has a height 8 over a multiple
                    // of 16, so with Mod16 on it becomes 624x352.
                    if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778)
                    {
                        videoWidth = 624;
                        videoHeight = 352;
                    }
                }
            }
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (videoWidth <= 320 && videoHeight <= 240)
                {
                    videoWidth = 0;
                    videoHeight = 0;
                    return;
                }
                else
                {
                    if (aspect == 1.333)
                    {
                        videoWidth = 320;
                        videoHeight = 240;
                    }
                    else
                    {
                        if (aspect == 1.778)
                        {
                            videoWidth = 320;
                            videoHeight = 180;
                        }
                        else
                        {
                            // For 400x300 with aspect 1.334: height = 300*320/400 = 240, which is
                            // not over 240, so the result is 320x240.
                            videoHeight = videoHeight * 320 / videoWidth;
                            videoWidth = 320;
                            if (videoHeight % 2 != 0)
                            {
                                videoHeight--;
                            }
                            if (videoHeight > 240)
                            {
                                videoWidth = videoWidth * 240 / videoHeight;
                                videoHeight = 240;
                                if (videoWidth % 2 != 0)
                                {
                                    videoWidth--;
                                }
                            }
                        }
                    }
                    // For 320x180, whose height is 4 over a multiple of 16, both Mod16 and
                    // TotalPixels must be on to use 368x208.
                    if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778 && job.GetProfile().IsVideoAutoResizeTotalPixels())
                    {
                        videoWidth = 368;
                        videoHeight = 208;
                    }
                }
            }
            job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            job.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
        }

        /// <summary>
        /// Reads ffmpeg's console output. The Duration header supplies the length only when step 1
        /// left it at 0, and each "frame" status line updates the GUI fields, the percent done and
        /// the remaining time.
        /// </summary>
        private void ParseFFmpegLine(string line)
        {
            if (videoLength == 0.0 && line.StartsWith("  Duration"))
            {
                job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());
                Match match = Regex.Match(line, "Duration:\\s*(\\d\\d):(\\d\\d):(\\d\\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = Double.Parse(match.Groups[1].Value) * 60.0 * 60.0 + Double.Parse(match.Groups[2].Value) * 60.0 + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // With an unreadable Duration, 7200 seconds is used so the progress math still
                    // has a non-zero length.
                    videoLength = 7200.0;
                }
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = (double)job.GetProfile().GetDuration();
                }
                job.SetStatus("MSG - FFmpeg - Video Length is " + videoLength + "s");
            }
            if (line.StartsWith("frame"))
            {
                try
                {
                    job.SetGuiLabel("1");
                    Match match2 = Regex.Match(line, "frame=\\s*(\\d+)", RegexOptions.Compiled);
                    job.SetGuiMessage(match2.Groups[1].Value);
                    match2 = Regex.Match(line, "size=\\s*(\\d+)kB", RegexOptions.Compiled);
                    job.SetGuiWarning(match2.Groups[1].Value + "kB");
                    match2 = Regex.Match(line, "bitrate=\\s*(\\d+).(\\d)kbits/s", RegexOptions.Compiled);
                    job.ShowGuiError(match2.Groups[1].Value + "." + match2.Groups[2].Value);
                    match2 = Regex.Match(line, "time=\\s*(\\d+).(\\d)", RegexOptions.Compiled);
                    job.SetGuiDetail(match2.Groups[1].Value + "." + match2.Groups[2].Value + "s");
                    // Seconds plus the single digit captured after the separator: "time=45.5"
                    // gives 45.5. The time is then capped at the length, so progress cannot pass
                    // 100.
                    double num = Double.Parse(match2.Groups[1].Value) + Double.Parse(match2.Groups[2].Value) * 0.1;
                    if (num > videoLength)
                    {
                        num = videoLength;
                    }
                    // For 45.5 seconds done out of 182, this gives (int)25.0 = 25 percent.
                    int num2 = (int)(num / videoLength * 100.0);
                    job.SetGuiProgress(num2);
                    string text = "Converting: ";
                    // The notice uses at most the first 30 characters of the title.
                    if (job.GetQueueItem().GetTitle().Length > 30)
                    {
                        text += job.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        text += job.GetQueueItem().GetTitle();
                    }
                    text = text + " - " + num2 + "%";
                    job.ShowGuiNotice(text);
                    DateTime now = DateTime.Now;
                    TimeSpan timeSpan = now.Subtract(startTime);
                    double num3 = videoLength - num;
                    // Scales elapsed time by the ratio of remaining to done: 136.5 seconds left
                    // after 45.5 done, with 30 seconds elapsed, gives 90 seconds, shown as
                    // "00:01:30".
                    int num4 = (int)(num3 / num * timeSpan.TotalSeconds);
                    TimeSpan timeSpan2 = new TimeSpan(0, 0, num4);
                    EncodingJob output = job;
                    string[] strings = new string[5];
                    strings[0] = timeSpan2.Hours.ToString("00");
                    strings[1] = ":";
                    strings[2] = timeSpan2.Minutes.ToString("00");
                    strings[3] = ":";
                    strings[4] = timeSpan2.Seconds.ToString("00");
                    output.AppendGuiOutput(string.Concat(strings));
                }
                catch (Exception ex)
                {
                    job.SetStatus("ERROR 1000 - " + ex);
                }
            }
        }

        private void ParseMP4BoxLine(string line)
        {
            // A "(01/100)" suffix marks the start of a muxing phase; the prefix tells reading from
            // writing.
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
            int progress = 0;
            if (line.StartsWith("I"))
            {
                // The first number after "(" is the percent; "Importing ... (42/100)" gives 42. A
                // line without one throws in Parse and is logged as ERROR 3001.
                Match match = Regex.Match(line, "\\((\\d+)", RegexOptions.Compiled);
                try
                {
                    progress = Int32.Parse(match.Groups[1].Value);
                    job.SetGuiProgress(progress);
                }
                catch (Exception)
                {
                    job.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    progress = 0;
                }
            }
        }

        /// <summary>
        /// Only two prefixes matter: one sets the title and "Failed" sets the flag that
        /// CleanUpFiles reports.
        /// </summary>
        private void ParseAddToITunesLine(string line)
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
