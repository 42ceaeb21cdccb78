/*
 * Event handlers and public callbacks for the main window, with conversionQueue doing the actual
 * work. Click handlers read which rows are selected in logList and recentList, copy the row
 * indices into int arrays, and pass them to conversionQueue together with profileLabel.Text or
 * outputInfoLabel.Text. Browse handlers pass a text box's current text to BrowseForFolder and
 * write the returned value back. The public setters, list builders and log writers let other code
 * push text, progress, queue rows and combo entries into the form's controls. Apart from
 * OnSourceFormatChanged, the handlers that use conversionQueue do not check it for null, so they
 * expect it to exist before they run.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Zalnetra.Core;

namespace Zalnetra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		void OnOpenFileClick(object sender, System.EventArgs e)
		{
			// Each flag becomes true only when its list has exactly one selected row; a list with
			// two or more selected rows counts the same as one with none.
			bool queueSelected = false;
			bool liveSelected = false;
			
			if (logList.SelectedItems.Count == 1)
			{
				queueSelected = true;
			}
			if (recentList.SelectedItems.Count == 1)
			{
				liveSelected = true;
			}
			// The handler goes on only when exactly one of the lists has a single-row selection.
			// For example, one row in logList and none in recentList goes on, while one row in
			// each list, or none in either, returns.
			if ((queueSelected == false && liveSelected == false) || (queueSelected == true && liveSelected == true))
			{
				return;
			}
			
			string path = "";
			
			if (queueSelected == true)
			{
				// conversionQueue turns the row index into a path, and an empty result stops the
				// handler before any process is started.
				path = conversionQueue.GetProgressText(logList.SelectedItems[0].Index);
			}
			
			if (liveSelected == true)
			{
				path = conversionQueue.GetLiveProgressText(recentList.SelectedItems[0].Index);
			}
			
			if (path == "")
			{
				return;
			}
			
			// The path is split so that the process is started by its bare file name, with the
			// file's folder as the working directory.
			string fileName = System.IO.Path.GetFileName(path);
			string directory = System.IO.Path.GetDirectoryName(path);
			
			System.Diagnostics.Process process = new System.Diagnostics.Process();
			process.StartInfo.FileName = fileName;
			process.StartInfo.WorkingDirectory = directory;
			
			try {
				// Any exception from Start is caught and dropped, so a file that fails to open
				// gives no message.
				process.Start();
			}
			catch (Exception) {}
		}
		
		void OnDeleteFilesClick(object sender, System.EventArgs e)
		{
			// Both flags start true and are cleared for a list with no selection. Unlike
			// OnOpenFileClick, any number of selected rows is accepted here.
			bool queueSelected = true;
			bool liveSelected = true;
			
			if (logList.SelectedItems.Count == 0)
			{
				queueSelected = false;
			}
			if (recentList.SelectedItems.Count == 0)
			{
				liveSelected = false;
			}
			if (queueSelected == false && liveSelected == false)
			{
				return;
			}
			
			if (queueSelected == true)
			{
				// Selections in both lists are refused. Both selections are cleared and a warning
				// is shown, so neither SetRanges nor SetLiveRanges is called.
				if (liveSelected == true)
				{
					logList.SelectedItems.Clear();
					recentList.SelectedItems.Clear();
					
					System.Windows.Forms.MessageBox.Show("Please re-select file to delete again", "Delete Files", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}
			}
			
			if (queueSelected == true)
			{
				// The ListView items are turned into plain row numbers before the call, so
				// conversionQueue receives ints rather than controls.
				int[] indices = new int[logList.SelectedItems.Count];
				for (int i = 0; i < logList.SelectedItems.Count; i++)
				{
					indices[i] = logList.SelectedItems[i].Index;
				}
				// logList rows are paired with profileLabel.Text, while recentList rows below are
				// paired with outputInfoLabel.Text.
				conversionQueue.SetRanges(profileLabel.Text, indices);
			}
			if (liveSelected == true)
			{
				int[] indices = new int[recentList.SelectedItems.Count];
				for (int i = 0; i < recentList.SelectedItems.Count; i++)
				{
					indices[i] = recentList.SelectedItems[i].Index;
				}
				conversionQueue.SetLiveRanges(outputInfoLabel.Text, indices);
			}
		}
		
		void OnSetTrackClick(object sender, System.EventArgs e)
		{
			// An empty outputInfoLabel.Text stops the call before any indices are collected.
			if (outputInfoLabel.Text == "")
			{
				return;
			}
			// At least one logList row must be selected. Every selected index is passed, together
			// with both label texts.
			if (logList.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[logList.SelectedItems.Count];
			
			for (int i = 0; i < logList.SelectedItems.Count; i++)
			{
				indices[i] = logList.SelectedItems[i].Index;
			}
			conversionQueue.SetTrack(profileLabel.Text, outputInfoLabel.Text, indices);
		}
		
		/// <summary>
		/// Does the same checks and index collection as OnSetTrackClick, but ends in SetTrackAlt.
		/// </summary>
		void OnSetTrackAltClick(object sender, System.EventArgs e)
		{
			if (outputInfoLabel.Text == "")
			{
				return;
			}
			if (logList.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[logList.SelectedItems.Count];
			
			for (int i = 0; i < logList.SelectedItems.Count; i++)
			{
				indices[i] = logList.SelectedItems[i].Index;
			}
			conversionQueue.SetTrackAlt(profileLabel.Text, outputInfoLabel.Text, indices);
		}
		
		void OnSetMappingClick(object sender, System.EventArgs e)
		{
			
			// Only recentList has to have a selection here, and outputInfoLabel.Text is not
			// checked for emptiness as it is in the track handlers.
			if (recentList.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[recentList.SelectedItems.Count];
			
			for (int i = 0; i < recentList.SelectedItems.Count; i++)
			{
				indices[i] = recentList.SelectedItems[i].Index;
			}
			// Unlike the track handlers, the mapping calls pass outputInfoLabel.Text first and
			// profileLabel.Text second, and take their indices from the live list.
			conversionQueue.SetMapping(outputInfoLabel.Text, profileLabel.Text, indices);
		}
		
		/// <summary>
		/// Does the same as OnSetMappingClick, but ends in SetMappingAlt.
		/// </summary>
		void OnSetMappingAltClick(object sender, System.EventArgs e)
		{
			
			if (recentList.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[recentList.SelectedItems.Count];
			
			for (int i = 0; i < recentList.SelectedItems.Count; i++)
			{
				indices[i] = recentList.SelectedItems[i].Index;
			}
			conversionQueue.SetMappingAlt(outputInfoLabel.Text, profileLabel.Text, indices);
		}
		
		void OnSourceFormatChanged(object sender, System.EventArgs e)
		{
			// The selection can change while conversionQueue is still null, so there is nothing to queue yet.
			if (conversionQueue == null)
			{
				return;
			}
			
			// qualityComboBox is emptied before the new format is queued, so entries added
			// afterwards, for example through AddSubCategoryItem, do not mix with those of the
			// previous format.
			qualityComboBox.Items.Clear();
			// formatComboBox must have a selected item at this point, because ToString on a null
			// SelectedItem throws.
			conversionQueue.EnqueueLast(formatComboBox.SelectedItem.ToString());
		}
		
		void OnBrowseOutputFolderClick(object sender, System.EventArgs e)
		{
			// The returned folder replaces the text box contents, and the install warning is then
			// worked out again from the new value.
			installPathTextBox.Text = BrowseForFolder(installPathTextBox.Text);
			UpdateInstallWarning();
		}
		
		void OnCustomFolderCheckedChanged(object sender, System.EventArgs e)
		{
			// Checking autoQueueCheckBox enables the two path boxes. Unchecking clears their text
			// before disabling them, so earlier values are not kept.
			if (autoQueueCheckBox.Checked == true)
			{
				sourceTextBox.Enabled = true;
				ffmpegPathBox.Enabled = true;
				sourceTextBox.Enabled = true;
			}
			else
			{
				sourceTextBox.Text = "";
				ffmpegPathBox.Text = "";
				sourceTextBox.Enabled = false;
				ffmpegPathBox.Enabled = false;
				sourceTextBox.Enabled = false;
			}
		}
		
		void OnBrowseCustomFolderClick(object sender, System.EventArgs e)
		{
			sourceTextBox.Text = BrowseForFolder(sourceTextBox.Text);
		}

		/// <summary>
		/// This handler and every handler below it down to OnBrowseSetting32Click work the same
		/// way: the box's current text goes into BrowseForFolder, and the box gets the return
		/// value.
		/// </summary>
		void OnBrowseExtraFolderClick(object sender, System.EventArgs e)
		{
			iPhoneTextBoxFour.Text = BrowseForFolder(iPhoneTextBoxFour.Text);
		}

		void OnBrowseSetting1Click(object sender, System.EventArgs e)
		{
			feedbackBox.Text = BrowseForFolder(feedbackBox.Text);
		}

		void OnBrowseSetting2Click(object sender, System.EventArgs e)
		{
			emailBox.Text = BrowseForFolder(emailBox.Text);
		}

		void OnBrowseSetting3Click(object sender, System.EventArgs e)
		{
			cacheFolderBox.Text = BrowseForFolder(cacheFolderBox.Text);
		}

		void OnBrowseSetting4Click(object sender, System.EventArgs e)
		{
			iPhoneTextBoxTwo.Text = BrowseForFolder(iPhoneTextBoxTwo.Text);
		}

		void OnBrowseSetting5Click(object sender, System.EventArgs e)
		{
			iPhoneTextBoxThree.Text = BrowseForFolder(iPhoneTextBoxThree.Text);
		}

		void OnBrowseSetting6Click(object sender, System.EventArgs e)
		{
			attachPathBox.Text = BrowseForFolder(attachPathBox.Text);
		}

		void OnBrowseSetting7Click(object sender, System.EventArgs e)
		{
			appleTvTextBoxTwo.Text = BrowseForFolder(appleTvTextBoxTwo.Text);
		}

		void OnBrowseSetting8Click(object sender, System.EventArgs e)
		{
			appleTvTextBoxThree.Text = BrowseForFolder(appleTvTextBoxThree.Text);
		}

		void OnBrowseSetting9Click(object sender, System.EventArgs e)
		{
			appleTvTextBoxOne.Text = BrowseForFolder(appleTvTextBoxOne.Text);
		}

		void OnBrowseSetting10Click(object sender, System.EventArgs e)
		{
			pspTextBoxOne.Text = BrowseForFolder(pspTextBoxOne.Text);
		}

		void OnBrowseSetting11Click(object sender, System.EventArgs e)
		{
			nameBox.Text = BrowseForFolder(nameBox.Text);
		}

		void OnBrowseSetting12Click(object sender, System.EventArgs e)
		{
			companyBox.Text = BrowseForFolder(companyBox.Text);
		}

		void OnBrowseSetting13Click(object sender, System.EventArgs e)
		{
			keyBox.Text = BrowseForFolder(keyBox.Text);
		}

		void OnBrowseSetting14Click(object sender, System.EventArgs e)
		{
			extraTextBoxThree.Text = BrowseForFolder(extraTextBoxThree.Text);
		}

		void OnBrowseSetting15Click(object sender, System.EventArgs e)
		{
			shortcutsBox.Text = BrowseForFolder(shortcutsBox.Text);
		}

		void OnBrowseSetting16Click(object sender, System.EventArgs e)
		{
			latestVersionBox.Text = BrowseForFolder(latestVersionBox.Text);
		}

		void OnBrowseSetting17Click(object sender, System.EventArgs e)
		{
			changelogBox.Text = BrowseForFolder(changelogBox.Text);
		}
		
		void OnBrowseSetting18Click(object sender, System.EventArgs e)
		{
			sourcePathBox.Text = BrowseForFolder(sourcePathBox.Text);
		}

		void OnBrowseSetting19Click(object sender, System.EventArgs e)
		{
			downloadUrlBox.Text = BrowseForFolder(downloadUrlBox.Text);
		}

		void OnBrowseSetting20Click(object sender, System.EventArgs e)
		{
			checksumBox.Text = BrowseForFolder(checksumBox.Text);
		}

		void OnBrowseSetting21Click(object sender, System.EventArgs e)
		{
			statusDetailBox.Text = BrowseForFolder(statusDetailBox.Text);
		}

		void OnBrowseSetting22Click(object sender, System.EventArgs e)
		{
			proxyHostBox.Text = BrowseForFolder(proxyHostBox.Text);
		}

		void OnBrowseSetting23Click(object sender, System.EventArgs e)
		{
			creditsBox.Text = BrowseForFolder(creditsBox.Text);
		}

		void OnBrowseSetting24Click(object sender, System.EventArgs e)
		{
			cacheSizeBox.Text = BrowseForFolder(cacheSizeBox.Text);
		}

		void OnBrowseSetting25Click(object sender, System.EventArgs e)
		{
			logFilterBox.Text = BrowseForFolder(logFilterBox.Text);
		}

		void OnBrowseSetting26Click(object sender, System.EventArgs e)
		{
			logDateBox.Text = BrowseForFolder(logDateBox.Text);
		}

		void OnBrowseSetting27Click(object sender, System.EventArgs e)
		{
			proxyUserBox.Text = BrowseForFolder(proxyUserBox.Text);
		}

		void OnBrowseSetting28Click(object sender, System.EventArgs e)
		{
			extraTextBoxOne.Text = BrowseForFolder(extraTextBoxOne.Text);
		}

		void OnBrowseSetting29Click(object sender, System.EventArgs e)
		{
			extraTextBoxTwo.Text = BrowseForFolder(extraTextBoxTwo.Text);
		}

		void OnBrowseSetting30Click(object sender, System.EventArgs e)
		{
			diagnosticsBox.Text = BrowseForFolder(diagnosticsBox.Text);
		}

		void OnBrowseSetting31Click(object sender, System.EventArgs e)
		{
			memoryInfoBox.Text = BrowseForFolder(memoryInfoBox.Text);
		}

		void OnBrowseSetting32Click(object sender, System.EventArgs e)
		{
			notificationsBox.Text = BrowseForFolder(notificationsBox.Text);
		}

		void OnSaveSourceSettingsClick(object sender, System.EventArgs e)
		{
			// The nine values are passed by position, in the order SaveSourceSettings takes them.
			// Most of them are strings, so swapping two of them would still compile but store each
			// value under the wrong setting.
			conversionQueue.SaveSourceSettings(formatComboBox.Text, qualityComboBox.Text, audioCodecCombo.Text, installPathTextBox.Text, autoQueueCheckBox.Checked, sourceTextBox.Text, ffmpegPathBox.Text, iPhoneTextBoxFour.Text, iPhoneCheckBoxTwo.Checked);
			
			// The timer restarts only after the new source settings have been handed to conversionQueue.
			RestartQueueTimer();
		}
		
		void OnSaveAllSettingsClick(object sender, System.EventArgs e)
		{
			// The 38 values, four of them checkbox states, are passed by position. As with
			// SaveSourceSettings, swapping two string arguments still compiles but stores each
			// value under the wrong setting.
			conversionQueue.SaveAllSettings(feedbackBox.Text, emailBox.Text, cacheFolderBox.Text, autoUpdateCheck.Checked, iPhoneTextBoxTwo.Text, iPhoneTextBoxThree.Text, attachPathBox.Text, iPhoneCheckBoxOne.Checked, appleTvTextBoxTwo.Text, appleTvTextBoxThree.Text, appleTvTextBoxOne.Text, appleTvCheckBox.Checked, pspTextBoxOne.Text, nameBox.Text, companyBox.Text, keyBox.Text, extraTextBoxThree.Text, shortcutsBox.Text, iPhoneComboBox.Text, shortcutsEnabledCheck.Checked, shortcutKeyBox.Text, latestVersionBox.Text, changelogBox.Text, sourcePathBox.Text, downloadUrlBox.Text, checksumBox.Text, statusDetailBox.Text, proxyHostBox.Text, creditsBox.Text, cacheSizeBox.Text, logFilterBox.Text, logDateBox.Text, proxyUserBox.Text, extraTextBoxOne.Text, extraTextBoxTwo.Text, diagnosticsBox.Text, memoryInfoBox.Text, notificationsBox.Text);
		}

		
		void OnHelpDocumentCompleted(object sender, System.EventArgs e)
		{
			// The browser is shown and docked to fill its parent only when the page that finished
			// loading has the title "Help - Index". Any other page leaves its visibility and
			// docking as they were.
			if (helpBrowser.DocumentTitle == "Help - Index")
			{
				helpBrowser.Visible = true;
				helpBrowser.Dock = DockStyle.Fill;
			}
		}

		void OnHelpBackClick(object sender, System.EventArgs e)
		{
			helpBrowser.GoBack();
		}

		void OnHelpForwardClick(object sender, System.EventArgs e)
		{
			helpBrowser.GoForward();
		}

		void OnHelpRefreshClick(object sender, System.EventArgs e)
		{
			helpBrowser.Refresh();
		}
		
		void OnHelpHomeClick(object sender, System.EventArgs e)
		{
			// The home address is built from GetProfileKey and GetVersionQuery, so its value
			// follows the current profile key.
			helpBrowser.Navigate("http://www.converter-help.example/software/videoconverters/" + GetProfileKey() + "/help/main.php" + GetVersionQuery());
		}
		
		public void OpenProfileEditor()
		{
			// The form gets conversionQueue and is passed to SetStatusSink before it is shown.
			FirstRunForm form = new FirstRunForm(conversionQueue);
			conversionQueue.SetStatusSink(form);
			form.Show();
			// Under Mono a form disabled before it is shown takes no mouse input once it is enabled
			// again, so a form still being built is disabled when it is first shown, if the wizard
			// has not closed by then.
			if (Visible)
				this.Enabled = false;
			else
				Shown += delegate { if (form.Visible) this.Enabled = false; };
		}
		
		public void SetFormEnabled(bool enabled)
		{
			// Counterpart to OpenProfileEditor, which disables this window while the form it
			// opened is showing.
			this.Enabled = enabled;
		}
		
		public bool IsOverwriteChecked()
		{
			return useDefaultsCheck.Checked;
		}
		
		public void SetMessage(string text)
		{
			speedBox.Text = text;
		}

		public void SetHeaderText(string text)
		{
			remainingLabel.Text = text;
		}
		
		public void SetProgress(int value)
		{
			// The value has to lie between conversionProgress's Minimum and Maximum, or the
			// ProgressBar throws ArgumentOutOfRangeException. A value of 0 clears elapsedLabel,
			// and 42 shows "42%".
			conversionProgress.Value = value;
			if (conversionProgress.Value == 0)
			{
				elapsedLabel.Text = "";
			}
			else
			{
				elapsedLabel.Text = conversionProgress.Value.ToString() + "%";
			}
		}

		public void SetInfoText(string text)
		{
			statusBox.Text = text;
		}

		public void SetDialogTitleText(string text)
		{
			outputFolderBox.Text = text;
		}

		public void SetStatusText(string text)
		{
			outputNameBox.Text = text;
		}

		public void SetOutputName(string text)
		{
			widthBox.Text = text;
		}

		public void SetDetailText(string text)
		{
			heightBox.Text = text;
		}

		public void SetPath(string text)
		{
			durationBox.Text = text;
		}

		public void AddQueueItem(string name, string format, string status)
		{
			// Builds a three-column row, with name as the item text and format and status as
			// subitems. The row is appended at the end of fileList.
			System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(name);
			System.Windows.Forms.ListViewItem.ListViewSubItem formatItem;
			formatItem = new System.Windows.Forms.ListViewItem.ListViewSubItem(item, format);
			System.Windows.Forms.ListViewItem.ListViewSubItem statusItem;
			statusItem = new System.Windows.Forms.ListViewItem.ListViewSubItem(item, status);

			item.SubItems.Add(formatItem);
			item.SubItems.Add(statusItem);

			fileList.Items.Add(item);
		}

		public void RemoveFirstQueueItem()
		{
			// Removes the top row and throws if fileList is empty. Because AddQueueItem appends at
			// the bottom, rows leave the list in the order they were added.
			fileList.Items.RemoveAt(0);
		}

		public void AddFormatItem(string item)
		{
			// Each format is added to all three combos, so their item lists stay in step as long
			// as all formats come in through this method.
			presetCombo.Items.Add((object)item);
			sourceFormatCombo.Items.Add((object)item);
			formatComboBox.Items.Add((object)item);
		}
		
		public void AddSubFormatItem(string item)
		{
			resolutionCombo.Items.Add((object)item);
			// Every add moves the selection back to index 0, so after several adds the first entry
			// is still the one selected.
			resolutionCombo.SelectedIndex = 0;
		}

		public void AddSubCategoryItem(string item)
		{
			qualityComboBox.Items.Add((object)item);
			qualityComboBox.SelectedIndex = 0;
		}

		public void SelectProfile(string item)
		{
			// IndexOf returns -1 for text that is not in the list, and setting SelectedIndex to -1
			// clears the selection.
			sourceFormatCombo.SelectedIndex = sourceFormatCombo.Items.IndexOf((object)item);
		}

		public void SelectItem(string item)
		{
			targetPresetCombo.SelectedIndex = targetPresetCombo.Items.IndexOf((object)item);
		}

		public void SelectFormat2(string item)
		{
			presetCombo.SelectedIndex = presetCombo.Items.IndexOf((object)item);
		}

		public void SelectSubFormat(string item)
		{
			resolutionCombo.SelectedIndex = resolutionCombo.Items.IndexOf((object)item);
		}

		public void AddItem(string item)
		{
			targetPresetCombo.Items.Add((object)item);
			targetPresetCombo.SelectedIndex = 0;
		}

		public void AddItemToLists(string item)
		{
			// Add returns the new item's index, and that index is then used to select it.
			int index = targetPresetCombo.Items.Add((object)item);
			targetPresetCombo.SelectedIndex = index;
			// The new entry is copied into resolutionCombo only when sourceFormatCombo shows the
			// same text as presetCombo, and into qualityComboBox only when it matches
			// formatComboBox.
			if (sourceFormatCombo.Text == presetCombo.Text)
			{
				resolutionCombo.Items.Add((object)item);
			}
			if (sourceFormatCombo.Text == formatComboBox.Text)
			{
				qualityComboBox.Items.Add((object)item);
			}
		}

		public void ReplaceItem(string item)
		{
			// targetPresetCombo must have a selection, since RemoveAt(-1) throws. The replacement is appended at
			// the end, and the selection moves to it.
			object old = targetPresetCombo.SelectedItem;
			targetPresetCombo.Items.RemoveAt(targetPresetCombo.SelectedIndex);
			int index = targetPresetCombo.Items.Add((object)item);
			targetPresetCombo.SelectedIndex = index;
			if (sourceFormatCombo.Text == presetCombo.Text)
			{
				// Remove takes out the first entry equal to the old item and does nothing if there
				// is none. The new item is appended either way.
				resolutionCombo.Items.Remove(old);
				resolutionCombo.Items.Add((object)item);
			}
			if (sourceFormatCombo.Text == formatComboBox.Text)
			{
				qualityComboBox.Items.Remove(old);
				qualityComboBox.Items.Add((object)item);
			}
		}
		
		public void ClearBusyFlag()
		{
			// Sets isReady to false.
			isReady = false;
		}

		public void AppendLog(string text)
		{
			// Log text is written only while overwriteCheck is checked. Otherwise it is dropped,
			// not kept for later.
			if (overwriteCheck.Checked == true)
			{
				logBox.AppendText(text);
			}
		}

		public void AppendLogLine(string text)
		{
			if (overwriteCheck.Checked == true)
			{
				logBox.AppendText(text + System.Environment.NewLine);
			}
		}

		public void AppendBoldLogLine(string text)
		{
			if (overwriteCheck.Checked == true)
			{
				// With the caret at the end, SelectionFont sets the style of text appended next.
				// The font is set back after the line so later appends are regular.
				logBox.SelectionFont = new System.Drawing.Font(logBox.Font, logBox.Font.Style | FontStyle.Bold);
				logBox.AppendText(text + System.Environment.NewLine);
				logBox.SelectionFont = new System.Drawing.Font(logBox.Font, logBox.Font.Style);
			}
		}

		public void AppendErrorLogLine(string text)
		{
			if (overwriteCheck.Checked == true)
			{
				logBox.SelectionFont = new System.Drawing.Font(logBox.Font, logBox.Font.Style | FontStyle.Bold);
				// Bold and red apply to this line only. The font and colour are then set back to
				// regular black.
				logBox.SelectionColor = Color.Red;
				logBox.AppendText(text + System.Environment.NewLine);
				logBox.SelectionFont = new System.Drawing.Font(logBox.Font, logBox.Font.Style);
				logBox.SelectionColor = Color.Black;
			}
		}

		public void OpenVideoWizard(string length)
		{
			// The query takes versionLabel.Text and the length argument exactly as given.
			string query = "?version=" + versionLabel.Text + "&length=" + length;
			videoBrowser.Navigate("http://www.converter-help.example/software/videoconverters/" + GetProfileKey() + "/videowizard/3.php" + query);
		}
		
		void ResetWizardTab()
		{
			// Returns the wizard to this tab with its fields cleared and browserOpenButton hidden.
			helpTabs.SelectedTab = helpOverviewTab;
			// The loading, address and title fields are cleared.
			browserLoadingLabel.Text = "";
			browserAddressBox.Text = "";
			browserTitleBox.Text = "";
			browserOpenButton.Visible = false;
		}

	}
}
