/*
 * Runs one external ffmpeg step that converts a session's input into an AVI with MJPEG video for
 * the Wii profile. State 1 maps to the bundled ffmpeg.exe and an argument string built from
 * profile settings, and after it the state moves to 0. Console lines are parsed first for the
 * total duration and then for frame progress. That progress updates counters, percent, time left
 * and elapsed time on the shared session. The output path is chosen in the constructor and is
 * deleted when encoding is canceled.
 */
using System;
using System.Text;
using System.IO;
using Zalnetra.ShellProcess;
using System.Windows.Forms;


namespace Zalnetra.Conversion.Video.EncoderFlows.Wii
{
    class WiiMjpegEncoderFlow : EncoderFlow
    {
        private const string PRODUCT = "Wii";
        private const string VIDEO_MJPEG = "MJPEG";
        private const string AUDIO_WAV = "WAV";

        /// <summary>
        /// Captured at construction; FPS, time left and elapsed time are all measured against this
        /// moment.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Target file path, built once; the command's output token and the delete on cancel both
        /// use it.
        /// </summary>
        private string outputFile;
        /// <summary>
        /// Input length in seconds from the Duration line, or 108000 if parsing fails; the percent
        /// and time-left math divides by it.
        /// </summary>
        private double totTime;

        private ConversionSession m_session;

        /// <summary>
        /// The extension is .avi only when VideoCodec is exactly "MJPEG"; otherwise the file name
        /// is used bare inside the generated Wii/codec folder.
        /// </summary>
        public WiiMjpegEncoderFlow(ConversionSession session)
        {
            string extension = "";
            if (session.Profile.VideoCodec == WiiMjpegEncoderFlow.VIDEO_MJPEG)
            {
                extension = ".avi";
            }
            this.m_session = session;
            this.startTime = DateTime.Now;

            this.outputFile = this.m_session.getGeneratedOutputFile(WiiMjpegEncoderFlow.PRODUCT, this.m_session.Profile.VideoCodec)
                    + @"\" + this.m_session.File.Name + extension;
        }

        public override string getExecutable(int state)
        {
            return getFFmpegExec(state);
        }

        public override string getExecutableArguements(int state)
        {
            return this.buildArguments(state);
        }

        /// <summary>
        /// Only state 1 exists here: it advances to 0, and other values pass through unchanged.
        /// </summary>
        public override int ChangeState(int state)
        {
            return changeFFmpegState(state);
        }

        public override void ParseConsoleLine(int state, string line)
        {
            parseConsoleFFmpeg(state, line);
        }

        /// <summary>
        /// Cancel removes the partial output; success leaves it in place because FinishedEncoding
        /// does nothing.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();
        }

        public override void FinishedEncoding()
        {
        }


        String getFFmpegExec(int state)
        {
            String executable = "";
            switch (state)
            {
                // Only state 1 gets the bundled ffmpeg path; every other state gets an empty
                // string, as does the argument builder.
                case (1): executable = this.m_session.RunningExePath + @"\Encoders\Video\FFmpeg_6830\ffmpeg.exe"; break;
            }
            return executable;
        }

        String buildArguments(int state)
        {
            String executable = "";
            switch (state)
            {
                case (1): executable = getFFmpeg(state); break;
            }
            return executable;
        }

        int changeFFmpegState(int state)
        {
            switch (state)
            {
                case (1): return 0;
                default: return state;
            }
        }

        String getFFmpeg(int state)
        {
            switch (state)
            {
                case (1): return ffmpegCommand1();
                default: return "";
            }
        }

