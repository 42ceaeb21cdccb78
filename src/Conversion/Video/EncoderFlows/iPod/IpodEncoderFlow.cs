/*
 * Runs one video conversion as a chain of external tools, numbered as states: 1 VideoInfo probes
 * the input, 2 FFmpeg encodes it, 3 NicMP4Box remuxes an intermediate file, and 4 AddToItunes
 * takes the finished file. The EncoderFlowBase overrides turn a state number into a tool path and
 * a command line, send each console line to a parser for the tool that wrote it, and choose the
 * next state when a tool exits. The parsers write probed properties, errorCode, itunesFailed and
 * hasSubtitles into fields. The argument builders, GetNextState and the cleanup methods then read
 * those fields. VideoInfo's "DONE" line must be parsed before the FFmpeg arguments are built,
 * because that step settles the target size and the subtitle flag and writes the .avs script.
 */
using System;
using System.Windows.Forms;

using System.Text.RegularExpressions;

using System.IO;

using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.iPod
{
    internal class IpodEncoderFlow : EncoderFlowBase
    {
        /// <summary>
        /// These strings are matched by exact ordinal equality against values from session.aje(),
        /// so a value that differs in spelling, case or spacing selects none of the codec- or
        /// level-specific branches below.
        /// </summary>
        private const string Mpeg4Codec = "MPEG-4";
        private const string H264Codec = "H.264";
        private const string SimpleProfile = "Simple Profile";
        private const string BaselineProfile = "Baseline Profile";
        private const string UnrestrictedLevel = "Unrestricted";
        private const string Level13 = "Level 1.3";
        private const string Level21 = "Level 2.1";
        private const string Level30 = "Level 3";
        private const string AacLcCodec = "AAC-LC";

        /// <summary>
        /// Start of the whole flow. HandleConsoleLine measures elapsed time from it, and so does
        /// the remaining-time estimate in ParseFFmpegLine.
        /// </summary>
        private DateTime startTime = new DateTime();

        /// <summary>
        /// Full path of the final file. When the remux condition holds (H.264, a level other than
        /// Level 1.3, and d32303b15e3bd606() true), FFmpeg instead writes outputFile + "-1", and
        /// NicMP4Box produces outputFile from it.
        /// </summary>
        private string outputFile = "";

        /// <summary>
        /// -1 means VideoInfo has not reported the value. The "DONE" handler turns any remaining -1
        /// into 0, and from then on 0 means unknown. videoWidth and videoHeight are later reused as
        /// the target size for FFmpeg's -s, where 0 means "use the profile's size".
        /// </summary>
        private double videoLength = -1;
        private int videoWidth = -1;
        private int videoHeight = -1;
        private double aspectRatio = -1;
        private double frameRate = -1;
        private double frameCount = -1;

        /// <summary>
        /// videoInfoDone is set when VideoInfo prints "DONE". outOfOrderExit records that
        /// GetNextState(1) ran before that line was seen, so the "DONE" handler can recover.
        /// </summary>
        private bool videoInfoDone = false;
        private bool outOfOrderExit = false;

        /// <summary>
        /// 0 means no failure. FFmpeg and MP4Box line parsers and the file-size checks in
        /// GetNextState set it. Any positive value ends the chain after FFmpeg and makes
        /// CleanupAfterEncoding show the error text.
        /// </summary>
        private int errorCode = 0;
        private bool itunesFailed = false;
        private bool hasSubtitles = false;

        private ConversionSession session;

        public IpodEncoderFlow( ConversionSession session )
        {
            // The extension stays empty for any codec string other than the two handled here, so
            // outputFile then has no extension at all.
            string extension = "";

            if ( session.aje().afz() == IpodEncoderFlow.Mpeg4Codec )
            {
                extension = ".mp4";
            }

            if ( session.aje().afz() == IpodEncoderFlow.H264Codec )
            {
                extension = ".mp4";
            }

            this.session = session;
            this.startTime = DateTime.Now;

            // Titles longer than 59 characters are cut, and the cut value is written back through
            // afa88cc29887a9e6. For example, a 70-character title keeps its first 59 characters,
            // and that shorter form is then used for the file name, FFmpeg's -title and the MP4
            // tag.
            if ( this.session.ajf().ed11f64e0cd28588().Length > 59 )
            {
                this.session.ajf().afa88cc29887a9e6( this.session.ajf().ed11f64e0cd28588().Substring( 0, 59 ) );
            }

            // An empty hq() sends the output to the folder from e3c03f23e909ad03(), the same
            // folder later passed to NicMP4Box as -tmp. Otherwise hq() is the folder. Either way
            // the file name is the (possibly shortened) title plus the extension.
            if ( this.session.ajf().hq() == "" )
            {
                this.outputFile = this.session.e3c03f23e909ad03() + "\\" + this.session.ajf().ed11f64e0cd28588() + extension;
            }
            else
            {
                this.outputFile = this.session.ajf().hq() + "\\" + this.session.ajf().ed11f64e0cd28588() + extension;
            }

            // These assignments restore the same sentinels the field initialisers set, leaving
            // every probed value at -1 and every flag cleared before any tool has run.
            this.videoLength = -1;
            this.videoWidth = -1;
            this.videoHeight = -1;
            this.aspectRatio = -1;
            this.frameRate = -1;
            this.frameCount = -1;

            this.videoInfoDone = false;
            this.outOfOrderExit = false;

            this.errorCode = 0;
            this.itunesFailed = false;
            this.hasSubtitles = false;
        }

        #region AbstractFlow Methods

        /// <summary>
        /// The four state-based overrides only delegate to the private methods below, so the state
        /// numbering 1 to 4 is defined entirely in GetToolPath, BuildArguments, GetNextState and
        /// HandleConsoleLine.
        /// </summary>
        public override string getExecutable( int state )
        {
            return GetToolPath( state );
        }

        public override string getExecutableArguements( int state )
        {
            return GetToolArguments( state );
        }

        public override int ChangeState( int state )
        {
            return GetNextState( state );
        }

        public override void ParseConsoleLine( int state, string filename, string line )
        {
            HandleConsoleLine( state, filename, line );
        }

        /// <summary>
        /// On cancel, only the file FFmpeg was writing to is removed (see DeleteOutputFile). Unlike
        /// FinishedEncoding, this does not touch the .avs script and shows no messages.
        /// </summary>
        public override void CanceledEncoding()
        {
            DeleteOutputFile();
        }

        /// <summary>
        /// After the chain ends, this removes the script and intermediate files and shows any
        /// recorded failure.
        /// </summary>
        public override void FinishedEncoding()
        {
            CleanupAfterEncoding();
        }

        #endregion

        /// <summary>
        /// Each tool lives under Tools\&lt;name&gt;\ below the folder from session.ajm(). Any state
        /// outside 1 to 4, such as the 0 and -1 that GetNextState can return, yields an empty path.
        /// </summary>
        private string GetToolPath( int state )
        {
            string result = "";

            switch ( state )
            {
                case 1:
                    result = this.session.ajm() + "\\Tools\\VideoInfo\\VideoInfo.exe";
                    break;
                case 2:
                    result = this.session.ajm() + "\\Tools\\FFmpeg\\ffmpeg.exe";
                    break;
                case 3:
                    result = this.session.ajm() + "\\Tools\\NicMP4Box\\NicMP4Box.exe";
                    break;
                case 4:
                    result = this.session.ajm() + "\\Tools\\AddToItunes\\AddToItunes.exe";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Only states 1 to 4 reach BuildArguments, so its default branch is never used from here.
        /// Other states get an empty argument string.
        /// </summary>
        private string GetToolArguments( int state )
        {
            string result = "";

            switch ( state )
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    result = this.BuildArguments( state );
                    break;
            }

            return result;
        }

        /// <summary>
        /// Chooses the state after the tool for the given state has exited, using what the console
        /// parsers recorded. Returning 0 ends the chain, since no tool is mapped to 0. Returning -1
        /// marks a VideoInfo exit before its "DONE" line was parsed.
        /// </summary>
        private int GetNextState( int state )
        {
            switch ( state )
            {
                // VideoInfo may exit before its last console line has been handled. In that case
                // the flow returns -1 and leaves outOfOrderExit set, so the "DONE" handler later
                // restarts at state 1 itself.
                case 1: //exit VideoInfo
                    if ( this.videoInfoDone )
                    {
                        return 2;
                    }
                    else
                    {
                        this.outOfOrderExit = true;
                        return -1;
                    }
                case 2: //exit FFmpeg
                    {
                        // An error already parsed from FFmpeg's console stops the chain before any
                        // file checks. The code set by ParseFFmpegError is then kept for
                        // ShowErrorMessages.
                        if ( this.errorCode > 0 )
                        {
                            return 0;
                        }

                        string fileName = this.outputFile;

                        // Under the remux condition, FFmpeg wrote outputFile + "-1", so that
                        // intermediate is the file to check. This is the same three-part test used
                        // in BuildFFmpegArguments, DeleteOutputFile and CleanupAfterEncoding.
                        if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec && this.session.aje().agb() != IpodEncoderFlow.Level13 && this.session.aje().d32303b15e3bd606() )
                        {
                            fileName = this.outputFile + "-1";
                        }

                        // No file means FFmpeg produced nothing, so errorCode becomes 100000
                        // without any console error.
                        if ( !File.Exists( fileName ) )
                        {
                            this.errorCode = 100000;
                            return 0;
                        }

                        FileInfo fileInfo = new FileInfo( fileName );
                        // A file under 1000 bytes also counts as failed, with errorCode 100001.
                        // For example, a 512-byte header-only file stops the chain here.
                        if ( fileInfo.Length < 1000 )
                        {
                            this.errorCode = 100001;
                            return 0;
                        }

                        // A remux goes to NicMP4Box next. Otherwise ajh() decides whether state 4
                        // follows directly or the chain ends after FFmpeg.
                        if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec && this.session.aje().agb() != IpodEncoderFlow.Level13 && this.session.aje().d32303b15e3bd606() )
                        {
                            return 3;
                        }
                        else if ( this.session.ajh() )
                        {
                            return 4;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                case 3: //exit mp4box
                    // When ajh() is false, the MP4Box result is not checked at all and the chain
                    // simply ends. When it is true, the final outputFile must exist and reach 1000
                    // bytes before state 4 runs, with codes 300000 and 300001 otherwise.
                    if ( this.session.ajh() )
                    {
                        if ( !File.Exists( this.outputFile ) )
                        {
                            this.errorCode = 300000;
                            return 0;
                        }

                        FileInfo outputInfo = new FileInfo( this.outputFile );
                        if ( outputInfo.Length < 1000 )
                        {
                            this.errorCode = 300001;
                            return 0;
                        }

                        return 4;
                    }
                    else
                    {
                        return 0;
                    }
                // AddToItunes is the last step. Its failure is recorded by ParseAddToItunesLine
                // through itunesFailed, not through the state returned here.
                case 4: //exit AddToItunes
                    return 0;
            }

            // Any state this switch does not know is returned unchanged.
            return state;
        }

        private string BuildArguments( int state )
        {
            switch ( state )
            {
                case 1:
                    return this.BuildVideoInfoArguments();
                case 2:
                    return this.BuildFFmpegArguments();
                case 3:
                    return this.BuildMp4BoxArguments();
                case 4:
                    return this.BuildAddToItunesArguments();
                default:
                    return "";
            }
        }

        /// <summary>
        /// The executable name overrides the state passed in, so lines from VideoInfo, NicMP4Box
        /// and AddToItunes reach their parsers even if the caller's state differs. FFmpeg has no
        /// such override and relies on the state argument being 2.
        /// </summary>
        private void HandleConsoleLine( int state, string filename, string line )
        {
            if ( filename.EndsWith( "VideoInfo.exe" ) )
            {
                state = 1;
            }
            if ( filename.EndsWith( "NicMP4Box.exe" ) )
            {
                state = 3;
            }
            if ( filename.EndsWith( "AddToItunes.exe" ) )
            {
                state = 4;
            }

            switch ( state )
            {
                case 1:
                    ParseVideoInfoLine( line );
                    break;
                case 2:
                    ParseFFmpegLine( line );
                    break;
                case 3:
                    ParseMp4BoxLine( line );
                    break;
                case 4:
                    ParseAddToItunesLine( line );
                    break;
            }

            // Every console line, from any tool, refreshes the elapsed-time text through
            // session.ajs. For example, 1 h 2 min 5 s gives "01h 02m 05s".
            DateTime now = DateTime.Now;
            TimeSpan elapsed = now.Subtract( startTime );
            this.session.ajs( elapsed.Hours.ToString( "00" ) + "h " + elapsed.Minutes.ToString( "00" ) + "m " + elapsed.Seconds.ToString( "00" ) + "s" );
        }

        #region AbstractFlow Post-Encode Methods

        /// <summary>
        /// Hands the file FFmpeg was writing (outputFile + "-1" under the remux condition, else
        /// outputFile) to ShellFileOperations.ddae736767606eb7. Any exception is reported through
        /// session.aja with code 0000101 and is not rethrown.
        /// </summary>
        public void DeleteOutputFile()
        {
            string fileName = this.outputFile;

            if ( this.session.aje().afz() == H264Codec && this.session.aje().agb() != Level13 && this.session.aje().d32303b15e3bd606() )
            {
                fileName = this.outputFile + "-1";
            }

            try
            {
                this.session.aiz( "DELETE: " + fileName );
                ShellFileOperations.ddae736767606eb7( fileName );
            }
            catch ( Exception ex )
            {
                this.session.aja( "Error Code: 0000101 - Could not delete the following file: " + fileName );
                this.session.aja( "Exception raised: " + Environment.NewLine + ex );
            }
        }

        /// <summary>
        /// The .avs script exists only when agj() or hasSubtitles caused WriteAviSynthScript to
        /// run, so it is handled only then. Its path is derived from outputFile the same way as
        /// when it was written.
        /// </summary>
        public void CleanupAfterEncoding()
        {
            if ( this.session.aje().agj() || this.hasSubtitles )
            {
                string fileName = this.outputFile;
                // The last four characters of outputFile are swapped for ".avs": for example
                // "clip.mp4" becomes "clip.avs".
                fileName = fileName.Substring( 0, fileName.Length - 4 ) + ".avs";

                try
                {
                    this.session.aiz( "DELETE: " + fileName );
                    ShellFileOperations.ddae736767606eb7( fileName );
                }
                catch ( Exception ex )
                {
                    this.session.aja( "Error Code: 000101 - Could not delete the following file: " + fileName );
                    this.session.aja( "Exception raised: " + Environment.NewLine + ex );
                }
            }

            // The remux intermediate is handed over for removal after a successful or failed run
            // alike, since outputFile holds the final result.
            if ( this.session.aje().afz() == H264Codec && this.session.aje().agb() != Level13 && this.session.aje().d32303b15e3bd606() )
            {
                try
                {
                    this.session.aiz( "DELETE: " + this.outputFile + "-1" );
                    ShellFileOperations.ddae736767606eb7( this.outputFile + "-1" );
                }
                catch ( Exception ex )
                {
                    this.session.aja( "Error Code: 000101 - Could not delete the following file: " + this.outputFile + "-1" );
                    this.session.aja( "Exception raised: " + Environment.NewLine + ex );
                }
            }

            // The messages come last, after the file cleanup, and only when FFmpeg, MP4Box or a
            // file check set errorCode, or when AddToItunes reported a failure.
            if ( this.errorCode > 0 || this.itunesFailed )
            {
                ShowErrorMessages();
            }
        }

        /// <summary>
        /// Builds at most two separate notices, one for errorCode and one for itunesFailed. Each is
        /// reported through session.aiy and then passed as caption, text, "OK" and "Exclamation" to
        /// session.ajb.
        /// </summary>
        private void ShowErrorMessages()
        {
            if ( this.errorCode > 0 )
            {
                string message = "";
                message = "Your video failed to convert. Error Code: " + this.errorCode + "\n";

                // 100326 comes from an FFmpeg line starting "Could not open", and 100503 from
                // "Error while opening codec for output stream". Each gets an extra explanatory
                // sentence, and all other codes get only the generic text.
                if ( this.errorCode == 100326 )
                {
                    message += "Your converted video could not be created in the specified directory.\n";
                }

                if ( this.errorCode == 100503 )
                {
                    message += "Your video could not be converted due to a bad bitrate, framerate or resolution setting.\n";
                }

                message += "Please check the Troubleshooting area in the Help section for more details.\n";

                this.session.aiy( "MSG - Converter - Error Code: " + this.errorCode );
                this.session.ajb( "Failed to Convert Video (Error Code: " + this.errorCode + ")", message, "OK", "Exclamation" );
            }

            if ( this.itunesFailed == true )
            {
                string message = "Your converted video could not be added to your iTunes Library.\n";
                message += "Please see the Troubleshooting section in the Help menu for more details.\n";

                // iTunes failures use the fixed code 400000 in the report, which is separate from
                // errorCode.
                this.session.aiy( "MSG - Converter - Error Code: 400000" );
                this.session.ajb( "Failed to Add Video to iTunes", message, "OK", "Exclamation" );
            }
        }

        #endregion

        /// <summary>
        /// VideoInfo gets only the quoted input path from e00cdf0b4bd2b335(). Quoting keeps paths
        /// with spaces as one argument.
        /// </summary>
        private string BuildVideoInfoArguments()
        {
            string arguments = "";

            arguments = "\"<%inputfile%>\"";
            arguments = arguments.Replace( "<%inputfile%>", this.session.ajf().e00cdf0b4bd2b335() );

            return arguments;
        }

        /// <summary>
        /// Builds the FFmpeg command in two passes. First it appends option templates containing
        /// &lt;%name%&gt; placeholders, chosen from the session settings and probed fields. Then it
        /// substitutes every placeholder. Option order matters to FFmpeg: -deinterlace and -y come
        /// before -i, and the output path comes last.
        /// </summary>
        private string BuildFFmpegArguments()
        {
            string arguments = "";

            if ( this.session.aje().agm() )
            {
                arguments += "-deinterlace ";
            }

            arguments += "-y -i \"<%inputfile%>\" ";

            if ( this.session.aje().afz() == IpodEncoderFlow.Mpeg4Codec )
            {
                arguments += "-f mp4 ";
            }
            else if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec )
            {
                arguments += "-f mp4 ";
            }

            // Both MP4 codecs also get a title (the shortened title) and a creation timestamp
            // taken from the local clock when the arguments are built, in "yyyy-MM-dd HH:mm:ss"
            // form.
            if ( this.session.aje().afz() == IpodEncoderFlow.Mpeg4Codec ||
                this.session.aje().afz() == IpodEncoderFlow.H264Codec )
            {
                arguments += "-title \"<%title%>\" ";

                DateTime now = DateTime.Now;

                arguments += "-timestamp \"" + now.ToString( "yyyy-MM-dd HH:mm:ss" ) + "\" ";
            }

            if ( this.session.aje().afz() == IpodEncoderFlow.Mpeg4Codec )
            {
                arguments += "-vcodec libxvid ";
            }

            if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec )
            {
                arguments += "-vcodec libx264 ";
            }

            // Level strings map to FFmpeg's numeric form, for example "Level 2.1" becomes "-level
            // 21". Any other level adds no -level option.
            if ( this.session.aje().agb() == IpodEncoderFlow.Level13 )
            {
                arguments += "-level 13 ";
            }
            else if ( this.session.aje().agb() == IpodEncoderFlow.Level21 )
            {
                arguments += "-level 21 ";
            }
            else if ( this.session.aje().agb() == IpodEncoderFlow.Level30 )
            {
                arguments += "-level 30 ";
            }

            // Crop and pad options are added as whole groups of four. ahe() and ahf() decide which
            // groups appear, and the values are filled in later.
            if ( this.session.aje().ahe() )
            {
                arguments += "-croptop <%croptop%> ";
                arguments += "-cropbottom <%cropbottom%> ";
                arguments += "-cropleft <%cropleft%> ";
                arguments += "-cropright <%cropright%> ";
            }

            if ( this.session.aje().ahf() )
            {
                arguments += "-padtop <%padtop%> ";
                arguments += "-padbottom <%padbottom%> ";
                arguments += "-padleft <%padleft%> ";
                arguments += "-padright <%padright%> ";
            }

            // -s is added either when ahg() asks for it, or when the "DONE" handler left a
            // non-zero detected or auto-resized size. AutoResize zeroes both values when the
            // source already fits, so a fitting source gets no -s unless ahg() is true.
            if ( this.session.aje().ahg() || ( this.videoWidth != 0 && this.videoHeight != 0 ) )
            {
                arguments += "-s <%resolution%> ";
            }

            // Automatic frame rate applies only when agi() is set, a rate was detected and no
            // AviSynth script is in use; with a script, ChangeFPS in the script does this instead.
            // Only rates equal to 23.976 or 29.97 add -r as an exact fraction. Any other detected
            // rate adds nothing, and the manual -r branch is skipped in that case too.
            if ( this.session.aje().agi() && this.frameRate != 0 && !( this.session.aje().agj() || this.hasSubtitles ) )
            {
                this.session.aiy( "MSG - Converter - Automatically Generating Framerate" );
                if ( this.frameRate == 23.976 )
                {
                    arguments += "-r 24000/1001 ";
                }
                if ( this.frameRate == 29.97 )
                {
                    arguments += "-r 30000/1001 ";
                }
            }
            else if ( this.session.aje().b4c38442ede6a7f0() != 0 )
            {
                arguments += "-r <%framerate%> ";
            }

            // H.264 gets both -b and -bt at the same value from d808ba949e7a6e42(), and MPEG-4
            // gets only -b. Other codec strings get no video bitrate at all.
            if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec )
            {
                arguments += "-b <%vbitrate%>k ";
                arguments += "-bt <%vbitrate%>k ";
            }

            if ( this.session.aje().afz() == IpodEncoderFlow.Mpeg4Codec )
            {
                arguments += "-b <%vbitrate%>k ";
            }

            // The aspect option is skipped only for the exact string "Original". Any other value
            // is passed to -aspect as it stands.
            if ( this.session.aje().f114999c7dfb5073() != "Original" )
            {
                arguments += "-aspect <%aspect%> ";
            }

            // -ss and -t are added only for non-zero values. The same duration value also replaces
            // the probed length in the parsers, so the progress percentage is measured against the
            // clipped span.
            if ( this.session.aje().dfbb32aba581c446() != 0 )
            {
                arguments += "-ss <%position%> ";
            }

            if ( this.session.aje().db5f4b5f97fe6764() != 0 )
            {
                arguments += "-t <%duration%> ";
            }

            if ( this.session.aje().c74b0406ce92c2f5() != 0 )
            {
                arguments += "-bufsize <%bufsize%>k ";
            }

            if ( this.session.aje().agu() != 0 )
            {
                arguments += "-minrate <%minrate%>k ";
            }

            if ( this.session.aje().agv() != 0 )
            {
                arguments += "-maxrate <%maxrate%>k ";
            }

            if ( this.session.aje().agw() != 0 )
            {
                arguments += "-g <%keyint%> ";
            }

            // The H.264 entropy coder follows agn(): 1 when true and 0 when false. MPEG-4 gets no
            // -coder option.
            if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec &&
                this.session.aje().agn() )
            {
                arguments += "-coder 1 ";
            }
            else if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec &&
                !this.session.aje().agn() )
            {
                arguments += "-coder 0 ";
            }

            // agd() is raw extra command-line text. It is inserted as it stands, without quoting,
            // so it must already be valid FFmpeg syntax.
            if ( this.session.aje().agd() != "" )
            {
                arguments += "<%videocli%> ";
            }

            // A thread count of 0 means "-threads auto", and counts above 1 are passed through. A
            // count of 1, or a negative one, adds no option.
            if ( this.session.aje().b0c420b377acda5b() == 0 )
            {
                arguments += "-threads auto ";
            }
            else if ( this.session.aje().b0c420b377acda5b() > 1 )
            {
                arguments += "-threads <%threads%> ";
            }

            if ( this.session.aje().agx() == IpodEncoderFlow.AacLcCodec )
            {
                arguments += "-acodec libfaac ";
            }

            if ( this.session.aje().ahb() != 0 )
            {
                arguments += "-ac <%stereo%> ";
            }

            if ( this.session.aje().bab16a37044bab91() != 0 )
            {
                arguments += "-ar <%samplerate%> ";
            }

            // The audio bitrate is always present, unlike the other audio options. Its value from
            // aha() is filled in further down.
            arguments += "-ab <%abitrate%>k ";

            // The volume is a percentage where 100 means unchanged, so -vol is added only for
            // other values.
            if ( this.session.aje().ahc() != 100 )
            {
                arguments += "-vol <%volume%> ";
            }

            if ( this.session.aje().agz() != "" )
            {
                arguments += "<%audiocli%> ";
            }

            // The output path has to be the last argument.
            arguments += "\"<%outputfile%>\"";

            // With an AviSynth script, FFmpeg reads the generated .avs next to the output file
            // instead of the original input. That script, written in WriteAviSynthScript, wraps
            // the source with subtitles, frame rate and audio delay.
            if ( this.session.aje().agj() || this.hasSubtitles )
            {
                string scriptFile = this.outputFile;
                scriptFile = scriptFile.Substring( 0, scriptFile.Length - 4 ) + ".avs";
                arguments = arguments.Replace( "<%inputfile%>", scriptFile );
            }
            else
            {
                arguments = arguments.Replace( "<%inputfile%>", this.session.ajf().e00cdf0b4bd2b335() );
            }

            // From here every placeholder is substituted, whether or not its option was added.
            // String.Replace leaves the text unchanged when a placeholder is absent, so this order
            // does not depend on which options were chosen.
            arguments = arguments.Replace( "<%title%>", this.session.ajf().ed11f64e0cd28588() );

            arguments = arguments.Replace( "<%vbitrate%>", this.session.aje().d808ba949e7a6e42().ToString() );

            // A non-zero detected or auto-resized size wins. Otherwise the size from ago() and
            // agp() fills -s, which only appears in that case if ahg() added it.
            if ( this.videoWidth != 0 && this.videoHeight != 0 )
            {
                arguments = arguments.Replace( "<%resolution%>", this.videoWidth + "x" + this.videoHeight );
            }
            else
            {
                arguments = arguments.Replace( "<%resolution%>", this.session.aje().ago().ToString() + "x" + this.session.aje().agp().ToString() );
            }

            arguments = arguments.Replace( "<%aspect%>", this.session.aje().f114999c7dfb5073() );

            // The frame rate is formatted with en-US number rules so the decimal separator is
            // always a point. For example, 29.97 stays "29.97" instead of "29,97" on a
            // comma-decimal system.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo( "en-US" );
            System.Globalization.NumberFormatInfo numberFormat = culture.NumberFormat;
            string frameRateText = this.session.aje().b4c38442ede6a7f0().ToString( numberFormat );

            arguments = arguments.Replace( "<%framerate%>", frameRateText );

            arguments = arguments.Replace( "<%croptop%>", this.session.aje().agq().ToString() );
            arguments = arguments.Replace( "<%cropbottom%>", this.session.aje().a447bb35ef75d07c().ToString() );
            arguments = arguments.Replace( "<%cropleft%>", this.session.aje().d32e1eaf8fb5678f().ToString() );
            arguments = arguments.Replace( "<%cropright%>", this.session.aje().agr().ToString() );

            arguments = arguments.Replace( "<%padtop%>", this.session.aje().ags().ToString() );
            arguments = arguments.Replace( "<%padbottom%>", this.session.aje().ca41f9eca49a4c07().ToString() );
            arguments = arguments.Replace( "<%padleft%>", this.session.aje().eaa556558d4ea74f().ToString() );
            arguments = arguments.Replace( "<%padright%>", this.session.aje().agt().ToString() );

            arguments = arguments.Replace( "<%bufsize%>", this.session.aje().c74b0406ce92c2f5().ToString() );
            arguments = arguments.Replace( "<%minrate%>", this.session.aje().agu().ToString() );
            arguments = arguments.Replace( "<%maxrate%>", this.session.aje().agv().ToString() );
            arguments = arguments.Replace( "<%keyint%>", this.session.aje().agw().ToString() );
            arguments = arguments.Replace( "<%videocli%>", this.session.aje().agd() );

            arguments = arguments.Replace( "<%threads%>", this.session.aje().b0c420b377acda5b().ToString() );

            arguments = arguments.Replace( "<%position%>", this.session.aje().dfbb32aba581c446().ToString() );
            arguments = arguments.Replace( "<%duration%>", this.session.aje().db5f4b5f97fe6764().ToString() );

            int audioBitrate = this.session.aje().aha();
            arguments = arguments.Replace( "<%abitrate%>", audioBitrate.ToString() );
            arguments = arguments.Replace( "<%stereo%>", this.session.aje().ahb().ToString() );
            arguments = arguments.Replace( "<%samplerate%>", this.session.aje().bab16a37044bab91().ToString() );

            // The percentage is mapped to FFmpeg's 256-based volume scale and truncated to an
            // integer. For example, 50 gives 128, 150 gives 384 and 33 gives 84 (84.48 truncated).
            double volumeScale = ( this.session.aje().ahc() / 100.0 ) * 256.0;
            int volume = ( int )( volumeScale );
            arguments = arguments.Replace( "<%volume%>", volume.ToString() );

            arguments = arguments.Replace( "<%audiocli%>", this.session.aje().agz() );

            // Under the remux condition FFmpeg writes outputFile + "-1", and NicMP4Box reads that
            // file. This must agree with BuildMp4BoxArguments, GetNextState and the cleanup
            // methods.
            if ( this.session.aje().afz() == IpodEncoderFlow.H264Codec &&
                    this.session.aje().agb() != IpodEncoderFlow.Level13 &&
                    this.session.aje().d32303b15e3bd606() )
            {
                arguments = arguments.Replace( "<%outputfile%>", this.outputFile + "-1" );
            }
            else
            {
                arguments = arguments.Replace( "<%outputfile%>", this.outputFile );
            }

            return arguments;
        }

        /// <summary>
        /// Remuxes FFmpeg's intermediate outputFile + "-1" into a new file at outputFile and sets
        /// its Name tag to the shortened title.
        /// </summary>
        private string BuildMp4BoxArguments()
        {
            string arguments = "";

            System.OperatingSystem osVersion = Environment.OSVersion;
            // The temporary-folder option is added only when the OS version string begins with
            // "Microsoft Windows NT 6.0". It then points at the folder from e3c03f23e909ad03().
            if ( osVersion.ToString().StartsWith( "Microsoft Windows NT 6.0" ) )
            {
                arguments += "-tmp \"<%tempdir%>\" ";
            }

            arguments += "-itags \"Name=<%title%>\" -add \"<%inputfile%>\" -new \"<%outputfile%>\"";

            // -tmp can only be at the start of the string, so this prefix test shows whether the
            // <%tempdir%> placeholder exists and needs to be replaced.
            if ( arguments.StartsWith( "-tmp" ) )
            {
                arguments = arguments.Replace( "<%tempdir%>", this.session.e3c03f23e909ad03() );
            }

            arguments = arguments.Replace( "<%title%>", this.session.ajf().ed11f64e0cd28588() );
            arguments = arguments.Replace( "<%inputfile%>", this.outputFile + "-1" );
            arguments = arguments.Replace( "<%outputfile%>", this.outputFile );

            return arguments;
        }

        /// <summary>
        /// AddToItunes gets the final outputFile with "-add". That file exists whether it was
        /// written directly by FFmpeg or produced by NicMP4Box.
        /// </summary>
        private string BuildAddToItunesArguments()
        {
            string arguments = "";

            arguments = "-add \"<%inputfile%>\"";
            arguments = arguments.Replace( "<%inputfile%>", this.outputFile );

            return arguments;
        }

        /// <summary>
        /// Parses one VideoInfo console line of the form Key=value into the probe fields. A value
        /// that does not match its pattern leaves group 1 empty, so the Parse call throws and the
        /// field becomes 0 ("unknown"). The "DONE" line finalises everything and must come after
        /// the other keys.
        /// </summary>
        private void ParseVideoInfoLine( string line )
        {
            Match match = null;

            if ( line.StartsWith( "VideoPlayTime" ) )
            {
                this.session.ajp( "Accessing Video Properties" );
                // The "." in these patterns matches any character, and the fractional group 4 is
                // ignored. For example, "VideoPlayTime=01:02:03.50" gives 3600 + 120 + 3 = 3723
                // seconds.
                match = Regex.Match( line, @"VideoPlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled );

                try
                {
                    this.videoLength = ( double.Parse( match.Groups[ 1 ].Value ) * 60 * 60 ) +
                        ( double.Parse( match.Groups[ 2 ].Value ) * 60 ) +
                        double.Parse( match.Groups[ 3 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - PlayTime could not be read" );
                    this.videoLength = 0;
                }

                // A non-zero duration setting, the same value FFmpeg gets as -t, replaces the
                // probed length, so progress and the length display reflect the clipped span.
                if ( this.session.aje().db5f4b5f97fe6764() != 0 )
                {
                    this.videoLength = this.session.aje().db5f4b5f97fe6764();
                }
            }

            if ( line.StartsWith( "VideoWidth" ) )
            {
                match = Regex.Match( line, @"VideoWidth=(\d+)", RegexOptions.Compiled );
                try
                {
                    this.videoWidth = int.Parse( match.Groups[ 1 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - Video Width could not be read" );
                    this.videoWidth = 0;
                }
            }

            if ( line.StartsWith( "VideoHeight" ) )
            {
                match = Regex.Match( line, @"VideoHeight=(\d+)", RegexOptions.Compiled );
                try
                {
                    this.videoHeight = int.Parse( match.Groups[ 1 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - Video Height could not be read" );
                    this.videoHeight = 0;
                }
            }

            if ( line.StartsWith( "VideoAspectRatio" ) )
            {
                match = Regex.Match( line, @"VideoAspectRatio=(\d+).(\d+)", RegexOptions.Compiled );
                try
                {
                    // "VideoAspectRatio=1.778" gives 1 + ToFraction("778") = 1.778. AutoResize
                    // compares against this value.
                    this.aspectRatio = double.Parse( match.Groups[ 1 ].Value ) + this.ToFraction( match.Groups[ 2 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - Video Aspect Ratio could not be read" );
                    this.aspectRatio = 0;
                }
            }

            if ( line.StartsWith( "VideoFrameRate" ) )
            {
                // For example, "VideoFrameRate=29.970" gives 29 + 970/1000. The auto-framerate
                // checks later compare this value with 23.976 and 29.97 by exact equality.
                match = Regex.Match( line, @"VideoFrameRate=(\d+).(\d+)", RegexOptions.Compiled );
                try
                {
                    this.frameRate = double.Parse( match.Groups[ 1 ].Value ) + this.ToFraction( match.Groups[ 2 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - Video Framerate could not be read" );
                    this.frameRate = 0;
                }
            }

            if ( line.StartsWith( "VideoFrameCount" ) )
            {
                match = Regex.Match( line, @"VideoFrameCount=(\d+)", RegexOptions.Compiled );
                try
                {
                    this.frameCount = double.Parse( match.Groups[ 1 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - VideoInfo - Video Frame Count could not be read" );
                    this.frameCount = 0;
                }
            }

            // "DONE" ends the probe. It reports the settings and probed values, settles any
            // missing values to 0, detects sidecar subtitles, writes the AviSynth script if
            // needed, and computes the target size. After all that, it marks the probe done.
            if ( line.StartsWith( "DONE" ) )
            {
                this.session.ajp( "Converting " + this.session.ajf().ed11f64e0cd28588() );
                this.session.ajq( 0 );

                this.session.aiy( "MSG - OS - Version: " + Environment.OSVersion.ToString() );
                this.session.aiy( "MSG - Converter - Version: " + this.session.ajn() );
                this.session.aiy( "MSG - Converter - Device: " + this.session.ajo() );
                this.session.aiy( "MSG - Converter - Profile: " + this.session.aje().afx() );
                this.session.aiy( "MSG - VideoInfo - Length: " + this.videoLength + "s" );
                this.session.aiy( "MSG - VideoInfo - Width: " + this.videoWidth + " pixels" );
                this.session.aiy( "MSG - VideoInfo - Height: " + this.videoHeight + " pixels" );
                this.session.aiy( "MSG - VideoInfo - Aspect Ratio: " + this.aspectRatio );
                this.session.aiy( "MSG - VideoInfo - Framerate: " + this.frameRate + " fps" );
                this.session.aiy( "MSG - VideoInfo - Frame Count: " + this.frameCount );

                // This must be captured before the -1 sentinels are replaced by 0, because
                // afterwards a size that was never reported cannot be told apart from one that
                // failed to parse.
                bool resolutionMissing = false;
                if ( this.videoWidth == -1 || this.videoHeight == -1 )
                {
                    resolutionMissing = true;
                }

                if ( this.videoLength == -1 )
                {
                    this.videoLength = 0;
                }

                if ( this.videoWidth == -1 )
                {
                    this.videoWidth = 0;
                }

                if ( this.videoHeight == -1 )
                {
                    this.videoHeight = 0;
                }

                if ( this.aspectRatio == -1 )
                {
                    this.aspectRatio = 0;
                }

                if ( this.frameRate == -1 )
                {
                    this.frameRate = 0;
                }

                if ( this.frameCount == -1 )
                {
                    this.frameCount = 0;
                }

                // Length and frame count are passed to the session only when known, so a 0 leaves
                // whatever those fields showed before.
                if ( this.videoLength != 0 )
                {
                    this.session.ajw( this.videoLength + "s" );
                }

                if ( this.frameCount != 0 )
                {
                    this.session.aju( this.frameCount.ToString() );
                }

                // When agl() is set, a subtitle file with the input's base name and any of six
                // extensions turns on hasSubtitles. The base name drops the last four characters
                // of the input path, so "clip.avi" is checked as "clip.srt", "clip.ssa" and so on.
                if ( this.session.aje().agl() )
                {
                    string basePath = this.session.ajf().e00cdf0b4bd2b335();
                    basePath = basePath.Substring( 0, basePath.Length - 4 );

                    if ( File.Exists( basePath + ".srt" ) ||
                        File.Exists( basePath + ".ssa" ) ||
                        File.Exists( basePath + ".ass" ) ||
                        File.Exists( basePath + ".sub" ) ||
                        File.Exists( basePath + ".smi" ) ||
                        File.Exists( basePath + ".psb" ) )
                    {
                        this.hasSubtitles = true;
                    }
                }

                // The script must be written here, before the FFmpeg arguments are built, because
                // BuildFFmpegArguments points -i at the .avs file under the same condition.
                if ( ( this.session.aje().agj() ) || this.hasSubtitles )
                {
                    WriteAviSynthScript();
                }

                // Without agg(), both sizes are zeroed, so FFmpeg gets -s only if ahg() asks for
                // it, and then with the size from ago() and agp().
                if ( this.session.aje().agg() )
                {
                    AutoResize( this.aspectRatio );
                }
                else
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                }

                // If the source size was never reported, AutoResize returned at once on the zero
                // size. The maximum size string from db22c4c8e8385601() is used instead, split at
                // 'x': "320x240" gives width 320 and height 240. A string that does not split into
                // two integers leaves both values at 0.
                if ( resolutionMissing == true &&
                    this.session.aje().agg() == true )
                {
                    this.session.aiy( "MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default." );
                    string maxResolution = this.session.aje().db22c4c8e8385601();
                    string[] parts = maxResolution.Split( 'x' );
                    try
                    {
                        this.videoWidth = int.Parse( parts[ 0 ] );
                        this.videoHeight = int.Parse( parts[ 1 ] );

                        this.session.aiy( "MSG - Converter - Width: " + this.videoWidth + " pixels" );
                        this.session.aiy( "MSG - Converter - Height: " + this.videoHeight + " pixels" );
                    }
                    catch ( Exception )
                    {
                        this.session.aiy( "Error Code: 000102 - Resolution could not be read from AutoResize Max Resolution field" );
                        this.videoWidth = 0;
                        this.videoHeight = 0;
                    }
                }

                // If GetNextState(1) already returned -1 because VideoInfo exited before this line
                // was handled, the flag is cleared and 1 is passed to session.c2bb275603d75e29.
                this.videoInfoDone = true;
                if ( this.outOfOrderExit )
                {
                    this.session.aiy( "MSG - Converter - Out of Order Execution Detected" );
                    this.outOfOrderExit = false;
                    this.session.c2bb275603d75e29( 1 );
                }
            }
        }

        /// <summary>
        /// Turns the digits after a decimal point into their fraction by dividing by 10 to the
        /// number of digits, so leading zeros count: "05" gives 0.05 and "976" gives 0.976.
        /// </summary>
        private double ToFraction( string digits )
        {
            return double.Parse(digits) / Math.Pow(10, digits.Length);
        }

        /// <summary>
        /// Writes up to five AviSynth lines to the .avs path derived from outputFile, leaving out
        /// empty ones. The lines are: DirectShowSource of the input with optional fps and
        /// convertfps, loading VSFilter, the subtitle call, ChangeFPS, and DelayAudio. Numbers use
        /// en-US formatting so decimals use a point.
        /// </summary>
        private void WriteAviSynthScript()
        {
            string fileName = this.outputFile;
            string[] scriptLines = new string[ 5 ];

            fileName = fileName.Substring( 0, fileName.Length - 4 ) + ".avs";

            scriptLines[ 0 ] = "DirectShowSource(\"" + this.session.ajf().e00cdf0b4bd2b335() + "\"";

            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo( "en-US" );
            System.Globalization.NumberFormatInfo numberFormat = culture.NumberFormat;
            string fpsText = "";

            fpsText = this.frameRate.ToString( numberFormat );

            // agk() chooses the fps source: true uses the probed rate if non-zero, false uses
            // age() if non-zero. If neither applies, no fps argument is added.
            if ( this.session.aje().agk() &&
                this.frameRate != 0 )
            {
                scriptLines[ 0 ] += ", fps=" + fpsText;
            }

            if ( !this.session.aje().agk() &&
                this.session.aje().age() != 0 )
            {
                double fps = this.session.aje().age();
                fpsText = fps.ToString( numberFormat );

                scriptLines[ 0 ] += ", fps=" + fpsText;
            }

            if ( this.session.aje().ebd1048a714fcaa8() )
            {
                scriptLines[ 0 ] += ", convertfps=true";
            }

            scriptLines[ 0 ] += ")";

            scriptLines[ 1 ] = "";
            scriptLines[ 2 ] = "";
            if ( this.session.aje().agl() )
            {
                string basePath = this.session.ajf().e00cdf0b4bd2b335();
                basePath = basePath.Substring( 0, basePath.Length - 4 );

                if ( File.Exists( basePath + ".srt" ) ||
                    File.Exists( basePath + ".ssa" ) ||
                    File.Exists( basePath + ".ass" ) ||
                    File.Exists( basePath + ".sub" ) ||
                    File.Exists( basePath + ".smi" ) ||
                    File.Exists( basePath + ".psb" ) )
                {
                    scriptLines[ 1 ] = "LoadPlugin(\"" + this.session.ajm() + "\\Tools\\VSFilter\\VSFilter.dll\")";
                }

                if ( File.Exists( basePath + ".srt" ) )
                {
                    scriptLines[ 2 ] = "TextSub(\"" + basePath + ".srt\")";
                }

                if ( File.Exists( basePath + ".ssa" ) )
                {
                    scriptLines[ 2 ] = "TextSub(\"" + basePath + ".ssa\")";
                }

                if ( File.Exists( basePath + ".ass" ) )
                {
                    scriptLines[ 2 ] = "TextSub(\"" + basePath + ".ass\")";
                }

                if ( File.Exists( basePath + ".smi" ) )
                {
                    scriptLines[ 2 ] = "TextSub(\"" + basePath + ".smi\")";
                }

                if ( File.Exists( basePath + ".psb" ) )
                {
                    scriptLines[ 2 ] = "TextSub(\"" + basePath + ".psb\")";
                }

                if ( File.Exists( basePath + ".sub" ) )
                {
                    scriptLines[ 2 ] = "VobSub(\"" + basePath + ".sub\")";
                }
            }

            scriptLines[ 3 ] = "";
            // This is the same 23.976 and 29.97 exact match as in BuildFFmpegArguments. Here it is
            // done in the script, because FFmpeg skips its own -r when a script is used.
            if ( this.session.aje().agi() && this.frameRate != 0 )
            {
                this.session.aiy( "MSG - Converter - Automatically Generating Framerate" );
                if ( this.frameRate == 23.976 )
                {
                    scriptLines[ 3 ] = "ChangeFPS(24000/1001)";
                }
                if ( this.frameRate == 29.97 )
                {
                    scriptLines[ 3 ] = "ChangeFPS(30000/1001)";
                }
            }

            scriptLines[ 4 ] = "";
            // A non-zero agf() adds DelayAudio with the value formatted using en-US rules. For
            // example, 0.5 becomes "DelayAudio(0.5)".
            if ( this.session.aje().agf() != 0 )
            {
                this.session.aiy( "MSG - Converter - Add Audio Delay" );
                string delayText = this.session.aje().agf().ToString( numberFormat );
                scriptLines[ 4 ] = "DelayAudio(" + delayText + ")";
            }

            this.session.aiz( "WRITE: " + fileName );

            // StreamWriter creates the file or overwrites an existing one, so a script left by an
            // earlier run with the same output name is replaced. Empty lines are skipped, so the
            // written script has between one and five lines.
            TextWriter writer = new StreamWriter( fileName );
            for ( int i = 0; i < scriptLines.Length; i++ )
            {
                if ( scriptLines[ i ] != "" )
                {
                    this.session.aiy( "Line: " + scriptLines[ i ] );
                }

                if ( scriptLines[ i ] != "" )
                {
                    writer.WriteLine( scriptLines[ i ] );
                }
            }

            writer.Close();
        }

        /// <summary>
        /// Picks a target size for the maximum size string from db22c4c8e8385601(); only "640x480",
        /// "320x240" and "480x320" are handled, and any other value leaves the probed size
        /// unchanged. A source that already fits with even dimensions gets 0x0, meaning no resize.
        /// Exact 4:3 and 16:9 ratios, or near ones for the smaller sizes, get fixed sizes. Other
        /// sources are scaled with integer division and rounded down to even numbers.
        /// </summary>
        private void AutoResize( double sourceAspect )
        {
            // A zero width or height means the size is unknown. Returning here skips both the
            // resize and the log lines, and the "DONE" handler then falls back to the maximum size
            // if the size was never reported.
            if ( this.videoWidth == 0 || this.videoHeight == 0 )
            {
                return;
            }

            if ( this.session.aje().db22c4c8e8385601() == "640x480" )
            {
                // For example, a 640x352 source fits within 640x480 and both dimensions are even,
                // so the size is cleared and FFmpeg keeps the source size.
                if ( this.videoWidth <= 640 && this.videoHeight <= 480 && ( ( this.videoWidth % 2 ) == 0 ) && ( ( this.videoHeight % 2 ) == 0 ) )
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }

                // Calculate to see if source video is 640x480 or 640x360
                // if it is then set it to 640x480 or 640x360, respectively
                if ( sourceAspect == 1.333 )
                {
                    this.videoWidth = 640;
                    this.videoHeight = 480;
                }
                else if ( sourceAspect == 1.778 )
                {
                    this.videoWidth = 640;
                    this.videoHeight = 360;
                }
                else
                {
                    // Scale to width 640 and then to height 480 if needed, keeping both even. For
                    // example, 720x576 gives height 576*640/720 = 512, which is over 480, so the
                    // width becomes 640*480/512 = 600 and the result is 600x480.
                    this.videoHeight = ( this.videoHeight * 640 ) / this.videoWidth;
                    this.videoWidth = 640;

                    if ( videoHeight % 2 != 0 )
                    {
                        this.videoHeight--;
                    }

                    if ( this.videoHeight > 480 )
                    {
                        this.videoWidth = ( this.videoWidth * 480 ) / this.videoHeight;
                        this.videoHeight = 480;

                        if ( this.videoWidth % 2 != 0 )
                        {
                            this.videoWidth--;
                        }
                    }
                }

                // With agh() and an aspect exactly equal to 1.778, a size that is not a multiple
                // of 16 on both axes becomes 624x352. For example, the 16:9 result 640x360
                // qualifies, because 360 % 16 = 8.
                if ( ( videoHeight % 16 != 0 || this.videoWidth % 16 != 0 ) &&
                    ( this.session.aje().agh() && sourceAspect == 1.778 ) )
                {
                    this.videoWidth = 624;
                    this.videoHeight = 352;
                }
            }

            if ( this.session.aje().db22c4c8e8385601() == "320x240" )
            {
                // For this size, aspects from 1.3 up to (not including) 1.4 count as 4:3, giving
                // 320x240. Aspects from 1.7 up to 1.8 count as 16:9, giving 320x180. Anything else
                // scales to width 320.
                if ( this.videoWidth <= 320 && this.videoHeight <= 240 && ( ( this.videoWidth % 2 ) == 0 ) && ( ( this.videoHeight % 2 ) == 0 ) )
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }

                // Calculate to see if source video is 320x240 or 320x180
                // if it is then set it to 320x240 or 320x180, respectively
                if ( sourceAspect == 1.333 || ( sourceAspect >= 1.3 && sourceAspect < 1.4 ) )
                {
                    this.videoWidth = 320;
                    this.videoHeight = 240;
                }
                else if ( sourceAspect == 1.778 || ( sourceAspect >= 1.7 && sourceAspect < 1.8 ) )
                {
                    this.videoWidth = 320;
                    this.videoHeight = 180;
                }
                else
                {
                    this.videoHeight = ( this.videoHeight * 320 ) / this.videoWidth;
                    this.videoWidth = 320;

                    if ( this.videoHeight % 2 != 0 )
                    {
                        this.videoHeight--;
                    }

                    if ( this.videoHeight > 240 )
                    {
                        this.videoWidth = ( this.videoWidth * 240 ) / this.videoHeight;
                        this.videoHeight = 240;

                        if ( this.videoWidth % 2 != 0 )
                        {
                            this.videoWidth--;
                        }
                    }
                }

                // This override needs fdf9ced3d34ee72d() as well as agh() and an exact 1.778
                // aspect. For example, 320x180 fails the multiple-of-16 test, because 180 % 16 =
                // 4, and becomes 368x208.
                if ( ( videoHeight % 16 != 0 || this.videoWidth % 16 != 0 ) &&
                    ( this.session.aje().agh() && sourceAspect == 1.778 && this.session.aje().fdf9ced3d34ee72d() ) )
                {
                    this.videoWidth = 368;
                    this.videoHeight = 208;
                }
            }

            if ( this.session.aje().db22c4c8e8385601() == "480x320" )
            {
                // Here 4:3 sources become 426x320 and 16:9 sources become 480x270, using the same
                // aspect ranges as the 320x240 case.
                if ( this.videoWidth <= 480 && this.videoHeight <= 320 && ( ( this.videoWidth % 2 ) == 0 ) && ( ( this.videoHeight % 2 ) == 0 ) )
                {
                    this.videoWidth = 0;
                    this.videoHeight = 0;
                    return;
                }

                // Calculate to see if source video is 480x360 or 480x270
                // if it is then set it to 426x320 or 480x270, respectively
                if ( sourceAspect == 1.333 || ( sourceAspect >= 1.3 && sourceAspect < 1.4 ) )
                {
                    this.videoWidth = 426;
                    this.videoHeight = 320;
                }
                else if ( sourceAspect == 1.778 || ( sourceAspect >= 1.7 && sourceAspect < 1.8 ) )
                {
                    this.videoWidth = 480;
                    this.videoHeight = 270;
                }
                else
                {
                    // For example, 1280x544 gives height 544*480/1280 = 204, which is even and not
                    // over 320, so the result is 480x204.
                    this.videoHeight = ( this.videoHeight * 480 ) / this.videoWidth;
                    this.videoWidth = 480;

                    if ( this.videoHeight % 2 != 0 )
                    {
                        this.videoHeight--;
                    }

                    if ( this.videoHeight > 320 )
                    {
                        this.videoWidth = ( this.videoWidth * 320 ) / this.videoHeight;
                        this.videoHeight = 320;

                        if ( this.videoWidth % 2 != 0 )
                        {
                            this.videoWidth--;
                        }
                    }
                }

                // With agh() and an exact 1.778 aspect, for example 480x270 (270 % 16 = 14), the
                // size becomes 480x272.
                if ( ( videoHeight % 16 != 0 || this.videoWidth % 16 != 0 ) &&
                    ( this.session.aje().agh() && sourceAspect == 1.778 ) )
                {
                    this.videoWidth = 480;
                    this.videoHeight = 272;
                }
            }

            this.session.aiy( "MSG - Converter - Automatically Resizing Resolution" );
            this.session.aiy( "MSG - Converter - New Width:" + this.videoWidth + " | New Height: " + this.videoHeight );
        }

        /// <summary>
        /// Handles one FFmpeg console line. If VideoInfo gave no length, the length is taken from
        /// the "  Duration" header. Progress lines starting with "frame" update the counters,
        /// percentage, window title and remaining time. Every other line goes to ParseFFmpegError.
        /// </summary>
        private void ParseFFmpegLine( string line )
        {
            // The header is read only when videoLength is 0, meaning VideoInfo reported no usable
            // length. The prefix requires the two leading spaces.
            if ( this.videoLength == 0 && line.StartsWith( "  Duration" ) )
            {
                this.session.ajp( "Converting " + this.session.ajf().ed11f64e0cd28588() );

                Match match = Regex.Match( line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled );
                try
                {
                    this.videoLength = ( double.Parse( match.Groups[ 1 ].Value ) * 60 * 60 ) +
                        ( double.Parse( match.Groups[ 2 ].Value ) * 60 ) +
                        double.Parse( match.Groups[ 3 ].Value );
                }
                catch ( Exception )
                {
                    this.session.aiy( "MSG - FFmpeg - Video Length could not be read from FFmpeg" );
                    // If the header cannot be parsed, a length of 7200 seconds is assumed so the
                    // progress percentage still has a non-zero divisor. A non-zero duration
                    // setting then replaces it, as in ParseVideoInfoLine.
                    this.videoLength = 7200;
                }

                if ( this.session.aje().db5f4b5f97fe6764() != 0 )
                {
                    this.videoLength = this.session.aje().db5f4b5f97fe6764();
                }

                if ( this.videoLength != 0 )
                {
                    this.session.ajw( this.videoLength + "s" );
                }

                this.session.aiy( "MSG - FFmpeg - Video Length is " + this.videoLength + "s" );
            }

            // Each field is pulled from the progress line with its own pattern and passed to the
            // session as display text. Any parse or arithmetic exception is only reported through
            // session.aiy, so one malformed line does not stop the run.
            if ( line.StartsWith( "frame" ) )
            {
                try
                {
                    this.session.e5f5ceca4e2a2f42( "1" );

                    Match match = Regex.Match( line, @"frame=\s*(\d+)", RegexOptions.Compiled );
                    this.session.ajt( match.Groups[ 1 ].Value );

                    match = Regex.Match( line, @"size=\s*(\d+)kB", RegexOptions.Compiled );
                    this.session.ajr( match.Groups[ 1 ].Value + " KB" );

                    match = Regex.Match( line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled );
                    this.session.a6618e68e36954f5( match.Groups[ 1 ].Value + "." + match.Groups[ 2 ].Value + " kbps" );

                    match = Regex.Match( line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled );
                    this.session.ajv( match.Groups[ 1 ].Value + "." + match.Groups[ 2 ].Value + "s" );

                    // Only one digit after the separator is read, as tenths. For example,
                    // "time=12.3" gives 12.3 seconds, and a value past the known length is capped
                    // at the length.
                    double position = double.Parse( match.Groups[ 1 ].Value ) + ( double.Parse( match.Groups[ 2 ].Value ) * .1 );

                    if ( position > this.videoLength )
                    {
                        position = this.videoLength;
                    }

                    // For example, 300 of 600 seconds gives 50. A result of 100 is shown as 99, so
                    // the display reaches 100 only through whatever follows the encode.
                    int percent = ( int )( position / this.videoLength * (double) 100 );

                    if ( percent == 100 )
                    {
                        percent = 99;
                    }

                    this.session.ajq( percent );

                    // The window title shows at most the first 30 characters of the title,
                    // followed by the percentage.
                    string title = "Converting: ";
                    if ( this.session.ajf().ed11f64e0cd28588().Length > 30 )
                    {
                        title += this.session.ajf().ed11f64e0cd28588().Substring( 0, 30 );
                    }
                    else
                    {
                        title += this.session.ajf().ed11f64e0cd28588();
                    }

                    title += " - " + percent + "%";
                    this.session.d8621f54808b3d7c( title );

                    // Remaining time assumes a constant speed: remaining media seconds divided by
                    // encoded media seconds, times elapsed wall time. For example, at 300 of 600
                    // seconds after 60 s of work the estimate is 60 s, "00h 01m 00s".
                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract( this.startTime );
                    double remaining = this.videoLength - position;
                    int remainingSeconds = ( int )( ( remaining / position ) * elapsed.TotalSeconds );
                    TimeSpan timeLeft = new TimeSpan( 0, 0, remainingSeconds );
                    this.session.ajx( timeLeft.Hours.ToString( "00" ) + "h " + timeLeft.Minutes.ToString( "00" ) + "m " + timeLeft.Seconds.ToString( "00" ) + "s" );
                }
                catch ( Exception ex )
                {
                    this.session.aiy( "Error Code: 000101 - Exception raised: " + ex );
                }
            }
            else
            {
                this.ParseFFmpegError( line );
            }
        }

        /// <summary>
        /// Handles one NicMP4Box line. Lines ending "(01/100)" switch the status text between
        /// reading ("Importing") and writing ("ISO"). Any line starting with "I" has its first
        /// "(number" passed as progress, for example "(45/100)" gives 45. A line ending ": I/O
        /// Error" sets errorCode 300002.
        /// </summary>
        private void ParseMp4BoxLine( string line )
        {
            Match match = null;
            int progress = 0;

            if ( line.EndsWith( "(01/100)" ) )
            {
                if ( line.StartsWith( "Importing" ) )
                {
                    this.session.ajp( "Muxing - Reading A/V Streams of " + this.session.ajf().ed11f64e0cd28588() );
                }

                if ( line.StartsWith( "ISO" ) )
                {
                    this.session.ajp( "Muxing - Writing A/V Streams of " + this.session.ajf().ed11f64e0cd28588() );
                }
            }

            if ( line.StartsWith( "I" ) )
            {
                match = Regex.Match( line, @"\((\d+)", RegexOptions.Compiled );
                try
                {
                    progress = int.Parse( match.Groups[ 1 ].Value );
                    this.session.ajq( progress );
                }
                catch ( Exception )
                {
                    // An unreadable progress number is only reported, and the session's progress
                    // value stays at whatever it had before.
                    this.session.aiz( "Error Code: 300003 - Progress could not be read from MP4Box" );
                    progress = 0;
                }
            }

            if ( line.EndsWith( ": I/O Error" ) )
            {
                this.errorCode = 300002;
            }
        }

        /// <summary>
        /// A "Failed" prefix sets itunesFailed, which CleanupAfterEncoding reports separately from
        /// errorCode. It does not change the state chain.
        /// </summary>
        private void ParseAddToItunesLine( string line )
        {
            if ( line.StartsWith( "iTunes Library Tool" ) )
            {
                this.session.ajp( "Adding Converted Video to iTunes Library" );
            }

            if ( line.StartsWith( "Failed" ) )
            {
                this.itunesFailed = true;
            }
        }

        /// <summary>
        /// Maps known FFmpeg error lines to numeric codes. The first character narrows which prefix
        /// checks run. Within a branch, every matching check assigns errorCode, so the last match
        /// wins. The suffix checks at the end run for every line and can overwrite a code set by a
        /// prefix. errorCode is never reset here.
        /// </summary>
        private void ParseFFmpegError( string line )
        {
            if ( line.StartsWith( "A" ) )
            {
                if ( line.StartsWith( "At least one output file must be specified" ) )
                {
                    this.errorCode = 100101;
                }
            }
            else if ( line.StartsWith( "B" ) )
            {
                if ( line.StartsWith( "Bottom crop size must be a multiple of 2" ) )
                {
                    this.errorCode = 100201;
                }

                if ( line.StartsWith( "Bottom pad size must be a multiple of 2" ) )
                {
                    this.errorCode = 100202;
                }
            }
            else if ( line.StartsWith( "C" ) )
            {
                if ( line.StartsWith( "Cannot" ) )
                {
                    if ( line.StartsWith( "Cannot allocate temp picture, check pix fmt" ) )
                    {
                        this.errorCode = 100301;
                    }

                    if ( line.StartsWith( "Cannot get resampling context" ) )
                    {
                        this.errorCode = 100302;
                    }
                }
                else if ( line.StartsWith( "Could" ) )
                {
                    // "Could not find input stream matching output stream" also starts with "Could
                    // not find input stream". The later check runs second, so such a line ends
                    // with 100322 rather than 100321.
                    if ( line.StartsWith( "Could not find input stream" ) )
                    {
                        this.errorCode = 100321;
                    }

                    if ( line.StartsWith( "Could not find input stream matching output stream" ) )
                    {
                        this.errorCode = 100322;
                    }

                    if ( line.StartsWith( "Could not find sync stream" ) )
                    {
                        this.errorCode = 100323;
                    }

                    if ( line.StartsWith( "Could not allocate log buffer" ) )
                    {
                        this.errorCode = 100324;
                    }

                    if ( line.StartsWith( "Could not write header for output file" ) )
                    {
                        this.errorCode = 100325;
                    }

                    if ( line.StartsWith( "Could not open" ) )
                    {
                        this.errorCode = 100326;
                    }

                    if ( line.StartsWith( "Could not alloc stream" ) )
                    {
                        this.errorCode = 100327;
                    }

                    if ( line.StartsWith( "Could not read stream parameters" ) )
                    {
                        this.errorCode = 100328;
                    }

                    if ( line.StartsWith( "Could not determine norm" ) )
                    {
                        this.errorCode = 100329;
                    }
                }
                else if ( line.StartsWith( "Codec type mismatch for mapping" ) )
                {
                    this.errorCode = 100303;
                }
            }
            else if ( line.StartsWith( "E" ) || line.StartsWith( "e" ) )
            {
                // This branch accepts both cases of the first letter, because "error parsing
                // rc_override" starts in lower case while the two "Error while opening codec"
                // messages start with a capital letter.
                if ( line.StartsWith( "error parsing rc_override" ) )
                {
                    this.errorCode = 100501;
                }

                if ( line.StartsWith( "Error while opening codec for input stream" ) )
                {
                    this.errorCode = 100502;
                }

                if ( line.StartsWith( "Error while opening codec for output stream" ) )
                {
                    this.errorCode = 100503;
                }
            }
            else if ( line.StartsWith( "F" ) )
            {
                if ( line.StartsWith( "Failed to add video hook function" ) )
                {
                    this.errorCode = 100601;
                }

                if ( line.StartsWith( "Frame size must be a multiple of 2" ) )
                {
                    this.errorCode = 100602;
                }
            }
            else if ( line.StartsWith( "H" ) )
            {
                if ( line.StartsWith( "Horizontal crop dimensions are outside the range of the original image" ) )
                {
                    this.errorCode = 100801;
                }
            }
            else if ( line.StartsWith( "I" ) )
            {
                if ( line.StartsWith( "Incorrect aspect ratio specification" ) )
                {
                    this.errorCode = 100901;
                }

                if ( line.StartsWith( "Incorrect bottom crop size" ) )
                {
                    this.errorCode = 100902;
                }

                if ( line.StartsWith( "Incorrect bottom pad size" ) )
                {
                    this.errorCode = 100903;
                }

                if ( line.StartsWith( "Incorrect frame rate" ) )
                {
                    this.errorCode = 100904;
                }

                if ( line.StartsWith( "Incorrect frame size" ) )
                {
                    this.errorCode = 100905;
                }

                if ( line.StartsWith( "Incorrect left crop size" ) )
                {
                    this.errorCode = 100906;
                }

                if ( line.StartsWith( "Incorrect left pad size" ) )
                {
                    this.errorCode = 100907;
                }

                if ( line.StartsWith( "Incorrect right crop size" ) )
                {
                    this.errorCode = 100908;
                }

                if ( line.StartsWith( "Incorrect right pad size" ) )
                {
                    this.errorCode = 100909;
                }

                if ( line.StartsWith( "Incorrect top crop size" ) )
                {
                    this.errorCode = 100910;
                }

                if ( line.StartsWith( "Incorrect top pad size" ) )
                {
                    this.errorCode = 100911;
                }
            }
            else if ( line.StartsWith( "L" ) )
            {
                if ( line.StartsWith( "Left crop size must be a multiple of 2" ) )
                {
                    this.errorCode = 101201;
                }

                if ( line.StartsWith( "Left pad size must be a multiple of 2" ) )
                {
                    this.errorCode = 101202;
                }
            }
            else if ( line.StartsWith( "M" ) )
            {
                if ( line.StartsWith( "Must supply at least one output file" ) )
                {
                    this.errorCode = 101301;
                }

                if ( line.StartsWith( "Must supply at least one input file" ) )
                {
                    this.errorCode = 101302;
                }
            }
            else if ( line.StartsWith( "N" ) )
            {
                if ( line.StartsWith( "Number of stream maps must match number of output streams" ) )
                {
                    this.errorCode = 101401;
                }

                if ( line.StartsWith( "Not overwriting - exiting" ) )
                {
                    this.errorCode = 101402;
                }
            }
            else if ( line.StartsWith( "O" ) )
            {
                if ( line.StartsWith( "Output file does not contain any stream" ) )
                {
                    this.errorCode = 101501;
                }
            }
            else if ( line.StartsWith( "p" ) )
            {
                if ( line.StartsWith( "pass number can be only 1 or 2" ) )
                {
                    this.errorCode = 101601;
                }
            }
            else if ( line.StartsWith( "q" ) )
            {
                if ( line.StartsWith( "qdiff must be >= 1 and <= 31" ) )
                {
                    this.errorCode = 101701;
                }

                if ( line.StartsWith( "qscale must be > 0.0 and <= 255" ) )
                {
                    this.errorCode = 101702;
                }
            }
            else if ( line.StartsWith( "R" ) )
            {
                if ( line.StartsWith( "Received signal" ) )
                {
                    this.errorCode = 101801;
                }

                if ( line.StartsWith( "Right crop size must be a multiple of 2" ) )
                {
                    this.errorCode = 101802;
                }

                if ( line.StartsWith( "Right pad size must be a multiple of 2" ) )
                {
                    this.errorCode = 101803;
                }

                if ( line.StartsWith( "Resampling with input channels greater than 2 unsupported" ) )
                {
                    this.errorCode = 101804;
                }
            }
            else if ( line.StartsWith( "S" ) )
            {
                if ( line.StartsWith( "Syntax error in matrix" ) )
                {
                    this.errorCode = 101901;
                }
            }
            else if ( line.StartsWith( "T" ) )
            {
                if ( line.StartsWith( "Top crop size must be a multiple of 2" ) )
                {
                    this.errorCode = 102001;
                }

                if ( line.StartsWith( "Top pad size must be a multiple of 2" ) )
                {
                    this.errorCode = 102002;
                }
            }
            else if ( line.StartsWith( "U" ) )
            {
                if ( line.StartsWith( "Unable to find a suitable output format for" ) )
                {
                    this.errorCode = 102101;
                }

                if ( line.StartsWith( "Unknown input or output format" ) )
                {
                    this.errorCode = 102102;
                }

                if ( line.StartsWith( "Unknown target" ) )
                {
                    this.errorCode = 102103;
                }

                if ( line.StartsWith( "Unknown bitstream filter" ) )
                {
                    this.errorCode = 102104;
                }

                if ( line.StartsWith( "Unknown codec" ) )
                {
                    this.errorCode = 102105;
                }

                if ( line.StartsWith( "Unknown encoder" ) )
                {
                    this.errorCode = 102106;
                }
            }
            else if ( line.StartsWith( "V" ) )
            {
                if ( line.StartsWith( "Vertical crop dimensions are outside the range of the original image" ) )
                {
                    this.errorCode = 102201;
                }

                if ( line.StartsWith( "Video encoding failed" ) )
                {
                    this.errorCode = 102202;
                }
            }
            else if ( line.StartsWith( "-" ) )
            {
                if ( line.StartsWith( "-vcodec copy and -vhook are incompatible" ) )
                {
                    this.errorCode = 102701;
                }
            }

            // The suffix checks run whatever the first character was. For example, a line ending
            // ": no such file or directory" sets 102816 even if a prefix check in the same call
            // matched first.
            if ( line.EndsWith( ": could not find codec parameters" ) )
            {
                this.errorCode = 102801;
            }

            if ( line.EndsWith( ": Invalid encoding parameters" ) )
            {
                this.errorCode = 102802;
            }

            if ( line.EndsWith( "already exists. Exiting." ) )
            {
                this.errorCode = 102901;
            }

            if ( line.EndsWith( ": Incorrect image filename syntax" ) )
            {
                this.errorCode = 102811;
            }

            if ( line.EndsWith( ": Error while parsing header" ) )
            {
                this.errorCode = 102812;
            }

            if ( line.EndsWith( ": Unknown format" ) )
            {
                this.errorCode = 102813;
            }

            if ( line.EndsWith( ": I/O error occured" ) )
            {
                this.errorCode = 102814;
            }

            if ( line.EndsWith( ": memory allocation error occured" ) )
            {
                this.errorCode = 102815;
            }

            if ( line.EndsWith( ": no such file or directory" ) )
            {
                this.errorCode = 102816;
            }

            if ( line.EndsWith( ": Error while opening file" ) )
            {
                this.errorCode = 102817;
            }

            // This report runs whenever errorCode is positive, so after the first recognised
            // error, every later non-progress FFmpeg line reports the current code again.
            if ( this.errorCode > 0 )
            {
                this.session.aiy( "MSG - FFmpeg - Conversion Failed (Code: " + this.errorCode + ")" );
            }
        }
    }
}
