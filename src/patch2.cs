/*
 * Runs a conversion for the Wii profile through external tools. WiiEncoderFlow first runs a
 * MediaInfo batch (step 1) to probe the input and parses its key=value lines into length, size,
 * aspect and frame-rate fields. It then runs FFmpeg (step 2) with an argument string built from
 * the profile and those fields, and turns FFmpeg's progress lines into GUI progress and an ETA.
 * The probe's closing "MediaInfo Command line" line marks the fields complete; if the caller asks
 * to advance before that, NextState returns -1 and records a pending step, which the parser later
 * resumes through RunProcess(1). MediaInfoToolFlow repeats only the probing half for one file and
 * reports its length, and DownloadQueue keeps an ordered list of download items found by index or
 * by IsSameAs.
 */
using System;
using Zalnetra;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;
using System.Resources;
using System.Runtime.InteropServices;
using Zalnetra.Conversion;
using Zalnetra.Conversion.Video.EncoderFlows.Wii;
using Zalnetra.CommandLine.ToolFlows.Tools;
using Zalnetra.CommandLine.ToolItems.Tools;
using Zalnetra.Download;

namespace Zalnetra
{
	public partial class MainForm : Form
	{
		#region ConversionSettings
		delegate void ConversionSettings(Object state);
		#endregion
	}
}

namespace Zalnetra.Conversion.Video.EncoderFlows.Wii
{
	class WiiEncoderFlow: EncoderBase
	{ 
		/// <summary>
		/// These constants are compared with the profile's codec strings; the video codec also
		/// picks the output extension and FFmpeg's -f and -vcodec options.
		/// </summary>
		private const String DeviceName = "Wii";
		private const String VideoCodecMjpeg = "MJPEG";
		private const String VideoCodecFlv = "FLV";
		private const String ResolutionUnrestricted = "Unrestricted";
		private const String AudioCodecWav = "WAV";
		private const String AudioCodecMp3 = "MP3";
		
		/// <summary>
		/// Set at construction, so both the per-line elapsed readout and the ETA measure from
		/// before the probe step.
		/// </summary>
		private DateTime startTime;
		
		/// <summary>
		/// Full output path: engine folder, backslash, queue title, then .avi for MJPEG, .flv for
		/// FLV, or nothing. Its last four characters are swapped for .avs to name the AviSynth
		/// script, e.g. movie.avi becomes movie.avs.
		/// </summary>
		private String outputFile;
		
		/// <summary>
		/// Probed fields use -1 for not yet read and 0 for a failed or unknown value; the closing
		/// MediaInfo line turns any remaining -1 into 0, and AutoResize later rewrites width and
		/// height, where 0x0 means no size from the probe.
		/// </summary>
		private double videoLength;
		
		private int videoWidth;
		
		private int videoHeight;
		
		private double aspectRatio;
		
		private double frameRate;
		
		/// <summary>
		/// Set once the probe's closing line is parsed; NextState will not move to FFmpeg until it
		/// is true.
		/// </summary>
		private bool mediaInfoDone;
		
		/// <summary>
		/// Set when NextState was asked to leave step 1 before the probe finished; the parser
		/// clears it and resumes the run.
		/// </summary>
		private bool encodePending;
		
		private EncodingJob job;

		/// <summary>
		/// The output path is computed up front because the argument builder, the AviSynth writer
		/// and both delete methods all derive their paths from it.
		/// </summary>
		public WiiEncoderFlow(EncodingJob session)
		{
			String fileNameFix = "";
			
			if(session.GetProfile().GetVideoCodec() == VideoCodecMjpeg)
			{
				fileNameFix = ".avi";
			}
			if(session.GetProfile().GetVideoCodec() == VideoCodecFlv)
			{
				fileNameFix = ".flv";
			}
			
			job = session;
			startTime = System.DateTime.Now;
			outputFile = job.ResolveEnginePath(DeviceName, job.GetProfile().GetVideoCodec()) + @"\" + job.GetQueueItem().GetTitle() + fileNameFix;
			videoLength = -1;
			videoWidth = -1;
			videoHeight = -1;
			aspectRatio = -1;
			frameRate = -1;
			mediaInfoDone = false;
			encodePending = false;
		}
		
		/// <summary>
		/// The public overrides only forward to the private methods below, keyed by step number: 1
		/// is the MediaInfo probe and 2 is FFmpeg.
		/// </summary>
		public override String getExecutable(Int32 state)
		{
			return GetExecutablePath(state);
		}
		
		public override String getExecutableArguements(Int32 state)
		{
			return GetArguments(state);
		}		
		
		public override Int32 ChangeState(Int32 state)
		{
			return NextState(state);
		}
		
		public override void ParseConsoleLine(Int32 state, String filename, String line)
		{
			HandleConsoleLine(state, filename, line);
		}
		
		/// <summary>
		/// On cancel, both the partial output and any AviSynth script are removed; on finish, only
		/// the script is, so the converted file stays.
		/// </summary>
		public override void CanceledEncoding()
		{
			DeleteTempFiles();
		}
		public override void FinishedEncoding()
		{
			DeleteScriptFile();
		}

