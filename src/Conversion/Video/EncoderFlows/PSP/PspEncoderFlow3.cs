/*
 * Runs a five-state conversion for one EncodingJob by handing the job an executable and an
 * argument string per state, then parsing each tool's console lines. State 1 runs a MediaInfo
 * batch file and fills the duration, width, height, aspect ratio and frame rate fields. That state
 * can also write an AviSynth script and resize the target dimensions. States 2 and 3 run two
 * FFmpeg passes built from the profile and those fields. State 4 grabs a thumbnail, and state 5
 * runs MP4Box only for 480x272 output. NextState must refuse to leave state 1 until the MediaInfo
 * summary line has been parsed, because every later argument string reads the fields that parse
 * sets.
 */
using System;
using System.Linq;

using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;
using Zalnetra.ShellProcess;
using System.Threading;

namespace Zalnetra.Conversion.Video.EncoderFlows.PSP
{
    /// <summary>
    /// Each public override forwards to a private method, so the integer state passed in selects
    /// both the tool that runs and the parser its output goes to.
    /// </summary>
    class PspEncoderFlow3 : EncoderBase
    {
        //State Variables
        //1 = Get Video Properties
        //2 = Convert/Pass 1
        //3 = Convert/Pass 2
        //4 = Create Thumbnail
        //5 = Aspect Ratio

        private const string psp = "PSP";
        /// <summary>
        /// These codec names are compared with the profile's video codec string by exact,
        /// case-sensitive equality, so a profile value that differs in spelling matches neither
        /// constant and gets no extension, format, codec or bitrate option.
        /// </summary>
        private const string libx264 = "MPEG-4";
        private const string mpeg4 = "MPEG-4 AVC";

        /// <summary>
        /// These profile names are not read anywhere in this class.
        /// </summary>
        private const string simple = "Simple Profile";
        private const string baseline = "Baseline Profile";
        private const string main = "Main Profile";

        /// <summary>
        /// Only l13, l21 and l3 are compared against the profile's video level; any other level
        /// string, including unr, adds no -level option.
        /// </summary>
        private const string unr = "Unrestricted";
        private const string l13 = "Level 1.3";
        private const string l21 = "Level 2.1";
        private const string l3 = "Level 3";

        /// <summary>
        /// The profile's audio codec must equal this exactly for pass 2 to get "-acodec aac".
        /// </summary>
        private const string aaclc = "AAC-LC";

        //Private Datetime Variables
        private DateTime startTime;

        //Private String Variables
        private string outputFile;

        //Private Numeric Variables
        private double duration;
        /// <summary>
        /// All five media properties start at -1, meaning not yet reported by MediaInfo; the
        /// "MediaInfo Command line" handler turns any remaining -1 into 0, so later code treats 0
        /// as unknown.
        /// </summary>
        private int width;
        private int height;
        private double aspectRatio;
        private double frameRate;

        /// <summary>
        /// propertiesRead gates the move out of state 1. outOfOrder records that NextState asked to
        /// move on too early, so that the MediaInfo parser can restart things once the properties
        /// exist.
        /// </summary>
        private bool propertiesRead;
        private bool outOfOrder;
        private EncodingJob job;

        /// <summary>
        /// The output path is fixed here and reused by the FFmpeg output, thumbnail, MP4Box,
        /// AviSynth script and delete steps, so everything derived from it assumes the extension
        /// chosen below.
        /// </summary>
        public PspEncoderFlow3(EncodingJob session)
        {
            // Both recognised codecs produce ".mp4"; any other codec leaves the extension empty,
            // and then the later ".avs" and thumbnail names, which cut a fixed number of
            // characters off the end, would eat into the title instead.
            string fileext = "";
            if (session.GetProfile().GetVideoCodec() == libx264)
                fileext = ".mp4";
            if (session.GetProfile().GetVideoCodec() == mpeg4)
                fileext = ".mp4";

            job = session;
            startTime = DateTime.Now;
            // Normal case, for example title "Movie" gives "<engine path>\Movie.mp4".
            outputFile = job.ResolveEnginePath(psp, job.GetProfile().GetVideoCodec()) + "\\" + job.GetQueueItem().GetTitle() + fileext;
            // With an engine error the title is dropped and the name becomes M4V or MAQ, chosen by
            // codec, followed by job.GetEngineLog() and the extension.
            if (job.HasEngineError())
            {
                outputFile = job.ResolveEnginePath(psp, job.GetProfile().GetVideoCodec()) + "\\";
                if (session.GetProfile().GetVideoCodec() == libx264)
                    outputFile += "M4V";
                if (session.GetProfile().GetVideoCodec() == mpeg4)
                    outputFile += "MAQ";

                outputFile += job.GetEngineLog() + fileext;
            }

            duration = -1;
            width = -1;
            height = -1;
            aspectRatio = -1;
            frameRate = -1;

            // Both flags start false, so the first call of NextState(1) refuses to advance unless
            // the MediaInfo summary line has already arrived.
            propertiesRead = false;
            outOfOrder = false;
        }

        //Public Properties That Override From BaseFlow

