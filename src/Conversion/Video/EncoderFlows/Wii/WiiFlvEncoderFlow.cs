/*
 * Runs a two-step external ffmpeg job for a session whose profile targets the Wii with FLV video.
 * Step 1 converts the input into an FLV file, and step 2 takes a small JPEG still from the same
 * input. The overrides map an integer state to an executable, an argument string and the next
 * state, and hand each console line back for parsing. Parsing reads the total length from the
 * Duration line, then turns each frame progress line into counters, percent and time left on the
 * shared session. The output path is fixed in the constructor and reused by both commands and by
 * the delete on cancel.
 */
using System;
using System.Text;
using System.IO;
using Zalnetra.ShellProcess;
using System.Windows.Forms;


namespace Zalnetra.Conversion.Video.EncoderFlows.Wii
{
    class WiiFlvEncoderFlow : EncoderFlow
    {
        private const string PRODUCT = "Wii";
        private const string VIDEO_FLV = "FLV";
        private const string AUDIO_MP3 = "MP3";

        /// <summary>
        /// Set once in the constructor, so FPS, elapsed time and time left are all measured from
        /// here, across both states.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Full target path, fixed at construction; the thumbnail command derives its JPEG name
        /// from it and DeleteOutputFile removes it.
        /// </summary>
        private string outputFile;
        /// <summary>
        /// Total input length in seconds, taken from the Duration line. It is zero until that line
        /// arrives, and 108000 (30 hours) if the line cannot be parsed.
        /// </summary>
        private double totTime;

        private ConversionSession m_session;

        /// <summary>
        /// The output path is the generated folder for product Wii and the profile's video codec,
        /// then a backslash, the file name and an extension. The extension is .flv only when
        /// VideoCodec is exactly "FLV" and is empty otherwise; for example, name clip.avi gives
        /// ...\clip.avi.flv.
        /// </summary>
        public WiiFlvEncoderFlow(ConversionSession session)
        {
            string extension = "";
            if (session.Profile.VideoCodec == WiiFlvEncoderFlow.VIDEO_FLV)
            {
                extension = ".flv";
            }
            this.m_session = session;
            this.startTime = DateTime.Now;

            this.outputFile = this.m_session.getGeneratedOutputFile(WiiFlvEncoderFlow.PRODUCT, this.m_session.Profile.VideoCodec)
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
        /// The sequence runs 1 (convert), then 2 (thumbnail), then 0; any other state is returned
        /// unchanged.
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
        /// Only the converted output path is passed for deletion; the .jpg written in state 2 has a
        /// different path and is not named here.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();
        }

        public override void FinishedEncoding()
        {
        }


        /// <summary>
        /// Both states run the same bundled ffmpeg build, and any other state yields an empty path.
        /// </summary>
        String getFFmpegExec(int state)
        {
            String executable = "";
            switch (state)
            {
                case (1):
                case (2): executable = this.m_session.RunningExePath + @"\Encoders\Video\FFmpeg_6830\ffmpeg.exe"; break;
            }
            return executable;
        }

        String buildArguments(int state)
        {
            String executable = "";
            switch (state)
            {
                case (1):
                case (2): executable = getFFmpeg(state); break;
            }
            return executable;
        }

        int changeFFmpegState (int state)
        {
            switch (state)
            {
                case (1): return 2;
                case (2): return 0;
                default: return state;
            }
        }

        /// <summary>
        /// State 1 yields the conversion arguments, state 2 the thumbnail arguments, and any other
        /// state an empty string.
        /// </summary>
        String getFFmpeg(int state)
        {
            switch (state)
            {
                case (1): return ffmpegCommand1();
                case (2): return ffmpegCommand2();
                default: return "";
            }
        }

        /// <summary>
        /// Called once per console line. Only lines starting with "  Duration" or "frame" are
        /// parsed, and every line, parsed or not, refreshes Elapsed at the end.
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

