/*
 * Main window of a video converter, built with Windows Forms. The constructor wires the
 * title-change handlers of the embedded browsers, starts a ConversionBridge that holds this form,
 * and passes the first command-line argument on to ApplyProfile. Toolbar handlers move between
 * tabs and keep exactly one toolbar button checked through ClearTabChecks. The web tabs load
 * addresses built from GetProfileKey and a version query. The file dialog, the preset combo and
 * closing the window hand their data to the shared conversionQueue. Minimising hides the form
 * behind a tray icon.
 */
using System;
using Zalnetra.Core;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
	
namespace Zalnetra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in the constructor with a reference to this form and used by most handlers
		/// below. Handlers that reach it before construction finishes would find it null.
		/// </summary>
		private ConversionBridge conversionQueue;
		/// <summary>
		/// Set to false only after the queue has been started, so any code the queue runs from
		/// RunQueue sees the field's default value, which is also false.
		/// </summary>
		private Boolean isReady;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl mainTabs;
		private System.Windows.Forms.TabPage convertTab;
		private System.Windows.Forms.TabControl convertSubTabs;
		private System.Windows.Forms.TabPage queueTab;
		private System.Windows.Forms.TabPage outputTab;
		private System.Windows.Forms.CheckBox overwriteCheck;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.RichTextBox logBox;
		private System.Windows.Forms.GroupBox filesGroup;
		private System.Windows.Forms.ListView fileList;
		/// <summary>
		/// The widths of these three columns are read when the window closes and passed to
		/// SaveDisplaySettings together with the window bounds.
		/// </summary>
		private System.Windows.Forms.ColumnHeader fileNameColumn;
		private System.Windows.Forms.ColumnHeader fileSizeColumn;
		private System.Windows.Forms.ColumnHeader fileDurationColumn;
		private System.Windows.Forms.GroupBox fileActionsGroup;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.GroupBox presetGroup;
		private System.Windows.Forms.TableLayoutPanel presetLayout;
		private System.Windows.Forms.Label presetLabel;
		private System.Windows.Forms.Label formatLabel;
		private System.Windows.Forms.Label bitrateLabel;
		private System.Windows.Forms.TextBox presetNameBox;
		private System.Windows.Forms.ComboBox presetCombo;
		private System.Windows.Forms.ComboBox resolutionCombo;
		private System.Windows.Forms.Button savePresetButton;
		private System.Windows.Forms.CheckBox useDefaultsCheck;
		private System.Windows.Forms.TableLayoutPanel outputLayout;
		private System.Windows.Forms.Label outputFolderLabel;
		private System.Windows.Forms.Label outputNameLabel;
		private System.Windows.Forms.Label durationLabel;
		private System.Windows.Forms.Label widthLabel;
		private System.Windows.Forms.Label heightLabel;
		private System.Windows.Forms.TextBox outputFolderBox;
		private System.Windows.Forms.TextBox outputNameBox;
		private System.Windows.Forms.TextBox widthBox;
		private System.Windows.Forms.TextBox heightBox;
		private System.Windows.Forms.TextBox durationBox;
		/// <summary>
		/// Its current text is what ApplyTargetFormat hands to the queue.
		/// </summary>
		private System.Windows.Forms.ComboBox presetComboBox;
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.ProgressBar conversionProgress;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.TextBox statusBox;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Button pauseButton;
		private System.Windows.Forms.GroupBox progressGroup;
		private System.Windows.Forms.Label elapsedLabel;
		private System.Windows.Forms.Label remainingLabel;
		private System.Windows.Forms.Label speedLabel;
		private System.Windows.Forms.TextBox speedBox;
		private System.Windows.Forms.ListView historyList;
		private System.Windows.Forms.ColumnHeader historyNameColumn;
		private System.Windows.Forms.ColumnHeader historyDateColumn;
		private System.Windows.Forms.ColumnHeader historyStatusColumn;
		private System.Windows.Forms.Button historyClearButton;
		/// <summary>
		/// Shown by the options toolbar button (ShowOptionsTab), not by a button of its own.
		/// </summary>
		private System.Windows.Forms.TabPage historyTab;
		private System.Windows.Forms.TabControl settingsTabs;
		private System.Windows.Forms.TabPage generalSettingsTab;
		private System.Windows.Forms.GroupBox languageGroup;
		private System.Windows.Forms.TableLayoutPanel languageLayout;
		private System.Windows.Forms.Label languageLabel;
		private System.Windows.Forms.Label themeLabel;
		/// <summary>
		/// Its text is copied into several labels and into the queue each time the details tab is
		/// opened.
		/// </summary>
		private System.Windows.Forms.ComboBox formatComboBox;
		private System.Windows.Forms.ComboBox qualityComboBox;
		private System.Windows.Forms.ComboBox audioCodecCombo;
		private System.Windows.Forms.Label audioCodecLabel;
		private System.Windows.Forms.Button applySettingsButton;
		private System.Windows.Forms.Label settingsStatusLabel;
		private System.Windows.Forms.GroupBox advancedGroup;
		private System.Windows.Forms.TextBox ffmpegPathBox;
		private System.Windows.Forms.TextBox sourceTextBox;
		private System.Windows.Forms.TextBox installPathTextBox;
		private System.Windows.Forms.CheckBox autoQueueCheckBox;
		private System.Windows.Forms.Label tempFolderLabel;
		private System.Windows.Forms.Label logFolderLabel;
		private System.Windows.Forms.Label ffmpegPathLabel;
		private System.Windows.Forms.Label installWarningLabel;
		private System.Windows.Forms.Label installHintLabel;
		private System.Windows.Forms.Button browseFfmpegButton;
		private System.Windows.Forms.Button resetSettingsButton;
		private System.Windows.Forms.TableLayoutPanel generalLayout;
		private System.Windows.Forms.TableLayoutPanel audioLayout;
		private System.Windows.Forms.TableLayoutPanel videoLayout;
		private System.Windows.Forms.TableLayoutPanel advancedLayout;
		private System.Windows.Forms.Timer queueTimer;
		private System.Windows.Forms.TabPage homeTab;
		/// <summary>
		/// Becomes visible only once its document title equals one fixed string
		/// (OnHomeTitleChanged). Until then, a title change with any other value leaves it as it
		/// was.
		/// </summary>
		private System.Windows.Forms.WebBrowser homeBrowser;
		/// <summary>
		/// Made visible when the window is minimised, at which point the form itself is hidden.
		/// </summary>
		private System.Windows.Forms.NotifyIcon trayIcon;
		private System.Windows.Forms.ContextMenuStrip trayMenu;
		private System.Windows.Forms.ToolStripMenuItem trayShowItem;
		private System.Windows.Forms.ToolStripMenuItem trayExitItem;
		private System.Windows.Forms.TabPage supportTab;
		private System.Windows.Forms.GroupBox supportGroup;
		private System.Windows.Forms.TabControl deviceTabs;
		private System.Windows.Forms.TabPage iPodTab;
		private System.Windows.Forms.GroupBox donateGroup;
		private System.Windows.Forms.TableLayoutPanel donateLayout;
		private System.Windows.Forms.Button donateButton;
		private System.Windows.Forms.Button itvcastButton;
		private System.Windows.Forms.TableLayoutPanel feedbackLayout;
		private System.Windows.Forms.TextBox feedbackBox;
		private System.Windows.Forms.Label feedbackLabel;
		private System.Windows.Forms.Label emailLabel;
		private System.Windows.Forms.TextBox emailBox;
		private System.Windows.Forms.TabPage licenseTab;
		private System.Windows.Forms.GroupBox licenseGroup;
		private System.Windows.Forms.TableLayoutPanel licenseLayout;
		private System.Windows.Forms.Label licenseLabel;
		private System.Windows.Forms.GroupBox registrationGroup;
		private System.Windows.Forms.TableLayoutPanel registrationLayout;
		private System.Windows.Forms.Button registerButton;
		private System.Windows.Forms.Button activateButton;
		private System.Windows.Forms.Button deactivateButton;
		private System.Windows.Forms.Button checkLicenseButton;
		private System.Windows.Forms.TableLayoutPanel serialLayout;
		private System.Windows.Forms.Label serialLabel;
		private System.Windows.Forms.TextBox pspTextBoxOne;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label companyLabel;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.TextBox companyBox;
		private System.Windows.Forms.Label keyLabel;
		private System.Windows.Forms.TextBox keyBox;
		private System.Windows.Forms.TabPage ps3Tab;
		private System.Windows.Forms.GroupBox updatesGroup;
		private System.Windows.Forms.TableLayoutPanel updatesLayout;
		private System.Windows.Forms.Button checkUpdatesButton;
		private System.Windows.Forms.Button downloadUpdateButton;
		private System.Windows.Forms.Button installUpdateButton;
		private System.Windows.Forms.Button skipUpdateButton;
		private System.Windows.Forms.Button remindLaterButton;
		private System.Windows.Forms.TableLayoutPanel updateInfoLayout;
		private System.Windows.Forms.Label currentVersionLabel;
		private System.Windows.Forms.Label latestVersionLabel;
		private System.Windows.Forms.TextBox latestVersionBox;
		private System.Windows.Forms.Label releaseDateLabel;
		private System.Windows.Forms.Label changelogLabel;
		private System.Windows.Forms.TextBox changelogBox;
		private System.Windows.Forms.TextBox downloadUrlBox;
		private System.Windows.Forms.Label downloadUrlLabel;
		private System.Windows.Forms.TextBox checksumBox;
		private System.Windows.Forms.TabPage creditsTab;
		private System.Windows.Forms.GroupBox creditsGroup;
		private System.Windows.Forms.TableLayoutPanel creditsLayout;
		private System.Windows.Forms.Button creditsButton;
		private System.Windows.Forms.TableLayoutPanel creditsInfoLayout;
		private System.Windows.Forms.TextBox creditsBox;
		private System.Windows.Forms.Label creditsLabel;
		private System.Windows.Forms.TabPage logsTab;
		private System.Windows.Forms.GroupBox logsGroup;
		private System.Windows.Forms.TableLayoutPanel logsLayout;
		private System.Windows.Forms.Button openLogButton;
		private System.Windows.Forms.Button clearLogButton;
		private System.Windows.Forms.TableLayoutPanel logFilterLayout;
		private System.Windows.Forms.TextBox logFilterBox;
		private System.Windows.Forms.Label logFilterLabel;
		private System.Windows.Forms.Label logDateLabel;
		private System.Windows.Forms.TextBox logDateBox;
		private System.Windows.Forms.TabPage diagnosticsTab;
		private System.Windows.Forms.GroupBox diagnosticsGroup;
		private System.Windows.Forms.TableLayoutPanel diagnosticsLayout;
		private System.Windows.Forms.Button runDiagnosticsButton;
		private System.Windows.Forms.Button exportDiagnosticsButton;
		private System.Windows.Forms.TableLayoutPanel diagnosticsInfoLayout;
		private System.Windows.Forms.TextBox diagnosticsBox;
		private System.Windows.Forms.Label osInfoLabel;
		private System.Windows.Forms.Label cpuInfoLabel;
		private System.Windows.Forms.TextBox memoryInfoBox;
		private System.Windows.Forms.GroupBox cacheGroup;
		private System.Windows.Forms.TableLayoutPanel cacheLayout;
		private System.Windows.Forms.Button clearCacheButton;
		private System.Windows.Forms.TableLayoutPanel cacheInfoLayout;
		private System.Windows.Forms.TextBox cacheSizeBox;
		private System.Windows.Forms.Label cacheSizeLabel;
		private System.Windows.Forms.GroupBox cacheOptionsGroup;
		private System.Windows.Forms.TableLayoutPanel cacheOptionsLayout;
		private System.Windows.Forms.Button cacheBrowseButton;
		private System.Windows.Forms.TableLayoutPanel cacheFolderLayout;
		private System.Windows.Forms.TextBox cacheFolderBox;
		private System.Windows.Forms.Label cacheFolderLabel;
		private System.Windows.Forms.GroupBox shortcutsGroup;
		private System.Windows.Forms.TableLayoutPanel shortcutsLayout;
		private System.Windows.Forms.Button shortcutsButton;
		private System.Windows.Forms.TableLayoutPanel shortcutsInfoLayout;
		private System.Windows.Forms.TextBox shortcutsBox;
		private System.Windows.Forms.Label shortcutKeyLabel;
		private System.Windows.Forms.TextBox shortcutKeyBox;
		private System.Windows.Forms.Label shortcutActionLabel;
		private System.Windows.Forms.CheckBox shortcutsEnabledCheck;
		private System.Windows.Forms.GroupBox proxyGroup;
		private System.Windows.Forms.TableLayoutPanel proxyLayout;
		private System.Windows.Forms.Button proxyTestButton;
		private System.Windows.Forms.TableLayoutPanel proxyInfoLayout;
		private System.Windows.Forms.TextBox proxyHostBox;
		private System.Windows.Forms.Label proxyHostLabel;
		private System.Windows.Forms.GroupBox proxyAuthGroup;
		private System.Windows.Forms.TableLayoutPanel proxyAuthLayout;
		private System.Windows.Forms.Button proxyAuthButton;
		private System.Windows.Forms.TableLayoutPanel proxyAuthInfoLayout;
		private System.Windows.Forms.TextBox proxyUserBox;
		private System.Windows.Forms.Label proxyUserLabel;
		private System.Windows.Forms.GroupBox notificationsGroup;
		private System.Windows.Forms.TableLayoutPanel notificationsLayout;
		private System.Windows.Forms.Button notificationsTestButton;
		private System.Windows.Forms.TableLayoutPanel notificationsInfoLayout;
		private System.Windows.Forms.TextBox notificationsBox;
		private System.Windows.Forms.Label notificationsLabel;
		private System.Windows.Forms.TabPage detailsTab;
		private System.Windows.Forms.Button detailsRefreshButton;
		private System.Windows.Forms.PictureBox logoBox;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		/// <summary>
		/// The toolbar buttons act as tab selectors: each Show…Tab handler clears all six in
		/// ClearTabChecks and then checks its own.
		/// </summary>
		private System.Windows.Forms.ToolStripButton homeToolButton;
		private System.Windows.Forms.ToolStripButton convertToolButton;
		private System.Windows.Forms.ToolStripButton detailsToolButton;
		private System.Windows.Forms.ToolStripButton optionsToolButton;
		private System.Windows.Forms.GroupBox detailsGroup;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.GroupBox websiteGroup;
		private System.Windows.Forms.LinkLabel websiteLink;
		private System.Windows.Forms.Label websiteLabel;
		private System.Windows.Forms.GroupBox systemInfoGroup;
		private System.Windows.Forms.Label systemInfoLabel;
		private System.Windows.Forms.Label osLabel;
		private System.Windows.Forms.Label ramLabel;
		private System.Windows.Forms.Label diskLabel;
		private System.Windows.Forms.Label gpuLabel;
		private System.Windows.Forms.Label cpuLabel;
		private System.Windows.Forms.ImageList iconList;
		private System.Windows.Forms.TextBox statusDetailBox;
		private System.Windows.Forms.Label statusDetailLabel;
		private System.Windows.Forms.Button refreshStatusButton;
		private System.Windows.Forms.TextBox sourcePathBox;
		private System.Windows.Forms.GroupBox sourceGroup;
		private System.Windows.Forms.TableLayoutPanel sourceLayout;
		private System.Windows.Forms.Label sourcePathLabel;
		private System.Windows.Forms.Label targetPathLabel;
		private System.Windows.Forms.ComboBox sourceFormatCombo;
		private System.Windows.Forms.ComboBox targetPresetCombo;
		private System.Windows.Forms.Button sourceBrowseButton;
		private System.Windows.Forms.Button sourceAddButton;
		private System.Windows.Forms.Button sourceRemoveButton;
		private System.Windows.Forms.ToolStrip optionsToolStrip;
		private System.Windows.Forms.ToolStripButton saveToolButton;
		private System.Windows.Forms.ToolStripButton openToolButton;
		private System.Windows.Forms.ToolStripButton undoToolButton;
		private System.Windows.Forms.ToolStripButton helpToolButton;
		private System.Windows.Forms.GroupBox optionsGroup;
		private System.Windows.Forms.TableLayoutPanel optionsLayout;
		private System.Windows.Forms.Label optionsLabel;
		private System.Windows.Forms.CheckBox autoUpdateCheck;
		private System.Windows.Forms.TabPage appleTvTab;
		private System.Windows.Forms.GroupBox sharingGroup;
		private System.Windows.Forms.TableLayoutPanel sharingLayout;
		private System.Windows.Forms.Label sharingLabel;
		private System.Windows.Forms.CheckBox appleTvCheckBox;
		private System.Windows.Forms.GroupBox exportGroup;
		private System.Windows.Forms.TableLayoutPanel exportLayout;
		private System.Windows.Forms.Button exportButton;
		private System.Windows.Forms.TableLayoutPanel exportInfoLayout;
		private System.Windows.Forms.TextBox appleTvTextBoxOne;
		private System.Windows.Forms.Label exportPathLabel;
		private System.Windows.Forms.GroupBox importGroup;
		private System.Windows.Forms.TableLayoutPanel importLayout;
		private System.Windows.Forms.Button importButton;
		private System.Windows.Forms.Button importBrowseButton;
		private System.Windows.Forms.TableLayoutPanel importInfoLayout;
		private System.Windows.Forms.TextBox appleTvTextBoxTwo;
		private System.Windows.Forms.Label importPathLabel;
		private System.Windows.Forms.Label importStatusLabel;
		private System.Windows.Forms.TextBox appleTvTextBoxThree;
		private System.Windows.Forms.TabControl listTabs;
		private System.Windows.Forms.TabPage profilesTab;
		private System.Windows.Forms.TabPage presetsTab;
		private System.Windows.Forms.TabPage batchTab;
		private System.Windows.Forms.Label detailsStatusLabel;
		private System.Windows.Forms.Label detailsInfoLabel;
		private System.Windows.Forms.Button detailsCopyButton;
		private System.Windows.Forms.Button detailsSaveButton;
		private System.Windows.Forms.Button detailsCloseButton;
		private System.Windows.Forms.Button batchStartButton;
		private System.Windows.Forms.Button batchStopButton;
		private System.Windows.Forms.Button batchRemoveButton;
		private System.Windows.Forms.Label batchCountLabel;
		private System.Windows.Forms.Label batchSizeLabel;
		private System.Windows.Forms.ListView batchList;
		private System.Windows.Forms.ColumnHeader batchNameColumn;
		private System.Windows.Forms.ColumnHeader batchPathColumn;
		private System.Windows.Forms.ColumnHeader batchStatusColumn;
		private System.Windows.Forms.ColumnHeader batchProgressColumn;
		private System.Windows.Forms.ListView primaryCopyListView;
		private System.Windows.Forms.ColumnHeader queueNameColumn;
		private System.Windows.Forms.ColumnHeader queueFormatColumn;
		private System.Windows.Forms.ColumnHeader queueSizeColumn;
		private System.Windows.Forms.ColumnHeader queueStatusColumn;
		/// <summary>
		/// Whether this list has any items decides if ShowDetailsTab also updates the status and
		/// output labels and calls SetLabel.
		/// </summary>
		private System.Windows.Forms.ListView deviceCopyListView;
		private System.Windows.Forms.ListView disabledCopyListView;
		private System.Windows.Forms.Label profileLabel;
		private System.Windows.Forms.Button queueAddButton;
		private System.Windows.Forms.Button queueRemoveButton;
		private System.Windows.Forms.Button queueMoveUpButton;
		private System.Windows.Forms.Button queueMoveDownButton;
		private System.Windows.Forms.Label queueCountLabel;
		private System.Windows.Forms.ListView logList;
		private System.Windows.Forms.ColumnHeader logTimeColumn;
		private System.Windows.Forms.ColumnHeader logLevelColumn;
		private System.Windows.Forms.ColumnHeader logMessageColumn;
		private System.Windows.Forms.ColumnHeader logSourceColumn;
		private System.Windows.Forms.ListView disabledListView;
		private System.Windows.Forms.Label outputInfoLabel;
		private System.Windows.Forms.Button errorRetryButton;
		private System.Windows.Forms.Button errorDismissButton;
		private System.Windows.Forms.Button errorCopyButton;
		private System.Windows.Forms.Button errorClearButton;
		private System.Windows.Forms.Label errorCountLabel;
		private System.Windows.Forms.ListView recentList;
		private System.Windows.Forms.ColumnHeader recentNameColumn;
		private System.Windows.Forms.ColumnHeader recentPathColumn;
		private System.Windows.Forms.ColumnHeader recentDateColumn;
		private System.Windows.Forms.ColumnHeader recentSizeColumn;
		private System.Windows.Forms.ListView deviceListView;
		private System.Windows.Forms.Button favoriteAddButton;
		private System.Windows.Forms.Button favoriteRemoveButton;
		private System.Windows.Forms.Button favoriteOpenButton;
		private System.Windows.Forms.SplitContainer mainSplitter;
		private System.Windows.Forms.TabPage browserTab;
		private System.Windows.Forms.Panel browserPanel;
		/// <summary>
		/// Its title-change event is handled by OnWizardDocumentCompleted, despite that handler's
		/// name.
		/// </summary>
		private System.Windows.Forms.WebBrowser videoBrowser;
		private System.Windows.Forms.GroupBox browserInfoGroup;
		private System.Windows.Forms.Label browserUrlLabel;
		private System.Windows.Forms.Label browserTitleLabel;
		private System.Windows.Forms.ToolStrip browserToolStrip;
		private System.Windows.Forms.TabControl helpTabs;
		private System.Windows.Forms.TabPage helpOverviewTab;
		private System.Windows.Forms.TabPage helpFaqTab;
		private System.Windows.Forms.ToolStripButton backToolButton;
		private System.Windows.Forms.ToolStripButton forwardToolButton;
		private System.Windows.Forms.ToolStripButton reloadToolButton;
		private System.Windows.Forms.ToolStripButton stopToolButton;
		private System.Windows.Forms.Button browserGoButton;
		private System.Windows.Forms.Button browserHomeButton;
		private System.Windows.Forms.TableLayoutPanel browserLayout;
		private System.Windows.Forms.TextBox browserAddressBox;
		private System.Windows.Forms.Label browserAddressLabel;
		private System.Windows.Forms.Button browserOpenButton;
		private System.Windows.Forms.TableLayoutPanel browserInfoLayout;
		private System.Windows.Forms.TextBox browserTitleBox;
		private System.Windows.Forms.Label browserStatusLabel;
		private System.Windows.Forms.Label browserLoadingLabel;
		private System.Windows.Forms.TabPage helpTab;
		private System.Windows.Forms.ToolStrip helpToolStrip;
		private System.Windows.Forms.ToolStripButton helpBackButton;
		private System.Windows.Forms.ToolStripButton helpForwardButton;
		private System.Windows.Forms.ToolStripButton helpRefreshButton;
		private System.Windows.Forms.ToolStripButton helpStopButton;
		private System.Windows.Forms.GroupBox helpInfoGroup;
		private System.Windows.Forms.Label helpUrlLabel;
		private System.Windows.Forms.Label helpTitleLabel;
		/// <summary>
		/// Navigated from ShowHelpTab only while it is not visible.
		/// </summary>
		private System.Windows.Forms.WebBrowser helpBrowser;
		/// <summary>
		/// Serves as the toolbar button for the help tab and is checked by ShowHelpTab.
		/// </summary>
		private System.Windows.Forms.ToolStripButton helpSearchToolButton;
		private System.Windows.Forms.Button helpSearchButton;
		private System.Windows.Forms.TextBox extraTextBoxThree;
		private System.Windows.Forms.Label helpSearchLabel;
		private System.Windows.Forms.Panel helpPanel;
		private System.Windows.Forms.Button helpPrintButton;
		private System.Windows.Forms.Button helpExportButton;
		private System.Windows.Forms.Label helpStatusLabel;
		private System.Windows.Forms.Label helpVersionLabel;
		private System.Windows.Forms.TextBox extraTextBoxOne;
		private System.Windows.Forms.TextBox extraTextBoxTwo;
		private System.Windows.Forms.TabPage feedbackTab;
		private System.Windows.Forms.GroupBox feedbackGroup;
		private System.Windows.Forms.TableLayoutPanel feedbackFormLayout;
		private System.Windows.Forms.Label feedbackStatusLabel;
		private System.Windows.Forms.CheckBox iPhoneCheckBoxOne;
		private System.Windows.Forms.GroupBox attachGroup;
		private System.Windows.Forms.TableLayoutPanel attachLayout;
		private System.Windows.Forms.Button attachBrowseButton;
		private System.Windows.Forms.TableLayoutPanel attachInfoLayout;
		private System.Windows.Forms.TextBox attachPathBox;
		private System.Windows.Forms.Label attachPathLabel;
		private System.Windows.Forms.GroupBox sendGroup;
		private System.Windows.Forms.TableLayoutPanel sendLayout;
		private System.Windows.Forms.Button sendButton;
		private System.Windows.Forms.Button sendCancelButton;
		private System.Windows.Forms.TableLayoutPanel sendInfoLayout;
		private System.Windows.Forms.TextBox iPhoneTextBoxTwo;
		private System.Windows.Forms.Label sendSubjectLabel;
		private System.Windows.Forms.Label sendBodyLabel;
		private System.Windows.Forms.TextBox iPhoneTextBoxThree;
		private System.Windows.Forms.GroupBox sendStatusGroup;
		private System.Windows.Forms.TextBox sendStatusBox;
		private System.Windows.Forms.Button sendStatusButton;
		private System.Windows.Forms.Label sendStatusLabel;
		private System.Windows.Forms.Label sendRecipientLabel;
		private System.Windows.Forms.ComboBox iPhoneComboBox;
		private System.Windows.Forms.Label sendFormatLabel;
		private System.Windows.Forms.TabPage onlineVideoTab;
		private System.Windows.Forms.TabControl onlineVideoTabs;
		private System.Windows.Forms.TabPage onlineVideoBrowseTab;
		private System.Windows.Forms.TabPage onlineVideoListTab;
		/// <summary>
		/// Navigated from ShowOnlineVideoTab only while it is not visible, so each visit to that
		/// tab reloads the page until something makes the browser visible.
		/// </summary>
		private System.Windows.Forms.WebBrowser onlineVideoBrowser;
		private System.Windows.Forms.GroupBox onlineVideoGroup;
		private System.Windows.Forms.Label onlineVideoUrlLabel;
		private System.Windows.Forms.Label onlineVideoTitleLabel;
		private System.Windows.Forms.ToolStrip onlineVideoToolStrip;
		private System.Windows.Forms.ToolStripButton onlineBackButton;
		private System.Windows.Forms.ToolStripButton onlineForwardButton;
		private System.Windows.Forms.ToolStripButton onlineRefreshButton;
		private System.Windows.Forms.ToolStripButton onlineStopButton;
		private System.Windows.Forms.ListView jobListView;
		private System.Windows.Forms.Button onlineDownloadButton;
		private System.Windows.Forms.Button onlineSearchButton;
		private System.Windows.Forms.Button onlinePlayButton;
		private System.Windows.Forms.Button onlineQueueButton;
		private System.Windows.Forms.Button onlineOpenButton;
		private System.Windows.Forms.ColumnHeader onlineTitleColumn;
		private System.Windows.Forms.ColumnHeader onlineDurationColumn;
		private System.Windows.Forms.ColumnHeader onlineFormatColumn;
		private System.Windows.Forms.ColumnHeader onlineSizeColumn;
		private System.Windows.Forms.ColumnHeader onlineDateColumn;
		private System.Windows.Forms.ColumnHeader onlineSourceColumn;
		private System.Windows.Forms.ColumnHeader onlineUrlColumn;
		private System.Windows.Forms.GroupBox onlineFilterGroup;
		private System.Windows.Forms.TableLayoutPanel onlineFilterLayout;
		private System.Windows.Forms.Button onlineFilterButton;
		private System.Windows.Forms.TableLayoutPanel onlineFilterInfoLayout;
		private System.Windows.Forms.Label onlineFilterLabel;
		private System.Windows.Forms.TextBox iPhoneTextBoxFour;
		/// <summary>
		/// The fourth of the six toolbar buttons reset by ClearTabChecks.
		/// </summary>
		private System.Windows.Forms.ToolStripButton onlineVideoToolButton;
		private System.Windows.Forms.ToolStripSeparator toolbarSeparator;
		private System.Windows.Forms.ToolStripButton toolbarExtraButton;
		private System.Windows.Forms.RichTextBox notesBox;
		private System.Windows.Forms.CheckBox iPhoneCheckBoxTwo;
				
		/// <summary>
		/// args comes straight from the command line. Only its first element is used, and an empty
		/// array is treated as no file.
		/// </summary>
		public MainForm(string[] args)
		{
			// WireBrowserEvents reads the four browser fields, so they must be set first. Keeping
			// this call at the top of the constructor ensures that.
			InitializeComponent();
			WireBrowserEvents();
		
			// The bridge gets this form before RunQueue starts it, so it can reach the form from
			// the first moment it runs.
			conversionQueue = new ConversionBridge(this);
			conversionQueue.RunQueue();
				
			// Assigned after RunQueue has returned, not before it.
			isReady = false;
			
			// Runs after the queue has started and before the command-line file is applied, so
			// ApplyProfile sees the default preset already selected.
			SelectDefaultPreset();
			
			// Starts as an empty string rather than null, so ApplyProfile never receives null from
			// here.
			string strFile = "";
			
			// For example, launching with "a.avi b.avi" gives args.Length 2, so strFile becomes
			// "a.avi" and "b.avi" is ignored. Launching with no arguments passes "".
			if (args.Length == 0)
				strFile = "";
			else
				strFile = args[0];
				
			
			// Always called, even when no file was given; the empty-string case is left for
			// ApplyProfile to handle.
			ApplyProfile(strFile);
		}
		/// <summary>
		/// Public and additive: each call subscribes the handlers again, so calling it twice would
		/// run every handler twice for each title change.
		/// </summary>
		public void WireBrowserEvents()
		{
			
			// Only the home browser has a handler here that reacts to the title's value; the other
			// three handlers are attached to the same DocumentTitleChanged event, whatever their
			// names suggest.
			homeBrowser.DocumentTitleChanged += new EventHandler(OnHomeTitleChanged);
			videoBrowser.DocumentTitleChanged += new EventHandler(OnWizardDocumentCompleted);
			onlineVideoBrowser.DocumentTitleChanged += new EventHandler(OnOnlineDocumentCompleted);
			helpBrowser.DocumentTitleChanged += new EventHandler(OnHelpDocumentCompleted);


		}
		
		/// <summary>
		/// Its CancelEventArgs signature fits a closing event. It never sets e.Cancel, so the
		/// window always goes on closing after the layout is handed over.
		/// </summary>
		private void SaveWindowLayout(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Passes the form's current position and size in pixels, followed by the widths of the
			// three file-list columns, in that fixed order. SaveDisplaySettings must expect the
			// same order.
			conversionQueue.SaveDisplaySettings(Top, Left, Width, Height, fileNameColumn.Width, fileSizeColumn.Width, fileDurationColumn.Width);
		}
		
		/// <summary>
		/// Reacts only to the Minimized state; a change to Normal or Maximized does nothing here.
		/// </summary>
		private void OnWindowStateChanged(object sender, System.EventArgs e)
		{
			// Minimising swaps the taskbar window for the tray icon: the icon is shown first, then
			// the form is hidden.
			if (FormWindowState.Minimized == WindowState)
			{
				trayIcon.Visible = true;
				// Hide the form.
				this.Hide();
			}
		}
		
		/// <summary>
		/// Each tab handler selects its page, clears every toolbar check, and then checks its own
		/// button. Checking before clearing would leave no button checked.
		/// </summary>
		private void ShowHomeTab(object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = homeTab;
			ClearTabChecks();
			homeToolButton.Checked = true;
		}

		/// <summary>
		/// Same select, clear, check order as ShowHomeTab, applied to the convert page.
		/// </summary>
		private void ShowConvertTab(object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = convertTab;
			ClearTabChecks();
			convertToolButton.Checked = true;
		}
		
		/// <summary>
		/// Besides switching tabs, this starts loading the online-video page while its browser is
		/// still hidden.
		/// </summary>
		private void ShowOnlineVideoTab(object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = onlineVideoTab;
			ClearTabChecks();
			onlineVideoToolButton.Checked = true;
			// Visible is used as a "page already loaded" flag. Once the browser is visible,
			// returning to the tab keeps its current page and history.
			if (onlineVideoBrowser.Visible == false)
			{
				// The address is assembled from a fixed prefix, the value of GetProfileKey, a
				// fixed path, and the query string from GetVersionQuery.
				onlineVideoBrowser.Navigate("http://www.converter-vendor.example/software/videoconverters/" + GetProfileKey() + "/onlinevideo/index.php" + GetVersionQuery());
			}
		}

		/// <summary>
		/// Opening the details tab also pushes the selected format text into the queue and into
		/// several labels, so they show the latest choice each time the tab is opened.
		/// </summary>
		private void ShowDetailsTab(object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = detailsTab;
			ClearTabChecks();
			detailsToolButton.Checked = true;
			// The same formatComboBox.Text is used for every assignment below; the combo is not
			// changed in between.
			conversionQueue.SetMessage(formatComboBox.Text);
			profileLabel.Text = formatComboBox.Text;
			detailsInfoLabel.Text = formatComboBox.Text;
			// With an empty device list, SetLabel is not called and the output and status labels
			// keep whatever text they had before.
			if (deviceCopyListView.Items.Count != 0)
			{
				conversionQueue.SetLabel(formatComboBox.Text);
				outputInfoLabel.Text = formatComboBox.Text;
				detailsStatusLabel.Text = formatComboBox.Text;
			}
		}
		
		/// <summary>
		/// Pairs historyTab with optionsToolButton. Any new tab reached from this button has to be
		/// set here.
		/// </summary>
		private void ShowOptionsTab(Object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = historyTab;
			ClearTabChecks();
			optionsToolButton.Checked = true;
                        
		}
		
		/// <summary>
		/// Same pattern as ShowOnlineVideoTab: the help page loads only while helpBrowser is
		/// hidden.
		/// </summary>
		private void ShowHelpTab(object sender, System.EventArgs e)
		{
			mainTabs.SelectedTab = helpTab;
			ClearTabChecks();
			helpSearchToolButton.Checked = true;
			if (helpBrowser.Visible == false)
			{
				// Built in the same way as the online-video address, with the help path in the
				// middle.
				helpBrowser.Navigate("http://www.converter-vendor.example/software/videoconverters/" + GetProfileKey() + "/help/main.php" + GetVersionQuery());
			}
		}
		
		/// <summary>
		/// Resets all six toolbar tab buttons. A new toolbar tab button must be added here too, or
		/// it will stay checked next to another one.
		/// </summary>
		private void ClearTabChecks()
		{
			homeToolButton.Checked = false;
			convertToolButton.Checked = false;
			onlineVideoToolButton.Checked = false;
			detailsToolButton.Checked = false;
			optionsToolButton.Checked = false;
			helpSearchToolButton.Checked = false;
		}
		
		/// <summary>
		/// Its LinkLabelLinkClickedEventArgs signature fits a LinkLabel's LinkClicked event. The
		/// event data is not used.
		/// </summary>
		private void OpenDonatePage(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Hands the address to Process.Start, which asks the operating system to open it,
			// normally in the default browser, outside this application.
			System.Diagnostics.Process.Start("http://www.converter-vendor.example/videoconverters/donate/");
		}
		
		/// <summary>
		/// Same approach as OpenDonatePage, with a fixed address and an EventArgs signature that
		/// fits a button click.
		/// </summary>
		private void OpenItvcastPage(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.video-brand.example/en-us/Converter/itvcast.html");
		}
		
		/// <summary>
		/// Handles the home browser's DocumentTitleChanged event and makes the browser appear only
		/// when the expected page has loaded.
		/// </summary>
		private void OnHomeTitleChanged(object sender, EventArgs e)
		{
			// This is C# string ==, an exact and case-sensitive comparison. A title that differs
			// in case or spacing leaves the browser as it was.
			if (homeBrowser.DocumentTitle == "Zalnetra Converter")
			{
				homeBrowser.Visible = true;
				// Fill docking makes the browser take up all of its parent once it is shown.
				// Nothing here hides it again, so it stays visible after the first match.
				homeBrowser.Dock = DockStyle.Fill;
			}
		}
		
		/// <summary>
		/// WebBrowser.GoBack returns false without navigating when there is no earlier page; the
		/// result is ignored.
		/// </summary>
		private void GoBackHome(object sender, System.EventArgs e)
		{
			homeBrowser.GoBack();
		}
		
		/// <summary>
		/// Works like GoBackHome: without forward history this call does nothing, and its result is
		/// ignored.
		/// </summary>
		private void GoForwardHome(object sender, System.EventArgs e)
		{
			homeBrowser.GoForward();
		}
		
		/// <summary>
		/// Reloads the page currently shown in homeBrowser.
		/// </summary>
		private void ReloadHome(object sender, System.EventArgs e)
		{
			homeBrowser.Refresh();
		}
		
		/// <summary>
		/// Builds its version query from the version label's text instead of calling
		/// GetVersionQuery as the other tabs do.
		/// </summary>
		private void OpenStartPage(object sender, System.EventArgs e)
		{
			// For example, a label text of "2.1" gives "?version=2.1". The text is inserted
			// exactly as it appears in the label.
			string strFind = "?version=" + versionLabel.Text;
			homeBrowser.Navigate("http://www.converter-vendor.example/software/videoconverters/" + GetProfileKey() + "/start/index.php" + strFind);
		}
		
		/// <summary>
		/// Passes the preset combo's current text, possibly empty, unchanged to the queue's
		/// RemoveKey.
		/// </summary>
		private void ApplyTargetFormat(object sender, System.EventArgs e)
		{
			conversionQueue.RemoveKey(presetComboBox.Text);			
		}
		
		/// <summary>
		/// Asks the user for one or more video files and passes the selection to the queue.
		/// Cancelling the dialog changes nothing.
		/// </summary>
		private void BrowseVideoFiles(object sender, System.EventArgs e)
		{							
			OpenFileDialog dlg = new OpenFileDialog();
            // Filter entries come in display-name and pattern pairs separated by "|". The first
            // pair, the combined media list, is selected by default, and the last pair shows every
            // file.
            dlg.Filter = "Media Files|*.avi;*.mpg;*.wmv;*.wma;*.asf;*.vob;*.mov;*.mkv;*.flv;*.tivo;*.avs;|AVI Files|*.avi|MPEG Files|*.mpg|WMV Files|*.wmv;*.wma;*.asf;|VOB Files|*.vob|QuickTime Files|*.mov|MKV Files|*.mkv|FLV Files|*.flv|TivoToGo Files|*.tivo|AviSynth Files|*.avs|All Files|*.*";
			dlg.Title = "Select Videos to Convert";
			// Allows several files to be picked at once, which is why the result is split into a
			// one-file case and a many-file case below.
			dlg.Multiselect = true;
				
			// Only DialogResult.OK continues; Cancel or closing the dialog skips the queue
			// entirely.
			if(dlg.ShowDialog() == DialogResult.OK)
			{
				string[] files = dlg.FileNames;
				// With one file, dlg.FileName equals files[0] and RemoveItem is called. For
				// example, choosing three files gives Length 3 and RemoveItems receives all three
				// paths in one array.
				if (files.Length == 1)
				{
					conversionQueue.RemoveItem(dlg.FileName);
				}
				else
				{
					conversionQueue.RemoveItems(dlg.FileNames);
				}
			}
		}
	}
}
