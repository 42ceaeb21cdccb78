/*
 * Manages the main form's lists, device entries, settings fields, tray icon and automatic queue
 * timer. Worker code reports progress through AddJobRowIndexed and EnqueueFile, which marshal onto
 * the UI thread with Control.Invoke before touching the job list or the conversion queue. Source,
 * secondary and device entries are each added to one list and cloned into a partner list. The
 * queue interval and the tick's age cutoff both read the minutes value in ffmpegPathBox, and the
 * timer interval only changes when RestartQueueTimer runs. ApplyProfile sets the window title
 * first, because GetProfileKey derives the key from that title.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using Shell32;
using Zalnetra.Win32.Shell;

namespace Zalnetra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds one job row with seven columns in the order InPath, OutPath, Status, VideoRes,
		/// VideoBit, AspectR, FPS. The first value is the item text and the other six are subitems,
		/// which gives the seven SubItems that UpdateJobRow overwrites.
		/// </summary>
		public void AddJobRow(string InPath, string OutPath, string Status, string VideoRes, string VideoBit, string AspectR, string FPS)
		{		
			ListViewItem MyItem = new ListViewItem(InPath);
			ListViewItem.ListViewSubItem VideoRes1 = new ListViewItem.ListViewSubItem(MyItem, OutPath);
			ListViewItem.ListViewSubItem VideoBit1 = new ListViewItem.ListViewSubItem(MyItem, Status);
			ListViewItem.ListViewSubItem AspectR1 = new ListViewItem.ListViewSubItem(MyItem, VideoRes);
			ListViewItem.ListViewSubItem ASBIT1 = new ListViewItem.ListViewSubItem(MyItem, VideoBit);
			ListViewItem.ListViewSubItem FPSs1 = new ListViewItem.ListViewSubItem(MyItem, AspectR);
			ListViewItem.ListViewSubItem SelectSub1 = new ListViewItem.ListViewSubItem(MyItem, FPS);
			MyItem.SubItems.Add(VideoRes1);
			MyItem.SubItems.Add(VideoBit1);
			MyItem.SubItems.Add(AspectR1);
			MyItem.SubItems.Add(ASBIT1);
			MyItem.SubItems.Add(FPSs1);
			MyItem.SubItems.Add(SelectSub1);
			jobListView.Items.Add(MyItem);
		}

		/// <summary>
		/// Packs the row index and seven column values into one string array, with element 0 as the
		/// index, so they can cross to the UI thread as a single argument.
		/// </summary>
		public void AddJobRowIndexed(int indexMainWin, string inPath, string destPath, string Status, string mw_percDone, string pass1fps, string pass2fps, string timeLeft)
		{
			string[] stuff = {indexMainWin.ToString(), inPath, destPath, Status, mw_percDone, pass1fps, pass2fps, timeLeft};
			InvokeJobUpdate(stuff);
		}

		/// <summary>
		/// Runs on the UI thread. Element 0 is parsed as the row index, and elements 1 through 7 go
		/// into SubItems 0 through 6, where SubItems 0 is the item's own text. For example, {"3",
		/// in, dest, status, pct, p1, p2, left} rewrites all seven columns of row 3. The row must
		/// already exist and have at least seven subitems, as rows from AddJobRow do.
		/// </summary>
		private void UpdateJobRow(object e)
		{
			string[] MyStuff;
			MyStuff = (string[])e;
			int MyIndex = int.Parse(MyStuff[0]);
			ListViewItem MyItem = jobListView.Items[MyIndex];

			for(int i = 0; i < 7; i++)
			{
				MyItem.SubItems[i].Text = MyStuff[i + 1];
			}
			jobListView.Invalidate();

		}
		private void InvokeJobUpdate(string[] e)
		{
			// Uses a local delegate, so concurrent calls here and in InvokeEnqueueFile do not
			// share one. Invoke blocks until the UI thread has run the callback.
			ConversionSettings settings = new ConversionSettings(UpdateJobRow);
			// The array is wrapped in a new object array so that Invoke passes it as one argument
			// to the callback instead of spreading its elements as separate arguments.
			jobListView.Invoke(settings, new Object[] { e});	
		}

		/// <summary>
		/// Can be called from a worker thread; the path is handed to conversionQueue.RemoveItem on
		/// the UI thread.
		/// </summary>
		public void EnqueueFile(string selectedItem)
		{
			InvokeEnqueueFile(selectedItem);
		}

		private void EnqueueFileCallback(object e)
		{
			string selectedItem = (string)e;
			conversionQueue.RemoveItem(selectedItem);
		}

		private void InvokeEnqueueFile(string selectedItem)
		{
			ConversionSettings settings = new ConversionSettings(EnqueueFileCallback);
			// Uses the same marshalling as InvokeJobUpdate; the path is wrapped so it arrives as
			// the single object parameter of EnqueueFileCallback.
			jobListView.Invoke(settings, new Object[] { selectedItem});	
		}

		/// <summary>
		/// Clears both lists that AddSourceItem fills, so they stay in step.
		/// </summary>
		public void ClearSourceLists()
		{
			logList.Items.Clear();
			primaryCopyListView.Items.Clear();
		}

		public void AddSourceItem(string InPath, string OutPath, string Status, string AspectR)
		{		
			ListViewItem MyItem = new ListViewItem(InPath);
			ListViewItem.ListViewSubItem Output1 = new ListViewItem.ListViewSubItem(MyItem, OutPath);
			ListViewItem.ListViewSubItem Video1 = new ListViewItem.ListViewSubItem(MyItem, Status);
			ListViewItem.ListViewSubItem AspectR1 = new ListViewItem.ListViewSubItem(MyItem, AspectR);
			MyItem.SubItems.Add(Output1);
			MyItem.SubItems.Add(Video1);
			MyItem.SubItems.Add(AspectR1);
			logList.Items.Add(MyItem);
			// A ListViewItem can belong to only one ListView, so the second list gets a clone; the
			// two copies are independent afterwards.
			primaryCopyListView.Items.Add((ListViewItem)MyItem.Clone());
		}

		public void ClearSecondaryLists()
		{
			recentList.Items.Clear();
			batchList.Items.Clear();
		}
		public void AddSecondaryItem(string InPath, string OutPath, string Status, string AspectR)
		{		
			ListViewItem MyItem = new ListViewItem(InPath);
			ListViewItem.ListViewSubItem Output1 = new ListViewItem.ListViewSubItem(MyItem, OutPath);
			ListViewItem.ListViewSubItem Video1 = new ListViewItem.ListViewSubItem(MyItem, Status);
			ListViewItem.ListViewSubItem AspectR1 = new ListViewItem.ListViewSubItem(MyItem, AspectR);
			MyItem.SubItems.Add(Output1);
			MyItem.SubItems.Add(Video1);
			MyItem.SubItems.Add(AspectR1);
			recentList.Items.Add(MyItem);
			// Uses the same pairing as AddSourceItem, here for the recent and batch lists.
			batchList.Items.Add((ListViewItem)MyItem.Clone());
		}

		/// <summary>
		/// The file name becomes the item text in the disabled pair. It matches none of the type
		/// strings, so the item keeps the default image index.
		/// </summary>
		public void AddDisabledDevice(string MyFile)
		{
			AddDeviceEntry(false, MyFile);
		}
		public void AddPspDevice()
		{
			AddDeviceEntry(true, "PSP");
		}
		public void AddPs3Device()
		{
			AddDeviceEntry(true, "PS3");
		}
		public void AddDsDevice()
		{
			AddDeviceEntry(true, "DS");
		}
		public void AddWiiDevice()
		{
			AddDeviceEntry(true, "Wii");
		}
		public void AddXbox360Device()
		{
			AddDeviceEntry(true, "Xbox360");
		}
		public void AddIPodDevice()
		{
			AddDeviceEntry(true, "iPod");
		}
		public void AddIPhoneDevice()
		{
			AddDeviceEntry(true, "iPhone");
		}
		public void AddAppleTvDevice()
		{
			AddDeviceEntry(true, "AppleTV");
		}
		/// <summary>
		/// The flag picks either the active pair of lists or the disabled pair. Each recognised
		/// type string maps to one image index from 0 to 7, and any other string leaves the
		/// default. Items added here are later found by their text in RemoveDeviceEntry.
		/// </summary>
		public void AddDeviceEntry(bool True, string Type)
		{
			ListViewItem MyItem = new ListViewItem(Type);
			if(Type == "PSP")
				MyItem.ImageIndex = 0;
			if(Type == "PS3")
				MyItem.ImageIndex = 1;
			if(Type == "DS")
				MyItem.ImageIndex = 2;
			if(Type == "Wii")
				MyItem.ImageIndex = 3;
			if(Type == "Xbox360")
				MyItem.ImageIndex = 4;
			if(Type == "iPod")
				MyItem.ImageIndex = 5;
			if(Type == "AppleTV")
				MyItem.ImageIndex = 6;
			if(Type == "iPhone")
				MyItem.ImageIndex = 7;
			if(True)
			{
				deviceListView.Items.Add(MyItem);
				deviceCopyListView.Items.Add((ListViewItem)MyItem.Clone());
			}
			else
			{
				disabledListView.Items.Add(MyItem);
				disabledCopyListView.Items.Add((ListViewItem)MyItem.Clone());
			}
		}

		public void RemovePspDevice()
		{
			RemoveDeviceEntry("PSP");
		}

		public void RemovePs3Device()
		{
			RemoveDeviceEntry("PS3");
		}

		public void RemoveDsDevice()
		{
			RemoveDeviceEntry("DS");
		}
		public void RemoveWiiDevice()
		{
			RemoveDeviceEntry("Wii");
		}
		public void RemoveXbox360Device()
		{
			RemoveDeviceEntry("Xbox360");
		}
		public void RemoveIPodDevice()
		{
			RemoveDeviceEntry("iPod");
		}
		public void RemoveIPhoneDevice()
		{
			RemoveDeviceEntry("iPhone");
		}
		public void RemoveAppleTvDevice()
		{
			RemoveDeviceEntry("AppleTV");
		}
		/// <summary>
		/// Removes only from the active pair; disabled entries are untouched. Each list loses at
		/// most its first item whose text equals Type, and the loop breaks right after the removal,
		/// so shifting indexes never matter. A second call removes a duplicate.
		/// </summary>
		public void RemoveDeviceEntry(string Type)
		{
			for(int i = 0; i < deviceListView.Items.Count; i++)
			{
				if(deviceListView.Items[i].Text == Type)
				{
					deviceListView.Items.Remove((deviceListView.Items[i]));
					break;
				}
			}

			for(int i = 0; i < deviceCopyListView.Items.Count; i++)
			{
				if(deviceCopyListView.Items[i].Text == Type)
				{
					deviceCopyListView.Items.Remove((deviceCopyListView.Items[i]));
					break;
				}
			}
		}

		private void UpdateInstallWarning()
		{
			// The executable path is built by appending a backslash and the file name to the text
			// box value, so the folder test and the file test share the same base path.
			if(System.IO.Directory.Exists(installPathTextBox.Text) && System.IO.File.Exists(installPathTextBox.Text + "\\zalnetra.exe"))
			{
				installHintLabel.Visible = false;
				installWarningLabel.Visible = false;
				autoQueueCheckBox.Enabled = true;
			}
			else
			{
				installHintLabel.Visible = true;
				installWarningLabel.Visible = true;
				// Auto-queue needs zalnetra.exe in the install folder, so without it the box is
				// unchecked and locked.
				autoQueueCheckBox.Checked = false;
				autoQueueCheckBox.Enabled = false;
			}
		}

		/// <summary>
		/// Opens the shell's folder picker through Shell32 COM. On cancel the picker returns null
		/// and the caller's folderPath comes back unchanged, so callers can pass the current value
		/// as the fallback.
		/// </summary>
		private string BrowseForFolder(string folderPath)
		{
			Shell32.Folder2 MyFolder;
			Shell32.Shell myShell = new Shell32.ShellClass();
			MyFolder = (Shell32.Folder2)myShell.BrowseForFolder(0,"Select a directory.",0,System.Reflection.Missing.Value);
			if (MyFolder != null)
			{
				folderPath = MyFolder.Self.Path;
			}
			return folderPath;
		}


		/// <summary>
		/// UpdateInstallWarning runs first because it can uncheck the auto-queue box, and the check
		/// that follows then sees that state. The interval text is in minutes; for example, 5 gives
		/// 5 * 60 * 1000 = 300000 ms. HasValidSettings only rules out empty fields, so the text
		/// must also parse as a positive integer.
		/// </summary>
		public void RestartQueueTimer()
		{
			UpdateInstallWarning();
			if(autoQueueCheckBox.Checked)
			{
				if(!HasValidSettings())
					return;
				queueTimer.Stop();
				queueTimer.Interval = int.Parse(ffmpegPathBox.Text) * 60 * 1000;
				queueTimer.Start();
			}
		}

		/// <summary>
		/// Selects the tab for a type string; unmatched strings leave the current tab selected. The
		/// checks are independent, but the strings differ, so at most one matches.
		/// </summary>
		public void SelectDeviceTab(string MyTab)
		{
			if(MyTab == "iPod")
			{
				deviceTabs.SelectedTab = iPodTab;
			}
			if(MyTab == "iPhone")
			{
				deviceTabs.SelectedTab = feedbackTab;
			}
			if(MyTab == "AppleTV")
			{
				deviceTabs.SelectedTab = appleTvTab;
			}
			if(MyTab == "PSP")
			{
				deviceTabs.SelectedTab = licenseTab;
			}
			if(MyTab == "PS3")
			{
				deviceTabs.SelectedTab = ps3Tab;
			}
			if(MyTab == "Wii")
			{
				deviceTabs.SelectedTab = logsTab;
			}
			if(MyTab == "Xbox360")
			{
				deviceTabs.SelectedTab = diagnosticsTab;
			}
		}

		/// <summary>
		/// Only one type string switches the list tab; all others leave it as it is.
		/// </summary>
		public void SelectPspListTab(string MyTab)
		{
			if(MyTab == "PSP")
			{
				listTabs.SelectedTab = batchTab;
			}
		}

		/// <summary>
		/// NotifyIcon limits the tooltip length and throws ArgumentException on text that is too
		/// long; the same holds for SetTrayIconText.
		/// </summary>
		public void SetTrayTooltip(string Stuff)
		{
			trayIcon.Text = Stuff;
		}

		/// <summary>
		/// These setters and those below write straight to form or control properties with no
		/// validation. None of them marshal through Invoke the way job updates do, so they belong
		/// on the UI thread.
		/// </summary>
		public void SetFormTop(int MyThing)
		{
			this.Top = MyThing;
		}
		public void SetFormLeft(int MyThing)
		{
			this.Left = MyThing;
		}
		public void SetFormWidth(int MyThing)
		{
			this.Width = MyThing;
		}
		public void SetFormHeight(int MyThing)
		{
			this.Height = MyThing;
		}
		public void SetFirstColumnWidth(int MyThing)
		{
			this.fileNameColumn.Width = MyThing;
		}
		public void SetSecondColumnWidth(int MyThing)
		{
			this.fileSizeColumn.Width = MyThing;
		}
		public void SetThirdColumnWidth(int MyThing)
		{
			this.fileDurationColumn.Width = MyThing;
		}
		/// <summary>
		/// IndexOf returns -1 when the string is not among the items, and a SelectedIndex of -1
		/// clears the selection rather than throwing. The same holds for SelectQuality and
		/// SelectAudio.
		/// </summary>
		public void SelectFormat(string MyThing)
		{
			this.formatComboBox.SelectedIndex = formatComboBox.Items.IndexOf(MyThing);
		}
		public void SelectQuality(string MyThing)
		{
			this.qualityComboBox.SelectedIndex = qualityComboBox.Items.IndexOf(MyThing);
		}
		public void SelectAudio(string MyThing)
		{
			this.audioCodecCombo.SelectedIndex = audioCodecCombo.Items.IndexOf(MyThing);
		}

		public void SetInstallPath(string MyThing)
		{
			installPathTextBox.Text = MyThing;
		}

		public void SetAutoQueueChecked(bool MyThing)
		{
			autoQueueCheckBox.Checked = MyThing;
		}
		public void SetSourcePath(string MyThing)
		{
			sourceTextBox.Text = MyThing;
		}
		/// <summary>
		/// ffmpegPathBox holds the minutes value that RestartQueueTimer uses for the timer interval
		/// and that each tick uses as the age cutoff.
		/// </summary>
		public void SetIntervalText(string MyThing)
		{
			ffmpegPathBox.Text = MyThing;
		}

		public void SetIPhoneTextBoxFour(string MyThing)
		{
			iPhoneTextBoxFour.Text = MyThing;
		}
		public void SetIPhoneCheckBoxTwo(bool MyThing)
		{
			iPhoneCheckBoxTwo.Checked = MyThing;
		}


		public void SetIPodTextBoxOne(string MyThing)
		{
			feedbackBox.Text = MyThing;
		}
		public void SetIPodTextBoxTwo(string MyThing)
		{
			emailBox.Text = MyThing;
		}
		public void SetXboxTextBoxFour(string MyThing)
		{
			cacheFolderBox.Text = MyThing;
		}
		public void SetXboxCheckBoxTwo(bool MyThing)
		{
			autoUpdateCheck.Checked = MyThing;
		}
		public void SetIPhoneTextBoxTwo(string MyThing)
		{
			iPhoneTextBoxTwo.Text = MyThing;
		}
		public void SetIPhoneTextBoxThree(string MyThing)
		{
			iPhoneTextBoxThree.Text = MyThing;
		}
		public void SetIPhoneTextBoxOne(string MyThing)
		{
			attachPathBox.Text = MyThing;
		}
		public void SetIPhoneCheckBoxOne(bool MyThing)
		{
			iPhoneCheckBoxOne.Checked = MyThing;
		}

		public void SetAppleTvTextBoxTwo(string MyThing)
		{
			appleTvTextBoxTwo.Text = MyThing;
		}
		public void SetAppleTvTextBoxThree(string MyThing)
		{
			appleTvTextBoxThree.Text = MyThing;
		}
		public void SetAppleTvTextBoxOne(string MyThing)
		{
			appleTvTextBoxOne.Text = MyThing;
		}
		public void SetAppleTvCheckBox(bool MyThing)
		{
			appleTvCheckBox.Checked = MyThing;
		}

		public void SetPspTextBoxOne(string MyThing)
		{
			pspTextBoxOne.Text = MyThing;
		}
		public void SetPspTextBoxTwo(string MyThing)
		{
			nameBox.Text = MyThing;
		}
		public void SetPspTextBoxThree(string MyThing)
		{
			companyBox.Text = MyThing;
		}
		public void SetPspTextBoxFour(string MyThing)
		{
			keyBox.Text = MyThing;
		}
		public void SetExtraTextBoxThree(string MyThing)
		{
			extraTextBoxThree.Text = MyThing;
		}
		public void SetXboxTextBoxFive(string MyThing)
		{
			shortcutsBox.Text = MyThing;
		}
		public void SetIPhoneComboBox(string MyThing)
		{
			iPhoneComboBox.Text = MyThing;
		}
		public void SetXboxCheckBoxOne(bool MyThing)
		{
			shortcutsEnabledCheck.Checked = MyThing;
		}
		public void SetXboxTextBoxSix(string MyThing)
		{
			shortcutKeyBox.Text = MyThing;
		}
		public void SetPs3TextBoxOne(string MyThing)
		{
			latestVersionBox.Text = MyThing;
		}
		public void SetPs3TextBoxTwo(string MyThing)
		{
			changelogBox.Text = MyThing;
		}
		public void SetXboxTextBoxEleven(string MyThing)
		{
			sourcePathBox.Text = MyThing;
		}
		public void SetPs3TextBoxThree(string MyThing)
		{
			downloadUrlBox.Text = MyThing;
		}
		public void SetPs3TextBoxFour(string MyThing)
		{
			checksumBox.Text = MyThing;
		}
		public void SetXboxTextBoxTen(string MyThing)
		{
			statusDetailBox.Text = MyThing;
		}
		public void SetXboxTextBoxSeven(string MyThing)
		{
			proxyHostBox.Text = MyThing;
		}
		public void SetPs3TextBoxFive(string MyThing)
		{
			creditsBox.Text = MyThing;
		}
		public void SetXboxTextBoxThree(string MyThing)
		{
			cacheSizeBox.Text = MyThing;
		}
		public void SetWiiTextBoxOne(string MyThing)
		{
			logFilterBox.Text = MyThing;
		}
		public void SetWiiTextBoxTwo(string MyThing)
		{
			logDateBox.Text = MyThing;
		}
		public void SetXboxTextBoxEight(string MyThing)
		{
			proxyUserBox.Text = MyThing;
		}
		public void SetExtraTextBoxOne(string MyThing)
		{
			extraTextBoxOne.Text = MyThing;
		}
		public void SetExtraTextBoxTwo(string MyThing)
		{
			extraTextBoxTwo.Text = MyThing;
		}
		public void SetXboxTextBoxOne(string MyThing)
		{
			diagnosticsBox.Text = MyThing;
		}
		public void SetXboxTextBoxTwo(string MyThing)
		{
			memoryInfoBox.Text = MyThing;
		}
		public void SetXboxTextBoxNine(string MyThing)
		{
			notificationsBox.Text = MyThing;
		}

		/// <summary>
		/// Buttons are always OK, whatever MyButtons holds; the icon is Asterisk unless MyIcon is
		/// exactly Exclamation.
		/// </summary>
		public void ShowMessage(string theTitle, string theMessage, string MyButtons, string MyIcon)
		{
			MessageBoxButtons MsgButton = MessageBoxButtons.OK;
			MessageBoxIcon MsgIcon = MessageBoxIcon.Asterisk;
			if(MyButtons == "OK")
				MsgButton = MessageBoxButtons.OK;
			if(MyIcon == "Exclamation")
				MsgIcon = MessageBoxIcon.Exclamation;
			MessageBox.Show(theMessage, theTitle, MsgButton, MsgIcon);
		}

		private void SelectDefaultPreset()
		{
			// Throws ArgumentOutOfRangeException unless the combo box already has at least three
			// items.
			presetComboBox.SelectedIndex = 2;
		}

		private void ApplyProfile(string MyFile)
		{
			// The previous tray text is saved before the reset below, because for arguments that
			// are not a recognised switch it decides which title gets reapplied.
			string Con = trayIcon.Text;
			bool Founnd = true;
			trayIcon.Text = "Zalnetra Converter";
			// Founnd ends up false only for the eight recognised switches; any other argument,
			// including an empty one, keeps it true.
			if(MyFile == "-iPod" || MyFile == "-iPhone" || MyFile == "-AppleTV")
			{
				Founnd = false;
			}
			if(MyFile == "-PSP" || MyFile == "-PS3")
			{
				Founnd = false;
			}
			if(MyFile == "-DS" || MyFile == "-Wii")
			{
				Founnd = false;
			}
			if(MyFile == "-Xbox360")
			{
				Founnd = false;
			}
			// Each branch fires for its own switch or, when no switch was given, when the saved
			// tray text equals that title. With an unknown argument and an unmatched saved text,
			// no branch fires, the title stays as it was and the tray text keeps the reset value.
			if(MyFile == "-iPod" || (Founnd && Con == "Zalnetra iPod Converter"))
			{
				this.Text = "Zalnetra iPod Converter";
				trayMenu.Items[0].Text = "Open Zalnetra iPod Converter";
				trayIcon.Text = "Zalnetra iPod Converter";
			}
			if(MyFile == "-iPhone" || (Founnd && Con == "Zalnetra iPhone Converter"))
			{
				this.Text = "Zalnetra iPhone Converter";
				trayMenu.Items[0].Text = "Open Zalnetra iPhone Converter";
				trayIcon.Text = "Zalnetra iPhone Converter";
			}
			if(MyFile == "-AppleTV" || (Founnd && Con == "Zalnetra Apple TV Converter"))
			{
				this.Text = "Zalnetra Apple TV Converter";
				trayMenu.Items[0].Text = "Open Zalnetra Apple TV Converter";
				trayIcon.Text = "Zalnetra Apple TV Converter";
			}
			if(MyFile == "-PSP" || (Founnd && Con == "PSP Video 9"))
			{
				this.Text = "PSP Video 9";
				trayMenu.Items[0].Text = "Open PSP Video 9";
				trayIcon.Text = "PSP Video 9";
			}
			if(MyFile == "-PS3" || (Founnd && Con == "PS3 Video 9"))
			{
				this.Text = "PS3 Video 9";
				trayMenu.Items[0].Text = "Open PS3 Video 9";
				trayIcon.Text = "PS3 Video 9";
			}
			if(MyFile == "-DS" || (Founnd && Con == "DS Video 9"))
			{
				this.Text = "DS Video 9";
				trayMenu.Items[0].Text = "Open DS Video 9";
				trayIcon.Text = "DS Video 9";
			}
			if(MyFile == "-Wii" || (Founnd && Con == "Wii Video 9"))
			{
				this.Text = "Wii Video 9";
				trayMenu.Items[0].Text = "Open Wii Video 9";
				trayIcon.Text = "Wii Video 9";
			}
			if(MyFile == "-Xbox360" || (Founnd && Con == "Zalnetra Xbox 360 Converter"))
			{
				this.Text = "Zalnetra Xbox 360 Converter";
				trayMenu.Items[0].Text = "Open Zalnetra Xbox 360 Converter";
				trayIcon.Text = "Zalnetra Xbox 360 Converter";
			}
			// The title must be set before this point, since GetProfileKey reads this.Text. The
			// key passed here and in both URLs comes from that title.
			conversionQueue.ReportStatus(GetProfileKey());

			versionLabel.Text = System.Windows.Forms.Application.ProductVersion.Substring(0, 4);
			homeBrowser.Navigate("http://www.converterhome.example/software/videoconverters/" + GetProfileKey() + "/start/index.php" + GetVersionQuery());
			videoBrowser.Navigate("http://www.converterhome.example/software/videoconverters/" + GetProfileKey() + "/videowizard/index.php" + GetVersionQuery());
		}

		/// <summary>
		/// Maps the exact window title to a lowercase key, or to default when the title matches
		/// none. The titles are distinct, so at most one branch assigns.
		/// </summary>
		private string GetProfileKey()
		{
			string MyForm = "default";
			if(this.Text == "Zalnetra iPod Converter")
			{
				MyForm = "ipod";
			}
			if(this.Text == "Zalnetra iPhone Converter")
			{
				MyForm = "iphone";
			}
			if(this.Text == "Zalnetra Apple TV Converter")
			{
				MyForm = "appletv";
			}
			if(this.Text == "PSP Video 9")
			{
				MyForm = "psp";
			}
			if(this.Text == "PS3 Video 9")
			{
				MyForm = "ps3";
			}
			if(this.Text == "DS Video 9")
			{
				MyForm = "ds";
			}
			if(this.Text == "Wii Video 9")
			{
				MyForm = "wii";
			}
			if(this.Text == "Zalnetra Xbox 360 Converter")
			{
				MyForm = "xbox360";
			}
			return MyForm;
		}

		private string GetVersionQuery()
		{
			return "?version=" + versionLabel.Text;
		}

		public string GetVersion()
		{
			return versionLabel.Text;
		}


		public string GetStartupPath()
		{
			return System.Windows.Forms.Application.StartupPath;
		}
		  
		/// <summary>
		/// Sets up a Delete operation on the given paths, with this form's handle as OwnerHandle,
		/// and returns what Execute reports.
		/// </summary>
		public bool RunShellOperation(string[] argt1)
		{
			ShellFileOperation Launcher = new ShellFileOperation();
			Launcher.Operation = ShellFileOperation.FileOperationType.Delete;
			Launcher.OwnerHandle = this.Handle;
			Launcher.SourcePaths = argt1;
			return Launcher.Execute();
		}

		/// <summary>
		/// Uses the same setup as RunShellOperation, but as a Move from the argt1 paths to the
		/// argt2 paths.
		/// </summary>
		public bool ConvertFiles(string[] argt1, string[] argt2)
		{
			ShellFileOperation Launcher = new ShellFileOperation();
			Launcher.Operation = ShellFileOperation.FileOperationType.Move;
			Launcher.OwnerHandle = this.Handle;
			Launcher.SourcePaths = argt1;
			Launcher.DestinationPaths = argt2;
			return Launcher.Execute();
		}

		/// <summary>
		/// Uses the same setup again, as a Copy from the argt1 paths to the argt2 paths.
		/// </summary>
		public bool QueueFiles(string[] argt1, string[] argt2)
		{
			ShellFileOperation Launcher = new ShellFileOperation();
			Launcher.Operation = ShellFileOperation.FileOperationType.Copy;
			Launcher.OwnerHandle = this.Handle;
			Launcher.SourcePaths = argt1;
			Launcher.DestinationPaths = argt2;
			return Launcher.Execute();
		}

		/// <summary>
		/// Checks only that the source folder and minutes fields are not empty; it does not check
		/// that the minutes text is numeric or that the folder exists.
		/// </summary>
		private bool HasValidSettings()
		{
			if(sourceTextBox.Text == "")
				return false;
			if(ffmpegPathBox.Text == "")
				return false;
			return true;
		}

		private void OnQueueTimerTick(object sender, System.EventArgs e)
		{
			// Stops the timer while the scan runs so a slow scan or an open message box cannot
			// start an overlapping tick. It restarts at the end even after an error, and also on
			// the early return for a missing folder.
			queueTimer.Stop();
			AppendLog("* Automated Queue Tick *");
			string path = sourceTextBox.Text;
			try
			{
				if(!Directory.Exists(path))
				{
					queueTimer.Start();
					return;
				}
				// Files are gathered from the folder and its immediate subdirectories only, one
				// level deep. The first pass counts them to size the array, and the second copies
				// each listing in at a running offset. With 3 root files and subfolders of 2 and
				// 4, the array holds 9 paths: root files at 0 to 2, then 3 to 4, then 5 to 8.
				int toatlfilecount;
				string[] directories = Directory.GetDirectories(path);
				toatlfilecount = 0;
				foreach(string currentDir in directories)
					toatlfilecount+=Directory.GetFiles(currentDir).Length;
				toatlfilecount+=Directory.GetFiles(path).Length;
				FileInfo MyFile1;
				string[] directoryFileNames = new string[toatlfilecount];
				Directory.GetFiles(path).CopyTo(directoryFileNames,0);
				// The offset restarts at the root count before the subfolder listings are
				// appended.
				toatlfilecount=Directory.GetFiles(path).Length;
				foreach(string currentDir in directories)
				{
					Directory.GetFiles(currentDir).CopyTo(directoryFileNames,toatlfilecount);
					toatlfilecount+=Directory.GetFiles(currentDir).Length;
				}

				string CurFile = "";
				DateTime Careful;
				foreach(string file in directoryFileNames)
				{
					CurFile = file;
					// The test is on the last three characters of the lowercased full path, and no
					// dot is required before them.
					if(CurFile.ToLower().EndsWith("avi")
						||(CurFile.ToLower().EndsWith("mpg"))
						||(CurFile.ToLower().EndsWith("wmv"))
						||(CurFile.ToLower().EndsWith("vob"))
						||(CurFile.ToLower().EndsWith("mov")))
					{
						MyFile1 = new FileInfo(CurFile);
						DateTime CDate = MyFile1.CreationTime;
						DateTime WDate = MyFile1.LastWriteTime;
						// Uses the later of creation and last write time, so a copied file whose
						// write time is old still counts by its newer creation time.
						if (DateTime.Compare(CDate, WDate)>0)
						{
							Careful = CDate;
						}
						else
						{
							Careful = WDate;
						}
						// The cutoff is now minus the minutes value. With 5, a file last touched 2
						// minutes ago is newer than the cutoff and goes to RemoveItem, while one
						// touched 10 minutes ago is skipped.
						DateTime Compare = DateTime.Now.AddMinutes(-int.Parse(ffmpegPathBox.Text));
						if (DateTime.Compare(Careful, Compare)>0)
						{
							conversionQueue.RemoveItem(CurFile);
						}
					}
				}
			}
			catch(System.IO.IOException)
			{
				// DirectoryNotFoundException derives from IOException and lands here. Each handler
				// only shows a message box, after which the timer restarts below.
				MessageBox.Show("Error: Drive not ready or directory does not exist\n");
			}
			catch(UnauthorizedAccessException)
			{
				MessageBox.Show("Error: Drive or directory access denied\n");
			}
			catch(Exception Ex)
			{
				MessageBox.Show("Error:" + Ex);
			}
			queueTimer.Start();
		}
 
		/// <summary>
		/// Restores the form from the tray: it hides the icon, shows the window and leaves the
		/// minimized state. OnRestoreClick does the same for the menu item.
		/// </summary>
		private void OnTrayIconClick (object sender, MouseEventArgs e)
		{
			trayIcon.Visible = false;
			this.Show();
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
		}
		private void OnRestoreClick (object sender, EventArgs e)
		{
			trayIcon.Visible = false;
			this.Show();
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
		}
		/// <summary>
		/// Close raises the form's closing events, which can still cancel the exit.
		/// </summary>
		private void OnExitClick (object sender, EventArgs e)
		{
			Close();
		}
		public void SetTrayIconText(string MyVal)
		{
			trayIcon.Text = MyVal;
		}

		/// <summary>
		/// Standard designer disposal: components in the container are released only when disposing
		/// is true, while the base disposal runs in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
	}
}