                            // For "  Duration: 00:00:57.4, start: ...", the comma split keeps "
                            // Duration: 00:00:57.4", and the colon split gives "  Duration", "
                            // 00", "00" and "57.4".
                            string[] complement = line.Split(',');
                            string[] data = complement[0].Split(':');
                            //  Duration: 00:00:57.4, start: 0.000000, bitrate: 5070 kb/s DURATION
                            try
                            {
                                // The en-US number format makes '.' the decimal separator whatever
                                // the machine culture, so "57.4" parses the same everywhere.
                                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                                System.Globalization.NumberFormatInfo nfi = provider.NumberFormat;

                                // Computes hours*3600 + minutes*60 + seconds; the example gives 0
                                // + 0 + 57.4 = 57.4 seconds.
                                this.totTime = (double.Parse(data[1].Trim(), nfi) * 60 * 60) + (double.Parse(data[2], nfi) * 60)
                                    + (double.Parse(data[3], nfi));
                            }
                            catch (Exception)
                            {
                                this.m_session.LogError("ERROR 1001 - The total time of the video could not be read from FFmpeg");
                                // The large fallback lets the percent and time-left math below
                                // keep running, with percent staying small.
                                this.totTime = 60 * 60 * 30;  //set it to 30hours
                            }
                            this.m_session.LogEntry("MSG - Total Seconds: " + this.totTime.ToString());
                        }
                        else if (line.StartsWith("frame"))
                        {
                            // For a line like "frame= 1234 q=2.0 size= 1024kB time=41.2 bitrate=
                            // 203.5kbits/s", the pieces are "frame", " 1234 q", "2.0 size", "
                            // 1024kB time", "41.2 bitrate" and " 203.5kbits/s".
                            string[] data = line.Split('=');
                            try
                            {
                                // Trailing labels are cut by fixed lengths: 1 char from the frame
                                // piece, 4 from the size piece and 7 from the time piece, leaving
                                // "1234", "1024kB" and "41.2" after Trim. A line with fewer pieces
                                // throws into the catch, and any session fields already set stay
                                // set.
                                data[1] = data[1].Substring(0, data[1].Length - 1);
                                data[3] = data[3].Substring(0, data[3].Length - 4);
                                data[4] = data[4].Substring(0, data[4].Length - 7);
                                this.m_session.Encoding = "1";
                                this.m_session.EncodedFrames = data[1].Trim();
                                this.m_session.EncodedTime = data[4].Trim() + "s";
                                double fpsSeconds = DateTime.Now.Subtract(this.startTime).TotalSeconds;
                                // This is the average FPS over wall time since construction: 1234
                                // frames after 40 s gives 30.85, shown as "30.9". Zero elapsed
                                // seconds gives 0 instead of dividing.
                                this.m_session.EncodedFPS = (fpsSeconds > 0 ? int.Parse(data[1].Trim()) / fpsSeconds : 0).ToString("0.0");
                                this.m_session.EncodedBitrate = data[5].Trim();

                                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                                System.Globalization.NumberFormatInfo nfi = provider.NumberFormat;
                                double settime = double.Parse(data[4].Trim(), nfi);
                                // Divides encoded seconds by the total and truncates: 41.2 / 57.4
                                // * 100 = 71.77 becomes 71.
                                int percent = (int)((settime /this.totTime) * 100);
                                this.m_session.EncodedProgress = percent;
                                string sststus = "Converting: ";
                                // The status text keeps only the first 30 characters of the file
                                // name.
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
                                // Scales elapsed wall time by the remaining-to-done ratio: 16.2 /
                                // 41.2 * 20 s ≈ 7.86, truncated to 7, shown as 00:00:07.
                                int timeLeftSeconds = (int) ((totTimeLeft/settime) * elapTime.TotalSeconds) ;
                                TimeSpan timeLeft = new TimeSpan( 0, 0, timeLeftSeconds);
                                this.m_session.Left = timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00")
                                    + ":" + timeLeft.Seconds.ToString("00");
                            }
                            catch (Exception ex)
                            {
                                // Any split, substring or parse failure is logged with the full
                                // exception text, and the line is otherwise ignored.
                                this.m_session.LogError("ERROR 1000 - " + ex.ToString());
                            }
                        }
                        break;
                    }
            }
            // Runs for every line in every state, so Elapsed keeps moving even when a line carries
            // no progress.
            DateTime endTime = DateTime.Now;
            TimeSpan duration = endTime.Subtract(this.startTime);
            this.m_session.Elapsed =
                duration.Hours.ToString("00") + ":" + duration.Minutes.ToString("00") + ":" + duration.Seconds.ToString("00");
        }

        /// <summary>
        /// Logs the path, then hands it to FileDeleter.SafeDelete. An exception is logged rather
        /// than rethrown, so cancellation carries on.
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
        /// Builds the state-1 arguments in two passes. First it appends option fragments holding
        /// &lt;%name%&gt; tokens, chosen by profile settings. Then it swaps each token for its
        /// value, so an option left out simply falls back to ffmpeg's own handling.
        /// </summary>
        String ffmpegCommand1()
        {
            String command = "";

            /* AUDIO CodecS SUPPORTED
             *  mp3 (mp3lib, libmp3lame)	X	libmp3lame
                pcm (ac3, dts, mp2, rawvideo, u16le, u8, wav, yuv4mpegpipe)	X	pcm_s16le
                pcm (ac3, dts, wav)	X	pcm_s24le
                pcm (ac3, dts, mp1, mp2, rawvideo, u16be, u16le, u8, wav, yuv4mpegpipe)	X	pcm_u8
                ADPCM (IMA_WAV)(adpcm_ima_wav)
            */
            command =
                "-y -i \"<%inputfile%>\" ";

            //Flv
            if (this.m_session.Profile.VideoCodec == WiiFlvEncoderFlow.VIDEO_FLV)
            {
                // The container flag, codec flag and video bitrate below are only added when
                // VideoCodec is exactly "FLV".
                command += "-f flv ";
            }

            //Video Codec
            if (this.m_session.Profile.VideoCodec == WiiFlvEncoderFlow.VIDEO_FLV)
            {
                command += "-vcodec flv ";
            }
            //VIDEO OPTIONS
            //Cropping
            if (this.m_session.Profile.HasCrop)
            {
                // All four crop options go in together whenever HasCrop is set, even if some of
                // the values are zero.
                command += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }
            //Resolution
            if (this.m_session.Profile.IsCustomResolution)
            {
                // The resolution token later becomes WIDTHxHEIGHT, for example 320x240.
                command += "-s <%resolution%> ";
            }
            //Frame rate
            if (this.m_session.Profile.FramesPerSecond != 0)
            {
                // A frame rate of 0 leaves out -r entirely.
                command += "-r <%framerate%> ";
            }
            //VBitrate
            if (this.m_session.Profile.VideoCodec == WiiFlvEncoderFlow.VIDEO_FLV)
            {
                // The k suffix is written here, so VBitRate 500 becomes -b 500k.
                command += "-b <%vbitrate%>k ";
            }
            //Aspect - collision with av of cropright /left
            if (this.m_session.Profile.AspectRatio != "1:1")
            {
                // An AspectRatio of "1:1" leaves out -aspect.
                command += "-aspect <%aspect%> ";
            }
            //Start Position
            if (this.m_session.Profile.Position != "")
            {
                // An empty Position or Duration leaves out -ss or -t; non-empty values are passed
                // through as text.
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
            //Channels
            command += "-ac <%stereo%> ";
            //Sample Frequency
            if (this.m_session.Profile.SampleRate != 0)
            {
                // Channels and audio bitrate are always written, sample rate only when non-zero,
                // and volume only when not 100.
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

            // The output path is quoted like the input path, so paths with spaces stay one
            // argument.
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

            // Formatted with en-US numbers, so a fractional rate such as 29.97 keeps its dot.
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
            // Unlike the video bitrate, no k suffix is added: ABitRate 128 is written as -ab 128.
            command = command.Replace("<%abitrate%>", abitrate.ToString());
            //VOLUME
            command = command.Replace("<%volume%>", this.m_session.Profile.Volume.ToString());

            //AUDIOCUSTOMFLAGS
            command = command.Replace("<%audiocustomflags%>", this.m_session.Profile.AudioCustomFlags);

            //OUTPUTFILE
            command = command.Replace("<%outputfile%>", this.outputFile);

            return command;
        }


        /// <summary>
        /// State 2 takes one 90x90 JPEG still 5 seconds into the source input, not the converted
        /// file, with audio disabled.
        /// </summary>
        String ffmpegCommand2()
        {
            String command = "";
            // The output token is filled with outputFile minus its last four characters, and then
            // .jpg is appended, so ...\clip.avi.flv gives ...\clip.avi.jpg.
            command =
                "-y -i \"<%inputfile%>\" -f image2 -ss 5 -vframes 1 -s 90x90 -an \"<%outputfile%>.jpg\"";

            //FILE MANIPULATION
            //inputfile
            command = command.Replace("<%inputfile%>", this.m_session.File.FullPath);
            //outputfile
            command = command.Replace("<%outputfile%>", this.outputFile.Substring (0, this.outputFile.Length - 4));

            return command;
        }
    }
}