        /// <summary>
        /// Handles states 1 and 2 alike. It parses the Duration line and frame lines, and updates
        /// Elapsed for every line.
        /// </summary>
        void parseConsoleFFmpeg(int state, String line)
        {
            switch (state)
            {
                case (1):
                case (2):
                    {
                        if (line.StartsWith("  Duration"))
                        {
                            this.m_session.SetStatus("Converting " + this.m_session.File.Name);

                            // For "  Duration: 01:02:03.5, start: ...", the first comma piece
                            // splits on ':' into "  Duration", " 01", "02" and "03.5".
                            string[] complement = line.Split(',');
                            string[] data = complement[0].Split(':');
                            //  Duration: 00:00:57.4, start: 0.000000, bitrate: 5070 kb/s DURATION
                            try
                            {
                                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                                System.Globalization.NumberFormatInfo nfi = provider.NumberFormat;

                                // Fixed en-US parsing turns the example into 1*3600 + 2*60 + 3.5 =
                                // 3723.5 seconds.
                                this.totTime = (double.Parse(data[1].Trim(), nfi) * 60 * 60) + (double.Parse(data[2], nfi) * 60)
                                    + (double.Parse(data[3], nfi));
                            }
                            catch (Exception)
                            {
                                this.m_session.LogError("ERROR 1001 - The total time of the video could not be read from FFmpeg");
                                // Thirty hours is used so that progress can still be computed
                                // after a bad Duration line.
                                this.totTime = 60 * 60 * 30;  //set it to 30hours
                            }
                            this.m_session.LogEntry("MSG - Total Seconds: " + this.totTime.ToString());
                        }
                        else if (line.StartsWith("frame"))
                        {
                            // Splitting on '=' puts the frame count, size, encoded time and
                            // bitrate in pieces 1, 3, 4 and 5, each still followed by the next
                            // label.
                            string[] data = line.Split('=');
                            try
                            {
                                // Cuts the trailing label by its known length (1, 4 and 7 chars)
                                // before trimming. A short or unexpected line throws and is logged
                                // below, and fields assigned before the throw keep their new
                                // values.
                                data[1] = data[1].Substring(0, data[1].Length - 1);
                                data[3] = data[3].Substring(0, data[3].Length - 4);
                                data[4] = data[4].Substring(0, data[4].Length - 7);
                                this.m_session.Encoding = "1";
                                this.m_session.EncodedFrames = data[1].Trim();
                                this.m_session.EncodedTime = data[4].Trim() + "s";
                                double fpsSeconds = DateTime.Now.Subtract(this.startTime).TotalSeconds;
                                // Frames divided by seconds since construction, formatted to one
                                // decimal place; it falls back to 0 while no time has passed.
                                this.m_session.EncodedFPS = (fpsSeconds > 0 ? int.Parse(data[1].Trim()) / fpsSeconds : 0).ToString("0.0");
                                this.m_session.EncodedBitrate = data[5].Trim();

                                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                                System.Globalization.NumberFormatInfo nfi = provider.NumberFormat;
                                double settime = double.Parse(data[4].Trim(), nfi);
                                // Truncating percent: 1861.75 encoded seconds of 3723.5 gives
                                // exactly 50.
                                int percent = (int)((settime /this.totTime) * 100);
                                this.m_session.EncodedProgress = percent;
                                string sststus = "Converting: ";
                                // Names longer than 30 characters are shortened in the progress
                                // text.
                                if (this.m_session.File.Name.Length > 30)
                                {
                                    sststus += this.m_session.File.Name.Substring(0, 30);
                                }
                                else
                                {
                                    sststus += this.m_session.File.Name;
                                }
                                sststus += " - " + percent.ToString() + "%";
                                this.m_session.SetProgressStatus(sststus);

                                DateTime elapTimeVideo = DateTime.Now; 
                                TimeSpan elapTime = elapTimeVideo.Subtract(this.startTime);

                                double totTimeLeft = this.totTime - settime;
                                // Remaining seconds are predicted from the pace so far: at the
                                // halfway point after 600 s elapsed, (1861.75 / 1861.75) * 600 =
                                // 600, shown as 00:10:00.
                                int timeLeftSeconds = (int) ((totTimeLeft/settime) * elapTime.TotalSeconds) ;
                                TimeSpan timeLeft = new TimeSpan( 0, 0, timeLeftSeconds);
                                this.m_session.Left = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00")
                                    + ":" + timeLeft.Seconds.ToString("00");
                            }
                            catch (Exception ex)
                            {
                                // Any failure while reading a frame line is logged as ERROR 1000
                                // and the rest of that line is skipped.
                                this.m_session.LogError("ERROR 1000 - " + ex.ToString());
                            }
                        }
                        break;
                    }
            }
            // Recomputed on every call, so the elapsed display advances with each console line.
            DateTime endTime = DateTime.Now;
            TimeSpan duration = endTime.Subtract(this.startTime);
            this.m_session.Elapsed =
                duration.Hours.ToString("00") + ":" + duration.Minutes.ToString("00") + ":" + duration.Seconds.ToString("00");
        }

