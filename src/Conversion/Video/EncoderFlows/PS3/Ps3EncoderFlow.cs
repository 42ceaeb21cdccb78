/*
 * Runs a three-stage conversion of one queue item: a MediaInfo probe through a batch file, then
 * two FFmpeg passes. The host asks this object for each stage's executable and argument string,
 * passes it every console line, and asks for the next stage when a process exits. Probe lines fill
 * the shared fields Length, Width, Height, AspectRatio and FrameRate, which then shape the FFmpeg
 * arguments, the optional AviSynth script and the progress display. The Ready and doEncoding flags
 * let the flow go on to pass 1 whichever comes last: the probe's final console line or the probe
 * process exiting. Cancelling deletes the output file and any generated script, while finishing
 * deletes only the script.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
{
    /// <summary>
    /// Stage numbers mean the same thing in every method: 1 is the MediaInfo probe, 2 is FFmpeg
    /// pass 1 and 3 is FFmpeg pass 2. getNextState answers -1 to stop and 0 when the job is
    /// complete.
    /// </summary>
    class Ps3EncoderFlow : EncoderBase
    {
        #region "Constants"

        /// <summary>
        /// Passed with the video codec to ResolveEnginePath to get the directory the output file is
        /// written to.
        /// </summary>
        private const string Identifier = "PS3";
        /// <summary>
        /// Codec names are compared with the profile's GetVideoCodec by exact string equality. They
        /// choose the output extension in the constructor and the container and encoder flags in
        /// getFFMPEGArguements, so a profile value that differs in case or spacing matches none of
        /// them.
        /// </summary>
        private const string igMPEG1 = "MPEG-1";
        private const string igMPEG2PS = "MPEG-2 PS";
        private const string igMPEG2TS = "MPEG-2 TS"; 
        private const string igMPEG4 = "MPEG-4";
        private const string igMPEG4AVC = "MPEG-4 AVC";
        private const string igFLV = "FLV";
       
        private const string igSimple_Profile = "Simple Profile";
        private const string igBaseline_Profile = "Baseline Profile";
        private const string igMain_Profile = "Main Profile";
        private const string igUnrestricted = "Unrestricted";
        private const string igMain_Level = "Main Level";
        private const string igHigh_Level = "High Level";
        /// <summary>
        /// Level names are compared with GetVideoLevel, and each maps to an FFmpeg -level value
        /// made of its digits. For example, "Level 3.1" gives "-level 31" and "Level 4" gives
        /// "-level 40".
        /// </summary>
        private const string igLevel_13 = "Level 1.3";
        private const string igLevel_30 = "Level 3";
        private const string igLevel_31 = "Level 3.1";
        private const string igLevel_40 = "Level 4";
        private const string igLevel_41 = "Level 4.1";
        private const string igLevel_42 = "Level 4.2";
        
        /// <summary>
        /// Of these audio names, AAC-LC is the one getFFMPEGArguements tests; it adds "-acodec aac"
        /// on pass 2.
        /// </summary>
        private const string igMPEGAMP2 = "MP2";
        private const string igMPEGAMP3 = "MP3";
        private const string igMPEGAAC_LC = "AAC-LC";
        #endregion
        
        #region "Variables"

        /// <summary>
        /// Taken once in the constructor. Both the elapsed clock written on every console line and
        /// the remaining-time projection measure from this moment, so in pass 2 they include the
        /// probe and pass 1.
        /// </summary>
        DateTime dt;
        /// <summary>
        /// Full output path. The AviSynth script path is made by replacing its last four characters
        /// with ".avs", so "Movie.mp4" gives "Movie.avs" in the same folder.
        /// </summary>
        string tFilename;
        /// <summary>
        /// Source length in seconds. -1 means the probe has not reported it. 0 after the probe
        /// means it is unknown, and FFMPEGParser then reads it from FFmpeg's Duration line.
        /// </summary>
        double Length;
        /// <summary>
        /// After the probe, a nonzero Width and Height is the target resolution for -s. Zero in
        /// either one means no size from the probe, and the profile's own dimensions are used if it
        /// has any.
        /// </summary>
        int Width;
        int Height;
        /// <summary>
        /// Parsed as integer part plus fraction, e.g. 1.333 or 1.778. setResize compares it against
        /// exactly those two values.
        /// </summary>
        double AspectRatio;
        /// <summary>
        /// Parsed the same way as AspectRatio. Exact values 23.976 and 29.970 select NTSC-style
        /// rates in the FFmpeg arguments and in the AviSynth script.
        /// </summary>
        double FrameRate;
        /// <summary>
        /// Set true only when MediaInfoParser reaches the "MediaInfo Command line" line, which ends
        /// the probe output. getNextState waits for it before it moves to pass 1.
        /// </summary>
        bool Ready;
        /// <summary>
        /// Set when the probe process exits before Ready. MediaInfoParser clears it and calls
        /// Conversion.RunProcess(1) once the probe output has been fully parsed.
        /// </summary>
        bool doEncoding;

        /// <summary>
        /// Every setting, the input file, the title and all GUI and status output go through this
        /// job object.
        /// </summary>
        EncodingJob Conversion;
        
        #endregion
        
        #region "Constructor"
       
        /// <summary>
        /// Chooses the output extension from the video codec, builds the output path and sets all
        /// probed values to the -1 sentinel. A codec outside the six listed names leaves the
        /// extension empty, so the output path ends with the bare title.
        /// </summary>
        public Ps3EncoderFlow(EncodingJob session)
        {
            // The codec names all differ, so at most one of the following tests matches. For
            // example, "MPEG-2 TS" gives ".ts" and both MPEG-4 variants give ".mp4".
            string eFilename = "";
            if (session.GetProfile().GetVideoCodec() == igMPEG1)
            {
                eFilename = ".mpg";
            }
            if (session.GetProfile().GetVideoCodec() == igMPEG2PS)
            {
                eFilename = ".mpg";
            }
            if (session.GetProfile().GetVideoCodec() == igMPEG2TS)
            {
                eFilename = ".ts";
            }
            if (session.GetProfile().GetVideoCodec() == igMPEG4)
            {
                eFilename = ".mp4";
            }
            if (session.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                eFilename = ".mp4";
            }
            if (session.GetProfile().GetVideoCodec() == igFLV)
            {
                eFilename = ".flv";
            }

            // Must be assigned before the next lines, which read the profile and queue item
            // through this field.
            Conversion = session;

            dt = DateTime.Now;
            // Built as engine path, backslash, title and extension. For example, title "Movie"
            // with codec "FLV" ends in "\Movie.flv". The title is used as it is, with no character
            // filtering.
            tFilename = Conversion.ResolveEnginePath(Identifier, Conversion.GetProfile().GetVideoCodec()) + @"\" + Conversion.GetQueueItem().GetTitle() + eFilename;
            
            // -1 separates "never reported" from "reported but unreadable" (0). MediaInfoParser
            // turns any remaining -1 into 0 at the end of the probe, after it has noted a missing
            // resolution.
            Length = -1;
            Width = -1;
            Height = -1;
            AspectRatio = -1;
            FrameRate = -1;
            Ready = false;
            
            // Becomes true only if the probe process exits before its output has been fully
            // parsed.
            doEncoding = false;
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Get the executeable for each state this encoder flow passes through
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public override string getExecutable(int state)
        {
            // States other than 1, 2 and 3 produce an empty string.
            return this.getExecuteable(state);
        }

         /// <summary>
        /// Gets the Arguements that will be passed to the process when executing it.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public override string getExecutableArguements(int state)
        {
            // States other than 1, 2 and 3 produce an empty string.
            return this.getPS3Arguements(state);
        }

         /// <summary>
        /// Is called when a process has exited for this AppFlow
        /// </summary>
        /// <param name="state"></param>
        /// <returns>-1 if we want the process to stop. 0 if we want to exit the application. Otherwise, be the new state</returns>
        public override int ChangeState(int state)
        {
            // Stage 1 may return -1 so that the probe's final output line, not the process exit,
            // starts pass 1.
            return this.getNextState(state);
        }

         /// <summary>
        /// Parse the Console Line for a specific process.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="line"></param>
        public override void ParseConsoleLine(int state, string filename, string line)
        {
            // The filename lets Parser recognise probe output even when the state it is given says
            // otherwise.
            this.Parser(state, filename, line);
        }

         /// <summary>
        /// It has been decided the the encoding process has been canceled.
        /// </summary>
        public override void CanceledEncoding()
        {
            // On cancel, both the partial output file and the script are removed.
            this.DeleteOutputFiles();
        }

        /// <summary>
        /// It has been decided the the encoding process has been finished.
        /// </summary>
        public override void FinishedEncoding()
        {
            // On success, the output file is kept and only the intermediate script is removed.
            this.DeleteAvsFile();
        }
       
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Gets the Executable for the given state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string getExecuteable(int state)
        {
            string buffer = "";

            // All paths are rooted at the value GetGuiTitle returns. Both FFmpeg stages run the
            // same ffmpeg.exe and differ only in their arguments.
            switch (state)
            {
                case (1):
                    {
                        // The batch file is started with the argument string from
                        // getMediaInfoArguements, which puts the quoted MediaInfo.exe path first.
                        buffer = Conversion.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
                        break;
                    }
                case (2):
                    {
                        buffer = Conversion.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                        break;
                    }
                case (3):
                    {
                        buffer = Conversion.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
                        break;
                    }
            }

            return buffer;
        }

        /// <summary>
        /// Gets the Arguements for the given state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string getPS3Arguements(int state)
        {
            string buffer = "";
            
            // Every accepted state is forwarded unchanged to get1Arguements, which does the real
            // mapping. This switch only limits the states to 1–3.
            switch (state)
            {
                case (1):
                    {
                        buffer = get1Arguements(state);
                        break;
                    }
                case (2):
                    {
                        buffer = get1Arguements(state);
                        break;
                    }
                case (3):
                    {
                        buffer = get1Arguements(state);
                        break;
                    }
            }

            return buffer;
        }

       
       
        /// <summary>
        /// Returns the next state for the current state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private int getNextState(int state)
        {            
            // Stage 1 goes on to pass 1 only if the probe output has been fully parsed. Stage 2
            // relabels the GUI and moves to pass 2. Stage 3 returns 0 to end the job. Any other
            // state is returned as it is.
            switch (state)
            {
                case (1):
                    {
                        if (Ready)
                        {
                            return 2;
                        }
                        
                        // The process exit can arrive before the final probe line. Returning -1
                        // stops here, and doEncoding tells MediaInfoParser to start the encoding
                        // itself later.
                        doEncoding = true;
                        return -1;
                    }
                case (2):
                    {
                        // The GUI has to be relabelled here, because FFMPEGParser relabels only
                        // when Length is 0, and that is never true in pass 2 once pass 1 has set
                        // it.
                        Conversion.SetGuiTitle("Converting (Pass 2) " + Conversion.GetQueueItem().GetTitle());
                        Conversion.SetGuiLabel("2");
  
                        return 3;
                    }
                case (3):
                    {
                        return 0;
                    }
                default:
                    return (state);
            }
        }

        /// <summary>
        /// Return the Arguements for the given state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string get1Arguements(int state)
        {
            // State 1 gives the MediaInfo command line, and states 2 and 3 give FFmpeg passes 1
            // and 2.
            switch (state)
            {
                case (1):
                    {
                        return getMediaInfoArguements();
                    }
                case (2):
                    {
                        return getFFMPEGArguements(1);
                    }
                case (3):
                    {
                        return getFFMPEGArguements(2);
                    }
            }

            return "";
        }       

        /// <summary>
        /// Retrieves input from the console of the current Executeable
        /// </summary>
        /// <param name="state"></param>
        /// <param name="line"></param>
        private void Parser(int state, string filename, string line)
        {            
            // Output from the batch file is always parsed as probe output. This keeps the
            // MediaInfo fields filling even when the state passed in has already moved on.
            if (filename.EndsWith("mediainfobatch.bat"))
            {
                state = 1;
            }
            
            TimeSpan ts;  
            
            switch (state)
            {
                case (1):
                    {
                        MediaInfoParser(line);                        
						break;
                    }
                case (2):
                    {
                        FFMPEGParser(line, 1);

                        break;
                    }
                case (3):
                    {
                        FFMPEGParser(line, 2);

                        break;
                    }
            }

            // After every line, including lines no parser recognises, the elapsed time since
            // construction is written as HH:MM:SS.
            DateTime end = DateTime.Now;
            ts = end.Subtract(dt);
            Conversion.WriteGuiOutput(ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00"));
        }

        /// <summary>
        /// Deletes the output file and, for AviSynth profiles, the generated script.
        /// </summary>
        public void DeleteOutputFiles()
        {
            // Each delete has its own try block. A failure to remove the output file is logged as
            // two warnings and does not stop the script from being removed.
            string delFile = tFilename;
            try
            {
                Conversion.ShowInfo("DELETE: " + delFile);
                FileDeleter.DeleteFile(delFile);
            }
            catch (Exception except)
            {
                Conversion.ShowWarning("ERROR 0002 - Could not delete the following file: " + delFile);
                Conversion.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + except.ToString());
            }

            //Did we create an avs file?
            if (Conversion.GetProfile().IsVideoAviSynthEnabled())
            {
                // The script name is derived from the output path in the same way createAVS
                // derived it, so the file deleted is the one that was written.
                string delFile_avs = tFilename;
                delFile_avs = delFile_avs.Substring(0, (delFile_avs.Length - 4)) + ".avs";

                try
                {
                    Conversion.ShowInfo("DELETE: " + delFile_avs);
                    FileDeleter.DeleteFile(delFile_avs);
                }
                catch (Exception except)
                {
                    Conversion.ShowWarning("ERROR 0002 - Could not delete the following file: " + delFile_avs);
                    Conversion.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + except.ToString());
                }
            }
        }

         /// <summary>
        /// Deletes the generated AviSynth script, if any.
        /// </summary>
        public void DeleteAvsFile()
        {
            //Did we create an avs file?
            if (Conversion.GetProfile().IsVideoAviSynthEnabled())
            {
               // The script name is derived the same way as in createAVS and DeleteOutputFiles.
               string delFile_avs = tFilename;
               delFile_avs = delFile_avs.Substring(0, (delFile_avs.Length - 4)) + ".avs";

               try
               {
                    Conversion.ShowInfo("DELETE: " + delFile_avs);
                    FileDeleter.DeleteFile(delFile_avs);
               }
               catch (Exception except)
               {
                    Conversion.ShowWarning("ERROR 0002 - Could not delete the following file: " + delFile_avs);
                    Conversion.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + except.ToString());
               }
            }
        }

        /// <summary> 
        /// Returns the Media Info Arguements
        /// </summary> 
        private string getMediaInfoArguements()
        {
            string buffer = "";

            // The result has three quoted parts, the MediaInfo.exe path, the parameters file and
            // the input file, all handed to the batch file. The probe always reads the original
            // queue file, never the generated script.
            buffer = "\"" + Conversion.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
            buffer += "\"" + Conversion.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
       
            // Replaces the input placeholder with the queue item's file path.
            buffer = buffer.Replace("<%inputfile%>", Conversion.GetQueueItem().GetFile());

            return buffer;

        }

        /// <summary> 
        /// Returns the FFMPEGPS3 Arguements
        /// </summary>
        /// <param name="pass"></param>
        private string getFFMPEGArguements(int pass)
        {
            // Builds a template of FFmpeg options with <%name%> placeholders, adding each option
            // only when its profile setting calls for it, and then fills every placeholder from
            // the profile, the probe results and the output path. Replacing a placeholder that the
            // template lacks changes nothing, so all replacements run unconditionally. Pass 1
            // drops audio and adds no audio options, and pass 2 adds them.
            string buffer = "";

            // -y lets FFmpeg overwrite an existing output file, which pass 2 does after pass 1 has
            // written to the same path.
            buffer = "-y -i \"<%inputfile%>\" ";           

            // Only 1 and 2 are ever passed in here. Any other value would get no -pass flag.
            if (pass == 1)
            {
                buffer = buffer + "-an -pass 1 ";
            }
            else if (pass == 2)
            {
                buffer = buffer + "-pass 2 ";
            }

            // Sets the container: "mpeg" for MPEG-1, "vob" for MPEG-2 PS and "mp4" for both MPEG-4
            // codecs. MPEG-2 TS adds nothing, so FFmpeg picks the format from the ".ts" output
            // name.
            if (Conversion.GetProfile().GetVideoCodec() == igMPEG1)
            {
                buffer = buffer + "-f mpeg ";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igMPEG2PS)
            {
                buffer = buffer + "-f vob ";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igMPEG2TS)
            {
                buffer = buffer + "";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igMPEG4)
            {
                buffer = buffer + "-f mp4 ";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                buffer = buffer + "-f mp4 ";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igFLV)
            {
                buffer = buffer + "-f flv ";
            }

            // MP4 outputs get title and timestamp metadata. The timestamp is the moment the
            // arguments are built, so each pass gets its own.
            if (Conversion.GetProfile().GetVideoCodec() == igMPEG4 || Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                buffer = buffer + "-title \"<%title%>\" ";
                buffer = buffer + "-timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";
            }

            // For MPEG-4, "xvid" is used only when the input is neither an .avs file nor routed
            // through a generated script. Otherwise "mpeg4" is used. This block adds no -vcodec
            // for any other codec.
            if (!Conversion.GetQueueItem().GetFile().EndsWith(".avs") && !Conversion.GetProfile().IsVideoAviSynthEnabled())
            {
                if (Conversion.GetProfile().GetVideoCodec() == igMPEG4)
                {
                    buffer = buffer + "-vcodec xvid ";
                }
            }
            else
            {
                if (Conversion.GetProfile().GetVideoCodec() == igMPEG4)
                {
                    buffer = buffer + "-vcodec mpeg4 ";
                }
            }

            // Only AVC gets h264 here. MPEG-1, MPEG-2 and FLV leave the video encoder to FFmpeg's
            // default for the container.
            if (Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                buffer = buffer + "-vcodec h264 ";
            }

            // -level is added for a matching level name whatever the codec is. A level with no
            // match adds nothing.
            if (Conversion.GetProfile().GetVideoLevel() == igLevel_13)
            {
                buffer = buffer + "-level 13 ";
            }
            else if (Conversion.GetProfile().GetVideoLevel() == igLevel_30)
            {
                buffer = buffer + "-level 30 ";
            }
            else if (Conversion.GetProfile().GetVideoLevel() == igLevel_31)
            {
                buffer = buffer + "-level 31 ";
            }
            else if (Conversion.GetProfile().GetVideoLevel() == igLevel_40)
            {
                buffer = buffer + "-level 40 ";
            }
            else if (Conversion.GetProfile().GetVideoLevel() == igLevel_41)
            {
                buffer = buffer + "-level 41 ";
            }
            else if (Conversion.GetProfile().GetVideoLevel() == igLevel_42)
            {
                buffer = buffer + "-level 42 ";
            }

            // Crop and pad values are filled in later from the profile's four side values.
            if (Conversion.GetProfile().HasVideoCrop())
            {
                buffer = buffer + "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
            }

            if (Conversion.GetProfile().HasVideoPad())
            {
                buffer = buffer + "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
            }

            // -s is added when the profile has dimensions or the probe left a nonzero size. The
            // value prefers the probe size, and falls back to the profile's width and height (see
            // the replacement below).
            if (Conversion.GetProfile().HasVideoDimensions() || (this.Width != 0 && this.Height != 0))
            {
                buffer = buffer + "-s <%resolution%> ";
            } 

            // The frame-rate match is exact, so it depends on ToFraction producing 23.976 or
            // 29.970 exactly. Any other detected rate adds no -r here, and the forced rate is not
            // used in that case either.
            if (Conversion.GetProfile().IsVideoAutoFramerateEnabled() && this.FrameRate != 0)
            {
          
                // This status message is written every time the branch is entered, on both passes,
                // before the rate is compared.
                Conversion.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (this.FrameRate == 23.976)
                {
                    // 24000/1001 is the exact ratio that the rounded value 23.976 stands for, and
                    // 30000/1001 is the one for 29.970.
                    buffer = buffer + "-r 24000/1001 ";
                }
                if (this.FrameRate == 29.970)
                {
                    buffer = buffer + "-r 30000/1001 ";
                } 
            }
            else if (Conversion.GetProfile().GetVideoFramerate() != 0)
            {
                // The profile's fixed rate applies only when auto framerate is off or no rate was
                // probed. It is formatted with en-US below, so 29.97 is always written with a
                // period.
                buffer = buffer + "-r <%framerate%> ";
            }

            if (Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                // AVC also gets a bitrate tolerance (-bt) equal to its target bitrate.
                buffer = buffer + "-b <%vbitrate%>k -bt <%vbitrate%>k ";
            }
            else
            {
                buffer = buffer + "-b <%vbitrate%>k ";
            }

            // Any value other than "Original" is passed to -aspect exactly as written in the
            // profile.
            if (Conversion.GetProfile().GetVideoAspectRatio() != "Original")
            {
                buffer = buffer + "-aspect <%aspect%> ";
            }

            if (Conversion.GetProfile().GetPosition() != 0)
            {
                // -ss and -t come after -i, so FFmpeg applies them to the output it writes. Both
                // are left out when they are 0.
                buffer = buffer + "-ss <%position%> ";
            }

            if (Conversion.GetProfile().GetDuration() != 0)
            {
                buffer = buffer + "-t <%duration%> ";
            }

            if (Conversion.GetProfile().GetVideoBufferSize() != 0)
            {
                // The buffer size and both rate limits carry a "k" suffix, so the profile values
                // are in kilobits, and a value of 0 leaves each option out.
                buffer = buffer + "-bufsize <%bufsize%>k ";
            }

            if (Conversion.GetProfile().GetVideoMinimumBitrate() != 0)
            {
                buffer = buffer + "-minrate <%minrate%>k ";
            }

            if (Conversion.GetProfile().GetVideoMaximumBitrate() != 0)
            {
                buffer = buffer + "-maxrate <%maxrate%>k ";
            }

            if (Conversion.GetProfile().GetVideoKeyframeInterval() != 0)
            {
                buffer = buffer + "-g <%keyint%> ";
            }

            // The CABAC setting matters only for AVC: -coder 1 enables it and -coder 0 disables
            // it. Other codecs get no -coder flag.
            if (Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC && Conversion.GetProfile().IsVideoCabac())
            {
                buffer = buffer + "-coder 1 ";
            }
            else if (Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC && !Conversion.GetProfile().IsVideoCabac())
            {
                buffer = buffer + "-coder 0 ";
            }

            if (Conversion.GetProfile().GetVideoCli() != "")
            {
                // The user's extra video options go in as a placeholder, so that pass 1 can
                // replace them with a cheaper variant before they are filled in.
                buffer = buffer + "<%videocli%> ";
            }

            // A thread count of 1 adds nothing, and any other value is passed as it is.
            if (Conversion.GetProfile().GetVideoThreads() != 1)
            {
                buffer = buffer + "-threads <%threads%> ";
            }
            
            // Audio options are written only on pass 2, because pass 1 ran with -an and produced
            // no audio.
            if (pass == 2)
            {
                // Only AAC-LC sets the audio encoder. Other audio choices leave FFmpeg's default
                // for the container.
                if (Conversion.GetProfile().GetAudioCodec() == igMPEGAAC_LC)
                {
                    buffer = buffer + "-acodec aac ";
                }

               if (Conversion.GetProfile().GetAudioChannels() != 0)
               {
                    buffer = buffer + "-ac <%stereo%> ";
               }

               if (Conversion.GetProfile().GetAudioSampleRate() != 0)
               {
                    buffer = buffer + "-ar <%samplerate%> ";
               }

               // The audio bitrate is always written on pass 2, even when the profile value is 0.
               buffer = buffer + "-ab <%abitrate%>k ";

               // 100 means no change. Other values are written on FFmpeg's 256-based scale,
               // converted below.
               if (Conversion.GetProfile().GetAudioVolume() != 100)
               {
                    buffer = buffer + "-vol <%volume%> ";
               }

               if (Conversion.GetProfile().GetAudioCli() != "")
               {
                    buffer = buffer + "<%audiocli%> ";
               }                       
            }

            buffer = buffer + "\"<%outputfile%>\"";

            string infilename;
            // In AviSynth mode FFmpeg reads the script that createAVS wrote during the probe, not
            // the original file.
            if (Conversion.GetProfile().IsVideoAviSynthEnabled())
            {
                infilename = tFilename;
                infilename = infilename.Substring(0, (infilename.Length - 4)) + ".avs";
                buffer = buffer.Replace("<%inputfile%>", infilename);
            }
            else
            {
                buffer = buffer.Replace("<%inputfile%>", Conversion.GetQueueItem().GetFile());
            }
          
            buffer = buffer.Replace("<%title%>", Conversion.GetQueueItem().GetTitle());
            buffer = buffer.Replace("<%vbitrate%>", Conversion.GetProfile().GetVideoBitrate().ToString());
            
            if (this.Width != 0 && this.Height != 0)
            {
                // Worked example: a 1920x800 source with auto-resize at "1280x720" and aspect 2.4
                // becomes 1280x532 in setResize, so "-s 1280x532" is written.
                buffer = buffer.Replace("<%resolution%>", this.Width + "x" + this.Height);
            } 
            else
            {
                buffer = buffer.Replace("<%resolution%>", Conversion.GetProfile().GetVideoWidth().ToString() + "x" + Conversion.GetProfile().GetVideoHeight().ToString());
            }
            
            buffer = buffer.Replace("<%aspect%>", Conversion.GetProfile().GetVideoAspectRatio());

            // Only the framerate goes through this provider. It keeps the decimal separator a
            // period whatever the system culture is.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            System.Globalization.NumberFormatInfo provider = ci.NumberFormat;
            string fr = Conversion.GetProfile().GetVideoFramerate().ToString(provider);
            buffer = buffer.Replace("<%framerate%>", fr);
            buffer = buffer.Replace("<%croptop%>", Conversion.GetProfile().GetVideoCropTop().ToString());
            buffer = buffer.Replace("<%cropbottom%>", Conversion.GetProfile().GetVideoCropBottom().ToString());
            buffer = buffer.Replace("<%cropleft%>", Conversion.GetProfile().GetVideoCropLeft().ToString());
            buffer = buffer.Replace("<%cropright%>", Conversion.GetProfile().GetVideoCropRight().ToString());
            buffer = buffer.Replace("<%padtop%>", Conversion.GetProfile().GetVideoPadTop().ToString());
            buffer = buffer.Replace("<%padbottom%>", Conversion.GetProfile().GetVideoPadBottom().ToString());
            buffer = buffer.Replace("<%padleft%>", Conversion.GetProfile().GetVideoPadLeft().ToString());
            buffer = buffer.Replace("<%padright%>", Conversion.GetProfile().GetVideoPadRight().ToString());
            buffer = buffer.Replace("<%bufsize%>", Conversion.GetProfile().GetVideoBufferSize().ToString());
            buffer = buffer.Replace("<%minrate%>", Conversion.GetProfile().GetVideoMinimumBitrate().ToString());
            buffer = buffer.Replace("<%maxrate%>", Conversion.GetProfile().GetVideoMaximumBitrate().ToString());
            buffer = buffer.Replace("<%keyint%>", Conversion.GetProfile().GetVideoKeyframeInterval().ToString());

            // On AVC pass 1, known high-effort x264 option strings in the user's options are
            // swapped for cheaper ones. Only an exact substring match is replaced, and levels
            // outside 1.3 and 3–4.1 keep the options unchanged. Pass 2 always receives the options
            // as they are.
            if (pass == 1 && Conversion.GetProfile().GetVideoCodec() == igMPEG4AVC)
            {
                string vCli = Conversion.GetProfile().GetVideoCli();

                if (Conversion.GetProfile().GetVideoLevel() == igLevel_13)
                {
                    vCli = vCli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5", "-partitions 0 -me umh -subq 1 -trellis 0 -refs 1");
                }
                else if (Conversion.GetProfile().GetVideoLevel() == igLevel_30 || Conversion.GetProfile().GetVideoLevel() == igLevel_31 || Conversion.GetProfile().GetVideoLevel() == igLevel_40 || Conversion.GetProfile().GetVideoLevel() == igLevel_41)
                {
                    // This pattern has no "-flags2 +mixed_refs" and no "-refs 5", so for these
                    // levels those options stay as the user wrote them.
                    vCli = vCli.Replace("-partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2", "-partitions 0 -me umh -subq 1 -trellis 0");
                }
 
                buffer = buffer.Replace("<%videocli%>", vCli);
            }
            else
            {
                buffer = buffer.Replace("<%videocli%>", Conversion.GetProfile().GetVideoCli());
            }
            
            buffer = buffer.Replace("<%threads%>", Conversion.GetProfile().GetVideoThreads().ToString());
            buffer = buffer.Replace("<%position%>", Conversion.GetProfile().GetPosition().ToString());
            buffer = buffer.Replace("<%duration%>", Conversion.GetProfile().GetDuration().ToString());
            int nAudioBitrate = Conversion.GetProfile().GetAudioBitrate();
            buffer = buffer.Replace("<%abitrate%>", nAudioBitrate.ToString());
            buffer = buffer.Replace("<%stereo%>", Conversion.GetProfile().GetAudioChannels().ToString());
            buffer = buffer.Replace("<%samplerate%>", Conversion.GetProfile().GetAudioSampleRate().ToString());
            // The volume percentage is scaled to 256 and truncated: 100 gives 256, 50 gives 128,
            // and 33 gives 84.48, which becomes 84.
            double i = ((double)Conversion.GetProfile().GetAudioVolume() / 100.0) * 256.0;
            int j = (int)i;
            buffer = buffer.Replace("<%volume%>", j.ToString());
            buffer = buffer.Replace("<%audiocli%>", Conversion.GetProfile().GetAudioCli());
            // The output path is the same on both passes, so pass 2 overwrites what pass 1 wrote.
            buffer = buffer.Replace("<%outputfile%>", tFilename);

            return buffer;
        }

        #endregion

        #region "Detailed Parsers"
       
        private void MediaInfoParser(string line)
        {
            // Each probe line has the form Key=value, and each recognised key sets one field. A
            // value that fails to parse sets its field to 0 and logs a status line, because a
            // regex miss leaves the group empty and the parse throws. Example:
            // "PlayTime=01:02:03.500" gives 3600 + 120 + 3 = 3723 s, and the fourth group is not
            // used.
            if (line.StartsWith("PlayTime"))
            {
                Conversion.SetGuiTitle("Accessing Video Properties");
                Match regExp = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    Length = (((double.Parse(regExp.Groups[1].Value) * 60.0) * 60.0) + (double.Parse(regExp.Groups[2].Value) * 60.0) + (double.Parse(regExp.Groups[3].Value)));
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - MediaInfo - PlayTime could not be read");
                    Length = 0;
                }

                // A fixed profile duration replaces the measured length, so progress is measured
                // against the part actually encoded.
                if (Conversion.GetProfile().GetDuration() != 0)
                {
                    Length = Conversion.GetProfile().GetDuration();
                }
            }
            if (line.StartsWith("Width"))
            {
                Match regExp = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
                try
                {
                    Width = int.Parse(regExp.Groups[1].Value);
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - MediaInfo - Video Width could not be read");
                    Width = 0;
                }
            }
            if (line.StartsWith("Height"))
            {
                Match regExp = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
                try
                {
                    Height = int.Parse(regExp.Groups[1].Value);
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - MediaInfo - Video Height could not be read");
                    Height = 0;
                }
            }
            if (line.StartsWith("AspectRatio"))
            {
                // The part after the separator is turned into a fraction by ToFraction. For
                // example, "1.333" gives 1 + 0.333.
                Match regExp = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    AspectRatio = double.Parse(regExp.Groups[1].Value) + ToFraction(regExp.Groups[2].Value);
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
                    AspectRatio = 0;
                }
            }
            if (line.StartsWith("FrameRate"))
            {
                // Example: "FrameRate=29.970" gives 29 + 970/1000.
                Match regExp = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
                try
                {
                    FrameRate = double.Parse(regExp.Groups[1].Value) + ToFraction(regExp.Groups[2].Value);
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
                    FrameRate = 0;
                }
            }
            // This line marks the end of probe output. It sets up the GUI for pass 1, logs the
            // probed values and finalises the sizes, and then either lets getNextState continue or
            // restarts encoding itself.
            if (line.StartsWith("MediaInfo Command line"))
            {
                Conversion.SetGuiTitle("Converting (Pass 1) " + Conversion.GetQueueItem().GetTitle());
                Conversion.SetGuiLabel("1");
                Conversion.SetGuiProgress(0);

                Conversion.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
                Conversion.SetStatus("MSG - Converter - Version: " + Conversion.GetGuiStatus());
                Conversion.SetStatus("MSG - Converter - Profile: " + Conversion.GetProfile().GetName());
                Conversion.SetStatus("MSG - MediaInfo - Length: " + Length + "s");
                Conversion.SetStatus("MSG - MediaInfo - Width: " + Width + " pixels");
                Conversion.SetStatus("MSG - MediaInfo - Height: " + Height + " pixels");
                Conversion.SetStatus("MSG - MediaInfo - Aspect Ratio: " + AspectRatio);
                Conversion.SetStatus("MSG - MediaInfo - Framerate: " + FrameRate + " fps");

                // Noted before the -1 values are cleared, because afterwards a missing value and
                // an unreadable one both read as 0.
                bool bMissingRes = false;
                if (Width == -1 || Height == -1)
                {
                    bMissingRes = true;
                }
                if (Length == -1)
                {
                    Length = 0;
                }
                if (Width == -1)
                {
                    Width = 0;
                }
                if (Height == -1)
                {
                    Height = 0;
                }
                if (AspectRatio == -1)
                {
                    AspectRatio = 0;
                }
                if (FrameRate == -1)
                {
                    FrameRate = 0;
                }

                // The script is written here, before pass 1 starts, because pass 1 already reads
                // it as its input.
                if (Conversion.GetProfile().IsVideoAviSynthEnabled())
                {
                    createAVS();
                }

                // With auto-resize off, the probe size is discarded, so -s comes only from the
                // profile's dimensions.
                if (Conversion.GetProfile().IsVideoAutoResizeEnabled())
                {
                    setResize(AspectRatio);
                }
                else
                {
                    Width = 0;
                    Height = 0;
                }

                // By now setResize has returned early, because Width or Height is 0. The preset
                // string, e.g. "1280x720", is split on 'x' into 1280 and 720. A malformed string
                // throws, which is caught and leaves 0x0.
                if (bMissingRes && Conversion.GetProfile().IsVideoAutoResizeEnabled())
                {
                    Conversion.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
                    string[] sRes = Conversion.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
                    try
                    {
                        Width = int.Parse(sRes[0]);
                        Height = int.Parse(sRes[1]);
                        Conversion.SetStatus("MSG - Converter - Width: " + Width + " pixels");
                        Conversion.SetStatus("MSG - Converter - Height: " + Height + " pixels");
                    }
                    catch (Exception)
                    {
                        Conversion.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
                        Width = 0;
                        Height = 0;
                    }
                }

                // If the probe process has already exited, getNextState returned -1 for it, and
                // pass 1 is started here instead.
                Ready = true;
                if (doEncoding)
                {
                    Conversion.SetStatus("MSG - Converter - Out of Order Execution Detected");
                    doEncoding = false;
                    Conversion.RunProcess(1);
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

        private void createAVS()
        {
            // The script path is the output path with its four-character extension replaced by
            // ".avs".
            string infilename = tFilename;
            infilename = infilename.Substring(0, (infilename.Length - 4)) + ".avs";

            // Example script line: DirectShowSource("C:\in.avi", fps=29.97, convertfps=true). Each
            // option after the file name is added only when its setting applies.
            string AVSLine1 = "DirectShowSource(\"" + Conversion.GetQueueItem().GetFile() + "\"";

            // The two fps conditions test opposite values of the auto-fps setting, so at most one
            // "fps=" is appended. Invariant culture keeps the decimal separator a period.
            if (Conversion.GetProfile().IsVideoAviSynthAutoFps() && FrameRate != 0)
            {
                AVSLine1 = AVSLine1 + ", fps=" + FrameRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            if (!Conversion.GetProfile().IsVideoAviSynthAutoFps() && Conversion.GetProfile().GetVideoFramerate() != 0)
            {
                AVSLine1 = AVSLine1 + ", fps=" + Conversion.GetProfile().GetVideoFramerate().ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            if (Conversion.GetProfile().IsVideoAviSynthConvertFps())
            {
                AVSLine1 = AVSLine1 + ", convertfps=true";
            }

            AVSLine1 = AVSLine1 + ")";

            string AVSLine2 = "";

            // A second line is written only for the two exact NTSC-style rates. Any other rate
            // produces a one-line script.
            if (Conversion.GetProfile().IsVideoAutoFramerateEnabled() && FrameRate != 0)
            {
                Conversion.SetStatus("MSG - Converter - Automatically Generating Framerate");
                if (FrameRate == 23.976)
                {
                    AVSLine2 = "ChangeFPS(24000/1001)";
                }
                if (FrameRate == 29.970)
                {
                    AVSLine2 = "ChangeFPS(30000/1001)";
                }
            }
            
           
            Conversion.ShowInfo("WRITE: " + infilename);
            Conversion.SetStatus("Line 1: " + AVSLine1);
            if (AVSLine2 != "")
            {
               Conversion.SetStatus("Line 2: " + AVSLine2);
            }
            
            // StreamWriter creates the file or overwrites an existing one. Write errors are not
            // caught in this method.
            TextWriter tw = new StreamWriter(infilename);
            tw.WriteLine(AVSLine1);
            if (AVSLine2 != "")
            {
                tw.WriteLine(AVSLine2);
            }
            tw.Close();
        }

        private void setResize(double ar)
        {
            // Without a known source size there is nothing to scale from, and the fields stay 0.
            if (Width == 0 || Height == 0)
            {
                return;
            }

            // Each maximum-resolution preset is matched as an exact string. A source that already
            // fits inside the box is set to 0x0, so no -s is derived from it. A preset that
            // matches none of these four leaves the size unchanged, but the status lines are still
            // written.
            if (Conversion.GetProfile().GetVideoAutoResizeMaxRes() == "1920x1080")
            {
                if (Width <= 1920 && Height <= 1080)
                {
                    Width = 0;
                    Height = 0;
                    return;
                }

                // Exact 4:3 and 16:9 ratios, as produced by ToFraction, get fixed sizes. Other
                // ratios scale to the maximum width instead.
                if (ar == 1.333)
                {
                    Width = 1440;
                    Height = 1080;
                }
                else if (ar == 1.778)
                {
                    Width = 1920;
                    Height = 1080;
                }
                else
                {
                    // Scales to the full width using integer division, then makes the height even.
                    // Example: 2000x2000 at aspect 1.0 gives height 1920, which is above 1080, so
                    // width becomes 1920*1080/1920 = 1080 and the result is 1080x1080.
                    Height = (Height * 1920) / Width;
                    Width = 1920;

                    if (Height % 2 != 0)
                    {
                        Height = Height - 1;
                    }

                    if (Height > 1080)
                    {
                        Width = (Width * 1080) / Height;
                        Height = 1080;

                        if (Width % 2 != 0)
                        {
                            Width = Width - 1;
                        }
                    }
                }

                if (Height % 16 != 0)
                {
                    Conversion.GetProfile().IsVideoAutoResizeMod16();
                }
            }
            else if (Conversion.GetProfile().GetVideoAutoResizeMaxRes() == "1280x720")
            {
                if (Width <= 1280 && Height <= 720)
                {
                    Width = 0;
                    Height = 0;
                    return;
                }

                if (ar == 1.333)
                {
                    Width = 960;
                    Height = 720;
                }
                else if (ar == 1.778)
                {
                    Width = 1280;
                    Height = 720;
                }
                else
                {
                    // Example: 1920x800 gives height 800*1280/1920 = 533, which is odd and becomes
                    // 532. That is within 720, so the result is 1280x532.
                    Height = (Height * 1280) / Width;
                    Width = 1280;

                    if (Height % 2 != 0)
                    {
                        Height = Height - 1;
                    }

                    if (Height > 720)
                    {
                        Width = (Width * 720) / Height;
                        Height = 720;

                        if (Width % 2 != 0)
                        {
                            Width = Width - 1;
                        }
                    }
                }

                if (Height % 16 != 0)
                {
                    Conversion.GetProfile().IsVideoAutoResizeMod16();
                }
            }
            else if (Conversion.GetProfile().GetVideoAutoResizeMaxRes() == "720x480")
            {
                if (Width <= 720 && Height <= 480)
                {
                    Width = 0;
                    Height = 0;
                    return;
                }

                if (ar == 1.333)
                {
                    Width = 640;
                    Height = 480;
                }
                else if (ar == 1.778)
                {
                    Width = 640;
                    Height = 360;
                }
                else
                {
                    Height = (Height * 720) / Width;
                    Width = 720;

                    if (Height % 2 != 0)
                    {
                        Height = Height - 1;
                    }

                    if (Height > 480)
                    {
                        Width = (Width * 480) / Height;
                        Height = 480;

                        if (Width % 2 != 0)
                        {
                            Width = Width - 1;
                        }
                    }
                }

                // With mod-16 on, 16:9 at this preset changes from 640x360 to 624x352. Both of
                // those are multiples of 16 (39x16 and 22x16).
                if (Height % 16 != 0 && Conversion.GetProfile().IsVideoAutoResizeMod16() && ar == 1.778)
                {
                    Width = 624;
                    Height = 352;
                }
            }
            else if (Conversion.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
            {
                if (Width <= 320 && Height <= 240)
                {
                    Width = 0;
                    Height = 0;
                    return;
                }

                if (ar == 1.333)
                {
                    Width = 320;
                    Height = 240;
                }
                else if (ar == 1.778)
                {
                    Width = 320;
                    Height = 180;
                }
                else
                {
                    Height = (Height * 320) / Width;
                    Width = 320;

                    if (Height % 2 != 0)
                    {
                        Height = Height - 1;
                    }

                    if (Height > 240)
                    {
                        Width = (Width * 240) / Height;
                        Height = 240;

                        if (Width % 2 != 0)
                        {
                            Width = Width - 1;
                        }
                    }
                }

                // 16:9 at this preset is 320x180. With both mod-16 and total-pixels on, it becomes
                // 368x208, which is 23x16 by 13x16.
                if (Height % 16 != 0 && Conversion.GetProfile().IsVideoAutoResizeMod16() && ar == 1.778 && Conversion.GetProfile().IsVideoAutoResizeTotalPixels())
                {
                    Width = 368;
                    Height = 208;
                }
            }

            // Written whether or not a preset matched.
            Conversion.SetStatus("MSG - Converter - Automatically Resizing Resolution");
            Conversion.SetStatus("MSG - Converter - New Width:" + Width + " | New Height: " + Height);
        }


        private void FFMPEGParser(string line, int pass)
        {
            // Used only when the probe gave no length. FFmpeg's input header line "  Duration:
            // 00:01:30.00" gives 90 s. This branch also labels the GUI with the current pass.
            if (Length == 0 && line.StartsWith("  Duration"))
            {
                Conversion.SetGuiTitle("Converting (Pass " + pass.ToString() + ") " + Conversion.GetQueueItem().GetTitle());
                Conversion.SetGuiLabel(pass.ToString());

                Match regExp = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
                try
                {
                    Length = (((double.Parse(regExp.Groups[1].Value) * 60.0) * 60.0) + (double.Parse(regExp.Groups[2].Value) * 60.0) + (double.Parse(regExp.Groups[3].Value)));
                }
                catch (Exception)
                {
                    Conversion.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
                    // If the duration cannot be read, 7200 s is used so that the progress
                    // arithmetic below still has a nonzero length.
                    Length = 7200;
                }

                if (Conversion.GetProfile().GetDuration() != 0)
                {
                    Length = Conversion.GetProfile().GetDuration();
                }

                Conversion.SetStatus("MSG - FFmpeg - Video Length is " + Length + "s");
            }
            if (line.StartsWith("frame"))
            {
                try
                {
                    // Progress lines look like "frame=  250 ... size=  1024kB time=10.00 bitrate=
                    // 838.9kbits/s". A field that is missing leaves its group empty, and the parse
                    // below then throws into the catch, which logs ERROR 1000.
                    Match regExp = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
                    Conversion.SetGuiMessage(regExp.Groups[1].Value);

                    regExp = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
                    Conversion.SetGuiWarning(regExp.Groups[1].Value + "kB");

                    regExp = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
                    Conversion.ShowGuiError(regExp.Groups[1].Value + "." + regExp.Groups[2].Value);

                    regExp = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
                    Conversion.SetGuiDetail(regExp.Groups[1].Value + "." + regExp.Groups[2].Value + "s");

                    // The seconds are the whole part plus one tenth of the single digit after the
                    // separator: "time=10.00" gives 10.0.
                    double x = double.Parse(regExp.Groups[1].Value) + (double.Parse(regExp.Groups[2].Value) * .1);
                    // Capped at Length so that the percentage never goes above 100.
                    if (x > Length)
                    {
                        x = Length;
                    }

                    // Example: 30 s done of 120 s gives (30/120)*100 = 25.
                    int y = (int)((x / Length) * 100);
                    Conversion.SetGuiProgress(y);

                    string txtPercent = "Converting: ";
                    // Titles longer than 30 characters are cut to 30 in the notice.
                    if (Conversion.GetQueueItem().GetTitle().Length > 30)
                    {
                        txtPercent = txtPercent + Conversion.GetQueueItem().GetTitle().Substring(0, 30);
                    }
                    else
                    {
                        txtPercent = txtPercent + Conversion.GetQueueItem().GetTitle();
                    }

                    txtPercent = txtPercent + " - " + y + "%";
                    Conversion.ShowGuiNotice(txtPercent);

                    TimeSpan elapsed;
                    DateTime end = DateTime.Now;
                    elapsed = end.Subtract(dt);
                    // Remaining time is remaining length divided by done length, times the elapsed
                    // time. Example: 30 of 120 s done after 60 s elapsed gives 90/30*60 = 180 s,
                    // shown as "00:03:00".
                    double timeleft = Length - x;
                    int improjected = (int)((timeleft / x) * elapsed.TotalSeconds);
                    TimeSpan Projected = new TimeSpan(0, 0, improjected);

                    Conversion.AppendGuiOutput(Projected.Hours.ToString("00") + ":" + Projected.Minutes.ToString("00") + ":" + Projected.Seconds.ToString("00"));
                }
                catch (Exception except)
                {
                    Conversion.SetStatus("ERROR 1000 - " + except.ToString());
                }
            }
        }
        #endregion
    }
}
