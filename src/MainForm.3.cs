/*
 * Manages conversion profiles and the wizard on the main window. The Add, Delete and Save handlers
 * pass the current combo-box and text-box values to `engine`, and a `busy` flag keeps only one
 * profile editor open at a time. Page titles in the two embedded browsers act as commands that
 * switch tabs, show or hide toolbar buttons, follow redirects or resume a conversion. Public
 * setters let outside code write into labels, the progress bar and the server list. The wizard
 * methods build step URLs from the window's choices and rewrite the stored "VideoWizard" profile
 * for the device selected in `categoryComboBox`.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Zalnetra
{
    public partial class MainForm : System.Windows.Forms.Form
    {
		/// <summary>
		/// Opens a profile editor for the device in `retriesComboBox` and the profile in
		/// `fileListCombo`, but only when `busy` is false. This handler only ever sets `busy` to
		/// true, so a second Add stays blocked until `busy` is cleared somewhere else.
		/// </summary>
		private void AddProfileClick(System.Object sender,System.EventArgs e) {
		    if (busy==false) {
			    ProfileEditor frmEditor1=new ProfileEditor(engine,retriesComboBox.Text,fileListCombo.Text,false,false);
				
			    // The editor is registered with `engine` before it is shown, so the engine already
			    // holds it while the user works in it.
			    engine.SetProfileEditor(frmEditor1);
			    frmEditor1.Show();
			    // `busy` is set only after the editor is open, so a refused click leaves the flag
			    // unchanged.
			    busy=true;
			} else {
				MessageBox.Show("You may only Add/Edit one profile at a time.","Cannot Add/Edit Profile",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
        }

		/// <summary>
		/// Deletes the selected profile of the device in `retriesComboBox`, then removes it from
		/// `fileListCombo` and from any mirror list that shows the same device. Afterwards the
		/// selection moves to a neighbouring item.
		/// </summary>
		private void DeleteProfileClick(System.Object sender,System.EventArgs e) {
			// A device must always keep at least one profile, so deleting the last entry is
			// refused before any confirmation is asked.
			if (fileListCombo.Items.Count==1) {
			    MessageBox.Show("There must be at least 1 profile present.","Cannot Delete Profile",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			    return;
			}
			// The check is an exact, case-sensitive match on the displayed text of
			// `fileListCombo`.
			if (fileListCombo.Text=="VideoWizard") {
			    MessageBox.Show("The VideoWizard profile is required. You may not delete it","Cannot Delete Profile",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			    return;
			}
			DialogResult result1=MessageBox.Show("Are you sure you want to delete the profile: "+fileListCombo.SelectedItem.ToString(),"Delete Profile",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
			if (result1==DialogResult.No) {
			    return;
			}
			// The engine deletes the profile before the lists change, while `SelectedItem` still
			// names that profile.
			engine.DeleteProfile(retriesComboBox.SelectedItem.ToString(),fileListCombo.SelectedItem.ToString());
			// `def1` must be worked out before any selection moves, because moving the selection
			// changes what `SelectedItem` returns.
			bool def1=false;
			if (fileListCombo.SelectedItem.ToString()==sortComboBox.SelectedItem.ToString()) {
			    def1=true;
			}
			// When the first item is deleted there is no earlier item, so the selection moves
			// forward; in every other case it moves back one place.
			if (fileListCombo.SelectedIndex==0) {
			    // `audioCodecCombo` mirrors the profiles only when it shows the same device. It is
			    // updated before `fileListCombo` moves, because `IndexOf` looks up the item that
			    // is still selected there.
			    if (retriesComboBox.SelectedItem.ToString()==cpuComboBox.SelectedItem.ToString()) {
					int index1=audioCodecCombo.Items.IndexOf(fileListCombo.SelectedItem);
					// The next item is selected before the removal, so the list never holds a
					// removed item as its selection.
					audioCodecCombo.SelectedIndex=index1+1;
					audioCodecCombo.Items.RemoveAt(index1);
				}
				if (retriesComboBox.SelectedItem.ToString()==categoryComboBox.SelectedItem.ToString()) {
				    int index2=sortComboBox.Items.IndexOf(fileListCombo.SelectedItem);
					sortComboBox.SelectedIndex=index2+1;
					sortComboBox.Items.RemoveAt(index2);
				}
				// Example: for items [A,B,C] with A selected, index 1 (B) is selected and index 0
				// is removed. That leaves [B,C] with B selected.
				fileListCombo.SelectedIndex=fileListCombo.SelectedIndex+1;
				fileListCombo.Items.RemoveAt(fileListCombo.SelectedIndex-1);
			} else {
				if (retriesComboBox.Text==cpuComboBox.Text) {
				    int index3=audioCodecCombo.Items.IndexOf(fileListCombo.SelectedItem);
					audioCodecCombo.SelectedIndex=index3-1;
					audioCodecCombo.Items.RemoveAt(index3);
				}
				if (retriesComboBox.Text==categoryComboBox.Text) {
				    int index4=sortComboBox.Items.IndexOf(fileListCombo.SelectedItem);
					sortComboBox.SelectedIndex=index4-1;
					sortComboBox.Items.RemoveAt(index4);
				}
				// Example: for [A,B,C] with C selected, index 1 (B) is selected and index 2 is
				// removed, leaving [A,B] with B still selected.
				fileListCombo.SelectedIndex=fileListCombo.SelectedIndex-1;
				fileListCombo.Items.RemoveAt(fileListCombo.SelectedIndex+1);
			}
			// If the deleted profile was the one selected in `sortComboBox`, that list now shows a
			// neighbour. The settings are saved again so the stored choice matches the list.
			if (def1==true) {
			    engine.SaveSettings(categoryComboBox.Text,sortComboBox.Text,formatCombo.Text,statusBox.Text,keepCheck.Checked,cookieTextBox.Text,autoQueueCheck.Checked,userAgentTextBox.Text,intervalBox.Text,outputNameBox.Text,optionCheck.Checked,checkUpdatesCheckBox.Checked,languageComboBox.Text,bitrateCombo.Text);
			}
        }

		/// <summary>
		/// Lets the user pick a folder for `cookieTextBox`, starting from its current text, then
		/// refreshes the folder warning so it reflects the new value.
		/// </summary>
		private void CleanAndRefreshClick(System.Object sender,System.EventArgs e) {
			cookieTextBox.Text=BrowseForFolder(cookieTextBox.Text);
			UpdateFolderWarning();
		}

		/// <summary>
		/// Ties the two dependent fields to `autoQueueCheck`. Unchecking clears their text, so the
		/// next `SaveSettings` call stores empty values for them rather than hidden old ones.
		/// </summary>
		private void ToggleTrimFields(System.Object sender,System.EventArgs e) {
			if (autoQueueCheck.Checked) {
			    userAgentTextBox.Enabled=true;
				intervalBox.Enabled=true;
				userAgentTextBox.Enabled=true;
            } else {
				userAgentTextBox.Text="";
				intervalBox.Text="";
				userAgentTextBox.Enabled=false;
				intervalBox.Enabled=false;
				userAgentTextBox.Enabled=false;
		    }
        }

		/// <summary>
		/// Fills `userAgentTextBox` from the folder picker, starting from the text it already
		/// holds.
		/// </summary>
		private void CleanTrimValue(System.Object sender,System.EventArgs e) {
			userAgentTextBox.Text=BrowseForFolder(userAgentTextBox.Text);
		}

		/// <summary>
		/// Stores all settings fields in one call. The queue timer is restarted only after the
		/// save, so it starts again with the values just written.
		/// </summary>
		private void SaveProfileClick(System.Object sender,System.EventArgs e) {
		    engine.SaveSettings(categoryComboBox.Text,sortComboBox.Text,formatCombo.Text,statusBox.Text,keepCheck.Checked,cookieTextBox.Text,autoQueueCheck.Checked,userAgentTextBox.Text,intervalBox.Text,outputNameBox.Text,optionCheck.Checked,checkUpdatesCheckBox.Checked,languageComboBox.Text,bitrateCombo.Text);
			this.RestartQueueTimer();
		}

		/// <summary>
		/// Treats browser page titles as commands. "Banners" and "Interstitial" titles in
		/// `helpBrowser` bring the help tab forward, and the interstitial also hides the toolbar. A
		/// "Redirect:" title in `previewBrowser` sends that browser on to the rest of the title.
		/// Any other title restores the toolbar, and a "Close:Convert…" title also ends the help
		/// page.
		/// </summary>
		private void RouteDocumentTitle(System.Object sender,System.EventArgs e) {
		    if (helpBrowser.DocumentTitle.StartsWith("Banners")) {
		        if (mainTabControl.SelectedTab!=helpTab) {
				    mainTabControl.SelectedTab=helpTab;
					return;
				}
			} else if (helpBrowser.DocumentTitle.StartsWith("Interstitial")) {
			    playToolButton.Visible=false;
				stopToolButton.Visible=false;
				deleteToolButton.Visible=false;
				reloadToolButton.Visible=false;
				statusToolLabel.Text="Your Conversion has Started - Click Ad or Scroll to the Bottom to Close Page";
				statusToolLabel.Visible=true;
				if (mainTabControl.SelectedTab!=helpTab) {
				    mainTabControl.SelectedTab=helpTab;
					return;
				}
			} else if (previewBrowser.DocumentTitle.StartsWith("Redirect:")) {
			    // "Redirect:" is 9 characters long, so `Substring(9)` keeps only the target. For
			    // example, "Redirect:abc" navigates to "abc".
			    string text1=previewBrowser.DocumentTitle.Substring(9);
				previewBrowser.Navigate(text1);
			} else {
			    // This branch runs for every title that matched none of the cases above, so the
			    // toolbar is restored each time.
			    statusToolLabel.Visible=false;
				statusToolLabel.Text="Click Ad";
				playToolButton.Visible=true;
				stopToolButton.Visible=true;
				deleteToolButton.Visible=true;
				reloadToolButton.Visible=true;
				// "Close:ConvertProgress" opens `detailTab` and "Close:ConvertVideoFile" opens
				// `webTab`. Either one then returns to the overview, resumes the conversion and
				// blanks `helpBrowser`. The blank page no longer carries the "Close:" title.
				if (helpBrowser.DocumentTitle.StartsWith("Close:Convert")) {
				    if (helpBrowser.DocumentTitle=="Close:ConvertProgress") {
				        detailTabControl.SelectedTab=detailTab;
					}
					if (helpBrowser.DocumentTitle=="Close:ConvertVideoFile") {
					    detailTabControl.SelectedTab=webTab;
					}
					mainTabControl.SelectedTab=overviewTab;
					ResumeConversion();
					stopToolButton.Checked=true;
					helpBrowser.Navigate("about:blank");
				}
			}
		}

		/// <summary>
		/// Shows the first-run form and disables this whole window. `SetFormEnabled(true)` is the
		/// public way to turn the window back on.
		/// </summary>
		public void OpenOptionsDialog() {
		    FirstRunForm frmFirstRun1=new FirstRunForm(engine);
		    engine.SetFirstRunForm(frmFirstRun1);
		    frmFirstRun1.Show();
		    this.Enabled=false;
		}

		public void SetFormEnabled(bool value) {
		    this.Enabled=value;
		}

		/// <summary>
		/// Adds a device entry to the three device lists; the delete handler compares the text of
		/// these lists to decide which profile lists to update.
		/// </summary>
		public void AddProfileToLists(string value) {
		    cpuComboBox.Items.Add(value);
			categoryComboBox.Items.Add(value);
			retriesComboBox.Items.Add(value);
		}

		/// <summary>
		/// Turns string names into message-box enums. Every `button` string gives `OK`, and only
		/// the exact string "Exclamation" changes the icon from its default of `Asterisk`.
		/// </summary>
		public void ShowMessageBox(string title,string text,string button,string icon) {
		    MessageBoxButtons b11;
		    MessageBoxIcon i11=MessageBoxIcon.Asterisk;
		    if (button=="OK") {
		        b11=MessageBoxButtons.OK;
		    } else {
			    b11=MessageBoxButtons.OK;
			} 
			if (icon=="Exclamation") {
			    i11=MessageBoxIcon.Exclamation;
			} 
			MessageBox.Show(text,title,b11,i11);
		}

		public bool IsOptionEnabled() {
		    return enableSslCheckBox.Checked;
		}

		public void SetStatusText(string value) {
		    remainingLabel.Text=value;
		}

		/// <summary>
		/// The value must lie within the bar's `Minimum`–`Maximum` range, or setting
		/// `ProgressBar.Value` throws `ArgumentOutOfRangeException`. Zero blanks the label next to
		/// the bar, and any other value is shown as a percentage, for example 42 gives "42%".
		/// </summary>
		public void SetProgressValue(int value) {
		    downloadProgressBar.Value=value;
			if (downloadProgressBar.Value==0) {
			    elapsedLabel.Text="";
			} else {
			    elapsedLabel.Text=downloadProgressBar.Value.ToString()+"%";		    
			}
		}

		/// <summary>
		/// This setter and the ones after it write the value unchanged into a single label. The
		/// label each one uses is the one named in its body.
		/// </summary>
		public void SetFileNameText(string value) {
		    channelLabel.Text=value;
		}

		public void SetDurationText(string value) {
		    likesLabel.Text=value;
		}

		public void SetSizeText(string value) {
		    dislikesLabel.Text=value;
		}

		public void SetBitrateText(string value) {
		    commentsLabel.Text=value;
		}

		public void SetFrameRateText(string value) {
		    statusLabel.Text=value;
		}

		public void SetAudioCodecText(string value) {
		    errorLabel.Text=value;
		}

		public void SetOutputPathText(string value) {
		    bitrateLabel.Text=value;
		}

		public void SetPresetText(string value) {
		    subscribersLabel.Text=value;
		}

		public void SetQualityText(string value) {
		    ratingLabel.Text=value;
		}

		/// <summary>
		/// Appends to the end of `serverListView`. Used with `RemoveFirstListItem`, this makes the
		/// list behave as a first-in, first-out queue.
		/// </summary>
		public void AddListItem(string value) {
		    ListViewItem item1=new ListViewItem(value);
			serverListView.Items.Add(item1);
		}

		/// <summary>
		/// Requires at least one item: on an empty list, `RemoveAt(0)` throws
		/// `ArgumentOutOfRangeException`.
		/// </summary>
		public void RemoveFirstListItem() {
		    serverListView.Items.RemoveAt(0);
		}

		/// <summary>
		/// Chooses a wizard step from the text of `languageComboBox`, but only while `settingsTab`
		/// is selected. The query always starts with the version from `historyLabel` and the
		/// length. "Show All Steps" goes to step 2 and adds the container, codecs, resolution and
		/// aspect. For example, width "640" and height "480" give `res=640x480`. The two skip
		/// options go to step 3 or 4 and reveal the panels for the skipped steps. Any other text
		/// navigates nowhere.
		/// </summary>
		public void NavigateToWizardStep(string container,string videocodec,string audiocodec,string timelength,string width,string height,string aspect) {
		    string params1="?version="+historyLabel.Text+"&length="+timelength;
			if (settingsTabControl.SelectedTab==settingsTab) {
		        if (languageComboBox.Text=="Show All Steps") {
				    wbWizardNavigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/normal/2.php"+params1+"&con="+container+"&vco="+videocodec+"&aco="+audiocodec+"&res="+width+"x"+height+"&asp="+aspect);
				} else if (languageComboBox.Text=="Skip Step 2") {
				    // The `skip` marker grows with the number of skipped steps: "O" for one and
				    // "OT" for two.
				    params1=params1+"&skip=O";
					wbWizardNavigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/normal/3.php"+params1);
					optionsPanel.BackColor=Color.Transparent;
					diagnosticsPanel.Visible=true;
				} else if (languageComboBox.Text=="Skip Steps 2 and 3") {
				    params1=params1+"&skip=OT";
					wbWizardNavigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/normal/4.php"+params1);
					optionsPanel.BackColor=Color.Transparent;
					diagnosticsPanel.Visible=true;
					footerPanel.Visible=true;
				}
			}
		}

		/// <summary>
		/// Every wizard step page is loaded into `webBrowser` through this method.
		/// </summary>
		private void wbWizardNavigate(string url) {
		    webBrowser.Navigate(url);
		}

		/// <summary>
		/// Resets the window for a wizard mode. "normal" hides and clears the four step panels and
		/// selects `settingsTab`, which `NavigateToWizardStep` needs before it will navigate.
		/// "power" clears the three search fields and selects `advancedTab`. Any other mode changes
		/// nothing.
		/// </summary>
		private void ApplyWizardMode(string mode) {
		    if (mode=="normal") {
		        optionsPanel.Visible=false;
				diagnosticsPanel.Visible=false;
				footerPanel.Visible=false;
				contentPanel.Visible=false;
				downloadPathTextBox.Text="";
				threadsLabel.Text="";
				traceFileTextBox.Text="";
				urlTextBox.Text="";
				optionsPanel.BackColor=Color.Transparent;
				diagnosticsPanel.BackColor=Color.Transparent;
				footerPanel.BackColor=Color.Transparent;
				contentPanel.BackColor=Color.Transparent;
				settingsTabControl.SelectedTab=settingsTab;
			} else if (mode=="power") {
			    searchTextBox.Text="";
				searchPathTextBox.Text="";
				searchQueryTextBox.Text="";
				settingsTabControl.SelectedTab=advancedTab;
			}
		}

		/// <summary>
		/// Resets the panels for `mode` and then loads a start page chosen by the text of
		/// `bitrateCombo`, not by `mode`. That text can equal at most one of "Prompt", "Normal" and
		/// "Power", so there is at most one navigation. Any other text leaves the browser where it
		/// is.
		/// </summary>
		private void NavigateWizardMode(string mode) {
		    this.ApplyWizardMode(mode);
		    if (bitrateCombo.Text=="Prompt") {
		        webBrowser.Navigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/index.php"+this.GetVersionQuery());
			} 
			if (bitrateCombo.Text=="Normal") {
			    webBrowser.Navigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/normal/1.php"+this.GetVersionQuery());
			} 
			if (bitrateCombo.Text=="Power") {
			    webBrowser.Navigate("http://www.videoconverter.example/software/videoconverter3/"+GetDeviceKey()+"/videowizard/power/1.php"+this.GetVersionQuery());
			}
		}

		/// <summary>
		/// Puts the three selectors that `ApplyDeviceProfile` reads back to index 0, and the volume
		/// text back to "0". In `ApplyDeviceProfile`, index 0 means volume off, frame rate "Auto"
		/// and start offset "0". Each list must hold at least one item, or selecting index 0
		/// throws.
		/// </summary>
		private void ResetAudioControls() {
		    sourceFormatComboBox.SelectedIndex=0;
			targetFormatComboBox.SelectedIndex=0;
			outputPathTextBox.Text="0";
			presetComboBox.SelectedIndex=0;
			convertToolButton.Visible=true;
		}

		/// <summary>
		/// Loads every field of the "VideoWizard" profile for the device in `categoryComboBox`. For
		/// the two listed device groups it overrides the fields that the wizard choices and the
		/// selectors decide, then saves the profile. For any other device the profile is saved back
		/// with the values it already had. Wherever an argument matches none of the listed strings,
		/// the stored value is kept.
		/// </summary>
		private void ApplyDeviceProfile(string mode,string resolution,string quality,string encoding,string audioquality) {
		    string parentdevice=categoryComboBox.Text;
			string parentprofile="VideoWizard";
			string parentdescription=engine.GetDescription(parentdevice,parentprofile);
			string parentcontainer=engine.GetContainer(parentdevice,parentprofile);
			string parentstartoffset=engine.GetStartOffset(parentdevice,parentprofile);
			string parentvcodec=engine.GetVideoCodec(parentdevice,parentprofile);
			string parentcodecprofile=engine.GetCodecProfile(parentdevice,parentprofile);
			string parentlevel=engine.GetCodecLevel(parentdevice,parentprofile);
			string parentvmode=engine.GetVideoMode(parentdevice,parentprofile);
			string parentvbitrate=engine.GetVideoBitrate(parentdevice,parentprofile);
			string parentvbitratemode=engine.GetVideoBitrateMode(parentdevice,parentprofile);
			string parentaspect=engine.GetAspectRatio(parentdevice,parentprofile);
			string parentcrop=engine.GetCropMode(parentdevice,parentprofile);
			string parentpad=engine.GetPadMode(parentdevice,parentprofile);
			string parentdeinterlace=engine.GetDeinterlace(parentdevice,parentprofile);
			string parentfps=engine.GetFrameRate(parentdevice,parentprofile);
			string parentresolution=engine.GetResolution(parentdevice,parentprofile);
			bool parenttwopass=engine.GetTwoPass(parentdevice,parentprofile);
			bool parentkeepaspect=engine.GetKeepAspect(parentdevice,parentprofile);
			string parentacodec=engine.GetAudioCodec(parentdevice,parentprofile);
			string parentchannels=engine.GetAudioChannels(parentdevice,parentprofile);
			string parentfrequency=engine.GetAudioSampleRate(parentdevice,parentprofile);
			string parentamode=engine.GetAudioMode(parentdevice,parentprofile);
			string parentextension=engine.GetFileExtension(parentdevice,parentprofile);
			string parentfolder=engine.GetOutputFolder(parentdevice,parentprofile);
			string parentnaming=engine.GetFileNaming(parentdevice,parentprofile);
			string parentthreads=engine.GetThreads(parentdevice,parentprofile);
			string parentextraargs=engine.GetExtraArguments(parentdevice,parentprofile);
			bool parentvolumeenabled=engine.GetVolumeEnabled(parentdevice,parentprofile);
			bool parentnormalize=engine.GetNormalizeEnabled(parentdevice,parentprofile);
			string parentsubtitles=engine.GetSubtitleMode(parentdevice,parentprofile);
			bool parentboost=engine.GetBoostEnabled(parentdevice,parentprofile);
			string parentvolume=engine.GetVolumeLevel(parentdevice,parentprofile);
			bool parentacopy=engine.GetCopyAudio(parentdevice,parentprofile);
			string parentbufsize=engine.GetBufferSize(parentdevice,parentprofile);
			string parentminrate=engine.GetMinRate(parentdevice,parentprofile);
			string parentmaxrate=engine.GetMaxRate(parentdevice,parentprofile);
			string parentgop=engine.GetGopSize(parentdevice,parentprofile);
			bool parentvcopy=engine.GetCopyVideo(parentdevice,parentprofile);
			string parentpostcommand=engine.GetPostCommand(parentdevice,parentprofile);
			bool parenthighres=engine.GetHighResolution(parentdevice,parentprofile);
			bool parentmpeg4flags=engine.GetMpeg4Flags(parentdevice,parentprofile);
			string parentduration=engine.GetDuration(parentdevice,parentprofile);
			string parentaformat=engine.GetAudioFormat(parentdevice,parentprofile);
			string parentabitrate=engine.GetAudioBitrate(parentdevice,parentprofile);
			string parenttags=engine.GetTags(parentdevice,parentprofile);
			string parentplaylistname=engine.GetPlaylistName(parentdevice,parentprofile);
			string parentsyncfolder=engine.GetSyncFolder(parentdevice,parentprofile);
			string parentnotes=engine.GetNotes(parentdevice,parentprofile);
			// First device group. Example: "h264", "qvga", quality "high", encoding "off" gives
			// H.264, Baseline Profile, Level 1.3, 320x240, video bitrate 640, buffer size 2000,
			// max rate 768 and GOP 250.
			if ((parentdevice=="iPod_5G") || (parentdevice=="iPodClassic_6G") || (parentdevice=="iPodNano_3G")) {
			    if (mode=="mpeg4sp") {
			        parentvcodec="MPEG-4";
			    }
				if (mode=="h264") {
				    parentvcodec="H.264";
				}
				if (mode=="mpeg4sp") {
				    parentcodecprofile="Simple Profile";
				}
				if (mode=="h264") {
				    // The MPEG-4 flags are cleared only for H.264; in the "mpeg4sp" mode they keep
				    // their stored value.
				    parentcodecprofile="Baseline Profile";
					parentmpeg4flags=false;
				}
				if (mode=="mpeg4sp") {
				    parentlevel="Unrestricted";
				}
				if ((mode=="h264") && (resolution=="qvga")) {
				    parentlevel="Level 1.3";
				}
				if ((mode=="h264") && (resolution=="vga")) {
				    parentlevel="Level 3";
				}
				if (resolution=="qvga") {
				    parentresolution="320x240";
				}
				if (resolution=="vga") {
				    parentresolution="640x480";
				}
				// The high-resolution flag is true only for "vga" on the first device named in
				// this group. Every other combination in the group sets it to false.
				if ((resolution=="vga") && (parentdevice=="iPod_5G")) {
				    parenthighres=true;
				} else {
				    parenthighres=false;
				}
				// The encoding choice fills the extra arguments, buffer size, max rate and GOP.
				// "mpeg4sp" uses the same rate figures whatever the resolution, while "h264"
				// depends on it: "qvga" gives 2000/768/250 and "vga" gives 10000/10000/300.
				if ((encoding=="off") && (mode=="mpeg4sp")) {
				    parentextraargs="";
					parentbufsize="2500";
					parentmaxrate="2500";
					parentgop="250";
				}
				if ((encoding=="on") && (mode=="mpeg4sp")) {
				    parentextraargs="-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					parentbufsize="2500";
					parentmaxrate="2500";
					parentgop="250";
				}
				if ((encoding=="off") && (mode=="h264") && (resolution=="qvga")) {
				    parentextraargs="";
					parentbufsize="2000";
					parentmaxrate="768";
					parentgop="250";
				}
				if ((encoding=="on") && (mode=="h264") && (resolution=="qvga")) {
				    parentextraargs="-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -flags2 +mixed_refs -me umh -subq 7 -trellis 2 -refs 5 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					parentbufsize="2000";
					parentmaxrate="768";
					parentgop="250";
				}
				if ((encoding=="off") && (mode=="h264") && (resolution=="vga")) {
				    parentextraargs="";
					parentbufsize="10000";
					parentmaxrate="10000";
					parentgop="300";
				}
				if ((encoding=="on") && (mode=="h264") && (resolution=="vga")) {
				    parentextraargs="-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					parentbufsize="10000";
					parentmaxrate="10000";
					parentgop="300";
				}
				// Video bitrate comes from the mode, resolution and quality together. For example,
				// "mpeg4sp" with "vga" at "best" gives 2048, while "h264" with "vga" at "best"
				// gives 1408.
				if ((quality=="basic") && (mode=="mpeg4sp") && (resolution=="qvga")) {
				    parentvbitrate="512";
				}
				if ((quality=="medium") && (mode=="mpeg4sp") && (resolution=="qvga")) {
				    parentvbitrate="768";
				}
				if ((quality=="high") && (mode=="mpeg4sp") && (resolution=="qvga")) {
				    parentvbitrate="1024";
				}
				if ((quality=="best") && (mode=="mpeg4sp") && (resolution=="qvga")) {
				    parentvbitrate="1536";
				}
				if ((quality=="basic") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="768";
				}
				if ((quality=="medium") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="1024";
				}
				if ((quality=="high") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="1536";
				}
				if ((quality=="best") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="2048";
				}
				if ((quality=="basic") && (mode=="h264") && (resolution=="qvga")) {
				    parentvbitrate="384";
				}
				if ((quality=="medium") && (mode=="h264") && (resolution=="qvga")) {
				    parentvbitrate="512";
				}
				if ((quality=="high") && (mode=="h264") && (resolution=="qvga")) {
				    parentvbitrate="640";
				}
				if ((quality=="best") && (mode=="h264") && (resolution=="qvga")) {
				    parentvbitrate="768";
				}
				if ((quality=="basic") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="512";
				}
				if ((quality=="medium") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="768";
				}
				if ((quality=="high") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="1024";
				}
				if ((quality=="best") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="1408";
				}
				// Audio bitrate follows the audio quality alone: 64, 96, 128 or 160 for basic,
				// medium, high and best.
				if (audioquality=="basic") {
				    parentabitrate="64";
				}
				if (audioquality=="medium") {
				    parentabitrate="96";
				}
				if (audioquality=="high") {
				    parentabitrate="128";
				}
				if (audioquality=="best") {
				    parentabitrate="160";
				}
				// Index 0 turns all volume handling off. Index 1 turns on volume, normalize and
				// boost, and index 2 turns on volume alone. For indexes 1 and 2 an empty level box
				// is first set to "0" in the window too, so the saved level and the displayed
				// level agree.
				if (sourceFormatComboBox.SelectedIndex==0) {
				    parentvolumeenabled=false;
					parentnormalize=false;
					parentboost=false;
					parentvolume="0";
				} else if (sourceFormatComboBox.SelectedIndex==1) {
				    parentvolumeenabled=true;
					parentnormalize=true;
					parentboost=true;
					if (outputPathTextBox.Text=="") {
					    outputPathTextBox.Text="0";
					}
					parentvolume=outputPathTextBox.Text;
				} else if (sourceFormatComboBox.SelectedIndex==2) {
				    parentvolumeenabled=true;
					parentnormalize=false;
					parentboost=false;
					if (outputPathTextBox.Text=="") {
					    outputPathTextBox.Text="0";
					}
					parentvolume=outputPathTextBox.Text;
				}
				// This block runs after the encoding block. For indexes 0–2 it replaces the extra
				// arguments chosen there, with "" or "-async 1", and sets the frame rate to "Auto"
				// or "29.97".
				if (targetFormatComboBox.SelectedIndex==0) {
				    parentextraargs="";
					parentfps="Auto";
				} else if (targetFormatComboBox.SelectedIndex==1) {
				    parentextraargs="-async 1";
					parentfps="Auto";
				} else if (targetFormatComboBox.SelectedIndex==2) {
				    parentextraargs="";
					parentfps="29.97";
				}				
				// Indexes 0–6 map to start offsets 0, 15, 30, 45, 60, 120 and 240. Any other
				// index, such as -1 when nothing is selected, keeps the stored offset.
				if (presetComboBox.SelectedIndex==0) {
				    parentstartoffset="0";
				} else if (presetComboBox.SelectedIndex==1) {
				    parentstartoffset="15";
				} else if (presetComboBox.SelectedIndex==2) {
				    parentstartoffset="30";
				} else if (presetComboBox.SelectedIndex==3) {
				    parentstartoffset="45";
				} else if (presetComboBox.SelectedIndex==4) {
				    parentstartoffset="60";
				} else if (presetComboBox.SelectedIndex==5) {
				    parentstartoffset="120";
				} else if (presetComboBox.SelectedIndex==6) {
				    parentstartoffset="240";
				}
			}
			// Second device group. It follows the same steps as the first, but uses "native"
			// (480x320, Level 2.1 for H.264) in place of "qvga", always clears the high-resolution
			// flag, and uses 4000/4000/250 rate figures for "h264" at "native".
			if ((parentdevice=="iPhone_1G") || (parentdevice=="iPodTouch_1G")) {
			    if (mode=="mpeg4sp") {
			        parentvcodec="MPEG-4";
			    }
				if (mode=="h264") {
				    parentvcodec="H.264";
				}
				if (mode=="mpeg4sp") {
				    parentcodecprofile="Simple Profile";
				}
				if (mode=="h264") {
				    parentcodecprofile="Baseline Profile";
					parentmpeg4flags=false;
				}
				if (mode=="mpeg4sp") {
				    parentlevel="Unrestricted";
				}
				if ((mode=="h264") && (resolution=="native")) {
				    parentlevel="Level 2.1";
				}
				if ((mode=="h264") && (resolution=="vga")) {
				    parentlevel="Level 3";
				}
				if (resolution=="native") {
				    parentresolution="480x320";
				}
				if (resolution=="vga") {
				    parentresolution="640x480";
				}
				parenthighres=false;
				if ((encoding=="off") && (mode=="mpeg4sp")) {
				    parentextraargs="";
					parentbufsize="2500";
					parentmaxrate="2500";
					parentgop="250";
				}
				if ((encoding=="on") && (mode=="mpeg4sp")) {
				    parentextraargs="-flags +aic+mv4+trell -mbd 2 -cmp 2 -subcmp 2";
					parentbufsize="2500";
					parentmaxrate="2500";
					parentgop="250";
				}
				if ((encoding=="off") && (mode=="h264") && (resolution=="native")) {
				    parentextraargs="";
					parentbufsize="4000";
					parentmaxrate="4000";
					parentgop="250";
				}
				if ((encoding=="on") && (mode=="h264") && (resolution=="native")) {
				    parentextraargs="-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					parentbufsize="4000";
					parentmaxrate="4000";
					parentgop="250";
				}
				if ((encoding=="off") && (mode=="h264") && (resolution=="vga")) {
				    parentextraargs="";
					parentbufsize="10000";
					parentmaxrate="10000";
					parentgop="300";
				}
				if ((encoding=="on") && (mode=="h264") && (resolution=="vga")) {
				    parentextraargs="-flags +loop -cmp +chroma -partitions +parti4x4+partp4x4+partp8x8+partb8x8 -me umh -subq 7 -trellis 2 -refs 1 -me_range 16 -keyint_min 25 -sc_threshold 40 -i_qfactor 0.71 -rc_eq \"blurCplx^(1-qComp)\" -qcomp 0.6 -qmin 10 -qmax 51 -qdiff 4";
					parentbufsize="10000";
					parentmaxrate="10000";
					parentgop="300";
				}
				if ((quality=="basic") && (mode=="mpeg4sp") && (resolution=="native")) {
				    parentvbitrate="512";
				}
				if ((quality=="medium") && (mode=="mpeg4sp") && (resolution=="native")) {
				    parentvbitrate="768";
				}
				if ((quality=="high") && (mode=="mpeg4sp") && (resolution=="native")) {
				    parentvbitrate="1024";
				}
				if ((quality=="best") && (mode=="mpeg4sp") && (resolution=="native")) {
				    parentvbitrate="1536";
				}
				if ((quality=="basic") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="768";
				}
				if ((quality=="medium") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="1024";
				}
				if ((quality=="high") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="1536";
				}
				if ((quality=="best") && (mode=="mpeg4sp") && (resolution=="vga")) {
				    parentvbitrate="2048";
				}
				// In this group, "h264" and "mpeg4sp" use the same bitrate tables. For example,
				// "native" at "best" gives 1536 and "vga" at "best" gives 2048.
				if ((quality=="basic") && (mode=="h264") && (resolution=="native")) {
				    parentvbitrate="512";
				}
				if ((quality=="medium") && (mode=="h264") && (resolution=="native")) {
				    parentvbitrate="768";
				}
				if ((quality=="high") && (mode=="h264") && (resolution=="native")) {
				    parentvbitrate="1024";
				}
				if ((quality=="best") && (mode=="h264") && (resolution=="native")) {
				    parentvbitrate="1536";
				}
				if ((quality=="basic") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="768";
				}
				if ((quality=="medium") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="1024";
				}
				if ((quality=="high") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="1536";
				}
				if ((quality=="best") && (mode=="h264") && (resolution=="vga")) {
				    parentvbitrate="2048";
				}
				if (audioquality=="basic") {
				    parentabitrate="64";
				}
				if (audioquality=="medium") {
				    parentabitrate="96";
				}
				if (audioquality=="high") {
				    parentabitrate="128";
				}
				if (audioquality=="best") {
				    parentabitrate="160";
				}
				if (sourceFormatComboBox.SelectedIndex==0) {
				    parentvolumeenabled=false;
					parentnormalize=false;
					parentboost=false;
					parentvolume="0";
				} else if (sourceFormatComboBox.SelectedIndex==1) {
				    parentvolumeenabled=true;
					parentnormalize=true;
					parentboost=true;
					if (outputPathTextBox.Text=="") {
					    outputPathTextBox.Text="0";
					}
					parentvolume=outputPathTextBox.Text;
				} else if (sourceFormatComboBox.SelectedIndex==2) {
				    parentvolumeenabled=true;
					parentnormalize=false;
					parentboost=false;
					if (outputPathTextBox.Text=="") {
					    outputPathTextBox.Text="0";
					}
					parentvolume=outputPathTextBox.Text;
				}
				if (targetFormatComboBox.SelectedIndex==0) {
				    parentextraargs="";
					parentfps="Auto";
				} else if (targetFormatComboBox.SelectedIndex==1) {
				    parentextraargs="-async 1";
					parentfps="Auto";
				} else if (targetFormatComboBox.SelectedIndex==2) {
				    parentextraargs="";
					parentfps="29.97";
				}				
				if (presetComboBox.SelectedIndex==0) {
				    parentstartoffset="0";
				} else if (presetComboBox.SelectedIndex==1) {
				    parentstartoffset="15";
				} else if (presetComboBox.SelectedIndex==2) {
				    parentstartoffset="30";
				} else if (presetComboBox.SelectedIndex==3) {
				    parentstartoffset="45";
				} else if (presetComboBox.SelectedIndex==4) {
				    parentstartoffset="60";
				} else if (presetComboBox.SelectedIndex==5) {
				    parentstartoffset="120";
				} else if (presetComboBox.SelectedIndex==6) {
				    parentstartoffset="240";
				}
			}
		    // The arguments are positional and most are strings, so a swapped pair would still
		    // compile. Keep this order in step with both the reads above and the `SaveProfile`
		    // signature. The profile name is passed as both the second and the third argument.
		    engine.SaveProfile(parentdevice,parentprofile,parentprofile,parentdescription,parentcontainer,parentstartoffset,parentvcodec,parentcodecprofile,parentlevel,parentvmode,parentvbitrate,parentvbitratemode,parentaspect,parentcrop,parentpad,parentdeinterlace,parentfps,parentresolution,parenttwopass,parentkeepaspect,parentacodec,parentchannels,parentfrequency,parentamode,parentextension,parentfolder,parentnaming,parentthreads,parentextraargs,parentvolumeenabled,parentnormalize,parentsubtitles,parentboost,parentvolume,parentacopy,parentbufsize,parentminrate,parentmaxrate,parentgop,parentvcopy,parentpostcommand,parentmpeg4flags,parenthighres,parentduration,parentaformat,parentabitrate,parenttags,parentplaylistname,parentsyncfolder,parentnotes);
        }

		/// <summary>
		/// Appends the value to `audioCodecCombo` but always selects index 0, so the new item is
		/// selected only if the list was empty. For example, adding B to [A] leaves A selected.
		/// </summary>
		public void AddProfileAndSelect(string value) {
		    audioCodecCombo.Items.Add(value);
			audioCodecCombo.SelectedIndex=0;
		}
    }
}
