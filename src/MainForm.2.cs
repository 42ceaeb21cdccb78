using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Zalnetra
{
	public partial class MainForm : Form
	{
		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.previewTab = new System.Windows.Forms.TabPage();
			this.previewBrowser = new System.Windows.Forms.WebBrowser();
			this.detailsGroupBox = new System.Windows.Forms.GroupBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.thumbnailGroupBox = new System.Windows.Forms.GroupBox();
			this.thumbnailTitleLabel = new System.Windows.Forms.Label();
			this.uploaderLabel = new System.Windows.Forms.Label();
			this.viewsLabel = new System.Windows.Forms.Label();
			this.dateLabel = new System.Windows.Forms.Label();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.lengthLabel = new System.Windows.Forms.Label();
			this.thumbnailPictureBox = new System.Windows.Forms.PictureBox();
			this.logTextBox = new System.Windows.Forms.RichTextBox();
			this.linksGroupBox = new System.Windows.Forms.GroupBox();
			this.homepageLink = new System.Windows.Forms.LinkLabel();
			this.linksLabel = new System.Windows.Forms.Label();
			this.linksToolStrip = new System.Windows.Forms.ToolStrip();
			this.openLinkButton = new System.Windows.Forms.ToolStripButton();
			this.copyLinkButton = new System.Windows.Forms.ToolStripButton();
			this.shareLinkButton = new System.Windows.Forms.ToolStripButton();
			this.removeLinkButton = new System.Windows.Forms.ToolStripButton();
			this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.exportToolButton = new System.Windows.Forms.ToolStripButton();
			this.historyGroupBox = new System.Windows.Forms.GroupBox();
			this.historyLabel = new System.Windows.Forms.Label();
			this.overviewTab = new System.Windows.Forms.TabPage();
			this.detailTabControl = new System.Windows.Forms.TabControl();
			this.detailTab = new System.Windows.Forms.TabPage();
			this.progressGroupBox = new System.Windows.Forms.GroupBox();
			this.optionsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.keepOriginalCheckBox = new System.Windows.Forms.CheckBox();
			this.buttonLayout = new System.Windows.Forms.TableLayoutPanel();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.progressLabel = new System.Windows.Forms.Label();
			this.presetCombo = new System.Windows.Forms.ComboBox();
			this.subscribersLabel = new System.Windows.Forms.Label();
			this.tagsLabel = new System.Windows.Forms.Label();
			this.ratingLabel = new System.Windows.Forms.Label();
			this.footerLayout = new System.Windows.Forms.TableLayoutPanel();
			this.qualityLabel = new System.Windows.Forms.Label();
			this.titleLabel = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.errorLabel = new System.Windows.Forms.Label();
			this.qualityHintLabel = new System.Windows.Forms.Label();
			this.bitrateLabel = new System.Windows.Forms.Label();
			this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
			this.channelLabel = new System.Windows.Forms.Label();
			this.etaLabel = new System.Windows.Forms.Label();
			this.thumbnailLayout = new System.Windows.Forms.TableLayoutPanel();
			this.likesLabel = new System.Windows.Forms.Label();
			this.durationLabel = new System.Windows.Forms.Label();
			this.speedLabel = new System.Windows.Forms.Label();
			this.percentLabel = new System.Windows.Forms.Label();
			this.dislikesLabel = new System.Windows.Forms.Label();
			this.commentsLabel = new System.Windows.Forms.Label();
			this.infoLayout = new System.Windows.Forms.TableLayoutPanel();
			this.infoHeaderLabel = new System.Windows.Forms.Label();
			this.elapsedLabel = new System.Windows.Forms.Label();
			this.browseButton = new System.Windows.Forms.Button();
			this.remainingLabel = new System.Windows.Forms.Label();
			this.downloadProgressBar = new System.Windows.Forms.ProgressBar();
			this.serverGroupBox = new System.Windows.Forms.GroupBox();
			this.stopButton = new System.Windows.Forms.Button();
			this.startButton = new System.Windows.Forms.Button();
			this.pauseButton = new System.Windows.Forms.Button();
			this.enableSslCheckBox = new System.Windows.Forms.CheckBox();
			this.serverListView = new System.Windows.Forms.ListView();
			this.firstColumn = new System.Windows.Forms.ColumnHeader();
			this.webTab = new System.Windows.Forms.TabPage();
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.loginGroupBox = new System.Windows.Forms.GroupBox();
			this.fetchDetailsButton = new System.Windows.Forms.Button();
			this.urlLabel = new System.Windows.Forms.Label();
			this.loginStatusLabel = new System.Windows.Forms.Label();
			this.webPanel = new System.Windows.Forms.Panel();
			this.aboutToolStrip = new System.Windows.Forms.ToolStrip();
			this.githubToolButton = new System.Windows.Forms.ToolStripButton();
			this.donateToolButton = new System.Windows.Forms.ToolStripButton();
			this.helpToolButton = new System.Windows.Forms.ToolStripButton();
			this.feedbackToolButton = new System.Windows.Forms.ToolStripButton();
			this.convertToolButton = new System.Windows.Forms.ToolStripButton();
			this.settingsTabControl = new System.Windows.Forms.TabControl();
			this.settingsTab = new System.Windows.Forms.TabPage();
			this.diagnosticsPanel = new System.Windows.Forms.Panel();
			this.startTraceButton = new System.Windows.Forms.Button();
			this.tracingLayout = new System.Windows.Forms.TableLayoutPanel();
			this.tracingLabel = new System.Windows.Forms.Label();
			this.traceFileTextBox = new System.Windows.Forms.TextBox();
			this.levelLabel = new System.Windows.Forms.Label();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.containerLabel = new System.Windows.Forms.Label();
			this.goButton = new System.Windows.Forms.Button();
			this.footerPanel = new System.Windows.Forms.Panel();
			this.formatHintLabel = new System.Windows.Forms.Label();
			this.urlLayout = new System.Windows.Forms.TableLayoutPanel();
			this.urlTextBox = new System.Windows.Forms.TextBox();
			this.formatLabel = new System.Windows.Forms.Label();
			this.optionsPanel = new System.Windows.Forms.Panel();
			this.codecLabel = new System.Windows.Forms.Label();
			this.settingsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.downloadPathTextBox = new System.Windows.Forms.TextBox();
			this.pathLabel = new System.Windows.Forms.Label();
			this.saveSettingsButton = new System.Windows.Forms.Button();
			this.threadsLabel = new System.Windows.Forms.Label();
			this.advancedTab = new System.Windows.Forms.TabPage();
			this.exportSearchButton = new System.Windows.Forms.Button();
			this.clearSearchButton = new System.Windows.Forms.Button();
			this.diagnosticsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.cancelSearchButton = new System.Windows.Forms.Button();
			this.searchButton = new System.Windows.Forms.Button();
			this.audioCodecCombo = new System.Windows.Forms.ComboBox();
			this.diagnosticsLabel = new System.Windows.Forms.Label();
			this.cpuComboBox = new System.Windows.Forms.ComboBox();
			this.cpuLabel = new System.Windows.Forms.Label();
			this.helpLabel = new System.Windows.Forms.Label();
			this.aboutLabel = new System.Windows.Forms.Label();
			this.creditsLabel = new System.Windows.Forms.Label();
			this.searchTextBox = new System.Windows.Forms.TextBox();
			this.searchPathTextBox = new System.Windows.Forms.TextBox();
			this.searchQueryTextBox = new System.Windows.Forms.TextBox();
			this.openTraceButton = new System.Windows.Forms.Button();
			this.convertTab = new System.Windows.Forms.TabPage();
			this.browseOutputButton = new System.Windows.Forms.Button();
			this.convertLayout = new System.Windows.Forms.TableLayoutPanel();
			this.sourceLabel = new System.Windows.Forms.Label();
			this.targetLabel = new System.Windows.Forms.Label();
			this.codecChoiceLabel = new System.Windows.Forms.Label();
			this.sourceFormatComboBox = new System.Windows.Forms.ComboBox();
			this.targetFormatComboBox = new System.Windows.Forms.ComboBox();
			this.outputPathTextBox = new System.Windows.Forms.TextBox();
			this.outputLabel = new System.Windows.Forms.Label();
			this.presetComboBox = new System.Windows.Forms.ComboBox();
			this.queueTab = new System.Windows.Forms.TabPage();
			this.jobList = new System.Windows.Forms.ListView();
			this.queueIndexHeader = new System.Windows.Forms.ColumnHeader();
			this.queueTitleHeader = new System.Windows.Forms.ColumnHeader();
			this.queueStatusHeader = new System.Windows.Forms.ColumnHeader();
			this.queueSizeHeader = new System.Windows.Forms.ColumnHeader();
			this.queueProgressHeader = new System.Windows.Forms.ColumnHeader();
			this.queueSpeedHeader = new System.Windows.Forms.ColumnHeader();
			this.queueAddedHeader = new System.Windows.Forms.ColumnHeader();
			this.clearQueueButton = new System.Windows.Forms.Button();
			this.addToQueueButton = new System.Windows.Forms.Button();
			this.removeFromQueueButton = new System.Windows.Forms.Button();
			this.pauseQueueButton = new System.Windows.Forms.Button();
			this.moveDownButton = new System.Windows.Forms.Button();
			this.moveUpButton = new System.Windows.Forms.Button();
			this.logTab = new System.Windows.Forms.TabPage();
			this.reloadSearchButton = new System.Windows.Forms.Button();
			this.logBox = new System.Windows.Forms.RichTextBox();
			this.refreshButton = new System.Windows.Forms.Button();
			this.autoStartCheckBox = new System.Windows.Forms.CheckBox();
			this.searchTab = new System.Windows.Forms.TabPage();
			this.searchTabControl = new System.Windows.Forms.TabControl();
			this.historyTab = new System.Windows.Forms.TabPage();
			this.saveAdvancedButton = new System.Windows.Forms.Button();
			this.cookieGroupBox = new System.Windows.Forms.GroupBox();
			this.exportCookiesButton = new System.Windows.Forms.Button();
			this.importCookiesButton = new System.Windows.Forms.Button();
			this.cookieLayout = new System.Windows.Forms.TableLayoutPanel();
			this.cookieHintLabel = new System.Windows.Forms.Label();
			this.cookieTextBox = new System.Windows.Forms.TextBox();
			this.headerLayout = new System.Windows.Forms.TableLayoutPanel();
			this.userAgentTextBox = new System.Windows.Forms.TextBox();
			this.intervalBox = new System.Windows.Forms.TextBox();
			this.userAgentLabel = new System.Windows.Forms.Label();
			this.refererLabel = new System.Windows.Forms.Label();
			this.headersLabel = new System.Windows.Forms.Label();
			this.cookieLabel = new System.Windows.Forms.Label();
			this.autoQueueCheck = new System.Windows.Forms.CheckBox();
			this.advancedGroupBox = new System.Windows.Forms.GroupBox();
			this.resetAdvancedButton = new System.Windows.Forms.Button();
			this.applyAdvancedButton = new System.Windows.Forms.Button();
			this.clearCacheButton = new System.Windows.Forms.Button();
			this.advancedLayout = new System.Windows.Forms.TableLayoutPanel();
			this.retriesLabel = new System.Windows.Forms.Label();
			this.timeoutLabel = new System.Windows.Forms.Label();
			this.retriesComboBox = new System.Windows.Forms.ComboBox();
			this.fileListCombo = new System.Windows.Forms.ComboBox();
			this.resultsTab = new System.Windows.Forms.TabPage();
			this.proxyGroupBox = new System.Windows.Forms.GroupBox();
			this.testProxyButton = new System.Windows.Forms.Button();
			this.optionCheck = new System.Windows.Forms.CheckBox();
			this.proxyLayout = new System.Windows.Forms.TableLayoutPanel();
			this.proxyHostLabel = new System.Windows.Forms.Label();
			this.outputNameBox = new System.Windows.Forms.TextBox();
			this.applyFilterButton = new System.Windows.Forms.Button();
			this.filterGroupBox = new System.Windows.Forms.GroupBox();
			this.loginButton = new System.Windows.Forms.Button();
			this.keepCheck = new System.Windows.Forms.CheckBox();
			this.filterLayout = new System.Windows.Forms.TableLayoutPanel();
			this.formatCombo = new System.Windows.Forms.ComboBox();
			this.sortComboBox = new System.Windows.Forms.ComboBox();
			this.categoryComboBox = new System.Windows.Forms.ComboBox();
			this.filterLabel = new System.Windows.Forms.Label();
			this.categoryLabel = new System.Windows.Forms.Label();
			this.sortLabel = new System.Windows.Forms.Label();
			this.proxyPortLabel = new System.Windows.Forms.Label();
			this.statusBox = new System.Windows.Forms.TextBox();
			this.aboutTab = new System.Windows.Forms.TabPage();
			this.checkNowButton = new System.Windows.Forms.Button();
			this.aboutGroupBox = new System.Windows.Forms.GroupBox();
			this.updatesGroupBox = new System.Windows.Forms.GroupBox();
			this.updatesLayout = new System.Windows.Forms.TableLayoutPanel();
			this.bitrateCombo = new System.Windows.Forms.ComboBox();
			this.updateIntervalLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.languageComboBox = new System.Windows.Forms.ComboBox();
			this.autoUpdateGroupBox = new System.Windows.Forms.GroupBox();
			this.checkUpdatesCheckBox = new System.Windows.Forms.CheckBox();
			this.helpTab = new System.Windows.Forms.TabPage();
			this.helpBrowser = new System.Windows.Forms.WebBrowser();
			this.queueTimer = new System.Windows.Forms.Timer(this.components);
			this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.showMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.playToolButton = new System.Windows.Forms.ToolStripButton();
			this.stopToolButton = new System.Windows.Forms.ToolStripButton();
			this.deleteToolButton = new System.Windows.Forms.ToolStripButton();
			this.reloadToolButton = new System.Windows.Forms.ToolStripButton();
			this.statusToolLabel = new System.Windows.Forms.ToolStripLabel();
			this.mainTabControl.SuspendLayout();
			this.previewTab.SuspendLayout();
			this.detailsGroupBox.SuspendLayout();
			this.thumbnailGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.thumbnailPictureBox)).BeginInit();
			this.linksGroupBox.SuspendLayout();
			this.linksToolStrip.SuspendLayout();
			this.historyGroupBox.SuspendLayout();
			this.overviewTab.SuspendLayout();
			this.detailTabControl.SuspendLayout();
			this.detailTab.SuspendLayout();
			this.progressGroupBox.SuspendLayout();
			this.optionsLayout.SuspendLayout();
			this.buttonLayout.SuspendLayout();
			this.footerLayout.SuspendLayout();
			this.mainLayout.SuspendLayout();
			this.thumbnailLayout.SuspendLayout();
			this.infoLayout.SuspendLayout();
			this.serverGroupBox.SuspendLayout();
			this.webTab.SuspendLayout();
			this.loginGroupBox.SuspendLayout();
			this.webPanel.SuspendLayout();
			this.aboutToolStrip.SuspendLayout();
			this.settingsTabControl.SuspendLayout();
			this.settingsTab.SuspendLayout();
			this.diagnosticsPanel.SuspendLayout();
			this.tracingLayout.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.footerPanel.SuspendLayout();
			this.urlLayout.SuspendLayout();
			this.optionsPanel.SuspendLayout();
			this.settingsLayout.SuspendLayout();
			this.advancedTab.SuspendLayout();
			this.diagnosticsLayout.SuspendLayout();
			this.convertTab.SuspendLayout();
			this.convertLayout.SuspendLayout();
			this.queueTab.SuspendLayout();
			this.logTab.SuspendLayout();
			this.searchTab.SuspendLayout();
			this.searchTabControl.SuspendLayout();
			this.historyTab.SuspendLayout();
			this.cookieGroupBox.SuspendLayout();
			this.cookieLayout.SuspendLayout();
			this.headerLayout.SuspendLayout();
			this.advancedGroupBox.SuspendLayout();
			this.advancedLayout.SuspendLayout();
			this.resultsTab.SuspendLayout();
			this.proxyGroupBox.SuspendLayout();
			this.proxyLayout.SuspendLayout();
			this.filterGroupBox.SuspendLayout();
			this.filterLayout.SuspendLayout();
			this.aboutTab.SuspendLayout();
			this.aboutGroupBox.SuspendLayout();
			this.updatesGroupBox.SuspendLayout();
			this.updatesLayout.SuspendLayout();
			this.autoUpdateGroupBox.SuspendLayout();
			this.helpTab.SuspendLayout();
			this.trayMenu.SuspendLayout();
			this.mainToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainTabControl
			// 
			this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainTabControl.Controls.Add(this.previewTab);
			this.mainTabControl.Controls.Add(this.overviewTab);
			this.mainTabControl.Controls.Add(this.searchTab);
			this.mainTabControl.Controls.Add(this.helpTab);
			this.mainTabControl.Location = new System.Drawing.Point(0, 0);
			this.mainTabControl.Name = "tabMain";
			this.mainTabControl.SelectedIndex = 0;
			this.mainTabControl.Size = new System.Drawing.Size(1020, 703);
			this.mainTabControl.TabIndex = 0;
			// 
			// previewTab
			// 
			this.previewTab.BackColor = System.Drawing.Color.White;
			this.previewTab.Controls.Add(this.previewBrowser);
			this.previewTab.Controls.Add(this.detailsGroupBox);
			this.previewTab.Controls.Add(this.thumbnailGroupBox);
			this.previewTab.Controls.Add(this.thumbnailPictureBox);
			this.previewTab.Controls.Add(this.logTextBox);
			this.previewTab.Controls.Add(this.linksGroupBox);
			this.previewTab.Controls.Add(this.linksToolStrip);
			this.previewTab.Controls.Add(this.historyGroupBox);
			this.previewTab.Location = new System.Drawing.Point(4, 22);
			this.previewTab.Name = "tabHome";
			this.previewTab.Size = new System.Drawing.Size(1012, 677);
			this.previewTab.TabIndex = 4;
			this.previewTab.Text = "Home";
			this.previewTab.UseVisualStyleBackColor = true;
			// 
			// previewBrowser
			// 
			this.previewBrowser.Location = new System.Drawing.Point(8, 604);
			this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.previewBrowser.Name = "webHome";
			this.previewBrowser.Size = new System.Drawing.Size(992, 66);
			this.previewBrowser.TabIndex = 0;
			this.previewBrowser.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			this.previewBrowser.Visible = false;
			// 
			// detailsGroupBox
			// 
			this.detailsGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.detailsGroupBox.Controls.Add(this.passwordLabel);
			this.detailsGroupBox.Location = new System.Drawing.Point(120, 207);
			this.detailsGroupBox.Name = "grpHOnline";
			this.detailsGroupBox.Size = new System.Drawing.Size(776, 37);
			this.detailsGroupBox.TabIndex = 16;
			this.detailsGroupBox.TabStop = false;
			this.detailsGroupBox.Text = "Online Video / Help";
			this.detailsGroupBox.Visible = false;
			// 
			// passwordLabel
			// 
			this.passwordLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.passwordLabel.Location = new System.Drawing.Point(6, 18);
			this.passwordLabel.Name = "lblHOnline1";
			this.passwordLabel.Size = new System.Drawing.Size(503, 14);
			this.passwordLabel.TabIndex = 1;
			this.passwordLabel.Text = "You must be connected to the Internet to use the Online Video and Help features.";
			// 
			// thumbnailGroupBox
			// 
			this.thumbnailGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.thumbnailGroupBox.Controls.Add(this.thumbnailTitleLabel);
			this.thumbnailGroupBox.Controls.Add(this.uploaderLabel);
			this.thumbnailGroupBox.Controls.Add(this.viewsLabel);
			this.thumbnailGroupBox.Controls.Add(this.dateLabel);
			this.thumbnailGroupBox.Controls.Add(this.descriptionLabel);
			this.thumbnailGroupBox.Controls.Add(this.lengthLabel);
			this.thumbnailGroupBox.Location = new System.Drawing.Point(120, 42);
			this.thumbnailGroupBox.Name = "grpHAbout";
			this.thumbnailGroupBox.Size = new System.Drawing.Size(366, 150);
			this.thumbnailGroupBox.TabIndex = 15;
			this.thumbnailGroupBox.TabStop = false;
			this.thumbnailGroupBox.Text = "About";
			// 
			// thumbnailTitleLabel
			// 
			this.thumbnailTitleLabel.AutoSize = true;
			this.thumbnailTitleLabel.Location = new System.Drawing.Point(16, 95);
			this.thumbnailTitleLabel.Name = "lblHAbout5";
			this.thumbnailTitleLabel.Size = new System.Drawing.Size(264, 13);
			this.thumbnailTitleLabel.TabIndex = 5;
			this.thumbnailTitleLabel.Text = "Development Teams for: FFMPEG, FAAC, X264, XVID";
			// 
			// uploaderLabel
			// 
			this.uploaderLabel.AutoSize = true;
			this.uploaderLabel.Location = new System.Drawing.Point(16, 82);
			this.uploaderLabel.Name = "lblHAbout4";
			this.uploaderLabel.Size = new System.Drawing.Size(180, 13);
			this.uploaderLabel.TabIndex = 4;
			this.uploaderLabel.Text = "Everyone who has sent in Donations";
			// 
			// viewsLabel
			// 
			this.viewsLabel.AutoSize = true;
			this.viewsLabel.Location = new System.Drawing.Point(6, 69);
			this.viewsLabel.Name = "lblHAbout3";
			this.viewsLabel.Size = new System.Drawing.Size(58, 13);
			this.viewsLabel.TabIndex = 3;
			this.viewsLabel.Text = "Thanks to:";
			// 
			// dateLabel
			// 
			this.dateLabel.AutoSize = true;
			this.dateLabel.Location = new System.Drawing.Point(6, 126);
			this.dateLabel.Name = "lblHAbout6";
			this.dateLabel.Size = new System.Drawing.Size(324, 13);
			this.dateLabel.TabIndex = 2;
			this.dateLabel.Text = "All trademarks and copyrights are owned by their respective owners";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point(6, 39);
			this.descriptionLabel.Name = "lblHAbout2";
			this.descriptionLabel.Size = new System.Drawing.Size(82, 13);
			this.descriptionLabel.TabIndex = 1;
			this.descriptionLabel.Text = "Jordan Example";
			// 
			// lengthLabel
			// 
			this.lengthLabel.AutoSize = true;
			this.lengthLabel.Location = new System.Drawing.Point(6, 16);
			this.lengthLabel.Name = "lblHAbout1";
			this.lengthLabel.Size = new System.Drawing.Size(219, 13);
			this.lengthLabel.TabIndex = 0;
			this.lengthLabel.Text = "© 2007 Sample Studio Inc. All Rights Reserved. ";
			// 
			// thumbnailPictureBox
			// 
			this.thumbnailPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.thumbnailPictureBox.Image = global::Zalnetra.Properties.Resources.ZalnetraBanner;
			this.thumbnailPictureBox.Location = new System.Drawing.Point(120, 260);
			this.thumbnailPictureBox.Name = "picHBanner";
			this.thumbnailPictureBox.Size = new System.Drawing.Size(776, 220);
			this.thumbnailPictureBox.TabIndex = 14;
			this.thumbnailPictureBox.TabStop = false;
			this.thumbnailPictureBox.Click += new System.EventHandler(this.BannerClick);
			// 
			// logTextBox
			// 
			this.logTextBox.Location = new System.Drawing.Point(8, 502);
			this.logTextBox.Name = "rtbHWebSource";
			this.logTextBox.Size = new System.Drawing.Size(992, 96);
			this.logTextBox.TabIndex = 13;
			this.logTextBox.Text = "";
			this.logTextBox.Visible = false;
			// 
			// linksGroupBox
			// 
			this.linksGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.linksGroupBox.Controls.Add(this.homepageLink);
			this.linksGroupBox.Controls.Add(this.linksLabel);
			this.linksGroupBox.Location = new System.Drawing.Point(530, 105);
			this.linksGroupBox.Name = "grpHDonate";
			this.linksGroupBox.Size = new System.Drawing.Size(366, 87);
			this.linksGroupBox.TabIndex = 5;
			this.linksGroupBox.TabStop = false;
			this.linksGroupBox.Text = "Donate";
			// 
			// homepageLink
			// 
			this.homepageLink.AutoSize = true;
			this.homepageLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.homepageLink.Location = new System.Drawing.Point(96, 45);
			this.homepageLink.Name = "llHDonate";
			this.homepageLink.Size = new System.Drawing.Size(182, 24);
			this.homepageLink.TabIndex = 1;
			this.homepageLink.TabStop = true;
			this.homepageLink.Text = "Click Here to Donate";
			this.homepageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DonateLinkClicked);
			// 
			// linksLabel
			// 
			this.linksLabel.Location = new System.Drawing.Point(13, 16);
			this.linksLabel.Name = "lblHDonate";
			this.linksLabel.Size = new System.Drawing.Size(347, 29);
			this.linksLabel.TabIndex = 0;
			this.linksLabel.Text = "If you enjoy using this software and would like to help support its development," +
    " please consider making a donation.";
			// 
			// linksToolStrip
			// 
			this.linksToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.linksToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.linksToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openLinkButton,
            this.copyLinkButton,
            this.shareLinkButton,
            this.removeLinkButton,
            this.menuSeparator,
            this.exportToolButton});
			this.linksToolStrip.Location = new System.Drawing.Point(0, 0);
			this.linksToolStrip.Name = "tsHomeBrowser";
			this.linksToolStrip.Size = new System.Drawing.Size(1012, 39);
			this.linksToolStrip.TabIndex = 7;
			this.linksToolStrip.Text = "Browser Controls";
			// 
			// openLinkButton
			// 
			this.openLinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openLinkButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHBack.Image")));
			this.openLinkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openLinkButton.Name = "tsbHBack";
			this.openLinkButton.Size = new System.Drawing.Size(36, 36);
			this.openLinkButton.Text = "Back";
			this.openLinkButton.Click += new System.EventHandler(this.HomeBackClick);
			// 
			// copyLinkButton
			// 
			this.copyLinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyLinkButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHForward.Image")));
			this.copyLinkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.copyLinkButton.Name = "tsbHForward";
			this.copyLinkButton.Size = new System.Drawing.Size(36, 36);
			this.copyLinkButton.Text = "Forward";
			this.copyLinkButton.Click += new System.EventHandler(this.HomeForwardClick);
			// 
			// shareLinkButton
			// 
			this.shareLinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.shareLinkButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHReload.Image")));
			this.shareLinkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.shareLinkButton.Name = "tsbHReload";
			this.shareLinkButton.Size = new System.Drawing.Size(36, 36);
			this.shareLinkButton.Text = "Reload";
			this.shareLinkButton.Click += new System.EventHandler(this.HomeReloadClick);
			// 
			// removeLinkButton
			// 
			this.removeLinkButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.removeLinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeLinkButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHHome.Image")));
			this.removeLinkButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeLinkButton.Name = "tsbHHome";
			this.removeLinkButton.Size = new System.Drawing.Size(36, 36);
			this.removeLinkButton.Text = "Home";
			this.removeLinkButton.Click += new System.EventHandler(this.HomeButtonClick);
			// 
			// menuSeparator
			// 
			this.menuSeparator.Name = "tssDownload";
			this.menuSeparator.Size = new System.Drawing.Size(6, 39);
			// 
			// exportToolButton
			// 
			this.exportToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHDownload.Image")));
			this.exportToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportToolButton.Name = "tsbHDownload";
			this.exportToolButton.Size = new System.Drawing.Size(36, 36);
			this.exportToolButton.Text = "Download Video";
			this.exportToolButton.Click += new System.EventHandler(this.DownloadVideoClick);
			// 
			// historyGroupBox
			// 
			this.historyGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.historyGroupBox.Controls.Add(this.historyLabel);
			this.historyGroupBox.Location = new System.Drawing.Point(530, 42);
			this.historyGroupBox.Name = "grpHVersion";
			this.historyGroupBox.Size = new System.Drawing.Size(366, 60);
			this.historyGroupBox.TabIndex = 6;
			this.historyGroupBox.TabStop = false;
			this.historyGroupBox.Text = "Version";
			// 
			// historyLabel
			// 
			this.historyLabel.AutoSize = true;
			this.historyLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.historyLabel.Location = new System.Drawing.Point(151, 16);
			this.historyLabel.Name = "txtHVersion";
			this.historyLabel.Size = new System.Drawing.Size(67, 31);
			this.historyLabel.TabIndex = 2;
			this.historyLabel.Text = "3.00";
			// 
			// overviewTab
			// 
			this.overviewTab.BackColor = System.Drawing.Color.White;
			this.overviewTab.Controls.Add(this.detailTabControl);
			this.overviewTab.Location = new System.Drawing.Point(4, 22);
			this.overviewTab.Name = "tabConvert";
			this.overviewTab.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.overviewTab.Size = new System.Drawing.Size(1012, 677);
			this.overviewTab.TabIndex = 1;
			this.overviewTab.Text = "Convert";
			this.overviewTab.UseVisualStyleBackColor = true;
			// 
			// detailTabControl
			// 
			this.detailTabControl.Controls.Add(this.detailTab);
			this.detailTabControl.Controls.Add(this.webTab);
			this.detailTabControl.Controls.Add(this.queueTab);
			this.detailTabControl.Controls.Add(this.logTab);
			this.detailTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.detailTabControl.Location = new System.Drawing.Point(0, 2);
			this.detailTabControl.Name = "tabConvertMain";
			this.detailTabControl.SelectedIndex = 0;
			this.detailTabControl.Size = new System.Drawing.Size(1012, 675);
			this.detailTabControl.TabIndex = 0;
			this.detailTabControl.SelectedIndexChanged += new System.EventHandler(this.ConvertTabChanged);
			// 
			// detailTab
			// 
			this.detailTab.BackColor = System.Drawing.Color.White;
			this.detailTab.Controls.Add(this.progressGroupBox);
			this.detailTab.Controls.Add(this.serverGroupBox);
			this.detailTab.Location = new System.Drawing.Point(4, 22);
			this.detailTab.Name = "tabConvertProgress";
			this.detailTab.Padding = new System.Windows.Forms.Padding(3);
			this.detailTab.Size = new System.Drawing.Size(1004, 649);
			this.detailTab.TabIndex = 1;
			this.detailTab.Text = "Progress";
			this.detailTab.UseVisualStyleBackColor = true;
			// 
			// progressGroupBox
			// 
			this.progressGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressGroupBox.Controls.Add(this.optionsLayout);
			this.progressGroupBox.Controls.Add(this.buttonLayout);
			this.progressGroupBox.Controls.Add(this.footerLayout);
			this.progressGroupBox.Controls.Add(this.mainLayout);
			this.progressGroupBox.Controls.Add(this.thumbnailLayout);
			this.progressGroupBox.Controls.Add(this.infoLayout);
			this.progressGroupBox.Controls.Add(this.browseButton);
			this.progressGroupBox.Controls.Add(this.remainingLabel);
			this.progressGroupBox.Controls.Add(this.downloadProgressBar);
			this.progressGroupBox.Location = new System.Drawing.Point(6, 6);
			this.progressGroupBox.Name = "grpC1Progress";
			this.progressGroupBox.Size = new System.Drawing.Size(990, 197);
			this.progressGroupBox.TabIndex = 3;
			this.progressGroupBox.TabStop = false;
			this.progressGroupBox.Text = "Conversion Progress";
			// 
			// optionsLayout
			// 
			this.optionsLayout.ColumnCount = 1;
			this.optionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.optionsLayout.Controls.Add(this.keepOriginalCheckBox, 0, 0);
			this.optionsLayout.Location = new System.Drawing.Point(428, 75);
			this.optionsLayout.Name = "tlpC1P5";
			this.optionsLayout.RowCount = 1;
			this.optionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.optionsLayout.Size = new System.Drawing.Size(200, 28);
			this.optionsLayout.TabIndex = 14;
			// 
			// keepOriginalCheckBox
			// 
			this.keepOriginalCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.keepOriginalCheckBox.AutoSize = true;
			this.keepOriginalCheckBox.Checked = true;
			this.keepOriginalCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.keepOriginalCheckBox.Location = new System.Drawing.Point(3, 5);
			this.keepOriginalCheckBox.Name = "chkC1PDetails";
			this.keepOriginalCheckBox.Size = new System.Drawing.Size(144, 17);
			this.keepOriginalCheckBox.TabIndex = 0;
			this.keepOriginalCheckBox.Text = "Show Conversion Details";
			this.keepOriginalCheckBox.UseVisualStyleBackColor = true;
			this.keepOriginalCheckBox.CheckedChanged += new System.EventHandler(this.ShowDetailsChanged);
			// 
			// buttonLayout
			// 
			this.buttonLayout.ColumnCount = 2;
			this.buttonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.buttonLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.buttonLayout.Controls.Add(this.sizeLabel, 0, 1);
			this.buttonLayout.Controls.Add(this.progressLabel, 0, 0);
			this.buttonLayout.Controls.Add(this.presetCombo, 1, 0);
			this.buttonLayout.Controls.Add(this.subscribersLabel, 1, 1);
			this.buttonLayout.Controls.Add(this.tagsLabel, 0, 2);
			this.buttonLayout.Controls.Add(this.ratingLabel, 1, 2);
			this.buttonLayout.Location = new System.Drawing.Point(428, 109);
			this.buttonLayout.Name = "tlpC1P6";
			this.buttonLayout.RowCount = 3;
			this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.buttonLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.buttonLayout.Size = new System.Drawing.Size(200, 79);
			this.buttonLayout.TabIndex = 13;
			// 
			// sizeLabel
			// 
			this.sizeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sizeLabel.AutoSize = true;
			this.sizeLabel.Location = new System.Drawing.Point(3, 32);
			this.sizeLabel.Name = "lblC1PS7";
			this.sizeLabel.Size = new System.Drawing.Size(60, 13);
			this.sizeLabel.TabIndex = 1;
			this.sizeLabel.Text = "Processed:";
			// 
			// progressLabel
			// 
			this.progressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.progressLabel.AutoSize = true;
			this.progressLabel.Location = new System.Drawing.Point(3, 6);
			this.progressLabel.Name = "lblC1PCPU";
			this.progressLabel.Size = new System.Drawing.Size(66, 13);
			this.progressLabel.TabIndex = 13;
			this.progressLabel.Text = "CPU Usage:";
			// 
			// presetCombo
			// 
			this.presetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetCombo.FormattingEnabled = true;
			this.presetCombo.Items.AddRange(new object[] {
            "Low",
            "BelowNormal",
            "Normal",
            "AboveNormal",
            "High"});
			this.presetCombo.Location = new System.Drawing.Point(103, 3);
			this.presetCombo.Name = "cmbC1PCPU";
			this.presetCombo.Size = new System.Drawing.Size(94, 21);
			this.presetCombo.TabIndex = 12;
			this.presetCombo.SelectedIndexChanged += new System.EventHandler(this.CpuUsageChanged);
			// 
			// subscribersLabel
			// 
			this.subscribersLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.subscribersLabel.AutoSize = true;
			this.subscribersLabel.Location = new System.Drawing.Point(103, 32);
			this.subscribersLabel.Name = "lblC1PVS7";
			this.subscribersLabel.Size = new System.Drawing.Size(68, 13);
			this.subscribersLabel.TabIndex = 14;
			this.subscribersLabel.Text = "88h 88m 88s";
			// 
			// tagsLabel
			// 
			this.tagsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.tagsLabel.AutoSize = true;
			this.tagsLabel.Location = new System.Drawing.Point(3, 59);
			this.tagsLabel.Name = "lblC1PS8";
			this.tagsLabel.Size = new System.Drawing.Size(73, 13);
			this.tagsLabel.TabIndex = 15;
			this.tagsLabel.Text = "Video Length:";
			// 
			// ratingLabel
			// 
			this.ratingLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.ratingLabel.AutoSize = true;
			this.ratingLabel.Location = new System.Drawing.Point(103, 59);
			this.ratingLabel.Name = "lblC1PVS8";
			this.ratingLabel.Size = new System.Drawing.Size(68, 13);
			this.ratingLabel.TabIndex = 16;
			this.ratingLabel.Text = "88h 88m 88s";
			// 
			// footerLayout
			// 
			this.footerLayout.ColumnCount = 2;
			this.footerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.footerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.footerLayout.Controls.Add(this.qualityLabel, 0, 0);
			this.footerLayout.Controls.Add(this.titleLabel, 0, 1);
			this.footerLayout.Controls.Add(this.statusLabel, 1, 0);
			this.footerLayout.Controls.Add(this.errorLabel, 1, 1);
			this.footerLayout.Controls.Add(this.qualityHintLabel, 0, 2);
			this.footerLayout.Controls.Add(this.bitrateLabel, 1, 2);
			this.footerLayout.Location = new System.Drawing.Point(212, 109);
			this.footerLayout.Name = "tlpC1P4";
			this.footerLayout.RowCount = 3;
			this.footerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.footerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.footerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.footerLayout.Size = new System.Drawing.Size(210, 79);
			this.footerLayout.TabIndex = 12;
			// 
			// qualityLabel
			// 
			this.qualityLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.qualityLabel.AutoSize = true;
			this.qualityLabel.Location = new System.Drawing.Point(3, 6);
			this.qualityLabel.Name = "lblC1PS4";
			this.qualityLabel.Size = new System.Drawing.Size(74, 13);
			this.qualityLabel.TabIndex = 4;
			this.qualityLabel.Text = "Time Elapsed:";
			// 
			// titleLabel
			// 
			this.titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.titleLabel.AutoSize = true;
			this.titleLabel.Location = new System.Drawing.Point(3, 32);
			this.titleLabel.Name = "lblC1PS5";
			this.titleLabel.Size = new System.Drawing.Size(39, 13);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "Frame:";
			// 
			// statusLabel
			// 
			this.statusLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(123, 6);
			this.statusLabel.Name = "lblC1PVS4";
			this.statusLabel.Size = new System.Drawing.Size(68, 13);
			this.statusLabel.TabIndex = 5;
			this.statusLabel.Text = "88h 88m 88s";
			// 
			// errorLabel
			// 
			this.errorLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.errorLabel.AutoSize = true;
			this.errorLabel.Location = new System.Drawing.Point(123, 32);
			this.errorLabel.Name = "lblC1PVS5";
			this.errorLabel.Size = new System.Drawing.Size(43, 13);
			this.errorLabel.TabIndex = 6;
			this.errorLabel.Text = "888888";
			// 
			// qualityHintLabel
			// 
			this.qualityHintLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.qualityHintLabel.AutoSize = true;
			this.qualityHintLabel.Location = new System.Drawing.Point(3, 59);
			this.qualityHintLabel.Name = "lblC1PS6";
			this.qualityHintLabel.Size = new System.Drawing.Size(71, 13);
			this.qualityHintLabel.TabIndex = 7;
			this.qualityHintLabel.Text = "Total Frames:";
			// 
			// bitrateLabel
			// 
			this.bitrateLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.bitrateLabel.AutoSize = true;
			this.bitrateLabel.Location = new System.Drawing.Point(123, 59);
			this.bitrateLabel.Name = "lblC1PVS6";
			this.bitrateLabel.Size = new System.Drawing.Size(55, 13);
			this.bitrateLabel.TabIndex = 8;
			this.bitrateLabel.Text = "88888888";
			// 
			// mainLayout
			// 
			this.mainLayout.ColumnCount = 2;
			this.mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.mainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainLayout.Controls.Add(this.channelLabel, 1, 0);
			this.mainLayout.Controls.Add(this.etaLabel, 0, 0);
			this.mainLayout.Location = new System.Drawing.Point(212, 75);
			this.mainLayout.Name = "tlpC1P3";
			this.mainLayout.RowCount = 1;
			this.mainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainLayout.Size = new System.Drawing.Size(210, 28);
			this.mainLayout.TabIndex = 11;
			// 
			// channelLabel
			// 
			this.channelLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.channelLabel.AutoSize = true;
			this.channelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.channelLabel.Location = new System.Drawing.Point(123, 7);
			this.channelLabel.Name = "lblC1PVTimeLeft";
			this.channelLabel.Size = new System.Drawing.Size(79, 13);
			this.channelLabel.TabIndex = 14;
			this.channelLabel.Text = "88h 88m 88s";
			// 
			// etaLabel
			// 
			this.etaLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.etaLabel.AutoSize = true;
			this.etaLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.etaLabel.Location = new System.Drawing.Point(3, 7);
			this.etaLabel.Name = "lblC1PTimeLeft";
			this.etaLabel.Size = new System.Drawing.Size(101, 13);
			this.etaLabel.TabIndex = 7;
			this.etaLabel.Text = "Time Remaining:";
			this.etaLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// thumbnailLayout
			// 
			this.thumbnailLayout.ColumnCount = 2;
			this.thumbnailLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.thumbnailLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.thumbnailLayout.Controls.Add(this.likesLabel, 1, 0);
			this.thumbnailLayout.Controls.Add(this.durationLabel, 0, 1);
			this.thumbnailLayout.Controls.Add(this.speedLabel, 0, 2);
			this.thumbnailLayout.Controls.Add(this.percentLabel, 0, 0);
			this.thumbnailLayout.Controls.Add(this.dislikesLabel, 1, 1);
			this.thumbnailLayout.Controls.Add(this.commentsLabel, 1, 2);
			this.thumbnailLayout.Location = new System.Drawing.Point(6, 109);
			this.thumbnailLayout.Name = "tlpC1P2";
			this.thumbnailLayout.RowCount = 3;
			this.thumbnailLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.thumbnailLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.thumbnailLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.thumbnailLayout.Size = new System.Drawing.Size(200, 79);
			this.thumbnailLayout.TabIndex = 10;
			// 
			// likesLabel
			// 
			this.likesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.likesLabel.AutoSize = true;
			this.likesLabel.Location = new System.Drawing.Point(103, 6);
			this.likesLabel.Name = "lblC1PVS1";
			this.likesLabel.Size = new System.Drawing.Size(13, 13);
			this.likesLabel.TabIndex = 14;
			this.likesLabel.Text = "8";
			// 
			// durationLabel
			// 
			this.durationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.durationLabel.AutoSize = true;
			this.durationLabel.Location = new System.Drawing.Point(3, 32);
			this.durationLabel.Name = "lblC1PS2";
			this.durationLabel.Size = new System.Drawing.Size(44, 13);
			this.durationLabel.TabIndex = 2;
			this.durationLabel.Text = "Filesize:";
			// 
			// speedLabel
			// 
			this.speedLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.speedLabel.AutoSize = true;
			this.speedLabel.Location = new System.Drawing.Point(3, 59);
			this.speedLabel.Name = "lblC1PS3";
			this.speedLabel.Size = new System.Drawing.Size(40, 13);
			this.speedLabel.TabIndex = 3;
			this.speedLabel.Text = "Bitrate:";
			// 
			// percentLabel
			// 
			this.percentLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.percentLabel.AutoSize = true;
			this.percentLabel.Location = new System.Drawing.Point(3, 6);
			this.percentLabel.Name = "lblC1PS1";
			this.percentLabel.Size = new System.Drawing.Size(33, 13);
			this.percentLabel.TabIndex = 14;
			this.percentLabel.Text = "Pass:";
			// 
			// dislikesLabel
			// 
			this.dislikesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.dislikesLabel.AutoSize = true;
			this.dislikesLabel.Location = new System.Drawing.Point(103, 32);
			this.dislikesLabel.Name = "lblC1PVS2";
			this.dislikesLabel.Size = new System.Drawing.Size(44, 13);
			this.dislikesLabel.TabIndex = 15;
			this.dislikesLabel.Text = "888 MB";
			// 
			// commentsLabel
			// 
			this.commentsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.commentsLabel.AutoSize = true;
			this.commentsLabel.Location = new System.Drawing.Point(103, 59);
			this.commentsLabel.Name = "lblC1PVS3";
			this.commentsLabel.Size = new System.Drawing.Size(60, 13);
			this.commentsLabel.TabIndex = 16;
			this.commentsLabel.Text = "888.8 kbps";
			// 
			// infoLayout
			// 
			this.infoLayout.ColumnCount = 2;
			this.infoLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.infoLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.infoLayout.Controls.Add(this.infoHeaderLabel, 0, 0);
			this.infoLayout.Controls.Add(this.elapsedLabel, 1, 0);
			this.infoLayout.Location = new System.Drawing.Point(6, 75);
			this.infoLayout.Name = "tlpC1P1";
			this.infoLayout.RowCount = 1;
			this.infoLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.infoLayout.Size = new System.Drawing.Size(200, 28);
			this.infoLayout.TabIndex = 9;
			// 
			// infoHeaderLabel
			// 
			this.infoHeaderLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.infoHeaderLabel.AutoSize = true;
			this.infoHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.infoHeaderLabel.Location = new System.Drawing.Point(3, 7);
			this.infoHeaderLabel.Name = "lblC1PCompleted";
			this.infoHeaderLabel.Size = new System.Drawing.Size(70, 13);
			this.infoHeaderLabel.TabIndex = 0;
			this.infoHeaderLabel.Text = "Completed:";
			// 
			// elapsedLabel
			// 
			this.elapsedLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.elapsedLabel.AutoSize = true;
			this.elapsedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.elapsedLabel.Location = new System.Drawing.Point(103, 7);
			this.elapsedLabel.Name = "lblC1PVCompleted";
			this.elapsedLabel.Size = new System.Drawing.Size(37, 13);
			this.elapsedLabel.TabIndex = 5;
			this.elapsedLabel.Text = "100%";
			// 
			// browseButton
			// 
			this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseButton.Location = new System.Drawing.Point(874, 36);
			this.browseButton.Name = "cmdC1PCancel";
			this.browseButton.Size = new System.Drawing.Size(110, 33);
			this.browseButton.TabIndex = 8;
			this.browseButton.Text = "Cancel";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.CancelConversionClick);
			// 
			// remainingLabel
			// 
			this.remainingLabel.AutoSize = true;
			this.remainingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.remainingLabel.Location = new System.Drawing.Point(6, 16);
			this.remainingLabel.Name = "lblC1PDescription";
			this.remainingLabel.Size = new System.Drawing.Size(137, 16);
			this.remainingLabel.TabIndex = 4;
			this.remainingLabel.Text = "No Active Conversion";
			// 
			// downloadProgressBar
			// 
			this.downloadProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.downloadProgressBar.Location = new System.Drawing.Point(6, 36);
			this.downloadProgressBar.Name = "pbC1PBar";
			this.downloadProgressBar.Size = new System.Drawing.Size(862, 33);
			this.downloadProgressBar.TabIndex = 3;
			// 
			// serverGroupBox
			// 
			this.serverGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.serverGroupBox.Controls.Add(this.stopButton);
			this.serverGroupBox.Controls.Add(this.startButton);
			this.serverGroupBox.Controls.Add(this.pauseButton);
			this.serverGroupBox.Controls.Add(this.enableSslCheckBox);
			this.serverGroupBox.Controls.Add(this.serverListView);
			this.serverGroupBox.Location = new System.Drawing.Point(6, 209);
			this.serverGroupBox.Name = "grpC1Queue";
			this.serverGroupBox.Size = new System.Drawing.Size(990, 434);
			this.serverGroupBox.TabIndex = 1;
			this.serverGroupBox.TabStop = false;
			this.serverGroupBox.Text = "Conversion Queue";
			// 
			// stopButton
			// 
			this.stopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.stopButton.Enabled = false;
			this.stopButton.Location = new System.Drawing.Point(874, 60);
			this.stopButton.Name = "cmdC1QMoveDown";
			this.stopButton.Size = new System.Drawing.Size(110, 35);
			this.stopButton.TabIndex = 8;
			this.stopButton.Text = "Move Down";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.MoveDownClick);
			// 
			// startButton
			// 
			this.startButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.startButton.Enabled = false;
			this.startButton.Location = new System.Drawing.Point(874, 393);
			this.startButton.Name = "cmdC1QRemove";
			this.startButton.Size = new System.Drawing.Size(110, 35);
			this.startButton.TabIndex = 7;
			this.startButton.Text = "Remove";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.RemoveFromQueueClick);
			// 
			// pauseButton
			// 
			this.pauseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pauseButton.Enabled = false;
			this.pauseButton.Location = new System.Drawing.Point(874, 19);
			this.pauseButton.Name = "cmdC1QMoveUp";
			this.pauseButton.Size = new System.Drawing.Size(110, 35);
			this.pauseButton.TabIndex = 6;
			this.pauseButton.Text = "Move Up";
			this.pauseButton.UseVisualStyleBackColor = true;
			this.pauseButton.Click += new System.EventHandler(this.MoveUpClick);
			// 
			// enableSslCheckBox
			// 
			this.enableSslCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.enableSslCheckBox.Location = new System.Drawing.Point(874, 112);
			this.enableSslCheckBox.Name = "chkC1QShutdown";
			this.enableSslCheckBox.Size = new System.Drawing.Size(110, 33);
			this.enableSslCheckBox.TabIndex = 5;
			this.enableSslCheckBox.Text = "Shutdown When Complete";
			this.enableSslCheckBox.UseVisualStyleBackColor = true;
			// 
			// serverListView
			// 
			this.serverListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.serverListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.firstColumn});
			this.serverListView.FullRowSelect = true;
			this.serverListView.Location = new System.Drawing.Point(6, 19);
			this.serverListView.Name = "lvC1QQueue";
			this.serverListView.Size = new System.Drawing.Size(862, 409);
			this.serverListView.TabIndex = 0;
			this.serverListView.UseCompatibleStateImageBehavior = false;
			this.serverListView.View = System.Windows.Forms.View.Details;
			this.serverListView.SelectedIndexChanged += new System.EventHandler(this.QueueSelectionChanged);
			// 
			// firstColumn
			// 
			this.firstColumn.Text = "Title";
			this.firstColumn.Width = 400;
			// 
			// webTab
			// 
			this.webTab.BackColor = System.Drawing.Color.White;
			this.webTab.Controls.Add(this.webBrowser);
			this.webTab.Controls.Add(this.loginGroupBox);
			this.webTab.Controls.Add(this.webPanel);
			this.webTab.Location = new System.Drawing.Point(4, 22);
			this.webTab.Name = "tabConvertVideoFile";
			this.webTab.Size = new System.Drawing.Size(1004, 649);
			this.webTab.TabIndex = 4;
			this.webTab.Text = "Video File";
			this.webTab.UseVisualStyleBackColor = true;
			// 
			// webBrowser
			// 
			this.webBrowser.Location = new System.Drawing.Point(8, 353);
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webWizard";
			this.webBrowser.Size = new System.Drawing.Size(988, 90);
			this.webBrowser.TabIndex = 1;
			this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
			this.webBrowser.Visible = false;
			// 
			// loginGroupBox
			// 
			this.loginGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.loginGroupBox.Controls.Add(this.fetchDetailsButton);
			this.loginGroupBox.Controls.Add(this.urlLabel);
			this.loginGroupBox.Controls.Add(this.loginStatusLabel);
			this.loginGroupBox.Location = new System.Drawing.Point(8, 12);
			this.loginGroupBox.Name = "grpC2VideoFile";
			this.loginGroupBox.Size = new System.Drawing.Size(988, 60);
			this.loginGroupBox.TabIndex = 2;
			this.loginGroupBox.TabStop = false;
			this.loginGroupBox.Text = "Video File Conversion";
			// 
			// fetchDetailsButton
			// 
			this.fetchDetailsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.fetchDetailsButton.Location = new System.Drawing.Point(872, 16);
			this.fetchDetailsButton.Name = "cmdC2PowerMode";
			this.fetchDetailsButton.Size = new System.Drawing.Size(110, 35);
			this.fetchDetailsButton.TabIndex = 3;
			this.fetchDetailsButton.Text = "Power Mode";
			this.fetchDetailsButton.UseVisualStyleBackColor = true;
			this.fetchDetailsButton.Click += new System.EventHandler(this.PowerModeClick);
			// 
			// urlLabel
			// 
			this.urlLabel.AutoSize = true;
			this.urlLabel.Location = new System.Drawing.Point(6, 33);
			this.urlLabel.Name = "lblC2VideoFile2";
			this.urlLabel.Size = new System.Drawing.Size(365, 13);
			this.urlLabel.TabIndex = 2;
			this.urlLabel.Text = "To convert your file without using the Internet, click the Power Mode button.";
			// 
			// loginStatusLabel
			// 
			this.loginStatusLabel.AutoSize = true;
			this.loginStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.loginStatusLabel.Location = new System.Drawing.Point(6, 16);
			this.loginStatusLabel.Name = "lblC2VideoFile1";
			this.loginStatusLabel.Size = new System.Drawing.Size(455, 13);
			this.loginStatusLabel.TabIndex = 1;
			this.loginStatusLabel.Text = "To convert your file using Normal Mode you must be connected to the Internet.";
			// 
			// webPanel
			// 
			this.webPanel.Controls.Add(this.aboutToolStrip);
			this.webPanel.Controls.Add(this.settingsTabControl);
			this.webPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.webPanel.Location = new System.Drawing.Point(0, 449);
			this.webPanel.Name = "pnlC2Main";
			this.webPanel.Size = new System.Drawing.Size(1004, 200);
			this.webPanel.TabIndex = 0;
			// 
			// aboutToolStrip
			// 
			this.aboutToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.githubToolButton,
            this.donateToolButton,
            this.helpToolButton,
            this.feedbackToolButton,
            this.convertToolButton});
			this.aboutToolStrip.Location = new System.Drawing.Point(0, 0);
			this.aboutToolStrip.Name = "tsC2Menu";
			this.aboutToolStrip.Size = new System.Drawing.Size(1004, 25);
			this.aboutToolStrip.TabIndex = 1;
			// 
			// githubToolButton
			// 
			this.githubToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbC2Back.Image")));
			this.githubToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.githubToolButton.Name = "tsbC2Back";
			this.githubToolButton.Size = new System.Drawing.Size(49, 22);
			this.githubToolButton.Text = "Back";
			this.githubToolButton.Click += new System.EventHandler(this.WizardBackClick);
			// 
			// donateToolButton
			// 
			this.donateToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbC2Forward.Image")));
			this.donateToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.donateToolButton.Name = "tsbC2Forward";
			this.donateToolButton.Size = new System.Drawing.Size(67, 22);
			this.donateToolButton.Text = "Forward";
			this.donateToolButton.Click += new System.EventHandler(this.WizardForwardClick);
			// 
			// helpToolButton
			// 
			this.helpToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbC2Reload.Image")));
			this.helpToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.helpToolButton.Name = "tsbC2Reload";
			this.helpToolButton.Size = new System.Drawing.Size(60, 22);
			this.helpToolButton.Text = "Reload";
			this.helpToolButton.Click += new System.EventHandler(this.WizardReloadClick);
			// 
			// feedbackToolButton
			// 
			this.feedbackToolButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.feedbackToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbConvertNewFile.Image")));
			this.feedbackToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.feedbackToolButton.Name = "tsbConvertNewFile";
			this.feedbackToolButton.Size = new System.Drawing.Size(109, 22);
			this.feedbackToolButton.Text = "Convert New File";
			this.feedbackToolButton.Click += new System.EventHandler(this.ConvertNewFileClick);
			// 
			// convertToolButton
			// 
			this.convertToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbC2Troubleshoot.Image")));
			this.convertToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.convertToolButton.Name = "tsbC2Troubleshoot";
			this.convertToolButton.Size = new System.Drawing.Size(90, 22);
			this.convertToolButton.Text = "Troubleshoot";
			this.convertToolButton.Visible = false;
			this.convertToolButton.Click += new System.EventHandler(this.TroubleshootClick);
			// 
			// settingsTabControl
			// 
			this.settingsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.settingsTabControl.Controls.Add(this.settingsTab);
			this.settingsTabControl.Controls.Add(this.advancedTab);
			this.settingsTabControl.Controls.Add(this.convertTab);
			this.settingsTabControl.Location = new System.Drawing.Point(0, 0);
			this.settingsTabControl.Name = "tabVideoFileMain";
			this.settingsTabControl.SelectedIndex = 0;
			this.settingsTabControl.Size = new System.Drawing.Size(1004, 200);
			this.settingsTabControl.TabIndex = 0;
			// 
			// settingsTab
			// 
			this.settingsTab.BackColor = System.Drawing.Color.White;
			this.settingsTab.Controls.Add(this.diagnosticsPanel);
			this.settingsTab.Controls.Add(this.contentPanel);
			this.settingsTab.Controls.Add(this.footerPanel);
			this.settingsTab.Controls.Add(this.optionsPanel);
			this.settingsTab.Location = new System.Drawing.Point(4, 22);
			this.settingsTab.Name = "tabVideoFileNormal";
			this.settingsTab.Padding = new System.Windows.Forms.Padding(3);
			this.settingsTab.Size = new System.Drawing.Size(996, 174);
			this.settingsTab.TabIndex = 0;
			this.settingsTab.Text = "Normal";
			// 
			// diagnosticsPanel
			// 
			this.diagnosticsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.diagnosticsPanel.Controls.Add(this.startTraceButton);
			this.diagnosticsPanel.Controls.Add(this.tracingLayout);
			this.diagnosticsPanel.Controls.Add(this.levelLabel);
			this.diagnosticsPanel.Location = new System.Drawing.Point(0, 43);
			this.diagnosticsPanel.Name = "pnlC2NS2";
			this.diagnosticsPanel.Size = new System.Drawing.Size(996, 39);
			this.diagnosticsPanel.TabIndex = 21;
			this.diagnosticsPanel.Visible = false;
			// 
			// startTraceButton
			// 
			this.startTraceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.startTraceButton.Location = new System.Drawing.Point(876, 6);
			this.startTraceButton.Name = "cmdC2NS2OutputDir";
			this.startTraceButton.Size = new System.Drawing.Size(110, 27);
			this.startTraceButton.TabIndex = 2;
			this.startTraceButton.Text = "Browse";
			this.startTraceButton.UseVisualStyleBackColor = true;
			this.startTraceButton.Click += new System.EventHandler(this.NormalOutputDirClick);
			// 
			// tracingLayout
			// 
			this.tracingLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tracingLayout.ColumnCount = 2;
			this.tracingLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tracingLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tracingLayout.Controls.Add(this.tracingLabel, 0, 0);
			this.tracingLayout.Controls.Add(this.traceFileTextBox, 1, 0);
			this.tracingLayout.Location = new System.Drawing.Point(80, 6);
			this.tracingLayout.Name = "tlpC2NS2";
			this.tracingLayout.RowCount = 1;
			this.tracingLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tracingLayout.Size = new System.Drawing.Size(776, 27);
			this.tracingLayout.TabIndex = 1;
			// 
			// tracingLabel
			// 
			this.tracingLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.tracingLabel.AutoSize = true;
			this.tracingLabel.Location = new System.Drawing.Point(3, 7);
			this.tracingLabel.Name = "lblC2NS2OutputDir";
			this.tracingLabel.Size = new System.Drawing.Size(87, 13);
			this.tracingLabel.TabIndex = 0;
			this.tracingLabel.Text = "Output Directory:";
			// 
			// traceFileTextBox
			// 
			this.traceFileTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.traceFileTextBox.Location = new System.Drawing.Point(103, 3);
			this.traceFileTextBox.Name = "txtC2NS2OutputDir";
			this.traceFileTextBox.ReadOnly = true;
			this.traceFileTextBox.Size = new System.Drawing.Size(670, 20);
			this.traceFileTextBox.TabIndex = 1;
			// 
			// levelLabel
			// 
			this.levelLabel.AutoSize = true;
			this.levelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.levelLabel.Location = new System.Drawing.Point(6, 13);
			this.levelLabel.Name = "lblC2NS2";
			this.levelLabel.Size = new System.Drawing.Size(52, 16);
			this.levelLabel.TabIndex = 0;
			this.levelLabel.Text = "Step 2";
			// 
			// contentPanel
			// 
			this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.contentPanel.Controls.Add(this.containerLabel);
			this.contentPanel.Controls.Add(this.goButton);
			this.contentPanel.Location = new System.Drawing.Point(0, 121);
			this.contentPanel.Name = "pnlC2NS4";
			this.contentPanel.Size = new System.Drawing.Size(996, 39);
			this.contentPanel.TabIndex = 20;
			this.contentPanel.Visible = false;
			// 
			// containerLabel
			// 
			this.containerLabel.AutoSize = true;
			this.containerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.containerLabel.Location = new System.Drawing.Point(6, 13);
			this.containerLabel.Name = "lblC2NS4";
			this.containerLabel.Size = new System.Drawing.Size(78, 16);
			this.containerLabel.TabIndex = 17;
			this.containerLabel.Text = "Final Step";
			// 
			// goButton
			// 
			this.goButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.goButton.Location = new System.Drawing.Point(876, 6);
			this.goButton.Name = "cmdC2NS4Start";
			this.goButton.Size = new System.Drawing.Size(110, 27);
			this.goButton.TabIndex = 16;
			this.goButton.Text = "Start Converting";
			this.goButton.UseVisualStyleBackColor = true;
			this.goButton.Click += new System.EventHandler(this.NormalStartClick);
			// 
			// footerPanel
			// 
			this.footerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.footerPanel.BackColor = System.Drawing.Color.Transparent;
			this.footerPanel.Controls.Add(this.formatHintLabel);
			this.footerPanel.Controls.Add(this.urlLayout);
			this.footerPanel.Location = new System.Drawing.Point(0, 82);
			this.footerPanel.Name = "pnlC2NS3";
			this.footerPanel.Size = new System.Drawing.Size(996, 39);
			this.footerPanel.TabIndex = 18;
			this.footerPanel.Visible = false;
			// 
			// formatHintLabel
			// 
			this.formatHintLabel.AutoSize = true;
			this.formatHintLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.formatHintLabel.Location = new System.Drawing.Point(6, 13);
			this.formatHintLabel.Name = "lblC2NS3";
			this.formatHintLabel.Size = new System.Drawing.Size(52, 16);
			this.formatHintLabel.TabIndex = 17;
			this.formatHintLabel.Text = "Step 3";
			// 
			// urlLayout
			// 
			this.urlLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.urlLayout.ColumnCount = 2;
			this.urlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.urlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.urlLayout.Controls.Add(this.urlTextBox, 1, 0);
			this.urlLayout.Controls.Add(this.formatLabel, 0, 0);
			this.urlLayout.Location = new System.Drawing.Point(80, 6);
			this.urlLayout.Name = "tlpC2NS3";
			this.urlLayout.RowCount = 1;
			this.urlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.urlLayout.Size = new System.Drawing.Size(776, 27);
			this.urlLayout.TabIndex = 15;
			// 
			// urlTextBox
			// 
			this.urlTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.urlTextBox.Location = new System.Drawing.Point(103, 3);
			this.urlTextBox.Name = "txtC2NS3Title";
			this.urlTextBox.Size = new System.Drawing.Size(670, 20);
			this.urlTextBox.TabIndex = 5;
			// 
			// formatLabel
			// 
			this.formatLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.formatLabel.AutoSize = true;
			this.formatLabel.Location = new System.Drawing.Point(3, 7);
			this.formatLabel.Name = "lblC2NS3Title";
			this.formatLabel.Size = new System.Drawing.Size(30, 13);
			this.formatLabel.TabIndex = 1;
			this.formatLabel.Text = "Title:";
			// 
			// optionsPanel
			// 
			this.optionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.optionsPanel.BackColor = System.Drawing.Color.Transparent;
			this.optionsPanel.Controls.Add(this.codecLabel);
			this.optionsPanel.Controls.Add(this.settingsLayout);
			this.optionsPanel.Controls.Add(this.saveSettingsButton);
			this.optionsPanel.Controls.Add(this.threadsLabel);
			this.optionsPanel.Location = new System.Drawing.Point(0, 4);
			this.optionsPanel.Name = "pnlC2NS1";
			this.optionsPanel.Size = new System.Drawing.Size(996, 39);
			this.optionsPanel.TabIndex = 17;
			this.optionsPanel.Visible = false;
			// 
			// codecLabel
			// 
			this.codecLabel.AutoSize = true;
			this.codecLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.codecLabel.Location = new System.Drawing.Point(6, 13);
			this.codecLabel.Name = "lblC2NS1";
			this.codecLabel.Size = new System.Drawing.Size(52, 16);
			this.codecLabel.TabIndex = 14;
			this.codecLabel.Text = "Step 1";
			// 
			// settingsLayout
			// 
			this.settingsLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.settingsLayout.ColumnCount = 2;
			this.settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.settingsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.settingsLayout.Controls.Add(this.downloadPathTextBox, 1, 0);
			this.settingsLayout.Controls.Add(this.pathLabel, 0, 0);
			this.settingsLayout.Location = new System.Drawing.Point(80, 6);
			this.settingsLayout.Name = "tlpC2NS1";
			this.settingsLayout.RowCount = 1;
			this.settingsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this.settingsLayout.Size = new System.Drawing.Size(776, 27);
			this.settingsLayout.TabIndex = 12;
			// 
			// downloadPathTextBox
			// 
			this.downloadPathTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.downloadPathTextBox.Location = new System.Drawing.Point(103, 3);
			this.downloadPathTextBox.Name = "txtC2NS1File";
			this.downloadPathTextBox.ReadOnly = true;
			this.downloadPathTextBox.Size = new System.Drawing.Size(670, 20);
			this.downloadPathTextBox.TabIndex = 5;
			// 
			// pathLabel
			// 
			this.pathLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pathLabel.AutoSize = true;
			this.pathLabel.Location = new System.Drawing.Point(3, 7);
			this.pathLabel.Name = "lblC2NS1File";
			this.pathLabel.Size = new System.Drawing.Size(26, 13);
			this.pathLabel.TabIndex = 1;
			this.pathLabel.Text = "File:";
			// 
			// saveSettingsButton
			// 
			this.saveSettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.saveSettingsButton.Location = new System.Drawing.Point(876, 6);
			this.saveSettingsButton.Name = "cmdC2NS1SelectFile";
			this.saveSettingsButton.Size = new System.Drawing.Size(110, 27);
			this.saveSettingsButton.TabIndex = 13;
			this.saveSettingsButton.Text = "Select File";
			this.saveSettingsButton.UseVisualStyleBackColor = true;
			this.saveSettingsButton.Click += new System.EventHandler(this.NormalSelectFileClick);
			// 
			// threadsLabel
			// 
			this.threadsLabel.AutoSize = true;
			this.threadsLabel.Location = new System.Drawing.Point(862, 9);
			this.threadsLabel.Name = "lblC2NS1FilePath";
			this.threadsLabel.Size = new System.Drawing.Size(0, 13);
			this.threadsLabel.TabIndex = 14;
			this.threadsLabel.Visible = false;
			// 
			// advancedTab
			// 
			this.advancedTab.BackColor = System.Drawing.Color.White;
			this.advancedTab.Controls.Add(this.exportSearchButton);
			this.advancedTab.Controls.Add(this.clearSearchButton);
			this.advancedTab.Controls.Add(this.diagnosticsLayout);
			this.advancedTab.Controls.Add(this.openTraceButton);
			this.advancedTab.Location = new System.Drawing.Point(4, 22);
			this.advancedTab.Name = "tabVideoFilePower";
			this.advancedTab.Size = new System.Drawing.Size(996, 174);
			this.advancedTab.TabIndex = 2;
			this.advancedTab.Text = "Power";
			// 
			// exportSearchButton
			// 
			this.exportSearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.exportSearchButton.Location = new System.Drawing.Point(876, 72);
			this.exportSearchButton.Name = "cmdC2PQueue";
			this.exportSearchButton.Size = new System.Drawing.Size(110, 26);
			this.exportSearchButton.TabIndex = 3;
			this.exportSearchButton.Text = "Add to Queue";
			this.exportSearchButton.UseVisualStyleBackColor = true;
			this.exportSearchButton.Click += new System.EventHandler(this.PowerQueueClick);
			// 
			// clearSearchButton
			// 
			this.clearSearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.clearSearchButton.Location = new System.Drawing.Point(876, 9);
			this.clearSearchButton.Name = "cmdC2POneClick";
			this.clearSearchButton.Size = new System.Drawing.Size(110, 26);
			this.clearSearchButton.TabIndex = 2;
			this.clearSearchButton.Text = "One-Click Convert";
			this.clearSearchButton.UseVisualStyleBackColor = true;
			this.clearSearchButton.Click += new System.EventHandler(this.OneClickConvertClick);
			// 
			// diagnosticsLayout
			// 
			this.diagnosticsLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.diagnosticsLayout.ColumnCount = 3;
			this.diagnosticsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.diagnosticsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.diagnosticsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.diagnosticsLayout.Controls.Add(this.cancelSearchButton, 2, 1);
			this.diagnosticsLayout.Controls.Add(this.searchButton, 2, 0);
			this.diagnosticsLayout.Controls.Add(this.audioCodecCombo, 1, 4);
			this.diagnosticsLayout.Controls.Add(this.diagnosticsLabel, 0, 4);
			this.diagnosticsLayout.Controls.Add(this.cpuComboBox, 1, 3);
			this.diagnosticsLayout.Controls.Add(this.cpuLabel, 0, 3);
			this.diagnosticsLayout.Controls.Add(this.helpLabel, 0, 0);
			this.diagnosticsLayout.Controls.Add(this.aboutLabel, 0, 1);
			this.diagnosticsLayout.Controls.Add(this.creditsLabel, 0, 2);
			this.diagnosticsLayout.Controls.Add(this.searchTextBox, 1, 0);
			this.diagnosticsLayout.Controls.Add(this.searchPathTextBox, 1, 1);
			this.diagnosticsLayout.Controls.Add(this.searchQueryTextBox, 1, 2);
			this.diagnosticsLayout.Location = new System.Drawing.Point(6, 6);
			this.diagnosticsLayout.Name = "tlpC2P";
			this.diagnosticsLayout.RowCount = 5;
			this.diagnosticsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.diagnosticsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.diagnosticsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.diagnosticsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.diagnosticsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.diagnosticsLayout.Size = new System.Drawing.Size(722, 162);
			this.diagnosticsLayout.TabIndex = 1;
			// 
			// cancelSearchButton
			// 
			this.cancelSearchButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.cancelSearchButton.Location = new System.Drawing.Point(607, 35);
			this.cancelSearchButton.Name = "cmdC2POutputDir";
			this.cancelSearchButton.Size = new System.Drawing.Size(110, 26);
			this.cancelSearchButton.TabIndex = 2;
			this.cancelSearchButton.Text = "Browse";
			this.cancelSearchButton.UseVisualStyleBackColor = true;
			this.cancelSearchButton.Click += new System.EventHandler(this.PowerOutputDirClick);
			// 
			// searchButton
			// 
			this.searchButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.searchButton.Location = new System.Drawing.Point(607, 3);
			this.searchButton.Name = "cmdC2PFile";
			this.searchButton.Size = new System.Drawing.Size(110, 26);
			this.searchButton.TabIndex = 2;
			this.searchButton.Text = "Select File";
			this.searchButton.UseVisualStyleBackColor = true;
			this.searchButton.Click += new System.EventHandler(this.PowerSelectFileClick);
			// 
			// audioCodecCombo
			// 
			this.audioCodecCombo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.audioCodecCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.audioCodecCombo.FormattingEnabled = true;
			this.audioCodecCombo.Location = new System.Drawing.Point(103, 134);
			this.audioCodecCombo.Name = "cmbC2PProfile";
			this.audioCodecCombo.Size = new System.Drawing.Size(496, 21);
			this.audioCodecCombo.TabIndex = 3;
			// 
			// diagnosticsLabel
			// 
			this.diagnosticsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.diagnosticsLabel.AutoSize = true;
			this.diagnosticsLabel.Location = new System.Drawing.Point(3, 138);
			this.diagnosticsLabel.Name = "lblC2PProfile";
			this.diagnosticsLabel.Size = new System.Drawing.Size(39, 13);
			this.diagnosticsLabel.TabIndex = 0;
			this.diagnosticsLabel.Text = "Profile:";
			// 
			// cpuComboBox
			// 
			this.cpuComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cpuComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpuComboBox.FormattingEnabled = true;
			this.cpuComboBox.Location = new System.Drawing.Point(103, 101);
			this.cpuComboBox.Name = "cmbC2PDevice";
			this.cpuComboBox.Size = new System.Drawing.Size(496, 21);
			this.cpuComboBox.TabIndex = 2;
			this.cpuComboBox.SelectedIndexChanged += new System.EventHandler(this.PowerDeviceChanged);
			// 
			// cpuLabel
			// 
			this.cpuLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cpuLabel.AutoSize = true;
			this.cpuLabel.Location = new System.Drawing.Point(3, 105);
			this.cpuLabel.Name = "lblC2PDevice";
			this.cpuLabel.Size = new System.Drawing.Size(44, 13);
			this.cpuLabel.TabIndex = 1;
			this.cpuLabel.Text = "Device:";
			// 
			// helpLabel
			// 
			this.helpLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.helpLabel.AutoSize = true;
			this.helpLabel.Location = new System.Drawing.Point(3, 9);
			this.helpLabel.Name = "lblC2PFile";
			this.helpLabel.Size = new System.Drawing.Size(26, 13);
			this.helpLabel.TabIndex = 4;
			this.helpLabel.Text = "File:";
			// 
			// aboutLabel
			// 
			this.aboutLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.aboutLabel.AutoSize = true;
			this.aboutLabel.Location = new System.Drawing.Point(3, 41);
			this.aboutLabel.Name = "lblC2POutputDir";
			this.aboutLabel.Size = new System.Drawing.Size(87, 13);
			this.aboutLabel.TabIndex = 5;
			this.aboutLabel.Text = "Output Directory:";
			// 
			// creditsLabel
			// 
			this.creditsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.creditsLabel.AutoSize = true;
			this.creditsLabel.Location = new System.Drawing.Point(3, 73);
			this.creditsLabel.Name = "lblC2PTitle";
			this.creditsLabel.Size = new System.Drawing.Size(30, 13);
			this.creditsLabel.TabIndex = 6;
			this.creditsLabel.Text = "Title:";
			// 
			// searchTextBox
			// 
			this.searchTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.searchTextBox.Location = new System.Drawing.Point(103, 6);
			this.searchTextBox.Name = "txtC2PFile";
			this.searchTextBox.ReadOnly = true;
			this.searchTextBox.Size = new System.Drawing.Size(496, 20);
			this.searchTextBox.TabIndex = 7;
			// 
			// searchPathTextBox
			// 
			this.searchPathTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.searchPathTextBox.Location = new System.Drawing.Point(103, 38);
			this.searchPathTextBox.Name = "txtC2POutputDir";
			this.searchPathTextBox.ReadOnly = true;
			this.searchPathTextBox.Size = new System.Drawing.Size(496, 20);
			this.searchPathTextBox.TabIndex = 8;
			// 
			// searchQueryTextBox
			// 
			this.searchQueryTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.searchQueryTextBox.Location = new System.Drawing.Point(103, 70);
			this.searchQueryTextBox.Name = "txtC2PTitle";
			this.searchQueryTextBox.Size = new System.Drawing.Size(496, 20);
			this.searchQueryTextBox.TabIndex = 9;
			// 
			// openTraceButton
			// 
			this.openTraceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.openTraceButton.Location = new System.Drawing.Point(876, 138);
			this.openTraceButton.Name = "cmdC2PStart";
			this.openTraceButton.Size = new System.Drawing.Size(110, 26);
			this.openTraceButton.TabIndex = 1;
			this.openTraceButton.Text = "Start Converting";
			this.openTraceButton.UseVisualStyleBackColor = true;
			this.openTraceButton.Click += new System.EventHandler(this.PowerStartClick);
			// 
			// convertTab
			// 
			this.convertTab.BackColor = System.Drawing.Color.White;
			this.convertTab.Controls.Add(this.browseOutputButton);
			this.convertTab.Controls.Add(this.convertLayout);
			this.convertTab.Location = new System.Drawing.Point(4, 22);
			this.convertTab.Name = "tabVideoFileTroubleshoot";
			this.convertTab.Size = new System.Drawing.Size(996, 174);
			this.convertTab.TabIndex = 3;
			this.convertTab.Text = "Troubleshoot";
			// 
			// browseOutputButton
			// 
			this.browseOutputButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.browseOutputButton.Location = new System.Drawing.Point(876, 127);
			this.browseOutputButton.Name = "cmdC2TNormalMode";
			this.browseOutputButton.Size = new System.Drawing.Size(110, 35);
			this.browseOutputButton.TabIndex = 1;
			this.browseOutputButton.Text = "Normal Mode";
			this.browseOutputButton.UseVisualStyleBackColor = true;
			this.browseOutputButton.Click += new System.EventHandler(this.NormalModeClick);
			// 
			// convertLayout
			// 
			this.convertLayout.ColumnCount = 2;
			this.convertLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.convertLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.convertLayout.Controls.Add(this.sourceLabel, 0, 0);
			this.convertLayout.Controls.Add(this.targetLabel, 0, 1);
			this.convertLayout.Controls.Add(this.codecChoiceLabel, 0, 2);
			this.convertLayout.Controls.Add(this.sourceFormatComboBox, 1, 0);
			this.convertLayout.Controls.Add(this.targetFormatComboBox, 1, 1);
			this.convertLayout.Controls.Add(this.outputPathTextBox, 1, 2);
			this.convertLayout.Controls.Add(this.outputLabel, 0, 3);
			this.convertLayout.Controls.Add(this.presetComboBox, 1, 3);
			this.convertLayout.Location = new System.Drawing.Point(6, 6);
			this.convertLayout.Name = "tlpC2T";
			this.convertLayout.RowCount = 4;
			this.convertLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.convertLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.convertLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.convertLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.convertLayout.Size = new System.Drawing.Size(270, 105);
			this.convertLayout.TabIndex = 0;
			// 
			// sourceLabel
			// 
			this.sourceLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sourceLabel.AutoSize = true;
			this.sourceLabel.Location = new System.Drawing.Point(3, 6);
			this.sourceLabel.Name = "lblC2TVideoDecoder";
			this.sourceLabel.Size = new System.Drawing.Size(78, 13);
			this.sourceLabel.TabIndex = 0;
			this.sourceLabel.Text = "Video Decoder";
			// 
			// targetLabel
			// 
			this.targetLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.targetLabel.AutoSize = true;
			this.targetLabel.Location = new System.Drawing.Point(3, 32);
			this.targetLabel.Name = "lblC2TAVSync";
			this.targetLabel.Size = new System.Drawing.Size(93, 13);
			this.targetLabel.TabIndex = 1;
			this.targetLabel.Text = "Audio/Video Sync";
			// 
			// codecChoiceLabel
			// 
			this.codecChoiceLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.codecChoiceLabel.AutoSize = true;
			this.codecChoiceLabel.Location = new System.Drawing.Point(3, 58);
			this.codecChoiceLabel.Name = "lblC2TAudioDelay";
			this.codecChoiceLabel.Size = new System.Drawing.Size(109, 13);
			this.codecChoiceLabel.TabIndex = 2;
			this.codecChoiceLabel.Text = "Constant Audio Delay";
			// 
			// sourceFormatComboBox
			// 
			this.sourceFormatComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sourceFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sourceFormatComboBox.FormattingEnabled = true;
			this.sourceFormatComboBox.Items.AddRange(new object[] {
            "Default Decoder",
            "Alternate Decoder #1",
            "Alternate Decoder #2"});
			this.sourceFormatComboBox.Location = new System.Drawing.Point(118, 3);
			this.sourceFormatComboBox.Name = "cmbC2TVideoDecoder";
			this.sourceFormatComboBox.Size = new System.Drawing.Size(149, 21);
			this.sourceFormatComboBox.TabIndex = 3;
			this.sourceFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.VideoDecoderChanged);
			// 
			// targetFormatComboBox
			// 
			this.targetFormatComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.targetFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.targetFormatComboBox.FormattingEnabled = true;
			this.targetFormatComboBox.Items.AddRange(new object[] {
            "Default Sync",
            "A/V Sync Fix #1",
            "A/V Sync Fix #2"});
			this.targetFormatComboBox.Location = new System.Drawing.Point(118, 29);
			this.targetFormatComboBox.Name = "cmbC2TAVSync";
			this.targetFormatComboBox.Size = new System.Drawing.Size(149, 21);
			this.targetFormatComboBox.TabIndex = 4;
			// 
			// outputPathTextBox
			// 
			this.outputPathTextBox.Enabled = false;
			this.outputPathTextBox.Location = new System.Drawing.Point(118, 55);
			this.outputPathTextBox.Name = "txtC2TAudioDelay";
			this.outputPathTextBox.Size = new System.Drawing.Size(55, 20);
			this.outputPathTextBox.TabIndex = 5;
			this.outputPathTextBox.Text = "0";
			// 
			// outputLabel
			// 
			this.outputLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.outputLabel.AutoSize = true;
			this.outputLabel.Location = new System.Drawing.Point(3, 85);
			this.outputLabel.Name = "lblC2TTestVideo";
			this.outputLabel.Size = new System.Drawing.Size(92, 13);
			this.outputLabel.TabIndex = 6;
			this.outputLabel.Text = "Create Test Video";
			// 
			// presetComboBox
			// 
			this.presetComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetComboBox.FormattingEnabled = true;
			this.presetComboBox.Items.AddRange(new object[] {
            "Off",
            "15 Seconds Long",
            "30 Seconds Long",
            "45 Seconds Long",
            "60 Seconds Long",
            "2 Minutes Long",
            "4 Minutes Long"});
			this.presetComboBox.Location = new System.Drawing.Point(118, 81);
			this.presetComboBox.Name = "cmbC2TTestVideo";
			this.presetComboBox.Size = new System.Drawing.Size(149, 21);
			this.presetComboBox.TabIndex = 7;
			// 
			// queueTab
			// 
			this.queueTab.Controls.Add(this.jobList);
			this.queueTab.Controls.Add(this.clearQueueButton);
			this.queueTab.Controls.Add(this.addToQueueButton);
			this.queueTab.Controls.Add(this.removeFromQueueButton);
			this.queueTab.Controls.Add(this.pauseQueueButton);
			this.queueTab.Controls.Add(this.moveDownButton);
			this.queueTab.Controls.Add(this.moveUpButton);
			this.queueTab.Location = new System.Drawing.Point(4, 22);
			this.queueTab.Name = "tabConvertOnline";
			this.queueTab.Size = new System.Drawing.Size(1004, 649);
			this.queueTab.TabIndex = 5;
			this.queueTab.Text = "Online Video";
			this.queueTab.UseVisualStyleBackColor = true;
			// 
			// jobList
			// 
			this.jobList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.jobList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.queueIndexHeader,
            this.queueTitleHeader,
            this.queueStatusHeader,
            this.queueSizeHeader,
            this.queueProgressHeader,
            this.queueSpeedHeader,
            this.queueAddedHeader});
			this.jobList.FullRowSelect = true;
			this.jobList.Location = new System.Drawing.Point(6, 52);
			this.jobList.Name = "lvC4Downloads";
			this.jobList.Size = new System.Drawing.Size(990, 594);
			this.jobList.TabIndex = 7;
			this.jobList.UseCompatibleStateImageBehavior = false;
			this.jobList.View = System.Windows.Forms.View.Details;
			// 
			// queueIndexHeader
			// 
			this.queueIndexHeader.Text = "Name";
			this.queueIndexHeader.Width = 380;
			// 
			// queueTitleHeader
			// 
			this.queueTitleHeader.Text = "Size";
			this.queueTitleHeader.Width = 100;
			// 
			// queueStatusHeader
			// 
			this.queueStatusHeader.Text = "Downloaded";
			this.queueStatusHeader.Width = 100;
			// 
			// queueSizeHeader
			// 
			this.queueSizeHeader.Text = "Progress";
			this.queueSizeHeader.Width = 140;
			// 
			// queueProgressHeader
			// 
			this.queueProgressHeader.Text = "Done";
			// 
			// queueSpeedHeader
			// 
			this.queueSpeedHeader.Text = "Down Speed";
			this.queueSpeedHeader.Width = 100;
			// 
			// queueAddedHeader
			// 
			this.queueAddedHeader.Text = "ETA";
			this.queueAddedHeader.Width = 100;
			// 
			// clearQueueButton
			// 
			this.clearQueueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.clearQueueButton.Location = new System.Drawing.Point(886, 6);
			this.clearQueueButton.Name = "cmdC4RemoveAll";
			this.clearQueueButton.Size = new System.Drawing.Size(110, 35);
			this.clearQueueButton.TabIndex = 6;
			this.clearQueueButton.Text = "Remove All";
			this.clearQueueButton.UseVisualStyleBackColor = true;
			this.clearQueueButton.Click += new System.EventHandler(this.RemoveAllDownloadsClick);
			// 
			// addToQueueButton
			// 
			this.addToQueueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.addToQueueButton.Location = new System.Drawing.Point(770, 6);
			this.addToQueueButton.Name = "cmdC4OpenFolder";
			this.addToQueueButton.Size = new System.Drawing.Size(110, 35);
			this.addToQueueButton.TabIndex = 5;
			this.addToQueueButton.Text = "Open Folder";
			this.addToQueueButton.UseVisualStyleBackColor = true;
			this.addToQueueButton.Click += new System.EventHandler(this.OpenDownloadFolderClick);
			// 
			// removeFromQueueButton
			// 
			this.removeFromQueueButton.Location = new System.Drawing.Point(354, 6);
			this.removeFromQueueButton.Name = "cmdC4Cancel";
			this.removeFromQueueButton.Size = new System.Drawing.Size(110, 35);
			this.removeFromQueueButton.TabIndex = 4;
			this.removeFromQueueButton.Text = "Cancel";
			this.removeFromQueueButton.UseVisualStyleBackColor = true;
			this.removeFromQueueButton.Click += new System.EventHandler(this.CancelDownloadsClick);
			// 
			// pauseQueueButton
			// 
			this.pauseQueueButton.Location = new System.Drawing.Point(238, 6);
			this.pauseQueueButton.Name = "cmdC4Remove";
			this.pauseQueueButton.Size = new System.Drawing.Size(110, 35);
			this.pauseQueueButton.TabIndex = 3;
			this.pauseQueueButton.Text = "Remove";
			this.pauseQueueButton.UseVisualStyleBackColor = true;
			this.pauseQueueButton.Click += new System.EventHandler(this.RemoveDownloadsClick);
			// 
			// moveDownButton
			// 
			this.moveDownButton.Location = new System.Drawing.Point(6, 6);
			this.moveDownButton.Name = "cmdC4Find";
			this.moveDownButton.Size = new System.Drawing.Size(110, 35);
			this.moveDownButton.TabIndex = 1;
			this.moveDownButton.Text = "Find Videos";
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new System.EventHandler(this.FindVideosClick);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Location = new System.Drawing.Point(122, 6);
			this.moveUpButton.Name = "cmdC4Open";
			this.moveUpButton.Size = new System.Drawing.Size(110, 35);
			this.moveUpButton.TabIndex = 2;
			this.moveUpButton.Text = "Open";
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new System.EventHandler(this.OpenDownloadClick);
			// 
			// logTab
			// 
			this.logTab.BackColor = System.Drawing.Color.White;
			this.logTab.Controls.Add(this.reloadSearchButton);
			this.logTab.Controls.Add(this.logBox);
			this.logTab.Controls.Add(this.refreshButton);
			this.logTab.Controls.Add(this.autoStartCheckBox);
			this.logTab.Location = new System.Drawing.Point(4, 22);
			this.logTab.Name = "tabConvertConsole";
			this.logTab.Size = new System.Drawing.Size(1004, 649);
			this.logTab.TabIndex = 3;
			this.logTab.Text = "Console";
			this.logTab.UseVisualStyleBackColor = true;
			// 
			// reloadSearchButton
			// 
			this.reloadSearchButton.Location = new System.Drawing.Point(728, 6);
			this.reloadSearchButton.Name = "cmdC5Copy";
			this.reloadSearchButton.Size = new System.Drawing.Size(130, 25);
			this.reloadSearchButton.TabIndex = 3;
			this.reloadSearchButton.Text = "Copy Console";
			this.reloadSearchButton.UseVisualStyleBackColor = true;
			this.reloadSearchButton.Click += new System.EventHandler(this.CopyConsoleClick);
			// 
			// logBox
			// 
			this.logBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.logBox.Location = new System.Drawing.Point(12, 37);
			this.logBox.Name = "rtbC5Log";
			this.logBox.Size = new System.Drawing.Size(983, 606);
			this.logBox.TabIndex = 2;
			this.logBox.Text = "";
			// 
			// refreshButton
			// 
			this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.refreshButton.Location = new System.Drawing.Point(864, 6);
			this.refreshButton.Name = "cmbC5Clear";
			this.refreshButton.Size = new System.Drawing.Size(130, 25);
			this.refreshButton.TabIndex = 1;
			this.refreshButton.Text = "Clear Console";
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.ClearConsoleClick);
			// 
			// autoStartCheckBox
			// 
			this.autoStartCheckBox.AutoSize = true;
			this.autoStartCheckBox.Location = new System.Drawing.Point(12, 11);
			this.autoStartCheckBox.Name = "chkC5Enable";
			this.autoStartCheckBox.Size = new System.Drawing.Size(100, 17);
			this.autoStartCheckBox.TabIndex = 0;
			this.autoStartCheckBox.Text = "Enable Console";
			this.autoStartCheckBox.UseVisualStyleBackColor = true;
			// 
			// searchTab
			// 
			this.searchTab.BackColor = System.Drawing.Color.White;
			this.searchTab.Controls.Add(this.searchTabControl);
			this.searchTab.Location = new System.Drawing.Point(4, 22);
			this.searchTab.Name = "tabSettings";
			this.searchTab.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.searchTab.Size = new System.Drawing.Size(1012, 677);
			this.searchTab.TabIndex = 2;
			this.searchTab.Text = "Settings";
			this.searchTab.UseVisualStyleBackColor = true;
			// 
			// searchTabControl
			// 
			this.searchTabControl.Controls.Add(this.historyTab);
			this.searchTabControl.Controls.Add(this.resultsTab);
			this.searchTabControl.Controls.Add(this.aboutTab);
			this.searchTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchTabControl.Location = new System.Drawing.Point(0, 2);
			this.searchTabControl.Name = "tabSettingsMain";
			this.searchTabControl.SelectedIndex = 0;
			this.searchTabControl.Size = new System.Drawing.Size(1012, 675);
			this.searchTabControl.TabIndex = 0;
			// 
			// historyTab
			// 
			this.historyTab.BackColor = System.Drawing.Color.White;
			this.historyTab.Controls.Add(this.saveAdvancedButton);
			this.historyTab.Controls.Add(this.cookieGroupBox);
			this.historyTab.Controls.Add(this.advancedGroupBox);
			this.historyTab.Location = new System.Drawing.Point(4, 22);
			this.historyTab.Name = "tabSettingsEncoding";
			this.historyTab.Size = new System.Drawing.Size(1004, 649);
			this.historyTab.TabIndex = 1;
			this.historyTab.Text = "Encoding";
			// 
			// saveAdvancedButton
			// 
			this.saveAdvancedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.saveAdvancedButton.Location = new System.Drawing.Point(860, 608);
			this.saveAdvancedButton.Name = "cmdS2SaveSettings";
			this.saveAdvancedButton.Size = new System.Drawing.Size(136, 35);
			this.saveAdvancedButton.TabIndex = 57;
			this.saveAdvancedButton.Text = "Save Settings";
			this.saveAdvancedButton.UseVisualStyleBackColor = true;
			this.saveAdvancedButton.Click += new System.EventHandler(this.SaveEncodingSettingsClick);
			// 
			// cookieGroupBox
			// 
			this.cookieGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cookieGroupBox.Controls.Add(this.exportCookiesButton);
			this.cookieGroupBox.Controls.Add(this.importCookiesButton);
			this.cookieGroupBox.Controls.Add(this.cookieLayout);
			this.cookieGroupBox.Controls.Add(this.headerLayout);
			this.cookieGroupBox.Controls.Add(this.headersLabel);
			this.cookieGroupBox.Controls.Add(this.cookieLabel);
			this.cookieGroupBox.Controls.Add(this.autoQueueCheck);
			this.cookieGroupBox.Location = new System.Drawing.Point(6, 102);
			this.cookieGroupBox.Name = "grpS2Automation";
			this.cookieGroupBox.Size = new System.Drawing.Size(990, 192);
			this.cookieGroupBox.TabIndex = 56;
			this.cookieGroupBox.TabStop = false;
			this.cookieGroupBox.Text = "Automation Settings";
			// 
			// exportCookiesButton
			// 
			this.exportCookiesButton.Location = new System.Drawing.Point(518, 22);
			this.exportCookiesButton.Name = "cmdS2AZalnetra";
			this.exportCookiesButton.Size = new System.Drawing.Size(90, 20);
			this.exportCookiesButton.TabIndex = 7;
			this.exportCookiesButton.Text = "Browse";
			this.exportCookiesButton.UseVisualStyleBackColor = true;
			this.exportCookiesButton.Click += new System.EventHandler(this.CleanAndRefreshClick);
			// 
			// importCookiesButton
			// 
			this.importCookiesButton.Location = new System.Drawing.Point(518, 133);
			this.importCookiesButton.Name = "cmdS2AAutoQFolder";
			this.importCookiesButton.Size = new System.Drawing.Size(90, 20);
			this.importCookiesButton.TabIndex = 8;
			this.importCookiesButton.Text = "Browse";
			this.importCookiesButton.UseVisualStyleBackColor = true;
			this.importCookiesButton.Click += new System.EventHandler(this.CleanTrimValue);
			// 
			// cookieLayout
			// 
			this.cookieLayout.ColumnCount = 2;
			this.cookieLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.cookieLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.cookieLayout.Controls.Add(this.cookieHintLabel, 0, 0);
			this.cookieLayout.Controls.Add(this.cookieTextBox, 1, 0);
			this.cookieLayout.Location = new System.Drawing.Point(6, 19);
			this.cookieLayout.Name = "tlpS2A1";
			this.cookieLayout.RowCount = 1;
			this.cookieLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.cookieLayout.Size = new System.Drawing.Size(506, 26);
			this.cookieLayout.TabIndex = 12;
			// 
			// cookieHintLabel
			// 
			this.cookieHintLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cookieHintLabel.AutoSize = true;
			this.cookieHintLabel.Location = new System.Drawing.Point(3, 6);
			this.cookieHintLabel.Name = "lblS2AZalnetra";
			this.cookieHintLabel.Size = new System.Drawing.Size(118, 13);
			this.cookieHintLabel.TabIndex = 0;
			this.cookieHintLabel.Text = "Zalnetra Install Directory";
			// 
			// cookieTextBox
			// 
			this.cookieTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cookieTextBox.Location = new System.Drawing.Point(127, 3);
			this.cookieTextBox.Name = "txtS2AZalnetra";
			this.cookieTextBox.Size = new System.Drawing.Size(376, 20);
			this.cookieTextBox.TabIndex = 4;
			// 
			// headerLayout
			// 
			this.headerLayout.ColumnCount = 2;
			this.headerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.headerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.headerLayout.Controls.Add(this.userAgentTextBox, 1, 0);
			this.headerLayout.Controls.Add(this.intervalBox, 1, 1);
			this.headerLayout.Controls.Add(this.userAgentLabel, 0, 0);
			this.headerLayout.Controls.Add(this.refererLabel, 0, 1);
			this.headerLayout.Location = new System.Drawing.Point(6, 130);
			this.headerLayout.Name = "tlpS2A3";
			this.headerLayout.RowCount = 2;
			this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.headerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.headerLayout.Size = new System.Drawing.Size(506, 53);
			this.headerLayout.TabIndex = 11;
			// 
			// userAgentTextBox
			// 
			this.userAgentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userAgentTextBox.Location = new System.Drawing.Point(103, 3);
			this.userAgentTextBox.Name = "txtS2AAutoQFolder";
			this.userAgentTextBox.Size = new System.Drawing.Size(400, 20);
			this.userAgentTextBox.TabIndex = 5;
			// 
			// intervalBox
			// 
			this.intervalBox.Location = new System.Drawing.Point(103, 29);
			this.intervalBox.Name = "txtS2AAutoQDelay";
			this.intervalBox.Size = new System.Drawing.Size(60, 20);
			this.intervalBox.TabIndex = 6;
			// 
			// userAgentLabel
			// 
			this.userAgentLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.userAgentLabel.AutoSize = true;
			this.userAgentLabel.Location = new System.Drawing.Point(3, 6);
			this.userAgentLabel.Name = "lblS2AAutoQFolder";
			this.userAgentLabel.Size = new System.Drawing.Size(82, 13);
			this.userAgentLabel.TabIndex = 1;
			this.userAgentLabel.Text = "Folder to Check";
			// 
			// refererLabel
			// 
			this.refererLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.refererLabel.AutoSize = true;
			this.refererLabel.Location = new System.Drawing.Point(3, 33);
			this.refererLabel.Name = "lblS2AAutoQDelay";
			this.refererLabel.Size = new System.Drawing.Size(94, 13);
			this.refererLabel.TabIndex = 2;
			this.refererLabel.Text = "Check Delay (Min)";
			// 
			// headersLabel
			// 
			this.headersLabel.Location = new System.Drawing.Point(175, 58);
			this.headersLabel.Name = "lblS2IZalnetraMsg";
			this.headersLabel.Size = new System.Drawing.Size(304, 32);
			this.headersLabel.TabIndex = 10;
			this.headersLabel.Text = "You must have Zalnetra installed to automatically queue files. Click the image in" +
    " the About section for more details.";
			// 
			// cookieLabel
			// 
			this.cookieLabel.BackColor = System.Drawing.Color.Red;
			this.cookieLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cookieLabel.ForeColor = System.Drawing.Color.White;
			this.cookieLabel.Location = new System.Drawing.Point(132, 53);
			this.cookieLabel.Name = "lblS2IRedBox";
			this.cookieLabel.Size = new System.Drawing.Size(37, 37);
			this.cookieLabel.TabIndex = 9;
			this.cookieLabel.Text = "X";
			// 
			// autoQueueCheck
			// 
			this.autoQueueCheck.AutoSize = true;
			this.autoQueueCheck.Location = new System.Drawing.Point(12, 104);
			this.autoQueueCheck.Name = "chkS2AAutoQueue";
			this.autoQueueCheck.Size = new System.Drawing.Size(199, 17);
			this.autoQueueCheck.TabIndex = 3;
			this.autoQueueCheck.Text = "Automatically Queue Files to Convert";
			this.autoQueueCheck.UseVisualStyleBackColor = true;
			this.autoQueueCheck.CheckedChanged += new System.EventHandler(this.ToggleTrimFields);
			// 
			// advancedGroupBox
			// 
			this.advancedGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.advancedGroupBox.Controls.Add(this.resetAdvancedButton);
			this.advancedGroupBox.Controls.Add(this.applyAdvancedButton);
			this.advancedGroupBox.Controls.Add(this.clearCacheButton);
			this.advancedGroupBox.Controls.Add(this.advancedLayout);
			this.advancedGroupBox.Location = new System.Drawing.Point(6, 6);
			this.advancedGroupBox.Name = "grpS2Profiles";
			this.advancedGroupBox.Size = new System.Drawing.Size(990, 81);
			this.advancedGroupBox.TabIndex = 55;
			this.advancedGroupBox.TabStop = false;
			this.advancedGroupBox.Text = "Encoding Profiles";
			// 
			// resetAdvancedButton
			// 
			this.resetAdvancedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.resetAdvancedButton.Location = new System.Drawing.Point(758, 25);
			this.resetAdvancedButton.Name = "cmdS2PRemoveProfile";
			this.resetAdvancedButton.Size = new System.Drawing.Size(110, 35);
			this.resetAdvancedButton.TabIndex = 7;
			this.resetAdvancedButton.Text = "Remove Profile";
			this.resetAdvancedButton.UseVisualStyleBackColor = true;
			this.resetAdvancedButton.Click += new System.EventHandler(this.DeleteProfileClick);
			// 
			// applyAdvancedButton
			// 
			this.applyAdvancedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.applyAdvancedButton.Location = new System.Drawing.Point(874, 25);
			this.applyAdvancedButton.Name = "cmdS2PEditProfile";
			this.applyAdvancedButton.Size = new System.Drawing.Size(110, 35);
			this.applyAdvancedButton.TabIndex = 6;
			this.applyAdvancedButton.Text = "Edit Profile";
			this.applyAdvancedButton.UseVisualStyleBackColor = true;
			this.applyAdvancedButton.Click += new System.EventHandler(this.AddProfileClick);
			// 
			// clearCacheButton
			// 
			this.clearCacheButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.clearCacheButton.Location = new System.Drawing.Point(642, 25);
			this.clearCacheButton.Name = "cmdS2PNewProfile";
			this.clearCacheButton.Size = new System.Drawing.Size(110, 35);
			this.clearCacheButton.TabIndex = 3;
			this.clearCacheButton.Text = "New Profile";
			this.clearCacheButton.UseVisualStyleBackColor = true;
			this.clearCacheButton.Click += new System.EventHandler(this.NewProfileClick);
			// 
			// advancedLayout
			// 
			this.advancedLayout.ColumnCount = 2;
			this.advancedLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.advancedLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.advancedLayout.Controls.Add(this.retriesLabel, 0, 0);
			this.advancedLayout.Controls.Add(this.timeoutLabel, 0, 1);
			this.advancedLayout.Controls.Add(this.retriesComboBox, 1, 0);
			this.advancedLayout.Controls.Add(this.fileListCombo, 1, 1);
			this.advancedLayout.Location = new System.Drawing.Point(6, 19);
			this.advancedLayout.Name = "tlpS2Profiles";
			this.advancedLayout.RowCount = 2;
			this.advancedLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.advancedLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			this.advancedLayout.Size = new System.Drawing.Size(400, 53);
			this.advancedLayout.TabIndex = 2;
			// 
			// retriesLabel
			// 
			this.retriesLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.retriesLabel.AutoSize = true;
			this.retriesLabel.Location = new System.Drawing.Point(3, 6);
			this.retriesLabel.Name = "lblS2PDevice";
			this.retriesLabel.Size = new System.Drawing.Size(41, 13);
			this.retriesLabel.TabIndex = 1;
			this.retriesLabel.Text = "Device";
			// 
			// timeoutLabel
			// 
			this.timeoutLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.timeoutLabel.AutoSize = true;
			this.timeoutLabel.Location = new System.Drawing.Point(3, 32);
			this.timeoutLabel.Name = "lblS2PProfile";
			this.timeoutLabel.Size = new System.Drawing.Size(36, 13);
			this.timeoutLabel.TabIndex = 2;
			this.timeoutLabel.Text = "Profile";
			// 
			// retriesComboBox
			// 
			this.retriesComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.retriesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.retriesComboBox.FormattingEnabled = true;
			this.retriesComboBox.Location = new System.Drawing.Point(50, 3);
			this.retriesComboBox.Name = "cmbS2PDevice";
			this.retriesComboBox.Size = new System.Drawing.Size(347, 21);
			this.retriesComboBox.TabIndex = 4;
			this.retriesComboBox.SelectedIndexChanged += new System.EventHandler(this.ProfileDeviceChanged);
			// 
			// fileListCombo
			// 
			this.fileListCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileListCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fileListCombo.FormattingEnabled = true;
			this.fileListCombo.Location = new System.Drawing.Point(50, 28);
			this.fileListCombo.Name = "cmbS2PProfile";
			this.fileListCombo.Size = new System.Drawing.Size(347, 21);
			this.fileListCombo.TabIndex = 5;
			// 
			// resultsTab
			// 
			this.resultsTab.BackColor = System.Drawing.Color.White;
			this.resultsTab.Controls.Add(this.proxyGroupBox);
			this.resultsTab.Controls.Add(this.applyFilterButton);
			this.resultsTab.Controls.Add(this.filterGroupBox);
			this.resultsTab.Location = new System.Drawing.Point(4, 22);
			this.resultsTab.Name = "tabSettingsConverter";
			this.resultsTab.Padding = new System.Windows.Forms.Padding(3);
			this.resultsTab.Size = new System.Drawing.Size(1004, 649);
			this.resultsTab.TabIndex = 0;
			this.resultsTab.Text = "Converter";
			// 
			// proxyGroupBox
			// 
			this.proxyGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.proxyGroupBox.Controls.Add(this.testProxyButton);
			this.proxyGroupBox.Controls.Add(this.optionCheck);
			this.proxyGroupBox.Controls.Add(this.proxyLayout);
			this.proxyGroupBox.Location = new System.Drawing.Point(6, 185);
			this.proxyGroupBox.Name = "grpS1Downloads";
			this.proxyGroupBox.Size = new System.Drawing.Size(990, 75);
			this.proxyGroupBox.TabIndex = 55;
			this.proxyGroupBox.TabStop = false;
			this.proxyGroupBox.Text = "Video Download Settings";
			// 
			// testProxyButton
			// 
			this.testProxyButton.Location = new System.Drawing.Point(518, 22);
			this.testProxyButton.Name = "cmdS1DownloadDir";
			this.testProxyButton.Size = new System.Drawing.Size(90, 20);
			this.testProxyButton.TabIndex = 7;
			this.testProxyButton.Text = "Browse";
			this.testProxyButton.UseVisualStyleBackColor = true;
			this.testProxyButton.Click += new System.EventHandler(this.DownloadDirClick);
			// 
			// optionCheck
			// 
			this.optionCheck.AutoSize = true;
			this.optionCheck.Location = new System.Drawing.Point(12, 52);
			this.optionCheck.Name = "chkS1ConvertDownloads";
			this.optionCheck.Size = new System.Drawing.Size(214, 17);
			this.optionCheck.TabIndex = 15;
			this.optionCheck.Text = "Automatically Convert Video Downloads";
			this.optionCheck.UseVisualStyleBackColor = true;
			// 
			// proxyLayout
			// 
			this.proxyLayout.ColumnCount = 2;
			this.proxyLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.proxyLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.proxyLayout.Controls.Add(this.proxyHostLabel, 0, 0);
			this.proxyLayout.Controls.Add(this.outputNameBox, 1, 0);
			this.proxyLayout.Location = new System.Drawing.Point(6, 19);
			this.proxyLayout.Name = "tlpS1Downloads1";
			this.proxyLayout.RowCount = 1;
			this.proxyLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.proxyLayout.Size = new System.Drawing.Size(506, 26);
			this.proxyLayout.TabIndex = 13;
			// 
			// proxyHostLabel
			// 
			this.proxyHostLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.proxyHostLabel.AutoSize = true;
			this.proxyHostLabel.Location = new System.Drawing.Point(3, 6);
			this.proxyHostLabel.Name = "lblS1DownloadDir";
			this.proxyHostLabel.Size = new System.Drawing.Size(87, 13);
			this.proxyHostLabel.TabIndex = 0;
			this.proxyHostLabel.Text = "Download Folder";
			// 
			// outputNameBox
			// 
			this.outputNameBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outputNameBox.Location = new System.Drawing.Point(96, 3);
			this.outputNameBox.Name = "txtS1DownloadDir";
			this.outputNameBox.Size = new System.Drawing.Size(407, 20);
			this.outputNameBox.TabIndex = 4;
			// 
			// applyFilterButton
			// 
			this.applyFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.applyFilterButton.Location = new System.Drawing.Point(860, 608);
			this.applyFilterButton.Name = "cmdS1SaveSettings";
			this.applyFilterButton.Size = new System.Drawing.Size(136, 35);
			this.applyFilterButton.TabIndex = 52;
			this.applyFilterButton.Text = "Save Settings";
			this.applyFilterButton.UseVisualStyleBackColor = true;
			this.applyFilterButton.Click += new System.EventHandler(this.SaveConverterSettingsClick);
			// 
			// filterGroupBox
			// 
			this.filterGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.filterGroupBox.Controls.Add(this.loginButton);
			this.filterGroupBox.Controls.Add(this.keepCheck);
			this.filterGroupBox.Controls.Add(this.filterLayout);
			this.filterGroupBox.Location = new System.Drawing.Point(6, 6);
			this.filterGroupBox.Name = "grpS1Default";
			this.filterGroupBox.Size = new System.Drawing.Size(990, 164);
			this.filterGroupBox.TabIndex = 50;
			this.filterGroupBox.TabStop = false;
			this.filterGroupBox.Text = "Video Conversion Defaults";
			// 
			// loginButton
			// 
			this.loginButton.Location = new System.Drawing.Point(518, 22);
			this.loginButton.Name = "cmdS1DOutputDir";
			this.loginButton.Size = new System.Drawing.Size(90, 20);
			this.loginButton.TabIndex = 7;
			this.loginButton.Text = "Browse";
			this.loginButton.UseVisualStyleBackColor = true;
			this.loginButton.Click += new System.EventHandler(this.DefaultOutputDirClick);
			// 
			// keepCheck
			// 
			this.keepCheck.AutoSize = true;
			this.keepCheck.Location = new System.Drawing.Point(12, 136);
			this.keepCheck.Name = "chkS1DAutoItunesAdd";
			this.keepCheck.Size = new System.Drawing.Size(213, 17);
			this.keepCheck.TabIndex = 14;
			this.keepCheck.Text = "Add Converted Videos to iTunes Library";
			this.keepCheck.UseVisualStyleBackColor = true;
			// 
			// filterLayout
			// 
			this.filterLayout.ColumnCount = 2;
			this.filterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.filterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.filterLayout.Controls.Add(this.formatCombo, 1, 3);
			this.filterLayout.Controls.Add(this.sortComboBox, 1, 2);
			this.filterLayout.Controls.Add(this.categoryComboBox, 1, 1);
			this.filterLayout.Controls.Add(this.filterLabel, 0, 3);
			this.filterLayout.Controls.Add(this.categoryLabel, 0, 2);
			this.filterLayout.Controls.Add(this.sortLabel, 0, 1);
			this.filterLayout.Controls.Add(this.proxyPortLabel, 0, 0);
			this.filterLayout.Controls.Add(this.statusBox, 1, 0);
			this.filterLayout.Location = new System.Drawing.Point(6, 19);
			this.filterLayout.Name = "tlpS1Default1";
			this.filterLayout.RowCount = 4;
			this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.filterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.filterLayout.Size = new System.Drawing.Size(506, 106);
			this.filterLayout.TabIndex = 11;
			// 
			// formatCombo
			// 
			this.formatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.formatCombo.FormattingEnabled = true;
			this.formatCombo.Items.AddRange(new object[] {
            "Low",
            "BelowNormal",
            "Normal",
            "AboveNormal",
            "High"});
			this.formatCombo.Location = new System.Drawing.Point(93, 81);
			this.formatCombo.Name = "cmbS1DCpuUsage";
			this.formatCombo.Size = new System.Drawing.Size(121, 21);
			this.formatCombo.TabIndex = 11;
			// 
			// sortComboBox
			// 
			this.sortComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sortComboBox.FormattingEnabled = true;
			this.sortComboBox.Location = new System.Drawing.Point(93, 55);
			this.sortComboBox.Name = "cmbS1DProfile";
			this.sortComboBox.Size = new System.Drawing.Size(410, 21);
			this.sortComboBox.TabIndex = 10;
			// 
			// categoryComboBox
			// 
			this.categoryComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.categoryComboBox.FormattingEnabled = true;
			this.categoryComboBox.Location = new System.Drawing.Point(93, 29);
			this.categoryComboBox.Name = "cmbS1DDevice";
			this.categoryComboBox.Size = new System.Drawing.Size(410, 21);
			this.categoryComboBox.TabIndex = 9;
			this.categoryComboBox.SelectedIndexChanged += new System.EventHandler(this.DefaultDeviceChanged);
			// 
			// filterLabel
			// 
			this.filterLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.filterLabel.AutoSize = true;
			this.filterLabel.Location = new System.Drawing.Point(3, 85);
			this.filterLabel.Name = "lblS1DCpuUsage";
			this.filterLabel.Size = new System.Drawing.Size(63, 13);
			this.filterLabel.TabIndex = 12;
			this.filterLabel.Text = "CPU Usage";
			// 
			// categoryLabel
			// 
			this.categoryLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.categoryLabel.AutoSize = true;
			this.categoryLabel.Location = new System.Drawing.Point(3, 58);
			this.categoryLabel.Name = "lblS1DProfile";
			this.categoryLabel.Size = new System.Drawing.Size(36, 13);
			this.categoryLabel.TabIndex = 8;
			this.categoryLabel.Text = "Profile";
			// 
			// sortLabel
			// 
			this.sortLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.sortLabel.AutoSize = true;
			this.sortLabel.Location = new System.Drawing.Point(3, 32);
			this.sortLabel.Name = "lblS1DDevice";
			this.sortLabel.Size = new System.Drawing.Size(41, 13);
			this.sortLabel.TabIndex = 7;
			this.sortLabel.Text = "Device";
			// 
			// proxyPortLabel
			// 
			this.proxyPortLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.proxyPortLabel.AutoSize = true;
			this.proxyPortLabel.Location = new System.Drawing.Point(3, 6);
			this.proxyPortLabel.Name = "lblS1DOutputDir";
			this.proxyPortLabel.Size = new System.Drawing.Size(84, 13);
			this.proxyPortLabel.TabIndex = 13;
			this.proxyPortLabel.Text = "Output Directory";
			// 
			// statusBox
			// 
			this.statusBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusBox.Location = new System.Drawing.Point(93, 3);
			this.statusBox.Name = "txtS1DOutputDir";
			this.statusBox.Size = new System.Drawing.Size(410, 20);
			this.statusBox.TabIndex = 15;
			// 
			// aboutTab
			// 
			this.aboutTab.BackColor = System.Drawing.Color.White;
			this.aboutTab.Controls.Add(this.checkNowButton);
			this.aboutTab.Controls.Add(this.aboutGroupBox);
			this.aboutTab.Location = new System.Drawing.Point(4, 22);
			this.aboutTab.Name = "tabSettingsUI";
			this.aboutTab.Size = new System.Drawing.Size(1004, 649);
			this.aboutTab.TabIndex = 2;
			this.aboutTab.Text = "User Interface";
			// 
			// checkNowButton
			// 
			this.checkNowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.checkNowButton.Location = new System.Drawing.Point(860, 608);
			this.checkNowButton.Name = "cmdS3SaveSettings";
			this.checkNowButton.Size = new System.Drawing.Size(136, 35);
			this.checkNowButton.TabIndex = 1;
			this.checkNowButton.Text = "Save Settings";
			this.checkNowButton.UseVisualStyleBackColor = true;
			this.checkNowButton.Click += new System.EventHandler(this.SaveProfileClick);
			// 
			// aboutGroupBox
			// 
			this.aboutGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.aboutGroupBox.Controls.Add(this.updatesGroupBox);
			this.aboutGroupBox.Controls.Add(this.autoUpdateGroupBox);
			this.aboutGroupBox.Location = new System.Drawing.Point(6, 6);
			this.aboutGroupBox.Name = "grpS3Convert";
			this.aboutGroupBox.Size = new System.Drawing.Size(990, 157);
			this.aboutGroupBox.TabIndex = 0;
			this.aboutGroupBox.TabStop = false;
			this.aboutGroupBox.Text = "Convert";
			// 
			// updatesGroupBox
			// 
			this.updatesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.updatesGroupBox.Controls.Add(this.updatesLayout);
			this.updatesGroupBox.Location = new System.Drawing.Point(6, 69);
			this.updatesGroupBox.Name = "grpS3CVideoFile";
			this.updatesGroupBox.Size = new System.Drawing.Size(978, 81);
			this.updatesGroupBox.TabIndex = 1;
			this.updatesGroupBox.TabStop = false;
			this.updatesGroupBox.Text = "Video File";
			// 
			// updatesLayout
			// 
			this.updatesLayout.ColumnCount = 2;
			this.updatesLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.updatesLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.updatesLayout.Controls.Add(this.bitrateCombo, 1, 1);
			this.updatesLayout.Controls.Add(this.updateIntervalLabel, 0, 1);
			this.updatesLayout.Controls.Add(this.versionLabel, 0, 0);
			this.updatesLayout.Controls.Add(this.languageComboBox, 1, 0);
			this.updatesLayout.Location = new System.Drawing.Point(6, 19);
			this.updatesLayout.Name = "tlpS3CV1";
			this.updatesLayout.RowCount = 2;
			this.updatesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.updatesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.updatesLayout.Size = new System.Drawing.Size(270, 53);
			this.updatesLayout.TabIndex = 0;
			// 
			// bitrateCombo
			// 
			this.bitrateCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bitrateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.bitrateCombo.FormattingEnabled = true;
			this.bitrateCombo.Items.AddRange(new object[] {
            "Prompt",
            "Normal",
            "Power"});
			this.bitrateCombo.Location = new System.Drawing.Point(109, 29);
			this.bitrateCombo.Name = "cmbS3CVMode";
			this.bitrateCombo.Size = new System.Drawing.Size(158, 21);
			this.bitrateCombo.TabIndex = 1;
			// 
			// updateIntervalLabel
			// 
			this.updateIntervalLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.updateIntervalLabel.AutoSize = true;
			this.updateIntervalLabel.Location = new System.Drawing.Point(3, 33);
			this.updateIntervalLabel.Name = "lblS3CVMode";
			this.updateIntervalLabel.Size = new System.Drawing.Size(90, 13);
			this.updateIntervalLabel.TabIndex = 0;
			this.updateIntervalLabel.Text = "Conversion Mode";
			// 
			// versionLabel
			// 
			this.versionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new System.Drawing.Point(3, 6);
			this.versionLabel.Name = "lblS3CVSteps";
			this.versionLabel.Size = new System.Drawing.Size(100, 13);
			this.versionLabel.TabIndex = 2;
			this.versionLabel.Text = "Normal Mode Steps";
			// 
			// languageComboBox
			// 
			this.languageComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageComboBox.FormattingEnabled = true;
			this.languageComboBox.Items.AddRange(new object[] {
            "Show All Steps",
            "Skip Step 2",
            "Skip Steps 2 and 3"});
			this.languageComboBox.Location = new System.Drawing.Point(109, 3);
			this.languageComboBox.Name = "cmbS3CVSteps";
			this.languageComboBox.Size = new System.Drawing.Size(158, 21);
			this.languageComboBox.TabIndex = 3;
			// 
			// autoUpdateGroupBox
			// 
			this.autoUpdateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.autoUpdateGroupBox.Controls.Add(this.checkUpdatesCheckBox);
			this.autoUpdateGroupBox.Location = new System.Drawing.Point(6, 19);
			this.autoUpdateGroupBox.Name = "grpS3CProgress";
			this.autoUpdateGroupBox.Size = new System.Drawing.Size(978, 44);
			this.autoUpdateGroupBox.TabIndex = 0;
			this.autoUpdateGroupBox.TabStop = false;
			this.autoUpdateGroupBox.Text = "Progress";
			// 
			// checkUpdatesCheckBox
			// 
			this.checkUpdatesCheckBox.AutoSize = true;
			this.checkUpdatesCheckBox.Location = new System.Drawing.Point(12, 19);
			this.checkUpdatesCheckBox.Name = "chkS3CPConversionDetails";
			this.checkUpdatesCheckBox.Size = new System.Drawing.Size(144, 17);
			this.checkUpdatesCheckBox.TabIndex = 0;
			this.checkUpdatesCheckBox.Text = "Show Conversion Details";
			this.checkUpdatesCheckBox.UseVisualStyleBackColor = true;
			// 
			// helpTab
			// 
			this.helpTab.Controls.Add(this.helpBrowser);
			this.helpTab.Location = new System.Drawing.Point(4, 22);
			this.helpTab.Name = "tabInterstitial";
			this.helpTab.Size = new System.Drawing.Size(1012, 677);
			this.helpTab.TabIndex = 5;
			this.helpTab.Text = "Interstitial";
			this.helpTab.UseVisualStyleBackColor = true;
			// 
			// helpBrowser
			// 
			this.helpBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpBrowser.Location = new System.Drawing.Point(0, 0);
			this.helpBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.helpBrowser.Name = "webInterstitial";
			this.helpBrowser.Size = new System.Drawing.Size(1012, 677);
			this.helpBrowser.TabIndex = 0;
			// 
			// queueTimer
			// 
			this.queueTimer.Tick += new System.EventHandler(this.OnQueueTick);
			// 
			// trayIcon
			// 
			this.trayIcon.ContextMenuStrip = this.trayMenu;
			this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon.Icon")));
			this.trayIcon.Text = "Zalnetra Converter";
			this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnTrayDoubleClick);
			// 
			// trayMenu
			// 
			this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showMenuItem,
            this.exitMenuItem});
			this.trayMenu.Name = "trayMenu";
			this.trayMenu.Size = new System.Drawing.Size(164, 48);
			// 
			// showMenuItem
			// 
			this.showMenuItem.Name = "openConverterToolStripMenuItem";
			this.showMenuItem.Size = new System.Drawing.Size(163, 22);
			this.showMenuItem.Text = "Open Converter";
			this.showMenuItem.Click += new System.EventHandler(this.OnTrayRestore);
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Name = "exitToolStripMenuItem";
			this.exitMenuItem.Size = new System.Drawing.Size(163, 22);
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new System.EventHandler(this.OnExitClick);
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playToolButton,
            this.stopToolButton,
            this.deleteToolButton,
            this.reloadToolButton,
            this.statusToolLabel});
			this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
			this.mainToolStrip.Name = "tsMenu";
			this.mainToolStrip.Size = new System.Drawing.Size(1016, 25);
			this.mainToolStrip.TabIndex = 1;
			this.mainToolStrip.Text = "Menu";
			// 
			// playToolButton
			// 
			this.playToolButton.Checked = true;
			this.playToolButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.playToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHome.Image")));
			this.playToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.playToolButton.Name = "tsbHome";
			this.playToolButton.Size = new System.Drawing.Size(54, 22);
			this.playToolButton.Text = "Home";
			this.playToolButton.Click += new System.EventHandler(this.HomeMenuClick);
			// 
			// stopToolButton
			// 
			this.stopToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbConvert.Image")));
			this.stopToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.stopToolButton.Name = "tsbConvert";
			this.stopToolButton.Size = new System.Drawing.Size(66, 22);
			this.stopToolButton.Text = "Convert";
			this.stopToolButton.Click += new System.EventHandler(this.ConvertMenuClick);
			// 
			// deleteToolButton
			// 
			this.deleteToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbSettings.Image")));
			this.deleteToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteToolButton.Name = "tsbSettings";
			this.deleteToolButton.Size = new System.Drawing.Size(66, 22);
			this.deleteToolButton.Text = "Settings";
			this.deleteToolButton.Click += new System.EventHandler(this.SettingsMenuClick);
			// 
			// reloadToolButton
			// 
			this.reloadToolButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
			this.reloadToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.reloadToolButton.Name = "tsbHelp";
			this.reloadToolButton.Size = new System.Drawing.Size(48, 22);
			this.reloadToolButton.Text = "Help";
			this.reloadToolButton.Click += new System.EventHandler(this.HelpMenuClick);
			// 
			// statusToolLabel
			// 
			this.statusToolLabel.Name = "tslInterstitial";
			this.statusToolLabel.Size = new System.Drawing.Size(44, 22);
			this.statusToolLabel.Text = "Click Ad";
			this.statusToolLabel.Visible = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1016, 704);
			this.Controls.Add(this.mainToolStrip);
			this.Controls.Add(this.mainTabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(800, 570);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Zalnetra Converter";
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.mainTabControl.ResumeLayout(false);
			this.previewTab.ResumeLayout(false);
			this.previewTab.PerformLayout();
			this.detailsGroupBox.ResumeLayout(false);
			this.thumbnailGroupBox.ResumeLayout(false);
			this.thumbnailGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.thumbnailPictureBox)).EndInit();
			this.linksGroupBox.ResumeLayout(false);
			this.linksGroupBox.PerformLayout();
			this.linksToolStrip.ResumeLayout(false);
			this.linksToolStrip.PerformLayout();
			this.historyGroupBox.ResumeLayout(false);
			this.historyGroupBox.PerformLayout();
			this.overviewTab.ResumeLayout(false);
			this.detailTabControl.ResumeLayout(false);
			this.detailTab.ResumeLayout(false);
			this.progressGroupBox.ResumeLayout(false);
			this.progressGroupBox.PerformLayout();
			this.optionsLayout.ResumeLayout(false);
			this.optionsLayout.PerformLayout();
			this.buttonLayout.ResumeLayout(false);
			this.buttonLayout.PerformLayout();
			this.footerLayout.ResumeLayout(false);
			this.footerLayout.PerformLayout();
			this.mainLayout.ResumeLayout(false);
			this.mainLayout.PerformLayout();
			this.thumbnailLayout.ResumeLayout(false);
			this.thumbnailLayout.PerformLayout();
			this.infoLayout.ResumeLayout(false);
			this.infoLayout.PerformLayout();
			this.serverGroupBox.ResumeLayout(false);
			this.webTab.ResumeLayout(false);
			this.loginGroupBox.ResumeLayout(false);
			this.loginGroupBox.PerformLayout();
			this.webPanel.ResumeLayout(false);
			this.webPanel.PerformLayout();
			this.aboutToolStrip.ResumeLayout(false);
			this.aboutToolStrip.PerformLayout();
			this.settingsTabControl.ResumeLayout(false);
			this.settingsTab.ResumeLayout(false);
			this.diagnosticsPanel.ResumeLayout(false);
			this.diagnosticsPanel.PerformLayout();
			this.tracingLayout.ResumeLayout(false);
			this.tracingLayout.PerformLayout();
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			this.footerPanel.ResumeLayout(false);
			this.footerPanel.PerformLayout();
			this.urlLayout.ResumeLayout(false);
			this.urlLayout.PerformLayout();
			this.optionsPanel.ResumeLayout(false);
			this.optionsPanel.PerformLayout();
			this.settingsLayout.ResumeLayout(false);
			this.settingsLayout.PerformLayout();
			this.advancedTab.ResumeLayout(false);
			this.diagnosticsLayout.ResumeLayout(false);
			this.diagnosticsLayout.PerformLayout();
			this.convertTab.ResumeLayout(false);
			this.convertLayout.ResumeLayout(false);
			this.convertLayout.PerformLayout();
			this.queueTab.ResumeLayout(false);
			this.logTab.ResumeLayout(false);
			this.logTab.PerformLayout();
			this.searchTab.ResumeLayout(false);
			this.searchTabControl.ResumeLayout(false);
			this.historyTab.ResumeLayout(false);
			this.cookieGroupBox.ResumeLayout(false);
			this.cookieGroupBox.PerformLayout();
			this.cookieLayout.ResumeLayout(false);
			this.cookieLayout.PerformLayout();
			this.headerLayout.ResumeLayout(false);
			this.headerLayout.PerformLayout();
			this.advancedGroupBox.ResumeLayout(false);
			this.advancedLayout.ResumeLayout(false);
			this.advancedLayout.PerformLayout();
			this.resultsTab.ResumeLayout(false);
			this.proxyGroupBox.ResumeLayout(false);
			this.proxyGroupBox.PerformLayout();
			this.proxyLayout.ResumeLayout(false);
			this.proxyLayout.PerformLayout();
			this.filterGroupBox.ResumeLayout(false);
			this.filterGroupBox.PerformLayout();
			this.filterLayout.ResumeLayout(false);
			this.filterLayout.PerformLayout();
			this.aboutTab.ResumeLayout(false);
			this.aboutGroupBox.ResumeLayout(false);
			this.updatesGroupBox.ResumeLayout(false);
			this.updatesLayout.ResumeLayout(false);
			this.updatesLayout.PerformLayout();
			this.autoUpdateGroupBox.ResumeLayout(false);
			this.autoUpdateGroupBox.PerformLayout();
			this.helpTab.ResumeLayout(false);
			this.trayMenu.ResumeLayout(false);
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
