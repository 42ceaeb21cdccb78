using System;

using Zalnetra.CommandLine.ToolItems.Tools;

namespace Zalnetra.CommandLine.ToolFlows.Tools
{
    /// <summary>
    /// Manages the VideoInfo tool process.
    /// VideoInfo.exe is the executable that helps with that.
    /// </summary>
    class VideoInfoFlow : ToolHandler
    {

        private ToolSession session;//session of VC
        private FileToolItem videoInfo;//information class that will be retrieved
        /// <summary>
        /// Every value starts at -1 (or "-1" for strings), meaning the helper has not reported it
        /// yet. A value that fails to parse becomes 0 or "0". Any value still at -1 when DONE
        /// arrives is also turned into 0, so the queue never receives -1.
        /// </summary>
        private double playTime;
        private int width;
        private int height;
        private double aspectRatio;
        private double frameRate;
        private string container;
        private string videoCodec;
        private string audioCodec;
        /// <summary>
        /// infoReceived lets NextState leave state 1 only after DONE has been parsed. outOfOrder
        /// records that a state change was asked for before that happened.
        /// </summary>
        private bool infoReceived;
        private bool outOfOrder;

        /// <summary>
        /// VideoInfoFlow constructor
        /// </summary>
        /// <param name="session">Session of the Video Converter</param>
        public VideoInfoFlow(ToolSession session)
        {
            this.session = session;
            // The tool item must be a FileToolItem, otherwise the cast throws and the flow is
            // never built.
            videoInfo = (FileToolItem)session.GetToolItem();
            playTime = -1;
            width = -1;
            height = -1;
            aspectRatio = -1;
            frameRate = -1;
            container = "-1";
            videoCodec = "-1";
            audioCodec = "-1";
            infoReceived = false;
            outOfOrder = false;
        }

        /// <summary>
        /// Setting which Tool to use according to state
        /// </summary>
        /// <param name="state">State of the running process</param>
        /// <returns>String of the tool that will be called</returns>
        public override string getExecutable(int state)
        {
            return GetExecutablePath(state);
        }

        /// <summary>
        /// Gets the Executable arguements for each of the tools according to state
        /// </summary>
        /// <param name="state">State at this point</param>
        /// <returns>The completed string for command line</returns>
        public override string getExecutableArguements(int state)
        {
            return GetArguments(state);
        }

        /// <summary>
        /// Changes the state of the toolflow manager
        /// </summary>
        /// <param name="state">Current state</param>
        /// <returns>New state</returns>
        public override int ChangeState(int state)
        {
            return NextState(state);
        }

        /// <summary>
        /// Recieves every line from the console of a working executable.
        /// </summary>
        /// <param name="state">The current state of the process.</param>
        /// <param name="filename">The excutable file name.</param>
        /// <param name="line">The line going to be parsed.</param>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            ParseLine(state, filename, line);
        }

        /// <summary>
        /// Process has canceled.
        /// </summary>
        public override void Canceled()
        {
            HandleCanceled();
        }

        /// <summary>
        /// Gathering information finished.
        /// </summary>
        public override void Finished()
        {
            HandleFinished();
        }

        private string GetExecutablePath(int state)
        {
            string result = "";
            // Only state 1 has an executable; every other state yields an empty path.
            switch (state)
            {
                case 1:
                    // The helper is expected under Tools\VideoInfo inside whatever directory
                    // string session.GetGuiVersion() returns.
                    result = session.GetGuiVersion() + "\\Tools\\VideoInfo\\VideoInfo.exe";
                    break;
            }
            return result;
        }

        private string GetArguments(int state)
        {
            string result = "";
            switch (state)
            {
                case 1:
                    result = GetVideoInfoArguments(state);
                    break;
            }
            return result;
        }

        private int NextState(int state)
        {
            int current = state;
            switch (current)
            {
                case 1:
                    // The flow was asked to move on before DONE. The flag makes the later DONE
                    // handler report this and call SetProgress(1).
                    if (infoReceived == false)
                    {
                        outOfOrder = true;
                        return -1;// to stay here
                    }
                    return 0;
            }
            return state;// don't change anything
        }

        private string GetVideoInfoArguments(int state)//VideoInfo
        {
            switch (state)
            {
                case 1:
                    return BuildVideoInfoArguments();
            }
            return "";
        }

        private void ParseLine(int state, string fileName, string line)
        {
            // Lines from VideoInfo.exe are always parsed as state 1, whatever state the caller
            // passed. The name match is case-sensitive.
            if (fileName.EndsWith("VideoInfo.exe"))
            {
                state = 1;
            }
            switch (state)
            {
                case 1:
                    ParseVideoInfoLine(line);
                    break;
            }
        }

        /// <summary>
        /// Thread has been canceled
        /// </summary>
        public void HandleCanceled()
        {
        }

        /// <summary>
        /// Gathering information has been completed
        /// </summary>
        public void HandleFinished()
        {
        }

        private string BuildVideoInfoArguments()
        {
            string s = "";
            // The quotes keep an input path that contains spaces as a single argument to the
            // helper.
            s = "\"<%inputfile%>\"";
            s = s.Replace("<%inputfile%>", videoInfo.InputFile());
            return s;
        }

