/*
 * Converts a Matroska input into an MP4 file and adds it to iTunes, one external tool per step:
 * MediaInfo reads duration and frame rate, mkvinfo finds the AC3 audio and AVC video track
 * numbers, mkvextract pulls those tracks into raw files, ffmpeg turns the AC3 into AAC in an .m4a,
 * MP4Box muxes both into the .mp4, and AddToItunes imports it. The EncoderFlow overrides map each
 * state number to a tool path and argument string, choose the next state, and route each console
 * line to a per-tool parser. Parsers fill shared fields (duration, frame rate, track numbers,
 * abort and failure flags) that later argument builders and state changes read, so steps 1 to 6
 * must run in order. After MP4Box, a byte in the first 750 bytes of the .mp4 is rewritten to match
 * the profile's level. Cancel or finish then removes the intermediate files.
 */
using System;
using Zalnetra;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using Zalnetra.Conversion.Video.EncoderFlows.AppleTV;

namespace Zalnetra.Conversion.Video.EncoderFlows.AppleTV
{
    /// <summary>
    /// Holds all per-job state in its fields, from construction until FinishedEncoding or
    /// CanceledEncoding.
    /// </summary>
    class AppleTvEncoderFlow2 : EncoderFlow
    {
        /// <summary>
        /// Subfolder passed to ResolveEnginePath together with the profile's conversion folder; the
        /// result is the directory that receives every output and intermediate file.
        /// </summary>
        private const string AppleTvFolder = "AppleTV";
        private const string LevelUnrestricted = "Unrestricted";
        private const string Level13 = "Level 1.3";
        private const string Level3 = "Level 3";
        private const string Level31 = "Level 3.1";
        private const string Level4 = "Level 4";
        private const string Level41 = "Level 4.1";
        private const string Level42 = "Level 4.2";
        private const string AudioCodecAacLc = "AAC-LC";

        /// <summary>
        /// Set at construction, and both ParseLine and ParseFfmpeg measure elapsed time from it, so
        /// the clock covers the whole flow rather than the current step.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// outputBase is the output directory plus the output name, with no extension; the .h264,
        /// .ac3, .m4a and .mp4 files all derive from it, and outputFile is its .mp4 form.
        /// </summary>
        private string outputFile, outputBase;
        /// <summary>
        /// Both start at -1, meaning not yet read. The MediaInfo end line turns a remaining -1 into
        /// 0, and ParseFfmpeg and BuildMp4BoxArguments then treat 0 as unknown.
        /// </summary>
        private double duration, frameRate;
        /// <summary>
        /// Track numbers from mkvinfo, where -1 means not found; currentTrack keeps the last Track
        /// number line so the next Codec ID line can be assigned to it.
        /// </summary>
        private int videoTrack, audioTrack, currentTrack;
        /// <summary>
        /// mediaInfoRead and outOfOrderExecution handle a state-1 transition that comes before
        /// MediaInfo's output is parsed; abortConversion makes NextState end the flow after steps 1
        /// to 4; iTunesFailed triggers the alert in FinalizeOutput.
        /// </summary>
        private bool mediaInfoRead, outOfOrderExecution, abortConversion, iTunesFailed;
        private EncodingJob session;

        public AppleTvEncoderFlow2(EncodingJob session)
        {
            string strMovieExt = ".mp4";
            this.session = session;
            startTime = DateTime.Now;

            // Names longer than 59 characters are cut to their first 59, and the cut name is
            // written back to the queue item, so GUI titles and file paths all use the shorter
            // name.
            if (this.session.GetQueueItem().GetOutputFileNoExt().Length > 59)
            {
                this.session.GetQueueItem().SetOutputFileNoExt(this.session.GetQueueItem().GetOutputFileNoExt().Substring(0, 59));
            }

            // Joins the resolved directory, a backslash and the name; each tool's file path adds
            // an extension to this base.
            outputBase = this.session.ResolveEnginePath(AppleTvFolder, this.session.GetProfile().GetConversionFolder()) +
                "\\" + this.session.GetQueueItem().GetOutputFileNoExt();
            outputFile = outputBase + strMovieExt;

            duration = -1;
            frameRate = -1;
            videoTrack = -1;
            audioTrack = -1;
            currentTrack = -1;

            mediaInfoRead = false;
            outOfOrderExecution = false;
            abortConversion = false;
            iTunesFailed = false;
        }

        /// <summary>
        /// Overrides the getExecutable method, returning the file and path of the executable
        /// </summary>
        /// <param name="state">Current step in the encoding flow</param>
        /// <returns>Executable File and Path</returns>
        public override string getExecutable(int state)
        {
            return GetExecutablePath(state);
        }

