using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video.EncoderFlows.PSP
{
	#region Class Description
	/// <summary>
	/// Encoder flow that converts a queued file for the PSP: it reads the media
	/// properties, encodes with FFmpeg, creates a thumbnail and, when needed,
	/// corrects the aspect ratio with MP4Box.
	/// </summary>
	#endregion
	internal class PspEncodingFlow : EncoderBase
	{
		#region Internal Variables
		private const string ourDeviceName = "PSP";
		private const string ourVideoCodecMPEG4 = "MPEG-4";
		private const string ourVideoCodecH264 = "MPEG-4 AVC";
		private const string ourVideoCodecMJPEG = "MJPEG";
		private const string ourProfileMPEG4 = "Simple Profile";
		private const string ourProfileH264 = "Baseline Profile";
		private const string ourProfileH264High = "Main Profile";
		private const string ourLevelNA = "Unrestricted";
		private const string ourLevel13 = "Level 1.3";
		private const string ourLevel21 = "Level 2.1";
		private const string ourLevel30 = "Level 3";
		private const string ourAudioCodecAACLC = "AAC-LC";
		private const string ourAudioCodecWAV = "WAV";

		private DateTime startTime;
		private string tempFile;
		private double duration = -1;
		private int tempWidth = -1;
		private int tempHeight = -1;
		private double aspect = -1;
		private double framerate = -1;
		private bool isMediaInfoDone = false;
		private bool isMediaInfoOOO = false;

		private EncodingJob ourSession;
	#endregion

		#region Constructors
		/// <summary>
		/// Class Constructor
		/// </summary>
		public PspEncodingFlow(EncodingJob session )
		{
			// Output extension is chosen by video codec: MPEG-4 and H.264 go to .mp4, MJPEG to
			// .avi. Any other codec leaves it empty, and later steps that cut the last 3 or 4
			// characters off the temp file name assume an extension is there.
			string fileExt = "";
			if(session.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
				fileExt = ".mp4";
			if(session.GetProfile().GetVideoCodec() == ourVideoCodecH264)
				fileExt = ".mp4";
			if(session.GetProfile().GetVideoCodec() == ourVideoCodecMJPEG)
				fileExt = ".avi";

			ourSession = session;

			//Encoding start time
			startTime = DateTime.Now;

			//Set the temp file name
			this.tempFile = ourSession.ResolveEnginePath(ourDeviceName, ourSession.GetProfile().GetVideoCodec()) + @"\" + ourSession.GetQueueItem().GetTitle() + fileExt;
			// When the session reports an engine error, the output name is rebuilt from a codec
			// prefix ("M4V" or "MAQ") plus the engine log value, not from the queued file name.
			// The thumbnail and format arguments also switch on this same flag, so the naming and
			// those arguments change together.
			if (ourSession.HasEngineError())
			{
				this.tempFile = ourSession.ResolveEnginePath(ourDeviceName, ourSession.GetProfile().GetVideoCodec()) + @"\";
				if (session.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
					tempFile = tempFile + "M4V";
				if (session.GetProfile().GetVideoCodec() == ourVideoCodecH264)
					tempFile = tempFile + "MAQ";
				tempFile = tempFile + ourSession.GetEngineLog() + fileExt;
			}

			//Initialize variables
			duration = -1;
			tempWidth = -1;
			tempHeight = -1;
			aspect = -1;
			framerate = -1;
			isMediaInfoDone = false;
			isMediaInfoOOO = false;
		}
		#endregion

		#region EncoderFlow Members
		/// <summary>
		/// Each state is a separate external process. The state number picks both the executable
		/// and its argument string, so both switches must list the same states.
		/// </summary>
		public override string getExecutable(int state)
		{
			return GetAppPath(state);
		}
		public override string getExecutableArguements(int state)
		{
			return GetArguments(state);
		}
		/// <summary>
		/// ChangeState determines the next encoding state
		/// state 0 : finished
		/// state 1 : mediainfobatch.bat
		/// state 2 : ffmpeg conversion
		/// state 3 : ffmpeg thumbnail
		/// state 4 : aspect ratio correction (mp4box) 
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public override int ChangeState(int state)
		{
			// Returning -1 from state 1 holds the flow until MediaInfo has finished parsing. That
			// parse then restarts the flow with RunProcess(1).
			return ChangeStateToNext(state);
		}
		/// <summary>
		/// GetAppPath returns the path to the encoder using the state as a guide
		/// </summary>
		/// <returns></returns>
		private string GetAppPath(int theState)
		{
			// Tools are resolved under the folder returned by GetGuiTitle. An unknown state gives
			// an empty path.
			string appPath = "";

			switch (theState)
			{
				case 1:
					appPath = ourSession.GetGuiTitle() + @"\Tools\MediaInfo\mediainfobatch.bat";
					break;
				case 2:
					appPath = ourSession.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
					break;
				case 3:
					appPath = ourSession.GetGuiTitle() + @"\Tools\FFmpeg\ffmpeg.exe";
					break;
				case 4:
					appPath = ourSession.GetGuiTitle() + @"\Tools\MP4Box\MP4Box.exe";
					break;
			}

			return appPath;
		}

		/// <summary>
		/// GetArguments returns the Process arguments using the state as a guide.
		/// </summary>
		/// <returns></returns>
		private string GetArguments(int theState)
		{
			string goArguments = "";

			switch (theState)
			{
				case 1:
				case 2:
				case 3:
				case 4:
					goArguments = GetArgumentsWithString(theState);
					break;
				default:
					break;
			}

			return goArguments;
		}
		/// <summary>
		/// ChangeStateToNext Determines which state or encoder to jump to
		/// </summary>
		/// <returns></returns>
		private int ChangeStateToNext(int myState)
		{
			switch (myState)
			{
				// MediaInfo output is parsed line by line, so the process can end before the
				// summary line sets isMediaInfoDone. The flag records that case so the summary
				// handler can resume the flow itself.
				case 1:
					if (!isMediaInfoDone) //if the media info does not parse before the command is called correctly
					{
						isMediaInfoOOO = true;
						return -1;
					}
					else
						return 2;
				case 2:
					return 3;
				// Aspect correction with MP4Box only runs for a 480x272 frame, either from
				// auto-resize or from the profile. Every other size finishes after the thumbnail.
				case 3:
					if (tempWidth == 480 && tempHeight == 272 )  //PSP resolution gets its aspect ratio corrected
						return 4;
					if (ourSession.GetProfile().GetVideoWidth() == 480 && ourSession.GetProfile().GetVideoHeight() == 272)
						return 4;
					return 0;
				case 4:
					return 0;
				default:
					return myState;
			}
		}
		/// <summary>
		/// ParseConsoleLine Occurs when one line of text is read from the console
		/// You would use this method to read the actual progress of the encode
		/// </summary>
		/// <returns></returns>
        public override void ParseConsoleLine(int state, string filename, string line)
		{
			// The batch file's output is always routed to the MediaInfo parser, whatever state
			// number is passed in.
			if(filename.EndsWith("mediainfobatch.bat"))
				state = 1;

			switch (state)
			{
				case 1:
					mediaInfo(line);
					break;
				case 2:
					ffmpegState1(line);
					break;
				case 3:
					ffmpegState2(line);
					break;
				case 4:
					mp4boxState3(line);
					break;
			}

			// Elapsed time since the flow was built is pushed to the GUI on every console line,
			// including lines no parser matched.
			DateTime endTime = DateTime.Now;
			TimeSpan diffTime = endTime.Subtract(startTime);
			ourSession.WriteGuiOutput(diffTime.Hours.ToString("00") + ":" +
										   diffTime.Minutes.ToString("00") + ":" +
										   diffTime.Seconds.ToString("00"));
		}
		/// <summary>
		/// CanceledEncoding is called when the encoding is canceled by the user.
		/// The unfinished output file is removed.
		/// </summary>
		public override void CanceledEncoding()
		{
			DeleteOutputFile();
		}
		/// <summary>
		/// FinishedEncoding is called when the encode is 100% complete.
		/// The AviSynth script is removed if one was written.
		/// </summary>
		public override void FinishedEncoding()
		{
			DeleteAviSynthScript();
		}

		public void DeleteOutputFile()
		{
			string tempPath = this.tempFile;

			try
			{
				ourSession.ShowInfo("DELETE: " + tempPath);
				Zalnetra.ShellProcess.FileDeleter.DeleteFile(tempPath);
			}
			catch (Exception ex)
			{
				ourSession.ShowWarning("ERROR 0002 - Could not delete the following file: " + tempPath);
				ourSession.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
			}

		}

		/// <summary>
		/// The script path is the output path with its 4-character extension replaced by ".avs",
		/// e.g. "clip.mp4" becomes "clip.avs". It must match the name used in AviSynthWriter and
		/// getFFmpegArgument1.
		/// </summary>
		public void DeleteAviSynthScript()
		{
			if (ourSession.GetProfile().IsVideoAviSynthEnabled())
			{
				string tempPath = this.tempFile;
				tempPath = tempPath.Substring(0, tempPath.Length - 4);
				tempPath = tempPath + ".avs";

				try
				{
					ourSession.ShowInfo("DELETE: " + tempPath);
					Zalnetra.ShellProcess.FileDeleter.DeleteFile(tempPath);
				}
				catch (Exception ex)
				{
					ourSession.ShowWarning("ERROR 0002 - Could not delete the following file: " + tempPath);
					ourSession.ShowWarning("ERROR 0001 - Exception raised: " + Environment.NewLine + ex);
				}
			}
		}

		#endregion

		#region Helper Methods
		#region GetArgumentsWithString
		/// <summary>
		/// Create and return the string with the needed arguments for the given state
		/// </summary>
		string GetArgumentsWithString(int aState)
		{

			switch (aState)
			{
				case 1:
					return getMediaInfoArguments();
				case 2:
					return getFFmpegArgument1();
				case 3:
					return getFFmpegArgument2();
				case 4:
					return getMP4BoxArgument();
				default:
					return "";
			}
		}
		#endregion

		#region Argument Functions
		private string getMediaInfoArguments()
		{
			string theArgs = "";

			// The batch file receives the MediaInfo executable, its parameter file and the input
			// file as three quoted arguments.
			theArgs = "\"" + ourSession.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
			theArgs += "\"" + ourSession.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";

			//Now Parse any settings you need to into the command argument string
			theArgs = theArgs.Replace("<%inputfile%>", ourSession.GetQueueItem().GetFile());

			return theArgs;
		}
		private string getFFmpegArgument1()
		{
			//Example Output
			//ffmpeg -y -i "inputfile.mpg" -f mp4 -vcodec xvid -r 23.976 -s 720x480 -b 1200k -aspect 4:3 -acodec aac -ar 44100 -ac 2 -vol 256 -ab 128k "outputfile.mp4"
			string theArgs = "";
			// The argument string is built with <%name%> placeholders first and filled in at the
			// end. A placeholder only takes effect if its option was appended above.
			theArgs = "-y -i \"<%inputfile%>\" ";
			if(ourSession.HasEngineError())
				theArgs += "-f psp ";
			else if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
				theArgs += "-f mp4 ";
			else if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264)
				theArgs += "-f mp4 ";
			// Title and timestamp are only written for the MP4 codecs.
			if ((ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4) || (ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264))
				theArgs += "-title \"<%title%>\" " + "-timestamp \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" ";

			// With an AviSynth script or a .avs input, MPEG-4 uses the "mpeg4" encoder; otherwise
			// it uses "xvid".
			if (ourSession.GetQueueItem().GetFile().EndsWith(".avs") || ourSession.GetProfile().IsVideoAviSynthEnabled())
			{
				if (ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
					theArgs += "-vcodec mpeg4 ";
			}
			else if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
				theArgs += "-vcodec xvid ";
			if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264)
				theArgs += "-vcodec h264 ";

			//Level Support
			if(!ourSession.HasEngineError())
			{
				if(ourSession.GetProfile().GetVideoLevel() == ourLevel13)
					theArgs += "-level 13 ";
				else if(ourSession.GetProfile().GetVideoLevel() == ourLevel21)
					theArgs += "-level 21 ";
				else if(ourSession.GetProfile().GetVideoLevel() == ourLevel30)
					theArgs += "-level 30 ";
			}
		
			if (ourSession.GetProfile().HasVideoCrop())
				theArgs += "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";

			if (ourSession.GetProfile().HasVideoPad())
				theArgs += "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";

			// After MediaInfo, tempWidth/tempHeight are either a computed target size or 0 for
			// "keep size". Non-zero values force -s even when the profile does not ask for a
			// resize.
			if (ourSession.GetProfile().HasVideoDimensions() || (tempWidth != 0 && tempHeight != 0))
				theArgs += "-s <%resolution%> ";

			if (ourSession.GetProfile().IsVideoAutoFramerateEnabled() && (framerate != 0))
			{
				ourSession.SetStatus("MSG - Converter - Automatically Generating Framerate");

				// Only the exact parsed values 23.976 and 29.97 are mapped to their NTSC
				// fractions. Any other detected rate adds no -r option.
				if (framerate == 23.976)
					theArgs += "-r 24000/1001 ";
				if (framerate == 29.97)
					theArgs += "-r 30000/1001 ";
			}
			else if (ourSession.GetProfile().GetVideoFramerate() != 0)
				theArgs += "-r <%framerate%> ";

			// H.264 also sets the bitrate tolerance to the target bitrate.
			if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264)
				theArgs += "-b <%vbitrate%>k -bt <%vbitrate%>k ";
			if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMPEG4)
				theArgs += "-b <%vbitrate%>k ";
			if(ourSession.GetProfile().GetVideoCodec() == ourVideoCodecMJPEG)
				theArgs += "-b <%vbitrate%>k ";

			if (ourSession.GetProfile().GetVideoAspectRatio() != "Original")
				theArgs += "-aspect <%aspect%> ";

			//Advanced Video Options
			if (ourSession.GetProfile().GetPosition() != 0)
				theArgs += "-ss <%position%> ";

			if (ourSession.GetProfile().GetDuration() != 0)
				theArgs += "-t <%duration%> ";
		
			if ( ourSession.GetProfile().GetVideoBufferSize() != 0)
				theArgs += "-bufsize <%bufsize%>k ";

			if ( ourSession.GetProfile().GetVideoMinimumBitrate() != 0)
				theArgs += "-minrate <%minrate%>k ";

			if ( ourSession.GetProfile().GetVideoMaximumBitrate() != 0)
				theArgs += "-maxrate <%maxrate%>k ";
	
			if (ourSession.GetProfile().GetVideoKeyframeInterval() != 0)
				theArgs += "-g <%keyint%> ";

			if (ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264 && ourSession.GetProfile().IsVideoCabac())
				theArgs += "-coder 1 ";
			else if (ourSession.GetProfile().GetVideoCodec() == ourVideoCodecH264 && !ourSession.GetProfile().IsVideoCabac())
				theArgs += "-coder 0 ";

			if (ourSession.GetProfile().GetVideoCli() != "")
				theArgs += "<%videocli%> ";

			//Multi-threading Options
			if (ourSession.GetProfile().GetVideoThreads() != 1)
				theArgs += "-threads <%threads%> ";

			if (ourSession.GetProfile().GetAudioCodec() == ourAudioCodecAACLC)
				theArgs += "-acodec aac ";

			if (ourSession.GetProfile().GetAudioChannels() != 0)
				theArgs += "-ac <%stereo%> ";
			if (ourSession.GetProfile().GetAudioSampleRate() != 0)
				theArgs += "-ar <%samplerate%> ";

			// Audio bitrate is always passed, even when no audio codec option is added.
			theArgs += "-ab <%abitrate%>k ";
			if (ourSession.GetProfile().GetAudioVolume() != 100)
				theArgs += "-vol <%volume%> ";

			if (ourSession.GetProfile().GetAudioCli() != "")
				theArgs += "<%audiocli%> ";

			theArgs += "\"<%outputfile%>\"";

			//Use the AviSynth script as input when enabled
			string tempPath;
			// With AviSynth enabled, FFmpeg reads the script written during the MediaInfo step,
			// not the source file. That step must run before this one.
			if (ourSession.GetProfile().IsVideoAviSynthEnabled())
			{
				tempPath = this.tempFile;
				tempPath = tempPath.Substring(0, tempPath.Length - 4);
				tempPath = tempPath + ".avs";
				theArgs = theArgs.Replace("<%inputfile%>", tempPath);
			}
			else
				theArgs = theArgs.Replace("<%inputfile%>", ourSession.GetQueueItem().GetFile());
	
			theArgs = theArgs.Replace("<%title%>", ourSession.GetQueueItem().GetTitle());
			theArgs = theArgs.Replace("<%vbitrate%>", ourSession.GetProfile().GetVideoBitrate().ToString());
			// The size detected by auto-resize wins over the profile size. Example: tempWidth 640
			// and tempHeight 354 give "-s 640x354".
			if (tempWidth != 0 && tempHeight != 0)
				theArgs = theArgs.Replace("<%resolution%>", tempWidth + "x" + tempHeight);
			else
				theArgs = theArgs.Replace("<%resolution%>", ourSession.GetProfile().GetVideoWidth().ToString() + "x" + ourSession.GetProfile().GetVideoHeight().ToString());
			theArgs = theArgs.Replace("<%aspect%>", ourSession.GetProfile().GetVideoAspectRatio());

			// The frame rate is formatted with en-US so the decimal separator is always a dot,
			// e.g. 23.976 and never 23,976.
			CultureInfo Ourculture = new CultureInfo("en-US");
			NumberFormatInfo nfi = Ourculture.NumberFormat;

			string theFramerate = ourSession.GetProfile().GetVideoFramerate().ToString(nfi);
			theArgs = theArgs.Replace("<%framerate%>", theFramerate);
			theArgs = theArgs.Replace("<%croptop%>", ourSession.GetProfile().GetVideoCropTop().ToString());
			theArgs = theArgs.Replace("<%cropbottom%>", ourSession.GetProfile().GetVideoCropBottom().ToString());
			theArgs = theArgs.Replace("<%cropleft%>", ourSession.GetProfile().GetVideoCropLeft().ToString());
			theArgs = theArgs.Replace("<%cropright%>", ourSession.GetProfile().GetVideoCropRight().ToString());
			theArgs = theArgs.Replace("<%padtop%>", ourSession.GetProfile().GetVideoPadTop().ToString());
			theArgs = theArgs.Replace("<%padbottom%>", ourSession.GetProfile().GetVideoPadBottom().ToString());
			theArgs = theArgs.Replace("<%padleft%>", ourSession.GetProfile().GetVideoPadLeft().ToString());
			theArgs = theArgs.Replace("<%padright%>", ourSession.GetProfile().GetVideoPadRight().ToString());

			//Advanced Video Settings
			theArgs = theArgs.Replace("<%bufsize%>", ourSession.GetProfile().GetVideoBufferSize().ToString());
			theArgs = theArgs.Replace("<%minrate%>", ourSession.GetProfile().GetVideoMinimumBitrate().ToString());
			theArgs = theArgs.Replace("<%maxrate%>", ourSession.GetProfile().GetVideoMaximumBitrate().ToString());
			theArgs = theArgs.Replace("<%keyint%>", ourSession.GetProfile().GetVideoKeyframeInterval().ToString());
			theArgs = theArgs.Replace("<%videocli%>", ourSession.GetProfile().GetVideoCli());

			//Multi-threading settings
			theArgs = theArgs.Replace("<%threads%>", ourSession.GetProfile().GetVideoThreads().ToString());

			//Misc Advanced Settings
			theArgs = theArgs.Replace("<%position%>", ourSession.GetProfile().GetPosition().ToString());
			theArgs = theArgs.Replace("<%duration%>", ourSession.GetProfile().GetDuration().ToString());

			int theABitrate = ourSession.GetProfile().GetAudioBitrate();
			theArgs = theArgs.Replace("<%abitrate%>", theABitrate.ToString());
			theArgs = theArgs.Replace("<%stereo%>", ourSession.GetProfile().GetAudioChannels().ToString());
			theArgs = theArgs.Replace("<%samplerate%>", ourSession.GetProfile().GetAudioSampleRate().ToString());
			// Volume percent is scaled to FFmpeg's 256-based scale and truncated: 100 gives 256,
			// 50 gives 128, 33 gives 84.
			double volumeTemp = ourSession.GetProfile().GetAudioVolume() / 100.0 * 256.0;
			int theStereo = (int)volumeTemp;
			theArgs = theArgs.Replace("<%volume%>", theStereo.ToString());
			theArgs = theArgs.Replace("<%audiocli%>", ourSession.GetProfile().GetAudioCli());
			theArgs = theArgs.Replace("<%outputfile%>", this.tempFile);

			return theArgs;
		}
		private string getFFmpegArgument2()
		{
			//Example Output
			//ffmpeg -y -i "inputfile.mpg" -f image2 -ss 20 -vframes 1 -s 160x120 -an "outputfile.jpg"
			string theArgs = "";
			//Name of the thumbnail file
			string thumbnailFile = this.tempFile.Substring(0, this.tempFile.Length - 3) + "jpg";
			if (ourSession.HasEngineError())
				thumbnailFile = this.tempFile.Substring(0, this.tempFile.Length - 3) + "thm";
			theArgs = "-y -i \"<%inputfile%>\" ";
			// Grabs a single 160x120 frame 20 seconds into the source, with no audio.
			theArgs += "-f image2 -ss 20 -vframes 1 -s 160x120 -an ";
			theArgs += "\"<%outputfile%>\"";
			theArgs = theArgs.Replace("<%inputfile%>", ourSession.GetQueueItem().GetFile());
			theArgs = theArgs.Replace("<%outputfile%>", thumbnailFile);
			return theArgs;
		}

		private string getMP4BoxArgument()
		{
			string theArgs = "";
			// Sets the pixel aspect of track 1 to square in place on the encoded file.
			theArgs += "-par 1=1:1 \"<%outputfile%>\"";

			theArgs = theArgs.Replace("<%outputfile%>", this.tempFile);
			return theArgs;
		}
		#endregion

		private void mediaInfo(string line)
		{
			if(line.StartsWith("PlayTime"))
			{
				ourSession.SetGuiTitle("Accessing Video Properties");
				Match m = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)",
							RegexOptions.Compiled);
				try
				{
					// Hours, minutes and seconds are summed. The part after the separator is
					// ignored, so "PlayTime=01:02:03.500" gives 3723 seconds.
					duration = (Double.Parse(m.Groups[1].Value) * 60 * 60) +
									(Double.Parse(m.Groups[2].Value) * 60) +
									(Double.Parse(m.Groups[3].Value));
				}
				catch (Exception)
				{
					ourSession.SetStatus("MSG - MediaInfo - PlayTime could not be read");
					// 0 marks the length as unknown so ffmpegState1 can take it from FFmpeg's own
					// output.
					duration = 0;  //We could not read the length so we are just going to use the current length due to % constraints
				}

				// A profile duration limit replaces the detected length, so progress is measured
				// against the part actually encoded.
				if (ourSession.GetProfile().GetDuration() != 0)
					duration = ourSession.GetProfile().GetDuration();
			}
			if (line.StartsWith("Width"))
			{
				Match m = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
				try
				{
					tempWidth = Int32.Parse(m.Groups[1].Value);
				}
				catch (Exception)
				{
					ourSession.SetStatus("MSG - MediaInfo - Video Width could not be read");
					tempWidth = 0;
				}
			}
			if (line.StartsWith("Height"))
			{
				Match m = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
				try
				{
					tempHeight = Int32.Parse(m.Groups[1].Value);
				}
				catch (Exception)
				{
					ourSession.SetStatus("MSG - MediaInfo - Video Height could not be read");
					tempHeight = 0;
				}
			}
			if (line.StartsWith("AspectRatio"))
			{
				Match m = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					// Integer and fractional groups are joined by ToFraction:
					// "AspectRatio=1.778" gives 1 + 0.778 = 1.778.
					aspect = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
				}
				catch (Exception)
				{
					ourSession.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
					aspect = 0;
				}
			}
			if (line.StartsWith("FrameRate"))
			{
				Match m = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					framerate = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
				}
				catch (Exception)
				{
					ourSession.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
					framerate = 0;
				}
			}
			// This line marks the end of MediaInfo output. Every property field has been set by
			// now or still holds -1.
			if (line.StartsWith("MediaInfo Command line"))
			{
				ourSession.SetGuiTitle("Converting " + ourSession.GetQueueItem().GetTitle());
				ourSession.SetGuiProgress(0);
				//Write some usefull info to the log
				ourSession.SetStatus("MSG - OS - Version: " + Environment.OSVersion.ToString());
				ourSession.SetStatus("MSG - Converter - Version: " + ourSession.GetGuiStatus());
				ourSession.SetStatus("MSG - Converter - Profile: " + ourSession.GetProfile().GetName());

				ourSession.SetStatus("MSG - MediaInfo - Length: " + duration.ToString() + "s");
				ourSession.SetStatus("MSG - MediaInfo - Width: " + tempWidth.ToString() + " pixels");
				ourSession.SetStatus("MSG - MediaInfo - Height: " + tempHeight.ToString() + " pixels");
				ourSession.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspect.ToString());
				ourSession.SetStatus("MSG - MediaInfo - Framerate: " + framerate.ToString() + " fps");

				bool badRes = false;
				// Captured before the -1 values are turned into 0, because after that an unread
				// size can no longer be told apart from a zero size.
				if (tempWidth == -1 || tempHeight == -1)
					badRes = true;
				if (duration == -1)
					duration = 0;
				if (tempWidth == -1)
					tempWidth = 0;
				if (tempHeight == -1)
					tempHeight = 0;
				if (aspect == -1)
					aspect = 0;
				if (framerate == -1)
					framerate = 0;

				// The script is written here because it needs the detected frame rate, and it must
				// exist before the FFmpeg state starts.
				if (ourSession.GetProfile().IsVideoAviSynthEnabled())
					AviSynthWriter();

				// Without auto-resize the size is zeroed, so the profile resolution is used, and
				// only if the profile asks for resizing.
				if (ourSession.GetProfile().IsVideoAutoResizeEnabled())
				{
					//Logic for the resizing
					ResizeOn(aspect);
				}
				else
				{
					tempWidth = 0;
					tempHeight = 0;
				}

				// If no size was read, the profile's "WxH" maximum is used as the target. A
				// malformed value falls back to 0x0.
				if (badRes == true && ourSession.GetProfile().IsVideoAutoResizeEnabled())
				{
					ourSession.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");
					string[] splitResolution = ourSession.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
					try
					{
						tempWidth = Int32.Parse(splitResolution[0]);
						tempHeight = Int32.Parse(splitResolution[1]);

						ourSession.SetStatus("MSG - Converter - Width: " + tempWidth.ToString() + " pixels");
						ourSession.SetStatus("MSG - Converter - Height: " + tempHeight.ToString() + " pixels");
					}
					catch (Exception)
					{
						ourSession.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
						tempWidth = 0;
						tempHeight = 0;
					}
				}

				// Must be set before the out-of-order check so that the rerun of state 1 moves on
				// to state 2 instead of stopping again.
				isMediaInfoDone = true;

				//Because the ffmpeg process could come and finish before mediainfo has finished
				//we check those cases here and change the encoding state
				if (isMediaInfoOOO)
				{
					ourSession.SetStatus("MSG - Converter - Out of Order Execution Detected");
					isMediaInfoOOO = false;
					ourSession.RunProcess(1);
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
		/// Creates an AviSynth Script file to be used as input for the conversion
		/// </summary>
		private void AviSynthWriter()
		{
			//Create the name of the output file
			string outputScriptFilename = this.tempFile;
			outputScriptFilename = outputScriptFilename.Substring(0, outputScriptFilename.Length - 4);
			outputScriptFilename = outputScriptFilename + ".avs";

			//First line of the avs file opens the source
			string outputOne = "DirectShowSource(\"" + ourSession.GetQueueItem().GetFile() + "\"";

			// With a variable-rate source, the detected frame rate is forced onto
			// DirectShowSource. Otherwise the profile's fixed source rate is used, if it is set.
			if(ourSession.GetProfile().IsVideoAviSynthAutoFps() && (framerate != 0))
				outputOne += ", fps=" + framerate.ToString(CultureInfo.InvariantCulture) ;
			if (!(ourSession.GetProfile().IsVideoAviSynthAutoFps()) && (ourSession.GetProfile().GetVideoAviSynthManualFps() != 0))
				outputOne += ", fps=" + ourSession.GetProfile().GetVideoAviSynthManualFps().ToString(CultureInfo.InvariantCulture);

			if (ourSession.GetProfile().IsVideoAviSynthConvertFps())
				outputOne += ", convertfps=true";
			outputOne += ")";

			//Optional second line changes the framerate
			string outputTwo = "";

			if (ourSession.GetProfile().IsVideoAutoFramerateEnabled() && (framerate != 0))
			{
				ourSession.SetStatus("MSG - Converter - Automatically Generating Framerate");

				if (framerate == 23.976)
					outputTwo = "ChangeFPS(24000/1001)";
				if (framerate == 29.97)
					outputTwo = "ChangeFPS(30000/1001)";
			}

			ourSession.ShowInfo("WRITE: " + outputScriptFilename);
			ourSession.SetStatus("Line 1: " + outputOne);
			if(outputTwo != "")
				ourSession.SetStatus("Line 2: " + outputTwo);

			//Writes out the script based on the settings the user has chosen
			TextWriter tw = new StreamWriter(outputScriptFilename);
			tw.WriteLine(outputOne);
			if(outputTwo != "")
				tw.WriteLine(outputTwo);
			tw.Close();
		}

		private void ResizeOn(double aspectRatio)
		{
			// A 0 dimension means the size is unknown; 0 is left in place so the profile
			// resolution applies.
			if (tempWidth == 0 || tempHeight == 0)
				return;
			// Only the exact strings "640x480" and "320x240" are handled. Any other maximum keeps
			// the detected size unchanged.
			if (ourSession.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
			{
				if (tempWidth <= 640 && tempHeight <= 480)
				{
					//The resolution of the file is less than 640x480.  Don't resize.
					tempWidth = 0;
					tempHeight = 0;
					return;
				}

				// Exact 1.333 and 1.778 map to fixed sizes. Other ratios scale the width down to
				// 640 and derive the height. Example: 720x400 gives 400*640/720 = 355, rounded
				// down to the even 354.
				if (aspectRatio == 1.333)
				{
					tempWidth = 640;
					tempHeight = 480;
				}
				else if (aspectRatio == 1.778)
				{
					tempWidth = 640;
					tempHeight = 360;
				}
				else
				{
					tempHeight = (tempHeight * 640) / tempWidth;
					tempWidth = 640;

					//Width and Height must be even numbers
					if (tempHeight % 2 != 0)
						tempHeight = tempHeight - 1;

					//640 width did not work, so we will try 480 height
					if (tempHeight > 480)
					{
						// Tall sources are refitted to 480 high. Example: 640x600 gives
						// 640*480/600 = 512x480.
						tempWidth = (tempWidth * 480) / tempHeight;
						tempHeight = 480;

						//Width and Height must be even numbers
						if (tempWidth % 2 != 0)
							tempWidth = tempWidth - 1;
					}
				}
				//Match resolution for MPEG-4
				if ((tempHeight % 16 != 0) && ourSession.GetProfile().IsVideoAutoResizeMod16() && (aspectRatio == 1.778))
				{
					tempWidth = 624;
					tempHeight = 352;
				}
			}
			if (ourSession.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
			{
				if (tempWidth <= 320 && tempHeight <= 240)
				{
					//The resolution of the file is less than 320x240.  Don't resize.
					tempWidth = 0;
					tempHeight = 0;
					return;
				}

				if(aspectRatio == 1.333)
				{
					tempWidth = 320;
					tempHeight = 240;
				}
				else if(aspectRatio == 1.778)
				{
					tempWidth = 320;
					tempHeight = 180;
				}
				else
				{
					tempHeight = (tempHeight * 320) / tempWidth;
					tempWidth = 320;

					//Width and Height must be even numbers
					if (tempHeight % 2 != 0)
						tempHeight = tempHeight - 1;

					//320 width did not work, so we will try 240 height
					if (tempHeight > 240)
					{
						tempWidth = (tempWidth * 240) / tempHeight;
						tempHeight = 240;

						//Width and Height must be even numbers
						if (tempWidth % 2 != 0)
							tempWidth = tempWidth - 1;	
					}
				}
				
				if ((tempHeight % 16 != 0) && ourSession.GetProfile().IsVideoAutoResizeMod16() && (aspectRatio == 1.778) && ourSession.GetProfile().IsVideoAutoResizeTotalPixels())
				{
					tempWidth = 368;
					tempHeight = 208;
				}
			}
			
			ourSession.SetStatus("MSG - Converter - Automatically Resizing Resolution");
			ourSession.SetStatus("MSG - Converter - New Width:" + tempWidth + " | New Height: " + tempHeight);
		}

		private void mp4boxState3(string line)
		{
			int percentage = 0;
			if (line.StartsWith("Saving"))
			{
				ourSession.SetGuiMessage("");
				ourSession.SetGuiWarning("");
				ourSession.ShowGuiError("");
				ourSession.SetGuiDetail("");
				ourSession.AppendGuiOutput("");
				ourSession.SetGuiTitle("Correcting Aspect Ratio");
			}
			// MP4Box prints its percentage in parentheses. The regex takes the first number after
			// "(".
			if (line.StartsWith("Importing") || line.StartsWith("Writing"))
			{
				//Pulls the 7% out of the string (Importing H.264 [====    7%]) [PROGRESS UPDATE]
				Match m = Regex.Match(line, @"\((\d+)", RegexOptions.Compiled);
				try
				{
					percentage = Int32.Parse(m.Groups[1].Value);
					ourSession.SetGuiProgress(percentage);
				}
				catch (Exception)
				{
					ourSession.ShowInfo("ERROR 3001 - Progress could not be read from MP4Box");
					percentage = 0;
				}
			}
		}

		private void ffmpegState1(string line)
		{
			//This function takes the duration from the ffmpeg output when
			//MediaInfo could not provide it.
			if (duration == 0 && line.StartsWith("  Duration"))
			{
				ourSession.SetGuiTitle("Converting " + ourSession.GetQueueItem().GetTitle());
			//Example:   Duration: 01:37:17.0

			Match m = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)",
							RegexOptions.Compiled);
				try
				{
					duration = (Double.Parse(m.Groups[1].Value) * 60 * 60) +
									(Double.Parse(m.Groups[2].Value) * 60) +
									(Double.Parse(m.Groups[3].Value));
				}
				catch(Exception)
				{
					ourSession.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
					// Falls back to 7200 seconds so the percentage maths never divides by zero.
					duration = 7200;  //We could not read the length so we are just going to use 120min due to % constraints
				}

				if (ourSession.GetProfile().GetDuration() != 0)
					duration = ourSession.GetProfile().GetDuration();

				ourSession.SetStatus("MSG - FFmpeg - Video Length is " + duration.ToString() + "s");
			}
			if (line.StartsWith("frame"))
			{
				try
				{
					ourSession.SetGuiLabel("1");
					//Example: frame=  170 q=2.2 size=     753kB time=7.2 bitrate= 856.2kbits/s
					Match m = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
					ourSession.SetGuiMessage(m.Groups[1].Value);

					m = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
					ourSession.SetGuiWarning(m.Groups[1].Value + "kB");

					m = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
					ourSession.ShowGuiError(m.Groups[1].Value + "." + m.Groups[2].Value);

					m = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
					ourSession.SetGuiDetail(m.Groups[1].Value + "." + m.Groups[2].Value + "s");
					
					// Seconds plus tenths: "time=7.2" gives 7.2.
					double currentPosition = Double.Parse(m.Groups[1].Value) + (Double.Parse(m.Groups[2].Value) * 0.1);

					//when ffmpeg closes, it like sends a last position update that is n+1 over the correct position
					//we just remove that before it is sent to the progress bar so it will appear complete...
					if (currentPosition > duration)
						currentPosition = duration;

					// Clamping above keeps this at 100 or below. Example: 45 s of 90 s gives 50.
					int percentage = (int)((currentPosition / duration) * 100);

					ourSession.SetGuiProgress(percentage);

					string progressBarStr = "Converting: ";
					//If the filename is too long, the text will gradually flow by
					// if we limit its size we see the progress better
					if (ourSession.GetQueueItem().GetTitle().Length > 30)
						progressBarStr += ourSession.GetQueueItem().GetTitle().Substring(0, 30);
					else
						progressBarStr += ourSession.GetQueueItem().GetTitle();

					progressBarStr = progressBarStr + " - " + percentage.ToString() + "%";
					ourSession.ShowGuiNotice(progressBarStr);

					// get timestamps to work out time remaining

					DateTime endTime = DateTime.Now;
					TimeSpan diffTime = endTime - startTime;

					double countPast = currentPosition;

					double countToGo = duration - countPast;
					// Remaining time is the elapsed time scaled by the remaining-to-done ratio.
					// Example: 30 s elapsed at 45 of 90 s gives 30 s left. A position of 0 divides
					// by zero; the catch below absorbs what that produces.
					int timeRemaining = (int)(countToGo / countPast * diffTime.TotalSeconds);

					TimeSpan RemainTimeSpan = new TimeSpan(0, 0, timeRemaining); //this does the formatting required

					ourSession.AppendGuiOutput(RemainTimeSpan.Hours.ToString("00") + ":" +
						RemainTimeSpan.Minutes.ToString("00") + ":" +
						RemainTimeSpan.Seconds.ToString("00"));
				}
				catch (Exception ex)
				{ //No matter what screw up happens we dont care
					// Any parse failure on a progress line is only logged, and the encode carries
					// on.
					ourSession.SetStatus("ERROR 1000 - " + ex.ToString());
				}
			}
		}
		private void ffmpegState2(string line)
		{
			//Thumbnail
			if (line.StartsWith("Input"))
			{
				ourSession.SetGuiMessage("");
				ourSession.SetGuiWarning("");
				ourSession.ShowGuiError("");
				ourSession.SetGuiDetail("");
				ourSession.AppendGuiOutput("");
				ourSession.SetGuiTitle("Creating Thumbnail");
			}
		}
	}
	#endregion
}
