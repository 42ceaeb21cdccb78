	/*
	 * Builds and drives one FFmpeg run that converts the session's input into one of six formats,
	 * chosen by comparing session.afl().adw() with the format constants, and writes the result
	 * into a folder resolved for "PS3" and that format. The constructor fixes the output path
	 * once. The EncoderFlow overrides then delegate by state number: state 1 supplies ffmpeg.exe
	 * and a command line assembled from placeholder tokens, and ChangeState turns 1 into 0.
	 * Console lines passed to ParseConsoleLine are read for the total duration first and then for
	 * per-frame progress, sharing totalSeconds and startTime to report percent, remaining time and
	 * elapsed time. Cancelling deletes the output file.
	 */
	using System;
	using System.Windows.Forms;
	using System.Globalization;
	using Zalnetra.ShellProcess;

	namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
	{
		internal class Ps3ConversionFlow : EncoderFlow
		{
			private const string DeviceName = "PS3";
			private const string FormatMpeg1 = "MPEG-1";
			private const string FormatMpeg2Ps = "MPEG-2 PS";
			private const string FormatMpeg2Ts = "MPEG-2 TS";
			private const string FormatMpeg4Sp = "MPEG-4 SP";
			private const string FormatMpeg4Avc = "MPEG-4 AVC";
			private const string FormatFlv = "FLV";

			private const string AudioMp2 = "MP2";
			private const string AudioMp3 = "MP3";
			private const string AudioAacLe = "AAC-LE";

			/// <summary>
			/// Set once in the constructor, so both the ETA and the elapsed display measure from
			/// object creation rather than from the first FFmpeg output line.
			/// </summary>
			private DateTime startTime;
			/// <summary>
			/// Holds only the extension until the last constructor line replaces it with the full
			/// path that BuildConvertArguments and DeleteOutputFile read.
			/// </summary>
			private string outputFile;
			/// <summary>
			/// Written when the Duration line is parsed and divided into by every later frame line;
			/// it stays 0 until then.
			/// </summary>
			private double totalSeconds;

			private ConversionSession session;

			public Ps3ConversionFlow(ConversionSession session)
			{
				// MPEG-1 and MPEG-2 PS share .mpg, and both MPEG-4 variants share .mp4. If no
				// constant matches, the field stays null, which the concatenation below treats as
				// empty, so the path ends with the bare title.
				if (session.afl().adw() == FormatMpeg1)
				{
					outputFile = ".mpg";
				}

				if (session.afl().adw() == FormatMpeg2Ps)
				{
					outputFile = ".mpg";
				}

				if (session.afl().adw() == FormatMpeg2Ts)
				{
					outputFile = ".ts";
				}

				if (session.afl().adw() == FormatMpeg4Sp)
				{
					outputFile = ".mp4";
				}

				if (session.afl().adw() == FormatMpeg4Avc)
				{
					outputFile = ".mp4";
				}

				if (session.afl().adw() == FormatFlv)
				{
					outputFile = ".flv";
				}

				this.session = session;
				this.startTime = DateTime.Now;
				// Folder from session.e3c03f23e909ad03 for "PS3" and the format, then a backslash,
				// the title from afm().ed11f64e0cd28588() and the extension; folder F, title Clip
				// and MPEG-2 TS give F\Clip.ts.
				this.outputFile = this.session.e3c03f23e909ad03(DeviceName, this.session.afl().adw()) + @"\" + this.session.afm().ed11f64e0cd28588() + this.outputFile;
			}

			public override string getExecutable(int state)
			{
				return this.GetExecutablePath(state);
			}

			public override string getExecutableArguements(int state)
			{
				return this.GetArguments(state);
			}

			public override int ChangeState(int state)
			{
				return this.NextState(state);
			}

			public override void ParseConsoleLine(int state, string line)
			{
				this.ParseLine(state, line);
			}

			/// <summary>
			/// Cancellation removes the partial output, while FinishedEncoding does nothing and
			/// leaves the file in place.
			/// </summary>
			public override void CanceledEncoding()
			{
				this.DeleteOutputFile();
			}

			public override void FinishedEncoding()
			{
			}

			private string GetExecutablePath(int state)
			{
				// Any state other than 1 yields an empty string.
				string path = "";
				switch (state)
				{
					case 1:
						// The path is joined with literal backslashes and is not checked for
						// existence here.
						path = this.session.aft() + @"\Encoders\Video\FFmpeg_6830" + @"\ffmpeg.exe";
						break;
				}

				return path;
			}

			private string GetArguments(int state)
			{
				string arguments = "";
				switch (state)
				{
					case 1:
						arguments = this.BuildArguments(state);
						break;
				}

				return arguments;
			}

			/// <summary>
			/// State 1 is the only step: it maps to 0, and any other value comes back unchanged.
			/// </summary>
			private int NextState(int state)
			{
				int current = state;
				switch (current)
				{
					case 1:
						return 0;
				}

				return state;
			}

			private string BuildArguments(int state)
			{
				switch (state)
				{
					case 1:
						return this.BuildConvertArguments();
				}

				return "";
			}

			private void ParseLine(int state, string line)
			{
				switch (state)
				{
					case 1:
					case 2:
						// The duration must be read before the frame lines so that the percent and
						// ETA calculations have a total to divide by.
						if (line.StartsWith("  Duration"))
						{
							this.session.afu("Converting " + this.session.afm().ed11f64e0cd28588());
							// For "  Duration: 00:01:30.50, start: ...", the comma split keeps "
							// Duration: 00:01:30.50" and the colon split gives "  Duration", "
							// 00", "01" and "30.50", so the total is 0*3600 + 1*60 + 30.5 = 90.5
							// seconds.
							string[] parts = line.Split(',');
							string[] timeParts = parts[0].Split(':');
							try
							{
								// The en-US number format parses a decimal point the same way on
								// machines whose culture uses a decimal comma.
								CultureInfo culture = new CultureInfo("en-US");
								NumberFormatInfo numberFormat = culture.NumberFormat;
								totalSeconds = double.Parse(timeParts[1].Trim(), numberFormat) * 60 * 60 +
											   double.Parse(timeParts[2], numberFormat) * 60 +
											   double.Parse(timeParts[3], numberFormat);
							}
							catch (Exception)
							{
								this.session.afh("ERROR 1001 - The total time of the video could not be read from FFmpeg");
								// If parsing fails, the total falls back to 60*30*60 = 108000
								// seconds (30 hours), so later divisions still have a nonzero
								// total.
								totalSeconds = (60 * 30 * 60);
							}

							this.session.afi("MSG - Total Seconds: " + totalSeconds);
						}
						else if (line.StartsWith("frame"))
						{
							// A line shaped like "frame=  250 q=4.0 size=    1024kB time=10.00
							// bitrate= 838.9kbits/s" splits into "frame", "  250 q", "4.0 size", "
							// 1024kB time", "10.00 bitrate" and " 838.9kbits/s".
							string[] frameParts = line.Split('=');
							try
							{
								// Each cut removes the label that trails a value: 1 character for
								// "q", 4 for "time" and 7 for "bitrate". Trim then drops the
								// spaces, so the frame count is 250, the size 1024kB and the time
								// 10.00. A line with fewer parts throws and is caught below.
								frameParts[1] = frameParts[1].Substring(0, frameParts[1].Length - 1);
								frameParts[3] = frameParts[3].Substring(0, frameParts[3].Length - 4);
								frameParts[4] = frameParts[4].Substring(0, frameParts[4].Length - 7);
								this.session.e5f5ceca4e2a2f42("1");
								this.session.afw(frameParts[1].Trim());
								this.session.afx(frameParts[4].Trim() + "s");
								this.session.afy(frameParts[3].Trim());
								this.session.a6618e68e36954f5(frameParts[5].Trim());

								CultureInfo frameCulture = new CultureInfo("en-US");
								NumberFormatInfo frameNumberFormat = frameCulture.NumberFormat;

								// With time 10.00 and a total of 90.5, the ratio is 11.05%, and
								// the int cast truncates it to 11.
								double currentSeconds = double.Parse(frameParts[4].Trim(), frameNumberFormat);
								int percent = (int) ((currentSeconds / totalSeconds) * 100);
								this.session.afv(percent);
								string status = "Converting: ";
								// The title is cut to its first 30 characters in the status text
								// only.
								if (this.session.afm().ed11f64e0cd28588().Length > 30)
								{
									status = status + this.session.afm().ed11f64e0cd28588().Substring(0, 30);
								}
								else
								{
									status = status + this.session.afm().ed11f64e0cd28588();
								}

								status = status + " - " + percent + "%";
								this.session.d8621f54808b3d7c(status);

								DateTime currentTime = DateTime.Now;
								TimeSpan elapsedTime = currentTime.Subtract(startTime);

								double remainingSeconds = totalSeconds - currentSeconds;
								// This assumes the pace so far continues: remaining media time
								// divided by media time done, scaled by wall time so far. With
								// 80.5 s left, 10 s done and 20 s elapsed, 8.05 * 20 = 161 s,
								// shown as 00:02:41.
								int etaSeconds = (int) ((remainingSeconds / currentSeconds) * elapsedTime.TotalSeconds);
								// TimeSpan normalises the seconds into hours, minutes and seconds;
								// Hours excludes whole days.
								TimeSpan eta = new TimeSpan(0, 0, etaSeconds);
								this.session.aga(eta.Hours.ToString("00") + ":" + eta.Minutes.ToString("00") + ":" + eta.Seconds.ToString("00"));
							}
							catch (Exception ex)
							{
								// A malformed frame line is logged together with its exception and
								// otherwise ignored.
								this.session.afh("ERROR 1000 - " + ex);
							}
						}

						break;
				}

				// This runs for every console line in any state, so the elapsed display also
				// updates on lines that are neither duration nor frame lines.
				DateTime now = DateTime.Now;
				TimeSpan elapsed = now.Subtract(this.startTime);
				this.session.afz(elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00"));
			}

			public void DeleteOutputFile()
			{
				try
				{
					this.session.afi("DELETE: " + this.outputFile);
					// A deletion failure is logged through afj instead of propagating out of
					// CanceledEncoding.
					FileDeleter.ddae736767606eb7(this.outputFile);
				}
				catch (Exception ex)
				{
					this.session.afj("Exception raised while attempting to delete file: " + Environment.NewLine + ex);
				}
			}

			private string BuildConvertArguments()
			{
				string line = "";
				// -y lets FFmpeg overwrite an existing file. The input comes first so that the
				// options which follow apply to the output.
				line = @"-y -i ""<%inputfile%>"" ";

				if (this.session.afl().adw() == FormatMpeg1)
				{
					line += @"-f mpeg ";
				}
				else if (this.session.afl().adw() == FormatMpeg2Ps)
				{
					line += @"-f vob ";
				}
				else if (this.session.afl().adw() == FormatMpeg2Ts)
				{
					// MPEG-2 TS adds no -f option, so FFmpeg infers the container from the .ts
					// extension.
					line += @"";
				}
				else if (this.session.afl().adw() == FormatMpeg4Sp)
				{
					line += @"-f mp4 ";
				}
				else if (this.session.afl().adw() == FormatMpeg4Avc)
				{
					line += @"-f mp4 ";
				}
				else if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-f flv ";
				}

				// Only the MP4 outputs get title and timestamp metadata; the timestamp is the
				// local time at which the arguments are built.
				if (this.session.afl().adw() == FormatMpeg4Sp || this.session.afl().adw() == FormatMpeg4Avc)
				{
					line = line + @"-title ""<%title%>"" -timestamp """ + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @""" ";
				}

				if (this.session.afl().adw() == FormatMpeg1)
				{
					line += @"-vcodec mpeg1video ";
				}
				else if (this.session.afl().adw() == FormatMpeg2Ps)
				{
					line += @"-vcodec mpeg2video ";
				}
				else if (this.session.afl().adw() == FormatMpeg2Ts)
				{
					line += @"-vcodec mpeg2video ";
				}
				else if (this.session.afl().adw() == FormatMpeg4Sp)
				{
					line += @"-vcodec xvid ";
				}
				else if (this.session.afl().adw() == FormatMpeg4Avc)
				{
					// The H.264 keyframe interval comes from afl().aeh() through the <%keyint%>
					// token.
					line += @"-vcodec h264 -level 40 -coder 1 -g <%keyint%> ";
				}
				else if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-vcodec flv ";
				}

				// Cropping is added only when aep() is true, scaling only when aeq() is true, and
				// a frame rate only when b4c38442ede6a7f0() is nonzero.
				if (this.session.afl().aep())
				{
					line += @"-croptop <%croptop%> -cropbottom <%cropbottom%> -cropleft <%cropleft%> -cropright <%cropright%> ";
				}

				if (this.session.afl().aeq())
				{
					line += @"-s <%resolution%> ";
				}

				if (this.session.afl().b4c38442ede6a7f0() != 0)
				{
					line += @"-r <%framerate%> ";
				}

				// For MPEG-4 AVC, CBR sets the buffer size to the video bitrate, and FQ-VBR pins
				// qmin and qmax to the same qscale value with a fixed 768 bitrate and buffer.
				if (this.session.afl().adw() == FormatMpeg4Avc)
				{
					if (this.session.afl().adx() == "CBR")
					{
						line += @"-bufsize <%vbitrate%>k ";
					}

					if (this.session.afl().adx() == "FQ-VBR")
					{
						line += @"-b 768 -bufsize 768 -qmin <%qscale%> -qmax <%qscale%> ";
					}
				}

				// FLV always uses a target bitrate. Other formats use -qscale under FQ-VBR;
				// otherwise they use a target bitrate plus min/max rates for A-VBR or quantizer
				// bounds for QC-VBR, so MPEG-1 with A-VBR gets "-b <%vbitrate%>k -minrate
				// <%minrate%> -maxrate <%maxrate%> -bt 16".
				if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-b <%vbitrate%>k ";
				}
				else if (this.session.afl().adx() == "FQ-VBR")
				{
					line += @"-qscale <%qscale%> ";
				}
				else
				{
					line += @"-b <%vbitrate%>k ";
					if (this.session.afl().adx() == "A-VBR")
					{
						line += @"-minrate <%minrate%> -maxrate <%maxrate%> -bt 16 ";
					}

					if (this.session.afl().adx() == "QC-VBR")
					{
						line += @"-qmin <%qmin%> -qmax <%qmax%> ";
					}
				}

				// Aspect, start position, duration and custom flags are left out at their neutral
				// values: a "1:1" aspect or an empty string.
				if (this.session.afl().f114999c7dfb5073() != "1:1")
				{
					line += @"-aspect <%aspect%> ";
				}

				if (this.session.afl().dfbb32aba581c446() != "")
				{
					line += @"-ss <%position%> ";
				}

				if (this.session.afl().db5f4b5f97fe6764() != "")
				{
					line += @"-t <%duration%> ";
				}

				if (this.session.afl().ady() != "")
				{
					line += @"<%videocustomflags%> ";
				}

				// Only AAC-LE names an audio codec; the other selections add no -acodec, which
				// leaves the choice to FFmpeg's default for the container.
				if (this.session.afl().aei() == AudioAacLe)
				{
					line += @"-acodec aac ";
				}

				// Channel count and audio bitrate are always passed, the sample rate only when it
				// is nonzero, and the volume only when it differs from 100.
				line += @"-ac <%stereo%> ";
				if (this.session.afl().bab16a37044bab91() != 0)
				{
					line += @"-ar <%samplerate%> ";
				}

				line += @"-ab <%abitrate%> ";
				if (this.session.afl().aen() != 100)
				{
					line += @"-vol <%volume%> ";
				}

				if (this.session.afl().aek() != "")
				{
					line += @"<%audiocustomflags%> ";
				}

				// The output path is quoted and placed last, after all output options.
				line += @"""<%outputfile%>""";

				// Tokens are substituted after the whole template is assembled. Replace on a token
				// that was never added changes nothing, so every setting is read whether or not it
				// is used.
				line = line.Replace("<%inputfile%>", this.session.afm().e00cdf0b4bd2b335());
				line = line.Replace("<%title%>", this.session.afm().ed11f64e0cd28588());
				line = line.Replace("<%keyint%>", this.session.afl().aeh().ToString());
				line = line.Replace("<%croptop%>", this.session.afl().aef().ToString());
				line = line.Replace("<%cropbottom%>", this.session.afl().a447bb35ef75d07c().ToString());
				line = line.Replace("<%cropleft%>", this.session.afl().d32e1eaf8fb5678f().ToString());
				line = line.Replace("<%cropright%>", this.session.afl().aeg().ToString());
				line = line.Replace("<%resolution%>", this.session.afl().aec().ToString() + "x" + this.session.afl().aed().ToString());

				CultureInfo culture = new CultureInfo("en-US");
				NumberFormatInfo numberFormat = culture.NumberFormat;
				// Formatting with en-US keeps the decimal point in a fractional rate such as 29.97
				// on machines with a decimal comma.
				string frameRate = this.session.afl().b4c38442ede6a7f0().ToString(numberFormat);
				line = line.Replace("<%framerate%>", frameRate);

				line = line.Replace("<%qscale%>", this.session.afl().adz().ToString());
				line = line.Replace("<%vbitrate%>", this.session.afl().d808ba949e7a6e42().ToString());
				line = line.Replace("<%minrate%>", this.session.afl().aeb().ToString());
				line = line.Replace("<%maxrate%>", this.session.afl().eec55f08ead4b6e7().ToString());
				line = line.Replace("<%qmin%>", this.session.afl().fec11a1da6ff0d2c().ToString());
				line = line.Replace("<%qmax%>", this.session.afl().aea().ToString());
				line = line.Replace("<%aspect%>", this.session.afl().f114999c7dfb5073());
				line = line.Replace("<%position%>", this.session.afl().dfbb32aba581c446());
				line = line.Replace("<%duration%>", this.session.afl().db5f4b5f97fe6764());
				line = line.Replace("<%videocustomflags%>", this.session.afl().ady());
				line = line.Replace("<%stereo%>", this.session.afl().aem().ToString());
				line = line.Replace("<%samplerate%>", this.session.afl().bab16a37044bab91().ToString());

				int audioBitrate = this.session.afl().ael();

				line = line.Replace("<%abitrate%>", audioBitrate.ToString());
				line = line.Replace("<%volume%>", this.session.afl().aen().ToString());
				line = line.Replace("<%audiocustomflags%>", this.session.afl().aek());
				line = line.Replace("<%outputfile%>", this.outputFile);
				return line;
			}
		}
	}