        /// <summary>
        /// Overrides the getExecutableArguements method, returning the executable parameters
        /// </summary>
        /// <param name="state">The current state in the flow</param>
        /// <returns>Executable parameters</returns>
        public override string getExecutableArguements(int state)
        {
            return GetArguments(state);
        }

        /// <summary>
        /// Overrides the ChangeState method, returning the next state, possibly different than the given state
        /// </summary>
        /// <param name="state">Current state in the encoding flow</param>
        /// <returns>New state</returns>
        public override int ChangeState(int state)
        {
            return NextState(state);
        }

        /// <summary>
        /// Overrides the ParseConsoleLine to return any output from the current executable
        /// </summary>
        /// <param name="state">Current state in the encoding flow</param>
        /// <param name="filename">Executable name</param>
        /// <param name="line">Full output line from the executable</param>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// Overrides the CanceledEncoding event to perform cleanup
        /// </summary>
        public override void CanceledEncoding()
        {
            // Cancel goes through CleanupFiles, which also deletes the .mp4; finish goes through
            // FinalizeOutput, which keeps it.
            CleanupFiles();
        }

        /// <summary>
        /// Overrides the FinishedEncoding event to perform cleanup
        /// </summary>
        public override void FinishedEncoding()
        {
            FinalizeOutput();
        }

        /// <summary>
        /// Maps states 1 to 6 to the tool each runs, all under the Tools folder of the path
        /// GetGuiTitle returns; any other state, such as 0, gives an empty string.
        /// </summary>
        private string GetExecutablePath(int state)
        {
            string strCommand = "";
            switch (state)
            {
                case 1:
                    // State 1 runs a batch file, and BuildMediaInfoArguments passes
                    // MediaInfo.exe's path to it as the first argument.
                    strCommand = session.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;

                case 2:
                    strCommand = session.GetGuiTitle() + "\\Tools\\MKVToolnix\\mkvinfo.exe";
                    break;

                case 3:
                    strCommand = session.GetGuiTitle() + "\\Tools\\MKVToolnix\\mkvextract.exe";
                    break;

                case 4:
                    strCommand = session.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;

                case 5:
                    strCommand = session.GetGuiTitle() + "\\Tools\\MP4Box\\MP4Box.exe";
                    break;

                case 6:
                    strCommand = session.GetGuiTitle() + "\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }

            return strCommand;
        }

        /// <summary>
        /// Only states 1 to 6 get arguments from BuildArguments; any other state gives an empty
        /// string, as in GetExecutablePath.
        /// </summary>
        private string GetArguments(int state)
        {
            string strCommand = "";
            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    strCommand = BuildArguments(state);
                    break;
            }

            return strCommand;
        }

        /// <summary>
        /// Returns the state to run after the given one finishes. Steps 1 to 4 return 0 instead of
        /// the next step when abortConversion is set, while 5 and 6 ignore it. For example, if
        /// MediaInfo found too little free space, state 1 returns 0 and no later tool runs.
        /// </summary>
        private int NextState(int state)
        {
            int newState = state;
            switch (state)
            {
                case 1:
                    // If MediaInfo's final line has not been parsed yet, the free-space check has
                    // not run, so this returns -1 and sets outOfOrderExecution; ParseMediaInfo
                    // calls RunProcess(1) once that line arrives.
                    if (mediaInfoRead == false)
                    {
                        outOfOrderExecution = true;
                        return -1;
                    }
                    else
                    {
                        if (abortConversion)
                            return 0;
                        return 2;
                    }
                case 2:
                    if (abortConversion)
                        return 0;
                    return 3;
                case 3:
                    if (abortConversion)
                        return 0;
                    return 4;
                case 4:
                    if (abortConversion)
                        return 0;
                    return 5;
                case 5:
                    // The .mp4 exists only after MP4Box finishes, so the level patch runs here,
                    // before AddToItunes imports the file.
                    PatchAvcLevel();
                    return 6;
                case 6:
                    return 0;
            }

            // Reached only for states outside 1 to 6, which are returned unchanged.
            return newState;
        }

        /// <summary>
        /// Uses the same state numbering as GetExecutablePath; each builder reads fields that
        /// earlier steps' parsers filled in.
        /// </summary>
        private string BuildArguments(int state)
        {
            switch (state)
            {
                case 1:
                    return BuildMediaInfoArguments();
                case 2:
                    return BuildMkvInfoArguments();
                case 3:
                    return BuildMkvExtractArguments();
                case 4:
                    return BuildFfmpegArguments();
                case 5:
                    return BuildMp4BoxArguments();
                case 6:
                    return BuildAddToItunesArguments();
            }

            return "";
        }

