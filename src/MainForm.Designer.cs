using System;
using System.Collections;
using System.Windows.Forms;

namespace Zalnetra
{
	/// <summary>
	/// Zalnetra .NET main application class
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
        private void BrowseSource(object sender, System.EventArgs e)
        {
			System.Windows.Forms.OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Media Files|*.avi;*.mpg;*.wmv;*.wma;*.asf;*.vob;*.mov;*.mkv;*.flv;*.tivo;*.avs;" +
                         "|AVI Files|*.avi" +
                         "|MPEG Files|*.mpg" +
                         "|WMV Files|*.wmv;*.wma;*.asf;" +
                         "|VOB Files|*.vob" +
                         "|QuickTime Files|*.mov" +
                         "|MKV Files|*.mkv" +
                         "|FLV Files|*.flv" +
                         "|TivoToGo Files|*.tivo" +
                         "|AviSynth Files|*.avs" +
                         "|All Files|*.*";
            dlg.Title = "Select Video to Convert";
            dlg.Multiselect = false;
            if ( dlg.ShowDialog() == DialogResult.OK)
            {
                settingsStatusLabel.Text = dlg.FileName;
				presetNameBox.Text = System.IO.Path.GetFileNameWithoutExtension(dlg.FileName);	
            }
            presetGroup.Text = "New Video to Convert";
            savePresetButton.Text = "Start";
            presetGroup.Enabled = true;
            
        }

        private void ApplyQueueAction(object sender, System.EventArgs e)
        {                        
            if (presetGroup.Text == "New Video to Convert")
            {
                conversionQueue.UpdateEntry(settingsStatusLabel.Text, presetCombo.Text, resolutionCombo.Text, presetNameBox.Text);
                presetGroup.Enabled = false;             
            }
            else if (fileList.SelectedItems.Count > 0)
            {
                fileList.SelectedItems[0].SubItems[0].Text = presetNameBox.Text;
                fileList.SelectedItems[0].SubItems[1].Text = presetCombo.Text;
                fileList.SelectedItems[0].SubItems[2].Text = resolutionCombo.Text;

                conversionQueue.UpdateEntryById(fileList.SelectedIndices[0], presetCombo.Text, resolutionCombo.Text, presetNameBox.Text);
            }
        }

        private void LoadPresetsForFormat(object sender, System.EventArgs e)
        {
            if (conversionQueue != null)
            {
                resolutionCombo.Items.Clear();
                conversionQueue.EnqueueFirst(presetCombo.SelectedItem.ToString());
            }
        }

        private void OnQueueSelectionChanged(object sender, EventArgs e)
        {
            if (fileList.SelectedItems.Count == 0) { return; }

            presetGroup.Text = "Edit Queue Item";
            savePresetButton.Text = "Apply";

            presetNameBox.Text = fileList.SelectedItems[0].SubItems[0].Text;
            presetCombo.SelectedIndex = presetCombo.Items.IndexOf(fileList.SelectedItems[0].SubItems[1].Text);
            resolutionCombo.SelectedIndex = resolutionCombo.Items.IndexOf(fileList.SelectedItems[0].SubItems[2].Text);

            stopButton.Enabled = true;
            presetGroup.Enabled = true;
            if (fileList.Items.Count < 2 || fileList.SelectedIndices.Count > 1)
            {
                pauseButton.Enabled = false;
                startButton.Enabled = false;                
            }
            else
            {                                               
                if (fileList.SelectedIndices[0] == 0)
                {
                    pauseButton.Enabled = false;
                    startButton.Enabled = true;                    
                }
                else if (fileList.SelectedIndices[0] == fileList.Items.Count - 1)
                {
                    pauseButton.Enabled = true;
                    startButton.Enabled = false;                    
                }
                else
                {
                    pauseButton.Enabled = true;
                    startButton.Enabled = true;                    
                }
            }

        }