        private void ParseVideoInfoLine(string s)
        {

            // Each line is tested against every prefix. No prefix is the start of another, so at
            // most one block handles a given line.
            if (s.StartsWith("Container"))//Get video container
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "Container=(\\w+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    container = m.Groups[1].Value;
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - Container could not be read");
                    container = "0";
                }
            }
            if (s.StartsWith("VideoCodec"))//Get video codec
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoCodec=(\\w+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    videoCodec = m.Groups[1].Value;
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - VideoCodec could not be read");
                    videoCodec = "0";
                }
            }
            if (s.StartsWith("VideoPlayTime"))//Get Total Length
            {
                // When the line does not match, the groups are empty strings, so double.Parse
                // throws and playTime falls back to 0.
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoPlayTime=(\\d+):(\\d+):(\\d+).(\\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    // Only hours, minutes and seconds are added; the fraction in group 4 is not
                    // used. "VideoPlayTime=01:02:03.50" gives 3600 + 120 + 3 = 3723.
                    playTime = double.Parse(m.Groups[1].Value) * 60 * 60 + double.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - PlayTime could not be read");
                    playTime = 0;
                }
            }
            if (s.StartsWith("VideoWidth"))//Get Width of the Video
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoWidth=(\\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    // A line that does not match leaves the group empty, so int.Parse throws and
                    // width becomes 0. A number beyond int range throws OverflowException and ends
                    // the same way.
                    width = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - Video Width could not be read");
                    width = 0;
                }
            }
            if (s.StartsWith("VideoHeight"))//Get Height of the Video
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoHeight=(\\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    height = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - Video Height could not be read");
                    height = 0;
                }
            }
            if (s.StartsWith("VideoAspectRatio"))//Get Aspect Ratio of the Video
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoAspectRatio=(\\d+).(\\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    // The integer part is added to the scaled fraction: "VideoAspectRatio=1.777"
                    // gives 1 + 777/1000 = 1.777.
                    aspectRatio = double.Parse(m.Groups[1].Value) + getDecimalValue(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - Video Aspect Ratio could not be read");
                    aspectRatio = 0;
                }
            }
            if (s.StartsWith("VideoFrameRate"))//Get Framerate of the Video
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "VideoFrameRate=(\\d+).(\\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    // "VideoFrameRate=29.970" gives 29 + 970/1000 = 29.97.
                    frameRate = double.Parse(m.Groups[1].Value) + getDecimalValue(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - Video Framerate could not be read");
                    frameRate = 0;
                }
            }
            if (s.StartsWith("AudioCodec"))//Get Audio Codec
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(s, "AudioCodec=(\\w+)", System.Text.RegularExpressions.RegexOptions.Compiled);
                try
                {
                    audioCodec = m.Groups[1].Value;
                }
                catch (Exception)
                {
                    session.ShowStatus("MSG - VideoInfo - AudioCodec could not be read");
                    audioCodec = "0";
                }
            }
            // DONE must be the helper's last line, because only values parsed before it are
            // queued. The status lines are printed before the -1 placeholders are replaced, so an
            // unreported value shows as -1 there but is queued as 0. Numbers go to AddQueueItem
            // through ToString, which uses the current culture's decimal separator. A repeated
            // DONE queues the item again with the stored values.
            if (s.StartsWith("DONE"))
            {
                //Print out information provided.
                session.ShowStatus("MSG - VideoInfo - Length: " + playTime.ToString() + "s");
                session.ShowStatus("MSG - VideoInfo - Width: " + width.ToString() + " pixels");
                session.ShowStatus("MSG - VideoInfo - Height: " + height.ToString() + " pixels");
                session.ShowStatus("MSG - VideoInfo - Aspect Ratio: " + aspectRatio.ToString());
                session.ShowStatus("MSG - VideoInfo - Framerate: " + frameRate.ToString() + " fps");
                session.ShowStatus("MSG - VideoInfo - Container: " + container);
                session.ShowStatus("MSG - VideoInfo - Video Codec: " + videoCodec);
                session.ShowStatus("MSG - VideoInfo - Audio Codec: " + audioCodec);
                //error adjust settings
                if (playTime == -1)
                {
                    playTime = 0;
                }
                if (width == -1)
                {
                    width = 0;
                }
                if (height == -1)
                {
                    height = 0;
                }
                if (aspectRatio == -1)
                {
                    aspectRatio = 0;
                }
                if (frameRate == -1)
                {
                    frameRate = 0;
                }
                if (container == "-1")
                {
                    container = "0";
                }
                if (videoCodec == "-1")
                {
                    videoCodec = "0";
                }
                if (audioCodec == "-1")
                {
                    audioCodec = "0";
                }
                //Send information to object.
                session.AddQueueItem(container, videoCodec, audioCodec, playTime.ToString(), width.ToString(), height.ToString(), aspectRatio.ToString());
                //Set video info flag.
                infoReceived = true;
                //Out of order execution
                if (outOfOrder == true)
                {
                    // This runs only when NextState was called before DONE. The flag is cleared,
                    // so the notice and SetProgress(1) happen once per early request.
                    session.ShowStatus("MSG - Converter - Out of Order Execution Detected");
                    outOfOrder = false;
                    session.SetProgress(1);
                }
            }
        }

        /// <summary>
        /// Turns the digits after the decimal point into the fractional value.
        /// </summary>
        /// <param name="digits">Digits after the decimal point</param>
        /// <returns>Fractional value</returns>
        private double getDecimalValue(string digits)
        {
            // Dividing by 10 to the number of digits keeps leading zeros: "05" gives 5 / 100 =
            // 0.05, and "976" gives 0.976. An empty string makes double.Parse throw, and the
            // caller's catch turns that into 0.
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

    }

}