        /// <summary>
        /// Sends one console line to the parser for the tool that printed it, then refreshes the
        /// elapsed-time display.
        /// </summary>
        private void ParseLine(int state, string filename, string line)
        {
            // For MediaInfo, mkvinfo and AddToItunes, the executable's file name overrides the
            // passed state, so their lines reach the right parser even when the state differs.
            if (filename.EndsWith("mediainfobatch.bat"))
                state = 1;
            if (filename.EndsWith("mkvinfo.exe"))
                state = 2;
            if (filename.EndsWith("AddToItunes.exe"))
                state = 6;

            switch (state)
            {
                case 1:
                    ParseMediaInfo(line);
                    break;

                case 2:
                    ParseMkvInfo(line);
                    break;

                case 3:
                    ParseMkvExtract(line);
                    break;

                case 4:
                    ParseFfmpeg(line);
                    break;

                case 5:
                    ParseMp4Box(line);
                    break;

                case 6:
                    ParseAddToItunes(line);
                    break;
            }

            // Shows elapsed time since construction as hh:mm:ss; for example, 1 hour 5 minutes 9
            // seconds shows as 01:05:09.
            DateTime timeEnd = DateTime.Now;
            TimeSpan elapsedTime = timeEnd.Subtract(startTime);
            session.WriteGuiOutput(elapsedTime.Hours.ToString("00") + ":" + elapsedTime.Minutes.ToString("00") + ":" + elapsedTime.Seconds.ToString("00"));
        }

