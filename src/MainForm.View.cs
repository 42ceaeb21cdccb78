/*
 * Builds the main window's whole control tree in code. InitializeComponent creates each
 * field-backed control, and the static View helpers make pages, bars, lists, combos and grid rows
 * with shared defaults and attach the handlers they are given. Placement rests on docking and
 * TableLayoutPanel grids rather than fixed positions, so the order in which controls are added
 * decides where they land. The queue timer, tray menu and tray icon are created with the
 * components container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnetra
{
	/// <summary>
	/// MainForm's view: creates the controls the MainForm code uses, lays them out plainly on tabs
	/// and wires them to the existing handlers. Captions, buttons and containers that no code reads
	/// are local.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Layout is suspended while the tree is built and resumed once at the end. mainTabs is
		/// added before mainToolStrip because the control added last is docked first, so the
		/// toolbar takes the top edge and the tabs fill what remains. Swapping those two Add calls
		/// would let the tabs lie under the toolbar.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();

			// Toolbar: one button per main tab.
			this.mainToolStrip = new ToolStrip();
			this.homeToolButton = ViewToolButton("Home", ShowHomeTab);
			this.convertToolButton = ViewToolButton("Convert", ShowConvertTab);
			this.onlineVideoToolButton = ViewToolButton("Online Video", ShowOnlineVideoTab);
			this.detailsToolButton = ViewToolButton("Video Library", ShowDetailsTab);
			this.optionsToolButton = ViewToolButton("Settings", ShowOptionsTab);
			this.helpSearchToolButton = ViewToolButton("Help", ShowHelpTab);
			this.homeToolButton.Checked = true;
			this.mainToolStrip.Items.AddRange(new ToolStripItem[] { homeToolButton, convertToolButton, onlineVideoToolButton, detailsToolButton, optionsToolButton, helpSearchToolButton });

			this.mainTabs = new TabControl();
			this.mainTabs.Dock = DockStyle.Fill;
			this.homeTab = ViewPage("Home");
			this.convertTab = ViewPage("Convert");
			this.onlineVideoTab = ViewPage("Online Video");
			this.detailsTab = ViewPage("Video Library");
			this.historyTab = ViewPage("Settings");
			this.helpTab = ViewPage("Help");
			this.mainTabs.TabPages.AddRange(new TabPage[] { homeTab, convertTab, onlineVideoTab, detailsTab, historyTab, helpTab });

			// Home: start page, version, donate and iTVcast links.
			this.homeBrowser = ViewBrowser();
			this.versionLabel = new Label();
			this.versionLabel.AutoSize = true;
			LinkLabel donateLink = new LinkLabel();
			donateLink.Text = "Donate";
			donateLink.AutoSize = true;
			donateLink.LinkClicked += new LinkLabelLinkClickedEventHandler(OpenDonatePage);
			ToolStrip homeStrip = ViewToolStrip(ViewToolButton("Back", GoBackHome), ViewToolButton("Forward", GoForwardHome), ViewToolButton("Reload", ReloadHome), ViewToolButton("Home", OpenStartPage));
			ViewDock(homeTab, homeBrowser, new Control[] { homeStrip }, new Control[] { ViewBar(ViewCaption("Version"), versionLabel, donateLink, ViewButton("iTVcast", OpenItvcastPage)) });

			// Convert: queue with progress, VideoWizard, console.
			this.convertSubTabs = new TabControl();
			this.convertSubTabs.Dock = DockStyle.Fill;
			this.queueTab = ViewPage("Queue");
			TabPage browserTab = ViewPage("VideoWizard");
			this.outputTab = ViewPage("Console");
			this.convertSubTabs.TabPages.AddRange(new TabPage[] { queueTab, browserTab, outputTab });
			this.convertTab.Controls.Add(convertSubTabs);

			this.remainingLabel = new Label();
			this.remainingLabel.Text = "No Active Conversion";
			this.remainingLabel.AutoSize = true;
			this.remainingLabel.Font = new Font(this.Font, FontStyle.Bold);
			this.conversionProgress = new ProgressBar();
			this.conversionProgress.Width = 400;
			this.elapsedLabel = new Label();
			this.elapsedLabel.AutoSize = true;
			this.statusBox = ViewValueBox();
			this.outputFolderBox = ViewValueBox();
			this.outputNameBox = ViewValueBox();
			this.widthBox = ViewValueBox();
			this.heightBox = ViewValueBox();
			this.durationBox = ViewValueBox();
			this.speedBox = ViewValueBox();
			this.presetComboBox = ViewCombo(ApplyTargetFormat);
			this.presetComboBox.Items.AddRange(new object[] { "Low", "BelowNormal", "Normal", "AboveNormal", "High" });
			GroupBox progressBox = new GroupBox();
			progressBox.Text = "Progress";
			progressBox.Dock = DockStyle.Top;
			progressBox.Height = 150;
			TableLayoutPanel progressValues = new TableLayoutPanel();
			progressValues.ColumnCount = 8;
			progressValues.AutoSize = true;
			progressValues.Controls.AddRange(new Control[] { ViewCaption("Pass:"), statusBox, ViewCaption("Frame:"), outputFolderBox, ViewCaption("Processed:"), outputNameBox, ViewCaption("Filesize:"), widthBox, ViewCaption("Bitrate:"), heightBox, ViewCaption("Time Elapsed:"), durationBox, ViewCaption("Time Remaining:"), speedBox, ViewCaption("CPU Usage:"), presetComboBox });
			ViewDock(progressBox, null, new Control[] { ViewBar(remainingLabel), ViewBar(conversionProgress, elapsedLabel), progressValues }, null);

			this.fileList = ViewList(OnQueueSelectionChanged, "Title", "Device", "Profile");
			this.fileNameColumn = this.fileList.Columns[0];
			this.fileSizeColumn = this.fileList.Columns[1];
			this.fileDurationColumn = this.fileList.Columns[2];
			this.stopButton = ViewButton("Remove", RemoveQueueItems);
			this.pauseButton = ViewButton("Move Up", MoveQueueItemUp);
			this.startButton = ViewButton("Move Down", MoveQueueItemDown);
			this.stopButton.Enabled = false;
			this.pauseButton.Enabled = false;
			this.startButton.Enabled = false;
			this.useDefaultsCheck = new CheckBox();
			this.useDefaultsCheck.Text = "Shutdown When Complete";
			this.useDefaultsCheck.AutoSize = true;

			this.presetGroup = new GroupBox();
			this.presetGroup.Text = "New Video to Convert";
			this.presetGroup.Dock = DockStyle.Bottom;
			this.presetGroup.Height = 110;
			this.presetGroup.Enabled = false;
			this.settingsStatusLabel = new Label();
			this.settingsStatusLabel.AutoSize = true;
			this.presetNameBox = new TextBox();
			this.presetNameBox.Width = 250;
			this.presetCombo = ViewCombo(LoadPresetsForFormat);
			this.resolutionCombo = ViewCombo(null);
			this.resolutionCombo.Width = 280;
			this.savePresetButton = ViewButton("Start", ApplyQueueAction);
			ViewDock(presetGroup, null, new Control[] { ViewBar(ViewCaption("File:"), settingsStatusLabel), ViewBar(ViewCaption("Title:"), presetNameBox, ViewCaption("Device:"), presetCombo, ViewCaption("Profile:"), resolutionCombo, savePresetButton) }, null);
			ViewDock(queueTab, fileList, new Control[] { progressBox, ViewBar(ViewButton("Add Videos...", BrowseVideoFiles), ViewButton("Add Video with Options...", BrowseSource), stopButton, pauseButton, startButton, ViewButton("Cancel Conversion", ConfirmAbort), useDefaultsCheck) }, new Control[] { presetGroup });

			this.videoBrowser = ViewBrowser();
			this.helpTabs = new TabControl();
			this.helpTabs.Dock = DockStyle.Right;
			this.helpTabs.Width = 280;
			this.helpOverviewTab = ViewPage("Video File");
			this.helpFaqTab = ViewPage("Convert");
			this.helpTabs.TabPages.AddRange(new TabPage[] { helpOverviewTab, helpFaqTab });
			this.browserLoadingLabel = new Label();
			this.browserLoadingLabel.AutoSize = true;
			this.browserAddressBox = ViewValueBox();
			this.browserTitleBox = new TextBox();
			this.browserTitleBox.Width = 250;
			this.browserOpenButton = ViewButton("Start Conversion", StartWizardConversion);
			this.browserOpenButton.Visible = false;
			ViewDock(helpOverviewTab, null, new Control[] { ViewBar(ViewButton("Browse...", BrowseWizardSource)), ViewBar(browserLoadingLabel), ViewBar(ViewCaption("File:"), browserAddressBox) }, null);
			ViewDock(helpFaqTab, null, new Control[] { ViewBar(ViewCaption("Title:"), browserTitleBox), ViewBar(browserOpenButton) }, null);
			ToolStrip wizardStrip = ViewToolStrip(ViewToolButton("Back", WizardGoBack), ViewToolButton("Forward", WizardGoForward), ViewToolButton("Reload", WizardRefresh), ViewToolButton("Home", OpenWizardMain), ViewToolButton("Start Over", OpenWizardIndex));
			browserTab.Controls.Add(videoBrowser);
			browserTab.Controls.Add(helpTabs);
			browserTab.Controls.Add(wizardStrip);

			this.logBox = new RichTextBox();
			this.logBox.ReadOnly = true;
			this.overwriteCheck = new CheckBox();
			this.overwriteCheck.Text = "Enable Console";
			this.overwriteCheck.AutoSize = true;
			ViewDock(outputTab, logBox, new Control[] { ViewBar(overwriteCheck, ViewButton("Clear Console", ClearLog)) }, null);

			// Online video: browser, downloads list.
			this.onlineVideoBrowser = ViewBrowser();
			this.notesBox = new RichTextBox();
			this.notesBox.Visible = false;
			this.jobListView = ViewList(null, "Name", "Size", "Downloaded", "Progress", "Done", "Down Speed", "ETA");
			this.jobListView.Dock = DockStyle.Bottom;
			this.jobListView.Height = 160;
			this.jobListView.MultiSelect = false;
			ToolStrip onlineStrip = ViewToolStrip(ViewToolButton("Back", OnlineGoBack), ViewToolButton("Forward", OnlineGoForward), ViewToolButton("Reload", OnlineRefresh), ViewToolButton("Home", OpenOnlineIndex), ViewToolButton("Download Video", CheckOnlineVideo));
			ViewDock(onlineVideoTab, onlineVideoBrowser, new Control[] { onlineStrip, notesBox }, new Control[] { jobListView, ViewBar(ViewButton("Open", OpenDownloadedFile), ViewButton("Remove", RemoveDownload), ViewButton("Cancel", CancelDownload), ViewButton("Remove Finished", RemoveCompletedDownloads), ViewButton("Open Download Folder", OpenOutputFolder)) });

			// Video library: videos on the computer and on the device, and renaming.
			this.listTabs = new TabControl();
			this.listTabs.Dock = DockStyle.Fill;
			TabPage videosPage = ViewPage("Videos");
			this.batchTab = ViewPage("Rename Videos");
			this.listTabs.TabPages.AddRange(new TabPage[] { videosPage, batchTab });
			this.detailsTab.Controls.Add(listTabs);
			this.disabledListView = ViewDeviceList(OnLibraryItemSelected);
			this.deviceListView = ViewDeviceList(OnCategorySelected);
			this.profileLabel = new Label();
			this.outputInfoLabel = new Label();
			this.logList = ViewList(null, "Title", "Format", "Size", "Date");
			this.recentList = ViewList(null, "Title", "Format", "Size", "Date");
			ViewSplit(videosPage,
				ViewColumn("On Computer", logList, disabledListView, profileLabel, ViewBar(ViewButton("Play", OpenFile), ViewButton("Open Folder", OpenFileFolder), ViewButton("Delete", RemoveSelectedFiles), ViewButton("Add to iTunes", CheckSelectedFile), ViewButton("Move to Device", AddSelectedItems), ViewButton("Copy to Device", RemoveSelectedItems))),
				ViewColumn("On Device", recentList, deviceListView, outputInfoLabel, ViewBar(ViewButton("Play", OpenClip), ViewButton("Open Folder", OpenClipFolder), ViewButton("Delete", RemoveClips), ViewButton("Move to Computer", MoveClips), ViewButton("Copy to Computer", ExportClips))));
			this.disabledCopyListView = ViewDeviceList(OnFormatSelected);
			this.deviceCopyListView = ViewDeviceList(OnProfileSelected);
			this.detailsInfoLabel = new Label();
			this.detailsStatusLabel = new Label();
			this.primaryCopyListView = ViewList(OnPcDeviceSelected, "Title", "Format", "Size", "Date");
			this.batchList = ViewList(OnDeviceSelected, "Title", "Format", "Size", "Date");
			this.primaryCopyListView.MultiSelect = false;
			this.batchList.MultiSelect = false;
			this.sendStatusBox = new TextBox();
			this.sendStatusBox.Width = 400;
			this.sendRecipientLabel = new Label();
			this.sendRecipientLabel.Text = "DeviceN";
			this.sendRecipientLabel.Visible = false;
			this.sendStatusLabel = new Label();
			this.sendStatusLabel.Text = "IndexN";
			this.sendStatusLabel.Visible = false;
			ViewSplit(batchTab, ViewColumn("On Computer", primaryCopyListView, disabledCopyListView, detailsInfoLabel, null), ViewColumn("On Device", batchList, deviceCopyListView, detailsStatusLabel, null));
			batchTab.Controls.Add(ViewBar(ViewCaption("New Name:"), sendStatusBox, ViewButton("Rename", ApplyDeviceSelection), sendRecipientLabel, sendStatusLabel));
			batchTab.Controls[batchTab.Controls.Count - 1].Dock = DockStyle.Bottom;

			// Settings: general, profiles, one page per device.
			TabControl settingsPages = new TabControl();
			settingsPages.Dock = DockStyle.Fill;
			this.historyTab.Controls.Add(settingsPages);
			TabPage generalPage = ViewPage("General");
			TabPage profilesPage = ViewPage("Profiles");
			TabPage devicesPage = ViewPage("Devices");
			settingsPages.TabPages.AddRange(new TabPage[] { generalPage, profilesPage, devicesPage });

			this.formatComboBox = ViewCombo(OnSourceFormatChanged);
			this.qualityComboBox = ViewCombo(null);
			this.audioCodecCombo = ViewCombo(null);
			this.audioCodecCombo.Items.AddRange(new object[] { "Low", "BelowNormal", "Normal", "AboveNormal", "High" });
			this.installPathTextBox = new TextBox();
			this.installWarningLabel = ViewCaption("zalnetra.exe was not found in this folder.");
			this.installHintLabel = ViewCaption("The automatic queue needs zalnetra.exe in the folder above.");
			this.autoQueueCheckBox = new CheckBox();
			this.autoQueueCheckBox.Text = "Automatically queue new videos from a folder";
			this.autoQueueCheckBox.AutoSize = true;
			this.autoQueueCheckBox.CheckedChanged += new EventHandler(OnCustomFolderCheckedChanged);
			this.sourceTextBox = new TextBox();
			this.ffmpegPathBox = new TextBox();
			this.iPhoneTextBoxFour = new TextBox();
			this.iPhoneCheckBoxTwo = new CheckBox();
			this.iPhoneCheckBoxTwo.Text = "Automatically convert downloaded videos";
			this.iPhoneCheckBoxTwo.AutoSize = true;
			TableLayoutPanel general = ViewGrid(generalPage);
			ViewRow(general, "Default Device:", formatComboBox, null);
			ViewRow(general, "Default Profile:", qualityComboBox, null);
			ViewRow(general, "CPU Usage:", audioCodecCombo, null);
			ViewRow(general, "Zalnetra Folder:", installPathTextBox, OnBrowseOutputFolderClick);
			ViewRow(general, "", installWarningLabel, null);
			ViewRow(general, "", installHintLabel, null);
			ViewRow(general, "", autoQueueCheckBox, null);
			ViewRow(general, "Watch Folder:", sourceTextBox, OnBrowseCustomFolderClick);
			ViewRow(general, "Check Every (minutes):", ffmpegPathBox, null);
			ViewRow(general, "Download Folder:", iPhoneTextBoxFour, OnBrowseExtraFolderClick);
			ViewRow(general, "", iPhoneCheckBoxTwo, null);
			ViewRow(general, "", ViewButton("Save Settings", OnSaveSourceSettingsClick), null);

			this.sourceFormatCombo = ViewCombo(OnCategoryChanged);
			this.targetPresetCombo = ViewCombo(null);
			this.targetPresetCombo.Width = 300;
			TableLayoutPanel profiles = ViewGrid(profilesPage);
			ViewRow(profiles, "Device:", sourceFormatCombo, null);
			ViewRow(profiles, "Profile:", targetPresetCombo, null);
			ViewRow(profiles, "", ViewBar(ViewButton("Add Profile", AddProfile), ViewButton("Edit Profile", EditProfile), ViewButton("Delete Profile", DeleteProfile)), null);

			this.deviceTabs = new TabControl();
			this.deviceTabs.Dock = DockStyle.Fill;
			this.iPodTab = ViewPage("iPod");
			this.feedbackTab = ViewPage("iPhone");
			this.appleTvTab = ViewPage("Apple TV");
			this.licenseTab = ViewPage("PSP");
			this.ps3Tab = ViewPage("PS3");
			TabPage dsTab = ViewPage("DS");
			this.logsTab = ViewPage("Wii");
			this.diagnosticsTab = ViewPage("Xbox 360");
			this.deviceTabs.TabPages.AddRange(new TabPage[] { iPodTab, feedbackTab, appleTvTab, licenseTab, ps3Tab, dsTab, logsTab, diagnosticsTab });
			devicesPage.Controls.Add(deviceTabs);
			devicesPage.Controls.Add(ViewBar(ViewButton("Save Device Settings", OnSaveAllSettingsClick)));
			devicesPage.Controls[devicesPage.Controls.Count - 1].Dock = DockStyle.Bottom;

			TableLayoutPanel grid = ViewGrid(iPodTab);
			this.feedbackBox = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting1Click);
			this.emailBox = ViewFolderRow(grid, "H.264 Folder:", OnBrowseSetting2Click);
			this.cacheFolderBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting3Click);
			this.autoUpdateCheck = ViewCheckRow(grid, "Add converted videos to iTunes");
			grid = ViewGrid(feedbackTab);
			this.iPhoneTextBoxTwo = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting4Click);
			this.iPhoneTextBoxThree = ViewFolderRow(grid, "H.264 Folder:", OnBrowseSetting5Click);
			this.attachPathBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting6Click);
			this.iPhoneCheckBoxOne = ViewCheckRow(grid, "Add converted videos to iTunes");
			grid = ViewGrid(appleTvTab);
			this.appleTvTextBoxTwo = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting7Click);
			this.appleTvTextBoxThree = ViewFolderRow(grid, "H.264 Folder:", OnBrowseSetting8Click);
			this.appleTvTextBoxOne = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting9Click);
			this.appleTvCheckBox = ViewCheckRow(grid, "Add converted videos to iTunes");
			grid = ViewGrid(licenseTab);
			this.pspTextBoxOne = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting10Click);
			this.nameBox = ViewFolderRow(grid, "MPEG-4 AVC Folder:", OnBrowseSetting11Click);
			this.companyBox = ViewFolderRow(grid, "MJPEG Folder:", OnBrowseSetting12Click);
			this.keyBox = ViewFolderRow(grid, "PMP Folder:", OnBrowseSetting13Click);
			this.extraTextBoxThree = ViewFolderRow(grid, "PMP AVC Folder:", OnBrowseSetting14Click);
			this.shortcutsBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting15Click);
			this.iPhoneComboBox = new ComboBox();
			ViewRow(grid, "Firmware:", iPhoneComboBox, null);
			this.shortcutsEnabledCheck = ViewCheckRow(grid, "Firmware below 2.80");
			this.shortcutKeyBox = new TextBox();
			ViewRow(grid, "Next Video Number:", shortcutKeyBox, null);
			grid = ViewGrid(ps3Tab);
			this.latestVersionBox = ViewFolderRow(grid, "MPEG-1 Folder:", OnBrowseSetting16Click);
			this.changelogBox = ViewFolderRow(grid, "MPEG-2 PS Folder:", OnBrowseSetting17Click);
			this.sourcePathBox = ViewFolderRow(grid, "MPEG-2 TS Folder:", OnBrowseSetting18Click);
			this.downloadUrlBox = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting19Click);
			this.checksumBox = ViewFolderRow(grid, "MPEG-4 AVC Folder:", OnBrowseSetting20Click);
			this.statusDetailBox = ViewFolderRow(grid, "FLV Folder:", OnBrowseSetting21Click);
			this.proxyHostBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting22Click);
			grid = ViewGrid(dsTab);
			this.creditsBox = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting23Click);
			this.cacheSizeBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting24Click);
			grid = ViewGrid(logsTab);
			this.logFilterBox = ViewFolderRow(grid, "MJPEG Folder:", OnBrowseSetting25Click);
			this.logDateBox = ViewFolderRow(grid, "FLV Folder:", OnBrowseSetting26Click);
			this.proxyUserBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting27Click);
			grid = ViewGrid(diagnosticsTab);
			this.extraTextBoxOne = ViewFolderRow(grid, "MPEG-4 Folder:", OnBrowseSetting28Click);
			this.extraTextBoxTwo = ViewFolderRow(grid, "H.264 Folder:", OnBrowseSetting29Click);
			this.diagnosticsBox = ViewFolderRow(grid, "MPEG-2 PS Folder:", OnBrowseSetting30Click);
			this.memoryInfoBox = ViewFolderRow(grid, "WMV Folder:", OnBrowseSetting31Click);
			this.notificationsBox = ViewFolderRow(grid, "Device Folder:", OnBrowseSetting32Click);

			// Help.
			this.helpBrowser = ViewBrowser();
			ViewDock(helpTab, helpBrowser, new Control[] { ViewToolStrip(ViewToolButton("Back", OnHelpBackClick), ViewToolButton("Forward", OnHelpForwardClick), ViewToolButton("Reload", OnHelpRefreshClick), ViewToolButton("Home", OnHelpHomeClick)) }, null);

			// Automatic queue timer, tray icon and its menu.
			this.queueTimer = new Timer(this.components);
			this.queueTimer.Tick += new EventHandler(OnQueueTimerTick);
			this.trayMenu = new ContextMenuStrip(this.components);
			this.trayShowItem = new ToolStripMenuItem("Open Zalnetra Converter", null, new EventHandler(OnRestoreClick));
			this.trayExitItem = new ToolStripMenuItem("Exit", null, new EventHandler(OnExitClick));
			this.trayMenu.Items.AddRange(new ToolStripItem[] { trayShowItem, trayExitItem });
			this.trayIcon = new NotifyIcon(this.components);
			this.trayIcon.Icon = SystemIcons.Application;
			this.trayIcon.Text = "Zalnetra Converter";
			this.trayIcon.ContextMenuStrip = trayMenu;
			this.trayIcon.MouseDoubleClick += new MouseEventHandler(OnTrayIconClick);

			this.Controls.Add(mainTabs);
			this.Controls.Add(mainToolStrip);
			this.StartPosition = FormStartPosition.Manual;
			this.ClientSize = new Size(1000, 700);
			this.Text = "Zalnetra Converter";
			this.Closing += new System.ComponentModel.CancelEventHandler(SaveWindowLayout);
			this.Resize += new EventHandler(OnWindowStateChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static TabPage ViewPage(string text)
		{
			TabPage page = new TabPage(text);
			// Visual-style back colour lets the page draw the themed tab background instead of a
			// flat control colour.
			page.UseVisualStyleBackColor = true;
			return page;
		}

		/// <summary>
		/// The web panes stay hidden until their page reports the expected title (see the title
		/// handlers); those handlers then dock them to fill the tab.
		/// </summary>
		private static WebBrowser ViewBrowser()
		{
			WebBrowser browser = new WebBrowser();
			browser.Visible = false;
			return browser;
		}

		private static Label ViewCaption(string text)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			// Anchoring only to the left keeps a caption vertically centred in a taller grid cell
			// rather than pinned to its top.
			label.Anchor = AnchorStyles.Left;
			return label;
		}

		private static Button ViewButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			// AutoSize grows the button to fit its caption.
			button.AutoSize = true;
			button.Click += click;
			return button;
		}

		private static ToolStripButton ViewToolButton(string text, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton(text);
			button.Click += click;
			return button;
		}

		private static ToolStrip ViewToolStrip(params ToolStripItem[] items)
		{
			ToolStrip strip = new ToolStrip();
			strip.Items.AddRange(items);
			return strip;
		}

		private static ComboBox ViewCombo(EventHandler changed)
		{
			ComboBox combo = new ComboBox();
			// DropDownList lets the user pick only listed items, never type one. A null handler
			// leaves the combo with no SelectedIndexChanged handler.
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Width = 160;
			if (changed != null)
				combo.SelectedIndexChanged += changed;
			return combo;
		}

		private static TextBox ViewValueBox()
		{
			TextBox box = new TextBox();
			// Read-only boxes only show values that the code writes, such as the progress figures
			// on the queue tab.
			box.ReadOnly = true;
			box.Width = 90;
			return box;
		}

		private static ListView ViewList(EventHandler selected, params string[] columns)
		{
			ListView list = new ListView();
			list.View = View.Details;
			list.FullRowSelect = true;
			// Every column is 150 pixels wide. With HideSelection off, the selected rows stay
			// highlighted after focus moves to a button.
			list.HideSelection = false;
			list.Dock = DockStyle.Fill;
			foreach (string column in columns)
				list.Columns.Add(column, 150);
			if (selected != null)
				list.SelectedIndexChanged += selected;
			return list;
		}

		private static ListView ViewDeviceList(EventHandler selected)
		{
			ListView list = new ListView();
			// Names only, one selectable at a time, in a 60-pixel strip that ViewColumn docks at
			// the top of its column.
			list.View = View.List;
			list.MultiSelect = false;
			list.HideSelection = false;
			list.Height = 60;
			list.SelectedIndexChanged += selected;
			return list;
		}

		/// <summary>
		/// A row of controls, docked at the top of its parent unless the caller docks it elsewhere.
		/// </summary>
		private static FlowLayoutPanel ViewBar(params Control[] controls)
		{
			FlowLayoutPanel bar = new FlowLayoutPanel();
			bar.AutoSize = true;
			bar.Dock = DockStyle.Top;
			bar.WrapContents = true;
			bar.Controls.AddRange(controls);
			return bar;
		}

		/// <summary>
		/// Docks fill in the remaining space, tops from the top down and bottoms from the top down
		/// at the bottom. Docking runs from the last added control to the first, hence the order.
		/// </summary>
		private static void ViewDock(Control parent, Control fill, Control[] tops, Control[] bottoms)
		{
			// The fill control is added first, so it is docked last and takes only the space the
			// bars leave.
			if (fill != null)
			{
				fill.Dock = DockStyle.Fill;
				parent.Controls.Add(fill);
			}
			if (bottoms != null)
			{
				foreach (Control bottom in bottoms)
				{
					bottom.Dock = DockStyle.Bottom;
					parent.Controls.Add(bottom);
				}
			}
			if (tops != null)
			{
				// Reversing the order means tops[0] is added last and docked first, at the very
				// top. On the queue tab, for example, progressBox ends up above the button bar.
				for (int i = tops.Length - 1; i >= 0; i--)
				{
					tops[i].Dock = DockStyle.Top;
					parent.Controls.Add(tops[i]);
				}
			}
		}

		private static GroupBox ViewColumn(string title, ListView files, ListView devices, Label device, Control buttons)
		{
			GroupBox group = new GroupBox();
			group.Text = title;
			// The device strip and this label stack at the top of the group. The file list fills
			// the middle, and the button bar, when one is given, sits at the bottom.
			device.AutoSize = true;
			ViewDock(group, files, new Control[] { devices, device }, buttons == null ? null : new Control[] { buttons });
			return group;
		}

		private static void ViewSplit(Control parent, Control left, Control right)
		{
			TableLayoutPanel split = new TableLayoutPanel();
			split.Dock = DockStyle.Fill;
			split.ColumnCount = 2;
			split.RowCount = 1;
			// Two 50% columns in one full-height row give the computer and device columns equal
			// widths at any window size.
			split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			split.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			left.Dock = DockStyle.Fill;
			right.Dock = DockStyle.Fill;
			split.Controls.Add(left, 0, 0);
			split.Controls.Add(right, 1, 0);
			parent.Controls.Add(split);
		}

		private static TableLayoutPanel ViewGrid(Control parent)
		{
			TableLayoutPanel grid = new TableLayoutPanel();
			grid.Dock = DockStyle.Top;
			grid.AutoSize = true;
			// Column 0 takes the caption width, column 1 stretches over the rest, and column 2
			// fits an optional Browse button. AutoSize with top docking lets the grid grow as
			// ViewRow adds rows.
			grid.ColumnCount = 3;
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			parent.Controls.Add(grid);
			return grid;
		}

		private static void ViewRow(TableLayoutPanel grid, string caption, Control control, EventHandler browse)
		{
			// RowCount++ returns the old count, so on a fresh grid the first row gets index 0, the
			// next 1, and so on. Each new row is auto-sized.
			int row = grid.RowCount++;
			grid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			grid.Controls.Add(ViewCaption(caption), 0, row);
			// Text boxes stretch across the wide column, combos keep the width ViewCombo gave
			// them, and labels and check boxes size to their text.
			if (control is TextBox)
				control.Dock = DockStyle.Fill;
			else if (control is ComboBox == false)
				control.AutoSize = true;
			grid.Controls.Add(control, 1, row);
			// Rows without a browse handler leave column 2 empty.
			if (browse != null)
				grid.Controls.Add(ViewButton("Browse...", browse), 2, row);
		}

		private static TextBox ViewFolderRow(TableLayoutPanel grid, string caption, EventHandler browse)
		{
			TextBox box = new TextBox();
			// The box is returned so the caller can keep it in a field. Rows appear in the grid in
			// call order.
			ViewRow(grid, caption, box, browse);
			return box;
		}

		private static CheckBox ViewCheckRow(TableLayoutPanel grid, string text)
		{
			CheckBox check = new CheckBox();
			check.Text = text;
			// An empty caption keeps column 0 aligned, so the check box lines up with the controls
			// in the rows above.
			ViewRow(grid, "", check, null);
			return check;
		}
	}
}