        /// <summary>
        /// Deletion failures are caught and logged so a cancel never throws from here.
        /// </summary>
        public void DeleteOutputFile()
        {
            try
            {
                this.m_session.LogEntry("DELETE: " + this.outputFile);
                FileDeleter.SafeDelete(this.outputFile);
            }
            catch (Exception ex)
            {
                this.m_session.LogException("Exception raised while attempting to delete file: " + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Appends option fragments with &lt;%name%&gt; tokens according to the profile, then
        /// replaces each token with its profile value to give the final state-1 argument string.
        /// </summary>
        String ffmpegCommand1()
        {
            String command = "";

            /* AUDIO CodecS SUPPORTED
             *  wav (wav)	X	pcm_s16le
                wav (wav)	X	pcm_s24le
                wav (wav)	X	pcm_u8

                ADPCM is the only audio that it is worth a try in MJPEG (IMA_WAV)

                http://wiibrew.org/wiki/Media_Boot_Audio_Video#Audio_-_WAV_.28Signed_PCM.29
            */
            command =
                "-y -i \"<%inputfile%>\" ";

            //Avi
            if (this.m_session.Profile.VideoCodec == WiiMjpegEncoderFlow.VIDEO_MJPEG)
            {
                // The avi container, mjpeg codec and video bitrate are only requested when
                // VideoCodec is exactly "MJPEG".
                command += "-f avi ";
            }

            //Video Codec
            if (this.m_session.Profile.VideoCodec == WiiMjpegEncoderFlow.VIDEO_MJPEG)
            {
                command += "-vcodec mjpeg ";
            }
            //VIDEO OPTIONS
            //Cropping
            if (this.m_session.Profile.HasCrop)
            {
                // The four crop options are added as a group whenever HasCrop is true.
                command += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }
            //Resolution
            if (this.m_session.Profile.IsCustomResolution)
            {
                // Written as WIDTHxHEIGHT once the resolution token is replaced.
                command += "-s <%resolution%> ";
            }
            //Frame rate
            if (this.m_session.Profile.FramesPerSecond != 0)
            {
                // A frame rate of zero leaves -r out.
                command += "-r <%framerate%> ";
            }
            //VBitrate
            if (this.m_session.Profile.VideoCodec == WiiMjpegEncoderFlow.VIDEO_MJPEG)
            {
                // The bitrate gets a k suffix, e.g. VBitRate 2000 becomes -b 2000k.
                command += "-b <%vbitrate%>k ";
            }
            //Aspect - collision with av of cropright /left
            if (this.m_session.Profile.AspectRatio != "1:1")
            {
                // Any aspect other than "1:1" is passed through as text.
                command += "-aspect <%aspect%> ";
            }
            //Start Position
            if (this.m_session.Profile.Position != "")
            {
                // A non-empty Position or Duration adds -ss or -t with the profile's string as is.
                command += "-ss <%position%> ";
            }
            //Duration
            if (this.m_session.Profile.Duration != "")
            {
                command += "-t <%duration%> ";
            }
            //VideoCustomFlags
            if (this.m_session.Profile.VideoCustomFlags != "")
            {
                command += "<%videocustomflags%> ";
            }

            //AUDIO
            //Acodec
            if (this.m_session.Profile.AudioCodec == WiiMjpegEncoderFlow.AUDIO_WAV)
            {
                // When AudioCodec is "WAV", the audio is 16-bit signed little-endian PCM;
                // otherwise no audio codec is named.
                command += "-acodec pcm_s16le ";
            }
            //Channels
            command += "-ac <%stereo%> ";
            //Sample Frequency
            if (this.m_session.Profile.SampleRate != 0)
            {
                // -ac and -ab are always present, -ar only for a non-zero sample rate, and -vol
                // only when Volume is not 100.
                command += "-ar <%samplerate%> ";
            }
            //ABitrate
            command += "-ab <%abitrate%> ";
            //Volume
            if (this.m_session.Profile.Volume != 100)
            {
                command += "-vol <%volume%> ";
            }
            //AudioCustomFlags
            if (this.m_session.Profile.AudioCustomFlags != "")
            {
                command += "<%audiocustomflags%> ";
            }

            // Quoted like the input, so paths containing spaces reach ffmpeg as one argument.
            command +=
                "\"<%outputfile%>\"";

            //FILE MANIPULATION
            //inputfile
            command = command.Replace("<%inputfile%>", this.m_session.File.FullPath);

            //TITLE
            command = command.Replace("<%title%>", this.m_session.File.Name);

            //KEYINT
            command = command.Replace("<%keyint%>", this.m_session.Profile.GOP.ToString());

            //CROPTOP
            command = command.Replace("<%croptop%>", this.m_session.Profile.CropTop.ToString());
            //CROPBOTTOM
            command = command.Replace("<%cropbottom%>", this.m_session.Profile.CropBottom.ToString());
            //CROPLEFT
            command = command.Replace("<%cropleft%>", this.m_session.Profile.CropLeft.ToString());
            //CROPRIGHT
            command = command.Replace("<%cropright%>", this.m_session.Profile.CropRight.ToString());

            //RESOLUTION
            command = command.Replace("<%resolution%>", this.m_session.Profile.Width.ToString() + "x" + this.m_session.Profile.Height.ToString());

            //FRAMERATE
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
            System.Globalization.NumberFormatInfo nfi = provider.NumberFormat;

            // The en-US format keeps a fractional frame rate such as 29.97 written with a dot on
            // any machine culture.
            String frameRate = this.m_session.Profile.FramesPerSecond.ToString(nfi);
            command = command.Replace("<%framerate%>", frameRate);

            //QSCALE
            command = command.Replace("<%qscale%>", this.m_session.Profile.QualityScale.ToString());

            //VBITRATE
            command = command.Replace("<%vbitrate%>", this.m_session.Profile.VBitRate.ToString());
            //MINRATE
            command = command.Replace("<%minrate%>", this.m_session.Profile.MinRate.ToString());
            //MAXRATE
            command = command.Replace("<%maxrate%>", this.m_session.Profile.MaxRate.ToString());
            //QMIN
            command = command.Replace("<%qmin%>", this.m_session.Profile.QMin.ToString());
            //QMAX
            command = command.Replace("<%qmax%>", this.m_session.Profile.QMax.ToString());

            //ASPECT RATIO
            command = command.Replace("<%aspect%>", this.m_session.Profile.AspectRatio);

            //POSITION
            command = command.Replace("<%position%>", this.m_session.Profile.Position);

            //DURATION
            command = command.Replace("<%duration%>", this.m_session.Profile.Duration);

            //VIDEOCUSTOMFLAGS
            command = command.Replace("<%videocustomflags%>", this.m_session.Profile.VideoCustomFlags);

            //CHANNELS
            command = command.Replace("<%stereo%>", this.m_session.Profile.Channels.ToString());

            //SAMPLERATE
            command = command.Replace("<%samplerate%>", this.m_session.Profile.SampleRate.ToString());

            //ABITRATE
            int abitrate = this.m_session.Profile.ABitRate;
            // The audio bitrate is written as a bare number, e.g. 128 gives -ab 128.
            command = command.Replace("<%abitrate%>", abitrate.ToString());
            //VOLUME
            command = command.Replace("<%volume%>", this.m_session.Profile.Volume.ToString());

            //AUDIOCUSTOMFLAGS
            command = command.Replace("<%audiocustomflags%>", this.m_session.Profile.AudioCustomFlags);

            //OUTPUTFILE
            command = command.Replace("<%outputfile%>", this.outputFile);

            // The result holds the input path, the chosen options and the quoted output path.
            return command;
        }
    }
}