        /// <summary>
        /// Method that cleans up all of our temporary files on cancel
        /// </summary>
        public void CleanupFiles()
        {
            // Includes the .mp4, so a cancel removes the output along with the intermediates.
            string[] aryFiles = { outputBase + ".h264", outputBase + ".ac3", outputBase + ".m4a", outputBase + ".mp4" };

            for (int i = 0; i < aryFiles.Length; i++)
            {   
                // Only existing files are tried. A failed delete is reported, and the loop goes on
                // to the next file.
                if (Zalnetra.ShellProcess.FileDeleter.FileExists(aryFiles[i]))
                {
                    try
                    {
                        session.ShowInfo("DELETE: " + aryFiles[i]);
                        Zalnetra.ShellProcess.FileDeleter.DeleteFile(aryFiles[i]);
                    }
                    catch (Exception ex)
                    {
                        session.ShowWarning("ERROR 0002 - Could not delete the following file: " + aryFiles[i]);
                        session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }
        }

        /// <summary>
        /// Method that cleans up all of our temporary files when finished encoding
        /// </summary>
        public void FinalizeOutput()
        {
            // Leaves out the .mp4, keeping the finished movie while removing the extracted streams
            // and converted audio.
            string[] aryFiles = { outputBase + ".h264", outputBase + ".ac3", outputBase + ".m4a" };

            for (int i = 0; i < aryFiles.Length; i++)
            {
                if (Zalnetra.ShellProcess.FileDeleter.FileExists(aryFiles[i]))
                {
                    try
                    {
                        session.ShowInfo("DELETE: " + aryFiles[i]);
                        Zalnetra.ShellProcess.FileDeleter.DeleteFile(aryFiles[i]);
                    }
                    catch (Exception ex)
                    {
                        session.ShowWarning("ERROR 0002 - Could not delete the following file: " + aryFiles[i]);
                        session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }

            // Set by ParseAddToItunes when the tool prints a line starting with Failed; the files
            // above are deleted either way.
            if (iTunesFailed)
            {
                string alertText = "Your converted video could not be added to your iTunes Library.\n";
                alertText += "Please see the Troubleshooting section in the Help menu for more details.\n";
                session.ShowDetails("Failed to Add Video to iTunes", alertText, "OK", "Exclamation");
            }
        }

        /// <summary>
        /// Method that builds out MediaInfo parameters based on user settings.
        /// </summary>
        /// <returns>Returns a string of command line options for MediaInfo</returns>
        private string BuildMediaInfoArguments()
        {
            string strParameters = "";

            // The batch file gets MediaInfo.exe's quoted path, then the quoted parameters.txt path
            // and the quoted input file.
            strParameters = "\"" + session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            strParameters = strParameters + "\"" + session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
            strParameters = strParameters.Replace("<%inputfile%>", session.GetQueueItem().GetInputFile());

            return strParameters;
        }

        /// <summary>
        /// Method that builds out MKVInfo parameters based on user settings.
        /// </summary>
        /// <returns>Returns a string of command line options for MKVInfo</returns>
        private string BuildMkvInfoArguments()
        {
            // mkvinfo gets only the quoted input file; ParseMkvInfo reads track numbers and codec
            // IDs from its output.
            string strParameters = "\"<%inputfile%>\"";

            strParameters = strParameters.Replace("<%inputfile%>", session.GetQueueItem().GetInputFile());

            return strParameters;
        }

        /// <summary>
        /// Method that builds out mkvextract parameters based on user settings.
        /// </summary>
        /// <returns>Returns a string of command line options for mkvextract</returns>
        private string BuildMkvExtractArguments()
        {
            string strParameters = "";

            strParameters = "tracks \"<%inputfile%>\" ";
            // Track numbers come from ParseMkvInfo; for example, audioTrack 2 and videoTrack 1
            // give tracks "in.mkv" 2:"base.ac3" 1:"base.h264". When the cluster line reports
            // either as -1, abortConversion ends the flow after state 2.
            strParameters = strParameters + audioTrack + ":\"<%audiotrack%>\" " + videoTrack + ":\"<%videotrack%>\"";
            strParameters = strParameters.Replace("<%inputfile%>", session.GetQueueItem().GetInputFile());
            strParameters = strParameters.Replace("<%audiotrack%>", outputBase + ".ac3");
            strParameters = strParameters.Replace("<%videotrack%>", outputBase + ".h264");

            return strParameters;
        }

        /// <summary>
        /// Method that builds out ffmpeg parameters based on user settings.
        /// </summary>
        /// <returns>Returns a string of command line options for ffmpeg</returns>
        private string BuildFfmpegArguments()
        {
            string strParameters = "";

            // ffmpeg reads the extracted .ac3, not the original input, drops any video with -vn
            // and writes AAC into an .m4a; -y overwrites an existing .m4a.
            strParameters = "-y -i \"<%inputfile%>\" ";
            strParameters += "-vn ";
            strParameters += "-acodec aac ";
            strParameters += "-ab <%abitrate%>k ";

            // Each optional switch is added only when the profile value differs from its default
            // (0, or 100 for volume, 1 for threads, empty for extra options); its placeholder is
            // filled in below.
            if (session.GetProfile().GetAudioChannels() != 0)
                strParameters += "-ac <%stereo%> ";

            if (session.GetProfile().GetAudioSampleRate() != 0)
                strParameters += "-ar <%samplerate%> ";

            if (session.GetProfile().GetAudioVolume() != 100)
                strParameters += "-vol <%volume%> ";

            if (session.GetProfile().GetAudioCli() != "")
                strParameters += "<%audiocli%> ";

            if (session.GetProfile().GetThreads() != 1)
                strParameters += "-threads <%threads%> ";

            // -ss and -t follow -i, so ffmpeg applies them to the output.
            if (session.GetProfile().GetPosition() != 0)
                strParameters += "-ss <%position%> ";

            if (session.GetProfile().GetDuration() != 0)
                strParameters += "-t <%duration%> ";

            strParameters += "-f mp4 ";
            strParameters += "\"<%outputfile%>\"";
            // Placeholders that were not added above do not appear in the string, so replacing
            // them changes nothing.
            strParameters = strParameters.Replace("<%inputfile%>", outputBase + ".ac3");
            strParameters = strParameters.Replace("<%threads%>", session.GetProfile().GetThreads().ToString());
            strParameters = strParameters.Replace("<%position%>", session.GetProfile().GetPosition().ToString());
            strParameters = strParameters.Replace("<%duration%>", session.GetProfile().GetDuration().ToString());
            strParameters = strParameters.Replace("<%abitrate%>", session.GetProfile().GetAudioBitrate().ToString());
            strParameters = strParameters.Replace("<%stereo%>", session.GetProfile().GetAudioChannels().ToString());
            strParameters = strParameters.Replace("<%samplerate%>", session.GetProfile().GetAudioSampleRate().ToString());
            // Scales the volume percent so that 100 maps to 256: 150 gives 150 * 256 / 100 = 384,
            // and integer division makes 33 give 84 (8448 / 100).
            int iVolume = session.GetProfile().GetAudioVolume() * 256 / 100;
            strParameters = strParameters.Replace("<%volume%>", iVolume.ToString());
            strParameters = strParameters.Replace("<%audiocli%>", session.GetProfile().GetAudioCli());
            strParameters = strParameters.Replace("<%outputfile%>", outputBase + ".m4a");

            return strParameters;
        }

        /// <summary>
        /// Method that builds out MP4Box parameters based on user settings.
        /// </summary>
        /// <returns>Returns a string of command line options for MP4Box</returns>
        private string BuildMp4BoxArguments()
        {
            string strParameters = "";

            // MP4Box creates a new file (-new) from the raw .h264 and the .m4a.
            strParameters = "-new -add \"<%videofile%>\" -add \"<%audiofile%>\" ";
            // -fps is added when either the detected or the profile frame rate is nonzero; the
            // detected rate wins below, so the profile rate is only a fallback.
            if ((frameRate != 0) || (session.GetProfile().GetFrameRate() != 0))
            {
                strParameters += "-fps <%framerate%> ";
            }
            strParameters += "\"<%outputfile%>\"";

            strParameters = strParameters.Replace("<%title%>", session.GetQueueItem().GetOutputFileNoExt());
            strParameters = strParameters.Replace("<%videofile%>", outputBase + ".h264");
            strParameters = strParameters.Replace("<%audiofile%>", outputBase + ".m4a");

            if (frameRate != 0)
            {
                // The en-US number format gives a dot decimal separator whatever the current
                // culture, so 23.976 is never written as 23,976.
                CultureInfo en = new CultureInfo("en-US");
                NumberFormatInfo nfi = en.NumberFormat;
                string strFramerate = frameRate.ToString(nfi);
                strParameters = strParameters.Replace("<%framerate%>", strFramerate);
            }
            else if (session.GetProfile().GetFrameRate() != 0)
            {
                CultureInfo en = new CultureInfo("en-US");
                NumberFormatInfo nfi = en.NumberFormat;
                string strFramerate = session.GetProfile().GetFrameRate().ToString(nfi);
                strParameters = strParameters.Replace("<%framerate%>", strFramerate);
            }
            
            strParameters = strParameters.Replace("<%outputfile%>", outputFile);

            return strParameters;
        }

        /// <summary>
        /// AddToItunes gets -add and the quoted final .mp4; ParseAddToItunes watches its output for
        /// a failure line.
        /// </summary>
        private string BuildAddToItunesArguments()
        {
            string strParameters = "";

            strParameters = "-add \"<%inputfile%>\"";

            strParameters = strParameters.Replace("<%inputfile%>", outputFile);

            return strParameters;
        }

        /// <summary>
        /// Method that parses mediainfo data off the command line during the change state to state 1.
        /// </summary>
        /// <param name="strStdOut">A string representing one console out line from MediaInfo</param>
        private void ParseMediaInfo(string strStdOut)
        {
            // PlayTime=01:02:03.456 gives 1*3600 + 2*60 + 3 = 3723 seconds; the fraction group is
            // matched but not added. A parse failure leaves 0.
            if (strStdOut.StartsWith("PlayTime"))
            {
                session.SetGuiTitle("Accessing Video Properties");
                Match res = Regex.Match(strStdOut, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    duration = double.Parse(res.Groups[1].Value) * 60 * 60 + double.Parse(res.Groups[2].Value) * 60 + Double.Parse(res.Groups[3].Value);
                }
                catch (Exception e1)
                {
                    session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    duration = 0;
                }

                // A nonzero profile duration replaces the measured one, so progress is measured
                // against the same length that ffmpeg's -t limits output to.
                if (session.GetProfile().GetDuration() != 0)
                    duration = session.GetProfile().GetDuration();
            }
            if (strStdOut.StartsWith("FrameRate"))
            {
                // The dot in the pattern matches any character, so the two groups split at
                // whatever separator follows the whole number.
                Match res = Regex.Match(strStdOut, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // For example, "FrameRate=23.976" gives 23 + ToFraction("976") = 23.976.
                    frameRate = Double.Parse(res.Groups[1].Value) + ToFraction(res.Groups[2].Value);
                }
                catch (Exception e1)
                {
                    session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }
            // Treated as MediaInfo's last line: it logs what earlier lines set, resolves the -1
            // sentinels, checks disk space and marks MediaInfo as read.
            if (strStdOut.StartsWith("MediaInfo Command line"))
            {
                session.SetGuiProgress(0);
                session.SetStatus("MSG - OS - Version: " + System.Environment.OSVersion.ToString());
                session.SetStatus("MSG - Converter - Version: " + session.GetGuiStatus());
                session.SetStatus("MSG - Converter - Profile: " + session.GetProfile().GetProfileName());
                session.SetStatus("MSG - MediaInfo - Length: " + duration.ToString() + "s");
                session.SetStatus("MSG - MediaInfo - Framerate: " + frameRate.ToString() + " fps");
                
                // -1 here means no PlayTime line was seen, and the log above still shows -1.
                // Setting 0 lets ParseFfmpeg take the length from ffmpeg's Duration line.
                if (duration == -1)
                    duration = 0;

                if (frameRate == -1)
                    frameRate = 0;

                // Free space must be at least four times the input size; for example, a
                // 2,000,000,000-byte input needs 8,000,000,000 free bytes. The first three
                // characters of outputFile, such as C:\, name the volume checked.
                double nFileSize = Zalnetra.ShellProcess.FileDeleter.GetFileSize(session.GetQueueItem().GetInputFile());
                double nRequiredSpace = nFileSize * 4;
                double nFreeSpace = Zalnetra.ShellProcess.FileDeleter.GetFreeDiskSpace(outputFile.Substring(0, 3));

                session.SetStatus("MSG - Converter - File Size: " + nFileSize.ToString() + " bytes");
                session.SetStatus("MSG - Converter - Required Space: " + nRequiredSpace.ToString() + " bytes");
                session.SetStatus("MSG - Converter - Free Space: " + nFreeSpace.ToString() + " bytes");

                // Too little space only sets abortConversion; NextState(1) then returns 0, so no
                // other tool runs.
                if (nFreeSpace < nRequiredSpace)
                {
                    session.ShowInfo("MSG - Converter - Aborting Remux. Not Enough Free Space");
                    abortConversion = true;
                }

                // Set before the check below, so a later NextState(1) takes the normal path
                // instead of returning -1 again.
                mediaInfoRead = true;
                if (outOfOrderExecution)
                {
                    session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    outOfOrderExecution = false;
                    // ChangeState(1) returned -1 earlier because this line had not arrived;
                    // RunProcess(1) is called with that deferred state now that it has.
                    session.RunProcess(1);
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
        /// Method that parses out mkvinfo data in the command line change to state 2.
        /// </summary>
        /// <param name="strStdOut">A string representing one command line out line from mkvinfo</param>
        private void ParseMkvInfo(string strStdOut)
        {
            if (strStdOut.StartsWith("+ EBML head"))
            {
                session.SetGuiTitle("Accessing MKV Properties");
            }

            // Each Track number line sets currentTrack, so the Codec ID line that follows in the
            // same track entry is assigned to that track.
            if (strStdOut.StartsWith("|  + Track number:"))
            {
                Match res = Regex.Match(strStdOut, @"Track number: (\d+)", RegexOptions.Compiled);
                try
                {
                    currentTrack = Int32.Parse(res.Groups[1].Value);
                    session.SetStatus("MSG - MkvInfo - Track Number # detected: " + currentTrack.ToString());
                }
                catch (Exception ex)
                {
                    session.SetStatus("MSG - MkvInfo - Track Number could not be read");
                }
            }

            if (strStdOut.StartsWith("|  + Codec ID:"))
            {
                // The dots in the pattern match any character, so V_MPEG4/ISO/AVC matches across
                // its slashes. If several tracks share a codec, the last one listed wins.
                Match res = Regex.Match(strStdOut, @"Codec ID: (\w+.\w+.\w+)", RegexOptions.Compiled);
                try
                {
                    if ((currentTrack != -1) && (res.Groups[1].Value == "A_AC3"))
                        audioTrack = currentTrack;
                    if ((currentTrack != -1) && (res.Groups[1].Value == "V_MPEG4/ISO/AVC"))
                        videoTrack = currentTrack;
                    session.SetStatus("MSG - MkvInfo - Codec ID # detected: " + res.Groups[1].Value);
                }
                catch (Exception ex)
                {
                    session.SetStatus("MSG - MkvInfo - Codec ID could not be read");
                }
            }

            // The first cluster line is taken as the end of the track list. A missing track number
            // sets abortConversion, and NextState(2) then returns 0.
            if (strStdOut.StartsWith("|+ Cluster"))
            {
                session.SetStatus("MSG - MkvInfo - A_AC3 Track: " + audioTrack.ToString());
                session.SetStatus("MSG - MkvInfo - V_MPEG4/ISO/AVC Track: " + videoTrack.ToString());

                if ((audioTrack == -1) || (videoTrack == -1))
                {
                    session.ShowInfo("MSG - Converter - Could not detect Audio/Video Track Number");
                    abortConversion = true;
                }
            }
        }

        /// <summary>
        /// Method that parses out mkvextract data in the command line in change state to state 3.
        /// </summary>
        /// <param name="strStdOut">A string representing one command line out line from mkvextract</param>
        private void ParseMkvExtract(string strStdOut)
        {
            if (strStdOut.StartsWith("Extracting track 1"))
            {
                session.SetGuiTitle("Extracting A/V Streams of " + session.GetQueueItem().GetOutputFileNoExt());
            }

            // A line such as progress: 42% gives 42; only the digits are captured.
            if (strStdOut.StartsWith("progress"))
            {
                int nProgress = 0;

                Match res = Regex.Match(strStdOut, @"progress: (\d+)", RegexOptions.Compiled);
                try
                {
                    nProgress = Int32.Parse(res.Groups[1].Value);
                    session.SetGuiProgress(nProgress);
                }
                catch (Exception ex)
                {
                    session.SetStatus("MSG - MkvExtract - Progress could not be read");
                    nProgress = 0;
                }
            }

            // The block above also matches this line and first sets progress to 100; this block
            // then resets the bar to 0 and retitles for the ffmpeg step.
            if (strStdOut.StartsWith("progress: 100%"))
            {
                session.SetGuiTitle("Converting Audio of " + session.GetQueueItem().GetOutputFileNoExt());
                session.SetGuiProgress(0);
            }
        }

        /// <summary>
        /// Method that parses out ffmpeg data in the command line during change state to state 4.
        /// </summary>
        /// <param name="strStdOut">A string representing one command line out line from ffmpeg</param>
        private void ParseFfmpeg(string strStdOut)
        {
            // Runs only when MediaInfo gave no length (duration 0). Duration: 00:45:30.12 gives
            // 45*60 + 30 = 2730 seconds; unparsable output falls back to 7200, and a nonzero
            // profile duration overrides both.
            if ((duration == 0) && strStdOut.StartsWith("  Duration"))
            {
                session.SetGuiTitle("Converting Audio of " + session.GetQueueItem().GetOutputFileNoExt());

                Match res = Regex.Match(strStdOut, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    duration = double.Parse(res.Groups[1].Value) * 60 * 60 + double.Parse(res.Groups[2].Value) * 60 + Double.Parse(res.Groups[3].Value);
                }
                catch (Exception e1)
                {
                    session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    duration = 7200; //2 hours
                    
                }

                if (session.GetProfile().GetDuration() != 0)
                    duration = session.GetProfile().GetDuration();

                session.SetStatus("MSG - FFmpeg - Video Length is " + duration.ToString() + "s");
            }

            // Handles progress lines such as size= 1024kB time=123.4 bitrate= 68.0kbits/s. Size,
            // bitrate and time go to three GUI fields, then time drives the percentage and the
            // remaining-time estimate.
            if (strStdOut.StartsWith("size"))
            {
                try
                {
                    
                    Match res = Regex.Match(strStdOut, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    session.SetGuiWarning(res.Groups[1].Value + "kB");

                    res = Regex.Match(strStdOut, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    session.ShowGuiError(res.Groups[1].Value + "." + res.Groups[2].Value);

                    res = Regex.Match(strStdOut, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    session.SetGuiDetail(res.Groups[1].Value + "." + res.Groups[2].Value + "s");

                    // time=123.4 gives 123 + 4 * 0.1 = 123.4 seconds; only one decimal digit is
                    // read.
                    double dTimeCompleted = double.Parse(res.Groups[1].Value) + double.Parse(res.Groups[2].Value) * .1;

                    // Clamping keeps the percentage at 100 or below even if ffmpeg runs past the
                    // expected length.
                    if (dTimeCompleted > duration)
                        dTimeCompleted = duration;

                    // With duration 3600 and 900 seconds done, this gives 25.
                    int iPercentDone = (int)((dTimeCompleted / duration) * 100);
                    session.SetGuiProgress(iPercentDone);

                    string strNotiferString = "Converting: ";
                    // The notice uses at most the first 30 characters of the name.
                    if (session.GetQueueItem().GetOutputFileNoExt().Length > 30)
                        strNotiferString = strNotiferString + session.GetQueueItem().GetOutputFileNoExt().Substring(0, 30);
                    else
                        strNotiferString = strNotiferString + session.GetQueueItem().GetOutputFileNoExt();
                    strNotiferString = strNotiferString + " - " + iPercentDone.ToString() + "%";
                    session.ShowGuiNotice(strNotiferString);

                    DateTime timeEnd = DateTime.Now;
                    TimeSpan elapsedTime = timeEnd.Subtract(startTime);
                    double dRemainingTime = duration - dTimeCompleted;
                    // Scales elapsed time by the ratio of remaining to finished media time: 2700 s
                    // remaining, 900 s done and 300 s elapsed give 2700 / 900 * 300 = 900 seconds,
                    // shown as 00:15:00. Elapsed time counts from construction, so it includes the
                    // earlier steps.
                    int nRemainingSeconds = (int)(dRemainingTime / dTimeCompleted * elapsedTime.TotalSeconds);
                    TimeSpan endDifference = new TimeSpan(0, 0, nRemainingSeconds);

                    session.AppendGuiOutput(endDifference.Hours.ToString("00") + ":" + endDifference.Minutes.ToString("00") + ":" + endDifference.Seconds.ToString("00"));
                    
                }
                catch (Exception ex)
                {
                    // A parse failure on a progress line is logged, the line is skipped, and the
                    // flow continues.
                    session.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Method that parses out MP4Box data in the command line during change state to state 5.
        /// </summary>
        /// <param name="strStdOut">A string representing one command line out line from MP4Box</param>
        private void ParseMp4Box(string strStdOut)
        {
            // The first video import line clears the four fields that the ffmpeg step filled.
            if (strStdOut.StartsWith("AVC-H264 import"))
            {
                session.SetGuiWarning("");
                session.ShowGuiError("");
                session.SetGuiDetail("");
                session.AppendGuiOutput("");
                session.SetGuiTitle("Muxing - Reading Video Streams of " + session.GetQueueItem().GetOutputFileNoExt());
            }

            if (strStdOut.StartsWith("Import results"))
            {
                session.SetGuiTitle("Muxing - Reading Audio Streams of " + session.GetQueueItem().GetOutputFileNoExt());
            }

            if (strStdOut.StartsWith("Saving"))
            {
                session.SetGuiTitle("Muxing - Writing A/V Streams of " + session.GetQueueItem().GetOutputFileNoExt());
            }
            

            // Takes the first digits after an opening parenthesis as the percentage, such as 45
            // from (45/100).
            if (strStdOut.StartsWith("Importing") || strStdOut.StartsWith("Writing"))
            {
                int nProgress = 0;

                Match res = Regex.Match(strStdOut, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    nProgress = Int32.Parse(res.Groups[1].Value);
                    session.SetGuiProgress(nProgress);
                }
                catch (Exception ex)
                {
                    session.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                    nProgress = 0;
                }
            }
        }

        /// <summary>
        /// Method that parses out AddToItunes data in the command line during change state to state 6.
        /// </summary>
        /// <param name="strStdOut">A string representing one command line out line from AddToItunes</param>
        private void ParseAddToItunes(string strStdOut)
        {
            if (strStdOut.StartsWith("iTunes Library Tool"))
            {
                session.SetGuiTitle("Adding Converted Video to iTunes Library");
            }

            if (strStdOut.StartsWith("Failed"))
            {
                // Only sets the flag; the alert waits until FinalizeOutput.
                iTunesFailed = true;
            }
        }

        /// <summary>
        /// Method that modifies the AVC-H264 profile and level of the mp4 file based on user settings.
        /// </summary>
        private void PatchAvcLevel()
        {
            // Unrestricted leaves the file as MP4Box wrote it.
            if (session.GetProfile().GetLevel() == "Unrestricted")
                return;
            
            // Only the first 750 bytes are read, searched and written back; the rest of the file
            // is not touched.
            byte[] bytData = new byte[750];
            string strMovie = outputBase + ".mp4";
            try
            {
                // The file is opened for reading and closed, then reopened for writing below, so
                // the edited buffer goes back over the same leading bytes.
                using (System.IO.FileStream fs = System.IO.File.Open(strMovie, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    fs.Read(bytData, 0, bytData.Length);

                    for (int i = 0; i < bytData.Length; i++)
                    {
                        // At each position where the byte is 0x4D and the byte two places later is
                        // 0x33, that later byte is replaced by the value listed for the profile's
                        // level; a level string not listed leaves it unchanged.
                        if ((bytData[i] == 0x4D) && (bytData[i + 2] == 0x33))
                        {
                            if (session.GetProfile().GetLevel() == "Level 1.3")
                            {
                                bytData[i + 2] = 0x0D;
                            }
                            else if (session.GetProfile().GetLevel() == "Level 3")
                            {
                                bytData[i + 2] = 0x1E;
                            }
                            else if (session.GetProfile().GetLevel() == "Level 3.1")
                            {
                                bytData[i + 2] = 0x1F;
                            }
                            else if (session.GetProfile().GetLevel() == "Level 4")
                            {
                                bytData[i + 2] = 0x28;
                            }
                            else if (session.GetProfile().GetLevel() == "Level 4.1")
                            {
                                bytData[i + 2] = 0x29;
                            }
                            else if (session.GetProfile().GetLevel() == "Level 4.2")
                            {
                                bytData[i + 2] = 0x2A;
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // A read failure is logged, and the write is skipped, leaving the file as it was.
                session.SetStatus("MSG - Converter - Exception: " + e1.ToString());
                return;
            }

            try
            {
                // Writes the buffer from offset 0; FileMode.Open does not truncate, so bytes after
                // the buffer stay as they were.
                using (System.IO.FileStream fs = System.IO.File.Open(strMovie, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                {
                    fs.Write(bytData, 0, bytData.Length);
                }
            }
            catch (Exception e2)
            {
                // A write failure is only logged, and NextState still moves on to state 6.
                session.SetStatus("MSG - Converter - Exception: " + e2.ToString());
            }

            return;
        }
    }
}
