/*
 * Runs a first-run setup for PSP video output by combining a sequence of embedded web pages with
 * setting controls. SetDeviceType starts the flow. From then on, the browser's document title
 * picks each step and reads firmware and drive choices from the query in the page URL into the
 * combo boxes. PSP detection scans drive letters A to Z, creates the video folders on the first
 * match and fills in the directory box. Finishing maps the firmware to a conversion profile, saves
 * it through the ConversionBridge, marks the bridge busy and closes the form.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Zalnetra.Core;

namespace Zalnetra
{
	public class FirstRunForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button cmdFinish;
		private System.Windows.Forms.GroupBox grpPSP;
		private System.Windows.Forms.GroupBox grpPSPFw;
		private System.Windows.Forms.Label lblPSPDir1;
		private System.Windows.Forms.Label lblPSPFw1;
		private System.Windows.Forms.ComboBox cmbPSPFw;
		private System.Windows.Forms.GroupBox grpPSPDir;
		private System.Windows.Forms.Label lblPSPDirSearching;
		private System.Windows.Forms.Label lblPSPFw2;
		private System.Windows.Forms.Button cmdPSPDir;
		private System.Windows.Forms.ComboBox cmbPSPDir;
		private System.Windows.Forms.CheckBox chkPSPDir;
		private System.Windows.Forms.Label lblPSPDirNotFound;
		private System.Windows.Forms.Label lblPSPDirFound;
		private System.Windows.Forms.WebBrowser webHome;

		private ConversionBridge GUI;
		/// <summary>
		/// Holds the device choice; only the value psp enables the wizard steps and the saving of
		/// settings.
		/// </summary>
		private string selectedFirstRun;

		private const string FR_PSP = "psp";

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FirstRunForm));

			this.cmdFinish = new System.Windows.Forms.Button();
			this.grpPSP = new System.Windows.Forms.GroupBox();
			this.grpPSPFw = new System.Windows.Forms.GroupBox();
			this.lblPSPFw1 = new System.Windows.Forms.Label();
			this.lblPSPFw2 = new System.Windows.Forms.Label();
			this.cmbPSPFw = new System.Windows.Forms.ComboBox();
			this.grpPSPDir = new System.Windows.Forms.GroupBox();
			this.lblPSPDirFound = new System.Windows.Forms.Label();
			this.lblPSPDirNotFound = new System.Windows.Forms.Label();
			this.cmdPSPDir = new System.Windows.Forms.Button();
			this.lblPSPDirSearching = new System.Windows.Forms.Label();
			this.chkPSPDir = new System.Windows.Forms.CheckBox();
			this.cmbPSPDir = new System.Windows.Forms.ComboBox();
			this.lblPSPDir1 = new System.Windows.Forms.Label();
			this.webHome = new System.Windows.Forms.WebBrowser();
			this.grpPSP.SuspendLayout();
			this.grpPSPFw.SuspendLayout();
			this.grpPSPDir.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdFinish
			// 
			this.cmdFinish.Location = new System.Drawing.Point(894, 667);
			this.cmdFinish.Name = "cmdFinish";
			this.cmdFinish.Size = new System.Drawing.Size(110, 35);
			this.cmdFinish.TabIndex = 0;
			this.cmdFinish.Text = "Finish";
			this.cmdFinish.UseVisualStyleBackColor = true;
			this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
			// 
			// grpPSP
			// 
			this.grpPSP.Controls.Add(this.grpPSPDir);
			this.grpPSP.Controls.Add(this.grpPSPFw);
			this.grpPSP.Location = new System.Drawing.Point(12, 12);
			this.grpPSP.Name = "grpPSP";
			this.grpPSP.Size = new System.Drawing.Size(289, 321);
			this.grpPSP.TabIndex = 1;
			this.grpPSP.TabStop = false;
			this.grpPSP.Text = "PSP Settings";
			this.grpPSP.Visible = false;
			// 
			// grpPSPFw
			// 
			this.grpPSPFw.Controls.Add(this.cmbPSPFw);
			this.grpPSPFw.Controls.Add(this.lblPSPFw2);
			this.grpPSPFw.Controls.Add(this.lblPSPFw1);
			this.grpPSPFw.Location = new System.Drawing.Point(6, 19);
			this.grpPSPFw.Name = "grpPSPFw";
			this.grpPSPFw.Size = new System.Drawing.Size(277, 81);
			this.grpPSPFw.TabIndex = 0;
			this.grpPSPFw.TabStop = false;
			this.grpPSPFw.Text = "PSP Firmware Version";
			// 
			// lblPSPFw1
			// 
			this.lblPSPFw1.AutoSize = true;
			this.lblPSPFw1.Location = new System.Drawing.Point(6, 43);
			this.lblPSPFw1.Name = "lblPSPFw1";
			this.lblPSPFw1.Size = new System.Drawing.Size(266, 13);
			this.lblPSPFw1.TabIndex = 0;
			this.lblPSPFw1.Text = "Find your firmware version in the PSP XMB by going to:";
			// 
			// lblPSPFw2
			// 
			this.lblPSPFw2.AutoSize = true;
			this.lblPSPFw2.Location = new System.Drawing.Point(20, 58);
			this.lblPSPFw2.Name = "lblPSPFw2";
			this.lblPSPFw2.Size = new System.Drawing.Size(233, 13);
			this.lblPSPFw2.TabIndex = 1;
			this.lblPSPFw2.Text = "Settings > System Settings > System Information";
			// 
			// cmbPSPFw
			// 
			this.cmbPSPFw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPSPFw.FormattingEnabled = true;
			this.cmbPSPFw.Items.AddRange(new object[] {
            "1.00",
            "1.50",
            "1.51",
            "1.52",
            "2.00",
            "2.01",
            "2.50",
            "2.60",
            "2.70",
            "2.71",
            "2.80",
            "2.81",
            "2.82",
            "3.00",
            "3.01",
            "3.02",
            "3.03",
            "3.10",
            "3.11",
            "3.30",
            "3.40",
            "3.50",
            "2.71 SE-A",
            "3.02 OE-A",
            "3.02 OE-B",
            "3.03 OE-A",
            "3.03 OE-A2",
            "3.03 OE-B",
            "3.03 OE-C",
            "3.10 OE-A",
            "3.30 OE-A",
            "3.30 OE-A2",
            "3.40 OE-A",
            "1.53",
            "1.62 IE-A",
            "1.62 IE-B",
            "1.62 IE-C",
            "1.62 IE-D"});
			this.cmbPSPFw.Location = new System.Drawing.Point(86, 19);
			this.cmbPSPFw.Name = "cmbPSPFw";
			this.cmbPSPFw.Size = new System.Drawing.Size(93, 21);
			this.cmbPSPFw.TabIndex = 2;
			// 
			// grpPSPDir
			// 
			this.grpPSPDir.Controls.Add(this.lblPSPDirNotFound);
			this.grpPSPDir.Controls.Add(this.lblPSPDirFound);
			this.grpPSPDir.Controls.Add(this.cmbPSPDir);
			this.grpPSPDir.Controls.Add(this.chkPSPDir);
			this.grpPSPDir.Controls.Add(this.lblPSPDirSearching);
			this.grpPSPDir.Controls.Add(this.cmdPSPDir);
			this.grpPSPDir.Controls.Add(this.lblPSPDir1);
			this.grpPSPDir.Location = new System.Drawing.Point(6, 106);
			this.grpPSPDir.Name = "grpPSPDir";
			this.grpPSPDir.Size = new System.Drawing.Size(277, 204);
			this.grpPSPDir.TabIndex = 1;
			this.grpPSPDir.TabStop = false;
			this.grpPSPDir.Text = "PSP Directory";
			// 
			// lblPSPDir1
			// 
			this.lblPSPDir1.AutoSize = true;
			this.lblPSPDir1.Location = new System.Drawing.Point(6, 69);
			this.lblPSPDir1.Name = "lblPSPDir1";
			this.lblPSPDir1.Size = new System.Drawing.Size(260, 13);
			this.lblPSPDir1.TabIndex = 0;
			this.lblPSPDir1.Text = "Connect your PSP to your PC and click search button";
			// 
			// cmdPSPDir
			// 
			this.cmdPSPDir.Location = new System.Drawing.Point(86, 94);
			this.cmdPSPDir.Name = "cmdPSPDir";
			this.cmdPSPDir.Size = new System.Drawing.Size(110, 35);
			this.cmdPSPDir.TabIndex = 1;
			this.cmdPSPDir.Text = "Search for PSP";
			this.cmdPSPDir.UseVisualStyleBackColor = true;
			this.cmdPSPDir.Click += new System.EventHandler(this.cmdPSPDir_Click);
			// 
			// lblPSPDirSearching
			// 
			this.lblPSPDirSearching.AutoSize = true;
			this.lblPSPDirSearching.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPSPDirSearching.Location = new System.Drawing.Point(6, 16);
			this.lblPSPDirSearching.Name = "lblPSPDirSearching";
			this.lblPSPDirSearching.Size = new System.Drawing.Size(111, 13);
			this.lblPSPDirSearching.TabIndex = 2;
			this.lblPSPDirSearching.Text = "Searching for PSP";
			// 
			// chkPSPDir
			// 
			this.chkPSPDir.AutoSize = true;
			this.chkPSPDir.Location = new System.Drawing.Point(6, 150);
			this.chkPSPDir.Name = "chkPSPDir";
			this.chkPSPDir.Size = new System.Drawing.Size(151, 17);
			this.chkPSPDir.TabIndex = 3;
			this.chkPSPDir.Text = "Manually Specify Directory";
			this.chkPSPDir.UseVisualStyleBackColor = true;
			this.chkPSPDir.CheckedChanged += new System.EventHandler(this.chkPSPDir_CheckedChanged);
			// 
			// cmbPSPDir
			// 
			this.cmbPSPDir.Enabled = false;
			this.cmbPSPDir.FormattingEnabled = true;
			this.cmbPSPDir.Items.AddRange(new object[] {
            "A:\\VIDEO",
            "B:\\VIDEO",
            "C:\\VIDEO",
            "D:\\VIDEO",
            "E:\\VIDEO",
            "F:\\VIDEO",
            "G:\\VIDEO",
            "H:\\VIDEO",
            "I:\\VIDEO",
            "J:\\VIDEO",
            "K:\\VIDEO",
            "L:\\VIDEO",
            "M:\\VIDEO",
            "N:\\VIDEO",
            "O:\\VIDEO",
            "P:\\VIDEO",
            "Q:\\VIDEO",
            "R:\\VIDEO",
            "S:\\VIDEO",
            "T:\\VIDEO",
            "U:\\VIDEO",
            "V:\\VIDEO",
            "W:\\VIDEO",
            "X:\\VIDEO",
            "Y:\\VIDEO",
            "Z:\\VIDEO",
            "A:\\MP_ROOT\\100MNV01",
            "B:\\MP_ROOT\\100MNV01",
            "C:\\MP_ROOT\\100MNV01",
            "D:\\MP_ROOT\\100MNV01",
            "E:\\MP_ROOT\\100MNV01",
            "F:\\MP_ROOT\\100MNV01",
            "G:\\MP_ROOT\\100MNV01",
            "H:\\MP_ROOT\\100MNV01",
            "I:\\MP_ROOT\\100MNV01",
            "J:\\MP_ROOT\\100MNV01",
            "K:\\MP_ROOT\\100MNV01",
            "L:\\MP_ROOT\\100MNV01",
            "M:\\MP_ROOT\\100MNV01",
            "N:\\MP_ROOT\\100MNV01",
            "O:\\MP_ROOT\\100MNV01",
            "P:\\MP_ROOT\\100MNV01",
            "Q:\\MP_ROOT\\100MNV01",
            "R:\\MP_ROOT\\100MNV01",
            "S:\\MP_ROOT\\100MNV01",
            "T:\\MP_ROOT\\100MNV01",
            "U:\\MP_ROOT\\100MNV01",
            "V:\\MP_ROOT\\100MNV01",
            "W:\\MP_ROOT\\100MNV01",
            "X:\\MP_ROOT\\100MNV01",
            "Y:\\MP_ROOT\\100MNV01",
            "Z:\\MP_ROOT\\100MNV01"});
			this.cmbPSPDir.Location = new System.Drawing.Point(6, 173);
			this.cmbPSPDir.Name = "cmbPSPDir";
			this.cmbPSPDir.Size = new System.Drawing.Size(265, 21);
			this.cmbPSPDir.TabIndex = 4;
			// 
			// lblPSPDirFound
			// 
			this.lblPSPDirFound.AutoSize = true;
			this.lblPSPDirFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPSPDirFound.Location = new System.Drawing.Point(6, 29);
			this.lblPSPDirFound.Name = "lblPSPDirFound";
			this.lblPSPDirFound.Size = new System.Drawing.Size(70, 13);
			this.lblPSPDirFound.TabIndex = 5;
			this.lblPSPDirFound.Text = "PSP Found";
			this.lblPSPDirFound.Visible = false;
			// 
			// lblPSPDirNotFound
			// 
			this.lblPSPDirNotFound.AutoSize = true;
			this.lblPSPDirNotFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblPSPDirNotFound.Location = new System.Drawing.Point(6, 42);
			this.lblPSPDirNotFound.Name = "lblPSPDirNotFound";
			this.lblPSPDirNotFound.Size = new System.Drawing.Size(94, 13);
			this.lblPSPDirNotFound.TabIndex = 6;
			this.lblPSPDirNotFound.Text = "PSP Not Found";
			this.lblPSPDirNotFound.Visible = false;
			// 
			// webHome
			// 
			this.webHome.Location = new System.Drawing.Point(12, 582);
			this.webHome.MinimumSize = new System.Drawing.Size(20, 20);
			this.webHome.Name = "webHome";
			this.webHome.Size = new System.Drawing.Size(992, 79);
			this.webHome.TabIndex = 2;
			this.webHome.Visible = false;
			// 
			// FirstRunForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(1016, 714);
			this.Controls.Add(this.webHome);
			this.Controls.Add(this.grpPSP);
			this.Controls.Add(this.cmdFinish);
			this.Icon = System.Drawing.SystemIcons.Application;
			this.Name = "FirstRunForm";
			this.Text = "Initial Setup";
			this.TopMost = true;
			this.grpPSP.ResumeLayout(false);
			this.grpPSPFw.ResumeLayout(false);
			this.grpPSPFw.PerformLayout();
			this.grpPSPDir.ResumeLayout(false);
			this.grpPSPDir.PerformLayout();
			this.ResumeLayout(false);
		}

		#region Constructor

		public FirstRunForm()
		{
			this.InitializeComponent();
			this.HookBrowserEvents();
		}

		public FirstRunForm( ConversionBridge zalnetraGUI)
		{
			this.InitializeComponent();
			this.HookBrowserEvents();
			this.GUI = zalnetraGUI;
			this.selectedFirstRun = "default";
		}

		#endregion

		public void HookBrowserEvents()
		{
			this.webHome.DocumentTitleChanged += new EventHandler(this.DocumentTitleChanged);
		}

		private void DocumentTitleChanged( object sender, EventArgs e)
		{
			// Each page title marks a wizard step. The first page's title makes the browser
			// visible and docks it to fill the form.
			if( this.webHome.DocumentTitle == "Zalnetra Converter - First Run")
			{
				this.webHome.Visible = true;
				this.webHome.Dock = DockStyle.Fill;
			}

			if( this.webHome.DocumentTitle == "First Run - 2")
			{
				string qryString = this.webHome.Url.ToString();
				// On step 2 the query after '?' is split on '=', and a firmware key sets the
				// firmware box text, e.g. ?firmware=2.71 sets it to 2.71.
				string[] urlQryString = qryString.Split('?');

				if( this.selectedFirstRun == FR_PSP)
				{
					string[] firmware = urlQryString[1].Split('=');

					if( firmware[0] == "firmware" )
					{
						this.cmbPSPFw.Text = firmware[1];
					}
				}
			}

			if( this.webHome.DocumentTitle == "First Run - 3")
			{
				if( this.selectedFirstRun == FR_PSP )
				{
					// Step 3 runs detection again and moves to step 4, passing success=yes or
					// success=no.
					bool foundPSP = this.checkForPSP();

					if( foundPSP == true)
					{
						this.webHome.Navigate("http://www.converter-vendor.example/software/videoconverters/psp/firstrun/4.php?success=yes");
					}
					else
					{
						this.webHome.Navigate("http://www.converter-vendor.example/software/videoconverters/psp/firstrun/4.php?success=no");
					}
				}
			}

			if( this.webHome.DocumentTitle == "First Run - 5")
			{
				string qryString = this.webHome.Url.ToString();
				string[] urlArray = qryString.Split('?');

				if( this.selectedFirstRun == FR_PSP )
				{
					// A drive key gives a letter whose VIDEO folder becomes the directory, e.g.
					// drive=F yields F:\VIDEO. Without that key the box keeps its text, and the
					// wizard finishes either way.
					string[] drive = urlArray[1].Split('=');
					string letter = "none";
					if( drive[0] == "drive" )
					{
						letter = drive[1];
					}
					
					if( letter != "none" )
					{
						this.cmbPSPDir.Text = letter+ ":\\VIDEO";
					}

					this.cmdFinish_Click( null, null);
				}
			}
		}

		private void cmdFinish_Click(object sender, System.EventArgs e)
		{
			this.ApplySettingsAndClose();
		}

		private void cmdPSPDir_Click(object sender, System.EventArgs e)
		{
			this.lblPSPDirSearching.Visible = true;
			this.lblPSPDirNotFound.Visible = false;
			this.lblPSPDirFound.Visible = false;
			
			this.checkDirectoryPSPD();
		}

		private void chkPSPDir_CheckedChanged(object sender, System.EventArgs e)
		{
			this.cmbPSPDir.Enabled = this.chkPSPDir.Checked;
		}

		public void SetDeviceType( string choice)
		{

			this.selectedFirstRun = choice;

			// Any choice other than psp marks the bridge busy and closes the form at once. The psp
			// choice opens the first page, shows the settings group, preselects firmware 1.50 and
			// runs detection.
			if (choice != FR_PSP)
			{
				this.GUI.SetBusy( true);
				this.Close();
			}

			if ( choice == FR_PSP )
			{
				this.webHome.Navigate("http://www.converter-vendor.example/software/videoconverters/psp/firstrun/index.php");
				this.grpPSP.Visible = true;
				this.cmbPSPFw.SelectedIndex = 1;
				this.checkDirectoryPSPD();
			}
		}

		public void ApplySettingsAndClose()
		{
			if( this.selectedFirstRun == FR_PSP)
			{
				bool intro = false;
				string pspprof = "Fw2.80+ AVC 320x240 768kbps Stereo/128kbps";
			
				// The firmware picks the profile: 2.80 or later keeps the 2.80 AVC profile, below
				// 2.8 uses the 2.00 AVC profile and sets intro, and below 2.0 switches to the 1.50
				// MPEG4 profile. For example, 1.52 gives intro true and the MPEG4 profile.
				if( this.getPSPFirmware() < 2.8)
				{
					intro = true;
				}
			
				if( this.getPSPFirmware() < 2.8)
				{
					pspprof = "Fw2.00+ AVC 320x240 768kbps Stereo/128kbps";
				}

				if( this.getPSPFirmware() < 2.0)
				{
					pspprof = "Fw1.50+ MPEG4 320x240 768kbps Stereo/128kbps";
				}
			
				this.GUI.SaveConversionSettings( this.cmbPSPFw.Text, this.cmbPSPDir.Text, intro, pspprof);
			}

			this.GUI.SetBusy( true);
			this.Close();
		}

		private double getPSPFirmware()
		{
			// Reads the first four characters as d.dd: the digit before the point plus the two
			// digits after it over 100, so 3.03 OE-A gives 3 + 3/100 = 3.03. The 1.5 start value
			// is always overwritten.
			string fw = this.cmbPSPFw.Text.Substring(0, 4);
			double pspFirmware = 1.5;

			pspFirmware = double.Parse(fw.Substring(0,1));
			pspFirmware += double.Parse(fw.Substring(2,2))/100;

			return pspFirmware;
		}

		private void checkDirectoryPSPD()
		{
			bool foundPSP = this.checkForPSP();
		
			if( foundPSP == true)
			{
				this.lblPSPDirFound.Visible = true;
				this.lblPSPDirSearching.Visible = false;
				this.lblPSPDirNotFound.Visible = false;

				// Once a device is found, manual entry is switched off; the not-found branch
				// leaves the checkbox as it was.
				this.chkPSPDir.Enabled = false;
			}
			else
			{
				this.lblPSPDirNotFound.Visible = true;
				this.lblPSPDirFound.Visible = false;
				this.lblPSPDirSearching.Visible = false;
			}
		}

		private bool checkForPSP()
		{
			bool foundPSP = false;
			string filePathSavedata = "";
			string filePathGame = "";
			string filePathVideo = "";
			string filePathAVideo = "";
			string driveVideo = "";

			// Scans character codes 65 to 90, the drive letters A to Z. A drive counts only when
			// both PSP\SAVEDATA and PSP\GAME exist, and the first such drive ends the scan.
			for (int i = 65; i <= 90; i++) 
			{
				filePathSavedata = ((char)i) + ":\\PSP\\SAVEDATA";
				filePathGame = ((char)i) + ":\\PSP\\GAME";
				filePathVideo = ((char)i) + ":\\MP_ROOT\\100MNV01";
				filePathAVideo = ((char)i) + ":\\MP_ROOT\\100ANV01";
				driveVideo = ((char)i) + ":\\VIDEO";

				if( Directory.Exists(filePathSavedata) && Directory.Exists(filePathGame) == true )
				{
					// Each missing output folder is created; if any creation throws, detection
					// returns false without trying later drives.
					if( !Directory.Exists( filePathVideo))
					{
						try
						{
							Directory.CreateDirectory( filePathVideo);
						}
						catch
						{
							return false;
						}
					}

					if( !Directory.Exists( filePathAVideo))
					{
						try
						{
							Directory.CreateDirectory( filePathAVideo);
						}
						catch
						{
							return false;
						}
					}

					if( !Directory.Exists( driveVideo))
					{
						try
						{
							Directory.CreateDirectory( driveVideo);
						}
						catch
						{
							return false;
						}
					}
				
					this.cmbPSPDir.Text = driveVideo;
					foundPSP = true;
					break;
				}
			}

			return foundPSP;
		}
	}
}
