/*
 * Runs a queued video through three stages for the PSP profile family: a MediaInfo batch probe, an
 * FFmpeg encode and an FFmpeg thumbnail grab. The overrides forward to private methods keyed by an
 * integer state, and NextState moves from MEDIAINFO to FFMPEG to THUMBNAIL to FINISHED. Console
 * lines are sent by state to parsers that fill shared fields: length, width, height, aspect and
 * framerate. The argument builders later read those fields, so the probe must finish before the
 * FFmpeg arguments are built. OUTPUT is fixed in the constructor, and the .avs script and
 * thumbnail paths are derived from it. All status and progress goes through the EncodingJob.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;

using Zalnetra.ShellProcess;
using Zalnetra.CommandLine;

namespace Zalnetra.Conversion.Video.EncoderFlows.PSP
{
    class PspEncoderFlow2 : EncoderBase
    {
        /**
         * Constants
         */

        const string PROFILE_FAMILY = "PSP";
        /// <summary>
        /// Video codec names compared with the profile. Both select the .mp4 extension and the mp4
        /// container, and they decide which -vcodec FFmpeg receives.
        /// </summary>
        const string PROFILE_MENU = "MPEG-4";
        const string PROFILE_MENU_H264 = "MPEG-4 AVC";
        const string PROFILE_PSPMP4CBP = "Simple Profile";
        const string PROFILE_PSPH264 = "Baseline Profile";
        const string PROFILE_UNRESTRICT = "Unrestricted";
        /// <summary>
        /// Only this exact profile video level adds -level 13 to the FFmpeg command, and only when
        /// the job reports no engine error.
        /// </summary>
        const string PROFILE_PSPH264MINLVL = "Level 1.3";
        /// <summary>
        /// This audio codec name adds -acodec aac; any other audio codec adds no -acodec flag.
        /// </summary>
        const string PROFILE_AACAUDIO = "AAC-LC";

        /// <summary>
        /// Stage numbers passed in and out of the state methods. NextState walks 1, 2, 3 and then
        /// 0, and returns -1 when the probe has not yet finished.
        /// </summary>
        const int STATE_FINISHED = 0;
        const int STATE_MEDIAINFO = 1;
        const int STATE_FFMPEG = 2;
        const int STATE_THUMBNAIL = 3;

        /**
         * Private Members
         */

        DateTime start;
        /// <summary>
        /// Full path of the encoded file, fixed in the constructor. The .avs script and thumbnail
        /// paths are made by trimming characters off its end, so the shape of its suffix matters.
        /// </summary>
        string OUTPUT;

        /// <summary>
        /// Probe results shared between the parsers and the argument builders. -1 means the value
        /// has not been read yet. The MediaInfo summary line turns any remaining -1 into 0, and
        /// from then on 0 means unknown.
        /// </summary>
        double totlength;
        /// <summary>
        /// After the probe, a w or h of 0 means there is no computed size, so FFmpegArguments falls
        /// back to the profile's dimensions.
        /// </summary>
        int w;
        int h;
        double aspectratio;
        double framerate;

        /// <summary>
        /// MediaInfoFinished is set once the summary line has been handled. OutOfOrder records that
        /// NextState was asked to leave the probe stage before that, so the summary handler can
        /// call the probe stage again.
        /// </summary>
        bool MediaInfoFinished;
        bool OutOfOrder;

        /// <summary>
        /// Job context supplying the profile, queue item, tool paths and all status and GUI output.
        /// </summary>
        EncodingJob wopr;

        /// <summary>
        /// Builds OUTPUT from the engine path, the queue item title and .mp4 for either MPEG-4
        /// codec name; any other codec gets no extension. For example, engine path C:\out and title
        /// clip give C:\out\clip.mp4.
        /// </summary>
        public PspEncoderFlow2( EncodingJob session)
        {

            string extension = "";

            if (session.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
            {
                extension = ".mp4";
            }
            
            if (session.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
            {
                extension = ".mp4";
            }

            wopr = session;

            start = DateTime.Now;
            OUTPUT = wopr.ResolveEnginePath(PspEncoderFlow2.PROFILE_FAMILY, wopr.GetProfile().GetVideoCodec()) + "\\" + wopr.GetQueueItem().GetTitle() + extension;

            // When the job reports an engine error, the title is replaced. The file name becomes
            // M4V or MAQ, chosen by codec, followed by wopr.GetEngineLog() and the same extension.
            if (wopr.HasEngineError())
            {
                OUTPUT = wopr.ResolveEnginePath(PspEncoderFlow2.PROFILE_FAMILY, wopr.GetProfile().GetVideoCodec()) + "\\";

                if (session.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
                {
                    OUTPUT += "M4V";
                }

                if (session.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
                {
                    OUTPUT += "MAQ";
                }

                OUTPUT += wopr.GetEngineLog() + extension;
            }

            // All probe values start at -1 so the summary line can tell which ones MediaInfo never
            // reported.
            totlength = -1;
            w = -1;
            h = -1;
            aspectratio = -1;
            framerate = -1;

            MediaInfoFinished = false;
            OutOfOrder = false;
        }

        /// <summary>
        /// These overrides only forward to the private stage methods; the caller supplies the
        /// current state on every call.
        /// </summary>
        public override String getExecutable(int state)
        {
            return GetStateExecutable(state);
        }

        public override String getExecutableArguements(int state)
        {
            return GetStateArguments(state);
        }

        public override int ChangeState(int state)
        {
            return NextState(state);
        }

        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// Cancelling removes the partial encoded file at OUTPUT.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();
        }

        /// <summary>
        /// Finishing removes only the generated .avs script and leaves the encoded file and
        /// thumbnail in place.
        /// </summary>
        public override void FinishedEncoding()
        {
            DeleteAvisynthScript();
        }

        /// <summary>
        /// Maps a stage to its program path under the folder returned by wopr.GetGuiTitle(). The
        /// two FFmpeg stages share one binary and differ only in their arguments. Any other state,
        /// including FINISHED, gives an empty string.
        /// </summary>
        private string GetStateExecutable(int state)
        {
            string executable = "";

            switch (state)
            {
                case STATE_MEDIAINFO:
                    executable = wopr.GetGuiTitle() + "\\Tools\\MediaInfo\\mediainfobatch.bat";
                    break;

                case STATE_FFMPEG:
                    executable = wopr.GetGuiTitle() + "\\Tools\\FFmpeg_MH\\ffmpeg.exe";
                    break;

                case STATE_THUMBNAIL:
                    executable = wopr.GetGuiTitle() + "\\Tools\\FFmpeg_MH\\ffmpeg.exe";
                    break;

            }

            return executable;
        }

        /// <summary>
        /// Only the three working stages get arguments; any other state yields an empty string,
        /// matching GetStateExecutable.
        /// </summary>
        private string GetStateArguments(int state)
        {
            string arguements = "";

            switch (state)
            {
                case STATE_MEDIAINFO:
                case STATE_FFMPEG:
                case STATE_THUMBNAIL:
                    arguements = BuildArguments(state);
                    break;

            }

            return arguements;
        }

        /// <summary>
        /// The probe stage cannot advance until its summary line has been parsed. If asked early,
        /// this flags OutOfOrder and returns -1 instead of a stage, and ParseMediaInfoLine later
        /// calls wopr.RunProcess(STATE_MEDIAINFO) once the summary arrives. FFMPEG and THUMBNAIL
        /// advance without conditions.
        /// </summary>
        private int NextState(int state)
        {
            switch (state)
            {
                case STATE_MEDIAINFO:
                    if (MediaInfoFinished == false)
                    {
                        OutOfOrder = true;
                        return -1;
                    }
                    else
                    {
                        return STATE_FFMPEG;
                    }

                case STATE_FFMPEG:
                    return STATE_THUMBNAIL;

                case STATE_THUMBNAIL:
                    return STATE_FINISHED;

            }

            // FINISHED and any unknown state map to themselves.
            return state;
        }

        private string BuildArguments(int state)
        {

            switch (state)
            {
                case STATE_MEDIAINFO:
                    return MediaInfoArguments();

                case STATE_FFMPEG:
                    return FFmpegArguments();

                case STATE_THUMBNAIL:
                    return ThumbnailArguments();

            }

            return "";
        }

        /// <summary>
        /// Sends one console line to the parser for its stage, then shows the elapsed time since
        /// construction as HH:MM:SS.
        /// </summary>
        private void ParseLine(int state, string theinputfile, string line)
        {
            // Output from the MediaInfo batch file is always parsed as probe output, whatever
            // state the caller passes. Probe lines therefore still reach ParseMediaInfoLine after
            // the state has moved on.
            if (theinputfile.EndsWith("mediainfobatch.bat"))
            {
                state = STATE_MEDIAINFO;
            }

            switch (state)
            {
                case STATE_MEDIAINFO:
                    ParseMediaInfoLine(line);
                    break;

                case STATE_FFMPEG:
                    ParseFFmpegLine(line);
                    break;

                case STATE_THUMBNAIL:
                    ParseThumbnailLine(line);
                    break;

            }

            DateTime stop = DateTime.Now;

            TimeSpan interval = stop.Subtract(start);

            // Only Hours, Minutes and Seconds are printed, so a run of 25h 3m 4s shows 01:03:04.
            wopr.WriteGuiOutput(interval.Hours.ToString("00") + ":" + interval.Minutes.ToString("00") + ":" + interval.Seconds.ToString("00"));


        }

        /// <summary>
        /// A failed delete is caught and reported as two warnings instead of being thrown, so
        /// cancellation carries on.
        /// </summary>
        public void DeleteOutputFile()
        {
            string filename = OUTPUT;

            try
            {
                wopr.ShowInfo("DELETE: " + filename);
                FileDeleter.DeleteFile(filename);
            }
            catch (Exception ex)
            {
                wopr.ShowWarning("ERROR 0002 - Could not delete the following file: " + filename);
                wopr.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
            }
        }

        public void DeleteAvisynthScript()
        {
            // Runs only with AviSynth enabled, because only then does the probe stage call
            // WriteAviSynthScript.
            if (wopr.GetProfile().IsVideoAviSynthEnabled()) // Generation DirectShow AviSynth Script
            {
                string filename = OUTPUT;
                // Uses the same four-character trim as WriteAviSynthScript and FFmpegArguments, so
                // the deleted script is the one that was written and encoded from; for example,
                // C:\out\clip.mp4 becomes C:\out\clip.avs.
                filename = filename.Substring(0, filename.Length - 4) + ".avs";
                try
                {
                    wopr.ShowInfo("DELETE: " + filename);
                    FileDeleter.DeleteFile(filename);
                }
                catch (Exception ex)
                {
                    wopr.ShowWarning("ERROR 0002 - Could not delete the following file: " + filename);
                    wopr.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
                }
            }
        }

        /**
         * MEDIAINFO
         */

        private string MediaInfoArguments()
        {
            string arguements = "";

            // The batch file receives three quoted arguments: the MediaInfo.exe path, the
            // parameters.txt path and the input file.
            arguements = "\"" + wopr.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";

            arguements += "\"" + wopr.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";

            // The input path is substituted after assembly, so it goes in verbatim between the
            // quotes.
            arguements = arguements.Replace("<%inputfile%>", wopr.GetQueueItem().GetFile());

            return arguements;
        }

        /**
         * FFmpeg
         */

        private string FFmpegArguments()
        {
            // Builds the encode command in two passes. First, a template is built whose optional
            // flags are chosen from the profile and the probe fields, with values left as <%name%>
            // placeholders. Then a run of Replace calls fills them in. Replace leaves the string
            // alone when a placeholder is absent, so every fill runs whether or not its flag was
            // added.
            string arguements = "";

            // -y lets FFmpeg overwrite an existing output file without asking.
            arguements = "-y -i \"<%inputfile%>\" ";

            // Container Format
            if (wopr.HasEngineError())
            {
                // An engine error forces the psp muxer whatever the codec. Otherwise both MPEG-4
                // codec names select mp4, and any other codec gets no -f.
                arguements += "-f psp ";
            }
            else if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
            {
                arguements += "-f mp4 ";
            }
            else if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
            {
                arguements += "-f mp4 ";
            } 

            // Title and Timestamp
            if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU || wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
            {
                // The timestamp is the moment these arguments are built, not any date taken from
                // the source.
                arguements = arguements + "-title \"<%title%>\" -timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // Video Codec
            if ((wopr.GetQueueItem().GetFile().EndsWith(".avs") || wopr.GetProfile().IsVideoAviSynthEnabled()) == true)
            {
                // With an .avs input or AviSynth enabled, MPEG-4 uses the mpeg4 encoder; direct
                // inputs use xvid. The h264 choice below applies in either case.
                if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
                {
                    arguements += "-vcodec mpeg4 ";
                }
            }
            else
            {
               
                if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
                {
                    arguements += "-vcodec xvid ";
                }
            }

            if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
            {
                arguements += "-vcodec h264 ";
            }
            
            // PSP Level
            if (!wopr.HasEngineError())
            {
                if (wopr.GetProfile().GetVideoLevel() == PspEncoderFlow2.PROFILE_PSPH264MINLVL)
                {
                    arguements += "-level 13 ";
                }
            }

            // Video Scaling - Cropping
            if (wopr.GetProfile().HasVideoCrop())
            {
                // Crop and pad values go in as placeholders and are filled further down from the
                // profile's per-side values.
                arguements += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            // Video Scaling - Padding
            if (wopr.GetProfile().HasVideoPad())
            {
                arguements += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // Video Scaling - Resizing
            if (wopr.GetProfile().HasVideoDimensions() || (w != 0 && h != 0))
            {
                // -s is added when the profile sets dimensions or when the probe and AutoResize
                // left a nonzero size. The fill below prefers w x h and falls back to the
                // profile's width and height.
                arguements += "-s <%resolution%> ";
            }

            // Video Framerate
            if (wopr.GetProfile().IsVideoAutoFramerateEnabled() && (this.framerate != 0)) // AutoFPS
            {
                // Auto framerate maps only two exact probed rates: 23.976 becomes 24000/1001 and
                // 29.97 becomes 30000/1001. Any other detected rate adds no -r, and because of the
                // else the profile's fixed framerate is not used either.
                wopr.SetStatus("MSG - Converter - Automatically Generating Framerate");

                if (this.framerate == 23.976)
                {
                    arguements += "-r 24000/1001 ";
                }

                if (this.framerate == 29.97)
                {
                    arguements += "-r 30000/1001 ";
                }
            }
            else if (wopr.GetProfile().GetVideoFramerate() != 0)
            {
                arguements += "-r <%framerate%> ";
            }

            // Video Bitrate
            if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264)
            {
                // H.264 sets both -b and -bt to the profile bitrate, while MPEG-4 sets only -b;
                // both are written with the k suffix.
                arguements += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }

            if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU)
            {
                arguements += "-b <%vbitrate%>k ";
            }
            

            // Video Aspect Ratio
            if (wopr.GetProfile().GetVideoAspectRatio() != "Original")
            {
                // Any value other than the literal Original is passed straight through as the
                // -aspect value.
                arguements += "-aspect <%aspect%> ";
            }

            // Crop - Video Sync
            if (wopr.GetProfile().GetPosition() != 0)
            {
                // For position, duration, buffer size, minimum and maximum rate and keyframe
                // interval, zero means unset; each flag is added only when its value is nonzero.
                arguements += "-ss <%position%> ";
            }

            // Video Trim
            if (wopr.GetProfile().GetDuration() != 0)
            {
                arguements += "-t <%duration%> ";
            }

            // Buffer Size
            if (wopr.GetProfile().GetVideoBufferSize() != 0)
            {
                arguements += "-bufsize <%bufsize%>k ";
            }

            // Minimum Bitrate
            if (wopr.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                arguements += "-minrate <%minrate%>k ";
            }

            // Maximum Bitrate
            if (wopr.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                arguements += "-maxrate <%maxrate%>k ";
            }

            // Keyframe Interval
            if (wopr.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                arguements += "-g <%keyint%> ";
            }

            // H264 Settings
            if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264 && wopr.GetProfile().IsVideoCabac())
            {
                // H.264 always gets an explicit -coder: 1 when the profile enables CABAC, 0
                // otherwise.
                arguements += "-coder 1 ";
            }
            else if (wopr.GetProfile().GetVideoCodec() == PspEncoderFlow2.PROFILE_MENU_H264 && !wopr.GetProfile().IsVideoCabac())
            {
                arguements += "-coder 0 ";
            }

            // Video Additional Settings
            if (wopr.GetProfile().GetVideoCli() != "")
            {
                // Free-form profile text, inserted unchanged at this point in the command.
                arguements += "<%videocli%> ";
            }

            // Video Threads
            if (wopr.GetProfile().GetVideoThreads() != 1)
            {
                // -threads is left out when the profile asks for exactly one thread.
                arguements += "-threads <%threads%> ";
            }

            // Audio Codec
            if (wopr.GetProfile().GetAudioCodec() == PspEncoderFlow2.PROFILE_AACAUDIO)
            {
                arguements += "-acodec aac ";
            }

            // Audio Channels
            if (wopr.GetProfile().GetAudioChannels() != 0)
            {
                // -ac takes the profile's channel count through the <%stereo%> placeholder.
                arguements += "-ac <%stereo%> ";
            }

            // Audio Samplerate
            if (wopr.GetProfile().GetAudioSampleRate() != 0)
            {
                arguements += "-ar <%samplerate%> ";
            }

            // Audio Bitrate
            arguements += "-ab <%abitrate%>k ";
            // Volume
            if (wopr.GetProfile().GetAudioVolume() != 100)
            {
                // A volume of 100 adds nothing; other values are converted to FFmpeg's 256-based
                // scale below.
                arguements += "-vol <%volume%> ";
            }

            // FFmpeg Additional Settings
            if (wopr.GetProfile().GetAudioCli() != "")
            {
                arguements += "<%audiocli%> ";
            }

            // The output path is always the last argument.
            arguements += "\"<%outputfile%>\"";

            string avsfile;

            // AviSynth
            if (wopr.GetProfile().IsVideoAviSynthEnabled())
            {
                // With AviSynth enabled, FFmpeg reads the script written during the probe rather
                // than the source file. The script path is OUTPUT with its last four characters
                // replaced by .avs.
                avsfile = OUTPUT;
                avsfile = avsfile.Substring(0, avsfile.Length - 4) + ".avs";
                arguements = arguements.Replace("<%inputfile%>", avsfile);
            }
            else
            {
                arguements = arguements.Replace("<%inputfile%>", wopr.GetQueueItem().GetFile());
            }

            arguements = arguements.Replace("<%title%>", wopr.GetQueueItem().GetTitle());

            arguements = arguements.Replace("<%vbitrate%>", wopr.GetProfile().GetVideoBitrate().ToString());

            // Uses w x h from the probe and AutoResize when both are nonzero, for example 320x176;
            // otherwise it uses the profile's size.
            if (w != 0 && h != 0)
            {
                arguements = arguements.Replace("<%resolution%>", w + "x" + h);
            }
            else
            {
                arguements = arguements.Replace("<%resolution%>", wopr.GetProfile().GetVideoWidth().ToString() + "x" + wopr.GetProfile().GetVideoHeight().ToString());
            }

            arguements = arguements.Replace("<%aspect%>", wopr.GetProfile().GetVideoAspectRatio());

            // en-US formatting keeps a decimal point in the framerate, for example 29.97 rather
            // than 29,97 under a comma-decimal culture.
            CultureInfo myci = new CultureInfo("en-US");
            NumberFormatInfo mynfi = myci.NumberFormat;

            string fps = wopr.GetProfile().GetVideoFramerate().ToString(mynfi);

            arguements = arguements.Replace("<%framerate%>", fps);

            arguements = arguements.Replace("<%croptop%>", wopr.GetProfile().GetVideoCropTop().ToString());

            arguements = arguements.Replace("<%cropbottom%>", wopr.GetProfile().GetVideoCropBottom().ToString());

            arguements = arguements.Replace("<%cropleft%>", wopr.GetProfile().GetVideoCropLeft().ToString());

            arguements = arguements.Replace("<%cropright%>", wopr.GetProfile().GetVideoCropRight().ToString());

            arguements = arguements.Replace("<%padtop%>", wopr.GetProfile().GetVideoPadTop().ToString());

            arguements = arguements.Replace("<%padbottom%>", wopr.GetProfile().GetVideoPadBottom().ToString());

            arguements = arguements.Replace("<%padleft%>", wopr.GetProfile().GetVideoPadLeft().ToString());

            arguements = arguements.Replace("<%padright%>", wopr.GetProfile().GetVideoPadRight().ToString());

            arguements = arguements.Replace("<%bufsize%>", wopr.GetProfile().GetVideoBufferSize().ToString());

            arguements = arguements.Replace("<%minrate%>", wopr.GetProfile().GetVideoMinimumBitrate().ToString());

            arguements = arguements.Replace("<%maxrate%>", wopr.GetProfile().GetVideoMaximumBitrate().ToString());

            arguements = arguements.Replace("<%keyint%>", wopr.GetProfile().GetVideoKeyframeInterval().ToString());

            arguements = arguements.Replace("<%videocli%>", wopr.GetProfile().GetVideoCli());

            arguements = arguements.Replace("<%threads%>", wopr.GetProfile().GetVideoThreads().ToString());

            arguements = arguements.Replace("<%position%>", wopr.GetProfile().GetPosition().ToString());

            arguements = arguements.Replace("<%duration%>", wopr.GetProfile().GetDuration().ToString());
            int abitrate = wopr.GetProfile().GetAudioBitrate();
            arguements = arguements.Replace("<%abitrate%>", abitrate.ToString());
            
            arguements = arguements.Replace("<%stereo%>", wopr.GetProfile().GetAudioChannels().ToString());

            arguements = arguements.Replace("<%samplerate%>", wopr.GetProfile().GetAudioSampleRate().ToString());

            // Scales the percentage so that 100 maps to 256, truncating the result: 150 gives 384,
            // 75 gives 192, and 33 gives 84 (from 84.48).
            double vol = ((wopr.GetProfile().GetAudioVolume() / 100.0) * 256.0);
            int volume = (int)vol;
            arguements = arguements.Replace("<%volume%>", volume.ToString());
            arguements = arguements.Replace("<%audiocli%>", wopr.GetProfile().GetAudioCli());

            // The output path is filled last.
            arguements = arguements.Replace("<%outputfile%>", OUTPUT);

            return arguements;
        }

        /**
         * ThumbnailCreater
         */

        private string ThumbnailArguments()
        {
            // Grabs one 160x120 frame 20 seconds into the queue item's original file, not the
            // encoded output, with audio disabled. The name drops OUTPUT's last three characters
            // and adds jpg, so clip.mp4 gives clip.jpg.
            string arguements = "";

            // Sample :: ffmpeg -i 3500.f4v -f image2 -ss 00:01:10 -vframes 1 -s 160x120 -an 3500-thumb.jpg

            string thumbnail = OUTPUT.Substring(0, OUTPUT.Length - 3) + "jpg";

            // this is used specifically for MAQ files (PSP mp4 Set's Thumbnail to a jpg)
            if (wopr.HasEngineError())
            {
                // Under an engine error the thumbnail takes the thm extension instead, for example
                // clip.thm. -f image2 makes FFmpeg write an image whatever the extension.
                thumbnail = OUTPUT.Substring(0, OUTPUT.Length - 3) + "thm";
            }

            arguements = "-y -i \"<%inputfile%>\" ";

            arguements += "-f image2 -ss 20 -vframes 1 -s 160x120 -an ";

            arguements += "\"<%outputfile%>\"";

            arguements = arguements.Replace("<%inputfile%>", wopr.GetQueueItem().GetFile());

            arguements = arguements.Replace("<%outputfile%>", thumbnail);

            return arguements;
        }

        /**
         * MediaInfo Parser
         */

        private void ParseMediaInfoLine(string consoleline)
        {
            // Each probe line is a Key=value pair picked out by its prefix. A field that cannot be
            // parsed becomes 0 and a status message is logged. The MediaInfo Command line line
            // acts as the end marker that finalizes all fields.
            if (consoleline.StartsWith("PlayTime"))
            {
                wopr.SetGuiTitle("Accessing Video Properties");

                // The dot in the pattern matches any character and the fraction group is ignored,
                // so PlayTime=01:02:03.456 gives 3600 + 120 + 3 = 3723 seconds. With no match the
                // groups are empty, double.Parse throws, and the length becomes 0.
                Match m = Regex.Match(consoleline, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    totlength = double.Parse(m.Groups[1].Value) * 60 * 60 + double.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    totlength = 0;
                }

                // A nonzero profile duration overrides the probed length, so progress is measured
                // against the trimmed span.
                if (wopr.GetProfile().GetDuration() != 0)
                {
                    totlength = wopr.GetProfile().GetDuration();
                }
            }

            if (consoleline.StartsWith("Width"))
            {
                Match m = Regex.Match(consoleline, @"Width=(\d+)", RegexOptions.Compiled);

                try
                {
                    w = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    w = 0;
                }
            }

            if (consoleline.StartsWith("Height"))
            {
                Match m = Regex.Match(consoleline, @"Height=(\d+)", RegexOptions.Compiled);

                try
                {
                    h = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    h = 0;
                }
            }

            if (consoleline.StartsWith("AspectRatio"))
            {
                Match m = Regex.Match(consoleline, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    // The integer part plus ToFraction of the digits after the separator:
                    // AspectRatio=1.778 gives 1 + 0.778.
                    aspectratio = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    aspectratio = 0;
                }
            }

            if (consoleline.StartsWith("FrameRate"))
            {
                Match m = Regex.Match(consoleline, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);

                try
                {
                    // FrameRate=23.976 gives 23 + 0.976. The auto-framerate checks later compare
                    // this value with the exact literals 23.976 and 29.97.
                    framerate = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    framerate = 0;
                }
            }

            // Treated as the end of the probe. It logs the collected values, turns leftover -1
            // values into 0, writes the AviSynth script and applies AutoResize, and only then sets
            // MediaInfoFinished. Fields arriving after this line are still stored but miss this
            // processing.
            if (consoleline.StartsWith("MediaInfo Command line"))
            {
                wopr.SetGuiTitle("Converting " + wopr.GetQueueItem().GetTitle());
                wopr.SetGuiProgress(0);

                wopr.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                wopr.SetStatus("MSG - Converter - Version: " + wopr.GetGuiStatus());
                wopr.SetStatus("MSG - Converter - Profile: " + wopr.GetProfile().GetName());

                wopr.SetStatus("MSG - MediaInfo - Length: " + totlength.ToString() + "s");
                wopr.SetStatus("MSG - MediaInfo - Width: " + w.ToString() + " pixels");
                wopr.SetStatus("MSG - MediaInfo - Height: " + h.ToString() + " pixels");
                wopr.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectratio.ToString());
                wopr.SetStatus("MSG - MediaInfo - Framerate: " + framerate.ToString() + " fps");

                // Only a dimension that was never reported counts as missing. One that failed to
                // parse is already 0 and does not trigger the max-resolution fallback below.
                bool resolutionnotfound = false;

                if (w == -1 || h == -1)
                {
                    resolutionnotfound = true;
                }

                if (totlength == -1)
                    totlength = 0;

                if (w == -1)
                    w = 0;

                if (h == -1)
                    h = 0;

                if (aspectratio == -1)
                    aspectratio = 0;

                if (framerate == -1)
                    framerate = 0;

                // Written here so the script exists before NextState lets the FFmpeg stage start.
                if (wopr.GetProfile().IsVideoAviSynthEnabled()) // Generation DirectShow Avisynth
                {
                    WriteAviSynthScript();
                }

                if (wopr.GetProfile().IsVideoAutoResizeEnabled())
                {
                    AutoResize(aspectratio);
                }
                else
                {
                    // Without AutoResize the probed size is cleared, so any -s comes only from the
                    // profile's dimensions.
                    w = 0;
                    h = 0;
                }

                // Here AutoResize has already returned early because w and h are 0. The profile's
                // max resolution string is split on x, so 320x240 gives w 320 and h 240, and a
                // malformed string leaves both at 0.
                if (resolutionnotfound && wopr.GetProfile().IsVideoAutoResizeEnabled())
                {
                    wopr.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");

                    var resolution = wopr.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        w = int.Parse(resolution[0]);
                        h = int.Parse(resolution[1]);

                        wopr.SetStatus("MSG - Converter - Width: " + w.ToString() + " pixels");
                        wopr.SetStatus("MSG - Converter - Height: " + h.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        wopr.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        w = 0;
                        h = 0;
                    }
                }

                // Set only after every field is final, because NextState checks it before allowing
                // the move to FFmpeg.
                MediaInfoFinished = true;

                // If NextState was called too early, the flag is cleared and wopr.RunProcess is
                // called with STATE_MEDIAINFO.
                if (OutOfOrder)
                {
                    wopr.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    OutOfOrder = false;
                    wopr.RunProcess(STATE_MEDIAINFO);
                    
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

        /**
         * Directshow AviSynth
         */

        private void WriteAviSynthScript()
        {
            // Writes a one- or two-line script that opens the source through DirectShowSource, at
            // OUTPUT with .avs in place of its last four characters. The fps comes from the probe
            // when auto fps is on and a rate was found. It comes from the manual value when auto
            // fps is off and that value is nonzero, and is left out otherwise. For example:
            // DirectShowSource("C:\in\a.avi", fps=23.976).
            string filename = OUTPUT;
            filename = filename.Substring(0, filename.Length - 4) + ".avs";

            string line1 = "DirectShowSource(\"" + wopr.GetQueueItem().GetFile() + "\"";
            if (wopr.GetProfile().IsVideoAviSynthAutoFps() && framerate != 0)
            {
                // The source rate is written with invariant formatting and always uses a decimal
                // point.
                line1 = line1 + ", fps=" + framerate.ToString(CultureInfo.InvariantCulture);
            }

            if (wopr.GetProfile().IsVideoAviSynthAutoFps() == false && wopr.GetProfile().GetVideoAviSynthManualFps() != 0)
            {
                line1 = line1 + ", fps=" + wopr.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);
            }

            if (wopr.GetProfile().IsVideoAviSynthConvertFps())
                line1 += ", convertfps=true";
            line1 += ")";

            string line2 = "";

            // Uses the same exact-rate mapping as FFmpegArguments: a ChangeFPS second line is
            // added only for 23.976 or 29.97.
            if (wopr.GetProfile().IsVideoAutoFramerateEnabled() && (framerate != 0))
            {
                wopr.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (framerate == 23.976)
                {
                    line2 = "ChangeFPS(24000/1001)";
                }

                if (framerate == 29.97)
                {
                    line2 = "ChangeFPS(30000/1001)";
                }
            }

            wopr.ShowInfo("WRITE: " + filename);
            wopr.SetStatus("Line 1: " + line1);

            if (line2 != "")
            {
                wopr.SetStatus("Line 2: " + line2);
            }

            // StreamWriter replaces any existing file at this path.
            System.IO.TextWriter writer = new StreamWriter(filename);
            writer.WriteLine(line1);

            if (line2 != "")
            {
                writer.WriteLine(line2);
            }
            writer.Close();
        }

        /**
         * AutoResize Max Resolution Calculation
         */
        private void AutoResize(double aspect)
        {
            // Shrinks the probed size to fit the profile's max resolution, and only the 320x240
            // setting is handled. With any other setting, w and h keep the source size, which
            // FFmpegArguments then passes to -s. A source already within 320x240 gets w and h of
            // 0, so the probe supplies no -s.
            if (w == 0 || h == 0)
            {
                return;
            }

            if (wopr.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (w <= 320 && h <= 240)
                {
                    w = 0;
                    h = 0;
                    return;
                }

                // Exact 4:3 and 16:9 aspect values take fixed sizes. Anything else is scaled to
                // width 320 with integer division, cut to an even height, and refit to height 240
                // if still too tall.
                if (aspect == 1.333)
                {
                    w = 320;
                    h = 240;
                }
                else if (aspect == 1.778)
                {
                    w = 320;
                    h = 180;
                }
                else
                {
                    // Example: 720x400 gives h = 128000 / 720 = 177, made even as 176, so 320x176.
                    // A 480x640 source gives h = 426, which exceeds 240, so w = 320 * 240 / 426 =
                    // 180 and h = 240.
                    h = h * 320 / w;
                    w = 320;

                    if ((h % 2) != 0)
                    {
                        h--;
                    }

                    if (h > 240)
                    {
                        w = w * 240 / h;
                        h = 240;

                        if ((w % 2) != 0)
                        {
                            w--;
                        }
                    }
                }

                // Only the fixed 16:9 size reaches this check. 180 is not a multiple of 16, so
                // with both Mod16 and TotalPixels enabled it becomes 368x208.
                if ((h % 16) != 0 && wopr.GetProfile().IsVideoAutoResizeMod16() && (aspect == 1.778) && wopr.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    w = 368;
                    h = 208;
                }
            }

            wopr.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            wopr.SetStatus("MSG - Converter - New Width:" + w + " | New Height: " + h);
        }

        /**
         * FFmpeg Parser
         */

        private void ParseFFmpegLine(string consoleline)
        {
            // FFmpeg's Duration header is used only when the probe left the length at 0; for
            // example, "  Duration: 00:01:30.00" gives 90 seconds. If the header cannot be parsed,
            // a fixed 7200 seconds is assumed, and a nonzero profile duration still overrides
            // both.
            if (totlength == 0 && consoleline.StartsWith("  Duration"))
            {
                wopr.SetGuiTitle("Converting " + wopr.GetQueueItem().GetTitle());

                Match m = Regex.Match(consoleline, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);

                try
                {
                    totlength = double.Parse(m.Groups[1].Value) * 60 * 60 + double.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    wopr.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    totlength = 2 * 60 * 60;
                }

                if (wopr.GetProfile().GetDuration() != 0)
                {
                    totlength = wopr.GetProfile().GetDuration();
                }

                wopr.SetStatus("MSG - FFmpeg - Video Length is " + totlength.ToString() + "s");
            }

            // Progress lines feed separate GUI fields: frame count, size in kB, bitrate and time.
            // Any exception in this block is caught and logged as ERROR 1000, and the line is
            // skipped.
            if (consoleline.StartsWith("frame"))
            {
                try
                {
                    wopr.SetGuiLabel("1");

                    Match m = Regex.Match(consoleline, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    wopr.SetGuiMessage(m.Groups[1].Value);

                    m = Regex.Match(consoleline, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    wopr.SetGuiWarning(m.Groups[1].Value + "kB");

                    m = Regex.Match(consoleline, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    wopr.ShowGuiError(m.Groups[1].Value + "." + m.Groups[2].Value);

                    m = Regex.Match(consoleline, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    wopr.SetGuiDetail(m.Groups[1].Value + "." + m.Groups[2].Value + "s");

                    // time=75.3 gives 75 + 3 * 0.1 = 75.3 s. It is capped at totlength, so against
                    // 90 s the percent is (int)(75.3 / 90 * 100) = 83.
                    double position = double.Parse(m.Groups[1].Value) + double.Parse(m.Groups[2].Value) * .1;
                    if (position > totlength)
                    {
                        position = totlength;
                    }

                    int percent = (int)((position / totlength) * 100);
                    wopr.SetGuiProgress(percent);
                    string line = "Converting: ";
                    // Titles longer than 30 characters are cut to their first 30 for the notice.
                    if (wopr.GetQueueItem().GetTitle().Length > 30)
                    {
                        line += wopr.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        line += wopr.GetQueueItem().GetTitle();
                    }

                    line += " - " + percent.ToString() + "%";
                    wopr.ShowGuiNotice(line);

                    TimeSpan curtimespan;
                    DateTime stop = DateTime.Now;

                    curtimespan = stop.Subtract(start);

                    double remaining = totlength - position;
                    // Scales elapsed wall time by the ratio of remaining to done. With 60 s
                    // elapsed at 75.3 of 90 s, 14.7 / 75.3 * 60 = 11.7, shown as 00:00:11. Elapsed
                    // time counts from construction, so it includes the probe stage.
                    int remainingSeconds = (int)((remaining / position) * curtimespan.TotalSeconds);

                    TimeSpan totalremains = new TimeSpan(0, 0, remainingSeconds);

                    wopr.AppendGuiOutput(totalremains.Hours.ToString("00") + ":" + totalremains.Minutes.ToString("00") + ":" + totalremains.Seconds.ToString("00"));
                }
                catch (Exception ex)
                {
                    wopr.SetStatus("ERROR 1000 - " + ex.ToString());
                }

            }
        }

        /**
         * ThumbnailCreater Parser
         */

        private void ParseThumbnailLine(string consoleline)
        {
            // On FFmpeg's Input header, the progress fields left over from the encode are cleared
            // and the title changes; other thumbnail lines are ignored.
            if (consoleline.StartsWith("Input"))
            {
                wopr.SetGuiMessage("");
                wopr.SetGuiWarning("");
                wopr.ShowGuiError("");
                wopr.SetGuiDetail("");
                wopr.AppendGuiOutput("");
                wopr.SetGuiTitle("Creating Thumbnail");
            }
        }
    }
}
