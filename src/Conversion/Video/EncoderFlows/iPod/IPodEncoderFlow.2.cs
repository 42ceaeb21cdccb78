/*
 * Carries one source file through a chain of external tools. VideoInfo reads the source
 * properties, FFmpeg encodes in two passes, NicMP4Box can remux an H.264 intermediate, and
 * AddToItunes can import the result. The EncoderFlowBase overrides map an integer state from 1 to
 * 5 to an executable path, an argument string and a console-line parser, and stateMachine picks
 * the next state. The parsers write into shared fields such as source size, length, frame rate,
 * the subtitle flag, _converterExitCode and _noItunes, which the command-line builders and state
 * checks read later. So the VideoInfo DONE line has to be parsed before the FFmpeg arguments are
 * built. Cleanup deletes the AviSynth script and the "-1" intermediate, then shows any recorded
 * error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Zalnetra.Conversion.Video.EncoderFlows.iPod
{
    /// <summary>
    /// One instance serves one file. Its fields carry parse results from one tool run to the next,
    /// and the constructor is the only place that resets them all, so an instance is not meant to
    /// be reused for a second file.
    /// </summary>
    class IPodEncoderFlow : EncoderFlowBase
    {
        #region Init
        // Session and Converter Info
        private ConversionSession _session;
        /// <summary>
        /// Set once in the constructor. The elapsed-time label in stateParseOutput and the
        /// remaining-time estimate in parseCli23 both measure from it, so both include the time
        /// VideoInfo took.
        /// </summary>
        private DateTime _startTime;

        // Video Attributes
        private string _outputFilename;
        /// <summary>
        /// Source length in seconds and the denominator of FFmpeg progress. -1 means VideoInfo
        /// never reported it; DONE handling turns any remaining -1 into 0, and parseCli23 then
        /// reads the length from FFmpeg's Duration line instead.
        /// </summary>
        private double _videoLength;
        /// <summary>
        /// After DONE handling these no longer hold the source size. They hold the target size from
        /// autoResolution or the AutoResolutionMax fallback, or 0 by 0, which means no -s option
        /// unless ForceResolution is set.
        /// </summary>
        private int _videoWidth;
        private int _videoHeight;
        /// <summary>
        /// Parsed from VideoInfo as a decimal such as 1.778. autoResolution compares it against
        /// fixed ratios to choose a target size.
        /// </summary>
        private double _videoAspect;
        /// <summary>
        /// Compared exactly with 23.976 and 29.970, both in FFmpegCommandLine and in generateAVS,
        /// to choose the NTSC fraction.
        /// </summary>
        private double _videoFramerate;
        private double _videoFramecount;
        
        // Video Load and Overlap Detection
        private bool _videoLoaded;
        /// <summary>
        /// Set when stateMachine is asked to leave state 1 before the DONE line has been parsed.
        /// The DONE handling then clears it and calls Restart(1).
        /// </summary>
        private bool _overlapFallback;       

        // Converter Exit Codes
        private int _converterExitCode;
        /// <summary>
        /// Set when AddToItunes prints a line starting with "Failed". stateErroredConvert reports
        /// it on its own, apart from _converterExitCode, so an encode can succeed while the import
        /// fails.
        /// </summary>
        private bool _noItunes;
        /// <summary>
        /// Set during DONE handling when a subtitle file sits next to the input. It switches
        /// FFmpeg's input to the generated .avs script and turns off FFmpeg's own automatic frame
        /// rate.
        /// </summary>
        private bool _subExist;
        
        // Profile 
        private const string _ipodProfile    = "iPod";
        private const string _iphoneProfile  = "iPhone";

        // Video Codecs
        private const string _codecMpeg4     = "MPEG-4";
        /// <summary>
        /// CurrentProfile.VideoFormat is compared to these exact strings. A format that matches
        /// neither gets no file extension, no -f, no -vcodec and no -b option.
        /// </summary>
        private const string _codecH264      = "H.264";

        // Video MPEG-4 Profiles
        private const string _profileSimple  = "Simple Profile";
        
        // Video H.264 Profiles
        private const string _profileBaseline = "Baseline Profile";

        // Video Levels
        private const string _levelUnrestricted = "Unrestricted";
        /// <summary>
        /// CurrentProfile.VideoLevel is matched against these exact strings. Level 1.3 is the one
        /// level that skips the MP4Box step, and it gets its own first-pass option rewrite.
        /// </summary>
        private const string _level13 = "Level 1.3";
        private const string _level21 = "Level 2.1";
        private const string _level30 = "Level 3";

        // Audio Codecs
        private const string _codecAAC       = "AAC-LC";

        // Constructor
        public IPodEncoderFlow(ConversionSession session)
        {        
            // Set Output Filename
            string videoExt = "";
            // Both supported codecs go into an MP4 container, so either one gives .mp4. Any other
            // format leaves the extension empty.
            if(session.CurrentProfile.VideoFormat == _codecMpeg4)
                videoExt = ".mp4";

            if(session.CurrentProfile.VideoFormat == _codecH264)
                videoExt = ".mp4";
           
            // Initalize Conversion Session
            this._session   = session;
            // Taken before any tool runs, so every time shown to the user is measured from the
            // moment this flow was created.
            _startTime      = DateTime.Now;                 

            // Truncate output file to 59 chars + ../.mp4
            if(this._session.CurrentFile.FileTitle.Length > 59)
                this._session.CurrentFile.SetFileTitle(this._session.CurrentFile.FileTitle.Substring(0, 59));

            // Check Output Path
            if(this._session.CurrentFile.OutputPath == "")
                this._outputFilename = this._session.GetTempPath() + 
                    "\\" + this._session.CurrentFile.FileTitle + videoExt;
            else
                this._outputFilename = this._session.CurrentFile.OutputPath + 
                    "\\" + this._session.CurrentFile.FileTitle + videoExt;
                              
            // Initalize Private Variables
            this._videoLength   = -1;
            // -1 means "not yet read from VideoInfo". parseCli1 keeps this apart from 0, which
            // means a key arrived but its value failed to parse. Only -1 sizes trigger the
            // AutoResolutionMax fallback.
            this._videoWidth    = -1;
            this._videoHeight   = -1;
            this._videoAspect   = -1;
            this._videoFramerate = -1;
            this._videoFramecount = -1;
            this._videoLoaded   = false;
            this._overlapFallback = false;               
            this._converterExitCode = 0;
            this._noItunes = false;
            this._subExist = false;
        }
    
        #endregion
        
        #region Abstract Methods
        /// <summary>
        /// The five overrides only forward to private helpers. The state numbers are the same
        /// everywhere: 1 VideoInfo, 2 and 3 the FFmpeg passes, 4 MP4Box, 5 AddToItunes.
        /// </summary>
        public override string getExecutable(int state)
        {
            return getExecutablePath(state);
        }

        public override string getExecutableArguements(int state)
        {
            return getExecutableCommandLine(state);
        }

        /// <summary>
        /// Returns the state to run after the given one. The meanings of 0 and -1 are described on
        /// stateMachine.
        /// </summary>
        public override int ChangeState(int state)
        {
            return stateMachine(state);
        }

        /// <summary>
        /// filename is passed on with the state because stateParseOutput recognises VideoInfo,
        /// NicMP4Box and AddToItunes by executable name and overrides the state for them.
        /// </summary>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            stateParseOutput(state, filename, line);
        }
        
        /// <summary>
        /// Deletes only the file the encoder was writing. The .avs script is not removed on this
        /// path.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();    
        }

        /// <summary>
        /// Deletes the temporary files, then shows any error recorded during the run.
        /// </summary>
        public override void FinishedEncoding()
        {
            CleanUpAfterEncoding();
        }
        #endregion

        #region State Machine
        /// <summary>
        /// A state outside 1 to 5 gives an empty path. Both FFmpeg passes use the same binary and
        /// differ only in their arguments. Every path is built under session.getApp.
        /// </summary>
        private string getExecutablePath(int e)
        {
            string Temp = "";
            
            switch(e)
            {
                      // VideoInfo Preloader
                case 1: Temp = this._session.getApp + @"\Tools\VideoInfo\VideoInfo.exe";
                    break;
                    
                    // FFmpeg Pass 1
                case 2: Temp = this._session.getApp + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;
                
                    // FFmpeg Pass #2
                case 3: Temp = this._session.getApp + @"\Tools\FFmpeg\ffmpeg.exe";
                    break;

                    // MP4Box Muxer
                case 4: Temp = this._session.getApp + @"\Tools\NicMP4Box\NicMP4Box.exe";
                    break;

                    // AddToItunes
                case 5: Temp = this._session.getApp + @"\Tools\AddToItunes\AddToItunes.exe";
                    break;
                    
            }

            return Temp;
        }
        
        /// <summary>
        /// States outside 1 to 5 give an empty string. The rest go to BuildCommandLine, which maps
        /// the state to a builder again.
        /// </summary>
        private string getExecutableCommandLine(int e)
        {
            string Temp = "";

            switch (e)
            {
                case 1: // VideoInfo
                case 2: // FFmpeg Pass #1
                case 3: // FFmpeg Pass #2
                case 4: // MP4Box Muxer
                case 5: // Add to Itunes
                    Temp = BuildCommandLine(e);
                    break;
                    
            }

            return Temp;
        }
        
        /// <summary>
        /// Meaning of the return value: 2 to 5 name the next tool. 0 ends the chain, both after
        /// success and on failure; the two are told apart later through _converterExitCode. -1 asks
        /// to wait because VideoInfo has not yet delivered DONE. An unknown state is returned
        /// unchanged.
        /// </summary>
        private int stateMachine(int e)
        {
            switch (e)
            {
                case 1: // VideoInfo

                    // Start Encoding Disabled
                    if (!_videoLoaded)
                    {
                        // Example trace: VideoInfo exits and ChangeState(1) runs before parseCli1
                        // has seen DONE, so -1 is returned and the flag is set. When DONE is
                        // parsed, parseCli1 clears the flag and calls Restart(1) to resume the
                        // chain.
                        _overlapFallback = true;
                        return -1;
                    }

                    // Source properties are final, so go on to FFmpeg pass 1.
                    return 2;

                // A nonzero _converterExitCode here was set by parseFFmpegCLI from pass 1 output,
                // and it skips pass 2 entirely.
                case 2: // FFmpeg
                    
                    // Already Failure                    
                    if (_converterExitCode > 0)
                        return 0;
                    
                    // Start Second Pass
                    this._session.UpdateStatus("Converting (Pass 2) " + this._session.CurrentFile.FileTitle);
                    // The "2" records the pass for the current file in the session. parseCli23
                    // writes this node again only when it has to read the length from FFmpeg.
                    this._session.UpdateCurrentFileXMLNodes("2");
                    return 3;


                // Pass 2 is judged by the file it left on disk, not by a process exit code. Its
                // file name depends on whether muxing follows.
                case 3: // FFmpeg
                    
                    // Already Failure
                    if (_converterExitCode > 0)
                        return 0;
                    
                    // Check if Second Pass Succeeded
                    string Pass2Filename = _outputFilename;

                    // Intermediate File for Muxing (-1)
                    if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                        this._session.CurrentProfile.VideoLevel != _level13 &&
                        this._session.CurrentProfile.ConvertToContainer)
                        Pass2Filename = _outputFilename + "-1";

                    // Fail if Output File Doesn't Exist
                    if (!File.Exists(Pass2Filename))
                    {
                        // 100000 means the output is missing even though FFmpeg printed no error
                        // line that parseFFmpegCLI recognises.
                        _converterExitCode = 100000;
                        return 0;
                    }

                    // Fail if Output File is Zero Bytes
                    FileInfo pass2FileInfo = new FileInfo(Pass2Filename);
                    // The limit is 1000 bytes, not zero, so a truncated file of, say, 600 bytes
                    // also fails, with code 100001.
                    if (pass2FileInfo.Length < 1000)
                    {
                        _converterExitCode = 100001;
                        return 0;
                    }

                    // Start Muxing (->4)
                    if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                        this._session.CurrentProfile.VideoLevel != _level13 &&
                        this._session.CurrentProfile.ConvertToContainer)
                        return 4;

                    // Add to iTunes (->5)
                    if (_session.AddToItunes)
                        return 5;
                    
                    // Skip Muxing (->0)
                    return 0;
                
                // The muxed file is checked only when an import follows. Without AddToItunes the
                // chain ends here without a size check, and a 300002 from parseCli4 is still
                // reported at cleanup.
                case 4: // MP4Box

                    // Adding to iTunes Required                        
                    if (_session.AddToItunes)
                    {
                        // Output File Does Not Exists
                        if (!File.Exists(_outputFilename))
                        {
                            // 300000: MP4Box left no final file under _outputFilename.
                            _converterExitCode = 300000;
                            return 0;
                        }
                        
                        // Output File is Zero Bytes
                        FileInfo muxInfo = new FileInfo(_outputFilename);
                        if (muxInfo.Length < 1000)
                        {
                            _converterExitCode = 300001;
                            return 0;
                        }

                        // The final file exists and has at least 1000 bytes, so it is handed to
                        // AddToItunes.
                        return 5;
                    }
        
                    return 0;
                
                // Import failures do not change the next state. parseCli5 records them in
                // _noItunes for cleanup to report.
                case 5: // AddToiTunes
                    return 0;
                    
            }
            // States outside 1 to 5 come back unchanged.
            return e;
        }

        #endregion

        #region BuilCommandLine
        /// <summary>
        /// Both FFmpeg states share FFmpegCommandLine and are told apart by its pass argument.
        /// </summary>
        private string BuildCommandLine(int e)
        {
            switch (e)
            {
                case 1: // VideoInfo
                    return VideoInfoCommandLine();

                case 2: // FFmpeg Pass 1
                    return FFmpegCommandLine(1);

                case 3: // FFmpeg Pass 2
                    return FFmpegCommandLine(2);

                case 4: // MP4Box
                    return MP4BoxCommandLine();

                case 5: // Add to Itunes
                    return AddToItunesCommandLine();
            }

            return "";
        }
        /// <summary>
        /// VideoInfo takes only the quoted input path.
        /// </summary>
        private string VideoInfoCommandLine()
        {
            /**********************
             Command Line Generator
             **********************/

            string _command = "";
            _command += "\"" + _session.CurrentFile.InputPath + "\"";

            return _command;            
        }
        
        /// <summary>
        /// Builds the arguments in two phases. First, options are appended with &lt;%name%&gt;
        /// placeholders according to profile flags and the pass. Then each placeholder is replaced
        /// by its value. Replacing a placeholder that was never appended changes nothing, so the
        /// second phase runs every replacement without checks. For H.264 Level 3 pass 1 with
        /// muxing, the result starts "-y -i "in.avi" -an -pass 1 -f mp4" and ends with the
        /// "out.mp4-1" intermediate.
        /// </summary>
        private string FFmpegCommandLine(int pass)
        {
            /**********************
             Command Line Generator
             **********************/

            String _command = "";

            // Deinterlacing (Pass 1+2)
            if (this._session.CurrentProfile.Deinterlace)
                _command += "-deinterlace ";
            
            // Force Override (Pass 1+2)
            _command += "-y -i \"<%inputfile%>\" ";

            // PASS #1
            if (pass == 1)
            {
                    // Pass 1 drops audio with -an. All audio options are added in pass 2 only.
                    _command += "-an -pass 1 ";
            } 
            // PASS #2
            else if (pass == 2)
            {
                _command += "-pass 2 ";
            }

            // Output Format
            if (this._session.CurrentProfile.VideoFormat == _codecMpeg4)
                _command += "-f mp4 ";
            else if (this._session.CurrentProfile.VideoFormat == _codecH264)
                _command += "-f mp4 ";

            // Set Title
            if (this._session.CurrentProfile.VideoFormat == _codecMpeg4 ||
                this._session.CurrentProfile.VideoFormat == _codecH264)
                _command += "-title \"<%title%>\" -timestamp \"" +
                    DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "\" ";

            // Video Codecs
            if (this._session.CurrentProfile.VideoFormat == _codecMpeg4)
                _command += "-vcodec libxvid ";
            // Each of the two codec constants picks its own encoder: libxvid for MPEG-4 and
            // libx264 for H.264.
            if (this._session.CurrentProfile.VideoFormat == _codecH264)
                _command += "-vcodec libx264 ";

            // Video Codec Levels
            if (this._session.CurrentProfile.VideoLevel == _level13)
                _command += "-level 13 ";  
            else if (this._session.CurrentProfile.VideoLevel == _level21)
                _command += "-level 21 ";
            else if (this._session.CurrentProfile.VideoLevel == _level30)
                _command += "-level 30 ";

            // Forces Cropping
            if (this._session.CurrentProfile.ForceCropping)
            {
                // The crop and pad placeholders are filled from the profile further down, whatever
                // their values are.
                _command += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            // Forces Padding
            if (this._session.CurrentProfile.ForcePadding)
            {
                _command += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // Video Resolution
            if (this._session.CurrentProfile.ForceResolution ||
                this._videoWidth != 0 && this._videoHeight != 0 )
                _command += "-s <%resolution%> ";

            // Auto Framerate for NTSC
            if (this._session.CurrentProfile.AutoGenerateFramerate && 
                this._videoFramerate != 0 && 
                !this._session.CurrentProfile.AutoLoadSubtitles && 
                !_subExist)
            {
                // This branch is skipped whenever the .avs script is the input; in that case
                // generateAVS writes a matching ChangeFPS line. If the branch is taken but the
                // rate is neither 23.976 nor 29.970, no -r is added at all and the profile frame
                // rate is not used either.
                this._session.AddToTrace("MSG - Converter - Automatically Generating Framerate");
                
                // The rate comes from parseCli1 as the integer part plus ToFraction, e.g.
                // "VideoFrameRate=23.976" gives 23 + 0.976.
                if (this._videoFramerate == 23.976)
                    _command += "-r 24000/1001 ";
                
                if (this._videoFramerate == 29.970)
                    _command += "-r 30000/1001 ";
            }
            // Specify Framerate
            else if (this._session.CurrentProfile.VideoFrameRate != 0.00)
                _command += "-r <%framerate%> ";

            // Target Video Bitrate
            if(this._session.CurrentProfile.VideoFormat == _codecH264)
                _command += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            
            // H.264 also sets -bt to the same number. Both placeholders take VideoBitrate1,
            // written in kbit/s.
            if (this._session.CurrentProfile.VideoFormat == _codecMpeg4)
                _command += "-b <%vbitrate%>k ";

            
            // Aspect Ratio
            if (this._session.CurrentProfile.VideoAspectRatio != "Original")
            {
                // Any aspect setting other than "Original" is passed to -aspect as written, e.g.
                // "16:9".
                _command += "-aspect <%aspect%> ";
            }

            // Start Position
            if (this._session.CurrentProfile.StartPosition != 0)
            {
                // StartPosition is substituted in seconds with a plain ToString.
                _command += "-ss <%position%> ";
            }

            // Duration
            if (this._session.CurrentProfile.Duration != 0)
            {
                // A nonzero Duration also replaces the length used for progress in parseCli1 and
                // parseCli23, so the progress bar measures against the clipped run, not the whole
                // source.
                _command += "-t <%duration%> ";
            }

            // Buffer Size
            if (this._session.CurrentProfile.VideoBufferSize != 0)
            {
                // For buffer size, minimum rate, maximum rate and keyint, a value of zero leaves
                // the option out and lets the encoder decide.
                _command += "-bufsize <%bufsize%>k ";
            }
            
            // Minimum Bitrate
            if (this._session.CurrentProfile.VideoMinBitrate != 0)
            {
                _command += "-minrate <%minrate%>k ";
            }
            
            // Maximum Bitrate
            if (this._session.CurrentProfile.VideoMaxBitrate != 0)
            {
                _command += "-maxrate <%maxrate%>k ";
            }             
            
            // Keyint GOP Size
            if (this._session.CurrentProfile.VideoKeyInt != 0)
            {
                _command += "-g <%keyint%> ";
            }

            // CABAC Entropy
            if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                this._session.CurrentProfile.EnableCABAC)
            {
                // For H.264 one -coder option is emitted in every case: 1 when CABAC is on and 0
                // when it is off. MPEG-4 gets neither.
                _command += "-coder 1 ";
            }
            else if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                !this._session.CurrentProfile.EnableCABAC)
            {
                _command += "-coder 0 ";
            }

            //Visualization (1+2)
            if (this._session.CurrentProfile.VisualizationOptions != "")
                _command += "<%videocli%> ";

            // Video Performance
            if (this._session.CurrentProfile.Threads == 0)
                _command += "-threads auto ";
            // Threads at 0 becomes auto, a value above 1 becomes an explicit count, and exactly 1
            // adds nothing.
            if (this._session.CurrentProfile.Threads > 1)
                _command += "-threads <%threads%> ";

            // PASS 2 Only Audio Options
            if (pass == 2)
            {
                // Audio Codecs
                if (this._session.CurrentProfile.AudioFormat == _codecAAC)
                    _command += "-acodec libfaac ";
                
                // Stereo Audio Options (1+2)
                if (this._session.CurrentProfile.ForceStereo != 0)
                    _command += "-ac <%stereo%> ";

                // Audio Samplerate (1+2)
                if (this._session.CurrentProfile.AudioSampleRate != 0)
                    _command += "-ar <%samplerate%> ";

                // Audio Bitrate
                _command += "-ab <%abitrate%>k ";

                // Volume Levels (1+2)
                if (this._session.CurrentProfile.VolumeLevel != 100)
                    _command += "-vol <%volume%> ";

                // Audio Options (1+2)
                if (this._session.CurrentProfile.AudioOptions != "")
                    _command += "<%audiocli%> ";
            }
                                    
            // Output File            
            _command += "\"<%outputfile%>\"";

            // Input File
            if (this._session.CurrentProfile.AutoLoadSubtitles || 
                    this._subExist)
            {
                // The script path is the output name with its last four characters replaced, e.g.
                // C:\Videos\clip.mp4 gives C:\Videos\clip.avs. generateAVS and
                // CleanUpAfterEncoding derive the path the same way, so all three must stay in
                // step.
                string _avsPath;
                _avsPath = _outputFilename;
                _avsPath = _avsPath.Substring(0, _avsPath.Length - 4) + ".avs";
                _command = _command.Replace("<%inputfile%>", _avsPath);
            }
            else
            {
                // Without subtitles FFmpeg reads the original input file directly.
                _command = _command.Replace("<%inputfile%>", 
                    this._session.CurrentFile.InputPath);
            }
      
            // Populate Command Line
            _command = _command.Replace("<%title%>",
                    this._session.CurrentFile.FileTitle);
            // Replace changes every occurrence, so the -b and -bt placeholders both get
            // VideoBitrate1.
            _command = _command.Replace("<%vbitrate%>",
                this._session.CurrentProfile.VideoBitrate1.ToString());

            // Nonzero fields, meaning autoResolution or the fallback chose a size, win even when
            // ForceResolution is set. Zeros mean -s was added only because of ForceResolution, so
            // the profile's Width and Height are used.
            if (_videoWidth != 0 && _videoHeight != 0)
                _command = _command.Replace("<%resolution%>",
                    _videoWidth + "x" + _videoHeight);
            else
                _command = _command.Replace("<%resolution%>",
                    this._session.CurrentProfile.Width + "x" + this._session.CurrentProfile.Height);

            _command = _command.Replace("<%aspect%>",
                this._session.CurrentProfile.VideoAspectRatio);
            
            // en-US formatting keeps a dot as the decimal separator, e.g. 29.97 and not 29,97 on a
            // machine whose culture uses a comma.
            CultureInfo ci = new CultureInfo("en-US");
            NumberFormatInfo ni = ci.NumberFormat;
            string _temp = this._session.CurrentProfile.VideoFrameRate.ToString(ni);
            _command = _command.Replace("<%framerate%>", _temp);
            
            _command = _command.Replace("<%croptop%>",
                this._session.CurrentProfile.CropTop.ToString());
            
            _command = _command.Replace("<%cropbottom%>",
                this._session.CurrentProfile.CropBottom.ToString());
            
            _command = _command.Replace("<%cropleft%>",
                this._session.CurrentProfile.CropLeft.ToString());
            
            _command = _command.Replace("<%cropright%>",
                this._session.CurrentProfile.CropRight.ToString());

            _command = _command.Replace("<%padtop%>",
                this._session.CurrentProfile.PadTop.ToString());

            _command = _command.Replace("<%padbottom%>",
                this._session.CurrentProfile.PadBottom.ToString());

            _command = _command.Replace("<%padleft%>",
                this._session.CurrentProfile.PadLeft.ToString());

            _command = _command.Replace("<%padright%>",
                this._session.CurrentProfile.PadRight.ToString());

            _command = _command.Replace("<%bufsize%>",
                this._session.CurrentProfile.VideoBufferSize.ToString());
            
            _command = _command.Replace("<%minrate%>",
                this._session.CurrentProfile.VideoMinBitrate.ToString());
            
            _command = _command.Replace("<%maxrate%>",
                this._session.CurrentProfile.VideoMaxBitrate.ToString());
            
            _command = _command.Replace("<%keyint%>",
                this._session.CurrentProfile.VideoKeyInt.ToString());
            
            // In H.264 pass 1 the heavy analysis settings in the profile's option string are
            // swapped for cheaper ones. Only the exact substring is replaced, so an option string
            // with other spacing or order passes through unchanged. Pass 2 and MPEG-4 use the
            // options as written.
            if (pass == 1 &&
                this._session.CurrentProfile.VideoFormat == _codecH264)
            {
                string _temp1;
                
                _temp1 = this._session.CurrentProfile.VisualizationOptions;

                if (this._session.CurrentProfile.VideoLevel == _level13)
                {
                    // The Level 1.3 pattern also covers mixed_refs and five reference frames,
                    // which drop to one reference frame.
                    _temp1 = _temp1.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", 
                        "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (this._session.CurrentProfile.VideoLevel != _level13)
                {
                    _temp1 = _temp1.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2",
                        "-partitions 0 -me umh -subq 1 -trellis 0");
                }

                _command = _command.Replace("<%videocli%>", _temp1);
            }
            else
            
                _command = _command.Replace("<%videocli%>",
                    this._session.CurrentProfile.VisualizationOptions);
            
            _command = _command.Replace("<%threads%>",
                this._session.CurrentProfile.Threads.ToString());

            _command = _command.Replace("<%position%>",
                this._session.CurrentProfile.StartPosition.ToString());
            
            _command = _command.Replace("<%duration%>",
                this._session.CurrentProfile.Duration.ToString());

            int _tempBitrate = this._session.CurrentProfile.AudioBitrate;
            _command = _command.Replace("<%abitrate%>",
                _tempBitrate.ToString());

            _command = _command.Replace("<%stereo%>",
                this._session.CurrentProfile.ForceStereo.ToString());

            _command = _command.Replace("<%samplerate%>",
                this._session.CurrentProfile.AudioSampleRate.ToString());
            
            // VolumeLevel is a percentage scaled to FFmpeg's 256-based -vol scale: 150 gives 384
            // and 50 gives 128, and the int cast drops any fraction. At 100 the option was not
            // appended, so this replacement has no effect.
            double _tempAudioVol = this._session.CurrentProfile.VolumeLevel / 100.0 * 256.0;
            int _tempVol = (int)_tempAudioVol;    
            _command = _command.Replace("<%volume%>",
                _tempVol.ToString());
            
            _command = _command.Replace("<%audiocli%>",
                this._session.CurrentProfile.AudioOptions);
                        
            // The muxing condition (H.264, a level other than 1.3, ConvertToContainer) also
            // appears in stateMachine, DeleteOutputFile and CleanUpAfterEncoding. All four copies
            // must match, so that pass 2 writes the "-1" intermediate that MP4Box then reads and
            // cleanup removes.
            if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                this._session.CurrentProfile.VideoLevel != _level13 &&
                this._session.CurrentProfile.ConvertToContainer)
            {
                 _command = _command.Replace("<%outputfile%>",
                    _outputFilename + "-1");
            }
            else
            {
                _command = _command.Replace("<%outputfile%>",
                    _outputFilename);
            }
            return _command;
        }

        /// <summary>
        /// Reads the "-1" intermediate, writes the final output name, and tags the result with the
        /// file title.
        /// </summary>
        private string MP4BoxCommandLine()
        {
            /**********************
             Command Line Generator
             **********************/
            string _command = "";

            // -tmp is added only when the OS version string starts with "Microsoft Windows NT
            // 6.0". It points MP4Box at the session temp path.
            if (Environment.OSVersion.ToString().StartsWith("Microsoft Windows NT 6.0"))
                _command += "-tmp \"<%tempdir%>\" ";

            _command += "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" \"<%outputfile%>\"";
            // The tempdir placeholder is replaced only when the -tmp prefix was added.
            if(_command.StartsWith("-tmp"))
                _command = _command.Replace("<%tempdir%>", _session.GetTempPath());
            
            _command = _command.Replace("<%title%>", this._session.CurrentFile.FileTitle);
            _command = _command.Replace("<%inputfile%>", _outputFilename + "-1");
            _command = _command.Replace("<%outputfile%>", _outputFilename);

            return _command;
        }

        /// <summary>
        /// Imports the final output file, which is the muxed file when MP4Box ran.
        /// </summary>
        private string AddToItunesCommandLine()
        {
            /**********************
             Command Line Generator
             **********************/
            string _command = "";
            _command = "-add \"<%inputfile%>\"";
            _command = _command.Replace("<%inputfile%>", _outputFilename);

            return _command;
        }
        #endregion

        #region Output Parser
		
		/// <summary>
		/// FFmpeg lines are routed by the state passed in, because both passes use one executable.
		/// The other tools are recognised by how the executable name ends, and that takes priority
		/// over e.
		/// </summary>
		private void stateParseOutput(int e, string filename, string line)
		{
            // Force State by Executable Name
            if(filename.EndsWith("VideoInfo.exe"))
                e = 1;

            if (filename.EndsWith("NicMP4Box.exe"))
               e = 4;

            if (filename.EndsWith("AddToItunes.exe"))
               e = 5;
            
            switch (e)
            {
                case 1: // VideoInfo
                    parseCli1(line);
                    break;

                case 2: // FFmpeg Pass 1
                    parseCli23(line, 1);
                    break;

                case 3: // FFmpeg Pass 2
                    parseCli23(line, 2);
                    break;

                case 4: // MP4Box
                    parseCli4(line);
                    break;
                            
                case 5: // AddToItunes
                    parseCli5(line);
                    break;

            }
            
            // Calculate Current Time Average and Estimated Running Time
            DateTime _currentTime = DateTime.Now;
            // Elapsed time since construction, shown as the Hours, Minutes and Seconds fields of
            // the TimeSpan. TimeSpan.Hours does not count whole days.
            TimeSpan _diffTime = _currentTime.Subtract(_startTime);
            this._session.UpdateRunningTime(_diffTime.Hours.ToString("00") + "h " +
                                            _diffTime.Minutes.ToString("00") + "m " +
                                            _diffTime.Seconds.ToString("00") + "s");								
		}
			
        /// <summary>
        /// Deletes the file FFmpeg was writing: the "-1" intermediate when muxing applies,
        /// otherwise the final output. The local variable hides the field of the same name. A
        /// failed delete is traced with code 000101 and not rethrown.
        /// </summary>
        public void DeleteOutputFile()
        {
            // Delete Converted File (Canceled)
            string _outputFilename = this._outputFilename;

            if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                this._session.CurrentProfile.VideoLevel != _level13 &&
                this._session.CurrentProfile.ConvertToContainer)
                _outputFilename = this._outputFilename + "-1";
                    
            try
            {
                this._session.DebugAddMessageToTrace("DELETE: " + _outputFilename);
                Zalnetra.ShellProcess.ShellFileOperations.DeleteFile(_outputFilename);
            }
            catch (Exception eXcanceled4)
            {
                this._session.AddErrorToTrace("Error Code: 000101 - Could not delete the following file: " +
                    _outputFilename);
                this._session.AddErrorToTrace("Exception raised: " + Environment.NewLine + eXcanceled4);
            }
        }

        /// <summary>
        /// Steps run in this order: delete the .avs script if one was used, delete the "-1"
        /// intermediate if muxing applied, then report errors. The final output file is left in
        /// place whether or not the run failed.
        /// </summary>
        public void CleanUpAfterEncoding()
        {
            // Delete Avisynth Script
            if (this._session.CurrentProfile.AutoLoadSubtitles ||
                this._subExist)
            {
                string _avsPath;
                _avsPath = _outputFilename;
                _avsPath = _avsPath.Substring(0, _avsPath.Length - 4) + ".avs";
                
                try
                {
                    this._session.DebugAddMessageToTrace("DELETE: " + _avsPath);
                    Zalnetra.ShellProcess.ShellFileOperations.DeleteFile(_avsPath);
                }
                    catch (Exception eXcanceled4)
                {
                    this._session.AddErrorToTrace("Error Code: 000101 - Could not delete the following file: " +
                        _avsPath);
                    this._session.AddErrorToTrace("Exception raised: " + Environment.NewLine + eXcanceled4);
                }

            }
            
            // Delete Intermediate File (MP4Box)
            if (this._session.CurrentProfile.VideoFormat == _codecH264 &&
                this._session.CurrentProfile.VideoLevel != _level13 &&
                this._session.CurrentProfile.ConvertToContainer)
            {
                try
                {
                    this._session.DebugAddMessageToTrace("DELETE: " + _outputFilename + "-1");
                    Zalnetra.ShellProcess.ShellFileOperations.DeleteFile(_outputFilename + "-1");
                }
                catch (Exception eXcanceled4)
                {
                    this._session.AddErrorToTrace("Error Code: 000101 - Could not delete the following file: " +
                        _outputFilename + "-1");
                    this._session.AddErrorToTrace("Exception raised: " + Environment.NewLine + eXcanceled4);
                }
            }                      
            
            // Report Errors
            if (_converterExitCode > 0 || _noItunes)
                stateErroredConvert();
        }

        /// <summary>
        /// Shows up to two dialogs. The first is for a nonzero _converterExitCode, with an extra
        /// line for 100326 (FFmpeg's "Could not open") and for 100503 (codec open failure). The
        /// second is for a failed import, which is traced as 400000.
        /// </summary>
        private void stateErroredConvert()
        {
            // Error Messages
            if (_converterExitCode > 0)
            {
                string _message = "";
                _message = "Your video failed to convert. Error Code: " + _converterExitCode + "\n";
                
                if (_converterExitCode == 100326)
                    _message += "Your converted video could not be created in the specified directory.\n";
                
                if (_converterExitCode == 100503)
                    _message += "Your video could not be converted due to a bad bitrate, framerate or resolution setting.\n";

                _message += "Please check the Troubleshooting area in the Help section for more details.\n";

                this._session.AddToTrace("MSG - Converter - Error Code: " + _converterExitCode);

                this._session.ExtErrorHandler("Failed to Convert Video (Error Code: " + _converterExitCode + ")",
                    _message, "OK", "Exclamation");
            }

            if (_noItunes)
            {
                string _itunesMessage = "Your converted video could not be added to your iTunes Library.\n";
                _itunesMessage += "Please see the Troubleshooting section in the Help menu for more details.\n";

                this._session.AddToTrace("MSG - Converter - Error Code: 400000");

                this._session.ExtErrorHandler("Failed to Add Video to iTunes",
                    _itunesMessage, "OK", "Exclamation");
            }
        }

        /// <summary>
        /// Handles one VideoInfo "Key=value" line per call. A value that fails to parse becomes 0,
        /// while a key that never appears keeps -1 until DONE. DONE finalises every value, so the
        /// FFmpeg arguments must not be built before it.
        /// </summary>
        private void parseCli1(string line)
        {
            // VideoLength
            if (line.StartsWith("VideoPlayTime"))
            {
                this._session.UpdateStatus("Accessing Video Properties");
                // The millisecond group is ignored: "VideoPlayTime=01:02:03.50" gives 3600 + 120 +
                // 3 = 3723 seconds. If the line does not match, the groups are empty, double.Parse
                // throws, and the catch sets 0.
                Match m = Regex.Match(line, @"VideoPlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                
                try
                {
                    this._videoLength = ((double.Parse(m.Groups[1].Value) * 60 * 60)) +
                    ((double.Parse(m.Groups[2].Value) * 60)) + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - PlayTime could not be read");
        
                    // Default: Videos still converting
                    this._videoLength = 0;
                }

                // Override if Test Convert is On
                    if (_session.CurrentProfile.Duration != 0)
                    this._videoLength = _session.CurrentProfile.Duration;
            }
            
            // VideoWidth
            if (line.StartsWith("VideoWidth"))
            {
                Match m = Regex.Match(line, @"VideoWidth=(\d+)", RegexOptions.Compiled);
                
                try
                {
                    this._videoWidth = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - Video Width could not be read");
                    this._videoWidth = 0;
                }
            }
            
            // VideoHeight
            if (line.StartsWith("VideoHeight"))
            {
                Match m = Regex.Match(line, @"VideoHeight=(\d+)", RegexOptions.Compiled);
                
                try
                {
                    this._videoHeight = int.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - Video Height could not be read");
                    this._videoHeight = 0;
                }
            }
            
            // VideoAspect
            if (line.StartsWith("VideoAspectRatio"))
            {
                Match m = Regex.Match(line, @"VideoAspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                
                try
                {
                    // For example, "VideoAspectRatio=1.778" gives 1 + ToFraction("778") =
                    // 1.778.
                    this._videoAspect = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - Video Aspect Ratio could not be read");
                    this._videoAspect = 0;
                }
            }            
            
            // VideoFramerate
            if (line.StartsWith("VideoFrameRate"))
            {
                Match m = Regex.Match(line, @"VideoFrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                
                try
                {
                    // For example, "VideoFrameRate=29.970" gives 29 + 970/1000 = 29.97.
                    this._videoFramerate = double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - Video Framerate could not be read");
                    this._videoFramerate = 0;
                }
            }            
            
            // VideoFramecount
            if (line.StartsWith("VideoFrameCount"))
            {
                Match m = Regex.Match(line, @"VideoFrameCount=(\d+)", RegexOptions.Compiled);
                
                try
                {
                    this._videoFramecount = double.Parse(m.Groups[1].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - VideoInfo - Video Frame Count could not be read");
                    this._videoFramecount = 0;
                }
            }

            // Start Encoding
            if(line.StartsWith("DONE"))
            {
                 // Set Converion Status
                this._session.UpdateStatus("Converting (Pass 1) " + this._session.CurrentFile.FileTitle);
                // The pass 1 status and node are set here, before FFmpeg starts.
                this._session.UpdateCurrentFileXMLNodes("1");                
                
                // Set FFmpeg Progress to Zero
                this._session.UpdateProgress(0);

                // Logging
                this._session.AddToTrace("MSG - OS - Version: " + Environment.OSVersion.ToString());
                this._session.AddToTrace("MSG - Converter - Version: " + this._session.getConverterVersion);
                this._session.AddToTrace("MSG - Converter - Device: " + this._session.getDevice);
                this._session.AddToTrace("MSG - Converter - Profile: " + this._session.CurrentProfile.ProfileName);
                this._session.AddToTrace("MSG - VideoInfo - Length: " + this._videoLength.ToString() + "s");
                this._session.AddToTrace("MSG - VideoInfo - Width: " + this._videoWidth.ToString() + " pixels");
                this._session.AddToTrace("MSG - VideoInfo - Height: " + this._videoHeight.ToString() + " pixels");
                this._session.AddToTrace("MSG - VideoInfo - Aspect Ratio: " + this._videoAspect.ToString());
                this._session.AddToTrace("MSG - VideoInfo - Framerate: " + this._videoFramerate.ToString() + " fps");
                this._session.AddToTrace("MSG - VideoInfo - Frame Count: " + this._videoFramecount.ToString());

                // Detect Missing Resolution
                bool _resolutionMissing = false;
                // Only a key that never arrived counts as missing. A width that failed to parse is
                // already 0 and does not trigger the AutoResolutionMax fallback below.
                if (this._videoWidth == -1 || this._videoHeight == -1)
                    _resolutionMissing = true;

                // Reset Unread Values
                if (this._videoLength == -1)
                    this._videoLength = 0;
                if (this._videoWidth == -1)
                    this._videoWidth = 0;
                if (this._videoHeight == -1)
                    this._videoHeight = 0;
                if (this._videoAspect == -1)
                    this._videoAspect = 0;
                if (this._videoFramerate == -1)
                    this._videoFramerate = 0;
                if (this._videoFramecount == -1)
                    this._videoFramecount = 0;
                
                // Update Length and Frame Count
                if (this._videoLength != 0)
                    this._session.UpdateCurrentFileDurationLBL(this._videoLength.ToString() + "s");

                if (this._videoFramecount != 0)
                    this._session.UpdateCurrentFileFrameCountLBL(this._videoFramecount.ToString());

                // Detect Subtitle Files
                if (this._session.CurrentProfile.DetectSubtitles)
                {
                    // A subtitle file shares the input's name without its last four characters,
                    // e.g. D:\movie.avi makes the code look for D:\movie.srt, .ssa, .ass, .sub,
                    // .smi and .psb.
                    string filepath = this._session.CurrentFile.InputPath;
                    filepath = filepath.Substring(0, filepath.Length - 4);

                    // _subExist has to be set here, before generateAVS runs and before the FFmpeg
                    // command line is built, because both of them test it.
                    if(File.Exists(filepath + ".srt") ||
                        File.Exists(filepath + ".ssa") ||
                        File.Exists(filepath + ".ass") ||
                        File.Exists(filepath + ".sub") ||
                        File.Exists(filepath + ".smi") ||
                        File.Exists(filepath + ".psb"))
                            this._subExist = true;
                }

                // Generate Avisynth Script
                if (this._session.CurrentProfile.AutoLoadSubtitles ||
                    this._subExist)
                    generateAVS();
                
                // Automatic Resolution
                if(this._session.CurrentProfile.AutoResize)
                    autoResolution(_videoAspect);                
                else
                {
                    // With AutoResize off the sizes are zeroed, so FFmpeg gets -s only when
                    // ForceResolution is set, and then with the profile's own Width and Height.
                    this._videoWidth = 0;
                    this._videoHeight = 0;
                }

                // ResizeFallback + AutoRes
                if (_resolutionMissing &&
                    _session.CurrentProfile.AutoResize)
                {
                    // Fallback for a source whose size was never reported. autoResolution returned
                    // early on the zero sizes, so the maximum, e.g. "480x320", is split on 'x'
                    // into 480 and 320 and used as the target.
                    this._session.AddToTrace("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                        
                    string[] _resTemp =
                        _session.CurrentProfile.AutoResolutionMax.Split('x');
                    try
                    {
                        _videoWidth = Int32.Parse(_resTemp[0]);
                        _videoHeight = Int32.Parse(_resTemp[1]);
                        
                        this._session.AddToTrace("MSG - Converter - Width: " + 
                            _videoWidth.ToString() + " pixels");
                        this._session.AddToTrace("MSG - Converter - Height: " + 
                            _videoHeight.ToString() + " pixels");
                    }
                    catch (Exception)
                    {
                        // A malformed maximum such as "480" throws on index 1, and the size goes
                        // back to 0 by 0, meaning no -s unless forced.
                        this._session.AddToTrace("Error Code: 000102 - Resolution could not be read from AutoResize Max Resolution field");
                        this._videoWidth = 0;
                        this._videoHeight = 0;
                    }
                }

                // Flag Encoder as Ready
                this._videoLoaded  = true;
                
                // Out-of-Order Execution Handler
                if(_overlapFallback)
                {
                    // The flag is cleared before Restart(1), so one early exit of VideoInfo leads
                    // to one restart.
                    this._session.AddToTrace("MSG - Converter - Out of Order Execution Detected");
                    _overlapFallback = false;
                    this._session.Restart(1);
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
        /// Builds up to five AviSynth lines in a fixed order (source, VSFilter plugin, subtitle
        /// filter, ChangeFPS, DelayAudio). It writes the non-empty ones to the .avs path next to
        /// the output. StreamWriter overwrites any existing file with that name.
        /// </summary>
        private void generateAVS()
        {
            /* AVS Generator
             * 
             * Line #1 - Input Source
             * Line #2 - VSFilter (if any subtitle exists)
             * Line #3 - TextSub/VobSub Input
             * Line #4 - ChangeFPS
             * Line #5 - Audio Delay
             */
            
            // Filename Generator
            string avsFilename;
            avsFilename = _outputFilename;
            
            string[] VsFilters = new string[5];
            avsFilename = avsFilename.Substring(0, avsFilename.Length - 4) + ".avs";

            // Line #1 - Input Source Code
            VsFilters[0] = "DirectShowSource(\""
                + this._session.CurrentFile.InputPath + "\"";
            CultureInfo ci = new CultureInfo("en-US");
            NumberFormatInfo ni = ci.NumberFormat;
            // _fps is reused. It holds the source rate when UseSourceFramerate is set and
            // AvsFramerate otherwise. A source rate of 0 (unknown) or an AvsFramerate of 0 adds no
            // fps argument.
            string _fps = this._videoFramerate.ToString(ni);

            // Source Framerate
            if (this._session.CurrentProfile.UseSourceFramerate &&
                this._videoFramerate != 0)
            {   
                VsFilters[0] += ", fps=" + _fps;
            }

            // Custom Framerate
            if (!this._session.CurrentProfile.UseSourceFramerate &&
                this._session.CurrentProfile.AvsFramerate != 0)
            {
                _fps = this._session.CurrentProfile.AvsFramerate.ToString(ni);
                VsFilters[0] += ", fps=" + _fps;
            }
            
            // ConvertFPS
            if (this._session.CurrentProfile.ConvertFPS)
                VsFilters[0] += ", convertfps=true";
            
            // A finished first line looks like DirectShowSource("D:\movie.avi", fps=23.976,
            // convertfps=true).
            VsFilters[0] += ")";

            VsFilters[1] = "";
            VsFilters[2] = "";

            // TextSub + VSFilter
            if (this._session.CurrentProfile.DetectSubtitles)
            {
                // The subtitle lines are written only when DetectSubtitles is set. With
                // AutoLoadSubtitles alone the script loads no subtitle filter.
                string subtitleFilename;
                subtitleFilename = this._session.CurrentFile.InputPath;
                // Each later check overwrites VsFilters[2], so when several subtitle files exist
                // the priority, highest first, is .sub, .psb, .smi, .ass, .ssa, .srt. Only .sub
                // uses VobSub; the others use TextSub.
                subtitleFilename =
                    subtitleFilename.Substring(0, subtitleFilename.Length - 4);
  
                // VSFilter
                if(File.Exists(subtitleFilename + ".srt") ||
                    File.Exists(subtitleFilename + ".ssa") ||
                    File.Exists(subtitleFilename + ".ass") ||
                    File.Exists(subtitleFilename + ".sub") ||
                    File.Exists(subtitleFilename + ".smi") ||
                    File.Exists(subtitleFilename + ".psb"))
                        VsFilters[1] = "LoadPlugin(\"" + 
                        this._session.getApp + @"\Tools\VSFilter\VSFilter.dll"")";

                // Line #3 - TextSub SRT
                if (File.Exists(subtitleFilename + ".srt"))
                    VsFilters[2] = "TextSub(\"" +
                    subtitleFilename + ".srt\")";
                
                // Line #3 - TextSub SSA
                if (File.Exists(subtitleFilename + ".ssa"))
                    VsFilters[2] = "TextSub(\"" +
                        subtitleFilename + ".ssa\")";

                // Line #3 - TextSub ASS
                if (File.Exists(subtitleFilename + ".ass"))
                    VsFilters[2] = "TextSub(\"" +
                    subtitleFilename + ".ass\")";

                // Line #3 - TextSub SMI
                if (File.Exists(subtitleFilename + ".smi"))
                    VsFilters[2] = "TextSub(\"" +
                    subtitleFilename + ".smi\")";

                // Line #3 - TextSub PSB
                if (File.Exists(subtitleFilename + ".psb"))
                    VsFilters[2] = "TextSub(\"" +
                    subtitleFilename + ".psb\")";

                // Line #3 - VobSub SUB
                if (File.Exists(subtitleFilename + ".sub"))
                    VsFilters[2] = "VobSub(\"" +
                    subtitleFilename + ".sub\")";
            }

            // Unlike FFmpegCommandLine, this ChangeFPS step does not depend on subtitles. When the
            // script is FFmpeg's input, this is the only place the NTSC rate is set.
            VsFilters[3] = "";
            
            // Line #4 - Auto Generate NTSC ChangeFPS 

            if (this._session.CurrentProfile.AutoGenerateFramerate &&
                this._videoFramerate != 0)
            {
                this._session.AddToTrace("MSG - Converter - Automatically Generating Framerate");
                
                if (this._videoFramerate == 23.976)
                    VsFilters[3] = "ChangeFPS(24000/1001)";
                
                if (this._videoFramerate == 29.970)
                    VsFilters[3] = "ChangeFPS(30000/1001)";
            }

            VsFilters[4] = "";

            // Line #5 - Add Audio Delay
            if (this._session.CurrentProfile.AudioDelay != 0.00)
            {
                this._session.AddToTrace("MSG - Converter - Add Audio Delay");
                // en-US keeps the decimal point, e.g. a delay of 0.5 gives DelayAudio(0.5).
                string _tempDelay = this._session.CurrentProfile.AudioDelay.ToString(ni);
                VsFilters[4] = "DelayAudio(" + _tempDelay + ")";
            }
            
            // Write AVS From Array
            this._session.DebugAddMessageToTrace("WRITE: " + avsFilename);
            TextWriter avsFile = new StreamWriter(avsFilename);

            // Each non-empty line is traced and written, so empty slots leave no blank lines in
            // the script.
            for (int i = 0; i <= VsFilters.Length - 1; i++)
            {
                if(VsFilters[i]!="")
                    this._session.AddToTrace("Line: " + VsFilters[i]);
                
                // Ignore if Empty
                if(VsFilters[i] != "")
                avsFile.WriteLine(VsFilters[i]);
            }
            avsFile.Close();
        }
        /// <summary>
        /// Turns the source size in _videoWidth and _videoHeight into a target within the profile's
        /// AutoResolutionMax. 0 by 0 means the source already fits and needs no -s. Three maximums
        /// are handled; any other value keeps the source size as the target. Integer division
        /// truncates, and odd results are lowered by one so both sides stay even.
        /// </summary>
        private void autoResolution(double aspectRatio)
        {
            // Something Wrong
            if (_videoWidth == 0 || _videoHeight == 0)
                return;

            // 640x480 res (VGA)
            if (_session.CurrentProfile.AutoResolutionMax == "640x480")
            {
                // Source is Smaller, No Resizing           
                if (_videoWidth <= 640 &&
                    _videoHeight <= 480 &&
                    _videoWidth % 2 == 0 &&
                    _videoHeight % 2 == 0)
                {
                    // The source is already within 640x480 with even sides, e.g. 512x384, so no
                    // resize.
                    _videoWidth = 0;
                    _videoHeight = 0;

                    return;
                }

                // Strict Ratios
                if(aspectRatio == 1.333)
                {
                    // This branch takes the fixed sizes only for the exact values 1.333 and 1.778.
                    // The 320 and 480 branches also accept the ranges 1.3 to 1.4 and 1.7 to 1.8.
                    _videoWidth = 640;
                    _videoHeight = 480;
                }
                else if(aspectRatio == 1.778)
                {
                    _videoWidth = 640;
                    _videoHeight = 360;
                }
                else // Standard resizing 
                {
                    // X Resize to 640, Crush Y
                    _videoHeight = _videoHeight * 640 / _videoWidth;
                    // Example: 720x576 gives a height of 576*640/720 = 512. That is even but above
                    // 480, so the width becomes 640*480/512 = 600, for 600x480.
                    _videoWidth = 640;

                    // Hack, Don't allow .5 px rounding error
                    if (_videoHeight % 2 != 0)
                        _videoHeight -= 1;

                    // Ydimension > 480, Need to resize inside
                    if (_videoHeight > 480)
                    {
                        // Preserve Aspect Ratio
                        _videoWidth = _videoWidth * 480 / _videoHeight;
                        _videoHeight = 480;

                        // Hack, Don't allow .5 px rounding error
                        if (_videoWidth % 2 != 0)
                            _videoWidth -= 1;
                    }
                }
 
                // Common Sizes   
                if(_videoHeight % 16 != 0 || _videoWidth % 16 != 0)
                {
                    // iPhone
                    if (_session.CurrentProfile.IsIphone &&
                        aspectRatio == 1.778)
                    {
                        // For an iPhone at exactly 1.778, a side not divisible by 16 triggers
                        // this. 640x360 does, because 360 % 16 = 8, and is replaced by 624x352.
                        _videoWidth = 624;
                        _videoHeight = 352;
                    }
                }
            }
            
            // 320x240 res (QVGA)
            if (_session.CurrentProfile.AutoResolutionMax == "320x240")
            {
                // Source is Smaller, No Resizing           
                if (_videoWidth <= 320 &&
                    _videoHeight <= 240 &&
                    _videoWidth % 2 == 0 &&
                    _videoHeight % 2 == 0)
                {
                    _videoWidth = 0;
                    _videoHeight = 0;

                    return;
                }
                
                // Strict Ratios
                if (aspectRatio == 1.333 ||
                    aspectRatio >= 1.3 &&
                    aspectRatio < 1.4)
                {
                    // A ratio of 1.35, for instance, also lands here and becomes 320x240.
                    _videoWidth = 320;
                    _videoHeight = 240;
                    }
                else if (aspectRatio == 1.778 ||
                         aspectRatio >= 1.7 &&
                         aspectRatio < 1.8)
                {
                    _videoWidth = 320;
                    _videoHeight = 180;
                }
                else // Standard resizing 
                {
                    // X Resize to 320, Crush Y
                    _videoHeight = _videoHeight * 320 / _videoWidth;
                    // Example: 720x304 gives a height of 304*320/720 = 135 after truncation. 135
                    // is odd, so it drops to 134, for 320x134.
                    _videoWidth = 320;
                    
                    // Hack, Don't allow .5 px rounding error
                    if (_videoHeight % 2 != 0)
                        _videoHeight -= 1;

                    // Ydimension > 240, Need to resize inside
                    if (_videoHeight > 240)
                    {
                        // Preserve Aspect Ratio
                        _videoWidth = _videoWidth * 240 / _videoHeight;
                        _videoHeight = 240;
                        
                        // Hack, Don't allow .5 px rounding error
                        if (_videoWidth % 2 != 0)
                            _videoWidth -= 1;
                    }
                }
                
                // Common Sizes   
                if (_videoHeight % 16 != 0 || _videoWidth % 16 != 0)
                {
                    // iPhone
                    if (_session.CurrentProfile.IsIphone &&
                        aspectRatio == 1.778 &&
                        this._session.CurrentProfile.IQResizing)
                    {
                        // This also needs IQResizing. 320x180 fails the test of 16 because 180 %
                        // 16 = 4.
                        _videoWidth = 368;
                        _videoHeight = 208;
                    }
                }
            }
            
            // 480x320 res (iPOD)
            if (_session.CurrentProfile.AutoResolutionMax == "480x320")
            {
                // Source is Smaller, No Resizing           
                if (_videoWidth <= 480 &&
                    _videoHeight <= 320 &&
                    _videoWidth % 2 == 0 &&
                    _videoHeight % 2 == 0)
                {
                    _videoWidth = 0;
                    _videoHeight = 0;

                    return;
                }

                // Strict Ratios
                if (aspectRatio == 1.333 ||
                    aspectRatio >= 1.3 &&
                    aspectRatio < 1.4)
                {
                    // 4:3-like sources fill the full height of 320, giving 426x320.
                    _videoWidth = 426;
                    _videoHeight = 320;
                }
                else if (aspectRatio == 1.778 ||
                         aspectRatio >= 1.7 &&
                         aspectRatio < 1.8)
                {
                    _videoWidth = 480;
                    _videoHeight = 270;
                }
                else // Standard resizing 
                {
                    // X Resize to 480, Crush Y
                    _videoHeight = _videoHeight * 480 / _videoWidth;
                    // Example: 720x304 gives 304*480/720 = 202 with the fraction dropped. That is
                    // even and within 320, so the result is 480x202.
                    _videoWidth = 480;
                    
                    // Hack, Don't allow .5 px rounding error
                    if (_videoHeight % 2 != 0)
                        _videoHeight -= 1;
                    
                    // Ydimension > 320, Need to resize inside
                    if (_videoHeight > 320)
                    {
                        // Preserve Aspect Ratio
                        _videoWidth = _videoWidth * 320 / _videoHeight;
                        _videoHeight = 320;

                        // Hack, Don't allow .5 px rounding error
                        if (_videoWidth % 2 != 0)
                            _videoWidth -= 1;
                    }
                }
                
                // Common Sizes   
                if (_videoHeight % 16 != 0 || _videoWidth % 16 != 0)
                {
                    // iPhone
                    if (_session.CurrentProfile.IsIphone &&
                        aspectRatio == 1.778)
                    {
                        // 480x270 has 270 % 16 = 14, so an iPhone source at 1.778 gets 480x272.
                        _videoWidth = 480;
                        _videoHeight = 272;
                    }
                }
            }

            // Logged only when a resize was worked out. The early returns for a fitting source or
            // zero sizes log nothing.
            this._session.AddToTrace("MSG - Converter - Automatically Resizing Resolution");
            this._session.AddToTrace("MSG - Converter - New Width:" + 
                _videoWidth + " | New Height: " + _videoHeight);
            
        }
        
        /// <summary>
        /// Reads FFmpeg console output for either pass. A Duration line supplies the length only
        /// when VideoInfo gave none. A line starting with "frame" drives the progress labels, bar
        /// and time estimate. Every other line goes to parseFFmpegCLI for error detection.
        /// </summary>
        private void parseCli23(string line, int pass)
        {
            // Second Pass Clean Up - PassX
            if (_videoLength == 0 && line.StartsWith("  Duration"))
            {
                this._session.UpdateStatus("Converting (Pass " + pass + ") " + this._session.CurrentFile.FileTitle);
                this._session.UpdateCurrentFileXMLNodes(pass.ToString());
                
                // "  Duration: 00:01:30.52" gives 90 seconds, with the fraction dropped. If the
                // line does not match, 7200 seconds is assumed so that progress still moves.
                Match m = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)",
                    RegexOptions.Compiled);
                   
                try
                {
                    this._videoLength = ((double.Parse(m.Groups[1].Value) * 60 * 60)) +
                    ((double.Parse(m.Groups[2].Value) * 60)) + double.Parse(m.Groups[3].Value);
                }
                catch (Exception)
                {
                    this._session.AddToTrace("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // Default: Videos still converting
                    this._videoLength = 7200;
                }

                // Override if Test Convert is On
                if (_session.CurrentProfile.Duration != 0)
                    this._videoLength = _session.CurrentProfile.Duration;

                // Grab and Update Length in Items Library
                if (this._videoLength != 0)
                    this._session.UpdateCurrentFileDurationLBL(this._videoLength.ToString() + "s");
                    
                this._session.AddToTrace("MSG - FFmpeg - Video Length is " + this._videoLength.ToString() + "s");
            }

            // Count Frames - PassX
            if(line.StartsWith("frame"))
            {
                try
                {
                    // Current Frame
                    Match m = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    this._session.UpdateCurrentFrame(m.Groups[1].Value);

                    // Size
                    m = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    this._session.UpdateCurrentFileSizeLBL(m.Groups[1].Value + " KB");

                    // VideoBitrate
                    m = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    this._session.UpdateCurrentFileBitrateLBL(m.Groups[1].Value + "." + m.Groups[2].Value + " kbps");
                            
                    // Running Time
                    m = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    // m now holds the time match, so the progress step below works in seconds of
                    // output, not frame numbers.
                    this._session.UpdateCurrentFileTimeLBL(m.Groups[1].Value + "." + m.Groups[2].Value + "s");
                    
                    // Progress Bar
                    double _currentFrame = double.Parse(m.Groups[1].Value) + 
                        double.Parse(m.Groups[2].Value) * 0.1;
                    
                    // Damn Rounding Errors
                    if (_currentFrame > _videoLength)
                        _currentFrame = _videoLength;

                    // Progress is encoded time over source length: time=45.3 with a 90 s length
                    // gives (int)(45.3/90*100) = 50. The clamp above keeps it at or below 100, and
                    // 100 is held at 99 here.
                    int _videoProgress = (int)((_currentFrame / _videoLength) * 100);

                    if (_videoProgress == 100)
                        _videoProgress = 99;

                    this._session.UpdateProgress(_videoProgress);

                    // Update Title Bar
                    string _caption = "Converting: ";
                    if (this._session.CurrentFile.FileTitle.Length > 30)
                        _caption += this._session.CurrentFile.FileTitle.Substring(0, 30);
                    else
                        _caption += this._session.CurrentFile.FileTitle;
                    _caption += " - " + _videoProgress.ToString() + "%";
                    this._session.ChangeText(_caption);

                    // Calculate Current Time Average and Estimated Running Time
                    DateTime _currentTime = DateTime.Now;
                    TimeSpan _diffTime = _currentTime.Subtract(_startTime);
                    // Remaining time scales elapsed time by the work left: length 90, position
                    // 45.3 and 60 s elapsed give (90-45.3)/45.3*60 ≈ 59.2, truncated to 59 s.
                    int _runningTime2 = (int)((_videoLength - _currentFrame) / 
                        _currentFrame * _diffTime.TotalSeconds);
                    
                    TimeSpan t2 = new TimeSpan(0, 0,_runningTime2);

                    this._session.UpdateEstimatedTime(t2.Hours.ToString("00") + "h " +
                                                    t2.Minutes.ToString("00") + "m " +
                                                    t2.Seconds.ToString("00") + "s");
           
                }
                catch (Exception eXfmpegparse)
                {
                    // A progress line that fails to parse is traced and then ignored.
                    this._session.AddToTrace("Error Code: 000101 - Exception raised: " + eXfmpegparse.ToString());
                }
            }
            else
                parseFFmpegCLI(line);
        }

        /// <summary>
        /// Reads MP4Box progress. Lines starting with I (both Importing and ISO writing) carry an
        /// "(nn/100)" counter, and its first number becomes the percentage, e.g. "(45/100)" gives
        /// 45. The "(01/100)" line that opens each phase also changes the status text.
        /// </summary>
        private void parseCli4(string line)
        {
            int _currentFrame = 0;

            if (line.EndsWith("(01/100)"))
            {
                if (line.StartsWith("Importing"))
                    this._session.UpdateStatus("Muxing - Reading A/V Streams of " + this._session.CurrentFile.FileTitle );

                if (line.StartsWith("ISO"))
                    this._session.UpdateStatus("Muxing - Writing A/V Streams of " + this._session.CurrentFile.FileTitle );
            }

            if(line.StartsWith("I"))
            {
                Match m = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
                
                try
                {
                    _currentFrame = int.Parse(m.Groups[1].Value);
                    this._session.UpdateProgress(_currentFrame);

                }
                catch (Exception)
                {
                    this._session.DebugAddMessageToTrace("Error Code: 300003 - Progress could not be read from MP4Box");
                    _currentFrame = 0;
                }
            }
            // 300002 is reported only at cleanup. stateMachine does not look at it in state 4.
            if (line.EndsWith(": I/O Error"))
            {
                _converterExitCode = 300002;
                
            }
        }

        /// <summary>
        /// A line starting with "Failed" marks the import as failed. The chain ends after state 5
        /// anyway, and cleanup shows the message.
        /// </summary>
        private void parseCli5(string line)
        {
            // AddToItunes
            if (line.StartsWith("iTunes Library Tool"))
                this._session.UpdateStatus("Adding Converted Video to iTunes Library");

            if (line.StartsWith("Failed"))
                _noItunes = true;
        }
        
        /// <summary>
        /// Maps known FFmpeg error lines to numeric codes. It first dispatches on the first
        /// character, then runs prefix tests inside each group, then suffix tests that run for
        /// every line. Each match overwrites _converterExitCode and nothing clears it, so the last
        /// match wins and the run counts as failed at the next state check.
        /// </summary>
        private void parseFFmpegCLI(string line)
        {
            if(line.StartsWith("A"))
            {   
                if (line.StartsWith("At least one output file must be specified"))
                    _converterExitCode = 100101;            
            }
            else if (line.StartsWith("B"))
            {
                if (line.StartsWith("Bottom crop size must be a multiple of 2"))
                    _converterExitCode = 100201;
                
                if (line.StartsWith("Bottom pad size must be a multiple of 2"))
                    _converterExitCode = 100202;
                
            }
            else if (line.StartsWith("C"))
            {
                if (line.StartsWith("Cannot"))
                {
                    if (line.StartsWith("Cannot allocate temp picture, check pix fmt"))
                        _converterExitCode = 100301;
                    
                    if (line.StartsWith("Cannot get resampling context"))
                        _converterExitCode = 100302;
                }
                else if (line.StartsWith("Could"))
                {
                    if (line.StartsWith("Could not find input stream"))
                        _converterExitCode = 100321;
                    
                    // The line "Could not find input stream matching output stream" also matched
                    // the test above, and this later check makes its final code 100322.
                    if (line.StartsWith("Could not find input stream matching output stream"))
                        _converterExitCode = 100322;

                    if (line.StartsWith("Could not find sync stream"))
                        _converterExitCode = 100323;
                    
                    if (line.StartsWith("Could not allocate log buffer"))
                        _converterExitCode = 100324;
                    
                    if (line.StartsWith("Could not write header for output file"))
                        _converterExitCode = 100325;

                    // 100326 gets an extra line about the output directory in stateErroredConvert.
                    if (line.StartsWith("Could not open"))
                        _converterExitCode = 100326;

                    if (line.StartsWith("Could not alloc stream"))
                        _converterExitCode = 100327;

                    if (line.StartsWith("Could not read stream parameters"))
                        _converterExitCode = 100328;

                    if (line.StartsWith("Could not determine norm"))
                        _converterExitCode = 100329;
                }
                else if (line.StartsWith("Codec type mismatch for mapping"))
                        _converterExitCode = 100303;

            }
            else if (line.StartsWith("E") || line.StartsWith("e"))
            {
                // Both lower-case and upper-case E are routed here because the two spellings below
                // differ in case.
                if (line.StartsWith("error parsing rc_override"))
                    _converterExitCode = 100501;
                
                if (line.StartsWith("Error while opening codec for input stream"))
                    _converterExitCode = 100502;
                
                // 100503 gets the bad bitrate, frame rate or resolution hint in
                // stateErroredConvert.
                if (line.StartsWith("Error while opening codec for output stream"))
                    _converterExitCode = 100503;
                   
            }
            else if (line.StartsWith("F"))
            {
                if(line.StartsWith("Failed to add video hook function"))
                    _converterExitCode = 100601;

                if (line.StartsWith("Frame size must be a multiple of 2"))
                    _converterExitCode = 100602;
                
            }
            else if (line.StartsWith("H"))
            {
                if (line.StartsWith("Horizontal crop dimensions are outside the range of the original image"))
                    _converterExitCode = 100801;
            }
            else if (line.StartsWith("I"))
            {
                if (line.StartsWith("Incorrect aspect ratio specification"))
                    _converterExitCode = 100901;
                
                if (line.StartsWith("Incorrect bottom crop size"))
                    _converterExitCode = 100902;
                
                if (line.StartsWith("Incorrect bottom pad size"))
                    _converterExitCode = 100903;
                
                if (line.StartsWith("Incorrect frame rate"))
                    _converterExitCode = 100904;
                
                if (line.StartsWith("Incorrect frame size"))
                    _converterExitCode = 100905;
                
                if (line.StartsWith("Incorrect left crop size"))
                    _converterExitCode = 100906;
                
                if (line.StartsWith("Incorrect left pad size"))
                    _converterExitCode = 100907;
                
                if (line.StartsWith("Incorrect right crop size"))
                    _converterExitCode = 100908;
                
                if (line.StartsWith("Incorrect right pad size"))
                    _converterExitCode = 100909;
                
                if (line.StartsWith("Incorrect top crop size"))
                    _converterExitCode = 100910;
                
                if (line.StartsWith("Incorrect top pad size"))
                    _converterExitCode = 100911;
                
            }
            else if (line.StartsWith("L"))
            {
                if (line.StartsWith("Left crop size must be a multiple of 2"))
                    _converterExitCode = 101201;
                
                if (line.StartsWith("Left pad size must be a multiple of 2"))
                    _converterExitCode = 101202;
            }
            else if (line.StartsWith("M"))
            {
                if (line.StartsWith("Must supply at least one output file"))
                    _converterExitCode = 101301;
                
                if (line.StartsWith("Must supply at least one input file"))
                    _converterExitCode = 101302;
                
            }
            else if (line.StartsWith("N"))
            {
                if (line.StartsWith("Number of stream maps must match number of output streams"))
                    _converterExitCode = 101401;
                
                if (line.StartsWith("Not overwriting - exiting"))
                    _converterExitCode = 101402;
                
            }
            else if (line.StartsWith("O"))
            {
                if (line.StartsWith("Output file does not contain any stream"))
                    _converterExitCode = 101501;
            }
            else if (line.StartsWith("p"))
            {
                if (line.StartsWith("pass number can be only 1 or 2"))
                    _converterExitCode = 101601;
            }
            else if (line.StartsWith("q"))
            {
                if (line.StartsWith("qdiff must be >= 1 and <= 31"))
                    _converterExitCode = 101701;
                
                if (line.StartsWith("qscale must be > 0.0 and <= 255"))
                    _converterExitCode = 101702;
                
            }
            else if (line.StartsWith("R"))
            {
                if (line.StartsWith("Received signal"))
                    _converterExitCode = 101801;
                
                if (line.StartsWith("Right crop size must be a multiple of 2"))
                    _converterExitCode = 101802;
                
                if (line.StartsWith("Right pad size must be a multiple of 2"))
                    _converterExitCode = 101803;

                if (line.StartsWith("Resampling with input channels greater than 2 unsupported"))
                    _converterExitCode = 101804;
                
            }
            else if (line.StartsWith("S"))
            {
                if (line.StartsWith("Syntax error in matrix"))
                    _converterExitCode = 101901;
            }
            else if (line.StartsWith("T"))
            {
                if (line.StartsWith("Top crop size must be a multiple of 2"))
                    _converterExitCode = 102001;
                
                if (line.StartsWith("Top pad size must be a multiple of 2"))
                    _converterExitCode = 102002;
            }
            else if (line.StartsWith("U"))
            {
                if (line.StartsWith("Unable to find a suitable output format for"))
                    _converterExitCode = 102101;
                
                if (line.StartsWith("Unknown input or output format"))
                    _converterExitCode = 102102;                

                if (line.StartsWith("Unknown target"))
                    _converterExitCode = 102103;
                
                if (line.StartsWith("Unknown bitstream filter"))
                    _converterExitCode = 102104;
                
                if (line.StartsWith("Unknown codec"))
                    _converterExitCode = 102105;
                
                if (line.StartsWith("Unknown encoder"))
                    _converterExitCode = 102106;
                  
            }
            else if (line.StartsWith("V"))
            {
                if (line.StartsWith("Vertical crop dimensions are outside the range of the original image"))
                    _converterExitCode = 102201;

                if (line.StartsWith("Video encoding failed"))
                    _converterExitCode = 102202;
            }
            else if (line.StartsWith("-"))
            {
                if (line.StartsWith("-vcodec copy and -vhook are incompatible"))
                    _converterExitCode = 102701;
            }
                        
            // These suffix tests sit outside the letter chain and apply to every line, e.g.
            // "in.avi: no such file or directory".
            if (line.EndsWith(": could not find codec parameters"))
                _converterExitCode = 102801;
            
            if (line.EndsWith(": Invalid encoding parameters"))
                _converterExitCode = 102802;
            
            if (line.EndsWith("already exists. Exiting."))
                _converterExitCode = 102901;

            if (line.EndsWith(": Incorrect image filename syntax"))
                _converterExitCode = 102811;
            
            if (line.EndsWith(": Error while parsing header"))
                _converterExitCode = 102812;
            
            if (line.EndsWith(": Unknown format"))
                _converterExitCode = 102813;
            
            if (line.EndsWith(": I/O error occured"))
                _converterExitCode = 102814;
            
            if (line.EndsWith(": memory allocation error occured"))
                _converterExitCode = 102815;
            
            if (line.EndsWith(": no such file or directory"))
                _converterExitCode = 102816;
            
            if (line.EndsWith(": Error while opening file"))
                _converterExitCode = 102817;
            
            // Having Errors
            if (_converterExitCode > 0)
                this._session.AddToTrace("MSG - FFmpeg - Conversion Failed (Code: " + this._converterExitCode + ")");

        }
        #endregion
    }
}
