/*
 * Runs a QuickTime MOV through a five-state chain of external tools: MediaInfo reads the frame
 * rate, then MP4Box lists the tracks, extracts the AVC track raw, extracts the AAC track, and
 * muxes both into an MP4 under the engine path. The EncoderBase overrides map each state number to
 * an executable and an argument string, route console output back by state, and pick the next
 * state. Console parsing fills shared fields (frame rate, track numbers and failure flags), and
 * later argument builders and ChangeState read them, so each step depends on what earlier steps
 * printed. A raised failure flag sends the chain to state 0. Cancelling deletes the intermediates
 * and the output MP4, while finishing deletes only the intermediates.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
{
    class Ps3EncoderFlow3 : EncoderBase
    {
        /// <summary>
        /// Constants
        /// </summary>
        private const string FlowName = "PS3";

        /// <summary>
        /// Variables
        /// </summary>
        private DateTime dtConvertStarted;

        /// <summary>
        /// Input file's directory plus its name without extension, e.g. C:\Videos\clip for
        /// C:\Videos\clip.mov; the intermediate names are built from this as clip_trackN.h264 and
        /// clip_trackN.mov.
        /// </summary>
        private string strOutputPath = "";
        /// <summary>
        /// Engine path for this flow and codec joined with the queue item's title, without an
        /// extension.
        /// </summary>
        private string strVideoPath = "";
        /// <summary>
        /// Final muxed file; DeleteTempFiles rebuilds this same path from strVideoPath, and its
        /// first three characters pick the drive for the free-space check.
        /// </summary>
        private string strRemuxFileName = "";

        /// <summary>
        /// -1 means MediaInfo has not reported a frame rate yet, and the MediaInfo summary line
        /// turns it into 0. A value of 0 means the mux omits -fps unless the profile sets a frame
        /// rate.
        /// </summary>
        private double myFrameRate;
        /// <summary>
        /// MP4Box track numbers; -1 means no matching track line was seen, which stops the extract
        /// steps.
        /// </summary>
        private int intAVCTrackNumber;
        private int intAACTrackNumber;
        /// <summary>
        /// Track number from the most recent "Track #" line. A later codec line copies it into the
        /// AVC or AAC field.
        /// </summary>
        private int myMP4BoxTrackNumbers;

        /// <summary>
        /// Set once MediaInfo's summary line has been parsed. State 1 cannot advance until it is
        /// true.
        /// </summary>
        private bool FileReadDetected;
        /// <summary>
        /// Raised when ChangeState(1) runs before the MediaInfo summary was parsed. The parser then
        /// clears it and restarts state 1.
        /// </summary>
        private bool FixOutOfOrderExecution;
        /// <summary>
        /// Any step can raise this. Once it is set, every ChangeState call for states 1–4 returns
        /// 0, which ends the chain.
        /// </summary>
        private bool iConversionFailedToStart;
        /// <summary>
        /// Set only when MP4Box cannot open the input. It makes CleanupAfterFinish show the failure
        /// dialog.
        /// </summary>
        private bool iAbortRemux;

        private EncodingJob myUpSession;
        public Ps3EncoderFlow3(EncodingJob session)
        {
            myUpSession = session;
            // Start time for the elapsed-time display written after every console line.
            dtConvertStarted = DateTime.Now;

            strOutputPath = FileDeleter.GetParentDirectory(myUpSession.GetQueueItem().GetFile());
            strOutputPath = strOutputPath + "\\" + FileDeleter.GetFileNameWithoutExtension(myUpSession.GetQueueItem().GetFile());

            strVideoPath = myUpSession.ResolveEnginePath(FlowName, myUpSession.GetProfile().GetVideoCodec()) + "\\" + myUpSession.GetQueueItem().GetTitle();
            strRemuxFileName = strVideoPath + ".mp4";

            // Sentinel values. The cleanup and mux paths still format a -1 into file names, giving
            // names such as clip_track-1.h264.
            myFrameRate = -1;
            intAVCTrackNumber = -1;
            intAACTrackNumber = -1;
            myMP4BoxTrackNumbers = -1;

            FileReadDetected = false;
            FixOutOfOrderExecution = false;
            iConversionFailedToStart = false;
            iAbortRemux = false;
        }

        /// <summary>
        /// getExecutable
        /// </summary>
        public override string getExecutable(int state)
        {
            return myGetExecutable(state);
        }

        /// <summary>
        /// getExecutableArguements
        /// </summary>
        public override string getExecutableArguements(int state)
        {
            return myGetExecutableArguments(state);
        }

        /// <summary>
        /// ChangeState
        /// </summary>
        public override int ChangeState(int state)
        {
            return myChangeState(state);
        }

        /// <summary>
        /// ParseConsoleLine
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            myParseConsoleLine(state, filename, line);
        }

        /// <summary>
        /// CanceledEncoding
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteTempFiles();
        }

        /// <summary>
        /// FinishedEncoding
        /// </summary>
        public override void FinishedEncoding()
        {
            CleanupAfterFinish();
        }

        // Internal Functions

        private string myGetExecutable(int state)
        {
            string intFoundExe = "";

            // State 1 runs the MediaInfo batch wrapper and states 2–5 all run MP4Box. Any other
            // state gets an empty path.
            switch (state)
            {
                case 1:
                    intFoundExe = myUpSession.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    intFoundExe = myUpSession.GetGuiTitle() + @"\Tools\MP4Box\MP4Box.exe";
                    break;
                case 3:
                    intFoundExe = myUpSession.GetGuiTitle() + @"\Tools\MP4Box\MP4Box.exe";
                    break;
                case 4:
                    intFoundExe = myUpSession.GetGuiTitle() + @"\Tools\MP4Box\MP4Box.exe";
                    break;
                case 5:
                    intFoundExe = myUpSession.GetGuiTitle() + @"\Tools\MP4Box\MP4Box.exe";
                    break;
                default:
                    break;
            }

            return intFoundExe;
        }

        private string myGetExecutableArguments(int state)
        {
            string strArguments = "";

            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    // Building the arguments can have side effects: states 3 and 4 may raise the
                    // failure flag, and state 4 also updates the GUI title.
                    strArguments = StateHandler(state);
                    break;
                default:
                    break;
            }

            return strArguments;
        }

        private int myChangeState(int state)
        {
            int intNewState = state;

            // Fixed order 1→2→3→4→5→0, with a jump to 0 whenever the failure flag is set. An
            // unknown state is returned unchanged.
            switch (intNewState)
            {
                case 1:
                    // The console output for state 1 has not been fully parsed yet. The -1 tells
                    // the caller not to advance, and the parser restarts state 1 when the summary
                    // line arrives.
                    if (FileReadDetected == false)
                    {
                        FixOutOfOrderExecution = true;
                        return -1;
                    }
                    else
                    {
                        if (iConversionFailedToStart == true)
                        {
                            return 0;
                        }
                        else
                        {
                            return 2;
                        }
                    }
                case 2:
                    if (iConversionFailedToStart == true)
                    {
                        return 0;
                    }
                    else
                    {
                        return 3;
                    }
                case 3:
                    if (iConversionFailedToStart == true)
                    {
                        return 0;
                    }
                    else
                    {
                        return 4;
                    }

                case 4:
                    if (iConversionFailedToStart == true)
                    {
                        return 0;
                    }
                    else
                    {
                        return 5;
                    }

                // The mux is the last step, so the chain ends whatever happened.
                case 5:
                    return 0;
                default:
                    return intNewState;
            }
        }

        private string StateHandler(int state)
        {
            int intNewState = state;

            // State 2 lists tracks, 3 extracts the raw AVC track, 4 extracts the AAC track and 5
            // muxes. The mode numbers are the state minus one.
            switch (intNewState)
            {
                case 1:
                    return GetMediaInfoCmd();
                case 2:
                    return ExtractAVC(1);
                case 3:
                    return ExtractAVC(2);
                case 4:
                    return ExtractAVC(3);
                case 5:
                    return ExtractAVC(4);
                default:
                    return "";
            }
        }

        public void DeleteTempFiles()
        {
            // Removes both intermediates and the output MP4. Paths that were never created are
            // skipped by the Exists check, and a failed delete is only reported, so the loop goes
            // on to the other files.
            string[] FileType = { strOutputPath + "_track" + intAVCTrackNumber.ToString() + ".h264", strOutputPath + "_track" + intAACTrackNumber.ToString() + ".mov", strVideoPath + ".mp4" };
            for (int I = 0; I < FileType.Length; I++)
            {
                if (FileDeleter.Exists(FileType[I]) == true)
                {
                    try
                    {
                        myUpSession.ShowInfo("DELETE: " + FileType[I]);
                        FileDeleter.DeleteFile(FileType[I]);
                    }
                    catch (Exception ex)
                    {
                        myUpSession.ShowWarning("ERROR 0002 - Could not delete the following file: " + FileType[I]);
                        myUpSession.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }
        }

        public void CleanupAfterFinish()
        {
            // Same loop as DeleteTempFiles, but the output MP4 is kept because the conversion
            // finished.
            string[] FileType = { strOutputPath + "_track" + intAVCTrackNumber.ToString() + ".h264", strOutputPath + "_track" + intAACTrackNumber.ToString() + ".mov" };
            for (int I = 0; I < FileType.Length; I++)
            {
                if (FileDeleter.Exists(FileType[I]) == true)
                {
                    try
                    {
                        myUpSession.ShowInfo("DELETE: " + FileType[I]);
                        FileDeleter.DeleteFile(FileType[I]);
                    }
                    catch (Exception ex)
                    {
                        myUpSession.ShowWarning("ERROR 0002 - Could not delete the following file: " + FileType[I]);
                        myUpSession.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                    }
                }
            }

            // Runs after the cleanup, so the intermediates are already gone when the user sees the
            // dialog.
            if (iAbortRemux == true)
            {
                string sMsg = "Your QuickTime video could not be converted using this profile.\n";
                sMsg += "Please see the Troubleshooting section in the Help menu for more details.\n";
                myUpSession.ShowDetails("Failed to Convert QuickTime HD Video", sMsg, "OK", "Exclamation");
            }
        }

        private string GetMediaInfoCmd()
        {
            string FullCommandline = "";
            // The executable path and the parameters file are quoted separately so that spaces in
            // the tool directory do not split the arguments.
            FullCommandline = @"""" + myUpSession.GetGuiTitle() + @"\Tools\MediaInfo\MediaInfo.exe"" ";
            FullCommandline = FullCommandline + @"""" + myUpSession.GetGuiTitle() + @"\Tools\MediaInfo\parameters.txt"" ""<%inputfile%>""";
            FullCommandline = FullCommandline.Replace("<%inputfile%>", myUpSession.GetQueueItem().GetFile());
            return FullCommandline;
        }

        private string ExtractAVC(int Mode)
        {
            string FullCommandline = "";
            if (Mode == 1)
            {
                // MP4Box track listing. Its output is parsed in MyConfigCaptureTSMuxer mode 1 to
                // fill the track numbers.
                FullCommandline = @"-info ""<%inputfile%>"" ";
                FullCommandline = FullCommandline.Replace("<%inputfile%>", myUpSession.GetQueueItem().GetFile());
                return FullCommandline;
            }
            else if (Mode == 2)
            {
                FullCommandline = "-raw " + intAVCTrackNumber.ToString() + @" ""<%inputfile%>"" ";
                FullCommandline = FullCommandline.Replace("<%inputfile%>", myUpSession.GetQueueItem().GetFile());
                // The command string is built first and then thrown away if no AVC track was
                // found. The empty arguments together with the raised flag make the next
                // ChangeState return 0.
                if (intAVCTrackNumber == -1)
                {
                    iConversionFailedToStart = true;
                    FullCommandline = "";
                }
                return FullCommandline;
            }
            else if (Mode == 3)
            {
                // The AAC extract prints no header line that the parser watches for, so the GUI
                // title is set here, when the arguments are built.
                myUpSession.SetGuiTitle("Extracting AAC stream from " + myUpSession.GetQueueItem().GetTitle());
                FullCommandline = "-single " + intAACTrackNumber.ToString() + @" ""<%inputfile%>"" ";
                FullCommandline = FullCommandline.Replace("<%inputfile%>", myUpSession.GetQueueItem().GetFile());
                if (intAACTrackNumber == -1)
                {
                    iConversionFailedToStart = true;
                    FullCommandline = "";
                }
                return FullCommandline;
            }
            else if (Mode == 4)
            {
                FullCommandline = "-new -add \"<%videofile%>\" -add \"<%audiofile%>\" ";

                // The -fps placeholder is added only when some frame rate is known. The two
                // branches below fill it from the MediaInfo value first and from the profile value
                // second.
                if ((myFrameRate != 0) || (myUpSession.GetProfile().GetVideoFramerate() != 0))
                {
                    FullCommandline += "-fps <%framerate%> ";
                }

                FullCommandline += "\"<%outputfile%>\"";

                // There is no <%title%> placeholder in the string built above, so this replace
                // leaves the command unchanged.
                FullCommandline = FullCommandline.Replace("<%title%>", myUpSession.GetQueueItem().GetTitle());
                // The file names must match what the extract steps produce, e.g. track 1 of
                // C:\Videos\clip.mov gives C:\Videos\clip_track1.h264.
                FullCommandline = FullCommandline.Replace("<%videofile%>", strOutputPath + "_track" + intAVCTrackNumber.ToString() + ".h264");
                FullCommandline = FullCommandline.Replace("<%audiofile%>", strOutputPath + "_track" + intAACTrackNumber.ToString() + ".mov");

                if (myFrameRate != 0)
                {
                    // en-US formatting keeps a dot as the decimal separator, so 23.976 is not
                    // written as 23,976 under a comma-decimal culture.
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
                    System.Globalization.NumberFormatInfo nfi = ci.NumberFormat;
                    string strFrameRate = myFrameRate.ToString(nfi);
                    FullCommandline = FullCommandline.Replace("<%framerate%>", strFrameRate);
                }
                else if (myUpSession.GetProfile().GetVideoFramerate() != 0)
                {
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
                    System.Globalization.NumberFormatInfo nfi = ci.NumberFormat;
                    string strFrameRate = myUpSession.GetProfile().GetVideoFramerate().ToString(nfi);
                    FullCommandline = FullCommandline.Replace("<%framerate%>", strFrameRate);
                }


                FullCommandline = FullCommandline.Replace("<%outputfile%>", strRemuxFileName);
                return FullCommandline;
            }

            return FullCommandline;
        }

        private void myParseConsoleLine(int state, string filename, string line)
        {
            // Output from the MediaInfo wrapper is always parsed as state 1, whatever state the
            // caller passes.
            if (filename.EndsWith("mediainfobatch.bat") == true)
            {
                state = 1;
            }

            switch (state)
            {
                case 1:
                    MyConfigCaptureMediaInfo(line);
                    break;
                case 2:
                    MyConfigCaptureTSMuxer(line, 1);
                    break;
                case 3:
                    MyConfigCaptureTSMuxer(line, 2);
                    break;
                case 4:
                    MyConfigCaptureTSMuxer(line, 3);
                    break;
                case 5:
                    MyConfigCaptureTSMuxer(line, 4);
                    break;
                default:
                    break;
            }

            // The elapsed time is written as HH:MM:SS from TimeSpan's component fields. Hours is
            // the 0–23 component, so whole days are not included.
            DateTime dtConvertCurrent = DateTime.Now;
            TimeSpan dtConvertProcessTimeTaken = dtConvertCurrent.Subtract(dtConvertStarted);
            myUpSession.WriteGuiOutput(dtConvertProcessTimeTaken.Hours.ToString("00") + ":" + dtConvertProcessTimeTaken.Minutes.ToString("00") + ":" + dtConvertProcessTimeTaken.Seconds.ToString("00"));
        }

        private void MyConfigCaptureMediaInfo(string strLine)
        {
            if (strLine.StartsWith("FrameRate") == true)
            {
                // Captures the digit runs on both sides of the separator, e.g. "FrameRate=23.976"
                // gives "23" and "976", which becomes 23 + 976/1000 = 23.976.
                Regex rxFrameRate = new Regex(@"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                Match maFrameRate = rxFrameRate.Match(strLine);

                try
                {
                    // When the line does not match, the group values are empty and Parse throws.
                    // The catch then sets the frame rate to 0, so the mux relies on the profile's
                    // frame rate.
                    myFrameRate = Double.Parse(maFrameRate.Groups[1].Value) + ToFraction(maFrameRate.Groups[2].Value);
                }
                catch (Exception)
                {
                    myUpSession.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    myFrameRate = 0;
                }
            }

            // MediaInfo's summary line marks the end of the media read. Every state-1 check (frame
            // rate, disk space, file type) is done at this point.
            if (strLine.StartsWith("MediaInfo Command line") == true)
            {
                myUpSession.SetGuiProgress(0);
                myUpSession.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                myUpSession.SetStatus("MSG - Converter - Version: " + myUpSession.GetGuiStatus());
                myUpSession.SetStatus("MSG - Converter - Profile: " + myUpSession.GetProfile().GetName());
                // This logs the frame rate before the -1 sentinel is normalised, so the log shows
                // -1 fps when no FrameRate line came first.
                myUpSession.SetStatus("MSG - MediaInfo - Framerate: " + myFrameRate.ToString() + " fps");

                if (myFrameRate == -1)
                {
                    myFrameRate = 0;
                }

                double dInputFileLenInBytes = FileDeleter.GetFileSize(myUpSession.GetQueueItem().GetFile());
                // Requires four times the input size as free space, e.g. a 1,000,000-byte input
                // needs 4,000,000 free bytes on the output drive.
                double dRequiredSpace = dInputFileLenInBytes * 4;
                // The first three characters of the output path, e.g. C:\ for C:\Out\clip.mp4.
                double dAvailableSpace = FileDeleter.GetFreeSpace(strRemuxFileName.Substring(0, 3));

                myUpSession.SetStatus("MSG - Converter - File Size: " + dInputFileLenInBytes.ToString() + " bytes");
                myUpSession.SetStatus("MSG - Converter - Required Space: " + dRequiredSpace.ToString() + " bytes");
                myUpSession.SetStatus("MSG - Converter - Free Space: " + dAvailableSpace.ToString() + " bytes");

                if (dAvailableSpace < dRequiredSpace)
                {
                    myUpSession.ShowInfo("MSG - Converter - Aborting Remux. Not Enough Free Space");
                    iConversionFailedToStart = true;
                }

                // Only a .mov extension is accepted, in any letter case. Both checks only raise
                // the flag, so both messages can appear.
                if (FileDeleter.GetExtension(myUpSession.GetQueueItem().GetFile()).ToLower() != ".mov")
                {
                    myUpSession.ShowInfo("MSG - Converter - Aborting Remux. File is not a QuickTime MOV");
                    iConversionFailedToStart = true;
                }

                // Must be set before the restart below, so that the re-run ChangeState(1) advances
                // instead of deferring again.
                FileReadDetected = true;

                if (FixOutOfOrderExecution == true)
                {
                    myUpSession.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    FixOutOfOrderExecution = false;
                    // The session is asked to run state 1 again, since the earlier ChangeState(1)
                    // returned -1 without advancing.
                    myUpSession.RunProcess(1);
                }
            }
        }

        private double ToFraction(string digits)
        {
            // Scales the digits into a fraction by their count, e.g. "976" → 976 / 10^3 = 0.976,
            // and "5" → 0.5. Leading zeros are kept, e.g. "04" → 0.04.
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        private void MyConfigCaptureTSMuxer(string strLine, int Mode)
        {
            if (Mode == 1)
            {
                if (strLine.StartsWith("* Movie Info *") == true)
                {
                    myUpSession.SetGuiTitle("Reading Video Properties");
                }

                // A "Track #" line must come before its codec line, because the codec line takes
                // whichever number was read last. If there are several AVC tracks or several audio
                // tracks, the last one of each kind wins.
                if (strLine.StartsWith("Track #") == true)
                {
                    Regex rxTrackNumber = new Regex(@"Track # (\d+)", RegexOptions.Compiled);
                    Match maTrackNumber = rxTrackNumber.Match(strLine);

                    try
                    {
                        myMP4BoxTrackNumbers = Int32.Parse(maTrackNumber.Groups[1].Value);
                        myUpSession.SetStatus("MSG - MP4Box - Track Number # detected: " + myMP4BoxTrackNumbers.ToString());
                    }
                    catch (Exception)
                    {
                        myUpSession.SetStatus("MSG - Converter - Track Number could not be read");
                    }
                }

                if (strLine.StartsWith("AVC/H264 Video") == true)
                {
                    intAVCTrackNumber = myMP4BoxTrackNumbers;
                }

                if (strLine.StartsWith("MPEG-4 Audio") == true)
                {
                    intAACTrackNumber = myMP4BoxTrackNumbers;
                }

                // An unreadable input stops the chain and marks the run for the failure dialog
                // shown on finish.
                if (strLine.StartsWith("Error opening file") == true)
                {
                    myUpSession.SetStatus("MSG - Converter - Could not read video properties. Conversion Failed.");
                    iAbortRemux = true;
                    iConversionFailedToStart = true;
                    return;
                }
            }
            else if (Mode == 2)
            {
                if (strLine.StartsWith("Extracting MPEG-4 AVC-H264 stream to h264") == true)
                {
                    myUpSession.SetGuiTitle("Extracting AVC stream from " + myUpSession.GetQueueItem().GetTitle());
                }

                if ((strLine.StartsWith("Importing") == true) || (strLine.StartsWith("Exporting") == true))
                {
                    // Reads the digits right after the first "(" as a percentage, e.g. "(45/100)"
                    // gives 45. A line with no "(" number hits the catch and only logs a status.
                    Regex rxProgression = new Regex(@"\((\d+)", RegexOptions.Compiled);
                    Match maProgress = rxProgression.Match(strLine);

                    int intProgress = 0;

                    try
                    {
                        intProgress = Int32.Parse(maProgress.Groups[1].Value);
                        myUpSession.SetGuiProgress(intProgress);
                    }
                    catch (Exception)
                    {
                        myUpSession.SetStatus("MSG - Converter - Progress could not be read from MP4Box");
                        intProgress = 0;
                    }
                }
            }
            else if (Mode == 3)
            {
                if ((strLine.StartsWith("Importing") == true) || (strLine.StartsWith("Exporting") == true))
                {
                    Regex rxProgression = new Regex(@"\((\d+)", RegexOptions.Compiled);
                    Match maProgress = rxProgression.Match(strLine);

                    int intProgress = 0;

                    try
                    {
                        intProgress = Int32.Parse(maProgress.Groups[1].Value);
                        myUpSession.SetGuiProgress(intProgress);
                    }
                    catch (Exception)
                    {
                        myUpSession.SetStatus("MSG - Converter - Progress could not be read from MP4Box");
                        intProgress = 0;
                    }
                }
            }
            else if (Mode == 4)
            {
                // These three headers are only used to relabel the GUI title as the mux moves from
                // reading video, to reading audio, to writing.
                if (strLine.StartsWith("AVC-H264 import") == true)
                {
                    myUpSession.SetGuiTitle("Muxing - Reading Video Streams of " + myUpSession.GetQueueItem().GetTitle());
                }

                if (strLine.StartsWith("Import results") == true)
                {
                    myUpSession.SetGuiTitle("Muxing - Reading Audio Streams of " + myUpSession.GetQueueItem().GetTitle());
                }

                if (strLine.StartsWith("Saving") == true)
                {
                    myUpSession.SetGuiTitle("Muxing - Writing A/V Streams of " + myUpSession.GetQueueItem().GetTitle());
                }

                // Unlike modes 2 and 3, the mux reports progress on "Writing" lines rather than
                // "Exporting" lines.
                if ((strLine.StartsWith("Importing") == true) || (strLine.StartsWith("Writing") == true))
                {
                    Regex rxProgression = new Regex(@"\((\d+)", RegexOptions.Compiled);
                    Match maProgress = rxProgression.Match(strLine);

                    int intProgress = 0;

                    try
                    {
                        intProgress = Int32.Parse(maProgress.Groups[1].Value);
                        myUpSession.SetGuiProgress(intProgress);
                    }
                    catch (Exception)
                    {
                        myUpSession.SetStatus("MSG - Converter - Progress could not be read from MP4Box");
                        intProgress = 0;
                    }
                }

            }
        }

    }

}
