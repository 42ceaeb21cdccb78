/*
 * Converts a Matroska file into an MP4 by running five external tools in a fixed order. The steps
 * are MediaInfo for length and frame rate, mkvinfo to find the AC3 audio and AVC video track
 * numbers, and mkvextract to split those tracks into raw files. FFmpeg then re-encodes the AC3
 * audio to AAC, and MP4Box muxes video and AAC into the final .mp4. The host drives the flow with
 * a state number from 1 to 5. For each state it asks for the executable and its arguments, feeds
 * every console line back for parsing, and calls ChangeState to get the next state. Fields filled
 * while parsing one tool's output (track numbers, length, frame rate, abort flag) are read when
 * the later tools' arguments are built and when the next state is chosen.
 */
namespace Zalnetra.Conversion.Video.EncoderFlows.Xbox360
{
    using System;
    using System.IO;
    using System.Globalization;
    using Zalnetra.ShellProcess;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Encoder flow for the Xbox360 engine; all temporary and final files share outputBasePath and
    /// differ only by extension (.h264, .ac3, .m4a, .mp4).
    /// </summary>
    internal class Xbox360EncoderFlow : EncoderBase
    {
        /// <summary>
        /// Set once in the constructor; both the elapsed clock shown after every parsed line and
        /// the FFmpeg ETA are measured from it.
        /// </summary>
        private DateTime startTime;
        private const string EngineName = "Xbox360";
        private const string LevelUnrestricted = "Unrestricted";
        private const string Level13 = "Level 1.3";
        private const string Level3 = "Level 3";
        private const string Level31 = "Level 3.1";
        private const string Level4 = "Level 4";
        private const string Level41 = "Level 4.1";
        private const string AudioProfile = "AAC-LC";
        private string outputFile;
        private const string PathSeparator = "\\";
        private string outputBasePath;
        private const string OutputExtension = ".mp4";
        private string muxerExecutable = @"MP4Box.exe";
        /// <summary>
        /// Seconds; -1 until MediaInfo or FFmpeg supplies it, and 0 afterwards means unknown, which
        /// makes ParseFFmpegLine read the length itself.
        /// </summary>
        private double videoLength;
        /// <summary>
        /// Frames per second from MediaInfo; -1 until read and 0 when unknown, in which case MP4Box
        /// falls back to the profile frame rate.
        /// </summary>
        private double frameRate;
        /// <summary>
        /// Track numbers as printed by mkvinfo; -1 means not found, which aborts the conversion
        /// when the track listing ends.
        /// </summary>
        private int videoTrack;
        private int audioTrack;
        /// <summary>
        /// Track number of the most recent "Track number" line, so the following "Codec ID" line
        /// can be attributed to it.
        /// </summary>
        private int currentTrack;
        /// <summary>
        /// Set once the MediaInfo summary line has been parsed; GetNextState refuses to leave state
        /// 1 before that.
        /// </summary>
        private bool mediaInfoRead;
        /// <summary>
        /// Records that the flow tried to leave state 1 before MediaInfo finished, so the summary
        /// handler restarts process 1.
        /// </summary>
        private bool outOfOrder;
        /// <summary>
        /// Once true, every transition returns 0 instead of the next tool's state, so no further
        /// tool is started.
        /// </summary>
        private bool abortConversion;
        private EncodingJob job;

        public Xbox360EncoderFlow(EncodingJob session)
        {
            job = session;
            startTime = DateTime.Now;
            // Builds the directory and base name shared by all outputs, e.g. engine path "C:\Out"
            // and title "Movie" give "C:\Out\Movie", so the final file is "C:\Out\Movie.mp4".
            outputBasePath = job.ResolveEnginePath(EngineName, job.GetProfile().GetVideoCodec()) + PathSeparator + job.GetQueueItem().GetTitle();
            outputFile = outputBasePath + OutputExtension;
            videoLength = -1;
            frameRate = -1;
            videoTrack = -1;
            audioTrack = -1;
            currentTrack = -1;
            mediaInfoRead = false;
            outOfOrder = false;
            abortConversion = false;
        }

        public override string getExecutable(int state)
        {
            return GetStateExecutable(state);
        }

        public override string getExecutableArguements(int state)
        {
            return GetStateArguments(state);
        }

