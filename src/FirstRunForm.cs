/*
 * Runs a first-run setup window that picks a device model and passes the matching device and
 * profile names to the main GUI. SetModel stores a model key: a known key loads a web page and
 * shows the picker, and any other key closes the form at once. Page title changes act as signals:
 * one expands the browser, the other reads a model from the URL query and saves. Saving happens
 * from the page or from the Finish button and always ends in CloseForm, which re-enables the GUI.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalnetra
{
    public class FirstRunForm : Form
    {
        private const string ModelIpod5G = "ipod_5g";
        private const string ModelIphone1G = "iphone_1g";
        private const string ModelIpodClassic6G = "ipodclassic_6g";
        private const string ModelIpodNano3G = "ipodnano_3g";
        private const string ModelIpodTouch1G = "ipodtouch_1g";
        /// <summary>
        /// Set only by the constructor that takes a GUI; SaveSelectedModel and CloseForm call into
        /// it.
        /// </summary>
        private Zalnetra.Core.ZalnetraGui gui;
        /// <summary>
        /// Starts as "default" and is replaced by SetModel; each branch below compares it against
        /// the same five keys.
        /// </summary>
        private string model;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdFinish;
        private System.Windows.Forms.GroupBox grpIpod;
        private System.Windows.Forms.GroupBox grpIpodModel;
        private System.Windows.Forms.ComboBox cmbIpodModel;
        private System.Windows.Forms.WebBrowser webHome;
        private System.Windows.Forms.PictureBox picIpodModel;
        private System.Windows.Forms.Label lblIpodModel1;
        private System.Windows.Forms.Label lblIpodModel3;
        private System.Windows.Forms.Label lblIpodModel2;

        /// <summary>
        /// Leaves gui null, so SaveSelectedModel and CloseForm need the constructor that takes a
        /// ZalnetraGui.
        /// </summary>
        public FirstRunForm()
        {
            InitializeComponent();
            HookEvents();
        }
        /// <summary>
        /// The title handler fires only after a navigation, and only SetModel starts one here, so
        /// gui and model are set before it runs.
        /// </summary>
        public FirstRunForm(Zalnetra.Core.ZalnetraGui zalnetraGui)
        {
            InitializeComponent();
            HookEvents();

            gui = zalnetraGui;
            model = "default";
        }

        public void HookEvents()
        {
            this.webHome.DocumentTitleChanged += new System.EventHandler(this.webHome_DocumentTitleChanged);
        }

        private void webHome_DocumentTitleChanged(object sender, System.EventArgs e)
        {
            if (this.webHome.DocumentTitle == "Zalnetra Converter - First Run")
            {
                this.webHome.Visible = true;
                this.webHome.Dock = System.Windows.Forms.DockStyle.Fill;
            }

            // Expects the URL to end in a query of the form model=key. The part after '?' is split
            // on '=' and its second half is matched against the five keys. A URL without '?'
            // leaves urlParts with one element, and indexing [1] throws.
            if (this.webHome.DocumentTitle == "First Run - 1")
            {
                string url = this.webHome.Url.ToString();
                string address = url;
                string[] urlParts;
                string[] queryParts;

                char[] questionMark = new char[1];
                questionMark[0] = '?';
                urlParts = address.Split(questionMark);
                // Only the stored model key is checked here. A query value outside the five keys
                // leaves the combo box unchanged, and SaveSelectedModel still runs and closes the
                // form.
                if (model == "ipod_5g" || model == "iphone_1g" || model == ModelIpodClassic6G || model == "ipodnano_3g" || model == "ipodtouch_1g")
                {
                    string query = urlParts[1];
                    char[] equalsSign = new char[1];
                    equalsSign[0] = '=';
                    queryParts = query.Split(equalsSign);
                    if (queryParts[0] == "model")
                    {
                        if (queryParts[1] == "ipod_5g")
                        {
                            this.cmbIpodModel.Text = "iPod - 5th Generation";
                        }

                        if (queryParts[1] == "iphone_1g")
                        {
                            this.cmbIpodModel.Text = "iPhone - 1st Generation";
                        }
                        if (queryParts[1] == ModelIpodClassic6G)
                        {
                            this.cmbIpodModel.Text = "iPod classic - 6th Generation";
                        }
                        if (queryParts[1] == "ipodnano_3g")
                        {
                            this.cmbIpodModel.Text = "iPod nano - 3rd Generation";
                        }
                        if (queryParts[1] == "ipodtouch_1g")
                        {
                            this.cmbIpodModel.Text = "iPod touch - 1st Generation";
                        }
                    }
                    SaveSelectedModel();
                }
            }
        }

        private void cmdFinish_Click(object sender, System.EventArgs e)
        {
            SaveSelectedModel();
        }
        /// <summary>
        /// For a known key, the page is loaded and index 1 (the second entry) is preselected, so
        /// the combo box always holds a choice when saving.
        /// </summary>
        public void SetModel(string newModel)
        {
            this.model = newModel;
            if (newModel != "ipod_5g" && newModel != "iphone_1g" && newModel != ModelIpodClassic6G && newModel != "ipodnano_3g" && newModel != "ipodtouch_1g")
            {
                CloseForm();
            }
            if (newModel == "ipod_5g" || newModel == "iphone_1g" || newModel == ModelIpodClassic6G || newModel == "ipodnano_3g" || newModel == "ipodtouch_1g")
            {
                this.webHome.Navigate("http://www.videoconverter.example/software/videoconverter3/" + newModel + "/firstrun/index.php");
                this.grpIpod.Visible = true;
                this.cmbIpodModel.SelectedIndex = 1;
            }
        }
        /// <summary>
        /// Maps the combo box text to a device name and a profile name. If the text matches none of
        /// the entries, both stay empty strings and are passed that way. An unknown model key skips
        /// the GUI call but still closes.
        /// </summary>
        public void SaveSelectedModel()
        {
            if (this.model == "ipod_5g" || this.model == "iphone_1g" || this.model == ModelIpodClassic6G || this.model == "ipodnano_3g" || this.model == "ipodtouch_1g")
            {
                string deviceName = "";
                string profileName = "";
                if (this.cmbIpodModel.Text == "iPod - 5th Generation")
                {
                    deviceName = "iPod_5G";
                    profileName = "H.264 QVGA 768kbps Stereo/128kbps";
                }
                if (this.cmbIpodModel.Text == "iPhone - 1st Generation")
                {
                    deviceName = "iPhone_1G";
                    profileName = "H.264 480x320 768kbps Stereo/128kbps";
                }
                if (this.cmbIpodModel.Text == "iPod classic - 6th Generation")
                {
                    deviceName = "iPodClassic_6G";
                    profileName = "H.264 QVGA 768kbps Stereo/128kbps";
                }
                if (this.cmbIpodModel.Text == "iPod nano - 3rd Generation")
                {
                    deviceName = "iPodNano_3G";
                    profileName = "H.264 QVGA 768kbps Stereo/128kbps";
                }
                if (this.cmbIpodModel.Text == "iPod touch - 1st Generation")
                {
                    deviceName = "iPodTouch_1G";
                    profileName = "H.264 480x320 768kbps Stereo/128kbps";
                }
                this.gui.SetDeviceProfile(deviceName, profileName);
            }
            CloseForm();
        }

        /// <summary>
        /// Needs gui set. It re-enables the GUI before closing so the GUI is usable again once the
        /// form goes.
        /// </summary>
        public void CloseForm()
        {
            this.gui.SetEnabled(true);
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstRunForm));
            this.cmdFinish = new System.Windows.Forms.Button();
            this.grpIpod = new System.Windows.Forms.GroupBox();
            this.grpIpodModel = new System.Windows.Forms.GroupBox();
            this.cmbIpodModel = new System.Windows.Forms.ComboBox();
            this.webHome = new System.Windows.Forms.WebBrowser();
            this.picIpodModel = new System.Windows.Forms.PictureBox();
            this.lblIpodModel1 = new System.Windows.Forms.Label();
            this.lblIpodModel2 = new System.Windows.Forms.Label();
            this.lblIpodModel3 = new System.Windows.Forms.Label();
            this.grpIpod.SuspendLayout();
            this.grpIpodModel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIpodModel)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdFinish
            // 
            this.cmdFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cmdFinish.Location = new System.Drawing.Point(894, 619);
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.Size = new System.Drawing.Size(110, 35);
            this.cmdFinish.TabIndex = 0;
            this.cmdFinish.Text = "Finish";
            this.cmdFinish.UseVisualStyleBackColor = true;
            this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
            // 
            // grpIpod
            // 
            this.grpIpod.Controls.Add(this.grpIpodModel);
            this.grpIpod.Location = new System.Drawing.Point(12, 12);
            this.grpIpod.Name = "grpIpod";
            this.grpIpod.Size = new System.Drawing.Size(717, 436);
            this.grpIpod.TabIndex = 1;
            this.grpIpod.TabStop = false;
            this.grpIpod.Text = "iPod Settings";
            this.grpIpod.Visible = false;
            // 
            // grpIpodModel
            // 
            this.grpIpodModel.Controls.Add(this.lblIpodModel3);
            this.grpIpodModel.Controls.Add(this.lblIpodModel2);
            this.grpIpodModel.Controls.Add(this.lblIpodModel1);
            this.grpIpodModel.Controls.Add(this.picIpodModel);
            this.grpIpodModel.Controls.Add(this.cmbIpodModel);
            this.grpIpodModel.Location = new System.Drawing.Point(6, 19);
            this.grpIpodModel.Name = "grpIpodModel";
            this.grpIpodModel.Size = new System.Drawing.Size(704, 410);
            this.grpIpodModel.TabIndex = 0;
            this.grpIpodModel.TabStop = false;
            this.grpIpodModel.Text = "Pick Your iPod Model";
            // 
            // cmbIpodModel
            // 
            this.cmbIpodModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIpodModel.FormattingEnabled = true;
            this.cmbIpodModel.Items.AddRange(new object[] {
                "iPod classic - 6th Generation",
                "iPod nano - 3rd Generation",
                "iPod touch - 1st Generation",
                "iPhone - 1st Generation",
                "iPod - 5th Generation"});
            this.cmbIpodModel.Location = new System.Drawing.Point(6, 19);
            this.cmbIpodModel.Name = "cmbIpodModel";
            this.cmbIpodModel.Size = new System.Drawing.Size(265, 21);
            this.cmbIpodModel.TabIndex = 2;
            // 
            // webHome
            // 
            this.webHome.Location = new System.Drawing.Point(12, 534);
            this.webHome.MinimumSize = new System.Drawing.Size(20, 20);
            this.webHome.Name = "webHome";
            this.webHome.Size = new System.Drawing.Size(992, 79);
            this.webHome.TabIndex = 2;
            this.webHome.Visible = false;
            // 
            // picIpodModel
            // 
            this.picIpodModel.Image = Zalnetra.Properties.Resources.art;
            this.picIpodModel.Location = new System.Drawing.Point(277, 19);
            this.picIpodModel.Name = "picIpodModel";
            this.picIpodModel.Size = new System.Drawing.Size(420, 384);
            this.picIpodModel.TabIndex = 1;
            this.picIpodModel.TabStop = false;
            // 
            // lblIpodModel1
            // 
            this.lblIpodModel1.Location = new System.Drawing.Point(6, 58);
            this.lblIpodModel1.Name = "lblIpodModel1";
            this.lblIpodModel1.Size = new System.Drawing.Size(265, 33);
            this.lblIpodModel1.TabIndex = 3;
            this.lblIpodModel1.Text = "You must select which iPod you will be watching your videos on. ";
            // 
            // lblIpodModel2
            // 
            this.lblIpodModel2.Location = new System.Drawing.Point(6, 110);
            this.lblIpodModel2.Name = "lblIpodModel2";
            this.lblIpodModel2.Size = new System.Drawing.Size(265, 31);
            this.lblIpodModel2.TabIndex = 4;
            this.lblIpodModel2.Text = "Make sure that you select the correct iPod, as each one is different.";
            // 
            // lblIpodModel3
            // 
            this.lblIpodModel3.Location = new System.Drawing.Point(6, 158);
            this.lblIpodModel3.Name = "lblIpodModel3";
            this.lblIpodModel3.Size = new System.Drawing.Size(265, 31);
            this.lblIpodModel3.TabIndex = 5;
            this.lblIpodModel3.Text = "If you are unsure which iPod you own, refer to the chart on the right.";
            // 
            // FirstRunForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1016, 666);
            this.Controls.Add(this.webHome);
            this.Controls.Add(this.grpIpod);
            this.Controls.Add(this.cmdFinish);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FirstRunForm";
            this.Text = "Initial Setup";
            this.TopMost = true;
            this.grpIpod.ResumeLayout(false);
            this.grpIpodModel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picIpodModel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