		/// <summary>
		/// Both tool paths sit under the folder returned by GetGuiTitle; any step other than 1 or 2
		/// yields an empty path.
		/// </summary>
		private String GetExecutablePath(Int32 state)
		{
			String path = "";
			
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				path = job.GetGuiTitle()+"\\Tools\\MediaInfo\\mediainfobatch.bat";
			}
			
			if(currentState == 2)
			{
				path = job.GetGuiTitle()+"\\Tools\\FFmpeg\\ffmpeg.exe";	
			}
			
			return path;
		}
		
		private String GetArguments(Int32 state)
		{
			String arguments = "";
			
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				arguments = BuildArguments(state);
			}
			
			if(currentState == 2)
			{
				arguments = BuildArguments(state);
			}
			
			return arguments;
		}
		
		/// <summary>
		/// Step 1 goes to 2 only after the probe is parsed; otherwise it returns -1 and sets
		/// encodePending so the parser restarts the run later. Step 2 ends with 0, and other values
		/// come back unchanged.
		/// </summary>
		private Int32 NextState(Int32 state)
		{
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				if(mediaInfoDone)
				{
					return 2;
				}
				
				encodePending = true;
				
				return -1;
			}
			
			if(currentState == 2)
			{
				return 0;
			}
			
			return state;
		}
		
		private String BuildArguments(Int32 state)
		{
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				return BuildMediaInfoArguments();
			}
			
			if(currentState == 2)
			{
				return BuildFfmpegArguments();
			}
			
			return "";
		}
		
		private void HandleConsoleLine(Int32 state, String fileName, String line)
		{
			TimeSpan elapsed;
		
			// Lines from the batch file are always parsed as probe output, whatever step the
			// caller passes, because probe lines can arrive after the caller has moved on.
			if(fileName.EndsWith("mediainfobatch.bat"))
			{
				state = 1;
			}
			
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				ParseMediaInfoLine(line);
			}
			if(currentState == 2)
			{
				ParseFfmpegLine(line);
			}
			
			// Every line refreshes the elapsed time as hh:mm:ss; e.g. 3725 seconds shows 01:02:05.
			DateTime now = System.DateTime.Now;
			elapsed = now.Subtract(startTime);
			
			job.WriteGuiOutput(  elapsed.Hours.ToString("00")
					+ ":" + elapsed.Minutes.ToString("00")
					+ ":" + elapsed.Seconds.ToString("00")
					);
		}
		
		public void DeleteTempFiles()
		{
			String file = outputFile;
			// Each delete has its own try, so a failure on the output file is reported as warnings
			// and the script delete is still attempted.
			try
			{
				job.ShowInfo("DELETE: " + file);
				ShellProcess.FileDeleter.DeleteFile(file);
			}
			catch(Exception e)
			{
				job.ShowWarning("ERROR 0002 - Could not delete the following file: " + file);
				job.ShowWarning("ERROR 0001 - Exception raised: "+Environment.NewLine+e);	
			}
			
			if(job.GetProfile().IsVideoAviSynthEnabled())
			{
				String scriptFile = outputFile;
				scriptFile = scriptFile.Substring(0, scriptFile.Length-4) + ".avs";
				try
				{
					job.ShowInfo("DELETE: " + scriptFile);
					ShellProcess.FileDeleter.DeleteFile(scriptFile);
				}
				catch(Exception e)
				{
					job.ShowWarning("ERROR 0002 - Could not delete the following file: " + scriptFile);
					job.ShowWarning("ERROR 0001 - Exception raised: "+Environment.NewLine+e);	
				}
			}
		}
		
		public void DeleteScriptFile()
		{
			if(job.GetProfile().IsVideoAviSynthEnabled())
			{
				String scriptFile = outputFile;
				scriptFile = scriptFile.Substring(0, scriptFile.Length-4) + ".avs";
				try
				{
					job.ShowInfo("DELETE: " + scriptFile);
					ShellProcess.FileDeleter.DeleteFile(scriptFile);
				}
				catch(Exception e)
				{
					job.ShowWarning("ERROR 0002 - Could not delete the following file: " + scriptFile);
					job.ShowWarning("ERROR 0001 - Exception raised: "+Environment.NewLine+e);	
				}
			}
		}		
		
		private String BuildMediaInfoArguments()
		{
			String r = "";

			// The batch receives MediaInfo.exe's quoted path, then the parameters file, then the
			// quoted input file, as separate arguments.
			r = "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
			r = r + "\"" + job.GetGuiTitle() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
			r = r.Replace("<%inputfile%>", job.GetQueueItem().GetFile());

			return r;
		}
		
		/// <summary>
		/// Works in two passes. It first appends option templates with &lt;%name%&gt; tokens only
		/// for settings that are set, then replaces every token with its value; a Replace on a
		/// token that was never appended changes nothing. It reads the fields filled by the probe,
		/// so its result depends on ParseMediaInfoLine having seen the closing line.
		/// </summary>
		private String BuildFfmpegArguments()
		{
			String r = "";

			// -y lets FFmpeg overwrite an existing output file.
			r = "-y -i \"<%inputfile%>\" ";
			
			if(job.GetProfile().GetVideoCodec() == VideoCodecMjpeg)
			{
				r = r + "-f avi ";
			}
			else if(job.GetProfile().GetVideoCodec() == VideoCodecFlv)
			{
				r = r + "-f flv ";
			}
			
			if(job.GetProfile().GetVideoCodec() == VideoCodecMjpeg)
			{
				r = r + "-vcodec mjpeg ";
			}
			if(job.GetProfile().GetVideoCodec() == VideoCodecFlv)
			{
				r = r + "-vcodec flv ";
			}
			
			if (job.GetProfile().HasVideoCrop())
			{
				r = r + "-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
			}

			if (job.GetProfile().HasVideoPad())
			{
				r = r + "-padtop <%padtop%> -padbottom <%padbottom%> -padleft <%padleft%> -padright <%padright%> ";
			}

			// && binds tighter than ||, so -s is added when the profile sets dimensions or when
			// both probed sizes are non-zero after AutoResize.
			if (job.GetProfile().HasVideoDimensions() || videoWidth != 0 && videoHeight != 0)
			{
				r = r + "-s <%resolution%> ";
			}
			
			// With auto frame rate on and a probed rate, only 23.976 and 29.97 produce an -r,
			// written as the exact rationals 24000/1001 and 30000/1001. Any other probed rate adds
			// none, and the profile's fixed rate is not used in this branch.
			if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
			{
				job.SetStatus("MSG - Converter - Automatically Generating Framerate");
				if (frameRate == 23.976)
				{
					r = r + "-r 24000/1001 ";
				}
				if (frameRate == 29.97)
				{
					r = r + "-r 30000/1001 ";
				}
			}
			else if (job.GetProfile().GetVideoFramerate() != 0)
			{
				r = r + "-r <%framerate%> ";
			}

			// Bitrates here and below are in kbit/s; the k suffix follows the number.
			r = r + "-b <%vbitrate%>k ";

			if (job.GetProfile().GetVideoAspectRatio() != "Original")
			{
				r = r + "-aspect <%aspect%> ";
			}
			if (job.GetProfile().GetPosition() != 0)
			{
				r = r + "-ss <%position%> ";
			}
			if (job.GetProfile().GetDuration() != 0)
			{
				r = r + "-t <%duration%> ";
			}
			if (job.GetProfile().GetVideoBufferSize() != 0)
			{
				r = r + "-bufsize <%bufsize%>k ";
			}
			if (job.GetProfile().GetVideoMinimumBitrate() != 0)
			{
				r = r + "-minrate <%minrate%>k ";
			}
			if (job.GetProfile().GetVideoMaximumBitrate() != 0)
			{
				r = r + "-maxrate <%maxrate%>k ";
			}
			if (job.GetProfile().GetVideoKeyframeInterval() != 0)
			{
				r = r + "-g <%keyint%> ";
			}
			if (job.GetProfile().GetVideoCli() != "")
			{
				r = r + "<%videocli%> ";
			}
			if (job.GetProfile().GetVideoThreads() != 1)
			{
				r = r + "-threads <%threads%> ";
			}
			// Only WAV sets an audio codec, 16-bit little-endian PCM; any other codec adds no
			// -acodec.
			if (job.GetProfile().GetAudioCodec() == AudioCodecWav)
			{
				r = r + "-acodec pcm_s16le ";
			}
			if (job.GetProfile().GetAudioChannels() != 0)
			{
				r = r + "-ac <%stereo%> ";
			}
			if (job.GetProfile().GetAudioSampleRate() != 0)
			{
				r = r + "-ar <%samplerate%> ";
			}

			r = r + "-ab <%abitrate%>k ";

			if (job.GetProfile().GetAudioVolume() != 100)
			{
				r = r + "-vol <%volume%> ";
			}
			if (job.GetProfile().GetAudioCli() != "")
			{
				r = r + "<%audiocli%> ";
			}

			r = r + "\"<%outputfile%>\"";

			String filePath;

			// With AviSynth on, FFmpeg reads the .avs script written during the probe instead of
			// the source file.
			if (job.GetProfile().IsVideoAviSynthEnabled())
			{
				filePath = outputFile;
				filePath = filePath.Substring(0, filePath.Length - 4) + ".avs";
				r = r.Replace("<%inputfile%>", filePath);
			}
			else
			{
				r = r.Replace("<%inputfile%>", job.GetQueueItem().GetFile());
			}

			r = r.Replace("<%title%>", job.GetQueueItem().GetTitle());
			r = r.Replace("<%vbitrate%>", job.GetProfile().GetVideoBitrate().ToString());

			// The probed or resized size wins over the profile's size; when it was cleared to 0x0,
			// the profile's width and height fill the token.
			if (videoWidth != 0 && videoHeight != 0)
			{
				r = r.Replace("<%resolution%>", videoWidth + "x" + videoHeight);
			}
			else
			{
				r = r.Replace("<%resolution%>", job.GetProfile().GetVideoWidth().ToString() + "x" + job.GetProfile().GetVideoHeight().ToString());
			}

			r = r.Replace("<%aspect%>", job.GetProfile().GetVideoAspectRatio());
			// en-US formatting keeps a decimal point in the frame rate, e.g. 29.97, whatever the
			// system culture.
			System.Globalization.CultureInfo c = new System.Globalization.CultureInfo("en-US");
			System.Globalization.NumberFormatInfo nfi = c.NumberFormat;
			String framerate = job.GetProfile().GetVideoFramerate().ToString(nfi);
			r = r.Replace("<%framerate%>", framerate);
			r = r.Replace("<%croptop%>", job.GetProfile().GetVideoCropTop().ToString());
			r = r.Replace("<%cropbottom%>", job.GetProfile().GetVideoCropBottom().ToString());
			r = r.Replace("<%cropleft%>", job.GetProfile().GetVideoCropLeft().ToString());
			r = r.Replace("<%cropright%>", job.GetProfile().GetVideoCropRight().ToString());
			r = r.Replace("<%padtop%>", job.GetProfile().GetVideoPadTop().ToString());
			r = r.Replace("<%padbottom%>", job.GetProfile().GetVideoPadBottom().ToString());
			r = r.Replace("<%padleft%>", job.GetProfile().GetVideoPadLeft().ToString());
			r = r.Replace("<%padright%>", job.GetProfile().GetVideoPadRight().ToString());
			r = r.Replace("<%bufsize%>", job.GetProfile().GetVideoBufferSize().ToString());
			r = r.Replace("<%minrate%>", job.GetProfile().GetVideoMinimumBitrate().ToString());
			r = r.Replace("<%maxrate%>", job.GetProfile().GetVideoMaximumBitrate().ToString());
			r = r.Replace("<%keyint%>", job.GetProfile().GetVideoKeyframeInterval().ToString());
			r = r.Replace("<%videocli%>", job.GetProfile().GetVideoCli());
			r = r.Replace("<%threads%>", job.GetProfile().GetVideoThreads().ToString());
			r = r.Replace("<%position%>", job.GetProfile().GetPosition().ToString());
			r = r.Replace("<%duration%>", job.GetProfile().GetDuration().ToString());

			int audioBr = job.GetProfile().GetAudioBitrate();

			r = r.Replace("<%abitrate%>", audioBr.ToString());
			r = r.Replace("<%stereo%>", job.GetProfile().GetAudioChannels().ToString());
			r = r.Replace("<%samplerate%>", job.GetProfile().GetAudioSampleRate().ToString());
			// Profile volume is a percentage mapped onto FFmpeg's scale where 256 means unchanged,
			// truncated to an integer: 150 gives 1.5 × 256 = 384 and 50 gives 128.
			double calculatedVol = ((double)job.GetProfile().GetAudioVolume() / 100) * 256;
			Int32 roundedVol = (int)calculatedVol;

			r = r.Replace("<%volume%>", roundedVol.ToString());
			r = r.Replace("<%audiocli%>", job.GetProfile().GetAudioCli());
			r = r.Replace("<%outputfile%>", outputFile);

			return r;
		}
		
		/// <summary>
		/// Reads the key=value lines produced with the parameters file. Each key fills one field,
		/// and a value that fails to parse stores 0 and posts a status message.
		/// </summary>
		private void ParseMediaInfoLine(String line)
		{
			if (line.StartsWith("PlayTime"))
			{
				job.SetGuiTitle("Accessing Video Properties");
				Match m;
				// Hours, minutes and seconds are summed and the fractional group is ignored, e.g.
				// PlayTime=01:02:03.456 gives 3600 + 120 + 3 = 3723 seconds.
				m = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					videoLength = Double.Parse(m.Groups[1].Value) * 60 * 60 + Double.Parse(m.Groups[2].Value) * 60 + Double.Parse(m.Groups[3].Value);
				}
				catch (Exception)
				{ 
					job.SetStatus("MSG - MediaInfo - PlayTime could not be read");
					videoLength = 0;
				}

				// A profile duration replaces the probed length so progress is measured against
				// the trimmed span.
				if (job.GetProfile().GetDuration() != 0)
				{
					videoLength = job.GetProfile().GetDuration();
				}
			}
			if (line.StartsWith("Width"))
			{
				Match m;
				m = Regex.Match(line, @"Width=(\d+)", RegexOptions.Compiled);
				try
				{
					videoWidth = Int32.Parse(m.Groups[1].Value);
				}
				catch (Exception)
				{ 
					job.SetStatus("MSG - MediaInfo - Video Width could not be read");
					videoWidth = 0;
				}
			}
			if (line.StartsWith("Height"))
			{
				Match m;
				m = Regex.Match(line, @"Height=(\d+)", RegexOptions.Compiled);
				try
				{
					videoHeight = Int32.Parse(m.Groups[1].Value);
				}
				catch (Exception)
				{ 
					job.SetStatus("MSG - MediaInfo - Video Height could not be read");
					videoHeight = 0;
				}
			}
			if (line.StartsWith("AspectRatio"))
			{
				Match m;
				m = Regex.Match(line, @"AspectRatio=(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					// Integer part plus ToFraction of the digits, e.g. AspectRatio=1.778 gives
					// 1.778, the value AutoResize compares against.
					aspectRatio = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
				}
				catch (Exception)
				{ 
					job.SetStatus("MSG - MediaInfo - Video Aspect Ratio could not be read");
					aspectRatio = 0;
				}
			}
			if (line.StartsWith("FrameRate"))
			{
				Match m;
				m = Regex.Match(line, @"FrameRate=(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					// FrameRate=23.976 gives 23 + 0.976, which the auto frame-rate checks compare
					// for equality.
					frameRate = Double.Parse(m.Groups[1].Value) + ToFraction(m.Groups[2].Value);
				}
				catch (Exception)
				{ 
					job.SetStatus("MSG - MediaInfo - Video Framerate could not be read");
					frameRate = 0;
				}
			}
			// On the closing line, the probed values are logged and normalised, the AviSynth
			// script is written and the size resized, and only then is the probe marked done.
			if (line.StartsWith("MediaInfo Command line"))
			{
				job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());
				job.SetGuiProgress(0);
				job.SetStatus("MSG - OS - Version: " + Environment.OSVersion);
				job.SetStatus("MSG - Converter - Version: " + job.GetGuiStatus());
				job.SetStatus("MSG - Converter - Profile: " + job.GetProfile().GetName());
				job.SetStatus("MSG - MediaInfo - Length: " + videoLength + "s");
				job.SetStatus("MSG - MediaInfo - Width: " + videoWidth + " pixels");
				job.SetStatus("MSG - MediaInfo - Height: " + videoHeight + " pixels");
				job.SetStatus("MSG - MediaInfo - Aspect Ratio: " + aspectRatio);
				job.SetStatus("MSG - MediaInfo - Framerate: " + frameRate + " fps");

				// A missing size must be noted before -1 becomes 0, because afterwards an unread
				// value and a failed read look the same.
				Boolean failedVideoInformation = false;

				if (videoWidth == -1 || videoHeight == -1)
				{
					failedVideoInformation = true;
				}

				if (videoLength == -1)
				{
					videoLength = 0;
				}
				if (videoWidth == -1)
				{
					videoWidth = 0;
				}
				if (videoHeight == -1)
				{
					videoHeight = 0;
				}
				if (aspectRatio == -1)
				{
					aspectRatio = 0;
				}
				if (frameRate == -1)
				{
					frameRate = 0;
				}

				// The script must exist before FFmpeg starts, because the FFmpeg arguments point
				// at it.
				if (job.GetProfile().IsVideoAviSynthEnabled())
				{
					WriteAviSynthScript();
				}

				if (job.GetProfile().IsVideoAutoResizeEnabled())
				{
					AutoResize(aspectRatio);
				}
				else
				{
					// Without auto-resize the probed size is cleared, so -s uses the profile's own
					// dimensions.
					videoWidth = 0;
					videoHeight = 0;
				}

				// This is the fallback when no size was probed: the WxH max-resolution string is
				// split, e.g. 640x480 gives 640 and 480, and a malformed string leaves 0x0.
				if (failedVideoInformation && job.GetProfile().IsVideoAutoResizeEnabled())
				{
					job.SetStatus("MSG - Converter - Resolution not detected. Using AutoResize Max Resolution as default.");

					String[] resolutionParts = job.GetProfile().GetVideoAutoResizeMaxRes().Split('x');
					try
					{
						videoWidth = Int32.Parse(resolutionParts[0]);
						videoHeight = Int32.Parse(resolutionParts[1]);
						job.SetStatus("MSG - Converter - Width: " + videoWidth + " pixels");
						job.SetStatus("MSG - Converter - Height: " + videoHeight + " pixels");
					}
					catch (Exception)
					{
						job.SetStatus("ERROR 1004 - Resolution could not be read from AutoResize Max Resolution field");
						videoWidth = 0;
						videoHeight = 0;
					}
				}

				// The flag is set after all fields are final, so NextState never moves on with
				// half-set values.
				mediaInfoDone = true;

				// NextState returned -1 earlier, so the run is restarted here through
				// RunProcess(1) now that the fields are ready.
				if (encodePending)
				{
					job.SetStatus("MSG - Converter - Out of Order Execution Detected");
					encodePending = false;
					job.RunProcess(1);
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
		/// Writes an AviSynth script of one or two lines. The first is a DirectShowSource call on
		/// the input with optional fps and convertfps arguments; the second is a ChangeFPS line,
		/// added only when auto frame rate matches 23.976 or 29.97.
		/// </summary>
		private void WriteAviSynthScript()
		{
			String filePath = outputFile;
			filePath = filePath.Substring(0, filePath.Length - 4) + ".avs";
			String avsLine1 = "DirectShowSource(\"" + job.GetQueueItem().GetFile() + "\"";

			// fps comes from the probe when auto fps is on and a rate was read, or else from the
			// manual value when it is non-zero; the two conditions exclude each other. Invariant
			// culture keeps a decimal point.
			if (job.GetProfile().IsVideoAviSynthAutoFps() && frameRate != 0)
			{
				avsLine1 = avsLine1 + ", fps=" + frameRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (!job.GetProfile().IsVideoAviSynthAutoFps() && job.GetProfile().GetVideoAviSynthManualFps() != 0)
			{
				avsLine1 = avsLine1 + ", fps=" + job.GetProfile().GetVideoAviSynthManualFps().ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (job.GetProfile().IsVideoAviSynthConvertFps())
			{
				avsLine1 = avsLine1 + ", convertfps=true";
			}

			avsLine1 = avsLine1 + ")";
			String avsLine2 = "";

			if (job.GetProfile().IsVideoAutoFramerateEnabled() && frameRate != 0)
			{
				job.SetStatus("MSG - Converter - Automatically Generating Framerate");
				if (frameRate == 23.976)
				{
					avsLine2 = "ChangeFPS(24000/1001)";
				}
				if (frameRate == 29.97)
				{
					avsLine2 = "ChangeFPS(30000/1001)";
				}
			}

			job.ShowInfo("WRITE: " + filePath);
			job.SetStatus("Line 1: " + avsLine1);

			if (avsLine2 != "")
			{
				job.SetStatus("Line 2: " + avsLine2);
			}

			// StreamWriter overwrites any existing file at this path.
			System.IO.TextWriter tw = new StreamWriter(filePath);
			tw.WriteLine(avsLine1);

			if (avsLine2 != "")
			{
				tw.WriteLine(avsLine2);
			}

			tw.Close();
		}

		/// <summary>
		/// Shrinks the probed size to fit the profile's maximum, one of three fixed strings. A size
		/// that already fits is reset to 0x0 so no -s comes from the probe, and a zero size returns
		/// at once. Aspects 1.333 and 1.778 map to fixed sizes; any other aspect is scaled by width
		/// first and then by height, rounding odd results down to even.
		/// </summary>
		private void AutoResize(Double aspect)
		{
			if ((videoWidth == 0) || (videoHeight == 0))
			{
				return;
			}

			if (job.GetProfile().GetVideoAutoResizeMaxRes() == "848x480")
			{
				if ((videoWidth <= 848) && (videoHeight <= 480))
				{
					videoWidth = 0;
					videoHeight = 0;
					return;
				}
				else
				{
					if (aspect == 1.333)
					{
						videoWidth = 640;
						videoHeight = 480;
					}
					else if (aspect == 1.778)
					{
						videoWidth = 848;
						videoHeight = 480;
					}
					else
					{
						// Example: 1920x800 gives 800 × 848 / 1920 = 353 by integer division, made
						// even as 352, so 848x352, which is under 480 tall.
						videoHeight = videoHeight * 848 / videoWidth;
						videoWidth = 848;
						if (videoHeight % 2 != 0)
						{
							videoHeight = videoHeight - 1;
						}
						if (videoHeight > 480)
						{

							videoWidth = videoWidth * 480 / videoHeight;
							videoHeight = 480;
							if (videoWidth % 2 != 0)
							{
								videoWidth = videoWidth - 1;
							}
						}
					}

					if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16()) { }

				}
			}

			if (job.GetProfile().GetVideoAutoResizeMaxRes() == "640x480")
			{
				if ((videoWidth <= 640) && (videoHeight <= 480))
				{
					videoWidth = 0;
					videoHeight = 0;
					return;
				}

				if (aspect == 1.333)
				{
					videoWidth = 640;
					videoHeight = 480;
				}
				else if (aspect == 1.778)
				{
					videoWidth = 640;
					videoHeight = 360;
				}
				else
				{
					// Example of the height cap: 720x1280 gives 1280 × 640 / 720 = 1137, made even
					// as 1136, which exceeds 480, so width becomes 640 × 480 / 1136 = 270 and
					// height 480.
					videoHeight = videoHeight * 640 / videoWidth;
					videoWidth = 640;
					if (videoHeight % 2 != 0)
					{
						videoHeight = videoHeight - 1;
					}
					if (videoHeight > 480)
					{
						videoWidth = videoWidth * 480 / videoHeight;
						videoHeight = 480;
						if (videoWidth % 2 != 0)
						{
							videoWidth = videoWidth - 1;
						}
					}
				}

				// For 16:9 with mod-16 on, 640x360 is replaced by 624x352, both multiples of 16.
				if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778)
				{
					videoWidth = 624;
					videoHeight = 352;
				}
			}

			if (job.GetProfile().GetVideoAutoResizeMaxRes() == "320x240")
			{
				if ((videoWidth <= 320) && (videoHeight <= 240))
				{
					videoWidth = 0;
					videoHeight = 0;
					return;
				}

				if (aspect == 1.333)
				{
					videoWidth = 320;
					videoHeight = 240;
				}
				else if (aspect == 1.778)
				{
					videoWidth = 320;
					videoHeight = 180;
				}
				else
				{
					videoHeight = videoHeight * 320 / videoWidth;
					videoWidth = 320;
					if (videoHeight % 2 != 0)
					{
						videoHeight = videoHeight - 1;
					}
					if (videoHeight > 240)
					{
						videoWidth = videoWidth * 240 / videoHeight;
						videoHeight = 240;
						if (videoWidth % 2 != 0)
						{
							videoWidth = videoWidth - 1;
						}
					}
				}

				// 368x208 is used for 16:9 only when the mod-16 and total-pixels options are both
				// on; both numbers are multiples of 16.
				if (videoHeight % 16 != 0 && job.GetProfile().IsVideoAutoResizeMod16() && aspect == 1.778 && job.GetProfile().IsVideoAutoResizeTotalPixels())
				{
					videoWidth = 368;
					videoHeight = 208;
				}
			}

			job.SetStatus("MSG - Converter - Automatically Resizing Resolution");
			job.SetStatus("MSG - Converter - New Width:" + videoWidth + " | New Height: " + videoHeight);
		}
		
		/// <summary>
		/// When the probe gave no length, this falls back to FFmpeg's own Duration line, and to
		/// 7200 seconds if that also fails. Each progress line becomes GUI fields, a percentage and
		/// an ETA.
		/// </summary>
		private void ParseFfmpegLine(String line)
		{
			if (videoLength == 0)
			{
				if (line.StartsWith("  Duration"))
				{
					job.SetGuiTitle("Converting " + job.GetQueueItem().GetTitle());

					Match m;
					m = Regex.Match(line, @"Duration:\s*(\d\d):(\d\d):(\d\d)", RegexOptions.Compiled);
					try
					{
						videoLength = Double.Parse(m.Groups[1].Value) * 60 * 60 + Double.Parse(m.Groups[2].Value) * 60 + Double.Parse(m.Groups[3].Value);
					}
					catch (Exception)
					{ 
						job.SetStatus("MSG - FFmpeg - Video Length could not be read from FFmpeg");
						videoLength = 7200;
					}

					if (job.GetProfile().GetDuration() != 0)
					{
						videoLength = job.GetProfile().GetDuration();
					}

					job.SetStatus("MSG - FFmpeg - Video Length is " + videoLength.ToString() + "s");
				}
			}

			if (line.StartsWith("frame"))
			{
				try
				{
					job.SetGuiLabel("1");

					Match m;
					m = Regex.Match(line, @"frame=\s*(\d+)", RegexOptions.Compiled);
					job.SetGuiMessage(m.Groups[1].Value);
					m = Regex.Match(line, @"size=\s*(\d+)kB", RegexOptions.Compiled);
					job.SetGuiWarning(m.Groups[1].Value + "kB");
					m = Regex.Match(line, @"bitrate=\s*(\d+).(\d)kbits/s", RegexOptions.Compiled);
					job.ShowGuiError(m.Groups[1].Value + @"." + m.Groups[2].Value);
					m = Regex.Match(line, @"time=\s*(\d+).(\d)", RegexOptions.Compiled);
					job.SetGuiDetail(m.Groups[1].Value + @"." + m.Groups[2].Value + "s");

					// Progress seconds come from the time= match: time=12.3 gives 12 + 3 × 0.1 =
					// 12.3, capped at videoLength so the percentage stays at most 100.
					Double seconds = Double.Parse(m.Groups[1].Value) + Double.Parse(m.Groups[2].Value) * .1;

					if (seconds > videoLength)
					{
						seconds = videoLength;
					}

					// The percentage is truncated, e.g. 12.3 of 100 seconds gives 12.
					int percent = (int)((seconds / videoLength) * 100);
					job.SetGuiProgress(percent);

					String title = "Converting: ";
					// Titles longer than 30 characters are cut to their first 30 in the notice.
					if (job.GetQueueItem().GetTitle().Length > 30)
					{
						title = title + job.GetQueueItem().GetTitle().Substring(0, 30);
					}
					else
					{
						title = title + job.GetQueueItem().GetTitle();
					}
					title = title + " - " + percent + "%";
					job.ShowGuiNotice(title);

					TimeSpan elapsedTime;
					DateTime time = System.DateTime.Now;
					elapsedTime = time.Subtract(startTime);

					Double estRemainSec = (videoLength - seconds);
					// The ETA assumes a constant rate: remaining over done times elapsed, e.g.
					// 87.7 / 12.3 × 30 s ≈ 213 s, shown as 00:03:33.
					Int32 estSec = (Int32)((estRemainSec / seconds) * elapsedTime.TotalSeconds);
					TimeSpan eta = new TimeSpan(0, 0, estSec);

					job.AppendGuiOutput(	eta.Hours.ToString("00")
					       		+ ":" + eta.Minutes.ToString("00")
					       		+ ":" + eta.Seconds.ToString("00")
					       );
				}
				catch (Exception e)
				{
					// Any parse or arithmetic failure on a progress line is posted as a status
					// message and that line is skipped.
					job.SetStatus("ERROR 1000 - " + e.ToString());
				}
			}
		}
	}
}