        public override int ChangeState(int state)
        {
            return GetNextState(state);
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        public override void CanceledEncoding()
        {
            DeleteTempFiles();
        }

        public override void FinishedEncoding()
        {
            DeleteIntermediateFiles();
        }

        /// <summary>
        /// Maps a state to a tool path under the folder returned by job.GetGuiTitle(); any state
        /// outside 1–5 yields an empty string.
        /// </summary>
        private string GetStateExecutable(int state)
        {
            var path = "";
            switch (state)
            {
                case 1:
                    path = job.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    path = job.GetGuiTitle() + @"\Tools\MKVToolnix\mkvinfo.exe";
                    break;
                case 3:
                    path = job.GetGuiTitle() + @"\Tools\MKVToolnix\mkvextract.exe";
                    break;
                case 4:
                    path = job.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                case 5:
                    path = job.GetGuiTitle() + @"\Tools\MP4Box_051807\" + muxerExecutable;
                    break;
            }
            return path;
        }

        /// <summary>
        /// States 1–5 get their arguments from BuildArguments; any other state yields an empty
        /// string.
        /// </summary>
        private string GetStateArguments(int state)
        {
            var arguments = "";
            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    arguments = BuildArguments(state);
                    break;
            }
            return arguments;
        }

        /// <summary>
        /// Returns the state to run after the given one; 0 stops the chain and -1 is returned only
        /// when MediaInfo has not yet produced its summary.
        /// </summary>
        private int GetNextState(int state)
        {
            int current = state;
            switch (current)
            {
                case 1:
                    // Leaving state 1 early is recorded rather than ignored, so ParseMediaInfoLine
                    // can call job.RunProcess(1) once the data is complete.
                    if (mediaInfoRead == false)
                    {
                        outOfOrder = true;
                        return -1;
                    }
                    // abortConversion can be set by the free-space check in state 1 or the track
                    // check in state 2, and each later transition honours it.
                    if (abortConversion == false)
                    {
                        return 2;
                    }
                    return 0;
                case 2:
                    if (abortConversion == false)
                    {
                        return 3;
                    }
                    return 0;
                case 3:
                    if (abortConversion == false)
                    {
                        return 4;
                    }
                    return 0;
                case 4:
                    if (abortConversion == false)
                    {
                        return 5;
                    }
                    return 0;
                case 5:
                    // After MP4Box has written the .mp4, its header is patched to the profile's
                    // level before the flow ends.
                    PatchProfileLevel();
                    return 0;
                default:
                    return state;
            }
        }

