namespace Zalnetra
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public partial class ProfileForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileForm));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.grpGTime = new System.Windows.Forms.GroupBox();
            this.tlpGT = new System.Windows.Forms.TableLayoutPanel();
            this.lblGTPos = new System.Windows.Forms.Label();
            this.txtGTPos = new System.Windows.Forms.TextBox();
            this.lblGTDur = new System.Windows.Forms.Label();
            this.txtGTDur = new System.Windows.Forms.TextBox();
            this.grpGProperties = new System.Windows.Forms.GroupBox();
            this.tlpGP = new System.Windows.Forms.TableLayoutPanel();
            this.txtGPName = new System.Windows.Forms.TextBox();
            this.lblGPEncoder = new System.Windows.Forms.Label();
            this.cmbGPEncoder = new System.Windows.Forms.ComboBox();
            this.lblGPName = new System.Windows.Forms.Label();
            this.tabVideo = new System.Windows.Forms.TabPage();
            this.tabMainVideo = new System.Windows.Forms.TabControl();
            this.tabVideoGen1 = new System.Windows.Forms.TabPage();
            this.grpV1AutoFramerate = new System.Windows.Forms.GroupBox();
            this.tlpV1AutoFramerate = new System.Windows.Forms.TableLayoutPanel();
            this.lblV1AFEnabled = new System.Windows.Forms.Label();
            this.chkV1AFEnabled = new System.Windows.Forms.CheckBox();
            this.grpV1AutoResize = new System.Windows.Forms.GroupBox();
            this.tlpV1AutoResize = new System.Windows.Forms.TableLayoutPanel();
            this.lblV1AEnabled = new System.Windows.Forms.Label();
            this.lblV1AMaxRes = new System.Windows.Forms.Label();
            this.lblV1AMod16 = new System.Windows.Forms.Label();
            this.cmbV1AMaxRes = new System.Windows.Forms.ComboBox();
            this.chkV1AEnabled = new System.Windows.Forms.CheckBox();
            this.chkV1AMod16 = new System.Windows.Forms.CheckBox();
            this.lblV1ATotal = new System.Windows.Forms.Label();
            this.chkV1ATotal = new System.Windows.Forms.CheckBox();
            this.grpV1Resolution = new System.Windows.Forms.GroupBox();
            this.tlbV1Resolution = new System.Windows.Forms.TableLayoutPanel();
            this.lblV1RWidth = new System.Windows.Forms.Label();
            this.lblV1RHeight = new System.Windows.Forms.Label();
            this.lblV1RFramerate = new System.Windows.Forms.Label();
            this.lblV1RAspect = new System.Windows.Forms.Label();
            this.cmbV1RWidth = new System.Windows.Forms.ComboBox();
            this.cmbV1RHeight = new System.Windows.Forms.ComboBox();
            this.cmbV1RAspect = new System.Windows.Forms.ComboBox();
            this.cmbV1RFramerate = new System.Windows.Forms.ComboBox();
            this.grpV1Bitrate = new System.Windows.Forms.GroupBox();
            this.tlpV1Bitrate = new System.Windows.Forms.TableLayoutPanel();
            this.lblV1BMode = new System.Windows.Forms.Label();
            this.lblV1BBitrate = new System.Windows.Forms.Label();
            this.lblV1BQuant = new System.Windows.Forms.Label();
            this.lblV1BQuality = new System.Windows.Forms.Label();
            this.cmbV1BMode = new System.Windows.Forms.ComboBox();
            this.cmbV1BBitrate = new System.Windows.Forms.ComboBox();
            this.txtV1BQuality = new System.Windows.Forms.TextBox();
            this.txtV1BQuant = new System.Windows.Forms.TextBox();
            this.grV1Codec = new System.Windows.Forms.GroupBox();
            this.tlpV1Codec = new System.Windows.Forms.TableLayoutPanel();
            this.cmbV1CCodec = new System.Windows.Forms.ComboBox();
            this.lblV1CCodec = new System.Windows.Forms.Label();
            this.lblV1CProfile = new System.Windows.Forms.Label();
            this.lblV1CLevel = new System.Windows.Forms.Label();
            this.cmbV1CProfile = new System.Windows.Forms.ComboBox();
            this.cmbV1CLevel = new System.Windows.Forms.ComboBox();
            this.tabVideoGen2 = new System.Windows.Forms.TabPage();
            this.grpV2AVS = new System.Windows.Forms.GroupBox();
            this.tlpV2AVS = new System.Windows.Forms.TableLayoutPanel();
            this.chkV2AConvertFPS = new System.Windows.Forms.CheckBox();
            this.txtV2AManualFPS = new System.Windows.Forms.TextBox();
            this.lblV2AConvertFPS = new System.Windows.Forms.Label();
            this.lblV2AManualFPS = new System.Windows.Forms.Label();
            this.chkV2AAutoFPS = new System.Windows.Forms.CheckBox();
            this.chkV2AEnabled = new System.Windows.Forms.CheckBox();
            this.lblV2AAutoFPS = new System.Windows.Forms.Label();
            this.lblV2AEnabled = new System.Windows.Forms.Label();
            this.grpV2MediaFork = new System.Windows.Forms.GroupBox();
            this.tlpV2MediaFork = new System.Windows.Forms.TableLayoutPanel();
            this.label33 = new System.Windows.Forms.Label();
            this.textBox11 = new System.Windows.Forms.TextBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.checkBox15 = new System.Windows.Forms.CheckBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.grpV2Pad = new System.Windows.Forms.GroupBox();
            this.tlpV2Pad = new System.Windows.Forms.TableLayoutPanel();
            this.lblV2PTop = new System.Windows.Forms.Label();
            this.nudV2PRight = new System.Windows.Forms.NumericUpDown();
            this.nudV2PBottom = new System.Windows.Forms.NumericUpDown();
            this.lblV2PBottom = new System.Windows.Forms.Label();
            this.nudV2PTop = new System.Windows.Forms.NumericUpDown();
            this.lblV2PRight = new System.Windows.Forms.Label();
            this.lblV2PLeft = new System.Windows.Forms.Label();
            this.nudV2PLeft = new System.Windows.Forms.NumericUpDown();
            this.grpV2Crop = new System.Windows.Forms.GroupBox();
            this.tlpV2Crop = new System.Windows.Forms.TableLayoutPanel();
            this.lblV2CTop = new System.Windows.Forms.Label();
            this.nudV2CRight = new System.Windows.Forms.NumericUpDown();
            this.nudV2CBottom = new System.Windows.Forms.NumericUpDown();
            this.lblV2CBottom = new System.Windows.Forms.Label();
            this.nudV2CTop = new System.Windows.Forms.NumericUpDown();
            this.lblV2CRight = new System.Windows.Forms.Label();
            this.lblV2CLeft = new System.Windows.Forms.Label();
            this.nudV2CLeft = new System.Windows.Forms.NumericUpDown();
            this.grpV2CLI = new System.Windows.Forms.GroupBox();
            this.txtV2CCLI = new System.Windows.Forms.TextBox();
            this.tabVideoAdv1 = new System.Windows.Forms.TabPage();
            this.grpV3RC = new System.Windows.Forms.GroupBox();
            this.tlpV3RC = new System.Windows.Forms.TableLayoutPanel();
            this.lblV3RMinBitrate = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.lblV3RMaxBitrate = new System.Windows.Forms.Label();
            this.lblV3RBufSize = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label56 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.txtV3RMinBitrate = new System.Windows.Forms.TextBox();
            this.txtV3RMaxBitrate = new System.Windows.Forms.TextBox();
            this.textBox24 = new System.Windows.Forms.TextBox();
            this.textBox25 = new System.Windows.Forms.TextBox();
            this.textBox26 = new System.Windows.Forms.TextBox();
            this.textBox27 = new System.Windows.Forms.TextBox();
            this.txtV3RBufSize = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.textBox29 = new System.Windows.Forms.TextBox();
            this.label60 = new System.Windows.Forms.Label();
            this.grpV3KI = new System.Windows.Forms.GroupBox();
            this.tlpV3KI = new System.Windows.Forms.TableLayoutPanel();
            this.label47 = new System.Windows.Forms.Label();
            this.lblV3KKeyInt = new System.Windows.Forms.Label();
            this.textBox20 = new System.Windows.Forms.TextBox();
            this.txtV3KKeyInt = new System.Windows.Forms.TextBox();
            this.grpV3Misc = new System.Windows.Forms.GroupBox();
            this.tlpV3Misc = new System.Windows.Forms.TableLayoutPanel();
            this.lblV3MThreads = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.txtV3MThreads = new System.Windows.Forms.TextBox();
            this.textBox18 = new System.Windows.Forms.TextBox();
            this.checkBox20 = new System.Windows.Forms.CheckBox();
            this.tabVideoAdv2 = new System.Windows.Forms.TabPage();
            this.grpV4BFrames = new System.Windows.Forms.GroupBox();
            this.tlpV4BFrames = new System.Windows.Forms.TableLayoutPanel();
            this.label67 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.textBox42 = new System.Windows.Forms.TextBox();
            this.checkBox26 = new System.Windows.Forms.CheckBox();
            this.textBox41 = new System.Windows.Forms.TextBox();
            this.comboBox16 = new System.Windows.Forms.ComboBox();
            this.checkBox27 = new System.Windows.Forms.CheckBox();
            this.checkBox28 = new System.Windows.Forms.CheckBox();
            this.checkBox29 = new System.Windows.Forms.CheckBox();
            this.checkBox30 = new System.Windows.Forms.CheckBox();
            this.grpV4Flags = new System.Windows.Forms.GroupBox();
            this.tlpV4Flags = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.grpV4ME = new System.Windows.Forms.GroupBox();
            this.tlpV4ME = new System.Windows.Forms.TableLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.comboBox10 = new System.Windows.Forms.ComboBox();
            this.comboBox11 = new System.Windows.Forms.ComboBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.textBox22 = new System.Windows.Forms.TextBox();
            this.textBox23 = new System.Windows.Forms.TextBox();
            this.tabVideoAdv3 = new System.Windows.Forms.TabPage();
            this.grpV5MO = new System.Windows.Forms.GroupBox();
            this.tlpV5MO1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox24 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox25 = new System.Windows.Forms.CheckBox();
            this.tlpV5MO2 = new System.Windows.Forms.TableLayoutPanel();
            this.label28 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.grpV5QO = new System.Windows.Forms.GroupBox();
            this.tlpV5QO = new System.Windows.Forms.TableLayoutPanel();
            this.label61 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.lblV5QOCABAC = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.textBox39 = new System.Windows.Forms.TextBox();
            this.comboBox12 = new System.Windows.Forms.ComboBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.chkV5QOCABAC = new System.Windows.Forms.CheckBox();
            this.checkBox22 = new System.Windows.Forms.CheckBox();
            this.checkBox23 = new System.Windows.Forms.CheckBox();
            this.grpV5Quant = new System.Windows.Forms.GroupBox();
            this.tlpV5Quant = new System.Windows.Forms.TableLayoutPanel();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.textBox30 = new System.Windows.Forms.TextBox();
            this.textBox31 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.textBox32 = new System.Windows.Forms.TextBox();
            this.textBox33 = new System.Windows.Forms.TextBox();
            this.textBox34 = new System.Windows.Forms.TextBox();
            this.textBox35 = new System.Windows.Forms.TextBox();
            this.textBox38 = new System.Windows.Forms.TextBox();
            this.tabAudio = new System.Windows.Forms.TabPage();
            this.tabMainAudio = new System.Windows.Forms.TabControl();
            this.tabAudioGeneral = new System.Windows.Forms.TabPage();
            this.grpA1CLI = new System.Windows.Forms.GroupBox();
            this.txtA1CCLI = new System.Windows.Forms.TextBox();
            this.grpA1Properties = new System.Windows.Forms.GroupBox();
            this.tlpA1P = new System.Windows.Forms.TableLayoutPanel();
            this.cmbA1PSample = new System.Windows.Forms.ComboBox();
            this.lblA1PMode = new System.Windows.Forms.Label();
            this.lblA1PSample = new System.Windows.Forms.Label();
            this.lblA1PBitrate = new System.Windows.Forms.Label();
            this.lblA1PCodec = new System.Windows.Forms.Label();
            this.lblA1PVolume = new System.Windows.Forms.Label();
            this.cmbA1PCodec = new System.Windows.Forms.ComboBox();
            this.cmbA1PMode = new System.Windows.Forms.ComboBox();
            this.cmbA1PBitrate = new System.Windows.Forms.ComboBox();
            this.txtA1PVolume = new System.Windows.Forms.TextBox();
            this.lblA1PChannels = new System.Windows.Forms.Label();
            this.cmbA1PChannels = new System.Windows.Forms.ComboBox();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsbGeneral = new System.Windows.Forms.ToolStripButton();
            this.tsbVideo = new System.Windows.Forms.ToolStripButton();
            this.tsbAudio = new System.Windows.Forms.ToolStripButton();
            this.tabMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.grpGTime.SuspendLayout();
            this.tlpGT.SuspendLayout();
            this.grpGProperties.SuspendLayout();
            this.tlpGP.SuspendLayout();
            this.tabVideo.SuspendLayout();
            this.tabMainVideo.SuspendLayout();
            this.tabVideoGen1.SuspendLayout();
            this.grpV1AutoFramerate.SuspendLayout();
            this.tlpV1AutoFramerate.SuspendLayout();
            this.grpV1AutoResize.SuspendLayout();
            this.tlpV1AutoResize.SuspendLayout();
            this.grpV1Resolution.SuspendLayout();
            this.tlbV1Resolution.SuspendLayout();
            this.grpV1Bitrate.SuspendLayout();
            this.tlpV1Bitrate.SuspendLayout();
            this.grV1Codec.SuspendLayout();
            this.tlpV1Codec.SuspendLayout();
            this.tabVideoGen2.SuspendLayout();
            this.grpV2AVS.SuspendLayout();
            this.tlpV2AVS.SuspendLayout();
            this.grpV2MediaFork.SuspendLayout();
            this.tlpV2MediaFork.SuspendLayout();
            this.grpV2Pad.SuspendLayout();
            this.tlpV2Pad.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PLeft)).BeginInit();
            this.grpV2Crop.SuspendLayout();
            this.tlpV2Crop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CLeft)).BeginInit();
            this.grpV2CLI.SuspendLayout();
            this.tabVideoAdv1.SuspendLayout();
            this.grpV3RC.SuspendLayout();
            this.tlpV3RC.SuspendLayout();
            this.grpV3KI.SuspendLayout();
            this.tlpV3KI.SuspendLayout();
            this.grpV3Misc.SuspendLayout();
            this.tlpV3Misc.SuspendLayout();
            this.tabVideoAdv2.SuspendLayout();
            this.grpV4BFrames.SuspendLayout();
            this.tlpV4BFrames.SuspendLayout();
            this.grpV4Flags.SuspendLayout();
            this.tlpV4Flags.SuspendLayout();
            this.grpV4ME.SuspendLayout();
            this.tlpV4ME.SuspendLayout();
            this.tabVideoAdv3.SuspendLayout();
            this.grpV5MO.SuspendLayout();
            this.tlpV5MO1.SuspendLayout();
            this.tlpV5MO2.SuspendLayout();
            this.grpV5QO.SuspendLayout();
            this.tlpV5QO.SuspendLayout();
            this.grpV5Quant.SuspendLayout();
            this.tlpV5Quant.SuspendLayout();
            this.tabAudio.SuspendLayout();
            this.tabMainAudio.SuspendLayout();
            this.tabAudioGeneral.SuspendLayout();
            this.grpA1CLI.SuspendLayout();
            this.grpA1Properties.SuspendLayout();
            this.tlpA1P.SuspendLayout();
            this.tsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabGeneral);
            this.tabMain.Controls.Add(this.tabVideo);
            this.tabMain.Controls.Add(this.tabAudio);
            this.tabMain.Location = new System.Drawing.Point(0, 4);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(796, 397);
            this.tabMain.TabIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.BackColor = System.Drawing.Color.White;
            this.tabGeneral.Controls.Add(this.grpGTime);
            this.tabGeneral.Controls.Add(this.grpGProperties);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(788, 371);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            // 
            // grpGTime
            // 
            this.grpGTime.Controls.Add(this.tlpGT);
            this.grpGTime.Location = new System.Drawing.Point(8, 93);
            this.grpGTime.Name = "grpGTime";
            this.grpGTime.Size = new System.Drawing.Size(378, 81);
            this.grpGTime.TabIndex = 53;
            this.grpGTime.TabStop = false;
            this.grpGTime.Text = "Encode Time";
            // 
            // tlpGT
            // 
            this.tlpGT.ColumnCount = 2;
            this.tlpGT.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGT.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGT.Controls.Add(this.lblGTPos, 0, 0);
            this.tlpGT.Controls.Add(this.txtGTPos, 1, 0);
            this.tlpGT.Controls.Add(this.lblGTDur, 0, 1);
            this.tlpGT.Controls.Add(this.txtGTDur, 1, 1);
            this.tlpGT.Location = new System.Drawing.Point(6, 19);
            this.tlpGT.Name = "tlpGT";
            this.tlpGT.RowCount = 2;
            this.tlpGT.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpGT.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpGT.Size = new System.Drawing.Size(366, 51);
            this.tlpGT.TabIndex = 44;
            // 
            // lblGTPos
            // 
            this.lblGTPos.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGTPos.AutoSize = true;
            this.lblGTPos.Location = new System.Drawing.Point(3, 6);
            this.lblGTPos.Name = "lblGTPos";
            this.lblGTPos.Size = new System.Drawing.Size(97, 13);
            this.lblGTPos.TabIndex = 22;
            this.lblGTPos.Text = "Starting Position (s)";
            // 
            // txtGTPos
            // 
            this.txtGTPos.Location = new System.Drawing.Point(118, 3);
            this.txtGTPos.Name = "txtGTPos";
            this.txtGTPos.Size = new System.Drawing.Size(52, 20);
            this.txtGTPos.TabIndex = 17;
            // 
            // lblGTDur
            // 
            this.lblGTDur.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGTDur.AutoSize = true;
            this.lblGTDur.Location = new System.Drawing.Point(3, 31);
            this.lblGTDur.Name = "lblGTDur";
            this.lblGTDur.Size = new System.Drawing.Size(109, 13);
            this.lblGTDur.TabIndex = 23;
            this.lblGTDur.Text = "Encoding Duration (s)";
            // 
            // txtGTDur
            // 
            this.txtGTDur.Location = new System.Drawing.Point(118, 28);
            this.txtGTDur.Name = "txtGTDur";
            this.txtGTDur.Size = new System.Drawing.Size(52, 20);
            this.txtGTDur.TabIndex = 18;
            // 
            // grpGProperties
            // 
            this.grpGProperties.Controls.Add(this.tlpGP);
            this.grpGProperties.Location = new System.Drawing.Point(8, 6);
            this.grpGProperties.Name = "grpGProperties";
            this.grpGProperties.Size = new System.Drawing.Size(378, 81);
            this.grpGProperties.TabIndex = 3;
            this.grpGProperties.TabStop = false;
            this.grpGProperties.Text = "General Properties";
            // 
            // tlpGP
            // 
            this.tlpGP.ColumnCount = 2;
            this.tlpGP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGP.Controls.Add(this.txtGPName, 1, 0);
            this.tlpGP.Controls.Add(this.lblGPEncoder, 0, 1);
            this.tlpGP.Controls.Add(this.cmbGPEncoder, 1, 1);
            this.tlpGP.Controls.Add(this.lblGPName, 0, 0);
            this.tlpGP.Location = new System.Drawing.Point(6, 19);
            this.tlpGP.Name = "tlpGP";
            this.tlpGP.RowCount = 2;
            this.tlpGP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpGP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpGP.Size = new System.Drawing.Size(366, 52);
            this.tlpGP.TabIndex = 11;
            // 
            // txtGPName
            // 
            this.txtGPName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtGPName.Location = new System.Drawing.Point(56, 3);
            this.txtGPName.Name = "txtGPName";
            this.txtGPName.Size = new System.Drawing.Size(307, 20);
            this.txtGPName.TabIndex = 1;
            // 
            // lblGPEncoder
            // 
            this.lblGPEncoder.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGPEncoder.AutoSize = true;
            this.lblGPEncoder.Location = new System.Drawing.Point(3, 32);
            this.lblGPEncoder.Name = "lblGPEncoder";
            this.lblGPEncoder.Size = new System.Drawing.Size(47, 13);
            this.lblGPEncoder.TabIndex = 8;
            this.lblGPEncoder.Text = "Encoder";
            // 
            // cmbGPEncoder
            // 
            this.cmbGPEncoder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbGPEncoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGPEncoder.FormattingEnabled = true;
            this.cmbGPEncoder.Location = new System.Drawing.Point(56, 29);
            this.cmbGPEncoder.Name = "cmbGPEncoder";
            this.cmbGPEncoder.Size = new System.Drawing.Size(307, 21);
            this.cmbGPEncoder.TabIndex = 5;
            // 
            // lblGPName
            // 
            this.lblGPName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGPName.AutoSize = true;
            this.lblGPName.Location = new System.Drawing.Point(3, 6);
            this.lblGPName.Name = "lblGPName";
            this.lblGPName.Size = new System.Drawing.Size(35, 13);
            this.lblGPName.TabIndex = 7;
            this.lblGPName.Text = "Name";
            // 
            // tabVideo
            // 
            this.tabVideo.BackColor = System.Drawing.Color.White;
            this.tabVideo.Controls.Add(this.tabMainVideo);
            this.tabVideo.Location = new System.Drawing.Point(4, 22);
            this.tabVideo.Name = "tabVideo";
            this.tabVideo.Padding = new System.Windows.Forms.Padding(3);
            this.tabVideo.Size = new System.Drawing.Size(788, 371);
            this.tabVideo.TabIndex = 1;
            this.tabVideo.Text = "Video";
            // 
            // tabMainVideo
            // 
            this.tabMainVideo.Controls.Add(this.tabVideoGen1);
            this.tabMainVideo.Controls.Add(this.tabVideoGen2);
            this.tabMainVideo.Controls.Add(this.tabVideoAdv1);
            this.tabMainVideo.Controls.Add(this.tabVideoAdv2);
            this.tabMainVideo.Controls.Add(this.tabVideoAdv3);
            this.tabMainVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMainVideo.Location = new System.Drawing.Point(3, 3);
            this.tabMainVideo.Name = "tabMainVideo";
            this.tabMainVideo.SelectedIndex = 0;
            this.tabMainVideo.Size = new System.Drawing.Size(782, 365);
            this.tabMainVideo.TabIndex = 0;
            // 
            // tabVideoGen1
            // 
            this.tabVideoGen1.BackColor = System.Drawing.Color.White;
            this.tabVideoGen1.Controls.Add(this.grpV1AutoFramerate);
            this.tabVideoGen1.Controls.Add(this.grpV1AutoResize);
            this.tabVideoGen1.Controls.Add(this.grpV1Resolution);
            this.tabVideoGen1.Controls.Add(this.grpV1Bitrate);
            this.tabVideoGen1.Controls.Add(this.grV1Codec);
            this.tabVideoGen1.Location = new System.Drawing.Point(4, 22);
            this.tabVideoGen1.Name = "tabVideoGen1";
            this.tabVideoGen1.Padding = new System.Windows.Forms.Padding(3);
            this.tabVideoGen1.Size = new System.Drawing.Size(774, 339);
            this.tabVideoGen1.TabIndex = 0;
            this.tabVideoGen1.Text = "General";
            // 
            // grpV1AutoFramerate
            // 
            this.grpV1AutoFramerate.Controls.Add(this.tlpV1AutoFramerate);
            this.grpV1AutoFramerate.Location = new System.Drawing.Point(390, 278);
            this.grpV1AutoFramerate.Name = "grpV1AutoFramerate";
            this.grpV1AutoFramerate.Size = new System.Drawing.Size(378, 54);
            this.grpV1AutoFramerate.TabIndex = 55;
            this.grpV1AutoFramerate.TabStop = false;
            this.grpV1AutoFramerate.Text = "AutoFramerate";
            // 
            // tlpV1AutoFramerate
            // 
            this.tlpV1AutoFramerate.ColumnCount = 2;
            this.tlpV1AutoFramerate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV1AutoFramerate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV1AutoFramerate.Controls.Add(this.lblV1AFEnabled, 0, 0);
            this.tlpV1AutoFramerate.Controls.Add(this.chkV1AFEnabled, 1, 0);
            this.tlpV1AutoFramerate.Location = new System.Drawing.Point(6, 19);
            this.tlpV1AutoFramerate.Name = "tlpV1AutoFramerate";
            this.tlpV1AutoFramerate.RowCount = 1;
            this.tlpV1AutoFramerate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlpV1AutoFramerate.Size = new System.Drawing.Size(366, 27);
            this.tlpV1AutoFramerate.TabIndex = 46;
            // 
            // lblV1AFEnabled
            // 
            this.lblV1AFEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1AFEnabled.AutoSize = true;
            this.lblV1AFEnabled.Location = new System.Drawing.Point(3, 7);
            this.lblV1AFEnabled.Name = "lblV1AFEnabled";
            this.lblV1AFEnabled.Size = new System.Drawing.Size(46, 13);
            this.lblV1AFEnabled.TabIndex = 22;
            this.lblV1AFEnabled.Text = "Enabled";
            // 
            // chkV1AFEnabled
            // 
            this.chkV1AFEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV1AFEnabled.AutoSize = true;
            this.chkV1AFEnabled.Location = new System.Drawing.Point(55, 6);
            this.chkV1AFEnabled.Name = "chkV1AFEnabled";
            this.chkV1AFEnabled.Size = new System.Drawing.Size(15, 14);
            this.chkV1AFEnabled.TabIndex = 23;
            this.chkV1AFEnabled.UseVisualStyleBackColor = true;
            // 
            // grpV1AutoResize
            // 
            this.grpV1AutoResize.Controls.Add(this.tlpV1AutoResize);
            this.grpV1AutoResize.Location = new System.Drawing.Point(390, 142);
            this.grpV1AutoResize.Name = "grpV1AutoResize";
            this.grpV1AutoResize.Size = new System.Drawing.Size(378, 130);
            this.grpV1AutoResize.TabIndex = 54;
            this.grpV1AutoResize.TabStop = false;
            this.grpV1AutoResize.Text = "AutoResize";
            // 
            // tlpV1AutoResize
            // 
            this.tlpV1AutoResize.ColumnCount = 2;
            this.tlpV1AutoResize.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV1AutoResize.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV1AutoResize.Controls.Add(this.lblV1AEnabled, 0, 0);
            this.tlpV1AutoResize.Controls.Add(this.lblV1AMaxRes, 0, 1);
            this.tlpV1AutoResize.Controls.Add(this.lblV1AMod16, 0, 2);
            this.tlpV1AutoResize.Controls.Add(this.cmbV1AMaxRes, 1, 1);
            this.tlpV1AutoResize.Controls.Add(this.chkV1AEnabled, 1, 0);
            this.tlpV1AutoResize.Controls.Add(this.chkV1AMod16, 1, 2);
            this.tlpV1AutoResize.Controls.Add(this.lblV1ATotal, 0, 3);
            this.tlpV1AutoResize.Controls.Add(this.chkV1ATotal, 1, 3);
            this.tlpV1AutoResize.Location = new System.Drawing.Point(6, 19);
            this.tlpV1AutoResize.Name = "tlpV1AutoResize";
            this.tlpV1AutoResize.RowCount = 4;
            this.tlpV1AutoResize.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1AutoResize.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1AutoResize.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1AutoResize.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV1AutoResize.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV1AutoResize.Size = new System.Drawing.Size(366, 101);
            this.tlpV1AutoResize.TabIndex = 46;
            // 
            // lblV1AEnabled
            // 
            this.lblV1AEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1AEnabled.AutoSize = true;
            this.lblV1AEnabled.Location = new System.Drawing.Point(3, 6);
            this.lblV1AEnabled.Name = "lblV1AEnabled";
            this.lblV1AEnabled.Size = new System.Drawing.Size(46, 13);
            this.lblV1AEnabled.TabIndex = 22;
            this.lblV1AEnabled.Text = "Enabled";
            // 
            // lblV1AMaxRes
            // 
            this.lblV1AMaxRes.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1AMaxRes.AutoSize = true;
            this.lblV1AMaxRes.Location = new System.Drawing.Point(3, 31);
            this.lblV1AMaxRes.Name = "lblV1AMaxRes";
            this.lblV1AMaxRes.Size = new System.Drawing.Size(80, 13);
            this.lblV1AMaxRes.TabIndex = 23;
            this.lblV1AMaxRes.Text = "Max Resolution";
            // 
            // lblV1AMod16
            // 
            this.lblV1AMod16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1AMod16.AutoSize = true;
            this.lblV1AMod16.Location = new System.Drawing.Point(3, 56);
            this.lblV1AMod16.Name = "lblV1AMod16";
            this.lblV1AMod16.Size = new System.Drawing.Size(63, 13);
            this.lblV1AMod16.TabIndex = 24;
            this.lblV1AMod16.Text = "Mod16 Size";
            // 
            // cmbV1AMaxRes
            // 
            this.cmbV1AMaxRes.FormattingEnabled = true;
            this.cmbV1AMaxRes.Location = new System.Drawing.Point(89, 28);
            this.cmbV1AMaxRes.Name = "cmbV1AMaxRes";
            this.cmbV1AMaxRes.Size = new System.Drawing.Size(90, 21);
            this.cmbV1AMaxRes.TabIndex = 47;
            // 
            // chkV1AEnabled
            // 
            this.chkV1AEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV1AEnabled.AutoSize = true;
            this.chkV1AEnabled.Location = new System.Drawing.Point(89, 5);
            this.chkV1AEnabled.Name = "chkV1AEnabled";
            this.chkV1AEnabled.Size = new System.Drawing.Size(15, 14);
            this.chkV1AEnabled.TabIndex = 48;
            this.chkV1AEnabled.UseVisualStyleBackColor = true;
            // 
            // chkV1AMod16
            // 
            this.chkV1AMod16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV1AMod16.AutoSize = true;
            this.chkV1AMod16.Location = new System.Drawing.Point(89, 55);
            this.chkV1AMod16.Name = "chkV1AMod16";
            this.chkV1AMod16.Size = new System.Drawing.Size(15, 14);
            this.chkV1AMod16.TabIndex = 49;
            this.chkV1AMod16.UseVisualStyleBackColor = true;
            // 
            // lblV1ATotal
            // 
            this.lblV1ATotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1ATotal.AutoSize = true;
            this.lblV1ATotal.Location = new System.Drawing.Point(3, 81);
            this.lblV1ATotal.Name = "lblV1ATotal";
            this.lblV1ATotal.Size = new System.Drawing.Size(61, 13);
            this.lblV1ATotal.TabIndex = 51;
            this.lblV1ATotal.Text = "Total Pixels";
            // 
            // chkV1ATotal
            // 
            this.chkV1ATotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV1ATotal.AutoSize = true;
            this.chkV1ATotal.Location = new System.Drawing.Point(89, 81);
            this.chkV1ATotal.Name = "chkV1ATotal";
            this.chkV1ATotal.Size = new System.Drawing.Size(15, 14);
            this.chkV1ATotal.TabIndex = 52;
            this.chkV1ATotal.UseVisualStyleBackColor = true;
            // 
            // grpV1Resolution
            // 
            this.grpV1Resolution.Controls.Add(this.tlbV1Resolution);
            this.grpV1Resolution.Location = new System.Drawing.Point(390, 6);
            this.grpV1Resolution.Name = "grpV1Resolution";
            this.grpV1Resolution.Size = new System.Drawing.Size(378, 130);
            this.grpV1Resolution.TabIndex = 53;
            this.grpV1Resolution.TabStop = false;
            this.grpV1Resolution.Text = "Resolution";
            // 
            // tlbV1Resolution
            // 
            this.tlbV1Resolution.ColumnCount = 2;
            this.tlbV1Resolution.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlbV1Resolution.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlbV1Resolution.Controls.Add(this.lblV1RWidth, 0, 0);
            this.tlbV1Resolution.Controls.Add(this.lblV1RHeight, 0, 1);
            this.tlbV1Resolution.Controls.Add(this.lblV1RFramerate, 0, 3);
            this.tlbV1Resolution.Controls.Add(this.lblV1RAspect, 0, 2);
            this.tlbV1Resolution.Controls.Add(this.cmbV1RWidth, 1, 0);
            this.tlbV1Resolution.Controls.Add(this.cmbV1RHeight, 1, 1);
            this.tlbV1Resolution.Controls.Add(this.cmbV1RAspect, 1, 2);
            this.tlbV1Resolution.Controls.Add(this.cmbV1RFramerate, 1, 3);
            this.tlbV1Resolution.Location = new System.Drawing.Point(6, 19);
            this.tlbV1Resolution.Name = "tlbV1Resolution";
            this.tlbV1Resolution.RowCount = 4;
            this.tlbV1Resolution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlbV1Resolution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlbV1Resolution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlbV1Resolution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlbV1Resolution.Size = new System.Drawing.Size(366, 102);
            this.tlbV1Resolution.TabIndex = 44;
            // 
            // lblV1RWidth
            // 
            this.lblV1RWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1RWidth.AutoSize = true;
            this.lblV1RWidth.Location = new System.Drawing.Point(3, 6);
            this.lblV1RWidth.Name = "lblV1RWidth";
            this.lblV1RWidth.Size = new System.Drawing.Size(35, 13);
            this.lblV1RWidth.TabIndex = 22;
            this.lblV1RWidth.Text = "Width";
            // 
            // lblV1RHeight
            // 
            this.lblV1RHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1RHeight.AutoSize = true;
            this.lblV1RHeight.Location = new System.Drawing.Point(3, 31);
            this.lblV1RHeight.Name = "lblV1RHeight";
            this.lblV1RHeight.Size = new System.Drawing.Size(38, 13);
            this.lblV1RHeight.TabIndex = 23;
            this.lblV1RHeight.Text = "Height";
            // 
            // lblV1RFramerate
            // 
            this.lblV1RFramerate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1RFramerate.AutoSize = true;
            this.lblV1RFramerate.Location = new System.Drawing.Point(3, 82);
            this.lblV1RFramerate.Name = "lblV1RFramerate";
            this.lblV1RFramerate.Size = new System.Drawing.Size(54, 13);
            this.lblV1RFramerate.TabIndex = 25;
            this.lblV1RFramerate.Text = "Framerate";
            // 
            // lblV1RAspect
            // 
            this.lblV1RAspect.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1RAspect.AutoSize = true;
            this.lblV1RAspect.Location = new System.Drawing.Point(3, 56);
            this.lblV1RAspect.Name = "lblV1RAspect";
            this.lblV1RAspect.Size = new System.Drawing.Size(68, 13);
            this.lblV1RAspect.TabIndex = 24;
            this.lblV1RAspect.Text = "Aspect Ratio";
            // 
            // cmbV1RWidth
            // 
            this.cmbV1RWidth.FormattingEnabled = true;
            this.cmbV1RWidth.Location = new System.Drawing.Point(77, 3);
            this.cmbV1RWidth.Name = "cmbV1RWidth";
            this.cmbV1RWidth.Size = new System.Drawing.Size(66, 21);
            this.cmbV1RWidth.TabIndex = 26;
            // 
            // cmbV1RHeight
            // 
            this.cmbV1RHeight.FormattingEnabled = true;
            this.cmbV1RHeight.Location = new System.Drawing.Point(77, 28);
            this.cmbV1RHeight.Name = "cmbV1RHeight";
            this.cmbV1RHeight.Size = new System.Drawing.Size(66, 21);
            this.cmbV1RHeight.TabIndex = 27;
            // 
            // cmbV1RAspect
            // 
            this.cmbV1RAspect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbV1RAspect.FormattingEnabled = true;
            this.cmbV1RAspect.Location = new System.Drawing.Point(77, 53);
            this.cmbV1RAspect.Name = "cmbV1RAspect";
            this.cmbV1RAspect.Size = new System.Drawing.Size(66, 21);
            this.cmbV1RAspect.TabIndex = 28;
            // 
            // cmbV1RFramerate
            // 
            this.cmbV1RFramerate.FormattingEnabled = true;
            this.cmbV1RFramerate.Location = new System.Drawing.Point(77, 78);
            this.cmbV1RFramerate.Name = "cmbV1RFramerate";
            this.cmbV1RFramerate.Size = new System.Drawing.Size(66, 21);
            this.cmbV1RFramerate.TabIndex = 29;
            // 
            // grpV1Bitrate
            // 
            this.grpV1Bitrate.Controls.Add(this.tlpV1Bitrate);
            this.grpV1Bitrate.Location = new System.Drawing.Point(6, 142);
            this.grpV1Bitrate.Name = "grpV1Bitrate";
            this.grpV1Bitrate.Size = new System.Drawing.Size(378, 130);
            this.grpV1Bitrate.TabIndex = 48;
            this.grpV1Bitrate.TabStop = false;
            this.grpV1Bitrate.Text = "Bitrate";
            // 
            // tlpV1Bitrate
            // 
            this.tlpV1Bitrate.ColumnCount = 2;
            this.tlpV1Bitrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV1Bitrate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV1Bitrate.Controls.Add(this.lblV1BMode, 0, 0);
            this.tlpV1Bitrate.Controls.Add(this.lblV1BBitrate, 0, 1);
            this.tlpV1Bitrate.Controls.Add(this.lblV1BQuant, 0, 3);
            this.tlpV1Bitrate.Controls.Add(this.lblV1BQuality, 0, 2);
            this.tlpV1Bitrate.Controls.Add(this.cmbV1BMode, 1, 0);
            this.tlpV1Bitrate.Controls.Add(this.cmbV1BBitrate, 1, 1);
            this.tlpV1Bitrate.Controls.Add(this.txtV1BQuality, 1, 2);
            this.tlpV1Bitrate.Controls.Add(this.txtV1BQuant, 1, 3);
            this.tlpV1Bitrate.Location = new System.Drawing.Point(6, 19);
            this.tlpV1Bitrate.Name = "tlpV1Bitrate";
            this.tlpV1Bitrate.RowCount = 4;
            this.tlpV1Bitrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Bitrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Bitrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Bitrate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Bitrate.Size = new System.Drawing.Size(366, 102);
            this.tlpV1Bitrate.TabIndex = 44;
            // 
            // lblV1BMode
            // 
            this.lblV1BMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1BMode.AutoSize = true;
            this.lblV1BMode.Location = new System.Drawing.Point(3, 6);
            this.lblV1BMode.Name = "lblV1BMode";
            this.lblV1BMode.Size = new System.Drawing.Size(34, 13);
            this.lblV1BMode.TabIndex = 22;
            this.lblV1BMode.Text = "Mode";
            // 
            // lblV1BBitrate
            // 
            this.lblV1BBitrate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1BBitrate.AutoSize = true;
            this.lblV1BBitrate.Location = new System.Drawing.Point(3, 31);
            this.lblV1BBitrate.Name = "lblV1BBitrate";
            this.lblV1BBitrate.Size = new System.Drawing.Size(69, 13);
            this.lblV1BBitrate.TabIndex = 23;
            this.lblV1BBitrate.Text = "Bitrate (kbps)";
            // 
            // lblV1BQuant
            // 
            this.lblV1BQuant.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1BQuant.AutoSize = true;
            this.lblV1BQuant.Location = new System.Drawing.Point(3, 82);
            this.lblV1BQuant.Name = "lblV1BQuant";
            this.lblV1BQuant.Size = new System.Drawing.Size(52, 13);
            this.lblV1BQuant.TabIndex = 25;
            this.lblV1BQuant.Text = "Quantizer";
            this.lblV1BQuant.Visible = false;
            // 
            // lblV1BQuality
            // 
            this.lblV1BQuality.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1BQuality.AutoSize = true;
            this.lblV1BQuality.Location = new System.Drawing.Point(3, 56);
            this.lblV1BQuality.Name = "lblV1BQuality";
            this.lblV1BQuality.Size = new System.Drawing.Size(39, 13);
            this.lblV1BQuality.TabIndex = 24;
            this.lblV1BQuality.Text = "Quality";
            this.lblV1BQuality.Visible = false;
            // 
            // cmbV1BMode
            // 
            this.cmbV1BMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbV1BMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbV1BMode.FormattingEnabled = true;
            this.cmbV1BMode.Location = new System.Drawing.Point(78, 3);
            this.cmbV1BMode.Name = "cmbV1BMode";
            this.cmbV1BMode.Size = new System.Drawing.Size(285, 21);
            this.cmbV1BMode.TabIndex = 26;
            // 
            // cmbV1BBitrate
            // 
            this.cmbV1BBitrate.FormattingEnabled = true;
            this.cmbV1BBitrate.Location = new System.Drawing.Point(78, 28);
            this.cmbV1BBitrate.Name = "cmbV1BBitrate";
            this.cmbV1BBitrate.Size = new System.Drawing.Size(65, 21);
            this.cmbV1BBitrate.TabIndex = 27;
            // 
            // txtV1BQuality
            // 
            this.txtV1BQuality.Location = new System.Drawing.Point(78, 53);
            this.txtV1BQuality.Name = "txtV1BQuality";
            this.txtV1BQuality.Size = new System.Drawing.Size(65, 20);
            this.txtV1BQuality.TabIndex = 28;
            this.txtV1BQuality.Visible = false;
            // 
            // txtV1BQuant
            // 
            this.txtV1BQuant.Location = new System.Drawing.Point(78, 78);
            this.txtV1BQuant.Name = "txtV1BQuant";
            this.txtV1BQuant.Size = new System.Drawing.Size(65, 20);
            this.txtV1BQuant.TabIndex = 29;
            this.txtV1BQuant.Visible = false;
            // 
            // grV1Codec
            // 
            this.grV1Codec.Controls.Add(this.tlpV1Codec);
            this.grV1Codec.Location = new System.Drawing.Point(6, 6);
            this.grV1Codec.Name = "grV1Codec";
            this.grV1Codec.Size = new System.Drawing.Size(378, 130);
            this.grV1Codec.TabIndex = 46;
            this.grV1Codec.TabStop = false;
            this.grV1Codec.Text = "Codec";
            // 
            // tlpV1Codec
            // 
            this.tlpV1Codec.ColumnCount = 2;
            this.tlpV1Codec.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV1Codec.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV1Codec.Controls.Add(this.cmbV1CCodec, 1, 0);
            this.tlpV1Codec.Controls.Add(this.lblV1CCodec, 0, 0);
            this.tlpV1Codec.Controls.Add(this.lblV1CProfile, 0, 1);
            this.tlpV1Codec.Controls.Add(this.lblV1CLevel, 0, 2);
            this.tlpV1Codec.Controls.Add(this.cmbV1CProfile, 1, 1);
            this.tlpV1Codec.Controls.Add(this.cmbV1CLevel, 1, 2);
            this.tlpV1Codec.Location = new System.Drawing.Point(6, 19);
            this.tlpV1Codec.Name = "tlpV1Codec";
            this.tlpV1Codec.RowCount = 3;
            this.tlpV1Codec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Codec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Codec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV1Codec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV1Codec.Size = new System.Drawing.Size(366, 77);
            this.tlpV1Codec.TabIndex = 46;
            // 
            // cmbV1CCodec
            // 
            this.cmbV1CCodec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbV1CCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbV1CCodec.FormattingEnabled = true;
            this.cmbV1CCodec.Location = new System.Drawing.Point(77, 3);
            this.cmbV1CCodec.Name = "cmbV1CCodec";
            this.cmbV1CCodec.Size = new System.Drawing.Size(286, 21);
            this.cmbV1CCodec.TabIndex = 47;
            this.cmbV1CCodec.SelectedIndexChanged += new System.EventHandler(this.cmbV1CCodec_SelectedIndexChanged);
            // 
            // lblV1CCodec
            // 
            this.lblV1CCodec.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1CCodec.AutoSize = true;
            this.lblV1CCodec.Location = new System.Drawing.Point(3, 6);
            this.lblV1CCodec.Name = "lblV1CCodec";
            this.lblV1CCodec.Size = new System.Drawing.Size(68, 13);
            this.lblV1CCodec.TabIndex = 22;
            this.lblV1CCodec.Text = "Video Codec";
            // 
            // lblV1CProfile
            // 
            this.lblV1CProfile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1CProfile.AutoSize = true;
            this.lblV1CProfile.Location = new System.Drawing.Point(3, 31);
            this.lblV1CProfile.Name = "lblV1CProfile";
            this.lblV1CProfile.Size = new System.Drawing.Size(36, 13);
            this.lblV1CProfile.TabIndex = 23;
            this.lblV1CProfile.Text = "Profile";
            // 
            // lblV1CLevel
            // 
            this.lblV1CLevel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV1CLevel.AutoSize = true;
            this.lblV1CLevel.Location = new System.Drawing.Point(3, 57);
            this.lblV1CLevel.Name = "lblV1CLevel";
            this.lblV1CLevel.Size = new System.Drawing.Size(33, 13);
            this.lblV1CLevel.TabIndex = 24;
            this.lblV1CLevel.Text = "Level";
            // 
            // cmbV1CProfile
            // 
            this.cmbV1CProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbV1CProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbV1CProfile.FormattingEnabled = true;
            this.cmbV1CProfile.Location = new System.Drawing.Point(77, 28);
            this.cmbV1CProfile.Name = "cmbV1CProfile";
            this.cmbV1CProfile.Size = new System.Drawing.Size(286, 21);
            this.cmbV1CProfile.TabIndex = 48;
            // 
            // cmbV1CLevel
            // 
            this.cmbV1CLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbV1CLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbV1CLevel.FormattingEnabled = true;
            this.cmbV1CLevel.Location = new System.Drawing.Point(77, 53);
            this.cmbV1CLevel.Name = "cmbV1CLevel";
            this.cmbV1CLevel.Size = new System.Drawing.Size(286, 21);
            this.cmbV1CLevel.TabIndex = 49;
            this.cmbV1CLevel.SelectedIndexChanged += new System.EventHandler(this.cmbV1CLevel_SelectedIndexChanged);
            // 
            // tabVideoGen2
            // 
            this.tabVideoGen2.BackColor = System.Drawing.Color.White;
            this.tabVideoGen2.Controls.Add(this.grpV2AVS);
            this.tabVideoGen2.Controls.Add(this.grpV2MediaFork);
            this.tabVideoGen2.Controls.Add(this.grpV2Pad);
            this.tabVideoGen2.Controls.Add(this.grpV2Crop);
            this.tabVideoGen2.Controls.Add(this.grpV2CLI);
            this.tabVideoGen2.Location = new System.Drawing.Point(4, 22);
            this.tabVideoGen2.Name = "tabVideoGen2";
            this.tabVideoGen2.Size = new System.Drawing.Size(774, 339);
            this.tabVideoGen2.TabIndex = 3;
            this.tabVideoGen2.Text = "General 2";
            // 
            // grpV2AVS
            // 
            this.grpV2AVS.Controls.Add(this.tlpV2AVS);
            this.grpV2AVS.Location = new System.Drawing.Point(390, 6);
            this.grpV2AVS.Name = "grpV2AVS";
            this.grpV2AVS.Size = new System.Drawing.Size(378, 130);
            this.grpV2AVS.TabIndex = 53;
            this.grpV2AVS.TabStop = false;
            this.grpV2AVS.Text = "AviSynth";
            // 
            // tlpV2AVS
            // 
            this.tlpV2AVS.ColumnCount = 2;
            this.tlpV2AVS.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV2AVS.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 293F));
            this.tlpV2AVS.Controls.Add(this.chkV2AConvertFPS, 1, 3);
            this.tlpV2AVS.Controls.Add(this.txtV2AManualFPS, 1, 2);
            this.tlpV2AVS.Controls.Add(this.lblV2AConvertFPS, 0, 3);
            this.tlpV2AVS.Controls.Add(this.lblV2AManualFPS, 0, 2);
            this.tlpV2AVS.Controls.Add(this.chkV2AAutoFPS, 1, 1);
            this.tlpV2AVS.Controls.Add(this.chkV2AEnabled, 1, 0);
            this.tlpV2AVS.Controls.Add(this.lblV2AAutoFPS, 0, 1);
            this.tlpV2AVS.Controls.Add(this.lblV2AEnabled, 0, 0);
            this.tlpV2AVS.Location = new System.Drawing.Point(6, 19);
            this.tlpV2AVS.Name = "tlpV2AVS";
            this.tlpV2AVS.RowCount = 4;
            this.tlpV2AVS.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2AVS.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2AVS.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2AVS.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpV2AVS.Size = new System.Drawing.Size(364, 102);
            this.tlpV2AVS.TabIndex = 41;
            // 
            // chkV2AConvertFPS
            // 
            this.chkV2AConvertFPS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV2AConvertFPS.AutoSize = true;
            this.chkV2AConvertFPS.Location = new System.Drawing.Point(74, 83);
            this.chkV2AConvertFPS.Name = "chkV2AConvertFPS";
            this.chkV2AConvertFPS.Size = new System.Drawing.Size(15, 14);
            this.chkV2AConvertFPS.TabIndex = 21;
            this.chkV2AConvertFPS.UseVisualStyleBackColor = true;
            // 
            // txtV2AManualFPS
            // 
            this.txtV2AManualFPS.Location = new System.Drawing.Point(74, 54);
            this.txtV2AManualFPS.Name = "txtV2AManualFPS";
            this.txtV2AManualFPS.Size = new System.Drawing.Size(59, 20);
            this.txtV2AManualFPS.TabIndex = 15;
            // 
            // lblV2AConvertFPS
            // 
            this.lblV2AConvertFPS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2AConvertFPS.AutoSize = true;
            this.lblV2AConvertFPS.Location = new System.Drawing.Point(3, 83);
            this.lblV2AConvertFPS.Name = "lblV2AConvertFPS";
            this.lblV2AConvertFPS.Size = new System.Drawing.Size(64, 13);
            this.lblV2AConvertFPS.TabIndex = 12;
            this.lblV2AConvertFPS.Text = "ConvertFPS";
            // 
            // lblV2AManualFPS
            // 
            this.lblV2AManualFPS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2AManualFPS.AutoSize = true;
            this.lblV2AManualFPS.Location = new System.Drawing.Point(3, 57);
            this.lblV2AManualFPS.Name = "lblV2AManualFPS";
            this.lblV2AManualFPS.Size = new System.Drawing.Size(65, 13);
            this.lblV2AManualFPS.TabIndex = 8;
            this.lblV2AManualFPS.Text = "Manual FPS";
            // 
            // chkV2AAutoFPS
            // 
            this.chkV2AAutoFPS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV2AAutoFPS.AutoSize = true;
            this.chkV2AAutoFPS.Location = new System.Drawing.Point(74, 31);
            this.chkV2AAutoFPS.Name = "chkV2AAutoFPS";
            this.chkV2AAutoFPS.Size = new System.Drawing.Size(15, 14);
            this.chkV2AAutoFPS.TabIndex = 20;
            this.chkV2AAutoFPS.UseVisualStyleBackColor = true;
            // 
            // chkV2AEnabled
            // 
            this.chkV2AEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV2AEnabled.AutoSize = true;
            this.chkV2AEnabled.Location = new System.Drawing.Point(74, 6);
            this.chkV2AEnabled.Name = "chkV2AEnabled";
            this.chkV2AEnabled.Size = new System.Drawing.Size(15, 14);
            this.chkV2AEnabled.TabIndex = 22;
            this.chkV2AEnabled.UseVisualStyleBackColor = true;
            // 
            // lblV2AAutoFPS
            // 
            this.lblV2AAutoFPS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2AAutoFPS.AutoSize = true;
            this.lblV2AAutoFPS.Location = new System.Drawing.Point(3, 32);
            this.lblV2AAutoFPS.Name = "lblV2AAutoFPS";
            this.lblV2AAutoFPS.Size = new System.Drawing.Size(52, 13);
            this.lblV2AAutoFPS.TabIndex = 13;
            this.lblV2AAutoFPS.Text = "Auto FPS";
            // 
            // lblV2AEnabled
            // 
            this.lblV2AEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2AEnabled.AutoSize = true;
            this.lblV2AEnabled.Location = new System.Drawing.Point(3, 6);
            this.lblV2AEnabled.Name = "lblV2AEnabled";
            this.lblV2AEnabled.Size = new System.Drawing.Size(46, 13);
            this.lblV2AEnabled.TabIndex = 23;
            this.lblV2AEnabled.Text = "Enabled";
            // 
            // grpV2MediaFork
            // 
            this.grpV2MediaFork.Controls.Add(this.tlpV2MediaFork);
            this.grpV2MediaFork.Location = new System.Drawing.Point(390, 142);
            this.grpV2MediaFork.Name = "grpV2MediaFork";
            this.grpV2MediaFork.Size = new System.Drawing.Size(378, 159);
            this.grpV2MediaFork.TabIndex = 16;
            this.grpV2MediaFork.TabStop = false;
            this.grpV2MediaFork.Text = "MediaFork";
            this.grpV2MediaFork.Visible = false;
            // 
            // tlpV2MediaFork
            // 
            this.tlpV2MediaFork.ColumnCount = 2;
            this.tlpV2MediaFork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV2MediaFork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 269F));
            this.tlpV2MediaFork.Controls.Add(this.label33, 0, 0);
            this.tlpV2MediaFork.Controls.Add(this.textBox11, 1, 0);
            this.tlpV2MediaFork.Controls.Add(this.checkBox14, 1, 1);
            this.tlpV2MediaFork.Controls.Add(this.checkBox15, 1, 2);
            this.tlpV2MediaFork.Controls.Add(this.checkBox16, 1, 3);
            this.tlpV2MediaFork.Controls.Add(this.label32, 0, 1);
            this.tlpV2MediaFork.Controls.Add(this.label34, 0, 2);
            this.tlpV2MediaFork.Controls.Add(this.label31, 0, 3);
            this.tlpV2MediaFork.Controls.Add(this.label35, 0, 4);
            this.tlpV2MediaFork.Controls.Add(this.checkBox13, 1, 4);
            this.tlpV2MediaFork.Location = new System.Drawing.Point(6, 19);
            this.tlpV2MediaFork.Name = "tlpV2MediaFork";
            this.tlpV2MediaFork.RowCount = 5;
            this.tlpV2MediaFork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2MediaFork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2MediaFork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2MediaFork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2MediaFork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV2MediaFork.Size = new System.Drawing.Size(366, 131);
            this.tlpV2MediaFork.TabIndex = 41;
            // 
            // label33
            // 
            this.label33.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(3, 6);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(86, 13);
            this.label33.TabIndex = 13;
            this.label33.Text = "Target Size (MB)";
            // 
            // textBox11
            // 
            this.textBox11.Location = new System.Drawing.Point(133, 3);
            this.textBox11.Name = "textBox11";
            this.textBox11.Size = new System.Drawing.Size(59, 20);
            this.textBox11.TabIndex = 24;
            // 
            // checkBox14
            // 
            this.checkBox14.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox14.AutoSize = true;
            this.checkBox14.Location = new System.Drawing.Point(133, 32);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new System.Drawing.Size(15, 14);
            this.checkBox14.TabIndex = 27;
            this.checkBox14.UseVisualStyleBackColor = true;
            // 
            // checkBox15
            // 
            this.checkBox15.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox15.AutoSize = true;
            this.checkBox15.Location = new System.Drawing.Point(133, 58);
            this.checkBox15.Name = "checkBox15";
            this.checkBox15.Size = new System.Drawing.Size(15, 14);
            this.checkBox15.TabIndex = 28;
            this.checkBox15.UseVisualStyleBackColor = true;
            // 
            // checkBox16
            // 
            this.checkBox16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox16.AutoSize = true;
            this.checkBox16.Location = new System.Drawing.Point(133, 84);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.Size = new System.Drawing.Size(15, 14);
            this.checkBox16.TabIndex = 29;
            this.checkBox16.UseVisualStyleBackColor = true;
            // 
            // label32
            // 
            this.label32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(3, 32);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(102, 13);
            this.label32.TabIndex = 12;
            this.label32.Text = "Grayscale Encoding";
            // 
            // label34
            // 
            this.label34.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(3, 58);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(61, 13);
            this.label34.TabIndex = 12;
            this.label34.Text = "Deinterlace";
            // 
            // label31
            // 
            this.label31.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(3, 84);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(124, 13);
            this.label31.TabIndex = 12;
            this.label31.Text = "Use CRF instead of CQP";
            // 
            // label35
            // 
            this.label35.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(3, 111);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(98, 13);
            this.label35.TabIndex = 26;
            this.label35.Text = "Store PAR in Video";
            // 
            // checkBox13
            // 
            this.checkBox13.AutoSize = true;
            this.checkBox13.Location = new System.Drawing.Point(133, 107);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(15, 14);
            this.checkBox13.TabIndex = 30;
            this.checkBox13.UseVisualStyleBackColor = true;
            // 
            // grpV2Pad
            // 
            this.grpV2Pad.Controls.Add(this.tlpV2Pad);
            this.grpV2Pad.Location = new System.Drawing.Point(198, 6);
            this.grpV2Pad.Name = "grpV2Pad";
            this.grpV2Pad.Size = new System.Drawing.Size(186, 130);
            this.grpV2Pad.TabIndex = 52;
            this.grpV2Pad.TabStop = false;
            this.grpV2Pad.Text = "Padding";
            // 
            // tlpV2Pad
            // 
            this.tlpV2Pad.ColumnCount = 2;
            this.tlpV2Pad.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV2Pad.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV2Pad.Controls.Add(this.lblV2PTop, 0, 0);
            this.tlpV2Pad.Controls.Add(this.nudV2PRight, 1, 3);
            this.tlpV2Pad.Controls.Add(this.nudV2PBottom, 1, 1);
            this.tlpV2Pad.Controls.Add(this.lblV2PBottom, 0, 1);
            this.tlpV2Pad.Controls.Add(this.nudV2PTop, 1, 0);
            this.tlpV2Pad.Controls.Add(this.lblV2PRight, 0, 3);
            this.tlpV2Pad.Controls.Add(this.lblV2PLeft, 0, 2);
            this.tlpV2Pad.Controls.Add(this.nudV2PLeft, 1, 2);
            this.tlpV2Pad.Location = new System.Drawing.Point(6, 19);
            this.tlpV2Pad.Name = "tlpV2Pad";
            this.tlpV2Pad.RowCount = 4;
            this.tlpV2Pad.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Pad.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Pad.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Pad.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Pad.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV2Pad.Size = new System.Drawing.Size(143, 102);
            this.tlpV2Pad.TabIndex = 45;
            // 
            // lblV2PTop
            // 
            this.lblV2PTop.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2PTop.AutoSize = true;
            this.lblV2PTop.Location = new System.Drawing.Point(3, 6);
            this.lblV2PTop.Name = "lblV2PTop";
            this.lblV2PTop.Size = new System.Drawing.Size(26, 13);
            this.lblV2PTop.TabIndex = 22;
            this.lblV2PTop.Text = "Top";
            // 
            // nudV2PRight
            // 
            this.nudV2PRight.Location = new System.Drawing.Point(49, 78);
            this.nudV2PRight.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2PRight.Name = "nudV2PRight";
            this.nudV2PRight.Size = new System.Drawing.Size(56, 20);
            this.nudV2PRight.TabIndex = 47;
            this.nudV2PRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nudV2PBottom
            // 
            this.nudV2PBottom.Location = new System.Drawing.Point(49, 28);
            this.nudV2PBottom.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2PBottom.Name = "nudV2PBottom";
            this.nudV2PBottom.Size = new System.Drawing.Size(56, 20);
            this.nudV2PBottom.TabIndex = 1;
            this.nudV2PBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblV2PBottom
            // 
            this.lblV2PBottom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2PBottom.AutoSize = true;
            this.lblV2PBottom.Location = new System.Drawing.Point(3, 31);
            this.lblV2PBottom.Name = "lblV2PBottom";
            this.lblV2PBottom.Size = new System.Drawing.Size(40, 13);
            this.lblV2PBottom.TabIndex = 23;
            this.lblV2PBottom.Text = "Bottom";
            // 
            // nudV2PTop
            // 
            this.nudV2PTop.Location = new System.Drawing.Point(49, 3);
            this.nudV2PTop.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2PTop.Name = "nudV2PTop";
            this.nudV2PTop.Size = new System.Drawing.Size(56, 20);
            this.nudV2PTop.TabIndex = 0;
            this.nudV2PTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblV2PRight
            // 
            this.lblV2PRight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2PRight.AutoSize = true;
            this.lblV2PRight.Location = new System.Drawing.Point(3, 82);
            this.lblV2PRight.Name = "lblV2PRight";
            this.lblV2PRight.Size = new System.Drawing.Size(32, 13);
            this.lblV2PRight.TabIndex = 25;
            this.lblV2PRight.Text = "Right";
            // 
            // lblV2PLeft
            // 
            this.lblV2PLeft.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2PLeft.AutoSize = true;
            this.lblV2PLeft.Location = new System.Drawing.Point(3, 56);
            this.lblV2PLeft.Name = "lblV2PLeft";
            this.lblV2PLeft.Size = new System.Drawing.Size(25, 13);
            this.lblV2PLeft.TabIndex = 24;
            this.lblV2PLeft.Text = "Left";
            // 
            // nudV2PLeft
            // 
            this.nudV2PLeft.Location = new System.Drawing.Point(49, 53);
            this.nudV2PLeft.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2PLeft.Name = "nudV2PLeft";
            this.nudV2PLeft.Size = new System.Drawing.Size(56, 20);
            this.nudV2PLeft.TabIndex = 48;
            this.nudV2PLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // grpV2Crop
            // 
            this.grpV2Crop.Controls.Add(this.tlpV2Crop);
            this.grpV2Crop.Location = new System.Drawing.Point(6, 6);
            this.grpV2Crop.Name = "grpV2Crop";
            this.grpV2Crop.Size = new System.Drawing.Size(186, 130);
            this.grpV2Crop.TabIndex = 51;
            this.grpV2Crop.TabStop = false;
            this.grpV2Crop.Text = "Crop";
            // 
            // tlpV2Crop
            // 
            this.tlpV2Crop.ColumnCount = 2;
            this.tlpV2Crop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV2Crop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV2Crop.Controls.Add(this.lblV2CTop, 0, 0);
            this.tlpV2Crop.Controls.Add(this.nudV2CRight, 1, 3);
            this.tlpV2Crop.Controls.Add(this.nudV2CBottom, 1, 1);
            this.tlpV2Crop.Controls.Add(this.lblV2CBottom, 0, 1);
            this.tlpV2Crop.Controls.Add(this.nudV2CTop, 1, 0);
            this.tlpV2Crop.Controls.Add(this.lblV2CRight, 0, 3);
            this.tlpV2Crop.Controls.Add(this.lblV2CLeft, 0, 2);
            this.tlpV2Crop.Controls.Add(this.nudV2CLeft, 1, 2);
            this.tlpV2Crop.Location = new System.Drawing.Point(6, 19);
            this.tlpV2Crop.Name = "tlpV2Crop";
            this.tlpV2Crop.RowCount = 4;
            this.tlpV2Crop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Crop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Crop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Crop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpV2Crop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV2Crop.Size = new System.Drawing.Size(164, 102);
            this.tlpV2Crop.TabIndex = 45;
            // 
            // lblV2CTop
            // 
            this.lblV2CTop.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2CTop.AutoSize = true;
            this.lblV2CTop.Location = new System.Drawing.Point(3, 6);
            this.lblV2CTop.Name = "lblV2CTop";
            this.lblV2CTop.Size = new System.Drawing.Size(26, 13);
            this.lblV2CTop.TabIndex = 22;
            this.lblV2CTop.Text = "Top";
            // 
            // nudV2CRight
            // 
            this.nudV2CRight.Location = new System.Drawing.Point(49, 78);
            this.nudV2CRight.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2CRight.Name = "nudV2CRight";
            this.nudV2CRight.Size = new System.Drawing.Size(56, 20);
            this.nudV2CRight.TabIndex = 47;
            this.nudV2CRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nudV2CBottom
            // 
            this.nudV2CBottom.Location = new System.Drawing.Point(49, 28);
            this.nudV2CBottom.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2CBottom.Name = "nudV2CBottom";
            this.nudV2CBottom.Size = new System.Drawing.Size(56, 20);
            this.nudV2CBottom.TabIndex = 1;
            this.nudV2CBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblV2CBottom
            // 
            this.lblV2CBottom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2CBottom.AutoSize = true;
            this.lblV2CBottom.Location = new System.Drawing.Point(3, 31);
            this.lblV2CBottom.Name = "lblV2CBottom";
            this.lblV2CBottom.Size = new System.Drawing.Size(40, 13);
            this.lblV2CBottom.TabIndex = 23;
            this.lblV2CBottom.Text = "Bottom";
            // 
            // nudV2CTop
            // 
            this.nudV2CTop.Location = new System.Drawing.Point(49, 3);
            this.nudV2CTop.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2CTop.Name = "nudV2CTop";
            this.nudV2CTop.Size = new System.Drawing.Size(56, 20);
            this.nudV2CTop.TabIndex = 0;
            this.nudV2CTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblV2CRight
            // 
            this.lblV2CRight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2CRight.AutoSize = true;
            this.lblV2CRight.Location = new System.Drawing.Point(3, 82);
            this.lblV2CRight.Name = "lblV2CRight";
            this.lblV2CRight.Size = new System.Drawing.Size(32, 13);
            this.lblV2CRight.TabIndex = 25;
            this.lblV2CRight.Text = "Right";
            // 
            // lblV2CLeft
            // 
            this.lblV2CLeft.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV2CLeft.AutoSize = true;
            this.lblV2CLeft.Location = new System.Drawing.Point(3, 56);
            this.lblV2CLeft.Name = "lblV2CLeft";
            this.lblV2CLeft.Size = new System.Drawing.Size(25, 13);
            this.lblV2CLeft.TabIndex = 24;
            this.lblV2CLeft.Text = "Left";
            // 
            // nudV2CLeft
            // 
            this.nudV2CLeft.Location = new System.Drawing.Point(49, 53);
            this.nudV2CLeft.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudV2CLeft.Name = "nudV2CLeft";
            this.nudV2CLeft.Size = new System.Drawing.Size(56, 20);
            this.nudV2CLeft.TabIndex = 48;
            this.nudV2CLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // grpV2CLI
            // 
            this.grpV2CLI.Controls.Add(this.txtV2CCLI);
            this.grpV2CLI.Location = new System.Drawing.Point(6, 142);
            this.grpV2CLI.Name = "grpV2CLI";
            this.grpV2CLI.Size = new System.Drawing.Size(378, 159);
            this.grpV2CLI.TabIndex = 19;
            this.grpV2CLI.TabStop = false;
            this.grpV2CLI.Text = "Additional CLI Parameters";
            // 
            // txtV2CCLI
            // 
            this.txtV2CCLI.Location = new System.Drawing.Point(6, 19);
            this.txtV2CCLI.Multiline = true;
            this.txtV2CCLI.Name = "txtV2CCLI";
            this.txtV2CCLI.Size = new System.Drawing.Size(366, 134);
            this.txtV2CCLI.TabIndex = 0;
            // 
            // tabVideoAdv1
            // 
            this.tabVideoAdv1.BackColor = System.Drawing.Color.White;
            this.tabVideoAdv1.Controls.Add(this.grpV3RC);
            this.tabVideoAdv1.Controls.Add(this.grpV3KI);
            this.tabVideoAdv1.Controls.Add(this.grpV3Misc);
            this.tabVideoAdv1.Location = new System.Drawing.Point(4, 22);
            this.tabVideoAdv1.Name = "tabVideoAdv1";
            this.tabVideoAdv1.Padding = new System.Windows.Forms.Padding(3);
            this.tabVideoAdv1.Size = new System.Drawing.Size(774, 339);
            this.tabVideoAdv1.TabIndex = 1;
            this.tabVideoAdv1.Text = "Advanced 1";
            // 
            // grpV3RC
            // 
            this.grpV3RC.Controls.Add(this.tlpV3RC);
            this.grpV3RC.Location = new System.Drawing.Point(6, 6);
            this.grpV3RC.Name = "grpV3RC";
            this.grpV3RC.Size = new System.Drawing.Size(378, 290);
            this.grpV3RC.TabIndex = 18;
            this.grpV3RC.TabStop = false;
            this.grpV3RC.Text = "Rate Control";
            // 
            // tlpV3RC
            // 
            this.tlpV3RC.ColumnCount = 2;
            this.tlpV3RC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV3RC.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 182F));
            this.tlpV3RC.Controls.Add(this.lblV3RMinBitrate, 0, 1);
            this.tlpV3RC.Controls.Add(this.label52, 0, 4);
            this.tlpV3RC.Controls.Add(this.lblV3RMaxBitrate, 0, 2);
            this.tlpV3RC.Controls.Add(this.lblV3RBufSize, 0, 0);
            this.tlpV3RC.Controls.Add(this.label55, 0, 3);
            this.tlpV3RC.Controls.Add(this.textBox1, 1, 5);
            this.tlpV3RC.Controls.Add(this.textBox2, 1, 6);
            this.tlpV3RC.Controls.Add(this.label56, 0, 5);
            this.tlpV3RC.Controls.Add(this.label57, 0, 6);
            this.tlpV3RC.Controls.Add(this.txtV3RMinBitrate, 1, 1);
            this.tlpV3RC.Controls.Add(this.txtV3RMaxBitrate, 1, 2);
            this.tlpV3RC.Controls.Add(this.textBox24, 1, 3);
            this.tlpV3RC.Controls.Add(this.textBox25, 1, 4);
            this.tlpV3RC.Controls.Add(this.textBox26, 1, 7);
            this.tlpV3RC.Controls.Add(this.textBox27, 1, 8);
            this.tlpV3RC.Controls.Add(this.txtV3RBufSize, 1, 0);
            this.tlpV3RC.Controls.Add(this.label59, 0, 9);
            this.tlpV3RC.Controls.Add(this.label58, 0, 8);
            this.tlpV3RC.Controls.Add(this.textBox29, 1, 9);
            this.tlpV3RC.Controls.Add(this.label60, 0, 7);
            this.tlpV3RC.Location = new System.Drawing.Point(6, 19);
            this.tlpV3RC.Name = "tlpV3RC";
            this.tlpV3RC.RowCount = 10;
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3RC.Size = new System.Drawing.Size(364, 261);
            this.tlpV3RC.TabIndex = 41;
            // 
            // lblV3RMinBitrate
            // 
            this.lblV3RMinBitrate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV3RMinBitrate.AutoSize = true;
            this.lblV3RMinBitrate.Location = new System.Drawing.Point(3, 32);
            this.lblV3RMinBitrate.Name = "lblV3RMinBitrate";
            this.lblV3RMinBitrate.Size = new System.Drawing.Size(81, 13);
            this.lblV3RMinBitrate.TabIndex = 8;
            this.lblV3RMinBitrate.Text = "Minimum Bitrate";
            // 
            // label52
            // 
            this.label52.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(3, 110);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(82, 13);
            this.label52.TabIndex = 12;
            this.label52.Text = "Bitrate Variance";
            this.label52.Visible = false;
            // 
            // lblV3RMaxBitrate
            // 
            this.lblV3RMaxBitrate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV3RMaxBitrate.AutoSize = true;
            this.lblV3RMaxBitrate.Location = new System.Drawing.Point(3, 58);
            this.lblV3RMaxBitrate.Name = "lblV3RMaxBitrate";
            this.lblV3RMaxBitrate.Size = new System.Drawing.Size(84, 13);
            this.lblV3RMaxBitrate.TabIndex = 12;
            this.lblV3RMaxBitrate.Text = "Maximum Bitrate";
            // 
            // lblV3RBufSize
            // 
            this.lblV3RBufSize.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV3RBufSize.AutoSize = true;
            this.lblV3RBufSize.Location = new System.Drawing.Point(3, 6);
            this.lblV3RBufSize.Name = "lblV3RBufSize";
            this.lblV3RBufSize.Size = new System.Drawing.Size(58, 13);
            this.lblV3RBufSize.TabIndex = 13;
            this.lblV3RBufSize.Text = "Buffer Size";
            // 
            // label55
            // 
            this.label55.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(3, 84);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(62, 13);
            this.label55.TabIndex = 12;
            this.label55.Text = "Initial Buffer";
            this.label55.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(185, 133);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(59, 20);
            this.textBox1.TabIndex = 24;
            this.textBox1.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(185, 159);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(59, 20);
            this.textBox2.TabIndex = 25;
            this.textBox2.Visible = false;
            // 
            // label56
            // 
            this.label56.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(3, 136);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(115, 13);
            this.label56.TabIndex = 26;
            this.label56.Text = "Quantizer Compression";
            this.label56.Visible = false;
            // 
            // label57
            // 
            this.label57.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(3, 162);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(176, 13);
            this.label57.TabIndex = 27;
            this.label57.Text = "Temp. Blur of Est. Frame Complexity";
            this.label57.Visible = false;
            // 
            // txtV3RMinBitrate
            // 
            this.txtV3RMinBitrate.Location = new System.Drawing.Point(185, 29);
            this.txtV3RMinBitrate.Name = "txtV3RMinBitrate";
            this.txtV3RMinBitrate.Size = new System.Drawing.Size(59, 20);
            this.txtV3RMinBitrate.TabIndex = 28;
            // 
            // txtV3RMaxBitrate
            // 
            this.txtV3RMaxBitrate.Location = new System.Drawing.Point(185, 55);
            this.txtV3RMaxBitrate.Name = "txtV3RMaxBitrate";
            this.txtV3RMaxBitrate.Size = new System.Drawing.Size(59, 20);
            this.txtV3RMaxBitrate.TabIndex = 29;
            // 
            // textBox24
            // 
            this.textBox24.Location = new System.Drawing.Point(185, 81);
            this.textBox24.Name = "textBox24";
            this.textBox24.Size = new System.Drawing.Size(59, 20);
            this.textBox24.TabIndex = 30;
            this.textBox24.Visible = false;
            // 
            // textBox25
            // 
            this.textBox25.Location = new System.Drawing.Point(185, 107);
            this.textBox25.Name = "textBox25";
            this.textBox25.Size = new System.Drawing.Size(59, 20);
            this.textBox25.TabIndex = 31;
            this.textBox25.Visible = false;
            // 
            // textBox26
            // 
            this.textBox26.Location = new System.Drawing.Point(185, 185);
            this.textBox26.Name = "textBox26";
            this.textBox26.Size = new System.Drawing.Size(59, 20);
            this.textBox26.TabIndex = 32;
            this.textBox26.Visible = false;
            // 
            // textBox27
            // 
            this.textBox27.Location = new System.Drawing.Point(185, 211);
            this.textBox27.Name = "textBox27";
            this.textBox27.Size = new System.Drawing.Size(59, 20);
            this.textBox27.TabIndex = 33;
            this.textBox27.Visible = false;
            // 
            // txtV3RBufSize
            // 
            this.txtV3RBufSize.Location = new System.Drawing.Point(185, 3);
            this.txtV3RBufSize.Name = "txtV3RBufSize";
            this.txtV3RBufSize.Size = new System.Drawing.Size(59, 20);
            this.txtV3RBufSize.TabIndex = 34;
            // 
            // label59
            // 
            this.label59.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(3, 241);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(75, 13);
            this.label59.TabIndex = 36;
            this.label59.Text = "Rate Equation";
            this.label59.Visible = false;
            // 
            // label58
            // 
            this.label58.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label58.AutoSize = true;
            this.label58.Location = new System.Drawing.Point(3, 214);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(88, 13);
            this.label58.TabIndex = 35;
            this.label58.Text = "Bitrate Tolerance";
            this.label58.Visible = false;
            // 
            // textBox29
            // 
            this.textBox29.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox29.Location = new System.Drawing.Point(185, 237);
            this.textBox29.Name = "textBox29";
            this.textBox29.Size = new System.Drawing.Size(176, 20);
            this.textBox29.TabIndex = 37;
            this.textBox29.Visible = false;
            // 
            // label60
            // 
            this.label60.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(3, 188);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(143, 13);
            this.label60.TabIndex = 38;
            this.label60.Text = "Temp. Blur of Quant after CC";
            this.label60.Visible = false;
            // 
            // grpV3KI
            // 
            this.grpV3KI.Controls.Add(this.tlpV3KI);
            this.grpV3KI.Location = new System.Drawing.Point(390, 6);
            this.grpV3KI.Name = "grpV3KI";
            this.grpV3KI.Size = new System.Drawing.Size(378, 79);
            this.grpV3KI.TabIndex = 17;
            this.grpV3KI.TabStop = false;
            this.grpV3KI.Text = "Keyframe Interval";
            // 
            // tlpV3KI
            // 
            this.tlpV3KI.ColumnCount = 2;
            this.tlpV3KI.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV3KI.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 278F));
            this.tlpV3KI.Controls.Add(this.label47, 0, 1);
            this.tlpV3KI.Controls.Add(this.lblV3KKeyInt, 0, 0);
            this.tlpV3KI.Controls.Add(this.textBox20, 1, 1);
            this.tlpV3KI.Controls.Add(this.txtV3KKeyInt, 1, 0);
            this.tlpV3KI.Location = new System.Drawing.Point(6, 19);
            this.tlpV3KI.Name = "tlpV3KI";
            this.tlpV3KI.RowCount = 2;
            this.tlpV3KI.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3KI.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3KI.Size = new System.Drawing.Size(364, 52);
            this.tlpV3KI.TabIndex = 41;
            // 
            // label47
            // 
            this.label47.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(3, 32);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(133, 13);
            this.label47.TabIndex = 8;
            this.label47.Text = "Minimum Keyframe Interval";
            this.label47.Visible = false;
            // 
            // lblV3KKeyInt
            // 
            this.lblV3KKeyInt.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV3KKeyInt.AutoSize = true;
            this.lblV3KKeyInt.Location = new System.Drawing.Point(3, 6);
            this.lblV3KKeyInt.Name = "lblV3KKeyInt";
            this.lblV3KKeyInt.Size = new System.Drawing.Size(89, 13);
            this.lblV3KKeyInt.TabIndex = 13;
            this.lblV3KKeyInt.Text = "Keyframe Interval";
            // 
            // textBox20
            // 
            this.textBox20.Location = new System.Drawing.Point(142, 29);
            this.textBox20.Name = "textBox20";
            this.textBox20.Size = new System.Drawing.Size(59, 20);
            this.textBox20.TabIndex = 15;
            this.textBox20.Visible = false;
            // 
            // txtV3KKeyInt
            // 
            this.txtV3KKeyInt.Location = new System.Drawing.Point(142, 3);
            this.txtV3KKeyInt.Name = "txtV3KKeyInt";
            this.txtV3KKeyInt.Size = new System.Drawing.Size(59, 20);
            this.txtV3KKeyInt.TabIndex = 18;
            // 
            // grpV3Misc
            // 
            this.grpV3Misc.Controls.Add(this.tlpV3Misc);
            this.grpV3Misc.Location = new System.Drawing.Point(390, 91);
            this.grpV3Misc.Name = "grpV3Misc";
            this.grpV3Misc.Size = new System.Drawing.Size(378, 105);
            this.grpV3Misc.TabIndex = 16;
            this.grpV3Misc.TabStop = false;
            this.grpV3Misc.Text = "Misc";
            // 
            // tlpV3Misc
            // 
            this.tlpV3Misc.ColumnCount = 2;
            this.tlpV3Misc.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV3Misc.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 278F));
            this.tlpV3Misc.Controls.Add(this.lblV3MThreads, 0, 1);
            this.tlpV3Misc.Controls.Add(this.label48, 0, 2);
            this.tlpV3Misc.Controls.Add(this.label49, 0, 0);
            this.tlpV3Misc.Controls.Add(this.txtV3MThreads, 1, 1);
            this.tlpV3Misc.Controls.Add(this.textBox18, 1, 2);
            this.tlpV3Misc.Controls.Add(this.checkBox20, 1, 0);
            this.tlpV3Misc.Location = new System.Drawing.Point(6, 19);
            this.tlpV3Misc.Name = "tlpV3Misc";
            this.tlpV3Misc.RowCount = 3;
            this.tlpV3Misc.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3Misc.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3Misc.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV3Misc.Size = new System.Drawing.Size(364, 79);
            this.tlpV3Misc.TabIndex = 41;
            // 
            // lblV3MThreads
            // 
            this.lblV3MThreads.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV3MThreads.AutoSize = true;
            this.lblV3MThreads.Location = new System.Drawing.Point(3, 32);
            this.lblV3MThreads.Name = "lblV3MThreads";
            this.lblV3MThreads.Size = new System.Drawing.Size(98, 13);
            this.lblV3MThreads.TabIndex = 8;
            this.lblV3MThreads.Text = "Number of Threads";
            // 
            // label48
            // 
            this.label48.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(3, 59);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(86, 13);
            this.label48.TabIndex = 12;
            this.label48.Text = "Noise Reduction";
            this.label48.Visible = false;
            // 
            // label49
            // 
            this.label49.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(3, 6);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(128, 13);
            this.label49.TabIndex = 13;
            this.label49.Text = "Enable PSNR Calculation";
            this.label49.Visible = false;
            // 
            // txtV3MThreads
            // 
            this.txtV3MThreads.Location = new System.Drawing.Point(137, 29);
            this.txtV3MThreads.Name = "txtV3MThreads";
            this.txtV3MThreads.Size = new System.Drawing.Size(59, 20);
            this.txtV3MThreads.TabIndex = 15;
            // 
            // textBox18
            // 
            this.textBox18.Location = new System.Drawing.Point(137, 55);
            this.textBox18.Name = "textBox18";
            this.textBox18.Size = new System.Drawing.Size(59, 20);
            this.textBox18.TabIndex = 18;
            this.textBox18.Visible = false;
            // 
            // checkBox20
            // 
            this.checkBox20.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox20.AutoSize = true;
            this.checkBox20.Location = new System.Drawing.Point(137, 6);
            this.checkBox20.Name = "checkBox20";
            this.checkBox20.Size = new System.Drawing.Size(15, 14);
            this.checkBox20.TabIndex = 20;
            this.checkBox20.UseVisualStyleBackColor = true;
            this.checkBox20.Visible = false;
            // 
            // tabVideoAdv2
            // 
            this.tabVideoAdv2.BackColor = System.Drawing.Color.White;
            this.tabVideoAdv2.Controls.Add(this.grpV4BFrames);
            this.tabVideoAdv2.Controls.Add(this.grpV4Flags);
            this.tabVideoAdv2.Controls.Add(this.grpV4ME);
            this.tabVideoAdv2.Location = new System.Drawing.Point(4, 22);
            this.tabVideoAdv2.Name = "tabVideoAdv2";
            this.tabVideoAdv2.Size = new System.Drawing.Size(774, 339);
            this.tabVideoAdv2.TabIndex = 4;
            this.tabVideoAdv2.Text = "Advanced 2";
            // 
            // grpV4BFrames
            // 
            this.grpV4BFrames.Controls.Add(this.tlpV4BFrames);
            this.grpV4BFrames.Location = new System.Drawing.Point(390, 6);
            this.grpV4BFrames.Name = "grpV4BFrames";
            this.grpV4BFrames.Size = new System.Drawing.Size(378, 236);
            this.grpV4BFrames.TabIndex = 19;
            this.grpV4BFrames.TabStop = false;
            this.grpV4BFrames.Text = "B-Frames";
            this.grpV4BFrames.Visible = false;
            // 
            // tlpV4BFrames
            // 
            this.tlpV4BFrames.ColumnCount = 2;
            this.tlpV4BFrames.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV4BFrames.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 280F));
            this.tlpV4BFrames.Controls.Add(this.label67, 0, 1);
            this.tlpV4BFrames.Controls.Add(this.label68, 0, 4);
            this.tlpV4BFrames.Controls.Add(this.label69, 0, 2);
            this.tlpV4BFrames.Controls.Add(this.label70, 0, 0);
            this.tlpV4BFrames.Controls.Add(this.label71, 0, 3);
            this.tlpV4BFrames.Controls.Add(this.label72, 0, 5);
            this.tlpV4BFrames.Controls.Add(this.label73, 0, 6);
            this.tlpV4BFrames.Controls.Add(this.label74, 0, 7);
            this.tlpV4BFrames.Controls.Add(this.textBox42, 1, 7);
            this.tlpV4BFrames.Controls.Add(this.checkBox26, 1, 1);
            this.tlpV4BFrames.Controls.Add(this.textBox41, 1, 0);
            this.tlpV4BFrames.Controls.Add(this.comboBox16, 1, 6);
            this.tlpV4BFrames.Controls.Add(this.checkBox27, 1, 2);
            this.tlpV4BFrames.Controls.Add(this.checkBox28, 1, 3);
            this.tlpV4BFrames.Controls.Add(this.checkBox29, 1, 4);
            this.tlpV4BFrames.Controls.Add(this.checkBox30, 1, 5);
            this.tlpV4BFrames.Location = new System.Drawing.Point(6, 19);
            this.tlpV4BFrames.Name = "tlpV4BFrames";
            this.tlpV4BFrames.RowCount = 8;
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4BFrames.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV4BFrames.Size = new System.Drawing.Size(366, 209);
            this.tlpV4BFrames.TabIndex = 41;
            // 
            // label67
            // 
            this.label67.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(3, 32);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(96, 13);
            this.label67.TabIndex = 8;
            this.label67.Text = "Adaptive B-Frames";
            // 
            // label68
            // 
            this.label68.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(3, 110);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(113, 13);
            this.label68.TabIndex = 12;
            this.label68.Text = "Weighted B-Prediction";
            // 
            // label69
            // 
            this.label69.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(3, 58);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(54, 13);
            this.label69.TabIndex = 12;
            this.label69.Text = "B-Pyramid";
            // 
            // label70
            // 
            this.label70.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(3, 6);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(103, 13);
            this.label70.TabIndex = 13;
            this.label70.Text = "Number of B-Frames";
            // 
            // label71
            // 
            this.label71.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(3, 84);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(93, 13);
            this.label71.TabIndex = 12;
            this.label71.Text = "RDO for B-Frames";
            // 
            // label72
            // 
            this.label72.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label72.AutoSize = true;
            this.label72.Location = new System.Drawing.Point(3, 136);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(89, 13);
            this.label72.TabIndex = 26;
            this.label72.Text = "Bidirectional M.E.";
            // 
            // label73
            // 
            this.label73.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label73.AutoSize = true;
            this.label73.Location = new System.Drawing.Point(3, 162);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(76, 13);
            this.label73.TabIndex = 27;
            this.label73.Text = "B-Frame Mode";
            // 
            // label74
            // 
            this.label74.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label74.AutoSize = true;
            this.label74.Location = new System.Drawing.Point(3, 189);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(69, 13);
            this.label74.TabIndex = 30;
            this.label74.Text = "B-Frame Bias";
            // 
            // textBox42
            // 
            this.textBox42.Location = new System.Drawing.Point(122, 185);
            this.textBox42.Name = "textBox42";
            this.textBox42.Size = new System.Drawing.Size(59, 20);
            this.textBox42.TabIndex = 31;
            // 
            // checkBox26
            // 
            this.checkBox26.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox26.AutoSize = true;
            this.checkBox26.Location = new System.Drawing.Point(122, 32);
            this.checkBox26.Name = "checkBox26";
            this.checkBox26.Size = new System.Drawing.Size(15, 14);
            this.checkBox26.TabIndex = 20;
            this.checkBox26.UseVisualStyleBackColor = true;
            // 
            // textBox41
            // 
            this.textBox41.Location = new System.Drawing.Point(122, 3);
            this.textBox41.Name = "textBox41";
            this.textBox41.Size = new System.Drawing.Size(59, 20);
            this.textBox41.TabIndex = 29;
            // 
            // comboBox16
            // 
            this.comboBox16.FormattingEnabled = true;
            this.comboBox16.Location = new System.Drawing.Point(122, 159);
            this.comboBox16.Name = "comboBox16";
            this.comboBox16.Size = new System.Drawing.Size(121, 21);
            this.comboBox16.TabIndex = 23;
            // 
            // checkBox27
            // 
            this.checkBox27.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox27.AutoSize = true;
            this.checkBox27.Location = new System.Drawing.Point(122, 58);
            this.checkBox27.Name = "checkBox27";
            this.checkBox27.Size = new System.Drawing.Size(15, 14);
            this.checkBox27.TabIndex = 32;
            this.checkBox27.UseVisualStyleBackColor = true;
            // 
            // checkBox28
            // 
            this.checkBox28.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox28.AutoSize = true;
            this.checkBox28.Location = new System.Drawing.Point(122, 84);
            this.checkBox28.Name = "checkBox28";
            this.checkBox28.Size = new System.Drawing.Size(15, 14);
            this.checkBox28.TabIndex = 33;
            this.checkBox28.UseVisualStyleBackColor = true;
            // 
            // checkBox29
            // 
            this.checkBox29.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox29.AutoSize = true;
            this.checkBox29.Location = new System.Drawing.Point(122, 110);
            this.checkBox29.Name = "checkBox29";
            this.checkBox29.Size = new System.Drawing.Size(15, 14);
            this.checkBox29.TabIndex = 34;
            this.checkBox29.UseVisualStyleBackColor = true;
            // 
            // checkBox30
            // 
            this.checkBox30.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox30.AutoSize = true;
            this.checkBox30.Location = new System.Drawing.Point(122, 136);
            this.checkBox30.Name = "checkBox30";
            this.checkBox30.Size = new System.Drawing.Size(15, 14);
            this.checkBox30.TabIndex = 35;
            this.checkBox30.UseVisualStyleBackColor = true;
            // 
            // grpV4Flags
            // 
            this.grpV4Flags.Controls.Add(this.tlpV4Flags);
            this.grpV4Flags.Location = new System.Drawing.Point(6, 224);
            this.grpV4Flags.Name = "grpV4Flags";
            this.grpV4Flags.Size = new System.Drawing.Size(378, 81);
            this.grpV4Flags.TabIndex = 18;
            this.grpV4Flags.TabStop = false;
            this.grpV4Flags.Text = "Flags";
            this.grpV4Flags.Visible = false;
            // 
            // tlpV4Flags
            // 
            this.tlpV4Flags.ColumnCount = 2;
            this.tlpV4Flags.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV4Flags.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 278F));
            this.tlpV4Flags.Controls.Add(this.checkBox9, 1, 1);
            this.tlpV4Flags.Controls.Add(this.checkBox10, 0, 1);
            this.tlpV4Flags.Controls.Add(this.checkBox11, 0, 0);
            this.tlpV4Flags.Controls.Add(this.checkBox12, 1, 0);
            this.tlpV4Flags.Location = new System.Drawing.Point(6, 19);
            this.tlpV4Flags.Name = "tlpV4Flags";
            this.tlpV4Flags.RowCount = 2;
            this.tlpV4Flags.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4Flags.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4Flags.Size = new System.Drawing.Size(366, 52);
            this.tlpV4Flags.TabIndex = 41;
            // 
            // checkBox9
            // 
            this.checkBox9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox9.AutoSize = true;
            this.checkBox9.Location = new System.Drawing.Point(124, 30);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(189, 17);
            this.checkBox9.TabIndex = 14;
            this.checkBox9.Text = "Four Motion Vector by Macroblock";
            this.checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox10
            // 
            this.checkBox10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox10.AutoSize = true;
            this.checkBox10.Location = new System.Drawing.Point(3, 30);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(115, 17);
            this.checkBox10.TabIndex = 15;
            this.checkBox10.Text = "Trellis Quantization";
            this.checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox11
            // 
            this.checkBox11.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox11.AutoSize = true;
            this.checkBox11.Location = new System.Drawing.Point(3, 4);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(75, 17);
            this.checkBox11.TabIndex = 16;
            this.checkBox11.Text = "Loop Filter";
            this.checkBox11.UseVisualStyleBackColor = true;
            // 
            // checkBox12
            // 
            this.checkBox12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox12.AutoSize = true;
            this.checkBox12.Location = new System.Drawing.Point(124, 4);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.Size = new System.Drawing.Size(185, 17);
            this.checkBox12.TabIndex = 17;
            this.checkBox12.Text = "Advanced Intra Coding Prediction";
            this.checkBox12.UseVisualStyleBackColor = true;
            // 
            // grpV4ME
            // 
            this.grpV4ME.Controls.Add(this.tlpV4ME);
            this.grpV4ME.Location = new System.Drawing.Point(6, 6);
            this.grpV4ME.Name = "grpV4ME";
            this.grpV4ME.Size = new System.Drawing.Size(378, 212);
            this.grpV4ME.TabIndex = 16;
            this.grpV4ME.TabStop = false;
            this.grpV4ME.Text = "Motion Estimation";
            this.grpV4ME.Visible = false;
            // 
            // tlpV4ME
            // 
            this.tlpV4ME.ColumnCount = 2;
            this.tlpV4ME.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV4ME.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 257F));
            this.tlpV4ME.Controls.Add(this.label12, 0, 1);
            this.tlpV4ME.Controls.Add(this.label13, 0, 4);
            this.tlpV4ME.Controls.Add(this.label14, 0, 2);
            this.tlpV4ME.Controls.Add(this.label15, 0, 0);
            this.tlpV4ME.Controls.Add(this.label16, 0, 3);
            this.tlpV4ME.Controls.Add(this.checkBox3, 1, 0);
            this.tlpV4ME.Controls.Add(this.comboBox10, 1, 3);
            this.tlpV4ME.Controls.Add(this.comboBox11, 1, 4);
            this.tlpV4ME.Controls.Add(this.textBox3, 1, 5);
            this.tlpV4ME.Controls.Add(this.textBox6, 1, 6);
            this.tlpV4ME.Controls.Add(this.label17, 0, 5);
            this.tlpV4ME.Controls.Add(this.label18, 0, 6);
            this.tlpV4ME.Controls.Add(this.textBox22, 1, 1);
            this.tlpV4ME.Controls.Add(this.textBox23, 1, 2);
            this.tlpV4ME.Location = new System.Drawing.Point(6, 19);
            this.tlpV4ME.Name = "tlpV4ME";
            this.tlpV4ME.RowCount = 7;
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV4ME.Size = new System.Drawing.Size(366, 183);
            this.tlpV4ME.TabIndex = 41;
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 32);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(125, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "Motion Estimation Range";
            // 
            // label13
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 110);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Subpixel Refinement";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(3, 58);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(129, 13);
            this.label14.TabIndex = 12;
            this.label14.Text = "Scene Change Selectivity";
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(3, 6);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(129, 13);
            this.label15.TabIndex = 13;
            this.label15.Text = "Chroma Motion Estimation";
            // 
            // label16
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 84);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(136, 13);
            this.label16.TabIndex = 12;
            this.label16.Text = "Motion Estimation Algorithm";
            // 
            // checkBox3
            // 
            this.checkBox3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(145, 6);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(15, 14);
            this.checkBox3.TabIndex = 20;
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // comboBox10
            // 
            this.comboBox10.FormattingEnabled = true;
            this.comboBox10.Location = new System.Drawing.Point(145, 81);
            this.comboBox10.Name = "comboBox10";
            this.comboBox10.Size = new System.Drawing.Size(121, 21);
            this.comboBox10.TabIndex = 22;
            // 
            // comboBox11
            // 
            this.comboBox11.FormattingEnabled = true;
            this.comboBox11.Location = new System.Drawing.Point(145, 107);
            this.comboBox11.Name = "comboBox11";
            this.comboBox11.Size = new System.Drawing.Size(121, 21);
            this.comboBox11.TabIndex = 23;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(145, 133);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(59, 20);
            this.textBox3.TabIndex = 24;
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(145, 159);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(59, 20);
            this.textBox6.TabIndex = 25;
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(3, 136);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(118, 13);
            this.label17.TabIndex = 26;
            this.label17.Text = "Full Pixel M.E. Compare";
            // 
            // label18
            // 
            this.label18.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 163);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(121, 13);
            this.label18.TabIndex = 27;
            this.label18.Text = "Sub Pixel M.E. Compare";
            // 
            // textBox22
            // 
            this.textBox22.Location = new System.Drawing.Point(145, 29);
            this.textBox22.Name = "textBox22";
            this.textBox22.Size = new System.Drawing.Size(59, 20);
            this.textBox22.TabIndex = 28;
            // 
            // textBox23
            // 
            this.textBox23.Location = new System.Drawing.Point(145, 55);
            this.textBox23.Name = "textBox23";
            this.textBox23.Size = new System.Drawing.Size(59, 20);
            this.textBox23.TabIndex = 29;
            // 
            // tabVideoAdv3
            // 
            this.tabVideoAdv3.BackColor = System.Drawing.Color.White;
            this.tabVideoAdv3.Controls.Add(this.grpV5MO);
            this.tabVideoAdv3.Controls.Add(this.grpV5QO);
            this.tabVideoAdv3.Controls.Add(this.grpV5Quant);
            this.tabVideoAdv3.Location = new System.Drawing.Point(4, 22);
            this.tabVideoAdv3.Name = "tabVideoAdv3";
            this.tabVideoAdv3.Size = new System.Drawing.Size(774, 339);
            this.tabVideoAdv3.TabIndex = 2;
            this.tabVideoAdv3.Text = "Advanced 3";
            // 
            // grpV5MO
            // 
            this.grpV5MO.Controls.Add(this.tlpV5MO1);
            this.grpV5MO.Controls.Add(this.tlpV5MO2);
            this.grpV5MO.Location = new System.Drawing.Point(387, 195);
            this.grpV5MO.Name = "grpV5MO";
            this.grpV5MO.Size = new System.Drawing.Size(378, 122);
            this.grpV5MO.TabIndex = 21;
            this.grpV5MO.TabStop = false;
            this.grpV5MO.Text = "Macroblock Options";
            this.grpV5MO.Visible = false;
            // 
            // tlpV5MO1
            // 
            this.tlpV5MO1.ColumnCount = 3;
            this.tlpV5MO1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 122F));
            this.tlpV5MO1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 122F));
            this.tlpV5MO1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 122F));
            this.tlpV5MO1.Controls.Add(this.checkBox6, 1, 0);
            this.tlpV5MO1.Controls.Add(this.checkBox5, 0, 0);
            this.tlpV5MO1.Controls.Add(this.checkBox24, 0, 1);
            this.tlpV5MO1.Controls.Add(this.checkBox7, 1, 1);
            this.tlpV5MO1.Controls.Add(this.checkBox8, 2, 1);
            this.tlpV5MO1.Controls.Add(this.checkBox25, 2, 0);
            this.tlpV5MO1.Location = new System.Drawing.Point(6, 19);
            this.tlpV5MO1.Name = "tlpV5MO1";
            this.tlpV5MO1.RowCount = 2;
            this.tlpV5MO1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlpV5MO1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpV5MO1.Size = new System.Drawing.Size(366, 61);
            this.tlpV5MO1.TabIndex = 46;
            // 
            // checkBox6
            // 
            this.checkBox6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(125, 5);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(50, 17);
            this.checkBox6.TabIndex = 1;
            this.checkBox6.Text = "P4x4";
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // checkBox5
            // 
            this.checkBox5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(3, 5);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(46, 17);
            this.checkBox5.TabIndex = 0;
            this.checkBox5.Text = "I4x4";
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox24
            // 
            this.checkBox24.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox24.AutoSize = true;
            this.checkBox24.Location = new System.Drawing.Point(3, 35);
            this.checkBox24.Name = "checkBox24";
            this.checkBox24.Size = new System.Drawing.Size(46, 17);
            this.checkBox24.TabIndex = 4;
            this.checkBox24.Text = "I8x8";
            this.checkBox24.UseVisualStyleBackColor = true;
            // 
            // checkBox7
            // 
            this.checkBox7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(125, 35);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(50, 17);
            this.checkBox7.TabIndex = 2;
            this.checkBox7.Text = "P8x8";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox8
            // 
            this.checkBox8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox8.AutoSize = true;
            this.checkBox8.Location = new System.Drawing.Point(247, 35);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(50, 17);
            this.checkBox8.TabIndex = 3;
            this.checkBox8.Text = "B8x8";
            this.checkBox8.UseVisualStyleBackColor = true;
            // 
            // checkBox25
            // 
            this.checkBox25.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox25.AutoSize = true;
            this.checkBox25.Location = new System.Drawing.Point(247, 5);
            this.checkBox25.Name = "checkBox25";
            this.checkBox25.Size = new System.Drawing.Size(93, 17);
            this.checkBox25.TabIndex = 5;
            this.checkBox25.Text = "Adaptive DCT";
            this.checkBox25.UseVisualStyleBackColor = true;
            // 
            // tlpV5MO2
            // 
            this.tlpV5MO2.ColumnCount = 2;
            this.tlpV5MO2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV5MO2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpV5MO2.Controls.Add(this.label28, 0, 0);
            this.tlpV5MO2.Controls.Add(this.textBox9, 1, 0);
            this.tlpV5MO2.Location = new System.Drawing.Point(6, 86);
            this.tlpV5MO2.Name = "tlpV5MO2";
            this.tlpV5MO2.RowCount = 1;
            this.tlpV5MO2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlpV5MO2.Size = new System.Drawing.Size(366, 27);
            this.tlpV5MO2.TabIndex = 45;
            // 
            // label28
            // 
            this.label28.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(3, 7);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(107, 13);
            this.label28.TabIndex = 22;
            this.label28.Text = "Macroblock Decision";
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(116, 3);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(59, 20);
            this.textBox9.TabIndex = 17;
            // 
            // grpV5QO
            // 
            this.grpV5QO.Controls.Add(this.tlpV5QO);
            this.grpV5QO.Location = new System.Drawing.Point(387, 6);
            this.grpV5QO.Name = "grpV5QO";
            this.grpV5QO.Size = new System.Drawing.Size(378, 183);
            this.grpV5QO.TabIndex = 20;
            this.grpV5QO.TabStop = false;
            this.grpV5QO.Text = "Quantization Options";
            // 
            // tlpV5QO
            // 
            this.tlpV5QO.ColumnCount = 2;
            this.tlpV5QO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV5QO.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 247F));
            this.tlpV5QO.Controls.Add(this.label61, 0, 1);
            this.tlpV5QO.Controls.Add(this.label62, 0, 4);
            this.tlpV5QO.Controls.Add(this.label63, 0, 2);
            this.tlpV5QO.Controls.Add(this.label64, 0, 0);
            this.tlpV5QO.Controls.Add(this.lblV5QOCABAC, 0, 3);
            this.tlpV5QO.Controls.Add(this.label66, 0, 5);
            this.tlpV5QO.Controls.Add(this.textBox39, 1, 1);
            this.tlpV5QO.Controls.Add(this.comboBox12, 1, 0);
            this.tlpV5QO.Controls.Add(this.checkBox4, 1, 2);
            this.tlpV5QO.Controls.Add(this.chkV5QOCABAC, 1, 3);
            this.tlpV5QO.Controls.Add(this.checkBox22, 1, 4);
            this.tlpV5QO.Controls.Add(this.checkBox23, 1, 5);
            this.tlpV5QO.Location = new System.Drawing.Point(6, 19);
            this.tlpV5QO.Name = "tlpV5QO";
            this.tlpV5QO.RowCount = 6;
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5QO.Size = new System.Drawing.Size(366, 157);
            this.tlpV5QO.TabIndex = 41;
            // 
            // label61
            // 
            this.label61.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(3, 32);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(146, 13);
            this.label61.TabIndex = 8;
            this.label61.Text = "Number of Reference Frames";
            this.label61.Visible = false;
            // 
            // label62
            // 
            this.label62.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(3, 110);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(102, 13);
            this.label62.TabIndex = 12;
            this.label62.Text = "No DCT Decimation";
            this.label62.Visible = false;
            // 
            // label63
            // 
            this.label63.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(3, 58);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(125, 13);
            this.label63.TabIndex = 12;
            this.label63.Text = "Mixed Reference Frames";
            this.label63.Visible = false;
            // 
            // label64
            // 
            this.label64.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(3, 6);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(34, 13);
            this.label64.TabIndex = 13;
            this.label64.Text = "Trellis";
            this.label64.Visible = false;
            // 
            // lblV5QOCABAC
            // 
            this.lblV5QOCABAC.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblV5QOCABAC.AutoSize = true;
            this.lblV5QOCABAC.Location = new System.Drawing.Point(3, 84);
            this.lblV5QOCABAC.Name = "lblV5QOCABAC";
            this.lblV5QOCABAC.Size = new System.Drawing.Size(42, 13);
            this.lblV5QOCABAC.TabIndex = 12;
            this.lblV5QOCABAC.Text = "CABAC";
            // 
            // label66
            // 
            this.label66.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label66.AutoSize = true;
            this.label66.Location = new System.Drawing.Point(3, 137);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(78, 13);
            this.label66.TabIndex = 26;
            this.label66.Text = "No Fast P-Skip";
            this.label66.Visible = false;
            // 
            // textBox39
            // 
            this.textBox39.Location = new System.Drawing.Point(155, 29);
            this.textBox39.Name = "textBox39";
            this.textBox39.Size = new System.Drawing.Size(59, 20);
            this.textBox39.TabIndex = 28;
            this.textBox39.Visible = false;
            // 
            // comboBox12
            // 
            this.comboBox12.FormattingEnabled = true;
            this.comboBox12.Location = new System.Drawing.Point(155, 3);
            this.comboBox12.Name = "comboBox12";
            this.comboBox12.Size = new System.Drawing.Size(121, 21);
            this.comboBox12.TabIndex = 29;
            this.comboBox12.Visible = false;
            // 
            // checkBox4
            // 
            this.checkBox4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(155, 58);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(15, 14);
            this.checkBox4.TabIndex = 30;
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.Visible = false;
            // 
            // chkV5QOCABAC
            // 
            this.chkV5QOCABAC.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkV5QOCABAC.AutoSize = true;
            this.chkV5QOCABAC.Location = new System.Drawing.Point(155, 84);
            this.chkV5QOCABAC.Name = "chkV5QOCABAC";
            this.chkV5QOCABAC.Size = new System.Drawing.Size(15, 14);
            this.chkV5QOCABAC.TabIndex = 31;
            this.chkV5QOCABAC.UseVisualStyleBackColor = true;
            // 
            // checkBox22
            // 
            this.checkBox22.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox22.AutoSize = true;
            this.checkBox22.Location = new System.Drawing.Point(155, 110);
            this.checkBox22.Name = "checkBox22";
            this.checkBox22.Size = new System.Drawing.Size(15, 14);
            this.checkBox22.TabIndex = 32;
            this.checkBox22.UseVisualStyleBackColor = true;
            this.checkBox22.Visible = false;
            // 
            // checkBox23
            // 
            this.checkBox23.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox23.AutoSize = true;
            this.checkBox23.Location = new System.Drawing.Point(155, 136);
            this.checkBox23.Name = "checkBox23";
            this.checkBox23.Size = new System.Drawing.Size(15, 14);
            this.checkBox23.TabIndex = 33;
            this.checkBox23.UseVisualStyleBackColor = true;
            this.checkBox23.Visible = false;
            // 
            // grpV5Quant
            // 
            this.grpV5Quant.Controls.Add(this.tlpV5Quant);
            this.grpV5Quant.Location = new System.Drawing.Point(3, 6);
            this.grpV5Quant.Name = "grpV5Quant";
            this.grpV5Quant.Size = new System.Drawing.Size(378, 212);
            this.grpV5Quant.TabIndex = 19;
            this.grpV5Quant.TabStop = false;
            this.grpV5Quant.Text = "Quantizers";
            this.grpV5Quant.Visible = false;
            // 
            // tlpV5Quant
            // 
            this.tlpV5Quant.ColumnCount = 2;
            this.tlpV5Quant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpV5Quant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 201F));
            this.tlpV5Quant.Controls.Add(this.label21, 0, 1);
            this.tlpV5Quant.Controls.Add(this.label22, 0, 4);
            this.tlpV5Quant.Controls.Add(this.label23, 0, 2);
            this.tlpV5Quant.Controls.Add(this.label24, 0, 0);
            this.tlpV5Quant.Controls.Add(this.label25, 0, 3);
            this.tlpV5Quant.Controls.Add(this.textBox30, 1, 5);
            this.tlpV5Quant.Controls.Add(this.textBox31, 1, 6);
            this.tlpV5Quant.Controls.Add(this.label26, 0, 5);
            this.tlpV5Quant.Controls.Add(this.label27, 0, 6);
            this.tlpV5Quant.Controls.Add(this.textBox32, 1, 1);
            this.tlpV5Quant.Controls.Add(this.textBox33, 1, 2);
            this.tlpV5Quant.Controls.Add(this.textBox34, 1, 3);
            this.tlpV5Quant.Controls.Add(this.textBox35, 1, 4);
            this.tlpV5Quant.Controls.Add(this.textBox38, 1, 0);
            this.tlpV5Quant.Location = new System.Drawing.Point(6, 19);
            this.tlpV5Quant.Name = "tlpV5Quant";
            this.tlpV5Quant.RowCount = 7;
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpV5Quant.Size = new System.Drawing.Size(366, 183);
            this.tlpV5Quant.TabIndex = 41;
            // 
            // label21
            // 
            this.label21.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(3, 32);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(99, 13);
            this.label21.TabIndex = 8;
            this.label21.Text = "Maximum Quantizer";
            // 
            // label22
            // 
            this.label22.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 110);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(188, 13);
            this.label22.TabIndex = 12;
            this.label22.Text = "Factor Between I and P Frame Quants";
            // 
            // label23
            // 
            this.label23.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(3, 58);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(127, 13);
            this.label23.TabIndex = 12;
            this.label23.Text = "Maximum Quantizer Delta";
            // 
            // label24
            // 
            this.label24.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 6);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(96, 13);
            this.label24.TabIndex = 13;
            this.label24.Text = "Minimum Quantizer";
            // 
            // label25
            // 
            this.label25.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(3, 84);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(87, 13);
            this.label25.TabIndex = 12;
            this.label25.Text = "Credits Quantizer";
            // 
            // textBox30
            // 
            this.textBox30.Location = new System.Drawing.Point(201, 133);
            this.textBox30.Name = "textBox30";
            this.textBox30.Size = new System.Drawing.Size(59, 20);
            this.textBox30.TabIndex = 24;
            // 
            // textBox31
            // 
            this.textBox31.Location = new System.Drawing.Point(201, 159);
            this.textBox31.Name = "textBox31";
            this.textBox31.Size = new System.Drawing.Size(59, 20);
            this.textBox31.TabIndex = 25;
            // 
            // label26
            // 
            this.label26.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(3, 136);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(192, 13);
            this.label26.TabIndex = 26;
            this.label26.Text = "Factor Between P and B Frame Quants";
            // 
            // label27
            // 
            this.label27.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(3, 163);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(92, 13);
            this.label27.TabIndex = 27;
            this.label27.Text = "Chroma QP Offset";
            // 
            // textBox32
            // 
            this.textBox32.Location = new System.Drawing.Point(201, 29);
            this.textBox32.Name = "textBox32";
            this.textBox32.Size = new System.Drawing.Size(59, 20);
            this.textBox32.TabIndex = 28;
            // 
            // textBox33
            // 
            this.textBox33.Location = new System.Drawing.Point(201, 55);
            this.textBox33.Name = "textBox33";
            this.textBox33.Size = new System.Drawing.Size(59, 20);
            this.textBox33.TabIndex = 29;
            // 
            // textBox34
            // 
            this.textBox34.Location = new System.Drawing.Point(201, 81);
            this.textBox34.Name = "textBox34";
            this.textBox34.Size = new System.Drawing.Size(59, 20);
            this.textBox34.TabIndex = 30;
            // 
            // textBox35
            // 
            this.textBox35.Location = new System.Drawing.Point(201, 107);
            this.textBox35.Name = "textBox35";
            this.textBox35.Size = new System.Drawing.Size(59, 20);
            this.textBox35.TabIndex = 31;
            // 
            // textBox38
            // 
            this.textBox38.Location = new System.Drawing.Point(201, 3);
            this.textBox38.Name = "textBox38";
            this.textBox38.Size = new System.Drawing.Size(59, 20);
            this.textBox38.TabIndex = 34;
            // 
            // tabAudio
            // 
            this.tabAudio.BackColor = System.Drawing.Color.White;
            this.tabAudio.Controls.Add(this.tabMainAudio);
            this.tabAudio.Location = new System.Drawing.Point(4, 22);
            this.tabAudio.Name = "tabAudio";
            this.tabAudio.Size = new System.Drawing.Size(788, 371);
            this.tabAudio.TabIndex = 2;
            this.tabAudio.Text = "Audio";
            // 
            // tabMainAudio
            // 
            this.tabMainAudio.Controls.Add(this.tabAudioGeneral);
            this.tabMainAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMainAudio.Location = new System.Drawing.Point(0, 0);
            this.tabMainAudio.Name = "tabMainAudio";
            this.tabMainAudio.SelectedIndex = 0;
            this.tabMainAudio.Size = new System.Drawing.Size(788, 371);
            this.tabMainAudio.TabIndex = 0;
            // 
            // tabAudioGeneral
            // 
            this.tabAudioGeneral.BackColor = System.Drawing.Color.White;
            this.tabAudioGeneral.Controls.Add(this.grpA1CLI);
            this.tabAudioGeneral.Controls.Add(this.grpA1Properties);
            this.tabAudioGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabAudioGeneral.Name = "tabAudioGeneral";
            this.tabAudioGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabAudioGeneral.Size = new System.Drawing.Size(780, 345);
            this.tabAudioGeneral.TabIndex = 0;
            this.tabAudioGeneral.Text = "General";
            // 
            // grpA1CLI
            // 
            this.grpA1CLI.Controls.Add(this.txtA1CCLI);
            this.grpA1CLI.Location = new System.Drawing.Point(390, 6);
            this.grpA1CLI.Name = "grpA1CLI";
            this.grpA1CLI.Size = new System.Drawing.Size(378, 148);
            this.grpA1CLI.TabIndex = 19;
            this.grpA1CLI.TabStop = false;
            this.grpA1CLI.Text = "Additional CLI Parameters";
            // 
            // txtA1CCLI
            // 
            this.txtA1CCLI.Location = new System.Drawing.Point(6, 19);
            this.txtA1CCLI.Multiline = true;
            this.txtA1CCLI.Name = "txtA1CCLI";
            this.txtA1CCLI.Size = new System.Drawing.Size(366, 123);
            this.txtA1CCLI.TabIndex = 0;
            // 
            // grpA1Properties
            // 
            this.grpA1Properties.Controls.Add(this.tlpA1P);
            this.grpA1Properties.Location = new System.Drawing.Point(6, 6);
            this.grpA1Properties.Name = "grpA1Properties";
            this.grpA1Properties.Size = new System.Drawing.Size(378, 186);
            this.grpA1Properties.TabIndex = 13;
            this.grpA1Properties.TabStop = false;
            this.grpA1Properties.Text = "Audio Properties";
            // 
            // tlpA1P
            // 
            this.tlpA1P.ColumnCount = 2;
            this.tlpA1P.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpA1P.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 270F));
            this.tlpA1P.Controls.Add(this.cmbA1PSample, 1, 4);
            this.tlpA1P.Controls.Add(this.lblA1PMode, 0, 1);
            this.tlpA1P.Controls.Add(this.lblA1PSample, 0, 4);
            this.tlpA1P.Controls.Add(this.lblA1PBitrate, 0, 2);
            this.tlpA1P.Controls.Add(this.lblA1PCodec, 0, 0);
            this.tlpA1P.Controls.Add(this.lblA1PVolume, 0, 5);
            this.tlpA1P.Controls.Add(this.cmbA1PCodec, 1, 0);
            this.tlpA1P.Controls.Add(this.cmbA1PMode, 1, 1);
            this.tlpA1P.Controls.Add(this.cmbA1PBitrate, 1, 2);
            this.tlpA1P.Controls.Add(this.txtA1PVolume, 1, 5);
            this.tlpA1P.Controls.Add(this.lblA1PChannels, 0, 3);
            this.tlpA1P.Controls.Add(this.cmbA1PChannels, 1, 3);
            this.tlpA1P.Location = new System.Drawing.Point(6, 19);
            this.tlpA1P.Name = "tlpA1P";
            this.tlpA1P.RowCount = 6;
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tlpA1P.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpA1P.Size = new System.Drawing.Size(366, 156);
            this.tlpA1P.TabIndex = 41;
            // 
            // cmbA1PSample
            // 
            this.cmbA1PSample.FormattingEnabled = true;
            this.cmbA1PSample.Location = new System.Drawing.Point(99, 107);
            this.cmbA1PSample.Name = "cmbA1PSample";
            this.cmbA1PSample.Size = new System.Drawing.Size(125, 21);
            this.cmbA1PSample.TabIndex = 10;
            // 
            // lblA1PMode
            // 
            this.lblA1PMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PMode.AutoSize = true;
            this.lblA1PMode.Location = new System.Drawing.Point(3, 32);
            this.lblA1PMode.Name = "lblA1PMode";
            this.lblA1PMode.Size = new System.Drawing.Size(34, 13);
            this.lblA1PMode.TabIndex = 8;
            this.lblA1PMode.Text = "Mode";
            // 
            // lblA1PSample
            // 
            this.lblA1PSample.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PSample.AutoSize = true;
            this.lblA1PSample.Location = new System.Drawing.Point(3, 110);
            this.lblA1PSample.Name = "lblA1PSample";
            this.lblA1PSample.Size = new System.Drawing.Size(90, 13);
            this.lblA1PSample.TabIndex = 12;
            this.lblA1PSample.Text = "Sample Rate (Hz)";
            // 
            // lblA1PBitrate
            // 
            this.lblA1PBitrate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PBitrate.AutoSize = true;
            this.lblA1PBitrate.Location = new System.Drawing.Point(3, 58);
            this.lblA1PBitrate.Name = "lblA1PBitrate";
            this.lblA1PBitrate.Size = new System.Drawing.Size(69, 13);
            this.lblA1PBitrate.TabIndex = 12;
            this.lblA1PBitrate.Text = "Bitrate (kbps)";
            // 
            // lblA1PCodec
            // 
            this.lblA1PCodec.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PCodec.AutoSize = true;
            this.lblA1PCodec.Location = new System.Drawing.Point(3, 6);
            this.lblA1PCodec.Name = "lblA1PCodec";
            this.lblA1PCodec.Size = new System.Drawing.Size(38, 13);
            this.lblA1PCodec.TabIndex = 13;
            this.lblA1PCodec.Text = "Codec";
            // 
            // lblA1PVolume
            // 
            this.lblA1PVolume.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PVolume.AutoSize = true;
            this.lblA1PVolume.Location = new System.Drawing.Point(3, 136);
            this.lblA1PVolume.Name = "lblA1PVolume";
            this.lblA1PVolume.Size = new System.Drawing.Size(59, 13);
            this.lblA1PVolume.TabIndex = 14;
            this.lblA1PVolume.Text = "Volume (%)";
            // 
            // cmbA1PCodec
            // 
            this.cmbA1PCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbA1PCodec.FormattingEnabled = true;
            this.cmbA1PCodec.Location = new System.Drawing.Point(99, 3);
            this.cmbA1PCodec.Name = "cmbA1PCodec";
            this.cmbA1PCodec.Size = new System.Drawing.Size(125, 21);
            this.cmbA1PCodec.TabIndex = 6;
            this.cmbA1PCodec.SelectedIndexChanged += new System.EventHandler(this.cmbA1PCodec_SelectedIndexChanged);
            // 
            // cmbA1PMode
            // 
            this.cmbA1PMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbA1PMode.FormattingEnabled = true;
            this.cmbA1PMode.Location = new System.Drawing.Point(99, 29);
            this.cmbA1PMode.Name = "cmbA1PMode";
            this.cmbA1PMode.Size = new System.Drawing.Size(125, 21);
            this.cmbA1PMode.TabIndex = 8;
            // 
            // cmbA1PBitrate
            // 
            this.cmbA1PBitrate.FormattingEnabled = true;
            this.cmbA1PBitrate.Location = new System.Drawing.Point(99, 55);
            this.cmbA1PBitrate.Name = "cmbA1PBitrate";
            this.cmbA1PBitrate.Size = new System.Drawing.Size(125, 21);
            this.cmbA1PBitrate.TabIndex = 9;
            // 
            // txtA1PVolume
            // 
            this.txtA1PVolume.Location = new System.Drawing.Point(99, 133);
            this.txtA1PVolume.Name = "txtA1PVolume";
            this.txtA1PVolume.Size = new System.Drawing.Size(49, 20);
            this.txtA1PVolume.TabIndex = 34;
            // 
            // lblA1PChannels
            // 
            this.lblA1PChannels.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblA1PChannels.AutoSize = true;
            this.lblA1PChannels.Location = new System.Drawing.Point(3, 84);
            this.lblA1PChannels.Name = "lblA1PChannels";
            this.lblA1PChannels.Size = new System.Drawing.Size(51, 13);
            this.lblA1PChannels.TabIndex = 12;
            this.lblA1PChannels.Text = "Channels";
            // 
            // cmbA1PChannels
            // 
            this.cmbA1PChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbA1PChannels.FormattingEnabled = true;
            this.cmbA1PChannels.Location = new System.Drawing.Point(99, 81);
            this.cmbA1PChannels.Name = "cmbA1PChannels";
            this.cmbA1PChannels.Size = new System.Drawing.Size(125, 21);
            this.cmbA1PChannels.TabIndex = 10;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(554, 407);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(110, 35);
            this.cmdOk.TabIndex = 5;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(670, 407);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(110, 35);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // tsMenu
            // 
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbGeneral,
            this.tsbVideo,
            this.tsbAudio});
            this.tsMenu.Location = new System.Drawing.Point(0, 0);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(792, 25);
            this.tsMenu.TabIndex = 7;
            this.tsMenu.Text = "tsMenu";
            // 
            // tsbGeneral
            // 
            this.tsbGeneral.Checked = true;
            this.tsbGeneral.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbGeneral.Image = new System.Drawing.Bitmap(16, 16);
            this.tsbGeneral.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGeneral.Name = "tsbGeneral";
            this.tsbGeneral.Size = new System.Drawing.Size(64, 22);
            this.tsbGeneral.Text = "General";
            this.tsbGeneral.Click += new System.EventHandler(this.tsbGeneral_Click);
            // 
            // tsbVideo
            // 
            this.tsbVideo.Image = new System.Drawing.Bitmap(16, 16);
            this.tsbVideo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVideo.Name = "tsbVideo";
            this.tsbVideo.Size = new System.Drawing.Size(53, 22);
            this.tsbVideo.Text = "Video";
            this.tsbVideo.Click += new System.EventHandler(this.tsbVideo_Click);
            // 
            // tsbAudio
            // 
            this.tsbAudio.Image = new System.Drawing.Bitmap(16, 16);
            this.tsbAudio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAudio.Name = "tsbAudio";
            this.tsbAudio.Size = new System.Drawing.Size(54, 22);
            this.tsbAudio.Text = "Audio";
            this.tsbAudio.Click += new System.EventHandler(this.tsbAudio_Click);
            // 
            // ProfileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(792, 454);
            this.Controls.Add(this.tsMenu);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.tabMain);
            this.Icon = System.Drawing.SystemIcons.Application;
            this.MinimumSize = new System.Drawing.Size(800, 488);
            this.Name = "ProfileForm";
            this.Text = "Add Profile";
            this.Load += new System.EventHandler(this.ProfileForm_Load);
            this.tabMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.grpGTime.ResumeLayout(false);
            this.tlpGT.ResumeLayout(false);
            this.tlpGT.PerformLayout();
            this.grpGProperties.ResumeLayout(false);
            this.tlpGP.ResumeLayout(false);
            this.tlpGP.PerformLayout();
            this.tabVideo.ResumeLayout(false);
            this.tabMainVideo.ResumeLayout(false);
            this.tabVideoGen1.ResumeLayout(false);
            this.grpV1AutoFramerate.ResumeLayout(false);
            this.tlpV1AutoFramerate.ResumeLayout(false);
            this.tlpV1AutoFramerate.PerformLayout();
            this.grpV1AutoResize.ResumeLayout(false);
            this.tlpV1AutoResize.ResumeLayout(false);
            this.tlpV1AutoResize.PerformLayout();
            this.grpV1Resolution.ResumeLayout(false);
            this.tlbV1Resolution.ResumeLayout(false);
            this.tlbV1Resolution.PerformLayout();
            this.grpV1Bitrate.ResumeLayout(false);
            this.tlpV1Bitrate.ResumeLayout(false);
            this.tlpV1Bitrate.PerformLayout();
            this.grV1Codec.ResumeLayout(false);
            this.tlpV1Codec.ResumeLayout(false);
            this.tlpV1Codec.PerformLayout();
            this.tabVideoGen2.ResumeLayout(false);
            this.grpV2AVS.ResumeLayout(false);
            this.tlpV2AVS.ResumeLayout(false);
            this.tlpV2AVS.PerformLayout();
            this.grpV2MediaFork.ResumeLayout(false);
            this.tlpV2MediaFork.ResumeLayout(false);
            this.tlpV2MediaFork.PerformLayout();
            this.grpV2Pad.ResumeLayout(false);
            this.tlpV2Pad.ResumeLayout(false);
            this.tlpV2Pad.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2PLeft)).EndInit();
            this.grpV2Crop.ResumeLayout(false);
            this.tlpV2Crop.ResumeLayout(false);
            this.tlpV2Crop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudV2CLeft)).EndInit();
            this.grpV2CLI.ResumeLayout(false);
            this.grpV2CLI.PerformLayout();
            this.tabVideoAdv1.ResumeLayout(false);
            this.grpV3RC.ResumeLayout(false);
            this.tlpV3RC.ResumeLayout(false);
            this.tlpV3RC.PerformLayout();
            this.grpV3KI.ResumeLayout(false);
            this.tlpV3KI.ResumeLayout(false);
            this.tlpV3KI.PerformLayout();
            this.grpV3Misc.ResumeLayout(false);
            this.tlpV3Misc.ResumeLayout(false);
            this.tlpV3Misc.PerformLayout();
            this.tabVideoAdv2.ResumeLayout(false);
            this.grpV4BFrames.ResumeLayout(false);
            this.tlpV4BFrames.ResumeLayout(false);
            this.tlpV4BFrames.PerformLayout();
            this.grpV4Flags.ResumeLayout(false);
            this.tlpV4Flags.ResumeLayout(false);
            this.tlpV4Flags.PerformLayout();
            this.grpV4ME.ResumeLayout(false);
            this.tlpV4ME.ResumeLayout(false);
            this.tlpV4ME.PerformLayout();
            this.tabVideoAdv3.ResumeLayout(false);
            this.grpV5MO.ResumeLayout(false);
            this.tlpV5MO1.ResumeLayout(false);
            this.tlpV5MO1.PerformLayout();
            this.tlpV5MO2.ResumeLayout(false);
            this.tlpV5MO2.PerformLayout();
            this.grpV5QO.ResumeLayout(false);
            this.tlpV5QO.ResumeLayout(false);
            this.tlpV5QO.PerformLayout();
            this.grpV5Quant.ResumeLayout(false);
            this.tlpV5Quant.ResumeLayout(false);
            this.tlpV5Quant.PerformLayout();
            this.tabAudio.ResumeLayout(false);
            this.tabMainAudio.ResumeLayout(false);
            this.tabAudioGeneral.ResumeLayout(false);
            this.grpA1CLI.ResumeLayout(false);
            this.grpA1CLI.PerformLayout();
            this.grpA1Properties.ResumeLayout(false);
            this.tlpA1P.ResumeLayout(false);
            this.tlpA1P.PerformLayout();
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabVideo;
        private System.Windows.Forms.TabPage tabAudio;
        private System.Windows.Forms.GroupBox grpGProperties;
        private System.Windows.Forms.TableLayoutPanel tlpGP;
        private System.Windows.Forms.TextBox txtGPName;
        private System.Windows.Forms.Label lblGPEncoder;
        private System.Windows.Forms.ComboBox cmbGPEncoder;
        private System.Windows.Forms.Label lblGPName;
        private System.Windows.Forms.TabControl tabMainVideo;
        private System.Windows.Forms.TabPage tabVideoGen1;
        private System.Windows.Forms.TabPage tabVideoAdv1;
        private System.Windows.Forms.TabControl tabMainAudio;
        private System.Windows.Forms.TabPage tabAudioGeneral;
        private System.Windows.Forms.GroupBox grpA1Properties;
        private System.Windows.Forms.TableLayoutPanel tlpA1P;
        private System.Windows.Forms.ComboBox cmbA1PSample;
        private System.Windows.Forms.Label lblA1PMode;
        private System.Windows.Forms.Label lblA1PSample;
        private System.Windows.Forms.Label lblA1PBitrate;
        private System.Windows.Forms.Label lblA1PCodec;
        private System.Windows.Forms.Label lblA1PVolume;
        private System.Windows.Forms.ComboBox cmbA1PCodec;
        private System.Windows.Forms.ComboBox cmbA1PMode;
        private System.Windows.Forms.ComboBox cmbA1PBitrate;
        private System.Windows.Forms.TextBox txtA1PVolume;
        private System.Windows.Forms.Label lblA1PChannels;
        private System.Windows.Forms.ComboBox cmbA1PChannels;
        private System.Windows.Forms.TabPage tabVideoAdv3;
        private System.Windows.Forms.GroupBox grV1Codec;
        private System.Windows.Forms.TableLayoutPanel tlpV1Codec;
        private System.Windows.Forms.ComboBox cmbV1CCodec;
        private System.Windows.Forms.Label lblV1CCodec;
        private System.Windows.Forms.Label lblV1CProfile;
        private System.Windows.Forms.Label lblV1CLevel;
        private System.Windows.Forms.ComboBox cmbV1CProfile;
        private System.Windows.Forms.ComboBox cmbV1CLevel;
        private System.Windows.Forms.GroupBox grpV1Bitrate;
        private System.Windows.Forms.TableLayoutPanel tlpV1Bitrate;
        private System.Windows.Forms.Label lblV1BMode;
        private System.Windows.Forms.Label lblV1BBitrate;
        private System.Windows.Forms.Label lblV1BQuant;
        private System.Windows.Forms.Label lblV1BQuality;
        private System.Windows.Forms.ComboBox cmbV1BMode;
        private System.Windows.Forms.ComboBox cmbV1BBitrate;
        private System.Windows.Forms.GroupBox grpGTime;
        private System.Windows.Forms.TableLayoutPanel tlpGT;
        private System.Windows.Forms.Label lblGTPos;
        private System.Windows.Forms.TextBox txtGTPos;
        private System.Windows.Forms.Label lblGTDur;
        private System.Windows.Forms.TextBox txtGTDur;
        private System.Windows.Forms.GroupBox grpV1Resolution;
        private System.Windows.Forms.TableLayoutPanel tlbV1Resolution;
        private System.Windows.Forms.Label lblV1RWidth;
        private System.Windows.Forms.Label lblV1RHeight;
        private System.Windows.Forms.Label lblV1RFramerate;
        private System.Windows.Forms.Label lblV1RAspect;
        private System.Windows.Forms.ComboBox cmbV1RWidth;
        private System.Windows.Forms.ComboBox cmbV1RHeight;
        private System.Windows.Forms.ComboBox cmbV1RAspect;
        private System.Windows.Forms.ComboBox cmbV1RFramerate;
        private System.Windows.Forms.GroupBox grpV1AutoResize;
        private System.Windows.Forms.TableLayoutPanel tlpV1AutoResize;
        private System.Windows.Forms.Label lblV1AEnabled;
        private System.Windows.Forms.Label lblV1AMaxRes;
        private System.Windows.Forms.Label lblV1AMod16;
        private System.Windows.Forms.ComboBox cmbV1AMaxRes;
        private System.Windows.Forms.CheckBox chkV1AEnabled;
        private System.Windows.Forms.CheckBox chkV1AMod16;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.GroupBox grpA1CLI;
        private System.Windows.Forms.TextBox txtA1CCLI;
        private System.Windows.Forms.Label lblV1ATotal;
        private System.Windows.Forms.CheckBox chkV1ATotal;
        private System.Windows.Forms.TabPage tabVideoGen2;
        private System.Windows.Forms.GroupBox grpV2MediaFork;
        private System.Windows.Forms.TableLayoutPanel tlpV2MediaFork;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBox11;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.CheckBox checkBox15;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.TextBox txtV1BQuality;
        private System.Windows.Forms.TextBox txtV1BQuant;
        private System.Windows.Forms.GroupBox grpV3Misc;
        private System.Windows.Forms.TableLayoutPanel tlpV3Misc;
        private System.Windows.Forms.Label lblV3MThreads;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox txtV3MThreads;
        private System.Windows.Forms.TextBox textBox18;
        private System.Windows.Forms.CheckBox checkBox20;
        private System.Windows.Forms.GroupBox grpV3RC;
        private System.Windows.Forms.TableLayoutPanel tlpV3RC;
        private System.Windows.Forms.Label lblV3RMinBitrate;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label lblV3RMaxBitrate;
        private System.Windows.Forms.Label lblV3RBufSize;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.TextBox txtV3RMinBitrate;
        private System.Windows.Forms.TextBox txtV3RMaxBitrate;
        private System.Windows.Forms.TextBox textBox24;
        private System.Windows.Forms.TextBox textBox25;
        private System.Windows.Forms.TextBox textBox26;
        private System.Windows.Forms.TextBox textBox27;
        private System.Windows.Forms.GroupBox grpV3KI;
        private System.Windows.Forms.TableLayoutPanel tlpV3KI;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label lblV3KKeyInt;
        private System.Windows.Forms.TextBox textBox20;
        private System.Windows.Forms.TextBox txtV3KKeyInt;
        private System.Windows.Forms.TabPage tabVideoAdv2;
        private System.Windows.Forms.GroupBox grpV4ME;
        private System.Windows.Forms.TableLayoutPanel tlpV4ME;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.ComboBox comboBox10;
        private System.Windows.Forms.ComboBox comboBox11;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox textBox22;
        private System.Windows.Forms.TextBox textBox23;
        private System.Windows.Forms.TextBox txtV3RBufSize;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.TextBox textBox29;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.GroupBox grpV5QO;
        private System.Windows.Forms.TableLayoutPanel tlpV5QO;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label lblV5QOCABAC;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.TextBox textBox39;
        private System.Windows.Forms.GroupBox grpV5Quant;
        private System.Windows.Forms.TableLayoutPanel tlpV5Quant;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBox30;
        private System.Windows.Forms.TextBox textBox31;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBox32;
        private System.Windows.Forms.TextBox textBox33;
        private System.Windows.Forms.TextBox textBox34;
        private System.Windows.Forms.TextBox textBox35;
        private System.Windows.Forms.TextBox textBox38;
        private System.Windows.Forms.GroupBox grpV2CLI;
        private System.Windows.Forms.TextBox txtV2CCLI;
        private System.Windows.Forms.GroupBox grpV4Flags;
        private System.Windows.Forms.TableLayoutPanel tlpV4Flags;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.GroupBox grpV5MO;
        private System.Windows.Forms.TableLayoutPanel tlpV5MO1;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox24;
        private System.Windows.Forms.CheckBox checkBox25;
        private System.Windows.Forms.TableLayoutPanel tlpV5MO2;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.ComboBox comboBox12;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox chkV5QOCABAC;
        private System.Windows.Forms.CheckBox checkBox22;
        private System.Windows.Forms.CheckBox checkBox23;
        private System.Windows.Forms.GroupBox grpV4BFrames;
        private System.Windows.Forms.TableLayoutPanel tlpV4BFrames;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.CheckBox checkBox26;
        private System.Windows.Forms.ComboBox comboBox16;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.TextBox textBox41;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.TextBox textBox42;
        private System.Windows.Forms.CheckBox checkBox27;
        private System.Windows.Forms.CheckBox checkBox28;
        private System.Windows.Forms.CheckBox checkBox29;
        private System.Windows.Forms.CheckBox checkBox30;
        private System.Windows.Forms.GroupBox grpV2Pad;
        private System.Windows.Forms.TableLayoutPanel tlpV2Pad;
        private System.Windows.Forms.Label lblV2PTop;
        private System.Windows.Forms.NumericUpDown nudV2PRight;
        private System.Windows.Forms.NumericUpDown nudV2PBottom;
        private System.Windows.Forms.Label lblV2PBottom;
        private System.Windows.Forms.NumericUpDown nudV2PTop;
        private System.Windows.Forms.Label lblV2PRight;
        private System.Windows.Forms.Label lblV2PLeft;
        private System.Windows.Forms.NumericUpDown nudV2PLeft;
        private System.Windows.Forms.GroupBox grpV2Crop;
        private System.Windows.Forms.TableLayoutPanel tlpV2Crop;
        private System.Windows.Forms.Label lblV2CTop;
        private System.Windows.Forms.NumericUpDown nudV2CRight;
        private System.Windows.Forms.NumericUpDown nudV2CBottom;
        private System.Windows.Forms.Label lblV2CBottom;
        private System.Windows.Forms.NumericUpDown nudV2CTop;
        private System.Windows.Forms.Label lblV2CRight;
        private System.Windows.Forms.Label lblV2CLeft;
        private System.Windows.Forms.NumericUpDown nudV2CLeft;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.ToolStrip tsMenu;
        private System.Windows.Forms.ToolStripButton tsbGeneral;
        private System.Windows.Forms.ToolStripButton tsbVideo;
        private System.Windows.Forms.ToolStripButton tsbAudio;
        private System.Windows.Forms.GroupBox grpV2AVS;
        private System.Windows.Forms.TableLayoutPanel tlpV2AVS;
        private System.Windows.Forms.Label lblV2AManualFPS;
        private System.Windows.Forms.Label lblV2AConvertFPS;
        private System.Windows.Forms.Label lblV2AAutoFPS;
        private System.Windows.Forms.TextBox txtV2AManualFPS;
        private System.Windows.Forms.CheckBox chkV2AAutoFPS;
        private System.Windows.Forms.CheckBox chkV2AConvertFPS;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox chkV2AEnabled;
        private System.Windows.Forms.Label lblV2AEnabled;
        private System.Windows.Forms.GroupBox grpV1AutoFramerate;
        private System.Windows.Forms.TableLayoutPanel tlpV1AutoFramerate;
        private System.Windows.Forms.Label lblV1AFEnabled;
        private System.Windows.Forms.CheckBox chkV1AFEnabled;
    }
}