        private void ConfirmAbort(object sender, System.EventArgs e)
        {
            DialogResult result;

            result = MessageBox.Show("Are you sure?", "Abort Conversion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
                conversionQueue.ClearAll();
        }

        private void MoveQueueItemUp(object sender, System.EventArgs e)
        {
            int selIndex;
            ListViewItem tmp;

            selIndex = fileList.SelectedIndices[0];
            tmp = fileList.Items[selIndex];
            fileList.Items.RemoveAt(selIndex);
            fileList.Items.Insert(selIndex - 1, tmp);
            conversionQueue.RetryEntry(selIndex);
        }

        private void MoveQueueItemDown(object sender, System.EventArgs e)
        {
            int selIndex;
            ListViewItem tmp;

            selIndex = fileList.SelectedIndices[0];
            tmp = fileList.Items[selIndex];
            fileList.Items.RemoveAt(selIndex);
            fileList.Items.Insert(selIndex + 1, tmp);

            conversionQueue.CancelEntry(selIndex);
        }

        private void RemoveQueueItems(object sender, System.EventArgs e)
        {
            while (fileList.SelectedItems.Count > 0)
            {
                conversionQueue.RemoveAt(fileList.SelectedIndices[fileList.SelectedItems.Count - 1]);
                fileList.Items.Remove(fileList.SelectedItems[fileList.SelectedItems.Count - 1]);
            }            

            if ( fileList.Items.Count == 0)            
                stopButton.Enabled = false;                                    
        }

        private void OnCategoryChanged(object sender, EventArgs e)
        {
            if (conversionQueue == null) { return; }

            targetPresetCombo.Items.Clear();
            conversionQueue.EnqueueSelected(sourceFormatCombo.SelectedItem.ToString());
        }

        private void AddProfile(object sender, EventArgs e)
        {

            if (isReady == false)
            {                
                ProfileForm frm = new ProfileForm(conversionQueue, sourceFormatCombo.Text, targetPresetCombo.Text, true);
                conversionQueue.SetPlaylist(frm);
                frm.Show();                
                isReady = true;
            }
            else
                MessageBox.Show("You may only Add/Edit one profile at a time.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Warning);            
        }

        private void EditProfile(object sender, EventArgs e)
        {
            if (isReady == false)
            {
                ProfileForm frm = new ProfileForm(conversionQueue, sourceFormatCombo.Text, targetPresetCombo.Text, false);
                conversionQueue.SetPlaylist(frm);
                frm.Show();
                isReady = true;
            }
            else
                MessageBox.Show("You may only Add/Edit one profile at a time.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void DeleteProfile(object sender, EventArgs e)
        {
            if (targetPresetCombo.Items.Count == 1) { MessageBox.Show("There must be at least 1 profile present.", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            if (targetPresetCombo.Text == "VideoWizard") { MessageBox.Show("The VideoWizard profile is required. You may not delete it", "Cannot Delete Profile", MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }

            DialogResult result = MessageBox.Show("Are you sure you want to delete the profile: " + targetPresetCombo.SelectedItem.ToString(), "Delete Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if ( result == DialogResult.No) { return; }

            conversionQueue.RenameEntry(sourceFormatCombo.SelectedItem.ToString(), targetPresetCombo.SelectedItem.ToString());
            bool sourceProfileChanged = false;
            if (targetPresetCombo.SelectedItem.ToString() == qualityComboBox.SelectedItem.ToString())
            {
                sourceProfileChanged = true;
            }

            if ( targetPresetCombo.SelectedIndex == 0)
            {
                if (sourceFormatCombo.SelectedItem.ToString() == presetCombo.SelectedItem.ToString())
                {
                    int Index1 = resolutionCombo.Items.IndexOf(targetPresetCombo.SelectedItem);
                    resolutionCombo.SelectedIndex = Index1 + 1;
                    resolutionCombo.Items.RemoveAt(Index1);
                }
                if (sourceFormatCombo.SelectedItem.ToString() == formatComboBox.SelectedItem.ToString())
                {
                    int Index1 = qualityComboBox.Items.IndexOf(targetPresetCombo.SelectedItem);
                    qualityComboBox.SelectedIndex = Index1 + 1;
                    qualityComboBox.Items.RemoveAt(Index1);
                }

                targetPresetCombo.SelectedIndex = targetPresetCombo.SelectedIndex + 1;
                targetPresetCombo.Items.RemoveAt(targetPresetCombo.SelectedIndex - 1);
            }
            else
            {
                if (sourceFormatCombo.Text == presetCombo.Text)
                {
                    Int32 tmpInd = resolutionCombo.Items.IndexOf(targetPresetCombo.SelectedItem);
                    resolutionCombo.SelectedIndex = tmpInd - 1;
                    resolutionCombo.Items.RemoveAt(tmpInd);
                }
                if (sourceFormatCombo.Text == formatComboBox.Text)
                {
                    Int32 tmpInd = qualityComboBox.Items.IndexOf(targetPresetCombo.SelectedItem);
                    qualityComboBox.SelectedIndex = tmpInd - 1;
                    qualityComboBox.Items.RemoveAt(tmpInd);
                }
                
                targetPresetCombo.SelectedIndex = targetPresetCombo.SelectedIndex - 1;
                targetPresetCombo.Items.RemoveAt(targetPresetCombo.SelectedIndex + 1);
            }
            if (sourceProfileChanged)
            {
                conversionQueue.SaveSourceSettings(formatComboBox.Text, qualityComboBox.Text, audioCodecCombo.Text, installPathTextBox.Text, autoQueueCheckBox.Checked, sourceTextBox.Text, ffmpegPathBox.Text, iPhoneTextBoxFour.Text, iPhoneCheckBoxTwo.Checked);
            }
        }

        private void ClearLog(object sender, EventArgs e)
        {
            logBox.Clear();
        }        

        private void OnWizardDocumentCompleted(object sender, EventArgs e)
        {
            if (videoBrowser.DocumentTitle == "VideoWizard - Index")
            {
                videoBrowser.Visible = true;
                videoBrowser.Dock = DockStyle.Fill;
            }

            if (videoBrowser.DocumentTitle == "VideoWizard - 4")
            {                
                browserOpenButton.Visible = true;
                helpTabs.SelectedTab = helpFaqTab;
                String doc1 = videoBrowser.Url.ToString();

                String[] strs1 = doc1.Split('?');
                String[] strs2 = strs1[1].Split('&');

                String tmpVf = "h264";
                String tmpVs = "qvga";
                String tmpVq = "high";
                String tmpVe = "off";
                String tmpAq = "high";

                for (int xx = 0; xx < strs2.Length; ++xx)
                {
                    String[] strs3 = strs2[xx].Split('=');
                    if (strs3[0] == "vf") { tmpVf = strs3[1]; }
                    if (strs3[0] == "vs") { tmpVs = strs3[1]; }
                    if (strs3[0] == "vq") { tmpVq = strs3[1]; }
                    if (strs3[0] == "ve") { tmpVe = strs3[1]; }
                    if (strs3[0] == "aq") { tmpAq = strs3[1]; }
                }

                ApplyDeviceProfile(tmpVf, tmpVs, tmpVq, tmpVe, tmpAq);
            }
        }

        private void OpenWizardIndex(object sender, EventArgs e)
        {
            videoBrowser.Navigate("http://www.videotools.example/software/videoconverters/" + GetProfileKey() + "/videowizard/1.php" + GetVersionQuery());
            ResetWizardTab();
        }

        private void BrowseWizardSource(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Media Files|*.avi;*.mpg;*.wmv;*.wma;*.asf;*.vob;*.mov;*.mkv;*.flv;*.tivo;*.avs;" +
                         "|AVI Files|*.avi" +
                         "|MPEG Files|*.mpg" +
                         "|WMV Files|*.wmv;*.wma;*.asf;" +
                         "|VOB Files|*.vob" +
                         "|QuickTime Files|*.mov" +
                         "|MKV Files|*.mkv" +
                         "|FLV Files|*.flv" +
                         "|TivoToGo Files|*.tivo" +
                         "|AviSynth Files|*.avs" +
                         "|All Files|*.*";
            dlg.Title = "Select Video to Convert";
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                browserLoadingLabel.Text = dlg.FileName;
                browserAddressBox.Text = System.IO.Path.GetFileName(dlg.FileName);
                browserTitleBox.Text = System.IO.Path.GetFileNameWithoutExtension(dlg.FileName);
                conversionQueue.RemoveByName(dlg.FileName);
            }
        }

        private void StartWizardConversion(object sender, EventArgs e)
        {
            conversionQueue.UpdateEntry(browserLoadingLabel.Text, formatComboBox.Text, "VideoWizard", browserTitleBox.Text);
            convertSubTabs.SelectedTab = queueTab;
            ResetWizardTab();
        }

        private void WizardGoBack(object sender, EventArgs e)
        {
            videoBrowser.GoBack();
        }

        private void WizardGoForward(object sender, EventArgs e)
        {
            videoBrowser.GoForward();
        }

        private void WizardRefresh(object sender, EventArgs e)
        {
            videoBrowser.Refresh();
        }

        private void OpenWizardMain(object sender, EventArgs e)
        {
            videoBrowser.Navigate("http://www.videotools.example/software/videoconverters/" + GetProfileKey() + "/videowizard/main.php" + GetVersionQuery());
            ResetWizardTab();
        }

        private void OnOnlineDocumentCompleted(object sender, EventArgs e)
        {
            if (onlineVideoBrowser.DocumentTitle == "Online Video - Index")
            {
                onlineVideoBrowser.Visible = true;
                onlineVideoBrowser.Dock = DockStyle.Fill;
            }

            if (onlineVideoBrowser.DocumentTitle.StartsWith("GetUrlVars"))
            {
                String doc1 = onlineVideoBrowser.DocumentTitle;
                String[] strs1 = doc1.Split('!');

                String paramStr = strs1[1];

                String[] strs2 = paramStr.Split('$');

                String site = "";
                String title = "";

                String findStr = "";
                String endStr = "";

                for (int jj = 0; jj < strs2.Length; ++jj)
                {
                    String[] strs3 = strs2[jj].Split('#');

                    if (strs3[0] == "site") { site = strs3[1]; }
                    if (strs3[0] == "title") { title = strs3[1]; }
                    if (strs3[0] == "findstr") { findStr = strs3[1]; }
                    if (strs3[0] == "endstr") { endStr = strs3[1]; }
                }

                if (findStr != "" && endStr != "")
                {
                    int index = notesBox.Text.IndexOf(findStr);
                    if (index < 0) { return; }
                    int index2 = notesBox.Text.IndexOf(endStr, index);
                    if (index2 < 0) { return; }
                    String urlVars = notesBox.Text.Substring(index, index2 - index);
                    urlVars = urlVars.Substring(findStr.Length, urlVars.Length - findStr.Length);
                    urlVars = urlVars.Replace("&", "|");
                    
                    String queryStr = "?site="+Uri.EscapeDataString(site)+"&title="+Uri.EscapeDataString(title)+"&urlvars="+Uri.EscapeDataString(urlVars);
                    onlineVideoBrowser.Navigate("http://www.videotools.example/software/videoconverters/" + GetProfileKey() + "/onlinevideo/download.php" + queryStr);
                }
            }

            if (onlineVideoBrowser.DocumentTitle.StartsWith("Download"))
            {

                String doc1 = onlineVideoBrowser.DocumentTitle;
                String[] strs1 = doc1.Split('!');

                String paramStr = strs1[1];

                String[] strs2 = paramStr.Split('$');

                String title = "";
                String url = "";

                for (int jj = 0; jj < strs2.Length; ++jj)
                {
                    String[] strs3 = strs2[jj].Split('#');


                    if (strs3[0] == "title") { title = strs3[1]; }
                    if (strs3[0] == "url") { url = strs3[1]; }
                }

                if (notesBox.Text != "")
                {
                    notesBox.Text = "";
                    conversionQueue.SetTitleOf(url, title);
                }
            }
        }

        private void OnlineGoBack(object sender, EventArgs e)
        {
            onlineVideoBrowser.GoBack();
        }

        private void OnlineGoForward(object sender, EventArgs e)
        {
            onlineVideoBrowser.GoForward();
        }

        private void OnlineRefresh(object sender, EventArgs e)
        {
            onlineVideoBrowser.Refresh();
        }

        private void CheckOnlineVideo(object sender, EventArgs e)
        {
            HtmlElement head;
            HtmlElementCollection headCollection;

            if (onlineVideoBrowser.Document != null)
            {
                headCollection = onlineVideoBrowser.Document.GetElementsByTagName("HTML");
                if (headCollection.Count == 1)
                {
                    head = headCollection[0];
                    notesBox.Text = head.OuterHtml;
                }
            }

            
            String myUrl = onlineVideoBrowser.Url.ToString();
            String myTitle = onlineVideoBrowser.DocumentTitle;

            String qString = "?title=" + Uri.EscapeDataString(myTitle) + "&url=" + Uri.EscapeDataString(myUrl);
            onlineVideoBrowser.Navigate("http://www.videotools.example/software/videoconverters/" + GetProfileKey() + "/onlinevideo/checkvideo.php" + qString);
        }

		private void OpenOnlineIndex(object sender, EventArgs e)
		{			
            onlineVideoBrowser.Navigate("http://www.videotools.example/software/videoconverters/" + GetProfileKey() + "/onlinevideo/index.php" + GetVersionQuery());
		}

        private void OpenDownloadedFile(object sender, EventArgs e)
        {
            if (jobListView.Items.Count == 0) { return; }            
            
            if (jobListView.SelectedItems.Count == 1)
            {
                if (jobListView.SelectedItems[0].SubItems[4].Text == "100%")
                {

                    System.Diagnostics.Process proc1 = new System.Diagnostics.Process();

                    proc1.StartInfo.FileName = jobListView.SelectedItems[0].SubItems[0].Text;
                    proc1.StartInfo.WorkingDirectory = iPhoneTextBoxFour.Text;

                    try
                    {
                        proc1.Start();
                    }
                    catch (Exception ex)
                    {}
                }
                else
                {
                    MessageBox.Show("The selected file is still being downloaded.", "Cannot Open File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }            
        }

        private void RemoveDownload(object sender, EventArgs e)
        {
            if ( jobListView.Items.Count == 0) { return;}            

            if (jobListView.SelectedItems.Count == 1)
            {
                if (jobListView.SelectedItems[0].SubItems[4].Text == "100%" || jobListView.SelectedItems[0].SubItems[3].Text != "Downloading..." || jobListView.SelectedItems[0].SubItems[4].Text == "")
                {
                    try
                    {
                        int Index = jobListView.SelectedItems[0].Index;
                        jobListView.Items.Remove(jobListView.SelectedItems[0]);
                        conversionQueue.SetState(Index);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("The file could not be removed from the list. Please try re-selecting it and performing the operation again.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    jobListView.Invalidate();
                    
                }
                else
                {
                    MessageBox.Show("Download must be complete before removing a file from the list.", "Cannot Remove File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void CancelDownload(object sender, EventArgs e)
        {
            if (jobListView.Items.Count == 0) { return; }

            if (jobListView.SelectedItems.Count == 1)
            {
                if (jobListView.SelectedItems[0].SubItems[4].Text == "100%")
                {
                    MessageBox.Show("File has already completed downloading.", "Zalnetra", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                Int32 selIndex = jobListView.SelectedItems[0].Index;

                jobListView.SelectedItems[0].SubItems[3].Text = "Cancelled";
                conversionQueue.SetPriority(selIndex);
            }
        }

        private void OpenOutputFolder(object sender, EventArgs e)
        {
            System.Diagnostics.Process proc1 = new System.Diagnostics.Process();

            proc1.StartInfo.FileName = iPhoneTextBoxFour.Text;
            try
            {
                proc1.Start();
            }
            catch (Exception ex)
            { }
        }

        private void RemoveCompletedDownloads(object sender, EventArgs e)
        {
            Int32 itemCount = jobListView.Items.Count;

            if ( itemCount == 0) { return;}            

            for (Int32 xx = itemCount - 1; xx >= 0; --xx)
            {
                if (jobListView.Items[xx].SubItems[4].Text == "100%" || jobListView.Items[xx].SubItems[3].Text != "Downloading..." || jobListView.Items[xx].SubItems[4].Text == "")
                {
                    Int32 Index = jobListView.Items[xx].Index;
                    jobListView.Items.Remove(jobListView.Items[xx]);
                    conversionQueue.SetState(Index);
                }
            }
            jobListView.Invalidate();
        }

        private void OnLibraryItemSelected(object sender, EventArgs e)
        {
            if (disabledListView.SelectedItems.Count != 1) { return; }
            conversionQueue.SetMessage(disabledListView.SelectedItems[0].Text);
            profileLabel.Text = disabledListView.SelectedItems[0].Text;
            detailsInfoLabel.Text = disabledListView.SelectedItems[0].Text;
        }

        private void OpenFileFolder(object sender, EventArgs e)
        {
            bool doesutilityexis = false;

            if (logList.SelectedItems.Count == 1) { doesutilityexis = true; }

            if (doesutilityexis == false) { return; }

            String file = "";

            file = conversionQueue.GetProgressText(logList.SelectedItems[0].Index);

            if (file == "") { return; }

            String tmpPath = System.IO.Path.GetDirectoryName(file);
            try
            {
                System.Diagnostics.Process.Start("explorer.exe", tmpPath);
            }
            catch (Exception ex) { }
        }

        private void OpenFile(object sender, EventArgs e)
        {
            bool doesutilityexis = false;

            if (logList.SelectedItems.Count == 1) { doesutilityexis = true; }

            if (doesutilityexis == false) { return; }

            String file = "";

            file = conversionQueue.GetProgressText(logList.SelectedItems[0].Index);

            if (file == "") { return; }

            String tmpFile = System.IO.Path.GetFileName(file);
            String tmpPath = System.IO.Path.GetDirectoryName(file);

            System.Diagnostics.Process proc1 = new System.Diagnostics.Process();

            proc1.StartInfo.FileName = tmpFile;
            proc1.StartInfo.WorkingDirectory = tmpPath;

            try
            {
                proc1.Start();
            }
            catch (Exception ex) { }
        }

        private void RemoveSelectedFiles(object sender, EventArgs e)
        {
            bool goodEntries = true;

            if (logList.SelectedItems.Count == 0) { goodEntries = false; }

            if (goodEntries == false) { return; }

            if (goodEntries == true)
            {
                Int32[] selIndices = new Int32[logList.SelectedItems.Count];
                for (Int32 jj = 0; jj < logList.SelectedItems.Count; ++jj)
                {
                    selIndices[jj] = logList.SelectedItems[jj].Index;
                }
                conversionQueue.SetRanges(profileLabel.Text, selIndices);
            }
        }

        private void CheckSelectedFile(object sender, EventArgs e)
        {
            bool doesutilityexis = false;

            if (logList.SelectedItems.Count == 1) { doesutilityexis = true; }

            if (doesutilityexis == false) { return; }

            String file = "";

            file = conversionQueue.GetProgressText(logList.SelectedItems[0].Index);

            if (file == "") { return; }

            conversionQueue.RemoveFile(file);
        }

        private void AddSelectedItems(object sender, EventArgs e)
        {
            if (outputInfoLabel.Text == "") { return; }

            if (logList.SelectedItems.Count == 0) { return; }

            Int32[] selIndices = new Int32[logList.SelectedItems.Count];
            for (Int32 jj = 0; jj < logList.SelectedItems.Count; ++jj)
            {
                selIndices[jj] = logList.SelectedItems[jj].Index;
            }
            conversionQueue.SetTrack(profileLabel.Text, outputInfoLabel.Text, selIndices);
        }

        private void RemoveSelectedItems(object sender, EventArgs e)
        {
            if (outputInfoLabel.Text == "") { return; }
            if (logList.SelectedItems.Count == 0) { return; }
            Int32[] selIndices = new Int32[logList.SelectedItems.Count];
            for (Int32 jj = 0; jj < logList.SelectedItems.Count; ++jj)
            {
                selIndices[jj] = logList.SelectedItems[jj].Index;
            }
            conversionQueue.SetTrackAlt(profileLabel.Text, outputInfoLabel.Text, selIndices);
        }

        private void OnCategorySelected(object sender, EventArgs e)
        {
            if (deviceListView.SelectedItems.Count != 1) { return; }

            conversionQueue.SetLabel(deviceListView.SelectedItems[0].Text);

            outputInfoLabel.Text = deviceListView.SelectedItems[0].Text;
            detailsStatusLabel.Text = deviceListView.SelectedItems[0].Text;
        }

        private void OpenClipFolder(object sender, EventArgs e)
        {
            bool doesutilityexis = false;

            if (recentList.SelectedItems.Count == 1) { doesutilityexis = true; }

            if (doesutilityexis == false) { return; }

            String file = "";

            file = conversionQueue.GetLiveProgressText(recentList.SelectedItems[0].Index);

            if (file == "") { return; }

            String tmpPath = System.IO.Path.GetDirectoryName(file);
            try
            {
                System.Diagnostics.Process.Start("explorer.exe", tmpPath);
            }
            catch (Exception ex) { }
        }

        private void OpenClip(object sender, EventArgs e)
        {
            bool doesutilityexis = false;

            if (recentList.SelectedItems.Count == 1) { doesutilityexis = true; }

            if (doesutilityexis == false) { return; }

            String file = "";

            file = conversionQueue.GetLiveProgressText(recentList.SelectedItems[0].Index);

            if (file == "") { return; }

            String tmpFile = System.IO.Path.GetFileName(file);
            String tmpPath = System.IO.Path.GetDirectoryName(file);

            System.Diagnostics.Process proc1 = new System.Diagnostics.Process();

            proc1.StartInfo.FileName = tmpFile;
            proc1.StartInfo.WorkingDirectory = tmpPath;

            try
            {
                proc1.Start();
            }
            catch (Exception ex) { }
        }

        private void RemoveClips(object sender, EventArgs e)
        {
            bool goodEntries = true;

            if (recentList.SelectedItems.Count == 0) { goodEntries = false; }

            if (goodEntries == false) { return; }

            if (goodEntries == true)
            {
                Int32[] selIndices = new Int32[recentList.SelectedItems.Count];
                for (Int32 jj = 0; jj < recentList.SelectedItems.Count; ++jj)
                {
                    selIndices[jj] = recentList.SelectedItems[jj].Index;
                }
                conversionQueue.SetLiveRanges(outputInfoLabel.Text, selIndices);
            }
        }

        private void ExportClips(object sender, EventArgs e)
        {
            if (recentList.SelectedItems.Count == 0) { return; }
            Int32[] selIndices = new Int32[recentList.SelectedItems.Count];
            for (Int32 jj = 0; jj < recentList.SelectedItems.Count; ++jj)
            {
                selIndices[jj] = recentList.SelectedItems[jj].Index;
            }
            conversionQueue.SetMappingAlt(outputInfoLabel.Text, profileLabel.Text, selIndices);
        }

        private void MoveClips(object sender, EventArgs e)
        {
            if (recentList.SelectedItems.Count == 0) { return; }
            Int32[] selIndices = new Int32[recentList.SelectedItems.Count];
            for (Int32 jj = 0; jj < recentList.SelectedItems.Count; ++jj)
            {
                selIndices[jj] = recentList.SelectedItems[jj].Index;
            }
            conversionQueue.SetMapping(outputInfoLabel.Text, profileLabel.Text, selIndices);
        }

        private void OnFormatSelected(object sender, EventArgs e)
        {
            if (disabledCopyListView.SelectedItems.Count != 1) { return; }
            
            conversionQueue.SetMessage(disabledCopyListView.SelectedItems[0].Text);

            detailsInfoLabel.Text = disabledCopyListView.SelectedItems[0].Text;
        }

        private void OnProfileSelected(object sender, EventArgs e)
        {
            if (deviceCopyListView.SelectedItems.Count != 1) { return; }

            conversionQueue.SetLabel(deviceCopyListView.SelectedItems[0].Text);

            detailsStatusLabel.Text = deviceCopyListView.SelectedItems[0].Text;
        }

        private void OnPcDeviceSelected(object sender, EventArgs e)
        {
            if (primaryCopyListView.SelectedItems.Count != 1) { return; }
            sendStatusBox.Text = primaryCopyListView.SelectedItems[0].Text;
            sendRecipientLabel.Text = "PC";
            sendStatusLabel.Text = primaryCopyListView.SelectedItems[0].Index.ToString();           
        }

        private void OnDeviceSelected(object sender, EventArgs e)
        {
            if (batchList.SelectedItems.Count != 1) { return; }
            sendStatusBox.Text = batchList.SelectedItems[0].Text;
            sendRecipientLabel.Text = "Device";
            sendStatusLabel.Text = batchList.SelectedItems[0].Index.ToString();           
        }

        private void ApplyDeviceSelection(object sender, EventArgs e)
        {
            if (sendRecipientLabel.Text == "DeviceN" || sendStatusLabel.Text == "IndexN") { return; }

            if ( sendRecipientLabel.Text == "PC"  )
                conversionQueue.SetProgress(detailsInfoLabel.Text, Int32.Parse(sendStatusLabel.Text), sendStatusBox.Text);

            if ( sendRecipientLabel.Text == "Device"  )
                conversionQueue.SetLiveProgress(detailsStatusLabel.Text, Int32.Parse(sendStatusLabel.Text), sendStatusBox.Text);
        }
	}
}