namespace Zalnetra.CommandLine.ToolFlows.Tools
{
	/// <summary>
	/// Single-step version of the probe: it runs the same batch and parameters file on the tool
	/// item's input, reads only PlayTime, and passes the length to the GUI through ShowPath.
	/// </summary>
	class MediaInfoToolFlow: ToolHandler
	{
		private ToolSession runner;
		
		private FileToolItem toolItem;
		
		private Double videoLength;
		
		private bool mediaInfoDone;
		
		private bool runPending;

		public MediaInfoToolFlow(ToolSession session)
		{
			this.runner = session;
			// The cast throws InvalidCastException unless the session's item is a FileToolItem.
			this.toolItem = (FileToolItem)session.GetToolItem();
			videoLength = -1;
			mediaInfoDone = false;
			runPending = false;
		}
		
		public override String getExecutable(Int32 state)
		{
			return GetExecutablePath(state);
		}
		
		public override String getExecutableArguements(Int32 state)
		{
			return GetArguments(state);
		}		
		
		public override Int32 ChangeState(Int32 state)
		{
			return NextState(state);
		}
		
		public override void ParseConsoleLine(Int32 state, String filename, String line)
		{
			HandleConsoleLine(state, filename, line);
		}
		
		public override void Canceled()
		{
			HandleCanceled();
		}
		public override void Finished()
		{
			HandleFinished();
		}

