/*
 * Converts one queued video for an iPod by running external tools in numbered states: 1 probes the
 * source with MediaInfo, 2 and 3 are the two FFmpeg passes, 4 muxes with NicMP4Box and 5 adds the
 * result to iTunes. For each state, getExecutable and getExecutableArguements supply the tool path
 * and command line. ParseConsoleLine sends every output line to a parser that fills the shared
 * fields (duration, width, height, aspect ratio, frame rate, error flags) and updates the GUI.
 * ChangeState then picks the next state, or 0 to stop. FFmpeg's arguments depend on the fields set
 * while parsing MediaInfo, so state 1 is gated on _MediaInfoDone. H.264 Level 3 encodes to an
 * intermediate "-1" file that state 4 muxes into the final path, and cancel or finish removes the
 * temporary files.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.iPod
{
    /// <summary>
    /// Keeps all per-job state in instance fields, so one instance serves exactly one queue item
    /// from state 1 through to finish or cancel.
    /// </summary>
    class IPodConversionFlow : EncoderBase
    {
        /// <summary>
        /// The codec, level and audio strings are compared by exact, case-sensitive equality
        /// against the values the profile returns, so a profile must spell them exactly this way.
        /// </summary>
        private const string DeviceName = "iPod";
        private const string CodecMpeg4 = "MPEG-4";
        private const string CodecH264 = "H.264";
        private const string ProfileSimple = "Simple Profile";
        private const string ProfileBaseline = "Baseline Profile";
        private const string LevelUnrestricted = "Unrestricted";
        private const string Level13 = "Level 1.3";
        private const string Level3 = "Level 3";
        private const string AudioCodecAacLc = "AAC-LC";

        /// <summary>
        /// Taken when the flow is constructed, so the elapsed time written after every console line
        /// and the time-left estimate in ParseFFmpeg both count from before MediaInfo ran.
        /// </summary>
        private DateTime _StartTime;
        /// <summary>
        /// Full path of the final video, ending in the codec's extension; the AviSynth script path
        /// is built by replacing its last four characters with ".avs", and H.264 Level 3 encodes to
        /// this path plus "-1".
        /// </summary>
        private string _OutputFile;
        /// <summary>
        /// Length in seconds: -1 means not yet read and 0 means unknown, which makes ParseFFmpeg
        /// read the length from FFmpeg's own "Duration" header instead.
        /// </summary>
        private double _Duration;
        /// <summary>
        /// Width and height start at -1 (not read). After MediaInfo they hold either a target size
        /// that replaces &lt;%resolution%&gt;, or 0, which means the profile's own width and height
        /// are used.
        /// </summary>
        private int _Width;
        private int _Height;
        /// <summary>
        /// Parsed from MediaInfo and compared exactly with 1.333 and 1.778 in ResizeResolution to
        /// choose fixed 4:3 or 16:9 sizes.
        /// </summary>
        private double _AspectRatio;
        /// <summary>
        /// Detected source rate; 23.976 and 29.97 are mapped to exact NTSC fractions for FFmpeg and
        /// AviSynth when auto framerate is on.
        /// </summary>
        private double _FrameRate;
        /// <summary>
        /// Set only after the "MediaInfo Command line" line has been handled, which is when every
        /// detected value has been normalized.
        /// </summary>
        private bool _MediaInfoDone;
        /// <summary>
        /// Set when ChangeState sees state 1 end before MediaInfo's output was fully parsed;
        /// ParseMediaInfo checks it and runs state 1 again.
        /// </summary>
        private bool _OutOfOrderExecutionDetected;
        /// <summary>
        /// Failure code from FFmpeg output: 1 for "Could not open", 2 for a codec that failed to
        /// open; any nonzero value makes ChangeState stop after a pass and selects the dialog in
        /// showProperError.
        /// </summary>
        private int _Error;
        /// <summary>
        /// Set when the iTunes tool prints a line starting with "Failed"; reported only in
        /// CleanUpAfterFinish.
        /// </summary>
        private bool _AddToiTunesError;
        private EncodingJob _session;

        /// <summary>
        /// Works out the output path once, from the profile's codec and the queue item's title,
        /// then sets every detected value to its "not yet read" state.
        /// </summary>
        public IPodConversionFlow(EncodingJob session)
        {
            string extension = "";
            // MPEG-4 and H.264 both give ".mp4"; any other codec leaves the extension empty, and
            // the file name is then just the title.
            if (session.GetProfile().GetVideoCodec() == "MPEG-4") extension = ".mp4";
            if (session.GetProfile().GetVideoCodec() == CodecH264) extension = ".mp4";

            _session = session;
            // The title is cut to 59 characters before _OutputFile is built, so the file name, the
            // FFmpeg -title tag and the MP4Box Name tag all use the shortened title.
            _StartTime = DateTime.Now;

            //if the title is over 59 characters we need to truncate it to 59 characters because it can cause the mp4 to
            //be corrupt for some players.
            if(_session.GetQueueItem().GetTitle().Length > 59) _session.GetQueueItem().SetTitle(_session.GetQueueItem().GetTitle().Substring(0, 59));
            //change the output file to the new title.

            _OutputFile = _session.ResolveEnginePath(DeviceName,_session.GetProfile().GetVideoCodec()) + @"\" + _session.GetQueueItem().GetTitle()+ extension;

            //defaults
            _Duration = -1;
            // -1 marks values MediaInfo has not reported yet; ParseMediaInfo turns any that are
            // still -1 into 0 once MediaInfo's last line arrives.
            _Width = -1;
            _Height = -1;
            _AspectRatio = -1;
            _FrameRate = -1;
            _MediaInfoDone = false;
            _OutOfOrderExecutionDetected = false;
            _Error = 0;
            _AddToiTunesError = false;

        }

        /// <summary>
        /// The tool for a state comes from GetToolPath; state 0 or an unknown state gives an empty
        /// path.
        /// </summary>
        public override string getExecutable(int state)
        {
            return GetToolPath(state);
        }

        /// <summary>
        /// Every state from 1 to 5 is handed to GetStateArguments in the same way; any other state
        /// gives an empty argument string.
        /// </summary>
        public override string getExecutableArguements(int state)
        {
            //arguements for status 1 (MediaInfo)
            string executableArguements = "";
            switch (state)
            {
                case (1):
                    executableArguements = GetStateArguments(state);
                    break;

                //arguements for status 2 (ffpmeg - First Pass)
                case (2):
                    executableArguements = GetStateArguments(state);
                    break;

                //arguements for status 3 (ffpmeg - Second Pass)
                case (3):
                    executableArguements = GetStateArguments(state);
                    break;

                //arguements for status 4 (MP4Box Muxing)
                case (4):
                    executableArguements = GetStateArguments(state);
                    break;

                //arguements for status 5 (Adding to iTunes)
                case (5):
                    executableArguements = GetStateArguments(state);
                    break;;
            }

            return executableArguements;
        }

        /// <summary>
        /// Returns the state to run after the given one has exited, with 0 to stop and -1 to hold.
        /// H.264 Level 3 runs 1→2→3→4→5; other codecs run 1→2→3→5. Step 5 only happens when
        /// _session.CanStartEncoding() returns true, and otherwise the chain ends with 0.
        /// </summary>
        public override int ChangeState(int state)
        {
            //changes state once MediaInfo has finished analyzing
            if (state == 1)
            {
                // The batch process can exit before its last output line has been parsed.
                // Returning -1 holds the chain, and the flag set here tells ParseMediaInfo to
                // request state 1 again once it has finished.
                if (_MediaInfoDone == false)
                {
                    _OutOfOrderExecutionDetected = true;
                    return -1;
                }
                else
                {
                    return 2;
                }

            }

            //changes state once FFmpeg First Pass has finished
            if (state == 2)
            {
                // A failure seen during pass 1 stops the chain before pass 2 starts.
                if (_Error > 0)
                    return 0;

                // The GUI is switched to pass 2 here because the state about to run is 3.
                _session.SetGuiTitle("Converting (Pass 2) " + _session.GetQueueItem().GetTitle());
                _session.SetGuiLabel("2");

                return 3;
            }

            //changes state once State Pass has finished
            if (state == 3)
            {
                if (_Error > 0)
                    return 0;

                // Only H.264 Level 3 sent FFmpeg's output to the "-1" intermediate file, so only
                // that combination needs the muxing state.
                if (_session.GetProfile().GetVideoCodec() == CodecH264 && _session.GetProfile().GetVideoLevel() == Level3)
                {
                    return 4;
                }

                // Whether the iTunes step runs depends only on _session.CanStartEncoding(); when
                // it returns false the job ends with the encoded file in place.
                if (_session.CanStartEncoding())
                {
                    return 5;
                }
                return 0;
            }

            //changes state once Muxing has finished
            if (state == 4)
            {
                // Muxing has written the final file, so the flow continues to iTunes under the
                // same check used after pass 2.
                if (_session.CanStartEncoding())
                    return 5;

                return 0;
            }

            //changes state once Adding to iTunes has finished
            if (state == 5)
            {

                // The iTunes step is always the last one.
                return 0;
            }
            // States outside 1–5 are returned unchanged.
            return state;
        }

        /// <summary>
        /// Every tool path is the string from _session.GetGuiTitle() followed by a fixed relative
        /// path under "Tools"; both FFmpeg passes use the same executable.
        /// </summary>
        private string GetToolPath(int state)
        {
            string toolpath = "";

            switch (state)
            {
                case 1:
                    // State 1 runs a batch file, and the MediaInfo executable path itself is
                    // passed to it as the first argument by MediaInfoExecutableArguements.
                    toolpath = _session.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    toolpath = _session.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                case 3:
                    toolpath = _session.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                case 4:
                    toolpath = _session.GetGuiTitle() + @"\Tools\NicMP4Box\NicMP4Box.exe";
                    break;
                case 5:
                    toolpath = _session.GetGuiTitle() + @"\Tools\AddToItunes\AddToItunes.exe";
                    break;
            }

            return toolpath;
        }

        /// <summary>
        /// Maps each state to its argument builder; the FFmpeg pass number is the state minus one,
        /// so state 2 is pass 1 and state 3 is pass 2.
        /// </summary>
        private string GetStateArguments(int state)
        {
            string executableArguements = "";

                //arguements for status 1 (MediaInfo)
                switch (state)
                {
                    case (1):
                        executableArguements = MediaInfoExecutableArguements();
                        break;

                    //arguements for status 2 (ffpmeg - First Pass)
                    case (2):
                        executableArguements = FFmpegExecutableArguements(1);
                        break;

                    //arguements for status 3 (ffpmeg - Second Pass)
                    case (3):
                        executableArguements = FFmpegExecutableArguements(2);
                        break;

                    //arguements for status 4 (MP4Box Muxing)
                    case (4):
                        executableArguements = MP4BoxExecutableArguements();
                        break;

                    //arguements for status 5 (Adding to iTunes)
                    case (5):
                        executableArguements = AddToiTunesExecutablArguements();
                        break;
            
            }
            return executableArguements;
        }

        /// <summary>
        /// Routes one line of tool output to the parser for the running step, then writes the wall
        /// time since the flow was created as hh:mm:ss; for example, 3725 seconds shows as
        /// "01:02:05".
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            //if the process is mediainfo we need to change the state since we check based on the executable path
            //in general for process
            if (filename.EndsWith("mediainfobatch.bat"))
            {
                state = 1;
            }

            //if the process is NicMP4Box we need to change the state since we check based on the executable path
            //in general for process
            if (filename.EndsWith("NicMP4Box.exe"))
            {
                state = 4;
            }

            //if the process is AddToItunes we need to change the state since we check based on the executable path
            //in general for process
            if (filename.EndsWith("AddToItunes.exe"))
            {
                state = 5;
            }


            // FFmpeg lines keep the state the caller passed in, because both passes use ffmpeg.exe
            // and only that number tells pass 1 from pass 2.
            switch (state)
            {
                //parse data and put it into variables on MediaInfo
                case (1):
                    ParseMediaInfo(line);
                    break;

                //parse data and put it into variables on FFmpeg First Pass
                case (2):
                    ParseFFmpeg(line, 1);
                    break;

                //parse data and put it into variables on FFmpeg Second Pass
                case (3):
                    ParseFFmpeg(line, 2);
                    break;

                //parse data and put it into variables on MP4Box
                case (4):
                    ParseMP4Box(line);
                    break;

                //parse data and put it into variables on AddToiTunes
                case (5):
                    ParseAddToiTunes(line);
                    break;
            }

            // Elapsed time is measured from _StartTime, not from the start of the current tool.
            DateTime EndTime = DateTime.Now;
            TimeSpan duration = EndTime.Subtract(_StartTime);

            _session.WriteGuiOutput(duration.Hours.ToString("00") + ":" + duration.Minutes.ToString("00") + ":" + duration.Seconds.ToString("00"));

        }

        /// <summary>
        /// On cancel, only the video FFmpeg was writing is removed; the .avs script is left for
        /// CleanUpAfterFinish.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFiles();
        }

        /// <summary>
        /// Removes temporary files and shows any failure dialogs; the final video is kept.
        /// </summary>
        public override void FinishedEncoding()
        {
            CleanUpAfterFinish();
        }

        /// <summary>
        /// Deletes the file FFmpeg writes: the "-1" intermediate for H.264 Level 3, otherwise the
        /// final path. For H.264 Level 3, a final file already written by the muxer is left in
        /// place. A failed delete is reported through two warnings and never thrown.
        /// </summary>
        public void DeleteOutputFiles()
        {
            //delete failed videos on cancel
            string FailedVideo = _OutputFile;
            if (_session.GetProfile().GetVideoCodec() == CodecH264 && _session.GetProfile().GetVideoLevel() == Level3) FailedVideo = _OutputFile + "-1";

            try
            {
                _session.ShowInfo("DELETE: " + FailedVideo);
                FileDeleter.DeleteFile(FailedVideo); //h264 video codec fix
            }
            catch (Exception ex)
            {
                _session.ShowWarning("ERROR 0002 - Could not delete the following file: " + FailedVideo);
                _session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Runs three independent steps in order: delete the AviSynth script, delete the H.264
        /// Level 3 intermediate, then show the error dialogs. A failed delete in either step is
        /// reported and does not stop the later steps.
        /// </summary>
        public void CleanUpAfterFinish()
        {
            //only delete avs when is file was created
            if (_session.GetProfile().IsVideoAviSynthEnabled())
            {
                string FailedVideo = _OutputFile;
                // Rebuilds the script path exactly as PrepareAvs does, by swapping the last four
                // characters of the output path for ".avs".
                FailedVideo = FailedVideo.Substring(0, FailedVideo.Length - 4) + ".avs";

                try
                {
                    _session.ShowInfo("DELETE: " + FailedVideo);
                    FileDeleter.DeleteFile(FailedVideo);
                }
                catch (Exception ex)
                {
                    _session.ShowWarning("ERROR 0002 - Could not delete the following file: " + FailedVideo);
                    _session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
                }
            }

            //h264 video codec adds -1 to filename if pass needs to be 3, so we need to clean the file
            if (_session.GetProfile().GetVideoCodec() == CodecH264 && _session.GetProfile().GetVideoLevel() == Level3)
            {
                try
                {
                    _session.ShowInfo("DELETE: " + _OutputFile + "-1");
                    FileDeleter.DeleteFile(_OutputFile + "-1"); //h264 video codec fix
                }
                catch (Exception ex)
                {
                    _session.ShowWarning("ERROR 0002 - Could not delete the following file: " + _OutputFile + "-1");
                    _session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex.ToString());
                }
            }

            //if error happened, show it!
            if (_Error > 0 || _AddToiTunesError)
                showProperError();
        }

        /// <summary>
        /// Picks the dialog from _Error (1 for a directory problem, 2 for a bad encoding setting).
        /// The iTunes dialog is checked separately, so a run can show both an FFmpeg and an iTunes
        /// message.
        /// </summary>
        private void showProperError()
        {
            //the error is which error triggered the code
            if (_Error == 1)
            {
                string error = "Your converted video could not be created in the specified directory.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                _session.ShowDetails("Failed to Convert Video", error, "OK", "Exclamation");
            }

            if (_Error == 2)
            {
                string error = "Your video could not be converted due to a bad bitrate, framerate or resolution setting.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                _session.ShowDetails("Failed to Convert Video", error, "OK", "Exclamation");
            }

            if (_AddToiTunesError)
            {
                string error = "Your converted video could not be added to your iTunes Library.\n";
                error += "Please see the Troubleshooting section in the Help menu for more details.\n";
                _session.ShowDetails("Failed to Add Video to iTunes", error, "OK", "Exclamation");
            }
        }

        /// <summary>
        /// Escapes a value that will be placed inside double quotes on a Windows command line. Each
        /// quote's preceding backslashes are doubled and the quote itself is escaped, so a\"b
        /// becomes a\\\"b. Trailing backslashes are doubled so they don't escape the closing quote,
        /// so dir\ becomes dir\\. Null or empty input is returned as is.
        /// </summary>
        private static string EscapeArgumentValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        #region Commandline Arguement Methods
        /// <summary>
        /// Builds three quoted arguments for the batch file: the MediaInfo executable, its
        /// parameters file and the source video. The source path is inserted without escaping.
        /// </summary>
        private string MediaInfoExecutableArguements()
        {
            string executableArguements = "";
            executableArguements = "\"" + _session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";

            executableArguements += "\"" + _session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" ";
            executableArguements += "\"<%inputfile%>\"";
            executableArguements = executableArguements.Replace("<%inputfile%>", _session.GetQueueItem().GetFile());

            return executableArguements;
        }

        /// <summary>
        /// Builds the FFmpeg command for one pass in two stages: first a template with
        /// &lt;%name%&gt; placeholders for the enabled options, then a replacement for every
        /// placeholder. Placeholders not present in the template are left untouched by Replace, so
        /// the substitution list can stay complete and unconditional.
        /// </summary>
        private string FFmpegExecutableArguements(int pass)
        {
            string executableArguements = "";

            //base
            executableArguements = "-y -i \"<%inputfile%>\" ";
            // Pass 1 drops audio with -an, and the audio options are added only in pass 2.
            if (pass == 1) executableArguements += "-an -pass 1 ";
            if (pass == 2) executableArguements += "-pass 2 ";
            //video
            if (_session.GetProfile().GetVideoCodec() == "MPEG-4")
                executableArguements += "-f mp4 ";
            else if (_session.GetProfile().GetVideoCodec() == CodecH264)
                executableArguements += "-f mp4 ";

            // Both supported codecs get a title tag and a timestamp taken from the local clock
            // when the arguments are built.
            if (_session.GetProfile().GetVideoCodec() == "MPEG-4" || _session.GetProfile().GetVideoCodec() == CodecH264)
            {
                executableArguements += "-title \"<%title%>\" ";
                executableArguements += "-timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // For MPEG-4, AviSynth input (a .avs source or a profile with AviSynth enabled) is
            // encoded with FFmpeg's mpeg4 encoder, and other input with xvid.
            if (_session.GetQueueItem().GetFile().EndsWith(".avs") || _session.GetProfile().IsVideoAviSynthEnabled())
            {
                if (_session.GetProfile().GetVideoCodec() == "MPEG-4")
                    executableArguements += "-vcodec mpeg4 ";
            }
            else
            {
                if (_session.GetProfile().GetVideoCodec() == "MPEG-4")
                    executableArguements += "-vcodec xvid ";
            }

            if (_session.GetProfile().GetVideoCodec() == CodecH264)
                executableArguements += "-vcodec h264 ";

            // The profile's level names map to FFmpeg's numeric levels: "Level 1.3" gives 13 and
            // "Level 3" gives 30.
            if (_session.GetProfile().GetVideoLevel() == Level13)
                executableArguements += "-level 13 ";
            else if (_session.GetProfile().GetVideoLevel() == Level3)
                executableArguements += "-level 30 ";

                if (_session.GetProfile().HasVideoCrop())
                    executableArguements += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
                if (_session.GetProfile().HasVideoPad())
                    executableArguements += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
                // A size is forced when the profile has fixed dimensions or when MediaInfo and
                // ResizeResolution left a nonzero width and height; the value itself is chosen
                // further down.
                if (_session.GetProfile().HasVideoDimensions() || (_Width != 0 && _Height != 0))
                    executableArguements += "-s <%resolution%> ";
                //20081209: [Bug #331] Wrong framerate in AutoConverting
                if (_session.GetProfile().IsVideoAutoFramerateEnabled() && _FrameRate != 0)
                {
                    // With auto framerate on and a rate detected, only 23.976 and 29.97 produce
                    // -r, as the exact fractions 24000/1001 and 30000/1001. Any other detected
                    // rate adds no -r at all, and the profile rate is not used in this branch.
                    _session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                    if (_FrameRate == 23.976)
                        executableArguements += "-r 24000/1001 ";
                    if (_FrameRate == 29.97)
                        executableArguements += "-r 30000/1001 ";

                }
                else
                {
                    // The profile's own rate is used only when auto framerate is off or no rate
                    // was detected, and a rate of 0 means keep the source rate.
                    if (_session.GetProfile().GetVideoFramerate() != 0)
                        executableArguements += "-r <%framerate%> ";
                }

                // H.264 also gets a bitrate tolerance equal to the target bitrate, both in kbit/s.
                if (_session.GetProfile().GetVideoCodec() == CodecH264)
                {
                    executableArguements += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
                } else if (_session.GetProfile().GetVideoCodec() == "MPEG-4")
                    executableArguements += "-b <%vbitrate%>k ";

                // Each optional setting is emitted only when it differs from its neutral value:
                // "Original" aspect, or 0 for position, duration, buffer and rate limits, and
                // keyframe interval.
                if (_session.GetProfile().GetVideoAspectRatio() != "Original")
                    executableArguements += "-aspect <%aspect%> ";
                if (_session.GetProfile().GetPosition() != 0)
                    executableArguements += "-ss <%position%> ";
                if (_session.GetProfile().GetDuration() != 0)
                    executableArguements += "-t <%duration%> ";

                if (_session.GetProfile().GetVideoBufferSize() != 0)
                    executableArguements += "-bufsize <%bufsize%>k ";
                if (_session.GetProfile().GetVideoMinimumBitrate() != 0)
                    executableArguements += "-minrate <%minrate%>k ";
                if (_session.GetProfile().GetVideoMaximumBitrate() != 0)
                    executableArguements += "-maxrate <%maxrate%>k ";
                if (_session.GetProfile().GetVideoKeyframeInterval() != 0)
                    executableArguements += "-g <%keyint%> ";

                // For H.264, the profile's CABAC setting picks -coder 1 (CABAC) or -coder 0
                // (CAVLC).
                if (_session.GetProfile().GetVideoCodec() == CodecH264 && _session.GetProfile().IsVideoCabac())
                    executableArguements += "-coder 1 ";
                else if (_session.GetProfile().GetVideoCodec() == CodecH264 && !_session.GetProfile().IsVideoCabac())
                    executableArguements += "-coder 0 ";

                // The extra video options stay a placeholder here because pass 1 may replace them
                // with a lighter set below.
                if (_session.GetProfile().GetVideoCli() != "")
                    executableArguements += "<%videocli%> ";

                // One thread is the value that is left off the command line.
                if (_session.GetProfile().GetVideoThreads() != 1)
                    executableArguements += "-threads <%threads%> ";

            // Audio options exist only in pass 2, which matches the -an added for pass 1.
            if (pass == 2)
            {
                //audio
                if (_session.GetProfile().GetAudioCodec() == AudioCodecAacLc)
                    executableArguements += "-acodec aac ";

                if (_session.GetProfile().GetAudioChannels() != 0)
                    executableArguements += "-ac <%stereo%> ";
                if (_session.GetProfile().GetAudioSampleRate() != 0)
                    executableArguements += "-ar <%samplerate%> ";

                // The audio bitrate is always given, even when no other audio option is set.
                executableArguements += "-ab <%abitrate%>k ";

                if (_session.GetProfile().GetAudioVolume() != 100)
                    executableArguements += "-vol <%volume%> ";

                if (_session.GetProfile().GetAudioCli() != "")
                    executableArguements += "<%audiocli%> ";
            }

            executableArguements += "\"<%outputfile%>\"";

            // With AviSynth enabled, FFmpeg reads the script that PrepareAvs wrote next to the
            // output, not the original source.
            if (_session.GetProfile().IsVideoAviSynthEnabled())
            {
                string avsFile = _OutputFile;
                avsFile = avsFile.Substring(0, avsFile.Length - 4) + ".avs";
                executableArguements = executableArguements.Replace("<%inputfile%>", avsFile);
            }
            else
            {
                executableArguements = executableArguements.Replace("<%inputfile%>", _session.GetQueueItem().GetFile());
            }

            // The title goes inside the quotes of -title, so it is escaped for the command line.
            executableArguements = executableArguements.Replace("<%title%>", EscapeArgumentValue(_session.GetQueueItem().GetTitle()));
            executableArguements = executableArguements.Replace("<%vbitrate%>", _session.GetProfile().GetVideoBitrate().ToString());

            //20081209: [Bug #331] Wrong framerate in AutoConverting
            if (_Width != 0 && _Height != 0)
            {
                // Detected or resized values take priority over the profile; for example, a
                // 1280x720 16:9 source with a 640x480 maximum gives "640x360".
                executableArguements = executableArguements.Replace("<%resolution%>", _Width + "x" + _Height);
            }
            else
            {
                executableArguements = executableArguements.Replace("<%resolution%>", _session.GetProfile().GetVideoWidth().ToString() + "x" + _session.GetProfile().GetVideoHeight().ToString());
            }
            
            executableArguements = executableArguements.Replace("<%aspect%>", _session.GetProfile().GetVideoAspectRatio());
            // The frame rate is formatted with en-US rules so it always uses a decimal point;
            // 29.97 is not written as "29,97" on comma-decimal systems.
            CultureInfo usCulture = new CultureInfo("en-US");
            NumberFormatInfo nfi = usCulture.NumberFormat;
            string framerate = _session.GetProfile().GetVideoFramerate().ToString(nfi);
            executableArguements = executableArguements.Replace("<%framerate%>", framerate);

            // Crop and pad values are replaced even when their options were left out, which has no
            // effect because their placeholders are then absent.
            executableArguements = executableArguements.Replace("<%croptop%>", _session.GetProfile().GetVideoCropTop().ToString());
            executableArguements = executableArguements.Replace("<%cropbottom%>", _session.GetProfile().GetVideoCropBottom().ToString());
            executableArguements = executableArguements.Replace("<%cropleft%>", _session.GetProfile().GetVideoCropLeft().ToString());
            executableArguements = executableArguements.Replace("<%cropright%>", _session.GetProfile().GetVideoCropRight().ToString());

            executableArguements = executableArguements.Replace("<%padtop%>", _session.GetProfile().GetVideoPadTop().ToString());
            executableArguements = executableArguements.Replace("<%padbottom%>", _session.GetProfile().GetVideoPadBottom().ToString());
            executableArguements = executableArguements.Replace("<%padleft%>", _session.GetProfile().GetVideoPadLeft().ToString());
            executableArguements = executableArguements.Replace("<%padright%>", _session.GetProfile().GetVideoPadRight().ToString());

            executableArguements = executableArguements.Replace("<%bufsize%>", _session.GetProfile().GetVideoBufferSize().ToString());
            executableArguements = executableArguements.Replace("<%minrate%>", _session.GetProfile().GetVideoMinimumBitrate().ToString());
            executableArguements = executableArguements.Replace("<%maxrate%>", _session.GetProfile().GetVideoMaximumBitrate().ToString());
            executableArguements = executableArguements.Replace("<%keyint%>", _session.GetProfile().GetVideoKeyframeInterval().ToString());

            // In H.264 pass 1, slower analysis options are swapped for fast ones, but only when
            // the profile's option string contains the exact substring for its level. Any other
            // text is passed through unchanged.
            if (pass == 1 && _session.GetProfile().GetVideoCodec() == CodecH264)
            {
                string firstPassVideoCLI = _session.GetProfile().GetVideoCli();

                if (_session.GetProfile().GetVideoLevel() == "Level 1.3")
                {
                    firstPassVideoCLI = firstPassVideoCLI.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (_session.GetProfile().GetVideoLevel() == "Level 3")
                {
                    firstPassVideoCLI = firstPassVideoCLI.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }

                executableArguements = executableArguements.Replace("<%videocli%>", firstPassVideoCLI);
            }
            else {
                executableArguements = executableArguements.Replace("<%videocli%>", _session.GetProfile().GetVideoCli());
            }

            executableArguements = executableArguements.Replace("<%threads%>", _session.GetProfile().GetVideoThreads().ToString());

            executableArguements = executableArguements.Replace("<%position%>", _session.GetProfile().GetPosition().ToString());
            executableArguements = executableArguements.Replace("<%duration%>", _session.GetProfile().GetDuration().ToString());

            int FFmpegAudioBitrate = _session.GetProfile().GetAudioBitrate();
            executableArguements = executableArguements.Replace("<%abitrate%>", FFmpegAudioBitrate.ToString());
            executableArguements = executableArguements.Replace("<%stereo%>", _session.GetProfile().GetAudioChannels().ToString());
            executableArguements = executableArguements.Replace("<%samplerate%>", _session.GetProfile().GetAudioSampleRate().ToString());

            // The volume percentage is converted to FFmpeg's -vol scale, where 256 is unchanged:
            // 150 gives 384, 50 gives 128, and 33 gives 84.48, which the cast truncates to 84.
            double volumeAdjust = (_session.GetProfile().GetAudioVolume() / 100.00) * 256;
            int FFmpegVolumeAdjust = (int)volumeAdjust;
            executableArguements = executableArguements.Replace("<%volume%>", FFmpegVolumeAdjust.ToString());
            executableArguements = executableArguements.Replace("<%audiocli%>", _session.GetProfile().GetAudioCli());

            //h264 video codec
            if (_session.GetProfile().GetVideoCodec() == CodecH264 && _session.GetProfile().GetVideoLevel() == Level3)
            {
                // H.264 Level 3 encodes to the "-1" intermediate, which state 4 then muxes into
                // _OutputFile.
                executableArguements = executableArguements.Replace("<%outputfile%>", _OutputFile + "-1");
            } else {
                executableArguements = executableArguements.Replace("<%outputfile%>", _OutputFile);
            }

            return executableArguements;
        }

        /// <summary>
        /// Muxes the "-1" intermediate into the final file and writes the title as the Name tag;
        /// only ChangeState's H.264 Level 3 path reaches this state.
        /// </summary>
        private string MP4BoxExecutableArguements()
        {
            string executableArguements = "";
            executableArguements = "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" \"<%outputfile%>\"";
            executableArguements = executableArguements.Replace("<%title%>", EscapeArgumentValue(_session.GetQueueItem().GetTitle()));
            executableArguements = executableArguements.Replace("<%inputfile%>", _OutputFile+"-1");
            executableArguements = executableArguements.Replace("<%outputfile%>", _OutputFile);

            return executableArguements;
        }

        /// <summary>
        /// Passes the final video path to the iTunes tool in quotes, without escaping.
        /// </summary>
        private string AddToiTunesExecutablArguements()
        {
            string executableArguements = "";
            executableArguements = "-add \"<%inputfile%>\"";
            executableArguements = executableArguements.Replace("<%inputfile%>", _OutputFile);
            return executableArguements;
        }
        #endregion

        #region Parse Output Methods
        /// <summary>
        /// Reads MediaInfo's key=value lines one at a time. The "MediaInfo Command line" line must
        /// come after the values, because it logs them, turns any unread ones into 0, writes the
        /// AviSynth script, resizes, and finally opens the gate for ChangeState.
        /// </summary>
        private void ParseMediaInfo(string e)
        {
            Match match;

            if (e.StartsWith("PlayTime"))
            {
                _session.SetGuiTitle("Accessing Video Properties");
                // The hours, minutes and seconds groups are used and the fraction is ignored, so
                // "PlayTime=01:02:03.456" gives 3723 seconds. A line that doesn't match yields
                // empty groups, the parse throws, and the length becomes 0.
                match = Regex.Match(e, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    _Duration = (Double.Parse(match.Groups[1].Value) * 60 * 60) + (Double.Parse(match.Groups[2].Value) * 60) + (Double.Parse(match.Groups[3].Value));
                    
                }
                catch (Exception) { _session.SetStatus("MSG - MediaInfo - PlayTime could not be read"); _Duration = 0; }

                // A fixed duration in the profile replaces the detected length, so progress is
                // measured against the part actually encoded.
                if (_session.GetProfile().GetDuration() != 0)
                {
                    _Duration = _session.GetProfile().GetDuration();
                }
            }

            if (e.StartsWith("Width"))
            {
                // A Width or Height line that doesn't parse sets 0 instead of leaving -1, so such
                // a value doesn't count as "not detected" when the fallback to the maximum
                // resolution is decided.
                match = Regex.Match(e, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    _Width = int.Parse(match.Groups[1].Value);
                }
                catch (Exception) { _session.SetStatus("MSG - MediaInfo - Video Width could not be read"); _Width = 0; }
            }

            if (e.StartsWith("Height"))
            {
                match = Regex.Match(e, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    _Height = int.Parse(match.Groups[1].Value);
                }
                catch (Exception) { _session.SetStatus("MSG - MediaInfo - Video Height could not be read"); _Height = 0; }
            }

            if (e.StartsWith("AspectRatio"))
            {
                match = Regex.Match(e, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // The regex's "." matches any character, and the fraction is rebuilt by
                    // ToFraction. Exact comparisons elsewhere against 1.333, 1.778, 23.976 and
                    // 29.97 rely on MediaInfo printing exactly those digits.
                    _AspectRatio = Double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception) { _session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read"); _AspectRatio = 0; }
            }

            if (e.StartsWith("FrameRate"))
            {
                match = Regex.Match(e, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    // Built from integer and fraction parts; for example, "FrameRate=23.976" gives
                    // 23 + 976/1000 = 23.976.
                    _FrameRate = Double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception) { _session.SetStatus("MSG - MediaInfo - Video Framerate could not be read"); _FrameRate = 0; }
            }

            if (e.StartsWith("MediaInfo Command line"))
            {
                // This line is taken as the end of the probe, so pass 1's GUI state is set here
                // rather than in ChangeState.
                _session.SetGuiTitle("Converting (Pass 1) " + _session.GetQueueItem().GetTitle());
                _session.SetGuiLabel("1");

                _session.SetGuiProgress(0);

                _session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                _session.SetStatus("MSG - Converter - Version: " + _session.GetGuiStatus());
                _session.SetStatus("MSG - Converter - Profile: " + _session.GetProfile().GetName());

                _session.SetStatus("MSG - MediaInfo - Length: " + _Duration + "s");
                _session.SetStatus("MSG - MediaInfo - Width: " + _Width + " pixels");
                _session.SetStatus("MSG - MediaInfo - Height: " + _Height + " pixels");
                _session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + _AspectRatio.ToString());
                _session.SetStatus("MSG - MediaInfo - Framerate: " + _FrameRate + " fps");

                // Records whether a dimension was missing before the -1 markers are cleared,
                // because the fallback below needs that information afterwards.
                bool needCantFindResolutionMessage = false;
                if (_Width == -1 || _Height == -1)
                {
                    needCantFindResolutionMessage = true;
                }

                if (_Duration == -1) _Duration = 0;

                if (_Width == -1)
                {
                    _Width = 0;
                }
                if (_Height == -1) {
                    _Height = 0;
                }

                if (_AspectRatio == -1) _AspectRatio = 0;
                if (_FrameRate == -1) _FrameRate = 0;

                // The script is written after normalization, so PrepareAvs sees 0 rather than -1
                // for an unknown frame rate.
                if (_session.GetProfile().IsVideoAviSynthEnabled())
                    PrepareAvs();

                // With auto resize off, width and height are set to 0, so <%resolution%> uses the
                // profile's dimensions.
                if (_session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    ResizeResolution(_AspectRatio);
                }
                else
                {
                    _Width = 0;
                    _Height = 0;
                }

                if (needCantFindResolutionMessage && _session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    _session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    // The maximum resolution is split on 'x', so "640x480" gives 640 by 480; a
                    // value that doesn't split into two numbers sets both to 0 and logs ERROR
                    // 1004.
                    string[] maxResolution = _session.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        _Width = int.Parse(maxResolution[0]);
                        _Height = int.Parse(maxResolution[1]);
                        _session.SetStatus("MSG - Converter - Width: " + _Width.ToString() + " pixels");
                        _session.SetStatus("MSG - Converter - Height: " + _Height.ToString() + " pixels");
                    }
                    catch (Exception) { _session.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field"); _Width = 0; _Height = 0; }
                }

                //encoding is not ready unless MediaInfo returns
                //in some cases, FFmpeg executes before MediaInfo finishes
                _MediaInfoDone = true;

                //if error happened due to out of order execution, we try again!
                if (_OutOfOrderExecutionDetected)
                {
                    // The flag is cleared before state 1 is requested again, so a single early
                    // exit leads to exactly one rerun.
                    _session.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    _OutOfOrderExecutionDetected = false;
                    _session.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private Double ToFraction(string digits)
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        private void PrepareAvs()
        {
            string newOutputFile = _OutputFile;
            newOutputFile = newOutputFile.Substring(0, newOutputFile.Length - 4) + ".avs";

            // The input path is embedded as-is in an AviSynth string literal. The source frame
            // rate uses invariant formatting, so a decimal point is always written.
            string avsContent = "DirectShowSource(\"" + _session.GetQueueItem().GetFile() + "\"";

            // Auto and manual fps exclude each other: the detected rate is used only in auto mode,
            // and the manual rate only when auto is off and the manual value is nonzero.
            if (_session.GetProfile().IsVideoAviSynthAutoFps() && _FrameRate != 0)
            {
                avsContent = avsContent + ", fps=" + _FrameRate.ToString(CultureInfo.InvariantCulture) + "";
            }

            if (!_session.GetProfile().IsVideoAviSynthAutoFps() && _session.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                avsContent = avsContent + ", fps=" + _session.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            if (_session.GetProfile().IsVideoAviSynthConvertFps())
            {
                avsContent = avsContent + ", convertfps=true";
            }

            avsContent = avsContent + ")";

            string secondLineAvsContent = "";

            //20081209: [Bug #331] Wrong framerate in AutoConverting
            if (_session.GetProfile().IsVideoAutoFramerateEnabled() && _FrameRate != 0)
            {
                // Uses the same two detected rates as the FFmpeg -r branch, so a script and an
                // argument list built from the same fields agree.
                _session.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (_FrameRate == 23.976)
                    secondLineAvsContent = "ChangeFPS(24000/1001)";
                if (_FrameRate == 29.97)
                    secondLineAvsContent = "ChangeFPS(30000/1001)";
            }

            _session.ShowInfo("WRITE: " + newOutputFile);

            _session.SetStatus("Line 1: " + avsContent);

            if (secondLineAvsContent != "")
                _session.SetStatus("Line 2: " + secondLineAvsContent);

            // StreamWriter on a path creates the file or overwrites an existing one.
            TextWriter tw = new StreamWriter(newOutputFile);
            tw.WriteLine(avsContent);

            if (secondLineAvsContent != "") tw.WriteLine(secondLineAvsContent);
            tw.Close();
            
        }

        /// <summary>
        /// Sets _Width and _Height to the target size for the profile's maximum, or to 0 when no
        /// resize is needed. The parameter hides the field of the same name and is given the same
        /// value. Known 4:3 and 16:9 ratios map to fixed sizes. Other ratios are scaled to full
        /// width, then to full height if too tall, keeping each computed side even.
        /// </summary>
        private void ResizeResolution(double _AspectRatio)
        {
            //resolution isn't detected, don't bother
            if (_Width == 0 || _Height == 0)
                return;

            //640x480 Resize
            if (_session.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                //640x480 or smaller video, don't bother
                if (_Width <= 640 && _Height <= 480)
                {
                    // Source already within 640x480: setting 0 makes FFmpeg use the profile's
                    // dimensions.
                    _Width=0;
                    _Height=0;
                    return;
                }

                //20081126: [Bug #290] Video Resizing is bad
                if (_AspectRatio == 1.333)
                {
                    _Width = 640;
                    _Height = 480;
                }
                else if (_AspectRatio == 1.778)
                {
                    _Width = 640;
                    _Height = 360;
                }
                else
                {
                    // Integer scaling to the maximum width, then the maximum height. For example,
                    // 720x576 at ratio 1.25 gives height 576*640/720 = 512, which is over 480, so
                    // width becomes 640*480/512 = 600, for 600x480. For 1920x800, 800*640/1920
                    // truncates to 266, giving 640x266.
                    _Height = (_Height * 640) / _Width;
                    _Width = 640;

                    //height needs to be divisible by 2
                    if (_Height % 2 != 0)
                        _Height = _Height - 1;

                    //resize to 640x480 if needed
                    if (_Height > 480)
                    {
                        _Width = (_Width * 480) / _Height;
                        _Height = 480;

                        //width needs to be divisible by 2
                        if (_Width % 2 != 0)
                            _Width = _Width - 1;
                    }
                }

                //PSP: If width or height are not divisible by 16 then put black bars so that both of them are!
                if ((_Height % 16 != 0) && (_session.GetProfile().IsVideoAutoResizeMod16()) && (_AspectRatio == 1.778))
                {
                    // Only 16:9 output gets the mod-16 size: 360 is not a multiple of 16, so
                    // 640x360 becomes 624x352.
                    _Width = 624;
                    _Height = 352;
                }
            }

            //320x240 Resize
            if (_session.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                //320x240 or smaller video, don't bother
                if (_Width <= 320 && _Height <= 240)
                {
                    // Source already within 320x240, so the profile's dimensions apply.
                    _Width = 0;
                    _Height = 0;
                    return;
                }

                //20081126: [Bug #290] Video Resizing is bad
                if (_AspectRatio == 1.333)
                {
                    _Width = 320;
                    _Height = 240;
                }
                else if (_AspectRatio == 1.778)
                {
                    _Width = 320;
                    _Height = 180;
                }
                else
                {
                    // For example, 1920x800 gives 800*320/1920 = 133, which is odd and drops to
                    // 132, for 320x132.
                    _Height = (_Height * 320) / _Width;
                    _Width = 320;

                    //height needs to be divisible by 2
                    if (_Height % 2 != 0)
                        _Height = _Height - 1;

                    //resize to 320x240 if needed
                    if (_Height > 240)
                    {
                        _Width = (_Width * 240) / _Height;
                        _Height = 240;

                        //width needs to be divisible by 2
                        if (_Width % 2 != 0)
                            _Width = _Width - 1;
                    }
                }

                //PSP: If width or height are not divisible by 16 then put black bars so that both of them are!
                if ((_Height % 16 != 0) && (_session.GetProfile().IsVideoAutoResizeMod16()) && (_AspectRatio == 1.778) && (_session.GetProfile().IsVideoAutoResizeTotalPixels()))
                {
                    // At this size the 16:9 mod-16 swap also requires the total-pixels option: 180
                    // is not a multiple of 16, so 320x180 becomes 368x208.
                    _Width = 368;
                    _Height = 208;
                }
            }

            // These messages are logged for any maximum-resolution value, including one that
            // matches neither branch; in that case the detected size is left as is and later
            // forced with -s.
            _session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            _session.SetStatus("MSG - Converter - New Width:" + _Width + " | New Height: " + _Height);
        }

        /// <summary>
        /// Reads FFmpeg's header and progress lines for one pass. The Duration header is used only
        /// when MediaInfo left the length at 0, with 7200 seconds as the fallback. Progress lines
        /// update the frame count, size, bitrate, encoded time, percentage and time left, and error
        /// lines set _Error.
        /// </summary>
        private void ParseFFmpeg(string e, int pass)
        {
            if (_Duration == 0 && e.StartsWith("  Duration"))
            {
                _session.SetGuiTitle("Converting (Pass " + pass.ToString() + ") " + _session.GetQueueItem().GetTitle());
                _session.SetGuiLabel(pass.ToString());

                // Captures only whole seconds; "Duration: 00:10:00.52" gives 600.
                Match match = Regex.Match(e, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    _Duration = (Double.Parse(match.Groups[1].Value) * 60 * 60) + (Double.Parse(match.Groups[2].Value) * 60) + (Double.Parse(match.Groups[3].Value));
                }
                catch (Exception) { _session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg"); _Duration = 7200; }

                if (_session.GetProfile().GetDuration() != 0)
                {
                    _Duration = _session.GetProfile().GetDuration();
                }

                _session.SetStatus("MSG - FFmpeg - Video Length is " + _Duration + "s");
            }


            if (e.StartsWith("frame"))
            {
                try
                {
                    //capture frame elapsed
                    Match match = Regex.Match(e, @"frame=\s*(\d+)", RegexOptions.Compiled);

                    //capture file size

                    _session.SetGuiMessage(match.Groups[1].Value);

                    match = Regex.Match(e, @"size=\s*(\d+)kB", RegexOptions.Compiled);

                    _session.SetGuiWarning(match.Groups[1].Value + "kB");

                    //capture average bitrare
                    match = Regex.Match(e, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);

                    _session.ShowGuiError(match.Groups[1].Value + "." + match.Groups[2].Value);

                    //capture elapsed time
                    match = Regex.Match(e, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    _session.SetGuiDetail(match.Groups[1].Value + "." + match.Groups[2].Value + "s");

                    // time= is read as whole and tenth seconds, so "time=123.4" gives 123.4.
                    double PercentageTime = Double.Parse(match.Groups[1].Value) + Double.Parse(match.Groups[2].Value) * 0.1;

                    // Encoded time is capped at the length so the percentage never passes 100; for
                    // example, 150 of 600 seconds gives 25.
                    if (PercentageTime > _Duration)
                        PercentageTime = _Duration;

                    int percentage = (int)((PercentageTime / _Duration) * 100); //answer will be between 0-100

                    _session.SetGuiProgress(percentage);

                    string progressText = "Converting: ";
                    // Only the first 30 characters of the title go into the progress notice.
                    if (_session.GetQueueItem().GetTitle().Length > 30)
                        progressText = progressText + _session.GetQueueItem().GetTitle().Substring(0, 30);
                    else
                        progressText = progressText + _session.GetQueueItem().GetTitle();

                    progressText = progressText + " - " + percentage + "%";

                    _session.ShowGuiNotice(progressText);

                    // The time left scales elapsed wall time by the ratio of remaining to encoded
                    // media time: with a 600-second length, 150 encoded and 60 seconds elapsed,
                    // 450/150*60 gives 180 seconds, shown as "00:03:00".
                    TimeSpan EndTime = DateTime.Now.Subtract(_StartTime);
                    double EffectivePercentageTime = _Duration - PercentageTime;
                    int SecondsLeft = (int)((EffectivePercentageTime / PercentageTime) * EndTime.TotalSeconds);

                    TimeSpan timeLeft = new TimeSpan(0, 0, SecondsLeft);
                    _session.AppendGuiOutput(timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00"));
                }
                catch (Exception ex) { _session.SetStatus("ERROR 1000 - " + ex.ToString()); }
            }

            //Error Code #1
            //If on second pass, if output directory doesn't exist, errorcode #1 will raise
            //encoding will quit since the !exists check works, but send it here anyway.
            if (e.StartsWith("Could not open"))
            {
                // ChangeState reads this code after each pass and stops the chain, and
                // showProperError picks the directory message for it.
                _Error = 1;
                _session.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 1)");
            }

            //Error Code #2
            //If we are on second pass, and we get this error, its likely that we have some bad parameter that
            //ffmpeg didn't like during second pass. Call it a failure.
            if (e.StartsWith("Error while opening codec for output stream"))
            {
                // The same stop applies, and showProperError shows the bad-setting message for
                // code 2.
                _Error = 2;
                _session.SetStatus("MSG - FFmpeg - Conversion Failed (Failure Code: 2)");
            }
        }

        /// <summary>
        /// MP4Box lines ending in "(01/100)" mark the start of the import or write phase and set
        /// the GUI title. Every line starting with "I" (including "ISO") is read for the first
        /// number after "(", so "... (45/100)" sets progress to 45.
        /// </summary>
        private void ParseMP4Box(string e)
        {
            int progress = 0;

            if (e.EndsWith("(01/100)"))
            {
                if (e.StartsWith("Importing"))
                {
                    _session.SetGuiTitle("Muxing - Reading A/V Streams of " + _session.GetQueueItem().GetTitle());
                }

                if (e.StartsWith("ISO"))
                {
                    _session.SetGuiTitle("Muxing - Writing A/V Streams of " + _session.GetQueueItem().GetTitle());
                }
            }

            if (e.StartsWith("I"))
            {
                Match match = Regex.Match(e, @"\((\d+)", RegexOptions.Compiled);
                try
                {
                    progress = int.Parse(match.Groups[1].Value);
                    _session.SetGuiProgress(progress);

                }
                catch (Exception) { _session.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box"); progress = 0; }
            }
        }

        /// <summary>
        /// A "Failed" line from the iTunes tool sets a flag that is reported only when
        /// CleanUpAfterFinish runs; it does not change the state sequence.
        /// </summary>
        private void ParseAddToiTunes(string e)
        {
            if (e.StartsWith("iTunes Library Tool"))
            {
                _session.SetGuiTitle("Adding Converted Video to iTunes Library");
            }

            if (e.StartsWith("Failed"))
            {
                _AddToiTunesError = true;
            }
        }
        #endregion

    }
}
