/*
 * Fills and reads the main window's controls for the rest of the program: combo selections, job
 * list rows, the log box, window geometry, tray text and browser pages. Job list updates and file
 * queueing that may come from other threads are packed into one object and run on the control's
 * thread through Invoke with the StateCallback delegate. A timer-driven scan of a watch folder
 * queues recently changed video files into the engine. The interval box serves both as the timer
 * period in minutes and as the age cutoff. Window titles and web page keys are derived from a
 * source argument and from the category combo text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using Shell32;
using Zalnetra;
using Zalnetra.ShellProcess;
using Zalnetra.Core;
using Zalnetra.Win32;
using Zalnetra.Win32.Shell;
using Zalnetra.Download;
using Zalnetra.CommandLine;

namespace Zalnetra {
	public partial class MainForm : Form {
		/// <summary>
		/// Selection here is by text: IndexOf returns -1 for a name not in the list, and assigning
		/// -1 clears the selection rather than throwing; the other setters below that select by
		/// text work the same way.
		/// </summary>
		public void SetVideoCodec(string destination)
		{
			cpuComboBox.SelectedIndex = cpuComboBox.Items.IndexOf(destination);
		}

		public void SetAudioCodec(string destination)
		{
			audioCodecCombo.SelectedIndex = audioCodecCombo.Items.IndexOf(destination);
		}

		/// <summary>
		/// The first argument becomes the row's own text and the other six are added as subitems in
		/// order, so the row has seven cells matching the seven arguments.
		/// </summary>
		public void AddListItem(string col1, string col2, string col3, string col4, string col5, string col6, string col7)
		{
			ListViewItem item = new ListViewItem(col1);
			ListViewItem.ListViewSubItem item2 = new ListViewItem.ListViewSubItem(item, col2);
			ListViewItem.ListViewSubItem item3 = new ListViewItem.ListViewSubItem(item, col3);
			ListViewItem.ListViewSubItem item4 = new ListViewItem.ListViewSubItem(item, col4);
			ListViewItem.ListViewSubItem item5 = new ListViewItem.ListViewSubItem(item, col5);
			ListViewItem.ListViewSubItem item6 = new ListViewItem.ListViewSubItem(item, col6);
			ListViewItem.ListViewSubItem item7 = new ListViewItem.ListViewSubItem(item, col7);
			item.SubItems.Add(item2);
			item.SubItems.Add(item3);
			item.SubItems.Add(item4);
			item.SubItems.Add(item5);
			item.SubItems.Add(item6);
			item.SubItems.Add(item7);
			this.jobList.Items.Add(item);
		}

		/// <summary>
		/// The row index is turned into a string so it can travel with the seven column texts in
		/// one string array; for index 3 the array starts with "3", and ApplyListItemUpdate parses
		/// it back.
		/// </summary>
		public void UpdateListItem(int index,string col1, string col2, string col3, string col4, string col5, string col6, string col7)
		{
			string[] items = {""+index,col1,col2,col3,col4,col5,col6,col7};
			UpdateListItemOnUi(items);
		}

		/// <summary>
		/// SubItems[0] is the row's own text, so the loop writes items[1] through items[7] over the
		/// seven cells; the index must name an existing row, or the Items indexer throws.
		/// </summary>
		private void ApplyListItemUpdate(object o){
			string[] items = (string[])o;
			int index =	int.Parse(items[0]);
			ListViewItem item = this.jobList.Items[index];
			for(int i = 0; i < 7; i++){
				item.SubItems[i].Text = items[i+1];
			}
			this.jobList.Invalidate();
		}

		/// <summary>
		/// Invoke runs ApplyListItemUpdate on the thread that owns jobList and blocks the caller
		/// until it finishes; wrapping the array in an object array makes it the single state
		/// argument instead of spreading it out as parameters.
		/// </summary>
		private void UpdateListItemOnUi(string[] items){
			callback = new StateCallback(ApplyListItemUpdate);
			this.jobList.Invoke(callback, new object[] {items});

		}

		public void QueueFile(string file_name)
		{
			InvokeQueueFile(file_name);
		}

		/// <summary>
		/// Reached only through InvokeQueueFile, so the engine receives the file on the jobList
		/// thread.
		/// </summary>
		private void RunQueueFile(object o){
			string file_name = (string)o;
			this.engine.QueueFile(file_name);

		}

		private void InvokeQueueFile(string file_name)
		{
			callback = new StateCallback(RunQueueFile);
			this.jobList.Invoke(callback, new object[] {file_name});
		}

		/// <summary>
		/// This and the append methods below write only while autoStartCheckBox is checked;
		/// otherwise the text is dropped, not kept for later.
		/// </summary>
		public void AppendLog(string fileSelectionLine)
		{
			if (this.autoStartCheckBox.Checked)
			{
				logBox.AppendText(fileSelectionLine);
			}
		}

		public void AppendLogLine(string fileSelectionLine)
		{
			if (this.autoStartCheckBox.Checked)
			{
				logBox.AppendText(fileSelectionLine + Environment.NewLine);
			}
		}

		public void AppendTimestampedLog(string fileSelectionLine)
		{
			// The time parts are not zero-padded: at 9:05:03.007 the prefix is "[9:5:3:7] ".
			string fileSelectionCmd = "[" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":" + DateTime.Now.Millisecond + "] ";
			if (this.autoStartCheckBox.Checked)
			{
				logBox.AppendText(fileSelectionCmd + fileSelectionLine + Environment.NewLine);
			}
		}

		public void AppendBoldLine(string fileSelectionLine)
		{
			if (this.autoStartCheckBox.Checked)
			{
				// The selection font is set before appending so the new text takes the bold style,
				// then reset so later text is plain again.
				logBox.SelectionFont = new Font(logBox.Font, logBox.Font.Style|FontStyle.Bold);
				logBox.AppendText(fileSelectionLine + Environment.NewLine);
				logBox.SelectionFont = new Font(logBox.Font, logBox.Font.Style);
			}
		}

		public void AppendErrorLine(string fileSelectionLine)
		{
			if (this.autoStartCheckBox.Checked)
			{
				logBox.SelectionFont = new Font(logBox.Font, logBox.Font.Style|FontStyle.Bold);
				logBox.SelectionColor = Color.Red;
				logBox.AppendText(fileSelectionLine + Environment.NewLine);
				// Resetting font and colour after the append limits the red bold style to this one
				// line.
				logBox.SelectionFont = new Font(logBox.Font, logBox.Font.Style);
				logBox.SelectionColor = Color.Black;
			}
		}

		/// <summary>
		/// Returns the Path argument unchanged when the dialog is closed without a choice, because
		/// BrowseForFolder then yields null.
		/// </summary>
		private string BrowseForFolder(string Path)
		{
			Shell32.ShellClass newShell = new Shell32.ShellClass();
			Shell32.Folder folder = (Folder2)newShell.BrowseForFolder(0, "Select a directory.", 0, System.Reflection.Missing.Value);
			if (folder != null)
			{
				Path = folder.Self.Path;
			}

			return Path;
		}

		public void SetTrayText(string st1)
		{
			trayIcon.Text = st1;
		}

		public void SetTop(int value)
		{
			this.Top = value;
		}

		public void SetLeft(int value)
		{
			this.Left = value;
		}

		public void SetWidth(int value)
		{
			this.Width = value;
		}

		public void SetHeight(int value)
		{
			this.Height = value;
		}

		public void SetFirstColumnWidth(int value)
		{
			this.firstColumn.Width = value;
		}

		public void SetDevice(string formatName)
		{
			categoryComboBox.SelectedIndex = categoryComboBox.Items.IndexOf(formatName);
		}

		public void SetTarget(string formatName)
		{
			sortComboBox.SelectedIndex = sortComboBox.Items.IndexOf(formatName);
		}

		public void SetFormat(string formatName)
		{
			formatCombo.SelectedIndex = formatCombo.Items.IndexOf(formatName);
		}

		public void SetStatus(string formatName)
		{
			statusBox.Text = formatName;
		}

		public void SetKeepChecked(bool formatName)
		{
			keepCheck.Checked = formatName;
		}

		public void SetOutputName(string formatName)
		{
			outputNameBox.Text = formatName;
		}

		public void SetOptionChecked(bool formatName)
		{
			optionCheck.Checked = formatName;
		}

		public void AddFileItem(string device)
		{
			fileListCombo.Items.Add(device);
			// Always selects the first entry, not the one just added.
			fileListCombo.SelectedIndex = 0;
		}

		public void SelectSource(string formatName)
		{
			retriesComboBox.SelectedIndex = retriesComboBox.Items.IndexOf(formatName);
		}

		public void SelectFile(string formatName)
		{
			fileListCombo.SelectedIndex = fileListCombo.Items.IndexOf(formatName);
		}

		public void AddTargetItem(string device)
		{
			sortComboBox.Items.Add(device);
			sortComboBox.SelectedIndex=0;
		}

		/// <summary>
		/// Items.Add returns the new entry's position, which is then selected; the name is also
		/// added to audioCodecCombo or sortComboBox when retriesComboBox shows the same text as
		/// cpuComboBox or categoryComboBox respectively.
		/// </summary>
		public void AddFileToLists(string name)
		{
			int fname = fileListCombo.Items.Add(name);
			fileListCombo.SelectedIndex = fname;
			if (retriesComboBox.Text == cpuComboBox.Text)
			{
				audioCodecCombo.Items.Add(name);
			}
			if (retriesComboBox.Text == categoryComboBox.Text)
			{
				sortComboBox.Items.Add(name);
			}
		}

		/// <summary>
		/// Requires a selected entry, because RemoveAt(-1) throws; the replacement goes to the end
		/// of the list rather than to the old position, and the two other combos lose the entry at
		/// that same index under the same conditions as in AddFileToLists.
		/// </summary>
		public void ReplaceSelectedFile(string name)
		{
			int oldIndex = fileListCombo.SelectedIndex;
			fileListCombo.Items.RemoveAt(oldIndex);
			int fname = fileListCombo.Items.Add(name);
			fileListCombo.SelectedIndex = fname;
			if (retriesComboBox.Text == cpuComboBox.Text)
			{
				audioCodecCombo.Items.RemoveAt(oldIndex);
				audioCodecCombo.Items.Add(name);
			}
			if (retriesComboBox.Text == categoryComboBox.Text)
			{
				sortComboBox.Items.RemoveAt(oldIndex);
				sortComboBox.Items.Add(name);
			}
		}

		public void ClearBusy()
		{
			busy = false;
		}

		private void UpdateFolderWarning()
		{
			// The folder is accepted only if it exists and contains zalnetra.exe. Otherwise the
			// warnings are shown and auto-queue is forced off and disabled.
			if ((Directory.Exists(cookieTextBox.Text)) && (File.Exists(cookieTextBox.Text + "\\zalnetra.exe")))
			{
				cookieLabel.Visible=false;
				headersLabel.Visible=false;
				autoQueueCheck.Enabled=true;
				return;
			}
			cookieLabel.Visible=true;
			headersLabel.Visible=true;
			autoQueueCheck.Checked=false;
			autoQueueCheck.Enabled=false;

			return;
		}

		public void RestartQueueTimer()
		{
			// This runs first, so a folder without zalnetra.exe has already cleared and disabled
			// autoQueueCheck before the check below.
			UpdateFolderWarning();
			if (autoQueueCheck.Checked == true)
			{
				if (ValidateQueueSettings()==false)
				{
					return;
				}
				// Stopping before setting the interval makes the countdown restart from the full
				// period.
				queueTimer.Stop();
				// The box holds minutes, so "5" gives 5*60*1000 = 300000 ms; the text must parse
				// as an integer, since ValidateQueueSettings only rejects an empty box.
				queueTimer.Interval=int.Parse(intervalBox.Text)*60*1000;
				queueTimer.Start();
			}
		}

		public void SetFolder(string value)
		{
			cookieTextBox.Text = value;
		}

		public void SetAutoQueue(bool value)
		{
			autoQueueCheck.Checked = value;
		}

		public void SetWatchFolder(string value)
		{
			userAgentTextBox.Text = value;
		}

		public void SetInterval(string value)
		{
			intervalBox.Text = value;

		}

		public void SetCopyOptions(bool value)
		{
			// One value sets both check boxes.
			checkUpdatesCheckBox.Checked=value;
			keepOriginalCheckBox.Checked=value;
		}

		public void SelectResolution(string value)
		{
			languageComboBox.SelectedIndex = languageComboBox.Items.IndexOf(value);
		}

		public void SelectBitrate(string value)
		{
			bitrateCombo.SelectedIndex = bitrateCombo.Items.IndexOf(value);
		}

		private void NavigateInterstitial(string sources)
		{
			// Navigates only while previewBrowser fills its area; helpBrowser then loads the
			// interstitial page for the current device key, with the source as a query value,
			// before ShowInterstitial runs.
			if (previewBrowser.Dock != DockStyle.Fill)
				return;

			helpBrowser.Navigate("http://www.converter-site.example/software/videoconverter3/"+GetDeviceKey()+"/interstitial/index.php?source="+sources);
			ShowInterstitial();
		}

		private void SelectDefaultPreset()
		{
			// Picks the third entry, so presetCombo must hold at least three items.
			presetCombo.SelectedIndex=2;
		}

		private void ApplyDeviceTitle(string source)
		{
			// The old tray text is saved before the reset below, so a branch can restore its
			// matching title when the source itself names no device.
			string cap = trayIcon.Text;
			bool keepTrayText = true;
			trayIcon.Text = "Zalnetra Converter";
			// For these sources the previous tray title is ignored. "-iPod" and "-iPhone" match no
			// branch below, so the window title stays as it is and the tray shows "Zalnetra
			// Converter".
			if (source == "-iPod" || source == "-iPhone" || source == "-iPodClassic_6G" || source == "-iPodNano_3G" || source == "-iPodTouch_1G")
			{
				keepTrayText = false;
			}

			// The branches are separate ifs, so when more than one matches, the later branch sets
			// the final titles; a source outside the first list, together with a saved tray title
			// for a later device, runs both branches.
			if (source == "-iPod_5G" || (keepTrayText && cap == "Zalnetra iPod Converter"))
			{
				this.Text = "Zalnetra iPod Converter";
				this.trayMenu.Items[0].Text = "Open Zalnetra iPod Converter";
				trayIcon.Text = "Zalnetra iPod Converter";
			}
			if (source == "-iPhone_1G" || (keepTrayText && cap == "Zalnetra iPhone Converter"))
			{
				this.Text = "Zalnetra iPhone Converter";
				this.trayMenu.Items[0].Text = "Open Zalnetra iPhone Converter";
				trayIcon.Text = "Zalnetra iPhone Converter";
			}
			if (source == "-iPodClassic_6G" || (keepTrayText && cap == "Zalnetra iPod classic Converter"))
			{
				this.Text = "Zalnetra iPod classic Converter";
				this.trayMenu.Items[0].Text = "Open Zalnetra iPod classic Converter";
				trayIcon.Text = "Zalnetra iPod classic Converter";
			}
			if (source == "-iPodNano_3G" || (keepTrayText && cap == "Zalnetra iPod nano Converter"))
			{
				this.Text = "Zalnetra iPod nano Converter";
				this.trayMenu.Items[0].Text = "Open Zalnetra iPod nano Converter";
				trayIcon.Text = "Zalnetra iPod nano Converter";
			}
			if (source == "-iPodTouch_1G" || (keepTrayText && cap == "Zalnetra iPod touch Converter"))
			{
				this.Text = "Zalnetra iPod touch Converter";
				this.trayMenu.Items[0].Text = "Open Zalnetra iPod touch Converter";
				trayIcon.Text = "Zalnetra iPod touch Converter";
			}
			historyLabel.Text = Application.ProductVersion.Substring(0,4);
			// The start page loads only when the engine reports that the current device key does
			// not require a known player.
			if (!engine.DeviceRequiresKnownPlayer(GetDeviceKey()))
			{
				NavigateStart();
			}
		}

		public void NavigateStart()
		{
			// Builds the start page address for previewBrowser from the device key and the version
			// query.
			previewBrowser.Navigate("http://www.converter-site.example/software/videoconverter3/"+GetDeviceKey()+"/start/index.php" + GetVersionQuery());
		}

		private string GetDeviceKey()
		{
			// Maps the category combo text to a lower-case key used in page paths; text that
			// matches none of the names keeps this first key.
			string WebserviceFormat = "ipod_5g";
			if (categoryComboBox.Text == "iPod_5G")
			{
				WebserviceFormat = "ipod_5g";
			}
			if (categoryComboBox.Text == "iPhone_1G")
			{
				WebserviceFormat = "iphone_1g";
			}
			if (categoryComboBox.Text == "iPodClassic_6G")
			{
				WebserviceFormat = "ipodclassic_6g";
			}
			if (categoryComboBox.Text == "iPodNano_3G")
			{
				WebserviceFormat = "ipodnano_3g";
			}
			if (categoryComboBox.Text == "iPodTouch_1G")
			{
				WebserviceFormat = "ipodtouch_1g";
			}
			return WebserviceFormat;
		}

		private string GetVersionQuery()
		{
			// With version "3.0." this yields "?version=3.0.".
			return "?version="+historyLabel.Text;
		}

		public string GetVersion()
		{
			return historyLabel.Text;
		}

		public string GetDevice()
		{
			return categoryComboBox.Text;
		}

		public string GetStartupPath()
		{
			return Application.StartupPath;

		}

		private void ShowError(int type, string exception_name, Exception ex)
		{
			String error_code = "";
			String possible_solution = "";
			String error_title = "";
			String error_message = "";
			// Type 0 is a startup error: a general code and advice, replaced by a specific code
			// and advice when a FileNotFoundException message ends with one of the listed file
			// names. Type 1 is the close error, with a fixed code.
			if (type==0)
			{
				error_code = "000001";

				possible_solution = "Possible Problem: There is a problem with your configuration.\nPossible Solution: Manually delete the C:\\Program Files\\EvteNor\\Video Converter 3 directory and then re-install this converter.";
				// The test compares the type name string the caller passes, not the exception
				// object, so the caller must pass the matching name.
				if (exception_name == "FileNotFoundException")
				{
					if (ex.Message.EndsWith("Program.xml'."))
					{
						error_code="000002";

						possible_solution = "Problem: Your settings file (Program.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("Devices.xml'."))
					{
						error_code="000003";

						possible_solution = "Problem: Required configuration file (Devices.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("iPod_5G.xml'."))
					{
						error_code="000004";

						possible_solution = "Problem: Required profiles file (iPod_5G.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("iPhone_1G.xml'."))
					{
						error_code="000005";

						possible_solution = "Problem: Required profiles file (iPhone_1G.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("iPodClassic_6G.xml'."))
					{
						error_code="000006";

						possible_solution = "Problem: Required profiles file (iPodClassic_6G.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("iPodNano_3G.xml'."))
					{
						error_code="000007";

						possible_solution = "Problem: Required profiles file (iPodNano_3G.xml) is missing.\nSolution: Re-install this converter.";
					}
					if (ex.Message.EndsWith("iPodTouch_1G.xml'."))
					{
						error_code="000008";

						possible_solution = "Problem: Required profiles file (iPodTouch_1G.xml) is missing.\nSolution: Re-install this converter.";
					}
				}
				error_title = "Could Not Start Zalnetra (Error Code:"+error_code+")";
				// The full exception text is appended so the user can copy it from the message box
				// with CTRL+C.
				error_message = "An error occured while trying to load the converter.\nYou will not be able to use the converter until you fix the cause of this problem.\nTo copy the text of this message press CTRL+C\n\n"+possible_solution+"\n\nFull Error Details:\n"+ex.ToString();
			}
			if (type == 1)
			{
				error_title = "Cannot Close Zalnetra Properly (Error Code: 000100)";
				error_message = "An error occured while trying to close Zalnetra.\nYour settings were not saved properly.\n\n\nFull Error Details:\n"+ex.ToString();
			}
			MessageBox.Show(error_message,error_title,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Each of the three shell helpers fills a ShellOperation with this window's handle, the
		/// argument arrays and a verb, and returns what Run reports; they differ only in the verb
		/// and in whether unquoted arguments are set.
		/// </summary>
		public bool ShellOpenFiles(string[] quoted_arguements)
		{
			ShellOperation cmd = new ShellOperation();
			cmd.WindowHandle = this.Handle;
			cmd.arrayCmd = quoted_arguements;
			cmd.commandType = ShellOperation.ShellVerb.OpenWithDialog;

			return cmd.Run();
		}

		public bool ShellConvertFiles(string[] quoted_arguements, string[] unquoted)
		{
			ShellOperation cmd = new ShellOperation();
			cmd.WindowHandle = this.Handle;
			cmd.arrayCmd = quoted_arguements;
			cmd.unquotedArrayCmd = unquoted;
			cmd.commandType = ShellOperation.ShellVerb.OpenInParsedEditor;
			return cmd.Run();
		}

		public bool ShellQueueFiles(string[] quoted_arguements, string[] unquoted)
		{
			ShellOperation cmd = new ShellOperation();
			cmd.WindowHandle = this.Handle;
			cmd.arrayCmd = quoted_arguements;
			cmd.unquotedArrayCmd = unquoted;
			cmd.commandType = ShellOperation.ShellVerb.OpenWith;
			return cmd.Run();
		}

		/// <summary>
		/// Checks only that the watch folder and interval boxes are non-empty, not that the
		/// interval is numeric.
		/// </summary>
		private bool ValidateQueueSettings()
		{
			if (userAgentTextBox.Text == ""){
				return false;
			}
			if (intervalBox.Text == ""){
				return false;
			}
			return true;

		}

		private void OnQueueTick(object state, EventArgs args)
		{
			// The timer stays stopped during the scan so the next tick cannot overlap it; it
			// starts again after the try block.
			queueTimer.Stop();
			AppendLogLine("* Automated Queue Tick *");

			string monitor_directory = userAgentTextBox.Text;
			try
			{
				if (!Directory.Exists(monitor_directory))
				{
					return;
				}
				// The first pass counts the files in the folder and in its direct subfolders to
				// size the array; deeper levels are not scanned.
				int filecount = 0;
				string[] subdirs = Directory.GetDirectories(monitor_directory);
				foreach (string s in subdirs) {
					filecount += Directory.GetFiles(s).Length;
				}
				filecount+=Directory.GetFiles(monitor_directory).Length;
				string[] filearray =new string[filecount];
				// Top-level files fill the start of the array, then each subfolder's files are
				// copied at the running offset; with 3 top-level files and one subfolder of 2,
				// they land at positions 0-2 and 3-4.
				Directory.GetFiles(monitor_directory).CopyTo(filearray, 0);
				filecount=Directory.GetFiles(monitor_directory).Length;
				foreach (string s in subdirs) {
					Directory.GetFiles(s).CopyTo(filearray, filecount);
					filecount+=Directory.GetFiles(s).Length;
				}

				string filename = "";
				
				foreach(string curfile in filearray)
				{
					filename = curfile;
					// The suffix test ignores case and checks only the ending characters, without
					// the dot.
					if (filename.ToLower().EndsWith("avi") || filename.ToLower().EndsWith("mpg") || filename.ToLower().EndsWith("wmv") || filename.ToLower().EndsWith("vob") || filename.ToLower().EndsWith("mov")){
						FileInfo file = new FileInfo((filename));
						DateTime createTime = file.CreationTime;
						DateTime modifiedTime = file.LastWriteTime;
						DateTime compareTime;
						// The later of creation and last write time is used, so a copied file with
						// a fresh creation time counts as recent.
						if (DateTime.Compare(createTime,modifiedTime) > 0)
						{
							compareTime = createTime;
						}
						else
						{
							compareTime = modifiedTime;
						}
					
						// A file is queued when that time falls within the last interval minutes:
						// with interval 5 at 12:00, files touched after 11:55 are queued.
						DateTime oldDate = DateTime.Now.AddMinutes(-1*(int.Parse(intervalBox.Text)));
						if (DateTime.Compare(compareTime, oldDate) > 0)
						{
							this.engine.QueueFile(filename);
						}
					}
				}
			} 
			catch (IOException) 
			{
				MessageBox.Show("Error: Drive not ready or directory does not exist\n");
			} 
			catch (UnauthorizedAccessException) 
			{
				MessageBox.Show("Error: Drive or directory access denied\n");
			} 
			catch (Exception ee) 
			{
				MessageBox.Show("Error:" + ee);
			} 
			queueTimer.Start();
		}

		private void OnTrayDoubleClick(Object sender, MouseEventArgs e)
		{
			// Hides the tray icon and shows the form again in normal state; OnTrayRestore does the
			// same from the menu.
			trayIcon.Visible=false;
			base.Show();
			this.WindowState=FormWindowState.Normal;
		}

		private void OnTrayRestore(Object sender, EventArgs e)
		{
			trayIcon.Visible=false;
			base.Show();
			this.WindowState=FormWindowState.Normal;
		}

		private void OnExitClick(System.Object sender, System.EventArgs e)
		{
			this.Close();
		}

		public void SetTrayTitle(string value)
		{
			trayIcon.Text = value;

		}

		/// <summary>
		/// Matches the one-argument methods passed to Invoke, whose one-element object array
		/// supplies that argument.
		/// </summary>
		private delegate void StateCallback(object state);
	}
}