		private String GetExecutablePath(Int32 state)
		{
			String path = "";
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				path = runner.GetGui().GetLastFolder()+"\\Tools\\MediaInfo\\mediainfobatch.bat";
			}
			
			return path;
		}
		
		private String GetArguments(Int32 state)
		{
			String arguments = "";
			Int32 currentState = state;
			
			if(currentState == 1)
			{
				arguments = BuildArguments(state);
			}
			
			return arguments;
		}
		
		/// <summary>
		/// Step 1 ends with 0 once the probe is parsed; before that it returns -1 and sets
		/// runPending, so the closing line later calls SetProgress(1).
		/// </summary>
		private Int32 NextState(Int32 state)
		{
			Int32 currentState = state;
			if(currentState == 1)
			{
				if(mediaInfoDone)
				{
					return 0;
				}
				
				runPending = true;
				
				return -1;
			}
			return state;
		}
		
		private String BuildArguments(Int32 state)
		{
			Int32 currentState = state;
			if(currentState == 1)
			{
				return BuildMediaInfoArguments();
			}
			return "";
		}
		
		private void HandleConsoleLine(Int32 state, String fileName, String line)
		{
			// Batch output is forced to step 1, and lines from any other step are ignored.
			if(fileName.EndsWith("mediainfobatch.bat"))
			{
				state = 1;
			}
			
			Int32 currentState = state;
			
			if(currentState != 1)
			{
				return;
			}
			
			ParseMediaInfoLine(line);
		}

