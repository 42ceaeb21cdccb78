/*
 * Drives a two-step conversion for an Xbox 360 target: a MediaInfo batch run reports the source's
 * properties, then an FFmpeg run uses a command line built from the profile and those properties.
 * The caller asks for the executable and arguments for a state (1 is MediaInfo, 2 is FFmpeg),
 * calls ChangeState to move on, and passes every console line to ParseConsoleLine. MediaInfo lines
 * fill the length, width, height, aspect ratio and framerate fields. The "MediaInfo Command line"
 * end marker then settles those values, optionally writes an AviSynth script and applies
 * auto-resize, and the FFmpeg argument builder later reads the result. FFmpeg lines drive the
 * progress display and time-left estimate, while cancel and finish remove the output and script
 * files.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Zalnetra.ShellProcess;
using System.Globalization;

namespace Zalnetra.Conversion.Video.EncoderFlows.Xbox360
{
    /// <summary>
    /// Each public override forwards to a private helper keyed by the same integer state, so the
    /// state numbers (1 MediaInfo, 2 FFmpeg) must stay consistent across GetState, GetExeArgs,
    /// ToNextState, DetermineArguments and ParseLine.
    /// </summary>
    class Xbox360Encoder2 : EncoderBase
    {
        /// <summary>
        /// Passed to ResolveEnginePath together with the profile's video codec to pick the folder
        /// the output file is written to.
        /// </summary>
        private const string DEVICE = "Xbox360";
        /// <summary>
        /// The three codec names are compared by exact string equality with the profile's video
        /// codec; a codec matching none of them gets no file extension, no -f muxer and no -vcodec
        /// argument.
        /// </summary>
        private const string FORMAT_MPEG2 = "MPEG-2 PS";
        private const string FORMAT_MPEG4 = "MPEG-4";
        private const string FORMAT_H264 = "H.264";
        private const string PROFILE_SIMPLE = "Simple Profile";
        private const string PROFILE_BASELINE = "Baseline Profile";
        private const string PROFILE_MAIN = "Main Profile";
        private const string PROFILE_HIGH = "High Profile";
        private const string LEVEL_UNRESTRICTED = "Unrestricted";
        private const string LEVEL_MAIN = "Main Level";
        private const string LEVEL_HIGH = "High Level";
        private const string LEVEL_1_3 = "Level 1.3";
        private const string LEVEL_3 = "Level 3";
        private const string LEVEL_3_1 = "Level 3.1";
        private const string LEVEL_4 = "Level 4";
        private const string LEVEL_4_1 = "Level 4.1";
        /// <summary>
        /// Only AUDIO_AAC_LC is tested; any other audio codec leaves FFmpeg's -acodec unset.
        /// </summary>
        private const string AUDIO_MP2 = "MP2";
        private const string AUDIO_AAC_LC = "AAC-LC";

        /// <summary>
        /// Captured once in the constructor; the elapsed time and the time-left estimate are both
        /// measured from here, so they include the MediaInfo step.
        /// </summary>
        private DateTime start;
        /// <summary>
        /// Holds the full output file path; the AviSynth script path is derived from it by
        /// replacing its last four characters with ".avs", so it is expected to end in a
        /// four-character extension such as ".mp4" or ".mpg".
        /// </summary>
        private string progress;
        /// <summary>
        /// -1 means MediaInfo has not reported the value yet and 0 means it could not be read; the
        /// MediaInfo end marker turns any remaining -1 into 0.
        /// </summary>
        private double videolength;
        /// <summary>
        /// After MediaInfo finishes, a nonzero width and height are an auto-resized or fallback
        /// size to pass to FFmpeg; 0 means the profile's dimensions are used instead.
        /// </summary>
        private int width;
        private int height;
        private double aspectratio;
        private double framerate;
        /// <summary>
        /// Set only when the MediaInfo end marker has been handled; ToNextState will not advance
        /// from state 1 until then.
        /// </summary>
        private bool mediainfofinshed;
        /// <summary>
        /// Set when ChangeState was asked to leave state 1 before MediaInfo output was complete;
        /// the end marker clears it and calls RunProcess(1).
        /// </summary>
        private bool restartcommand;
        private EncodingJob session;

        /// <summary>
        /// Picks the extension from the video codec, then joins the resolved engine folder, the
        /// queue item's title and that extension, e.g. an H.264 profile with title "Movie" gives
        /// "&lt;folder&gt;\Movie.mp4".
        /// </summary>
        public Xbox360Encoder2(EncodingJob session)
        {
            string finalformat = "";

            if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG2)
                finalformat = ".mpg";

            if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG4)
                finalformat = ".mp4";

            if (session.GetProfile().GetVideoCodec() == FORMAT_H264)
                finalformat = ".mp4";

            this.session = session;
            start = DateTime.Now;
            progress  = this.session.ResolveEnginePath(DEVICE, this.session.GetProfile().GetVideoCodec()) + "\\" + this.session.GetQueueItem().GetTitle() + finalformat;
            // All probed values start at -1 so the end marker can tell a property that never
            // appeared from one that failed to parse (0).
            videolength = -1;
            width = -1;
            height = -1;
            aspectratio = -1;
            framerate = -1;
            mediainfofinshed = false;
            restartcommand = false;
        }

        /// <summary>
        /// State 1 runs the MediaInfo batch file and state 2 runs ffmpeg.exe, both under the folder
        /// returned by GetGuiTitle; any other state yields an empty string.
        /// </summary>
        public override string getExecutable(int state)
        {
            return GetState(state);
        }

        public override string getExecutableArguements(int state)
        {
            return GetExeArgs(state);
        }

        /// <summary>
        /// Returns the next state: 1 moves to 2 once MediaInfo output is complete and to -1
        /// otherwise; 2 moves to 0; any other value comes back unchanged.
        /// </summary>
        public override int ChangeState(int state)
        {
            return ToNextState(state);
        }

        /// <summary>
        /// The state passed in is replaced by 1 whenever the line comes from the MediaInfo batch
        /// file, so MediaInfo output always reaches the MediaInfo parser whatever state the caller
        /// passes.
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// On cancel both the output file and any AviSynth script are removed.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFiles(); 
        }

        /// <summary>
        /// On success only the AviSynth script is removed; the encoded file at the output path is
        /// kept.
        /// </summary>
        public override void FinishedEncoding()
        {
            DeleteAvsFile();        
        }

        private string GetState(int state)
        {
            string output = "";
            switch (state)
            {
                case 1:
                    output = session.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                    break;
                case 2:
                    output = session.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
            }
            return output;
        }

        private string GetExeArgs(int state)
        {
            string arg = "";
            switch (state)
            {
                case 1:
                case 2:
                    arg = DetermineArguments(state);
                    break;
            }
            return arg;
        }

        private int ToNextState(int state)
        {
            switch (state)
            {
                case 1:

                    // Returning -1 instead of 2 keeps the FFmpeg step from being chosen before the
                    // end marker has settled the width, height and framerate its arguments read;
                    // the marker handler later calls RunProcess(1).
                    if (mediainfofinshed == false)
                    {
                        restartcommand = true;
                        return -1;
                    }
                    return 2;
                case 2:
                    return 0;
            }

            return state;
        }

        private string DetermineArguments(int state)
        {
            switch (state)
            {
                case 1:
                    return GetExecutableArgumentsForMediaInfo();
                case 2:
                    return GetExecutableArgumentsForFFmpeg();
                default:
                    return "";
            }
        }

        private void ParseLine(int state, String filename, String line)
        {
            if (filename.EndsWith(@"mediainfobatch.bat"))
                state = 1;

            switch (state)
            {
                case 1:
                    GetDataFromMediaInfo(line);
                    break;
                case 2:
                    GetDataFromFFmpeg(line);
                    break;
            }

            // progress time calculations
            DateTime end = DateTime.Now;
            // The elapsed time since construction is printed as hh:mm:ss after every parsed line;
            // the Hours component leaves out whole days, so runs past 24 hours wrap.
            TimeSpan diff = end.Subtract(start); //calculate the total time taken

            session.WriteGuiOutput(diff.Hours.ToString("00") + ":" + diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00"));
        }

        // Clean Up procedure, from a cancel job.  This will remove the media file and the virutual dub script.
        public void DeleteOutputFiles()
        {
            // Deletes the output file first and the script second, each in its own try, so a
            // failure on the first still lets the second run; failures become warnings and are not
            // rethrown.
            String lfile = progress;

            try
            {
                session.ShowInfo("DELETE: " + lfile);
                FileDeleter.DeleteFile(lfile);

            }
            catch (Exception exception)
            {
                session.ShowWarning("ERROR 0002 - Could not delete the following file: " + lfile);
                session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + exception.ToString());
            }


            // The script exists only under this flag, because CreateVirtualScript is called only
            // when AviSynth is enabled.
            if (this.session.GetProfile().IsVideoAviSynthEnabled())
            {
                // virtual dub script clean up
                String virtualscript = progress;
                // E.g. "C:\out\Movie.mp4" becomes "C:\out\Movie.avs"; the same expression appears
                // in DeleteAvsFile, CreateVirtualScript and the FFmpeg argument builder, so all
                // four must agree.
                virtualscript = virtualscript.Substring(0, virtualscript.Length - 4) + ".avs";

                try
                {
                    session.ShowInfo("DELETE: " + virtualscript);
                    FileDeleter.DeleteFile(virtualscript);

                }
                catch (Exception exception)
                {
                    session.ShowWarning("ERROR 0002 - Could not delete the following file: " + virtualscript);
                    session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + exception.ToString());
                }
            }
        }

        // Clean Up procedure, after a finished job.  This will remove the virtual dub script.
        public void DeleteAvsFile()
        {
            if (this.session.GetProfile().IsVideoAviSynthEnabled())
            {
                String virtualscript = progress;
                virtualscript = virtualscript.Substring(0, virtualscript.Length - 4) + ".avs";

                try
                {
                    session.ShowInfo("DELETE: " + virtualscript);
                    FileDeleter.DeleteFile(virtualscript);

                }
                catch (Exception exception)
                {
                    session.ShowWarning("ERROR 0002 - Could not delete the following file: " + virtualscript);
                    session.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + exception.ToString());
                }
            }
        }

        /// <summary>
        /// Builds the batch file's arguments: the quoted MediaInfo executable path, a quoted
        /// parameters file and the quoted input file, in that order.
        /// </summary>
        private string GetExecutableArgumentsForMediaInfo()
        {
            string args = "";
            args = "\"" + session.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            args = args + "\"" + session.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";

            // The placeholder takes the raw queue file path; the quotes around it come from the
            // template.
            args = args.Replace("<%inputfile%>", session.GetQueueItem().GetFile());

            return args;
        }

        /// <summary>
        /// Builds the FFmpeg command line in two passes: it first appends option fragments
        /// containing &lt;%name%&gt; placeholders, chosen from the profile and probed values, then
        /// replaces each placeholder with its value. A placeholder whose fragment was never
        /// appended is simply not found, so the second pass runs every Replace without conditions.
        /// </summary>
        private string GetExecutableArgumentsForFFmpeg()
        {
            String args = "";

            // -y lets FFmpeg overwrite an existing output file; the input placeholder is filled at
            // the end with either the source file or the .avs script.
            args = "-y -i \"<%inputfile%>\" ";

            // MPEG-2 PS output is muxed as VOB and the two MP4 codecs as mp4.
            if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG2)
                args = args + "-f vob ";
            else if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG4)
                args = args + "-f mp4 ";
            else if (session.GetProfile().GetVideoCodec() == FORMAT_H264)
                args = args + "-f mp4 ";
             
            // Title and timestamp metadata are added only for MP4 output; the timestamp is the
            // local time at which the arguments are built.
            if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG4 || session.GetProfile().GetVideoCodec() == FORMAT_H264)
                args = args + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";

            // if using avisynth, use a better codec
            if (this.session.GetQueueItem().GetFile().EndsWith(@".avs") || this.session.GetProfile().IsVideoAviSynthEnabled())
            {
                if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG4)
                    args = args + "-vcodec mpeg4 ";
            }
            else
            {
                if (session.GetProfile().GetVideoCodec() == FORMAT_MPEG4)
                    args = args + "-vcodec xvid ";
            }

            if (session.GetProfile().GetVideoCodec() == FORMAT_H264)
                args = args + "-vcodec h264 ";

            // Maps the profile's level name to FFmpeg's numeric form by dropping the dot, e.g.
            // "Level 3.1" gives "-level 31"; other names, including Main, High and Unrestricted,
            // add nothing.
            if (session.GetProfile().GetVideoLevel() == "Level 1.3")
                args = args + "-level 13 ";
            else if (session.GetProfile().GetVideoLevel() == "Level 3")
                args = args + "-level 30 ";
            else if (session.GetProfile().GetVideoLevel() == "Level 3.1")
                args = args + "-level 31 ";
            else if (session.GetProfile().GetVideoLevel() == "Level 4")
                args = args + "-level 40 ";
            else if (session.GetProfile().GetVideoLevel() == "Level 4.1")
                args = args + "-level 41 ";

            // Setting Crop and Pad arguements
            if (session.GetProfile().HasVideoCrop())
                args += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            // Crop and pad values come straight from the profile and are not adjusted for the
            // auto-resize result.
            if (session.GetProfile().HasVideoPad())
                args += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";

            // Setting Video Resolution arguements
            if (session.GetProfile().HasVideoDimensions() || (this.width != 0 && this.height != 0))
                args = args + "-s <%resolution%> ";

            // Setting Video Framerate arguements
            if (session.GetProfile().IsVideoAutoFramerateEnabled() && this.framerate != 0)
            {
                // With auto framerate on and a known source rate, only an exact 23.976 or 29.97
                // adds -r, written as 24000/1001 or 30000/1001; any other source rate adds no -r,
                // and the profile's own framerate is ignored in this branch.
                session.SetStatus("MSG - Converter - Automatically Generating Framerate");

                if (this.framerate == 23.976)
                    args = args + "-r 24000/1001 ";
                if (this.framerate == 29.97)
                    args = args + "-r 30000/1001 ";
                
            }
            else
            {
                // A profile framerate of 0 leaves the output rate to FFmpeg.
                if (session.GetProfile().GetVideoFramerate() != 0)
                    args = args + "-r <%framerate%> ";
            }

            // Setting Video Bitrate arguements
            if (session.GetProfile().GetVideoCodec() == FORMAT_H264)
                args = args + "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            else
                args = args + "-b <%vbitrate%>k ";
            
            // Setting Aspect Ratio arguements
            if (session.GetProfile().GetVideoAspectRatio() != "Original")
                args = args + "-aspect <%aspect%> ";

            // Setting Position arguements
            if (session.GetProfile().GetPosition() != 0)
                args = args + "-ss <%position%> ";

            // Setting Duration arguements
            if (session.GetProfile().GetDuration() != 0)
                args = args + "-t <%duration%> ";

            // Setting MPEG Settings:
            if (session.GetProfile().GetVideoBufferSize() != 0)
                args = args + "-bufsize <%bufsize%>k ";

            // Each rate-control setting uses 0 to mean not set, so a zero value leaves its flag
            // out.
            if (session.GetProfile().GetVideoMinimumBitrate() != 0)
                args = args + "-minrate <%minrate%>k ";

            if (session.GetProfile().GetVideoMaximumBitrate() != 0)
                args = args + "-maxrate <%maxrate%>k ";

            if (session.GetProfile().GetVideoKeyframeInterval() != 0)
                args = args + "-g <%keyint%> ";

            // For H.264, CABAC on gives -coder 1 and off gives -coder 0; other codecs get no
            // -coder.
            if (session.GetProfile().GetVideoCodec() == FORMAT_H264 && session.GetProfile().IsVideoCabac())
                args = args + "-coder 1 ";
            else if (session.GetProfile().GetVideoCodec() == FORMAT_H264 && !session.GetProfile().IsVideoCabac())
                args = args + "-coder 0 ";

            // Setting Extra Video Arguements
            if (session.GetProfile().GetVideoCli() != "")
                args = args + "<%videocli%> ";

            // Setting CPU Threads
            if (session.GetProfile().GetVideoThreads() != 1)
                args = args + "-threads <%threads%> ";

            // AAC-LC maps to FFmpeg's aac encoder; other audio codecs rely on FFmpeg's default for
            // the container.
            if (session.GetProfile().GetAudioCodec() == AUDIO_AAC_LC)
                args = args + "-acodec aac ";

            // Setting Channels:
            if (session.GetProfile().GetAudioChannels() != 0)
                args = args + "-ac <%stereo%> ";

            // Setting Sample Rate:
            if (session.GetProfile().GetAudioSampleRate() != 0)
                args = args + "-ar <%samplerate%> ";

            // The audio bitrate is always emitted, even when the other audio options stay at their
            // zero defaults.
            args = args + "-ab <%abitrate%>k ";

            // 100 percent adds no -vol; other percentages are converted to FFmpeg's 256-based
            // scale further down.
            if (session.GetProfile().GetAudioVolume() != 100)
                args = args + "-vol <%volume%> ";

            if (session.GetProfile().GetAudioCli() != "")
                args = args + "<%audiocli%> ";

            // The output path is quoted so a path with spaces stays one argument.
            args = args + "\"<%outputfile%>\"";


            // With AviSynth on, FFmpeg reads the generated script instead of the source, so
            // CreateVirtualScript must have written it during the MediaInfo step.
            if (this.session.GetProfile().IsVideoAviSynthEnabled())
            {
                String virtualscript = progress;
                virtualscript = virtualscript.Substring(0, virtualscript.Length - 4) + ".avs";

                args = args.Replace("<%inputfile%>", virtualscript);
            }
            else
            {
                args = args.Replace("<%inputfile%>", session.GetQueueItem().GetFile());
            }

            // Replace substitutes every occurrence, and text inserted here from the title or
            // profile still passes through the later Replace calls.
            args = args.Replace("<%title%>", session.GetQueueItem().GetTitle());
            
            args = args.Replace("<%vbitrate%>", session.GetProfile().GetVideoBitrate().ToString());


            // Setting Resolution
            if (this.width != 0 && this.height != 0)
                args = args.Replace("<%resolution%>", this.width+"x"+this.height);
            else
                args = args.Replace("<%resolution%>", session.GetProfile().GetVideoWidth().ToString() + "x" + session.GetProfile().GetVideoHeight().ToString());
            // The aspect string from the profile is inserted unchanged.
            args = args.Replace("<%aspect%>", session.GetProfile().GetVideoAspectRatio());

            // Setting Framerate
            CultureInfo ci = new CultureInfo("en-US");
            NumberFormatInfo nfi = ci.NumberFormat;
            // Formatted with en-US number rules so a fractional rate keeps a period, e.g. 29.97
            // stays "29.97" even where the current culture uses a decimal comma.
            string toParse = session.GetProfile().GetVideoFramerate().ToString(nfi);
            args = args.Replace("<%framerate%>", toParse);

            // Setting Crop and Pad Arguements
            args = args.Replace("<%croptop%>", session.GetProfile().GetVideoCropTop().ToString());
            args = args.Replace("<%cropbottom%>", session.GetProfile().GetVideoCropBottom().ToString());
            args = args.Replace("<%cropleft%>", session.GetProfile().GetVideoCropLeft().ToString());
            args = args.Replace("<%cropright%>", session.GetProfile().GetVideoCropRight().ToString());

            args = args.Replace("<%padtop%>", session.GetProfile().GetVideoPadTop().ToString());
            args = args.Replace("<%padbottom%>", session.GetProfile().GetVideoPadBottom().ToString());
            args = args.Replace("<%padleft%>", session.GetProfile().GetVideoPadLeft().ToString());
            args = args.Replace("<%padright%>", session.GetProfile().GetVideoPadRight().ToString());

            // Setting MPEG Settings:
            args = args.Replace("<%bufsize%>", session.GetProfile().GetVideoBufferSize().ToString());
            args = args.Replace("<%minrate%>", session.GetProfile().GetVideoMinimumBitrate().ToString());
            args = args.Replace("<%maxrate%>", session.GetProfile().GetVideoMaximumBitrate().ToString());
            args = args.Replace("<%keyint%>", session.GetProfile().GetVideoKeyframeInterval().ToString());

            // Setting Extra Video Arguements
            args = args.Replace("<%videocli%>", session.GetProfile().GetVideoCli());

            // Setting CPU Threads
            args = args.Replace("<%threads%>", session.GetProfile().GetVideoThreads().ToString());

            // Setting Position
            args = args.Replace("<%position%>", session.GetProfile().GetPosition().ToString());

            // Setting Duration
            args = args.Replace("<%duration%>", session.GetProfile().GetDuration().ToString());

            // Setting Audio Quality Settings
            int abitrate = session.GetProfile().GetAudioBitrate();
            args = args.Replace("<%abitrate%>", abitrate.ToString());
            // The profile's channel count fills the <%stereo%> placeholder.
            args = args.Replace("<%stereo%>", session.GetProfile().GetAudioChannels().ToString());
            args = args.Replace("<%samplerate%>", session.GetProfile().GetAudioSampleRate().ToString());

            // VOLUME CONTROL:
            double volume = (session.GetProfile().GetAudioVolume()/100.0)*256.0;
            // Percent to the 256-based scale: 100 gives 256, 50 gives 128, 150 gives 384; the cast
            // truncates, so 33 gives 84.48 and then 84.
            int volumeAsInt = (int)volume;

            args = args.Replace("<%volume%>", volumeAsInt.ToString());
            args = args.Replace("<%audiocli%>", session.GetProfile().GetAudioCli());

            // setting Output file
            args = args.Replace("<%outputfile%>", progress);

            return args;
        }

        /// <summary>
        /// Handles one MediaInfo line of the form Key=Value, matched by its prefix; each property
        /// is parsed in its own try, so a pattern that does not match leaves an empty group, Parse
        /// throws, and only that property is set to 0. The "MediaInfo Command line" end marker must
        /// arrive after the property lines, since it settles the values they set.
        /// </summary>
        private void GetDataFromMediaInfo(String line)
        {
            Match match;

            if (line.StartsWith("PlayTime"))
            {
                session.SetGuiTitle("Accessing Video Properties");
                // Hours, minutes and seconds are summed as seconds and the part after the
                // separator is dropped, e.g. "PlayTime=01:02:03.500" gives 3723.
                match = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    this.videolength = (Double.Parse(match.Groups[1].Value) * 60.0 * 60.0) + (Double.Parse(match.Groups[2].Value) * 60.0) + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    this.videolength = 0.0;
                }

                // A nonzero profile duration replaces the probed length, matching the -t limit
                // added to the FFmpeg arguments, so progress is measured against it.
                if (this.session.GetProfile().GetDuration() != 0)
                    this.videolength = this.session.GetProfile().GetDuration();
            }

            if (line.StartsWith("Width"))
            {
                match = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);

                try
                {
                    this.width = Int32.Parse(match.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    this.width = 0;
                }
            }

            if (line.StartsWith("Height"))
            {
                match = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);

                try
                {
                    this.height = Int32.Parse(match.Groups[1].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    this.height = 0;
                }
            }

            if (line.StartsWith("AspectRatio"))
            {
                match = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    // The integer and fractional digits are captured separately and then joined by
                    // ToFraction. "1.778" gives 1 + 0.778.
                    this.aspectratio = Double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    this.aspectratio = 0.0;
                }
            }

            if (line.StartsWith("FrameRate"))
            {
                match = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    // E.g. "FrameRate=29.970" gives 29 plus 970/1000, so 29.97.
                    this.framerate = Double.Parse(match.Groups[1].Value) + ToFraction(match.Groups[2].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    this.framerate = 0.0;
                }
            }

			if(line.StartsWith("MediaInfo Command line")){
                // At the end marker the title and progress are reset and the probed values are
                // logged before defaults are applied, so a -1 in the log means that property never
                // appeared.
                this.session.SetGuiTitle("Converting " + this.session.GetQueueItem().GetTitle());
                this.session.SetGuiProgress(0);

                this.session.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this.session.SetStatus("MSG - Converter - Version: " + session.GetGuiStatus());
                this.session.SetStatus("MSG - Converter - Profile: " + this.session.GetProfile().GetName());

                this.session.SetStatus("MSG - MediaInfo - Length: " + this.videolength.ToString() + "s");
                this.session.SetStatus("MSG - MediaInfo - Width: " + this.width.ToString() + " pixels");
                this.session.SetStatus("MSG - MediaInfo - Height: " + this.height.ToString() + " pixels");
                this.session.SetStatus("MSG - MediaInfo - Aspect Ratio: " + this.aspectratio.ToString());
                this.session.SetStatus("MSG - MediaInfo - Framerate: " + this.framerate.ToString() + " fps");

				// checking if any of the required informations are not retrieved from the media file.
				bool unidentified = false;
				// Only a width or height that never appeared counts as unidentified; one that
				// failed to parse is already 0, not -1, and does not trigger the fallback below.
				if(this.width == -1 || this.height == -1)
					unidentified = true;

				// setting the incomplete information to default values
				if(this.videolength == -1)
					this.videolength = 0;
				// From here on every probed field is either a real value or 0, and later code
				// tests only for 0.
				if(this.width == -1)
					this.width = 0;
				if(this.height == -1)
					this.height = 0;
				if(this.aspectratio == -1)
					this.aspectratio = 0;
				if(this.framerate == -1)
					this.framerate = 0;

                // check if virtual dub mode is on, then create a virutal dub script. otherwise, skip!
                if (this.session.GetProfile().IsVideoAviSynthEnabled())
                {
                    // The script uses the framerate but not the resolution, so writing it before
                    // AutoResize does not change its content.
                    CreateVirtualScript();
                }

                // need to check if resizing has been limited
                if (this.session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    // AutoResize zeroes width and height when the source already fits the maximum;
                    // with auto-resize off both are zeroed here, so FFmpeg falls back to the
                    // profile's dimensions.
                    this.AutoResize(this.aspectratio);
                }
                else
                {
                    this.width = 0;
                    this.height = 0;
                }

				// check if unknown resolution and/or can't do resizing
				if (unidentified && this.session.GetProfile().IsVideoAutoResizeEnabled())
                {
                    // The fallback parses the maximum resolution string, e.g. "1280x720" gives
                    // 1280 and 720; a string that does not split into two integers leaves 0 by 0.
                    this.session.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    String resolution = this.session.GetProfile().GetVideoAutoResizeMaxRes();
                    String[] value = resolution.Split('x');

					try {
                        this.width = Int32.Parse(value[0]);
                        this.height = Int32.Parse(value[1]);
						// output new width
						this.session.SetStatus("MSG - Converter - Width: " + this.width.ToString() + " pixels");

						// output new height
						this.session.SetStatus("MSG - Converter - Height: " + this.height.ToString() + " pixels");
					} catch(Exception) {
						this.session.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
						this.width = 0;
						this.height = 0;
					}
				}

                // Set before RunProcess(1) is called, so a later ChangeState from state 1 moves on
                // to 2 instead of returning -1 again.
                mediainfofinshed = true;

                if (restartcommand)
                {
                    this.session.SetStatus("MSG - Converter - Out of Order Execution Detected");

                    restartcommand = false;

                    // now let's restart that godforsaken command again!
                    session.RunProcess(1);
                }
			}
        }

		// calculates the after dot from the aspect ratio
		private double ToFraction(string digits)
		{
			// The digit count sets the divisor, so "976" gives 976/1000 = 0.976 and "05" gives
			// 5/100 = 0.05, keeping leading zeros meaningful.
			return double.Parse(digits) / Math.Pow(10, digits.Length);
		}

        // Creates a virtual dub script.  
        private void CreateVirtualScript ()
        {
            // Writes a one- or two-line AviSynth script beside the output file: a DirectShowSource
            // call on the queue file with optional fps and convertfps arguments, then an optional
            // ChangeFPS line; StreamWriter replaces any existing file with that name.
            String virtualscript = progress;
            virtualscript = virtualscript.Substring(0, virtualscript.Length - 4) + ".avs";

            String line1 = "DirectShowSource(\""+this.session.GetQueueItem().GetFile()+"\"";

            // Auto fps uses the probed rate, formatted with the invariant culture so the decimal
            // point is a period, e.g. fps=23.976; with auto fps off, a nonzero manual fps is used;
            // otherwise no fps argument is written.
            if (this.session.GetProfile().IsVideoAviSynthAutoFps() && this.framerate != 0)
                line1 = line1 + ", fps=" + this.framerate.ToString(CultureInfo.InvariantCulture);

            if (!this.session.GetProfile().IsVideoAviSynthAutoFps() && this.session.GetProfile().GetVideoAviSynthManualFps() != 0)
                line1 = line1 + ", fps=" + this.session.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);

            if (this.session.GetProfile().IsVideoAviSynthConvertFps())
                line1 = line1 + ", convertfps=true";

            line1 = line1 +")";


            String line2 = "";
            // Setting Video Framerate arguements
            if (session.GetProfile().IsVideoAutoFramerateEnabled() && this.framerate != 0)
            {
                // The ChangeFPS line follows the same exact-match rule as the FFmpeg -r choice, so
                // only 23.976 and 29.97 produce it.
                session.SetStatus("MSG - Converter - Automatically Generating Framerate");

                if (this.framerate == 23.976)
                    line2 = "ChangeFPS(24000/1001)";
                if (this.framerate == 29.97)
                    line2 = "ChangeFPS(30000/1001)";
                
            }

            session.ShowInfo("WRITE: " + virtualscript);
            session.SetStatus("Line 1: " + line1);
            if (line2 != "")
                session.SetStatus("Line 2: " + line2);

            // writing to the file
            TextWriter tw = new StreamWriter(virtualscript);
            tw.WriteLine(line1);
            if (line2 != "")
                tw.WriteLine(line2);
            tw.Close();
        }

        /// <summary>
        /// Shrinks the probed size to fit the profile's maximum resolution, chosen by exact string:
        /// "1920x1080", "1280x720", "720x480" or "320x240". A source already within the maximum
        /// gets 0 by 0 and returns early. Exact 1.333 and 1.778 ratios map to fixed sizes; any
        /// other ratio scales the width to the maximum and the height in proportion, rounds odd
        /// values down to even, then rescales to the maximum height if that was exceeded. A maximum
        /// string matching none of the four leaves the size unchanged.
        /// </summary>
        private void AutoResize(double aspectratio)
        {
            if ((this.width == 0) || (this.height == 0))
                return;

            if (session.GetProfile().GetVideoAutoResizeMaxRes() == "1920x1080")
            {
                if (this.width <= 1920 && this.height <= 1080)
                {
                    this.width = 0;
                    this.height = 0;
                    return;
                }

                if ((aspectratio == 1.333))
                {
                    this.width = 1440;
                    this.height = 1080;
                }
                else if ((aspectratio == 1.778))
                {
                    this.width = 1920;
                    this.height = 1080;
                }
                else
                {
                    // Integer division truncates; e.g. 2560x1600 gives 1600*1920/2560 = 1200,
                    // which exceeds 1080, so the width becomes 1920*1080/1200 = 1728 and the
                    // result is 1728x1080.
                    this.height = ((this.height * 1920) / this.width);
                    this.width = 1920;
                    if ((this.height % 2) != 0) this.height--;

                    if (this.height > 1080)
                    {
                        this.width = ((this.width * 1080) / this.height);
                        this.height = 1080;
                        if ((this.width % 2) != 0) this.width--;
                    }
                }

                if ((this.height % 16) != 0)
                {
                    session.GetProfile().IsVideoAutoResizeMod16();
                }
            }

            if (session.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720")
            {
                if (this.width <= 1280 && this.height <= 720)
                {
                    this.width = 0;
                    this.height = 0;
                    return;
                }

                if ((aspectratio == 1.333))
                {
                    this.width = 960;
                    this.height = 720;
                }
                else if ((aspectratio == 1.778))
                {
                    this.width = 1280;
                    this.height = 720;
                }
                else
                {
                    this.height = ((this.height * 1280) / this.width);
                    this.width = 1280;
                    if ((this.height % 2) != 0) this.height--;

                    if (this.height > 720)
                    {
                        this.width = ((this.width * 720) / this.height);
                        this.height = 720;
                        if ((this.width % 2) != 0) this.width--;
                    }
                }

                if ((this.height % 16) != 0)
                {
                    session.GetProfile().IsVideoAutoResizeMod16();
                }
            }

            if (session.GetProfile().GetVideoAutoResizeMaxRes() == "720x480")
            {
                if (this.width <= 720 && this.height <= 480)
                {
                    this.width = 0;
                    this.height = 0;
                    return;
                }

                if ((aspectratio == 1.333))
                {
                    this.width = 640;
                    this.height = 480;
                }
                else if ((aspectratio == 1.778))
                {
                    this.width = 640;
                    this.height = 360;
                }
                else
                {
                    this.height = ((this.height * 720) / this.width);
                    this.width = 720;
                    if ((this.height % 2) != 0) this.height--;

                    if (this.height > 480)
                    {
                        this.width = ((this.width * 480) / this.height);
                        this.height = 480;
                        if ((this.width % 2) != 0) this.width--;
                    }
                }

                // For 16:9 at this maximum, 640x360 has a height that is not a multiple of 16 (360
                // = 22*16 + 8), so with mod16 on it becomes 624x352.
                if (((this.height % 16) != 0) && session.GetProfile().IsVideoAutoResizeMod16() && aspectratio == 1.778)
                {
                    this.width = 624;
                    this.height = 352;
                }
            }

            if (session.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (this.width <= 320 && this.height <= 240)
                {
                    this.width = 0;
                    this.height = 0;
                    return;
                }

                if ((aspectratio == 1.333))
                {
                    this.width = 320;
                    this.height = 240;
                }
                else if ((aspectratio == 1.778))
                {
                    this.width = 320;
                    this.height = 180;
                }
                else
                {
                    this.height = ((this.height * 320) / this.width);
                    this.width = 320;
                    if ((this.height % 2) != 0) this.height--;

                    if (this.height > 240)
                    {
                        this.width = ((this.width * 240) / this.height);
                        this.height = 240;
                        if ((this.width % 2) != 0) this.width--;
                    }
                }

                // Likewise 320x180 becomes 368x208 here, but only when the total-pixels option is
                // also on.
                if (((this.height % 16) != 0) && session.GetProfile().IsVideoAutoResizeMod16() && aspectratio == 1.778 && session.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    this.width = 368;
                    this.height = 208;
                }
            }

            // These messages appear only when the size was changed or the maximum string matched
            // none of the four, since the fit checks return first.
            session.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            session.SetStatus("MSG - Converter - New Width:" + this.width + " | New Height: " + this.height);
        }

        /// <summary>
        /// Reads FFmpeg console output: a Duration line sets the length only when MediaInfo left it
        /// at 0, and each line beginning "frame" updates the GUI counters, the progress percentage,
        /// the notification text and the time-left estimate.
        /// </summary>
        private void GetDataFromFFmpeg(String line)
        {
            // Duration is read only while videolength is 0; an unreadable value falls back to 7200
            // seconds so a percentage can still be computed, and a nonzero profile duration
            // overrides either.
            if (this.videolength == 0 && line.StartsWith("  Duration"))
            {
                session.SetGuiTitle("Converting " + this.session.GetQueueItem().GetTitle());

                Match match = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);

                try
                {
                    this.videolength = (Double.Parse(match.Groups[1].Value) * 60.0 * 60.0) + (Double.Parse(match.Groups[2].Value) * 60.0) + Double.Parse(match.Groups[3].Value);
                }
                catch (Exception)
                {
                    this.session.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    this.videolength = 7200;
                }

                if (this.session.GetProfile().GetDuration() != 0)
                    this.videolength = this.session.GetProfile().GetDuration();

                this.session.SetStatus("MSG - FFmpeg - Video Length is " + this.videolength.ToString() + "s");
            }

            if (line.StartsWith("frame"))
            {
                try
                {
                    session.SetGuiLabel("1");


                    // Frame, size, bitrate and time are read with separate patterns; a pattern
                    // that misses yields an empty group, so that GUI field shows an empty or
                    // partial value.
                    Match match = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    session.SetGuiMessage(match.Groups[1].Value);

                    match = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    session.SetGuiWarning(match.Groups[1].Value + "kB");

                    match = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    session.ShowGuiError(match.Groups[1].Value + "." + match.Groups[2].Value);

                    // E.g. "time=125.4" gives whole seconds 125 and a single tenths digit 4,
                    // combined below as 125.4.
                    match = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    session.SetGuiDetail(match.Groups[1].Value + "." + match.Groups[2].Value + "s");

                    double currentposition = Double.Parse(match.Groups[1].Value) + (Double.Parse(match.Groups[2].Value) * 0.1);

                    // Clamping to the total length keeps the percentage at or below 100.
                    if (currentposition > this.videolength) currentposition = this.videolength;

                    // progress bar integer calculation (if total length is 1 hour, and current position is 30 minutes, then total length / current position gives me 2.  I then divide 100 by 2 to give me 50 which is a percentage.
                    int position = (int)((currentposition / this.videolength) * 100.0);
                    // E.g. 62.7 seconds of a 125.4-second video gives 50.
                    session.SetGuiProgress(position);

                    // sets the text in the notifion bar
                    String message = "Converting: ";

                    // Titles longer than 30 characters are cut to their first 30 for the
                    // notification text.
                    if (session.GetQueueItem().GetTitle().Length > 30)
                        message = message + session.GetQueueItem().GetTitle().Substring(0, 30);
                    else
                        message = message + session.GetQueueItem().GetTitle();

                    message = message + " - " + position.ToString() + "%";

                    session.ShowGuiNotice(message);

                    int remaining;
                    DateTime end = DateTime.Now;
                    TimeSpan diff = end.Subtract(start); //calculate the total time taken

                    // kind of like an algebra problem to find out how many seconds left until conversion finished.  
                    remaining = (int)(((this.videolength - currentposition) / currentposition) * diff.TotalSeconds);

                    // E.g. a 600-second video at position 150 after 60 seconds elapsed gives
                    // (450/150)*60 = 180, shown as 00:03:00; the elapsed time counts from
                    // construction, so it includes the MediaInfo step.
                    TimeSpan timeLeft = new TimeSpan(0, 0, remaining);

                    session.AppendGuiOutput(timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00"));

                    
                }
                catch (Exception exception)
                {
                    // An exception on one status line is logged as ERROR 1000 and parsing
                    // continues with the next line.
                    this.session.SetStatus("ERROR 1000 - " + exception.ToString());
                }
            }
        }
    }
}
