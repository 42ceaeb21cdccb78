/*
 * Declares the main window as a partial Windows Forms class. It holds fields for its tabs, lists,
 * buttons, tray icon, toolbars and other controls, plus a Core.ZalnetraGui engine, a busy flag and
 * a StateCallback value. None of these fields is assigned here, so each holds null, or false for
 * busy, until it is assigned. Its only behaviour is Dispose. On an explicit dispose it releases
 * the components container, and in every case it then passes control to Form's own disposal, which
 * tears down the child controls and the window handle.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalnetra
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Container for components that are not child controls. It stays null until something
        /// creates it, which is why Dispose checks it before use.
        /// </summary>
        private IContainer components;

        private TabControl mainTabControl;

        private TabPage overviewTab;

        private TabControl detailTabControl;

        private TabPage detailTab;

        private TabPage logTab;

        private CheckBox autoStartCheckBox;

        private Button refreshButton;

        private RichTextBox logBox;

        private GroupBox serverGroupBox;

        /// <summary>
        /// Shows one row per ListViewItem. An item's Text appears under the first column, and each
        /// SubItem appears under the next column in order.
        /// </summary>
        private ListView serverListView;

        private ColumnHeader firstColumn;

        private CheckBox enableSslCheckBox;

        private Label titleLabel;

        private Label sizeLabel;

        private Label durationLabel;

        private Label speedLabel;

        private Label qualityLabel;

        private ComboBox presetCombo;

        private Label progressLabel;

        /// <summary>
        /// Value must stay between Minimum and Maximum, which default to 0 and 100, or the setter
        /// throws ArgumentOutOfRangeException. A percentage fits directly: 42 shows 42 percent,
        /// while 150 throws.
        /// </summary>
        private ProgressBar downloadProgressBar;

        private Label percentLabel;

        private Button stopButton;

        private Button startButton;

        private Button pauseButton;

        private GroupBox progressGroupBox;

        private Label elapsedLabel;

        private Label remainingLabel;

        private Label etaLabel;

        private Button browseButton;

        private TabPage searchTab;

        private TabControl searchTabControl;

        private TabPage resultsTab;

        private GroupBox filterGroupBox;

        private TableLayoutPanel filterLayout;

        private Label categoryLabel;

        private Label sortLabel;

        private ComboBox categoryComboBox;

        private ComboBox sortComboBox;

        private ComboBox formatCombo;

        private Label filterLabel;

        private Button applyFilterButton;

        /// <summary>
        /// Only System.Windows.Forms is imported among namespaces that define a Timer, so this is
        /// the Forms timer. Its Tick is raised on the UI thread, so handlers may touch controls
        /// directly, but a long handler blocks the window.
        /// </summary>
        private Timer queueTimer;

        private TabPage previewTab;

        /// <summary>
        /// WebBrowser wraps an ActiveX control, so it has to be created and used on an STA thread.
        /// </summary>
        private WebBrowser previewBrowser;

        /// <summary>
        /// NotifyIcon is a Component, not a Control, so it is not in the form's Controls collection
        /// and is not disposed with the child controls. It is released on dispose only if it was
        /// added to components, and its icon can linger in the tray until it is disposed or hidden.
        /// </summary>
        private NotifyIcon trayIcon;

        /// <summary>
        /// Like trayIcon, a ContextMenuStrip that is not parented to the form is released with it
        /// only if it is in components.
        /// </summary>
        private ContextMenuStrip trayMenu;

        private ToolStripMenuItem showMenuItem;

        private ToolStripMenuItem exitMenuItem;

        private ToolStrip mainToolStrip;

        private ToolStripButton playToolButton;

        private ToolStripButton stopToolButton;

        private ToolStripButton deleteToolButton;

        private GroupBox historyGroupBox;

        private Label historyLabel;

        private GroupBox linksGroupBox;

        /// <summary>
        /// A LinkLabel opens nothing by itself; clicks do something only through a LinkClicked
        /// handler.
        /// </summary>
        private LinkLabel homepageLink;

        private Label linksLabel;

        private ToolStrip linksToolStrip;

        private ToolStripButton openLinkButton;

        private ToolStripButton copyLinkButton;

        private ToolStripButton shareLinkButton;

        private ToolStripButton removeLinkButton;

        private TabPage webTab;

        private Panel webPanel;

        private WebBrowser webBrowser;

        private GroupBox loginGroupBox;

        private Label loginStatusLabel;

        private TabControl settingsTabControl;

        private TabPage settingsTab;

        private Button saveSettingsButton;

        private TableLayoutPanel settingsLayout;

        private TextBox downloadPathTextBox;

        private Label pathLabel;

        private Label threadsLabel;

        private ToolStripButton reloadToolButton;

        private GroupBox proxyGroupBox;

        private Button testProxyButton;

        private TableLayoutPanel proxyLayout;

        private Label proxyHostLabel;

        private TextBox outputNameBox;

        private CheckBox optionCheck;

        private Label proxyPortLabel;

        private CheckBox keepCheck;

        private Button loginButton;

        private TextBox statusBox;

        private Label passwordLabel;

        private RichTextBox logTextBox;

        private ToolStripSeparator menuSeparator;

        private ToolStripButton exportToolButton;

        private TabPage queueTab;

        private Button moveUpButton;

        private Button moveDownButton;

        private Button clearQueueButton;

        private Button addToQueueButton;

        private Button removeFromQueueButton;

        private Button pauseQueueButton;

        /// <summary>
        /// Seven ColumnHeader fields follow for this list. Subitems fill columns in the order the
        /// headers are added to jobList.Columns. For example, an item with Text "1" and six
        /// subitems fills all seven columns, while an item with two subitems leaves the last four
        /// columns blank.
        /// </summary>
        private ListView jobList;

        private ColumnHeader queueIndexHeader;

        private ColumnHeader queueTitleHeader;

        private ColumnHeader queueStatusHeader;

        private ColumnHeader queueSizeHeader;

        private ColumnHeader queueProgressHeader;

        private ColumnHeader queueSpeedHeader;

        private ColumnHeader queueAddedHeader;

        private GroupBox thumbnailGroupBox;

        private PictureBox thumbnailPictureBox;

        private Label thumbnailTitleLabel;

        private Label uploaderLabel;

        private Label viewsLabel;

        private Label dateLabel;

        private Label descriptionLabel;

        private Label lengthLabel;

        private GroupBox detailsGroupBox;

        private Button fetchDetailsButton;

        private Label urlLabel;

        private TableLayoutPanel urlLayout;

        private TextBox urlTextBox;

        private Label formatLabel;

        private Button goButton;

        private TableLayoutPanel thumbnailLayout;

        private TableLayoutPanel infoLayout;

        private Label infoHeaderLabel;

        private TableLayoutPanel mainLayout;

        private TableLayoutPanel footerLayout;

        private TableLayoutPanel buttonLayout;

        private Label channelLabel;

        private Label likesLabel;

        private Label dislikesLabel;

        private Label commentsLabel;

        private Label subscribersLabel;

        private Label tagsLabel;

        private Label ratingLabel;

        private Label statusLabel;

        private Label errorLabel;

        private Label qualityHintLabel;

        private Label bitrateLabel;

        private TableLayoutPanel optionsLayout;

        private CheckBox keepOriginalCheckBox;

        private Panel optionsPanel;

        private Panel footerPanel;

        private Label formatHintLabel;

        private Label codecLabel;

        private Panel contentPanel;

        private Label containerLabel;

        private TabPage historyTab;

        private GroupBox cookieGroupBox;

        private Button importCookiesButton;

        private Button exportCookiesButton;

        private TableLayoutPanel cookieLayout;

        private Label cookieHintLabel;

        private TextBox cookieTextBox;

        private TableLayoutPanel headerLayout;

        private TextBox userAgentTextBox;

        private TextBox intervalBox;

        private Label userAgentLabel;

        private Label refererLabel;

        private Label headersLabel;

        private Label cookieLabel;

        private CheckBox autoQueueCheck;

        private GroupBox advancedGroupBox;

        private Button resetAdvancedButton;

        private Button applyAdvancedButton;

        private Button clearCacheButton;

        private TableLayoutPanel advancedLayout;

        private Label retriesLabel;

        private Label timeoutLabel;

        private ComboBox retriesComboBox;

        private ComboBox fileListCombo;

        private Button saveAdvancedButton;

        private TabPage advancedTab;

        private TableLayoutPanel diagnosticsLayout;

        private Label diagnosticsLabel;

        private Label cpuLabel;

        private ComboBox cpuComboBox;

        private ComboBox audioCodecCombo;

        private Panel diagnosticsPanel;

        private TableLayoutPanel tracingLayout;

        private Label tracingLabel;

        private Label levelLabel;

        private Button startTraceButton;

        private TextBox traceFileTextBox;

        private Button openTraceButton;

        private TabPage aboutTab;

        private GroupBox aboutGroupBox;

        private GroupBox updatesGroupBox;

        private TableLayoutPanel updatesLayout;

        private GroupBox autoUpdateGroupBox;

        private CheckBox checkUpdatesCheckBox;

        private Label updateIntervalLabel;

        private ComboBox bitrateCombo;

        private ToolStrip aboutToolStrip;

        private ToolStripButton githubToolButton;

        private ToolStripButton donateToolButton;

        private ToolStripButton helpToolButton;

        private ToolStripButton feedbackToolButton;

        private Button checkNowButton;

        private Label versionLabel;

        private ComboBox languageComboBox;

        private TabPage helpTab;

        private WebBrowser helpBrowser;

        private ToolStripLabel statusToolLabel;

        private Label helpLabel;

        private Label aboutLabel;

        private Label creditsLabel;

        private TextBox searchTextBox;

        private TextBox searchPathTextBox;

        private TextBox searchQueryTextBox;

        private Button searchButton;

        private Button cancelSearchButton;

        private Button clearSearchButton;

        private Button exportSearchButton;

        private Button reloadSearchButton;

        private TabPage convertTab;

        private TableLayoutPanel convertLayout;

        private Label sourceLabel;

        private Label targetLabel;

        private Label codecChoiceLabel;

        private ComboBox sourceFormatComboBox;

        private ComboBox targetFormatComboBox;

        private TextBox outputPathTextBox;

        private Label outputLabel;

        private ComboBox presetComboBox;

        private ToolStripButton convertToolButton;

        private Button browseOutputButton;

        /// <summary>
        /// Engine reference that starts as null, so any use of it before assignment throws
        /// NullReferenceException.
        /// </summary>
        private Core.ZalnetraGui engine;

        /// <summary>
        /// Starts as false, since no initializer is given.
        /// </summary>
        private bool busy;

        /// <summary>
        /// Value of the nested StateCallback type. It keeps its default until assigned, just as
        /// engine does.
        /// </summary>
        private MainForm.StateCallback callback;


        /// <summary>
        /// The standard dispose pattern. A true disposing argument means an explicit Dispose call,
        /// where other managed objects may still be released. A false argument is the finalizer
        /// path, where those objects may already be finalized and must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both tests are needed. When disposing is false, the container is skipped on purpose.
            // When components was never created, it is null and calling it would throw.
            if (disposing && this.components != null)
            {
                // Disposes every component that was added to the container, which covers items
                // such as timers, tray icons or menus if they were registered there.
                this.components.Dispose();
            }
            // Runs on both paths and after the container. Form's own Dispose disposes the child
            // controls in Controls, releases the window handle, and completes the base class's
            // part of the pattern. Skipping it would leave those resources alive.
            base.Dispose(disposing);
        }
    }
}