        private string BuildArguments(int state)
        {
            int current = state;
            switch (current)
            {
                case 1:
                    return GetMediaInfoArguments();
                case 2:
                    return GetMkvInfoArguments();
                case 3:
                    return GetMkvExtractArguments();
                case 4:
                    return GetFFmpegArguments();
                case 5:
                    return GetMP4BoxArguments();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Routes a console line to the parser for its tool; a file name ending in the MediaInfo
        /// batch or mkvinfo overrides the passed state, so those lines always reach the right
        /// parser.
        /// </summary>
        private void ParseLine(int state, string filename, string line)
        {
            if (filename.EndsWith(@"mediainfobatch.bat"))
            {
                state = 1;
            }
            if (filename.EndsWith(@"mkvinfo.exe"))
            {
                state = 2;
            }
            int current = state;
            switch (current)
            {
                case 1:
                    ParseMediaInfoLine(line);
                    break;
                case 2:
                    ParseMkvInfoLine(line);
                    break;
                case 3:
                    ParseMkvExtractLine(line);
                    break;
                case 4:
                    ParseFFmpegLine(line);
                    break;
                case 5:
                    ParseMP4BoxLine(line);
                    break;
            }
            // Shows time since construction as hh:mm:ss, e.g. 1 h 2 min 3 s gives "01:02:03";
            // whole days are not included in the hours.
            DateTime now = DateTime.Now;
            TimeSpan elapsed = now.Subtract(startTime);
            job.WriteGuiOutput(elapsed.Hours.ToString("00") + @":" + elapsed.Minutes.ToString("00") + @":" + elapsed.Seconds.ToString("00"));
        }

        /// <summary>
        /// Used on cancel; also removes the final .mp4 so no partial output is left. A file that
        /// cannot be deleted is reported and the loop continues with the next one.
        /// </summary>
        public void DeleteTempFiles()
        {
            String[] files = { outputBasePath + @".h264", outputBasePath + @".ac3", outputBasePath + @".m4a", outputBasePath + OutputExtension };
            foreach (String file in files)
            {
                if (FileDeleter.FileExists(file))
                {
                    try
                    {
                        job.ShowInfo(@"DELETE: " + file);
                        FileDeleter.DeleteFile(file);
                    }
                    catch (Exception ex)
                    {
                        job.ShowWarning(@"ERROR 0002 - Could not delete the following file: " + file);
                        job.ShowWarning(@"ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }
        }

        /// <summary>
        /// Used on success; removes only the extracted and re-encoded streams and keeps the .mp4.
        /// </summary>
        public void DeleteIntermediateFiles()
        {
            String[] files = { outputBasePath + @".h264", outputBasePath + @".ac3", outputBasePath + @".m4a" };
            foreach (String file in files)
            {
                if (FileDeleter.FileExists(file))
                {
                    try
                    {
                        job.ShowInfo(@"DELETE: " + file);
                        FileDeleter.DeleteFile(file);
                    }
                    catch (Exception ex)
                    {
                        job.ShowWarning(@"ERROR 0002 - Could not delete the following file: " + file);
                        job.ShowWarning(@"ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }
        }

        /// <summary>
        /// MediaInfo is run through a batch file, so the first argument is the quoted MediaInfo.exe
        /// path, followed by its parameters file and the quoted input file.
        /// </summary>
        private string GetMediaInfoArguments()
        {
            var arguments = "";
            arguments = @"""" + job.GetGuiTitle() + @"\Tools\MediaInfo\MediaInfo.exe" + @""" ";
            arguments = arguments + @"""" + job.GetGuiTitle() + @"\Tools\MediaInfo\parameters.txt" + @""" """ + @"<%inputfile%>" + @"""";
            arguments = arguments.Replace(@"<%inputfile%>", job.GetQueueItem().GetFile());
            return arguments;
        }

        private string GetMkvInfoArguments()
        {
            var arguments = "\"" + @"<%inputfile%>" + @"""";
            arguments = arguments.Replace(@"<%inputfile%>", job.GetQueueItem().GetFile());
            return arguments;
        }

        /// <summary>
        /// Produces e.g. tracks "in.mkv" 2:"C:\Out\Movie.ac3" 1:"C:\Out\Movie.h264" for audio track
        /// 2 and video track 1; it depends on ParseMkvInfoLine having set both track numbers.
        /// </summary>
        private string GetMkvExtractArguments()
        {
            var arguments = "";
            arguments = @"tracks" + @" " + "\"" + @"<%inputfile%>" + @"""" + @" " + audioTrack.ToString() + @":" + "\"" + @"<%audiotrack%>" + @"""" + @" " + videoTrack.ToString() + @":" + "\"" + @"<%videotrack%>" + @"""";
            arguments = arguments.Replace(@"<%inputfile%>", job.GetQueueItem().GetFile());
            arguments = arguments.Replace(@"<%audiotrack%>", outputBasePath + @".ac3");
            arguments = arguments.Replace(@"<%videotrack%>", outputBasePath + @".h264");
            return arguments;
        }

        /// <summary>
        /// FFmpeg reads the extracted .ac3 (not the original input), drops video with -vn and
        /// writes AAC into an MP4 container named .m4a. Options are added only when the profile
        /// differs from its default: channels or sample rate non-zero, volume not 100, extra CLI
        /// text, threads not 1, position or duration non-zero.
        /// </summary>
        private string GetFFmpegArguments()
        {
            var arguments = "";
            arguments = @"-y" + @" " + @"-i" + @" " + "\"" + @"<%inputfile%>" + @"""" + @" ";
            arguments = arguments + @"-vn" + @" ";
            arguments = arguments + @"-acodec" + @" " + @"aac" + @" ";
            arguments = arguments + @"-ab" + @" " + @"<%abitrate%>" + @"k" + @" ";
            if (job.GetProfile().GetAudioChannels() != 0)
            {
                arguments = arguments + @"-ac" + @" " + @"<%stereo%>" + @" ";
            }
            if (job.GetProfile().GetAudioSampleRate() != 0)
            {
                arguments = arguments + @"-ar" + @" " + @"<%samplerate%>" + @" ";
            }
            if (job.GetProfile().GetAudioVolume() != 100)
            {
                arguments = arguments + @"-vol" + @" " + @"<%volume%>" + @" ";
            }
            if (job.GetProfile().GetAudioCli() != "")
            {
                arguments = arguments + @"<%audiocli%>" + @" ";
            }
            if (job.GetProfile().GetVideoThreads() != 1)
            {
                arguments = arguments + @"-threads" + @" " + @"<%threads%>" + @" ";
            }
            if (job.GetProfile().GetPosition() != 0)
            {
                arguments = arguments + @"-ss" + @" " + @"<%position%>" + @" ";
            }
            if (job.GetProfile().GetDuration() != 0)
            {
                arguments = arguments + @"-t" + @" " + @"<%duration%>" + @" ";
            }
            arguments = arguments + @"-f" + @" " + @"mp4" + @" ";
            arguments = arguments + "\"" + @"<%outputfile%>" + @"""";
            // Placeholders are inserted first and replaced afterwards; a placeholder whose option
            // was not added is simply absent, so its Replace has no effect.
            arguments = arguments.Replace(@"<%inputfile%>", outputBasePath + @".ac3");
            arguments = arguments.Replace(@"<%threads%>", job.GetProfile().GetVideoThreads().ToString());
            arguments = arguments.Replace(@"<%position%>", job.GetProfile().GetPosition().ToString());
            arguments = arguments.Replace(@"<%duration%>", job.GetProfile().GetDuration().ToString());
            arguments = arguments.Replace(@"<%abitrate%>", job.GetProfile().GetAudioBitrate().ToString());
            arguments = arguments.Replace(@"<%stereo%>", job.GetProfile().GetAudioChannels().ToString());
            arguments = arguments.Replace(@"<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());
            // The profile volume in percent is scaled by 256/100, so 100 would be 256, 150 gives
            // 384 and 75 gives 192.
            var volume = job.GetProfile().GetAudioVolume() * 256 / 100;
            arguments = arguments.Replace(@"<%volume%>", volume.ToString());
            arguments = arguments.Replace(@"<%audiocli%>", job.GetProfile().GetAudioCli());
            arguments = arguments.Replace(@"<%outputfile%>", outputBasePath + @".m4a");
            return arguments;
        }

        /// <summary>
        /// Produces -new -add "base.h264" -add "base.m4a" [-fps rate] "base.mp4"; the rate from
        /// MediaInfo takes precedence over the profile frame rate.
        /// </summary>
        private string GetMP4BoxArguments()
        {
            var arguments = "";
            arguments = @"-new" + @" " + @"-add" + @" " + "\"" + @"<%videofile%>" + @"""" + @" ";
            arguments = arguments + @"-add" + @" " + "\"" + @"<%audiofile%>" + @"""" + @" ";
            if (frameRate != 0 || job.GetProfile().GetVideoFramerate() != 0)
            {
                arguments = arguments + @"-fps" + @" " + @"<%framerate%>" + @" ";
            }
            arguments = arguments + "\"" + @"<%outputfile%>" + @"""";
            arguments = arguments.Replace(@"<%title%>", job.GetQueueItem().GetTitle());
            arguments = arguments.Replace(@"<%videofile%>", outputBasePath + @".h264");
            arguments = arguments.Replace(@"<%audiofile%>", outputBasePath + @".m4a");
            if (frameRate != 0)
            {
                // en-US formatting ensures a decimal point, so 23.976 is passed as "23.976" and
                // not "23,976" on systems with a comma decimal separator.
                var culture = new CultureInfo("en-US");
                NumberFormatInfo numberFormat = culture.NumberFormat;
                string rate = frameRate.ToString(numberFormat);
                arguments = arguments.Replace(@"<%framerate%>", rate);
            }
            else if (job.GetProfile().GetVideoFramerate() != 0)
            {
                var culture = new CultureInfo("en-US");
                NumberFormatInfo numberFormat = culture.NumberFormat;
                string rate = job.GetProfile().GetVideoFramerate().ToString(numberFormat);
                arguments = arguments.Replace(@"<%framerate%>", rate);
            }
            arguments = arguments.Replace(@"<%outputfile%>", outputFile);
            return arguments;
        }

        /// <summary>
        /// Collects the length and frame rate from the MediaInfo parameter output. The "MediaInfo
        /// Command line" line then acts as the summary point where values are logged, sentinels
        /// reset, free space checked and the out-of-order restart triggered.
        /// </summary>
        private void ParseMediaInfoLine(string line)
        {
            if (line.StartsWith(@"PlayTime"))
            {
                job.SetGuiTitle(@"Accessing Video Properties");
                // The fraction group is matched but ignored, e.g. PlayTime=01:30:05.123 gives 3600
                // + 1800 + 5 = 5405 seconds.
                Match match = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    videoLength = Double.Parse(match.Groups[1].Value) * 60 * 60 + Double.Parse(match.Groups[2].Value) * 60 + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - MediaInfo - PlayTime could not be read");
                    videoLength = 0;
                }
                // A non-zero profile duration replaces the measured length, so progress is
                // computed against the part actually converted.
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = job.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith(@"FrameRate"))
            {
                Match match = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // Whole and fractional parts are parsed separately, e.g. FrameRate=23.976
                    // gives 23 + 976/1000 = 23.976.
                    frameRate = Double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }
            if (line.StartsWith(@"MediaInfo Command line"))
            {
                job.SetGuiProgress(0);
                job.SetStatus(@"MSG - OS - Version: " + Environment.OSVersion.ToString());
                job.SetStatus(@"MSG - Converter - Version: " + job.GetGuiStatus());
                job.SetStatus(@"MSG - Converter - Profile: " + job.GetProfile().GetName());
                job.SetStatus(@"MSG - MediaInfo - Length: " + videoLength.ToString() + @"s");
                job.SetStatus(@"MSG - MediaInfo - Framerate: " + frameRate + @" fps");
                // The -1 sentinels become 0 only after they are logged, so the rest of the flow
                // treats 0 as unknown.
                if (videoLength == -1)
                {
                    videoLength = 0;
                }
                if (frameRate == -1)
                {
                    frameRate = 0;
                }
                Double fileSize = FileDeleter.GetFileSize(job.GetQueueItem().GetFile());
                // Four times the input size is required on the drive holding the output, found
                // from the first three characters of outputFile (e.g. "C:\"); if less is free,
                // abortConversion stops the flow after state 1.
                Double requiredSpace = fileSize * 4;
                Double freeSpace = FileDeleter.GetFreeSpace(outputFile.Substring(0, 3));
                job.SetStatus(@"MSG - Converter - File Size: " + fileSize + @" bytes");
                job.SetStatus(@"MSG - Converter - Required Space: " + requiredSpace + @" bytes");
                job.SetStatus(@"MSG - Converter - Free Space: " + freeSpace + @" bytes");
                if (freeSpace < requiredSpace)
                {
                    job.ShowInfo(@"MSG - Converter - Aborting Remux. Not Enough Free Space");
                    abortConversion = true;
                }
                mediaInfoRead = true;
                // If ChangeState already ran for state 1 before this line arrived, MediaInfo is
                // started again now that the data is complete.
                if (outOfOrder)
                {
                    job.SetStatus(@"MSG - Converter - Out of Order Execution Detected");
                    outOfOrder = false;
                    job.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after the decimal point into a fraction by dividing by 10 to the digit
        /// count, e.g. "25" gives 0.25 and "976" gives 0.976.
        /// </summary>
        private Double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// mkvinfo prints each track's number before its codec ID, so currentTrack links the two.
        /// If several tracks share a codec, the last one listed wins.
        /// </summary>
        private void ParseMkvInfoLine(string line)
        {
            if (line.StartsWith(@"+ EBML head"))
            {
                job.SetGuiTitle(@"Accessing MKV Properties");
            }
            if (line.StartsWith(@"|  + Track number:"))
            {
                Match match = Regex.Match(line, @"Track number: (\d+)", RegexOptions.Compiled);
                try
                {
                    currentTrack = int.Parse(match.Groups[1].Value);
                    job.SetStatus(@"MSG - MkvInfo - Track Number # detected: " + currentTrack.ToString());
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - MkvInfo - Track Number could not be read");
                }
            }
            if (line.StartsWith(@"|  + Codec ID:"))
            {
                // '.' matches any character, so '_' and '/' can act as the separators, and the
                // captured text must equal "A_AC3" or "V_MPEG4/ISO/AVC" exactly to be chosen.
                Match match = Regex.Match(line, @"Codec ID: (\w+.\w+.\w+)", RegexOptions.Compiled);
                try
                {
                    if (currentTrack != -1 && match.Groups[1].Value == @"A_AC3")
                    {
                        audioTrack = currentTrack;
                    }
                    if (currentTrack != -1 && match.Groups[1].Value == @"V_MPEG4/ISO/AVC")
                    {
                        videoTrack = currentTrack;
                    }
                    job.SetStatus(@"MSG - MkvInfo - Codec ID # detected: " + match.Groups[1].Value);
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - MkvInfo - Codec ID could not be read");
                }
            }
            // The first cluster line marks the end of the track list, so both tracks must have
            // been found by then or the conversion is aborted.
            if (line.StartsWith(@"|+ Cluster"))
            {
                job.SetStatus(@"MSG - MkvInfo - A_AC3 Track: " + audioTrack.ToString());
                job.SetStatus(@"MSG - MkvInfo - V_MPEG4/ISO/AVC Track: " + videoTrack.ToString());
                if (audioTrack == -1 || videoTrack == -1)
                {
                    job.ShowInfo(@"MSG - Converter - Could not detect Audio/Video Track Number");
                    abortConversion = true;
                }
            }
        }

        private void ParseMkvExtractLine(string line)
        {
            if (line.StartsWith(@"Extracting track 1"))
            {
                job.SetGuiTitle(@"Extracting A/V Streams of " + job.GetQueueItem().GetTitle());
            }
            // A line such as "progress: 45%" sets the bar to 45; a line that fails to parse is
            // reported and leaves the bar unchanged.
            if (line.StartsWith(@"progress"))
            {
                Match match;
                int progress = 0;
                match = Regex.Match(line, @"progress: (\d+)", RegexOptions.Compiled);
                try
                {
                    progress = int.Parse(match.Groups[1].Value);
                    job.SetGuiProgress(progress);
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - MkvExtract - Progress could not be read");
                    progress = 0;
                }
            }
            // The end of extraction already switches the title to the audio stage and resets the
            // bar before FFmpeg starts.
            if (line.StartsWith(@"progress: 100%"))
            {
                job.SetGuiTitle(@"Converting Audio of " + job.GetQueueItem().GetTitle());
                job.SetGuiProgress(0);
            }
        }

        private void ParseFFmpegLine(string line)
        {
            // FFmpeg's own duration is only used when MediaInfo gave none; if it cannot be parsed,
            // 7200 seconds is assumed so progress can still be estimated.
            if (videoLength == 0 && line.StartsWith(@"  Duration"))
            {
                job.SetGuiTitle(@"Converting Audio of " + job.GetQueueItem().GetTitle());
                Match match = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    videoLength = Double.Parse(match.Groups[1].Value) * 60 * 60 + Double.Parse(match.Groups[2].Value) * 60 + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    job.SetStatus(@"MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    videoLength = 7200;
                }
                if (job.GetProfile().GetDuration() != 0)
                {
                    videoLength = job.GetProfile().GetDuration();
                }
                job.SetStatus(@"MSG - FFmpeg - Video Length is " + videoLength.ToString() + @"s");
            }
            // Each FFmpeg status line updates size, bitrate, time, percentage, a notice and an
            // ETA; any parse error inside is caught and logged as ERROR 1000.
            if (line.StartsWith(@"size"))
            {
                try
                {
                    Match match = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    job.SetGuiWarning(match.Groups[1].Value + @"kB");
                    match = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    job.ShowGuiError(match.Groups[1].Value + @"." + match.Groups[2].Value);
                    match = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    job.SetGuiDetail(match.Groups[1].Value + @"." + match.Groups[2].Value + @"s");
                    // time=125.4 gives 125 + 4 × 0.1 = 125.4 seconds, clamped to the length so the
                    // percentage cannot exceed 100.
                    Double position = Double.Parse(match.Groups[1].Value) + Double.Parse(match.Groups[2].Value) * 0.1;
                    if (position > videoLength)
                    {
                        position = videoLength;
                    }
                    // Truncates toward zero, e.g. 125.4 of 5405 seconds gives 2 percent.
                    Int32 percent = (Int32)((position / videoLength) * 100);
                    job.SetGuiProgress(percent);
                    String notice = "Converting: ";
                    // Titles longer than 30 characters are cut to their first 30 in the notice.
                    if (job.GetQueueItem().GetTitle().Length > 30)
                    {
                        notice = notice + job.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        notice = notice + job.GetQueueItem().GetTitle();
                    }
                    notice = notice + @" - " + percent + @"%";
                    job.ShowGuiNotice(notice);
                    TimeSpan elapsed = DateTime.Now.Subtract(startTime);
                    Double remaining = videoLength - position;
                    // The ETA scales elapsed time by the ratio of remaining to done, e.g. 100 s
                    // done of 400 after 20 s elapsed gives 300 / 100 × 20 = 60 s, shown as
                    // 00:01:00.
                    Int32 remainingSeconds = (Int32)((remaining / position) * elapsed.TotalSeconds);
                    TimeSpan eta = new TimeSpan(0, 0, remainingSeconds);
                    job.AppendGuiOutput(eta.Hours.ToString("00") + @":" + eta.Minutes.ToString("00") + @":" + eta.Seconds.ToString("00"));
                }
                catch (Exception ex)
                {
                    job.SetStatus(@"ERROR 1000 - " + ex.ToString());
                }
            }
        }

        private void ParseMP4BoxLine(string line)
        {
            Match match;
            Int32 progress = 0;
            // When MP4Box starts importing video, the detail fields filled during the FFmpeg stage
            // are cleared.
            if (line.StartsWith(@"AVC-H264 import"))
            {
                job.SetGuiMessage(@"");
                job.SetGuiWarning(@"");
                job.ShowGuiError(@"");
                job.SetGuiDetail(@"");
                job.AppendGuiOutput(@"");
                job.SetGuiTitle(@"Muxing - Reading Video Streams of " + job.GetQueueItem().GetTitle());
            }
            if (line.StartsWith(@"Import results"))
            {
                job.SetGuiTitle(@"Muxing - Reading Audio Streams of " + job.GetQueueItem().GetTitle());
            }
            if (line.StartsWith(@"Saving"))
            {
                job.SetGuiTitle(@"Muxing - Writing A/V Streams of " + job.GetQueueItem().GetTitle());
            }
            if (line.StartsWith(@"Importing") || line.StartsWith("ISO File Writing"))
            {
                // Takes the first number after an opening parenthesis as the percentage, e.g.
                // "(45" gives 45.
                match = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    progress = Int32.Parse(match.Groups[1].Value);
                    job.SetGuiProgress(progress);
                }
                catch (Exception)
                {
                    job.ShowInfo(@"ERROR 3001 - Progress could not be read from MP4Box");
                    progress = 0;
                }
            }
        }

        /// <summary>
        /// Overwrites a level byte in the first 750 bytes of the finished .mp4 to match the
        /// profile's level name. "Unrestricted" leaves the file untouched.
        /// </summary>
        private void PatchProfileLevel()
        {
            if (job.GetProfile().GetVideoLevel() == LevelUnrestricted)
            {
                return;
            }
            byte[] header = new byte[750];
            String path = outputFile;
            try
            {
                using (FileStream reader = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    reader.Read(header, 0, header.Length);
                    // Stops two bytes before the end so header[index + 2] stays inside the buffer.
                    // Every position where either of the two leading values is followed two bytes
                    // later by 51 is rewritten.
                    for (int index = 0; index < header.Length - 2; index++)
                    {
                        if ((header[index] == 77 && header[index + 2] == 51) || (header[index] == 100 && header[index + 2] == 51))
                        {
                            // Each level name maps to the number written: "Level 1.3" gives 13,
                            // "Level 3" 30, "Level 3.1" 31, "Level 4" 40 and "Level 4.1" 41; any
                            // other name leaves the byte as it was.
                            if (job.GetProfile().GetVideoLevel() == Level13)
                            {
                                header[index + 2] = 13;
                            }
                            else if (job.GetProfile().GetVideoLevel() == Level3)
                            {
                                header[index + 2] = 30;
                            }
                            else if (job.GetProfile().GetVideoLevel() == Level31)
                            {
                                header[index + 2] = 31;
                            }
                            else if (job.GetProfile().GetVideoLevel() == Level4)
                            {
                                header[index + 2] = 40;
                            }
                            else if (job.GetProfile().GetVideoLevel() == Level41)
                            {
                                header[index + 2] = 41;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                job.SetStatus(@"MSG - Converter - Exception: " + ex.ToString());
                // If the header cannot be read, nothing is written, so a failed read never
                // overwrites the file with an unfilled buffer.
                return;
            }
            try
            {
                // Writes the whole buffer back at the start of the file, including bytes that were
                // not changed.
                using (FileStream writer = File.Open(path, FileMode.Open, FileAccess.Write, FileShare.Read))
                {
                    writer.Write(header, 0, header.Length);
                }
            }
            catch (Exception ex)
            {
                job.SetStatus(@"MSG - Converter - Exception: " + ex.ToString());
            }
        }
    }
}