        public override string getExecutable(int state) 
        {
            // The state argument is passed through unchanged; the meaning of each state number is
            // fixed by GetExecutablePath and BuildArguments.
            return GetExecutablePath(state);
        }
        public override string getExecutableArguements(int state)
        {
            return GetArguments(state);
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
            // Only the video output is removed on cancel; a thumbnail or .avs script written
            // earlier is left in place.
            DeleteOutputFile();
        }
        public override void FinishedEncoding()
        {
            // On a normal finish only the AviSynth script is deleted, and only when the profile
            // enables AviSynth.
            DeleteScriptFile();
        }

        //
        // Methods Covering Interface
        //

        private string GetExecutablePath(int state)
        {
            // Tool paths are built under job.GetGuiTitle(); states 2, 3 and 4 all run ffmpeg.exe,
            // and any unknown state returns an empty path.
            string s = "";
            switch (state)
            {
                case 1:
                    s = job.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;
                case 2:
                    s = job.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    s = job.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 4:
                    s = job.GetGuiTitle() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 5:
                    s = job.GetGuiTitle() + "\\Tools\\MP4Box\\MP4Box.exe";
                    break;
                default:
                    break;

            }
            return s;
        }

        private string GetArguments(int state)
        {
            // Only states 1 to 5 produce arguments; anything else yields an empty string.
            string s = "";
            switch (state)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    s = BuildArguments(state);
                    break;
                default:
                    break;

            }
            return s;
        }

        /// <summary>
        /// The number returned is the next state; -1 is returned when state 1 tries to finish
        /// before its data is ready, and 0 is returned after state 5 or when state 4 skips MP4Box.
        /// </summary>
        private int NextState(int state)
        {
            int s = state;
            switch (s)
            {
                case 1:
                    // If MediaInfo's output has not been parsed yet, the move is refused and
                    // remembered, so ParseMediaInfoLine can start state 1 again with
                    // job.RunProcess(1) once the summary line is seen.
                    if (!propertiesRead)
                    {
                        outOfOrder = true;
                        return -1;
                    }
                    return 2;
                case 2:
                    // The GUI is switched to pass 2 here, before state 3 starts, because
                    // ParseFfmpegLine only sets the pass title when it reads a Duration line with
                    // duration still 0.
                    job.SetGuiTitle("Converting (Pass 2) " + job.GetQueueItem().GetTitle());
                    job.SetGuiLabel("2");
                    return 3;
                case 3:
                    return 4;
                case 4:
                    // MP4Box runs when either the size picked by AutoResize or the profile's fixed
                    // size is exactly 480x272. For example, AutoResize leaving width and height at
                    // 0 with a profile of 480x272 still reaches state 5.
                    if (width == 480 && height == 272)
                    {
                        return 5;
                    }
                    if (job.GetProfile().GetVideoWidth() == 480 && job.GetProfile().GetVideoHeight() == 272)
                    {
                        return 5;
                    }
                    return 0;
                case 5:
                    return 0;
                default:
                    // Unknown states map to themselves.
                    return state;
                
            }
        }

        private string BuildArguments(int state)
        {
            switch (state)
            {
                case 1:
                    return GetMediaInfoArguments();
                case 2:
                    return GetFfmpegArguments(1);
                case 3:
                    return GetFfmpegArguments(2);
                case 4:
                    return GetThumbnailArguments();
                case 5:
                    return GetMp4BoxArguments();
                default:
                    return "";
            }
        }

        private void ParseLine(int state, string filename, string line)
        {            
            // Lines from the MediaInfo batch file always go to the MediaInfo parser whatever state
            // the caller passed, so a late MediaInfo line is not parsed as FFmpeg output.
            if (filename.EndsWith("mediainfobatch.bat"))
                state = 1;

            switch (state)
            {
                case 1:
                    ParseMediaInfoLine(line);
                    break;
                case 2:
                    ParseFfmpegLine(line, 1);
                    break;                
                case 3:
                    ParseFfmpegLine(line, 2);
                    break;
                case 4:
                    ParseThumbnailLine(line);
                    break;
                case 5:
                    ParseMp4BoxLine(line);
                    break;
            }
                        
            // After every line, including unmatched ones, the time since construction is written
            // as hh:mm:ss. TimeSpan.Hours wraps at 24, so a run of 25 hours shows "01".
            DateTime now = DateTime.Now;
            TimeSpan elapsed = now.Subtract(startTime);
            job.WriteGuiOutput(elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00"));                        
        }

        public void DeleteOutputFile()
        {
            string filename = outputFile;

            // A failed delete is reported as two warnings and swallowed, so canceling never throws
            // from here.
            try
            {
                this.job.ShowInfo("DELETE: " + filename);
                Zalnetra.ShellProcess.FileDeleter.DeleteFile(filename);
            }
            catch (Exception ex)
            {
                this.job.ShowWarning("ERROR 0002 - Could not delete the following file: " + filename);
                this.job.ShowWarning("ERROR 0001 - Exception raised: " + System.Environment.NewLine + ex);
            }
        }

        public void DeleteScriptFile()
        {
            // The script name is derived the same way as in WriteAvsScript and GetFfmpegArguments:
            // the last four characters of the output path are replaced, so "Movie.mp4" becomes
            // "Movie.avs". All three places must change together.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                string filename = outputFile;
                filename = filename.Substring(0, filename.Length - 4) + ".avs";
                try
                {
                    this.job.ShowInfo("DELETE: " + filename);
                    Zalnetra.ShellProcess.FileDeleter.DeleteFile(filename);
                }
                catch (Exception ex)
                {
                    this.job.ShowWarning("ERROR 0002 - Could not delete the following file: " + filename);
                    this.job.ShowWarning("ERROR 0001 - Exception raised: " + System.Environment.NewLine + ex);
                }
            }
        }