        public void HandleCanceled()
        {
        }

        public void HandleFinished()
        {
        }
		
		private String BuildMediaInfoArguments()
		{
			String r = "";

			r = "\"" + runner.GetGui().GetLastFolder() + "\\Tools\\MediaInfo\\MediaInfo.exe\" ";
			r = r + "\"" + runner.GetGui().GetLastFolder() + "\\Tools\\MediaInfo\\parameters.txt\" \"<%inputfile%>\"";
			r = r.Replace("<%inputfile%>", toolItem.InputFile());

			return r;
		}
		
		private void ParseMediaInfoLine(String line)
		{
			if (line.StartsWith("PlayTime"))
			{
				Match m;
				m = Regex.Match(line, @"PlayTime=(\d+):(\d+):(\d+).(\d+)", RegexOptions.Compiled);
				try
				{
					videoLength = Double.Parse(m.Groups[1].Value) * 60 * 60 + Double.Parse(m.Groups[2].Value) * 60 + Double.Parse(m.Groups[3].Value);
				}
				catch (Exception)
				{ 
					runner.ReportError("ERROR 2001 - PlayTime could not be read from MediaInfo");
					videoLength = 0;
				}
			}

			if (line.StartsWith("MediaInfo Command line"))
			{
				runner.ShowStatus("MSG - MediaInfo - Length: " + videoLength + "s");

				// -1 here means no PlayTime line arrived; a failed parse has already stored 0.
				if (videoLength == -1)
				{
					videoLength = 0;
				}
				
				// The length goes to the GUI as text, e.g. 3723 for a 01:02:03 file.
				runner.GetGui().ShowPath(videoLength.ToString());

				mediaInfoDone = true;

				if (runPending)
				{
					runner.ShowStatus("MSG - Converter - Out of Order Execution Detected");
					runPending = false;
					runner.SetProgress(1);
				}
			}
		}
	}
}

