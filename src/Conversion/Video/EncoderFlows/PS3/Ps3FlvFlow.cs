	/*
	 * Runs FFmpeg twice for FLV output: state 1 converts the input to an .flv file in the folder
	 * resolved for "PS3", and state 2 writes a single 90x90 JPEG frame beside it, after which
	 * ChangeState yields 0. Both steps use the same ffmpeg.exe, and both steps' console output
	 * goes through one parser that shares totalSeconds and startTime for percent, ETA and elapsed
	 * time. The output path is fixed in the constructor, and the thumbnail name is derived from it
	 * by dropping the extension.
	 */
	using System;
	using System.Windows.Forms;
	using System.Globalization;
	using Zalnetra.ShellProcess;

	namespace Zalnetra.Conversion.Video.EncoderFlows.PS3
	{
		internal class Ps3FlvFlow : EncoderFlow
		{
			private const string DeviceName = "PS3";
			private const string FormatFlv = "FLV";

			private const string AudioMp3 = "MP3";

			private DateTime startTime;
			/// <summary>
			/// Starts as ".flv" and then becomes the full output path, from which the thumbnail
			/// step also derives its name.
			/// </summary>
			private string outputFile;
			private double totalSeconds;

			private ConversionSession session;

			public Ps3FlvFlow(ConversionSession session)
			{
				// FLV is the only format handled. For any other value the extension stays null and
				// the path ends with the bare title.
				if (session.afl().adw() == FormatFlv)
				{
					outputFile = ".flv";
				}

				this.session = session;
				this.startTime = DateTime.Now;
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

			public override void CanceledEncoding()
			{
				this.DeleteOutputFile();
			}

			public override void FinishedEncoding()
			{
			}

			private string GetExecutablePath(int state)
			{
				string path = "";
				switch (state)
				{
					case 1:
					case 2:
						// Both states launch the same executable; any other state gets an empty
						// path.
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
					case 2:
						arguments = this.BuildArguments(state);
						break;
				}

				return arguments;
			}

			/// <summary>
			/// Conversion (1) leads to the thumbnail step (2), which leads to 0; any other value is
			/// returned unchanged.
			/// </summary>
			private int NextState(int state)
			{
				int current = state;
				switch (current)
				{
					case 1:
						return 2;
					case 2:
						return 0;
					default:
						return state;
				}
			}

			private string BuildArguments(int state)
			{
				switch (state)
				{
					case 1:
						return this.BuildConvertArguments();
					case 2:
						return this.BuildThumbnailArguments();
				}

				return "";
			}

			private void ParseLine(int state, string line)
			{
				switch (state)
				{
					// State 2 shares this parser, so output from the thumbnail run updates the
					// same duration, progress and status fields.
					case 1:
					case 2:
						if (line.StartsWith("  Duration"))
						{
							this.session.afu("Converting " + this.session.afm().ed11f64e0cd28588());
							string[] parts = line.Split(',');
							// Splitting on the first comma and then on colons gives hours, minutes
							// and seconds; "  Duration: 01:02:03.5, ..." yields 3600 + 120 + 3.5 =
							// 3723.5 seconds.
							string[] timeParts = parts[0].Split(':');
							try
							{
								CultureInfo culture = new CultureInfo("en-US");
								NumberFormatInfo numberFormat = culture.NumberFormat;
								totalSeconds = double.Parse(timeParts[1].Trim(), numberFormat) * 60 * 60 +
											   double.Parse(timeParts[2], numberFormat) * 60 +
											   double.Parse(timeParts[3], numberFormat);
							}
							catch (Exception)
							{
								this.session.afh("ERROR 1001 - The total time of the video could not be read from FFmpeg");
								// The 108000-second fallback keeps percent and ETA computable when
								// the duration cannot be parsed.
								totalSeconds = (60 * 30 * 60);
							}

							this.session.afi("MSG - Total Seconds: " + totalSeconds);
						}
						else if (line.StartsWith("frame"))
						{
							string[] frameParts = line.Split('=');
							try
							{
								// The trailing label characters are cut before trimming, so "  250
								// q" becomes "250". frameParts[5] is only trimmed, so it keeps its
								// unit text, such as "838.9kbits/s".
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

								double currentSeconds = double.Parse(frameParts[4].Trim(), frameNumberFormat);
								// With a total of 3723.5 and time=1861.75, the percent is
								// (int)50.0 = 50.
								int percent = (int) ((currentSeconds / totalSeconds) * 100);
								this.session.afv(percent);
								string status = "Converting: ";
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
								// At half way after 300 s of wall time, (1861.75 / 1861.75) * 300
								// = 300 s, shown as 00:05:00.
								int etaSeconds = (int) ((remainingSeconds / currentSeconds) * elapsedTime.TotalSeconds);
								TimeSpan eta = new TimeSpan(0, 0, etaSeconds);
								this.session.aga(eta.Hours.ToString("00") + ":" + eta.Minutes.ToString("00") + ":" + eta.Seconds.ToString("00"));
							}
							catch (Exception ex)
							{
								// Any indexing or parsing failure on a frame line is logged, and
								// the line is skipped.
								this.session.afh("ERROR 1000 - " + ex);
							}
						}

						break;
				}

				// The elapsed clock is refreshed after every line, whatever the state.
				DateTime now = DateTime.Now;
				TimeSpan elapsed = now.Subtract(this.startTime);
				this.session.afz(elapsed.Hours.ToString("00") + ":" + elapsed.Minutes.ToString("00") + ":" + elapsed.Seconds.ToString("00"));
			}

			public void DeleteOutputFile()
			{
				try
				{
					this.session.afi("DELETE: " + this.outputFile);
					// Only the .flv path is passed for deletion; the thumbnail name is not
					// referenced here.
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
				line = @"-y -i ""<%inputfile%>"" ";
				// Together these two checks add the container and the codec; for a non-FLV format
				// neither is added.
				if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-f flv ";
				}

				if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-vcodec flv ";
				}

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

				// The target bitrate is added only for FLV, and no rate-control mode from
				// afl().adx() is consulted in this flow.
				if (this.session.afl().adw() == FormatFlv)
				{
					line += @"-b <%vbitrate%>k ";
				}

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

				// Audio gets the channel count and bitrate always, and the sample rate and volume
				// only when they are nonzero and not 100, respectively; no -acodec is chosen.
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

				line += @"""<%outputfile%>""";

				// Tokens such as <%title%>, <%keyint%>, <%qscale%> and <%minrate%> never appear in
				// this template, so those Replace calls change nothing.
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

			private string BuildThumbnailArguments()
			{
				string line = "";
				// Seeks 5 seconds in, keeps one frame, scales it to 90x90 and drops audio; the
				// image2 muxer writes it as a JPEG.
				line = @"-y -i ""<%inputfile%>"" -f image2 -ss 5 -vframes 1 -s 90x90 -an ""<%outputfile%>.jpg""";

				line = line.Replace("<%inputfile%>", this.session.afm().e00cdf0b4bd2b335());
				// Dropping the last 4 characters removes ".flv", so F\Clip.flv yields a thumbnail
				// at F\Clip.jpg.
				line = line.Replace("<%outputfile%>", this.outputFile.Substring(0, outputFile.Length - 4));
				return line;
			}
		}
	}