        //
        // Methods To Be Used Internally Only
        //

        private string GetMediaInfoArguments() 
        {
            string argue = "";
            // The batch file is given MediaInfo.exe's quoted path, then the quoted parameters file
            // and the quoted input file as arguments.
            argue = "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            // path to the parameters file
            argue = argue + "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
            // The queue item's file replaces the placeholder inside the quotes, so paths with
            // spaces stay as one argument.
            argue = argue.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            return argue;
        }

        private string GetFfmpegArguments(int pass) 
        {
            // Options are appended as <%name%> placeholders and filled in after the whole string
            // is built; a placeholder that was never appended is simply not found by its Replace
            // call.
            string argue = "";

            // Input options
            argue = "-y -i \"<%inputfile%>\" ";

            // Pass 1
            if (pass == 1)
            {
                // Every audio option below is only added on pass 2.
                argue += "-pass 1 ";
            }

            // Pass 2
            if (pass == 2)
            {
                argue += "-pass 2 ";
            }

            // Format options
            if (job.HasEngineError())
            {
                // An engine error forces the psp muxer and, further down, suppresses the -level
                // option.
                argue += "-f psp ";
            }
            else
            {
                if (job.GetProfile().GetVideoCodec() == libx264)
                    argue += "-f mp4 ";
                if (job.GetProfile().GetVideoCodec() == mpeg4)
                    argue += "-f mp4 ";
            }

            // The title and timestamp metadata are added for both recognised codecs; the timestamp
            // is local time at the moment the pass's arguments are built, so the two passes can
            // differ.
            if (job.GetProfile().GetVideoCodec() == libx264 || job.GetProfile().GetVideoCodec() == mpeg4)
            {
                argue += "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }
                        
            // Video codec options
            if (job.GetQueueItem().GetFile().EndsWith(".avs") || job.GetProfile().IsVideoAviSynthEnabled())
            {
                // For the libx264 constant the encoder depends on the source: "mpeg4" when the
                // input is an .avs file or AviSynth is enabled, otherwise "xvid".
                if (job.GetProfile().GetVideoCodec() == libx264)
                    argue += "-vcodec mpeg4 ";
            }
            else
            {
                if (job.GetProfile().GetVideoCodec() == libx264)
                    argue += "-vcodec xvid ";
            }

            // The mpeg4 constant always selects h264, whatever the input.
            if (job.GetProfile().GetVideoCodec() == mpeg4)
                argue += "-vcodec h264 ";
                           

            // Level options
            if (!job.HasEngineError())
            {
                if (job.GetProfile().GetVideoLevel() == l13)
                {
                    argue += "-level 13 ";
                }
                else if (job.GetProfile().GetVideoLevel() == l21)
                {
                    argue += "-level 21 ";
                }
                else if (job.GetProfile().GetVideoLevel() == l3)
                {
                    // The level string is turned into FFmpeg's numeric form, so "Level 3" becomes
                    // "-level 30".
                    argue += "-level 30 ";
                }
            }
        
            // Crop and Padding options
            if (job.GetProfile().HasVideoCrop())
            {
                // Crop and pad values are filled from the profile's four sides further down.
                argue += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }
            if (job.GetProfile().HasVideoPad())
            {
                argue += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // Resolution options
            if (job.GetProfile().HasVideoDimensions() || (width != 0 && height != 0))
            {
                // The -s option is added when the profile has fixed dimensions or AutoResize left
                // a nonzero size. The value is the AutoResize size when both are nonzero,
                // otherwise the profile's width x height.
                argue += "-s <%resolution%> ";
            }

            // Framerate options
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                // Only frame rates parsed as exactly 23.976 or 29.97 get an NTSC-style rational
                // rate. Any other detected rate adds no -r option at all in this branch, even if
                // the profile has a fixed frame rate.
                if (frameRate == 23.976)
                    argue += "-r 24000/1001 ";
                if (frameRate == 29.97)
                    argue += "-r 30000/1001 ";
            }
            else
            {
                // With auto frame rate off, or no rate detected, the profile's own frame rate is
                // used when it is nonzero.
                if(job.GetProfile().GetVideoFramerate() != 0)
                    argue += "-r <%framerate%> ";
            }
            
            // Bitrate options
            if (job.GetProfile().GetVideoCodec() == mpeg4)
                argue += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            // The mpeg4 constant gets -bt equal to the bitrate as well; the libx264 constant gets
            // only -b. Both are in kbit/s.
            if (job.GetProfile().GetVideoCodec() == libx264)
                argue += "-b <%vbitrate%>k ";

            // Aspect options
            if (job.GetProfile().GetVideoAspectRatio() != "Original")
                argue += "-aspect <%aspect%> ";

            // Duration options
            if (job.GetProfile().GetPosition() != 0)
            {
                // Seek position and duration are only emitted when nonzero; a profile duration
                // also overrides the measured duration used for progress.
                argue += "-ss <%position%> ";
            }
            if (job.GetProfile().GetDuration() != 0)
            {
                argue += "-t <%duration%> ";
            }

            // Buffer options
            if (job.GetProfile().GetVideoBufferSize() != 0)
            {
                // Buffer size, minimum rate and maximum rate are each optional and in kbit/s, with
                // 0 meaning not set.
                argue += "-bufsize <%bufsize%>k ";
            }

            // Rate options
            if (job.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                argue += "-minrate <%minrate%>k ";
            }
            if (job.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                argue += "-maxrate <%maxrate%>k ";
            }

            // Keyframe options
            if (job.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                argue += "-g <%keyint%> ";
            }

            // CABAC/CAVLC
            if ((job.GetProfile().GetVideoCodec() == mpeg4) && job.GetProfile().IsVideoCabac())
            {
                // CABAC or CAVLC is chosen only for the mpeg4 constant: -coder 1 when the profile
                // asks for CABAC, -coder 0 otherwise.
                argue += "-coder 1 ";
            }
            else if ((job.GetProfile().GetVideoCodec() == mpeg4) && !job.GetProfile().IsVideoCabac())
            {
                argue += "-coder 0 ";
            }

            // Video cli options at end for max flexibility                            
            if (job.GetProfile().GetVideoCli() != "")
            {
                // The free-form video options come after the generated ones. On pass 1 for the
                // mpeg4 constant they are rewritten further down before substitution.
                argue += "<%videocli%> ";
            }

            // Threads
            if (job.GetProfile().GetVideoThreads() != 1)
            {
                // A thread count of 1 adds nothing; any other value, including 0, is passed
                // through.
                argue += "-threads <%threads%> ";
            }

            // AAC
            if (pass == 2)
            {
                // On pass 2 only, a profile audio codec of exactly "AAC-LC" selects FFmpeg's aac
                // encoder; other codecs add no -acodec.
                if (job.GetProfile().GetAudioCodec() == aaclc)
                {
                    argue += "-acodec aac ";
                }
            }

            // Channels options
            if (pass == 2)
            {
                // Channel count and sample rate are added only when nonzero.
                if (job.GetProfile().GetAudioChannels() != 0)
                {
                    argue += "-ac <%stereo%> ";
                }
            }

            // Samplerate options
            if (pass == 2)
            {
                if (job.GetProfile().GetAudioSampleRate() != 0)
                {
                    argue += "-ar <%samplerate%> ";
                }
            }

            // Audio bitrate options
            if (pass == 2)
            {
                // The audio bitrate is always added on pass 2, even when the profile value is 0.
                argue += "-ab <%abitrate%>k ";
            }

            // Volume options            
            if (pass == 2)
            {
                // Volume is given as a percentage and is only emitted when it differs from 100.
                if (job.GetProfile().GetAudioVolume() != 100)
                {
                    argue += "-vol <%volume%> ";
                }
            }

            // Audio cli options at end for max flexibility 
            if (pass == 2)
            {
                if (job.GetProfile().GetAudioCli() != "")
                {
                    argue += "<%audiocli%> ";
                }
            }

            // Output options
            argue += "\"<%outputfile%>\"";

            string filename;

            // With AviSynth enabled, FFmpeg reads the generated .avs script, for example
            // "Movie.avs" next to "Movie.mp4", instead of the queue item's file.
            if (job.GetProfile().IsVideoAviSynthEnabled())
            {
                filename = outputFile;
                filename = filename.Substring(0, filename.Length - 4) + ".avs";
                argue = argue.Replace("<%inputfile%>", filename);
            }
            else
            {
                argue = argue.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            }

            // Substitution order matters only in that each placeholder is replaced once; values
            // are inserted verbatim, so a title or path containing a quote changes how the command
            // line splits.
            argue = argue.Replace("<%title%>", job.GetQueueItem().GetTitle());
            argue = argue.Replace("<%vbitrate%>", job.GetProfile().GetVideoBitrate().ToString());
            
            // The AutoResize result wins when both dimensions are nonzero, for example "640x360";
            // otherwise the profile's width and height are used.
            if (width != 0 && height != 0)
            {
                argue = argue.Replace("<%resolution%>", width + "x" + height);
            }
            else
            {
                argue = argue.Replace("<%resolution%>", job.GetProfile().GetVideoWidth().ToString() + "x" + job.GetProfile().GetVideoHeight().ToString());
            }

            argue = argue.Replace("<%aspect%>", job.GetProfile().GetVideoAspectRatio());
            // The en-US format makes the decimal separator a dot, so 29.97 is written "29.97" even
            // on systems whose culture writes "29,97".
            NumberFormatInfo dot = new CultureInfo("en-US").NumberFormat;
            string framerate = job.GetProfile().GetVideoFramerate().ToString(dot);
            argue = argue.Replace("<%framerate%>", framerate);
            
            argue = argue.Replace("<%croptop%>", job.GetProfile().GetVideoCropTop().ToString());
            argue = argue.Replace("<%cropbottom%>", job.GetProfile().GetVideoCropBottom().ToString());
            argue = argue.Replace("<%cropleft%>", job.GetProfile().GetVideoCropLeft().ToString());
            argue = argue.Replace("<%cropright%>", job.GetProfile().GetVideoCropRight().ToString());
            argue = argue.Replace("<%padtop%>", job.GetProfile().GetVideoPadTop().ToString());
            argue = argue.Replace("<%padbottom%>", job.GetProfile().GetVideoPadBottom().ToString());
            argue = argue.Replace("<%padleft%>", job.GetProfile().GetVideoPadLeft().ToString());
            argue = argue.Replace("<%padright%>", job.GetProfile().GetVideoPadRight().ToString());

            // Buffer options
            argue = argue.Replace("<%bufsize%>", job.GetProfile().GetVideoBufferSize().ToString());

            // Rate options
            argue = argue.Replace("<%minrate%>", job.GetProfile().GetVideoMinimumBitrate().ToString());
            argue = argue.Replace("<%maxrate%>", job.GetProfile().GetVideoMaximumBitrate().ToString());

            // Keyframe options
            argue = argue.Replace("<%keyint%>", job.GetProfile().GetVideoKeyframeInterval().ToString());
            

            // On pass 1 for the mpeg4 constant, a known block of costly x264 options in the
            // profile CLI is swapped for cheaper ones. Replace needs an exact substring match, so
            // a CLI that differs by even one space or option order is passed unchanged.
            if (pass == 1 && job.GetProfile().GetVideoCodec() == mpeg4)
            {
                string videocli = job.GetProfile().GetVideoCli();
                if (job.GetProfile().GetVideoLevel() == l13)
                {
                    // The Level 1.3 pattern also contains "-flags2 +mixed_refs" and "-refs 5", and
                    // the replacement drops mixed_refs and sets one reference frame.
                    videocli = videocli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (job.GetProfile().GetVideoLevel() == l21 || job.GetProfile().GetVideoLevel() == l3)
                {
                    // Levels 2.1 and 3 use a shorter pattern without the reference-frame options,
                    // so those stay as the profile set them.
                    videocli = videocli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }
                argue = argue.Replace("<%videocli%>", videocli);
            }
            else
            {
                // Pass 2, and every pass for other codecs, uses the profile CLI unchanged.
                argue = argue.Replace("<%videocli%>", job.GetProfile().GetVideoCli());
            }

            // Thread options
            argue = argue.Replace("<%threads%>", job.GetProfile().GetVideoThreads().ToString());



            argue = argue.Replace("<%position%>", job.GetProfile().GetPosition().ToString());
            argue = argue.Replace("<%duration%>", job.GetProfile().GetDuration().ToString());
            int abitrate = job.GetProfile().GetAudioBitrate();
            argue = argue.Replace("<%abitrate%>", abitrate.ToString());
            argue = argue.Replace("<%stereo%>", job.GetProfile().GetAudioChannels().ToString());
            argue = argue.Replace("<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());
            // The percentage is scaled so that 100 maps to 256, and the result is truncated. For
            // example, 150 gives 1.5 * 256 = 384, and 33 gives 84.48, written as 84.
            double volume = (job.GetProfile().GetAudioVolume() / 100.0) * 256;
            int volumeValue = (int)volume;
            argue = argue.Replace("<%volume%>", volumeValue.ToString());
            argue = argue.Replace("<%audiocli%>", job.GetProfile().GetAudioCli());
            // The output path is the one fixed in the constructor and is the same for both passes.
            argue = argue.Replace("<%outputfile%>", outputFile);

            return argue;
        }

        private string GetThumbnailArguments()
        {
            string argue = "";
            // The last three characters of the output path are replaced, so "Movie.mp4" becomes
            // "Movie.jpg", or "Movie.thm" with an engine error.
            string filename = outputFile.Substring(0, outputFile.Length - 3) + "jpg";
            // Thumb for MAQ and JPG for MP4 because thats what the XMB/VSH ripping applications expect
            if (job.HasEngineError())
                filename = outputFile.Substring(0, outputFile.Length - 3) + "thm";

            // The thumbnail always reads the original queue file, even when the passes read an
            // AviSynth script.
            argue = "-y -i \"<%inputfile%>\" ";

            // grab a single small frame as the thumbnail
            argue += "-f image2 -ss 20 -vframes 1 -s 160x120 -an ";

            // Output options
            argue += "\"<%outputfile%>\"";

            argue = argue.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
            argue = argue.Replace("<%outputfile%>", filename);

            return argue;
        }

        private string GetMp4BoxArguments()
        {
            string argue = "";

            // MP4Box rewrites the finished output in place, setting track 1's pixel aspect ratio
            // to 1:1.
            argue += "-par 1=1:1 \"<%outputfile%>\"";

            argue = argue.Replace("<%outputfile%>", outputFile);

            return argue;
        }

        private void ParseMediaInfoLine(string line)
        {
            // Each MediaInfo line of interest begins with a key and "="; lines are matched by
            // prefix, so each property is taken from the last matching line seen.
            if (line.StartsWith("PlayTime"))
            {
                this.job.SetGuiTitle("Accessing Video Properties");
                // Only hours, minutes and seconds are summed; the fractional group is ignored. For
                // example "PlayTime=01:02:03.456" gives 3600 + 120 + 3 = 3723 seconds.
                Match m = Regex.Match(line, "PlayTime=(\\d+):(\\d+):(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    // A line that does not match leaves the groups empty, Double.Parse throws, and
                    // duration becomes 0, which lets ParseFfmpegLine read the length from FFmpeg
                    // instead.
                    duration = Double.Parse(m.Groups[1].Value) * 60 * 60 + Double.Parse(m.Groups[2].Value) * 60 + Double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    duration = 0;
                }

                //If duration is specified manually, then use it instead.
                if (job.GetProfile().GetDuration() != 0)
                {
                    // A nonzero profile duration always replaces the measured one, so progress is
                    // computed against the part actually encoded.
                    duration = job.GetProfile().GetDuration();
                }
            }

            if (line.StartsWith("Width"))
            {
                // A failed width or height parse gives 0, which AutoResize treats as unknown and
                // leaves alone.
                Match m = Regex.Match(line, "Width=(\\d+)", RegexOptions.Compiled);
                try
                {
                    width = Int32.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    width = 0;
                }
            }
            if (line.StartsWith("Height"))
            {
                Match m = Regex.Match(line, "Height=(\\d+)", RegexOptions.Compiled);
                try
                {
                    height = Int32.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    height = 0;
                }
            }
            if (line.StartsWith("AspectRatio"))
            {
                Match m = Regex.Match(line, "AspectRatio=(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    // "AspectRatio=1.778" gives 1 + 778/1000 = 1.778. A value with no fractional
                    // part does not match, so Double.Parse of an empty group throws and the ratio
                    // becomes 0.
                    aspectRatio = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    aspectRatio = 0;
                }
            }
            if (line.StartsWith("FrameRate"))
            {

                Match m = Regex.Match(line, "FrameRate=(\\d+).(\\d+)", RegexOptions.Compiled);
                try
                {
                    // "FrameRate=23.976" gives 23.976, one of the two exact values the frame-rate
                    // code looks for.
                    frameRate = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }


            // This line marks the end of MediaInfo's output. Everything below runs once per job:
            // it logs what was found, normalises missing values, writes the script, resizes, and
            // only then sets propertiesRead.
            if (line.StartsWith("MediaInfo Command line"))
            {
                this.job.SetGuiTitle("Converting (Pass 1) " + job.GetQueueItem().GetTitle());
                this.job.SetGuiLabel("1");
                this.job.SetGuiProgress(0);


                // Values are logged before normalisation, so a property that never appeared shows
                // as -1 here.
                this.job.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this.job.SetStatus("MSG - Converter - Version: " + job.GetGuiStatus());
                this.job.SetStatus("MSG - Converter - Profile: " + job.GetProfile().GetName());
                this.job.SetStatus("MSG - MediaInfo - Length: " + duration.ToString() + "s");
                this.job.SetStatus("MSG - MediaInfo - Width: " + width.ToString() + " pixels");
                this.job.SetStatus("MSG - MediaInfo - Height: " + height.ToString() + " pixels");
                this.job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectRatio.ToString());
                this.job.SetStatus("MSG - MediaInfo - Framerate: " + frameRate.ToString() + " fps");

                // The warning is decided while -1 still tells "never reported" apart from
                // "reported but unreadable", which both become 0 below.
                bool resolution_warning_required = false;

                if (width == -1 || height == -1)
                {
                    resolution_warning_required = true;
                }

                // After this step 0 means unknown for every property, which the later checks rely
                // on.
                if (duration == -1)
                    duration = 0;
                if (width == -1)
                    width = 0;
                if (height == -1)
                    height = 0;
                if (aspectRatio == -1)
                    aspectRatio = 0;
                if (frameRate == -1)
                    frameRate = 0;


                // The script is written before AutoResize, so it uses the detected frame rate and
                // does not depend on the resized dimensions.
                if (job.GetProfile().IsVideoAviSynthEnabled())
                {
                    WriteAvsScript();
                }

                // With AutoResize off, the detected size is cleared, so GetFfmpegArguments falls
                // back to the profile dimensions and adds -s only if the profile has them.
                if (job.GetProfile().IsVideoAutoResizeEnabled())
                {
                    AutoResize(aspectRatio);
                }
                else
                {
                    // Clearing here also makes NextState's 480x272 check rely on the profile size
                    // alone.
                    width = 0;
                    height = 0;
                }

                // A missing width or height makes AutoResize return at once; the maximum
                // resolution string, such as "640x480", is then split on 'x' and used directly.
                if (resolution_warning_required && job.GetProfile().IsVideoAutoResizeEnabled())
                {

                    this.job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string maxResolution = job.GetProfile().GetVideoAutoResizeMaxRes();
                    // A string without an 'x' or with non-numeric parts throws here, and both
                    // dimensions fall back to 0.
                    string[] parts = maxResolution.Split('x');
                    try
                    {
                        width = Int32.Parse(parts[0]);
                        height = Int32.Parse(parts[1]);

                        this.job.SetStatus("MSG - Converter - Width: " + width.ToString() + " pixels");
                        this.job.SetStatus("MSG - Converter - Height: " + height.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        this.job.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        width = 0;
                        height = 0;
                    }



                }


                // The flag is set only after resizing, so NextState cannot move to FFmpeg before
                // width and height hold their final values.
                propertiesRead = true;
                if (outOfOrder)
                {
                    this.job.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    outOfOrder = false;
                    this.job.RunProcess(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private double ToFraction(string digits)
        {
            // Used for both the aspect ratio and the frame rate fraction parts.
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        private void WriteAvsScript()
        {
            // Same naming rule as DeleteScriptFile and the AviSynth input path: "Movie.mp4"
            // becomes "Movie.avs".
            string filename = outputFile;
            filename = filename.Substring(0, filename.Length - 4) + ".avs";


            string avs1 = "DirectShowSource(\"" + job.GetQueueItem().GetFile() + "\"";

            // The detected frame rate is used only when auto fps is on and a rate was found; the
            // manual fps is used only when auto fps is off and the manual value is nonzero, so at
            // most one fps argument is written.
            if (job.GetProfile().IsVideoAviSynthAutoFps() && frameRate != 0)
            {
                avs1 += ", fps=" + frameRate.ToString(CultureInfo.InvariantCulture);
            }

            // DirectShowSource Custom Framerate if selected
            if (!(job.GetProfile().IsVideoAviSynthAutoFps()) && job.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                // The invariant culture keeps a dot as decimal separator, so for example
                // "fps=23.976" parses as a number in the script.
                avs1 += ", fps=" + job.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            // With convertfps the source line becomes, for example, DirectShowSource("in.mkv",
            // fps=23.976, convertfps=true).
            if (job.GetProfile().IsVideoAviSynthConvertFps())
            {
                avs1 += ", convertfps=true";
            }

            avs1 += ")";

            string avs2 = "";

            // The second script line uses the same exact 23.976 and 29.97 checks as the FFmpeg -r
            // option; with any other rate the script has only the source line.
            if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
            {
                job.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (frameRate == 23.976)
                    avs2 = "ChangeFPS(24000/1001)";
                if (frameRate == 29.97)
                    avs2 = "ChangeFPS(30000/1001)";

            }



            this.job.ShowInfo("WRITE: " + filename);
            this.job.SetStatus("Line 1: " + avs1);
            if (avs2 != "")
                this.job.SetStatus("Line 2: " + avs2);

            // StreamWriter(path) creates or overwrites the file, so a stale script from an earlier
            // run is replaced. Close flushes the lines to disk.
            TextWriter tw = new StreamWriter(filename);
            tw.WriteLine(avs1);

            if (avs2 != "")
                tw.WriteLine(avs2);

            tw.Close();
        }

        /// <summary>
        /// The method sets width and height to the target size. It sets them to 0 when the source
        /// already fits inside the maximum resolution, which means no -s from detection. Only the
        /// "640x480" and "320x240" maximum strings are handled; any other leaves the detected size
        /// as it is.
        /// </summary>
        private void AutoResize(double aspect)
        {

            // Unknown dimensions are left at 0 so the caller's maximum-resolution fallback can
            // apply.
            if ((width == 0) || (height == 0))
            {
                return;
            }


            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
            {
                // Sources no larger than the limit in both directions are not resized; for example
                // 480x360 gives 0x0.
                if (width <= 640 && height <= 480)
                {
                    width = 0;
                    height = 0;
                    return;
                }


                // The exact aspect values 1.333 and 1.778 map straight to a fixed size; any other
                // ratio is scaled from the detected pixels.
                if (aspect == 1.333)
                {
                    width = 640;
                    height = 480;
                }
                else if (aspect == 1.778)
                {
                    width = 640;
                    height = 360;
                }
                else
                {

                    // Width is scaled to 640 and height kept in proportion with integer division,
                    // then made even. For example 720x576 gives height 576*640/720 = 512, and
                    // because 512 > 480, width becomes 640*480/512 = 600 and height 480, giving
                    // 600x480.
                    height = height * 640 / width;
                    width = 640;

                    if (height % 2 != 0)
                        height--;

                    if (height > 480)
                    {
                        width = width * 480 / height;
                        height = 480;

                        if (width % 2 != 0)
                            width--;
                    }
                }
                //edge case
                if (height % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778)
                {
                    // This case runs only for aspect 1.778 with Mod16 on; 640x360 has a height of
                    // 360, and 360 % 16 = 8, so the fixed 624x352 replaces it.
                    width = 624;
                    height = 352;
                }

            }

            // The same scaling as above with a 320x240 limit. For example 1024x576 at aspect 1.778
            // gives 320x180.
            if (job.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (width <= 320 && height <= 240)
                {
                    width = 0;
                    height = 0;
                    return;
                }


                if (aspect == 1.333)
                {
                    width = 320;
                    height = 240;
                }
                else if (aspect == 1.778)
                {
                    width = 320;
                    height = 180;
                }
                else {

                    // For example 720x576 at aspect 1.25 gives height 576*320/720 = 256, over 240,
                    // so width becomes 320*240/256 = 300 and the result is 300x240.
                    height = height * 320 / width;
                    width = 320;

                    if (height % 2 != 0)
                        height--;

                    if (height > 240)
                    {
                        width = width * 240 / height;
                        height = 240;

                        if (width % 2 != 0)
                            width--;
                    }
                }
                //edge case
                if (height % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778 && job.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    // Unlike the 640x480 branch, this replacement also requires the total-pixels
                    // option; 180 % 16 = 4, so 320x180 becomes 368x208.
                    width = 368;
                    height = 208;
                }
            }

            // These messages are logged for every size that was not skipped above, including when
            // the maximum resolution matched neither branch.
            this.job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            this.job.SetStatus("MSG - Converter - New Width:" + width + " | New Height: " + height);
        }

        private void ParseFfmpegLine(string line, int pass)
        {

            // FFmpeg's own Duration line is used only when MediaInfo produced no length, and since
            // it sets duration, only its first occurrence counts; the pass title is updated at the
            // same time.
            if (duration == 0 && line.StartsWith("  Duration"))
            {
                this.job.SetGuiTitle("Converting (Pass " + pass.ToString() + ") " + job.GetQueueItem().GetTitle());
                this.job.SetGuiLabel(pass.ToString());

                // Only whole seconds are taken, for example "  Duration: 00:10:05.32" gives 605
                // seconds.
                Match m = Regex.Match(line, "Duration:\\s*(\\d\\d):(\\d\\d):(\\d\\d)", RegexOptions.Compiled);
                try
                {
                    duration = Double.Parse(m.Groups[1].Value) * 60 * 60 + Double.Parse(m.Groups[2].Value) * 60 + Double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    this.job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // An unreadable FFmpeg duration falls back to 7200 seconds, so the progress
                    // bar still moves; a profile duration then overrides either value.
                    duration = 7200;
                }

                //If duration is specified manually, then use it instead.
                if (job.GetProfile().GetDuration() != 0)
                {
                    duration = job.GetProfile().GetDuration();
                }

                this.job.SetStatus("MSG - FFmpeg - Video Length is " + duration.ToString() + "s");

            }
            // Progress lines are parsed field by field; a missing field makes a parse throw, and
            // the exception is logged once for the whole line.
            if (line.StartsWith("frame"))
            {
                try
                {
                    // The frame count, size, bitrate and time texts go to the GUI setters as they
                    // stand, for example "size=  2048kB" gives "2048kB".
                    Match m = Regex.Match(line, "frame=\\s*(\\d+)", RegexOptions.Compiled);
                    job.SetGuiMessage(m.Groups[1].Value);

                    m = Regex.Match(line, "size=\\s*(\\d+)kB", RegexOptions.Compiled);
                    job.SetGuiWarning(m.Groups[1].Value + "kB");
                    m = Regex.Match(line, "bitrate=\\s*(\\d+).(\\d)kbits/s", RegexOptions.Compiled);

                    job.ShowGuiError(m.Groups[1].Value + "." + m.Groups[2].Value);
                    m = Regex.Match(line, "time=\\s*(\\d+).(\\d)", RegexOptions.Compiled);
                    job.SetGuiDetail(m.Groups[1].Value + "." + m.Groups[2].Value + "s");
                    // Time is read as whole seconds plus one tenth digit, so "time=150.5" gives
                    // 150.5 seconds.
                    double position = Double.Parse(m.Groups[1].Value) + Double.Parse(m.Groups[2].Value) * 0.1;

                    // Position is capped at the duration, so the percentage never goes above 100.
                    if (position > duration)
                        position = duration;

                    // With duration 600 and position 150.5 the percentage is (int)(25.08) = 25.
                    int percent = (int)(position / duration * 100);
                    job.SetGuiProgress(percent);
                    string held = "Converting: ";
                    // Titles longer than 30 characters are cut to their first 30 in the notice
                    // text, for example "Converting: <30 chars> - 25%".
                    if (job.GetQueueItem().GetTitle().Length > 30)
                    {
                        held += job.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        held += job.GetQueueItem().GetTitle();
                    }
                    held += " - " + percent.ToString() + "%";
                    job.ShowGuiNotice(held);

                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(startTime);
                    // The remaining time assumes a constant speed: the time left in the video
                    // divided by the time done, multiplied by the elapsed wall time. For example,
                    // (600 - 150.5) / 150.5 * 60 s gives 179 s, shown as 00:02:59.
                    double csHeld = duration - position;
                    int remainingSeconds = (int)(((csHeld) / (position)) * elapsed.TotalSeconds);
                    TimeSpan remaining = new TimeSpan(0, 0, remainingSeconds);
                    job.AppendGuiOutput(remaining.Hours.ToString("00") + ":" + remaining.Minutes.ToString("00") + ":" + remaining.Seconds.ToString("00"));

                }
                catch (Exception ex)
                {
                    // Any parse or arithmetic failure is reported as a status line, and the parser
                    // keeps going with the next line.
                    this.job.SetStatus("ERROR 1000 - " + ex.ToString());
                }
            }
        }

        private void ParseThumbnailLine(string line)
        {
            // FFmpeg's "Input" line is the first sign the thumbnail step has started; it clears
            // the per-pass progress fields left over from pass 2.
            if (line.StartsWith("Input"))
            {
                job.SetGuiMessage("");
                job.SetGuiWarning("");
                job.ShowGuiError("");
                job.SetGuiDetail("");
                job.AppendGuiOutput("");
                this.job.SetGuiTitle("Creating Thumbnail");
            }
        }

        private void ParseMp4BoxLine(string line)
        {
            // The first "Saving" line clears the FFmpeg progress fields and retitles the GUI for
            // the MP4Box step.
            if (line.StartsWith("Saving"))
            {
                job.SetGuiMessage("");
                job.SetGuiWarning("");
                job.ShowGuiError("");
                job.SetGuiDetail("");
                job.AppendGuiOutput("");
                this.job.SetGuiTitle("Correcting Aspect Ratio");
            }
            if (line.StartsWith("Importing") || line.StartsWith("Writing"))
            {
                // The first number after an opening parenthesis is taken as a percentage, so a
                // line containing "(45" sets progress to 45; a line without one is reported as an
                // info message.
                Match m = Regex.Match(line, "\\((\\d+)", RegexOptions.Compiled);
                try
                {
                    int percent = Int32.Parse(m.Groups[1].Value);
                    job.SetGuiProgress(percent);
                }
                catch (Exception)
                {
                    this.job.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
                }
            }
        }
    }
}