namespace Zalnetra.Download
{
	/// <summary>
	/// Ordered list of DownloadItem objects kept in an untyped ArrayList; every read casts back to
	/// DownloadItem.
	/// </summary>
	class DownloadQueue
	{
		private ArrayList items;

		public DownloadQueue()
		{
			items = new ArrayList();
		}

		public Boolean IsEmpty()
		{
			if (items.Count > 0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException.
		/// </summary>
		public DownloadItem GetItem(Int32 index)
		{
			return (DownloadItem)items[index];
		}
		/// <summary>
		/// Matches by IsSameAs rather than by reference, returning the first match or -1.
		/// </summary>
		public Int32 IndexOfItem(DownloadItem item)
		{
			for (Int32 index = 0; index < items.Count; index++)
			{
				DownloadItem current = (DownloadItem)items[index];
				if (item.IsSameAs(current))
				{
					return index;
				}
			}
			return -1;
		}
		/// <summary>
		/// There is no duplicate check; the new item is returned so the caller can keep a
		/// reference.
		/// </summary>
		public DownloadItem AddItem(String name, String url, String destination)
		{
			DownloadItem item = new DownloadItem(name, url, destination);
			items.Add(item);
			return item;
		}
		/// <summary>
		/// Later items shift down by one, so indexes from IndexOfItem taken before the call become
		/// stale.
		/// </summary>
		public void RemoveItemAt(Int32 index)
		{
			items.RemoveAt(index);
		}
	}
}
