/*
 * Edits one conversion profile of a device and passes every value back through a ConversionBridge.
 * When the form loads, PopulateFields copies the stored values of the starting profile into the
 * controls. Picking a video codec, video level or audio codec clears the dependent drop-downs and
 * asks the bridge to refill them through the public Add* methods. OK runs checkForErrors and then
 * either adds a profile or updates the existing one. The window title doubles as the add/edit
 * flag, so the Load handler must set it before OK is pressed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Zalnetra
{
    public partial class ProfileForm : Form
    {
        /// <summary>
        /// Receives every lookup, validation and save; each dependent-list handler asks it to
        /// refill the combo boxes after they are cleared.
        /// </summary>
        private Zalnetra.Core.ConversionBridge m_zalnetraGUI;
        private String m_deviceName;
        /// <summary>
        /// Name of the profile the form was opened on: the source PopulateFields reads from, the
        /// key UpdateConversion replaces, and the value checkForErrors compares against to detect a
        /// rename.
        /// </summary>
        private String m_profileNameOld;
        /// <summary>
        /// Read only in ProfileForm_Load, which turns it into the title text that later code uses
        /// to tell adding from editing.
        /// </summary>
        private Boolean m_adding;

        /// <summary>
        /// With this constructor m_zalnetraGUI stays null. The handlers that check it return early,
        /// but ProfileForm_Closing and cmdOk_Click call it without a check.
        /// </summary>
        public ProfileForm()
        {
            InitializeComponent();
        }

        public ProfileForm(Zalnetra.Core.ConversionBridge zalnetraGUI, String deviceName, String profileName, Boolean newProfile)
        {
            InitializeComponent();
            // Subscribing here and not in the parameterless constructor keeps ProfileForm_Closing,
            // which dereferences the bridge, attached only when a bridge is supplied.
            SubscribeClosing();

            m_zalnetraGUI = zalnetraGUI;
            m_adding = newProfile;
            m_deviceName = deviceName;
            m_profileNameOld = profileName;
        }

        /// <summary>
        /// Public, so calling it more than once attaches the handler again and ClearLog then runs
        /// once per subscription.
        /// </summary>
        public void SubscribeClosing()
        {
            this.Closing += new System.ComponentModel.CancelEventHandler(ProfileForm_Closing);
        }

        private void ProfileForm_Load(object sender, EventArgs e)
        {
            // Both branches fill the fields from m_profileNameOld, so a new profile starts as a
            // copy of that profile's settings with only the name blanked.
            if (m_adding)
            {
                PopulateFields();
                // This exact string is what cmdOk_Click and checkForErrors compare against to
                // choose AddConversion over UpdateConversion.
                this.Text = "Add Profile";
                txtGPName.Text = "";
            }
            else
            {
                PopulateFields();
                this.Text = "Edit Profile";
            }
        }

        private void ProfileForm_Closing(object sender, CancelEventArgs e)
        {           
            // Runs for both OK and Cancel, since both end in Close.
            m_zalnetraGUI.ClearLog();
        }

        private void tsbGeneral_Click(object sender, EventArgs e)
        {
            tabMain.SelectedTab = tabGeneral;
            // Clearing all three buttons before checking the clicked one keeps exactly one toolbar
            // button checked, matching the selected tab.
            uncheckTSB();
            tsbGeneral.Checked = true;
        }

        private void tsbVideo_Click(object sender, EventArgs e)
        {
            tabMain.SelectedTab = tabVideo;
            uncheckTSB();
            tsbVideo.Checked = true;
        }

        private void tsbAudio_Click(object sender, EventArgs e)
        {
            tabMain.SelectedTab = tabAudio;
            uncheckTSB();
            tsbAudio.Checked = true;  
        }

        private void uncheckTSB()
        {
            tsbGeneral.Checked = false;
            tsbVideo.Checked = false;
            tsbAudio.Checked = false;  
        }

        private void cmbV1CCodec_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_zalnetraGUI == null) return;
            
            // Clearing first stops the profile and level lists from keeping entries from the
            // previous codec.
            cmbV1CProfile.Items.Clear();
            cmbV1CLevel.Items.Clear();
            
            // This bridge call is expected to put items back into the cleared lists; selecting
            // index 0 below on a list that is still empty throws ArgumentOutOfRangeException.
            m_zalnetraGUI.RenameByKey(m_deviceName, cmbV1CCodec.SelectedItem.ToString());

            if(cmbV1CProfile.SelectedItem == null) cmbV1CProfile.SelectedIndex = 0;
            // Moving the level from -1 to 0 raises cmbV1CLevel_SelectedIndexChanged, so one codec
            // change cascades into refilling the bitrate, resolution and max-resolution lists.
            if(cmbV1CLevel.SelectedItem == null) cmbV1CLevel.SelectedIndex = 0; 

        }

        private void cmbV1CLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_zalnetraGUI == null) return;

            // Every list that depends on the codec and level pair is emptied before SetOutput
            // runs.
            cmbV1BMode.Items.Clear();
            cmbV1BBitrate.Items.Clear();

            cmbV1RWidth.Items.Clear();
            cmbV1RHeight.Items.Clear();
            cmbV1RAspect.Items.Clear();
            cmbV1RFramerate.Items.Clear();

            cmbV1AMaxRes.Items.Clear();

            m_zalnetraGUI.SetOutput(m_deviceName, cmbV1CCodec.SelectedItem.ToString(), cmbV1CLevel.SelectedItem.ToString()); 

            // Only the mode and aspect boxes get a default; they are DropDownList style and cannot
            // hold typed text, while the editable bitrate, size, framerate and max-resolution
            // boxes are left without a selection.
            if (cmbV1BMode.SelectedItem == null) cmbV1BMode.SelectedIndex = 0;
            if (cmbV1RAspect.SelectedItem == null) cmbV1RAspect.SelectedIndex = 0; 

        }

        private void cmbA1PCodec_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_zalnetraGUI == null) return;

            cmbA1PMode.Items.Clear();
            cmbA1PBitrate.Items.Clear();

            cmbA1PSample.Items.Clear();
            cmbA1PChannels.Items.Clear();

            // The video codec is passed along with the audio codec, so the audio option lists
            // depend on both choices.
            m_zalnetraGUI.MoveEntry(m_deviceName, cmbV1CCodec.SelectedItem.ToString(), cmbA1PCodec.SelectedItem.ToString());

            if (cmbA1PMode.SelectedItem == null) cmbA1PMode.SelectedIndex = 0;
            // Index 1 requires at least two sample-rate entries after the refill; with fewer, the
            // assignment throws.
            if (cmbA1PSample.SelectedItem == null) cmbA1PSample.SelectedIndex = 1; 

        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // Nothing is saved unless every validation passes; a failed check leaves the form open
            // with its values intact.
            if (!checkForErrors()) return;

            if (this.Text == "Add Profile")
            {
                // The argument order matches the order PopulateFields reads values in, so each
                // control round-trips to the same stored position.
                m_zalnetraGUI.AddConversion(m_deviceName, m_profileNameOld, txtGPName.Text, cmbGPEncoder.Text, txtGTPos.Text, txtGTDur.Text, cmbV1CCodec.Text,
                         cmbV1CProfile.Text, cmbV1CLevel.Text, cmbV1BMode.Text, cmbV1BBitrate.Text, txtV1BQuality.Text, txtV1BQuant.Text, cmbV1RWidth.Text,
                         cmbV1RHeight.Text, cmbV1RAspect.Text, cmbV1RFramerate.Text, chkV1AEnabled.Checked, cmbV1AMaxRes.Text, chkV1AMod16.Checked,
                         chkV1ATotal.Checked, chkV1AFEnabled.Checked, nudV2CTop.Text, nudV2CBottom.Text, nudV2CLeft.Text, nudV2CRight.Text,
                         nudV2PTop.Text, nudV2PBottom.Text, nudV2PLeft.Text, nudV2PRight.Text, txtV2CCLI.Text, chkV2AEnabled.Checked,
                         chkV2AAutoFPS.Checked, txtV2AManualFPS.Text, chkV2AConvertFPS.Checked, txtV3RBufSize.Text,
                         txtV3RMinBitrate.Text, txtV3RMaxBitrate.Text, txtV3KKeyInt.Text, txtV3MThreads.Text, chkV5QOCABAC.Checked, cmbA1PCodec.Text,
                         cmbA1PMode.Text, cmbA1PBitrate.Text, cmbA1PChannels.Text, cmbA1PSample.Text, txtA1PVolume.Text, txtA1CCLI.Text);

                m_zalnetraGUI.ShowWarning(txtGPName.Text);
            }
            else
            {
                // The old name serves as the lookup key and the new name as the replacement, so
                // one call both renames and updates.
                m_zalnetraGUI.UpdateConversion(m_deviceName, m_profileNameOld, txtGPName.Text, cmbGPEncoder.Text, txtGTPos.Text, txtGTDur.Text, cmbV1CCodec.Text,
                         cmbV1CProfile.Text, cmbV1CLevel.Text, cmbV1BMode.Text, cmbV1BBitrate.Text, txtV1BQuality.Text, txtV1BQuant.Text, cmbV1RWidth.Text,
                         cmbV1RHeight.Text, cmbV1RAspect.Text, cmbV1RFramerate.Text, chkV1AEnabled.Checked, cmbV1AMaxRes.Text, chkV1AMod16.Checked,
                         chkV1ATotal.Checked, chkV1AFEnabled.Checked, nudV2CTop.Text, nudV2CBottom.Text, nudV2CLeft.Text, nudV2CRight.Text,
                         nudV2PTop.Text, nudV2PBottom.Text, nudV2PLeft.Text, nudV2PRight.Text, txtV2CCLI.Text, chkV2AEnabled.Checked,
                         chkV2AAutoFPS.Checked, txtV2AManualFPS.Text, chkV2AConvertFPS.Checked, txtV3RBufSize.Text,
                         txtV3RMinBitrate.Text, txtV3RMaxBitrate.Text, txtV3KKeyInt.Text, txtV3MThreads.Text, chkV5QOCABAC.Checked, cmbA1PCodec.Text,
                         cmbA1PMode.Text, cmbA1PBitrate.Text, cmbA1PChannels.Text, cmbA1PSample.Text, txtA1PVolume.Text, txtA1CCLI.Text);

                // The extra notice appears only for a rename; an edit that keeps the name shows
                // nothing.
                if (m_profileNameOld != txtGPName.Text)
                {
                    m_zalnetraGUI.ShowInfo(txtGPName.Text);
                }
            }
            // Closing raises Closing, which clears the bridge log.
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PopulateFields()
        {
            if (m_zalnetraGUI == null) return;

            // These three bridge calls run before any field is read, so whatever state they reset
            // is already reset when the getters are called.
            m_zalnetraGUI.ClearCompleted();
            m_zalnetraGUI.CancelByKey(m_deviceName);
            m_zalnetraGUI.DeleteOutput(m_deviceName);

            txtGPName.Text = m_profileNameOld;
            cmbGPEncoder.Text = m_zalnetraGUI.GetOutputPath(m_deviceName, m_profileNameOld);
            txtGTPos.Text = m_zalnetraGUI.GetDuration(m_deviceName, m_profileNameOld);
            txtGTDur.Text = m_zalnetraGUI.GetFrameRate(m_deviceName, m_profileNameOld);
            // Assigning Text on this DropDownList box selects the matching item and fires the
            // codec handler, which clears the profile and level lists and calls the bridge before
            // their stored values are applied on the next two lines.
            cmbV1CCodec.Text = m_zalnetraGUI.GetFormat(m_deviceName, m_profileNameOld);
            cmbV1CProfile.Text = m_zalnetraGUI.GetCodec(m_deviceName, m_profileNameOld);
            // Setting the level the same way can fire the level handler, which clears the bitrate
            // and resolution lists before the stored values below are written into them.
            cmbV1CLevel.Text = m_zalnetraGUI.GetContainer(m_deviceName, m_profileNameOld);
            cmbV1BMode.Text = m_zalnetraGUI.GetSource(m_deviceName, m_profileNameOld);
            cmbV1BBitrate.Text = m_zalnetraGUI.GetWidth(m_deviceName, m_profileNameOld);
            txtV1BQuality.Text = m_zalnetraGUI.GetHeight(m_deviceName, m_profileNameOld);
            txtV1BQuant.Text = m_zalnetraGUI.GetFileSize(m_deviceName, m_profileNameOld);
            cmbV1RWidth.Text = m_zalnetraGUI.GetAudioBitrate(m_deviceName, m_profileNameOld);
            cmbV1RHeight.Text = m_zalnetraGUI.GetVideoBitrate(m_deviceName, m_profileNameOld);
            cmbV1RAspect.Text = m_zalnetraGUI.GetPreset(m_deviceName, m_profileNameOld);
            cmbV1RFramerate.Text = m_zalnetraGUI.GetVolume(m_deviceName, m_profileNameOld);
            chkV1AEnabled.Checked = m_zalnetraGUI.IsEnabled(m_deviceName, m_profileNameOld);
            cmbV1AMaxRes.Text = m_zalnetraGUI.GetTitle(m_deviceName, m_profileNameOld);
            chkV1AMod16.Checked = m_zalnetraGUI.IsLocked(m_deviceName, m_profileNameOld);
            chkV1ATotal.Checked = m_zalnetraGUI.IsDeinterlaced(m_deviceName, m_profileNameOld);
            chkV1AFEnabled.Checked = m_zalnetraGUI.IsTwoPass(m_deviceName, m_profileNameOld);
            // The NumericUpDown boxes get their values as text; a string outside 0 to 500 or a
            // non-number is handled by the control itself, not here.
            nudV2CTop.Text = m_zalnetraGUI.GetRotation(m_deviceName, m_profileNameOld);
            nudV2CBottom.Text = m_zalnetraGUI.GetCropTop(m_deviceName, m_profileNameOld);
            nudV2CLeft.Text = m_zalnetraGUI.GetCropBottom(m_deviceName, m_profileNameOld);
            nudV2CRight.Text = m_zalnetraGUI.GetCropLeft(m_deviceName, m_profileNameOld);
            nudV2PTop.Text = m_zalnetraGUI.GetCropRight(m_deviceName, m_profileNameOld);
            nudV2PBottom.Text = m_zalnetraGUI.GetDelay(m_deviceName, m_profileNameOld);
            nudV2PLeft.Text = m_zalnetraGUI.GetStartTime(m_deviceName, m_profileNameOld);
            nudV2PRight.Text = m_zalnetraGUI.GetEndTime(m_deviceName, m_profileNameOld);
            txtV2CCLI.Text = m_zalnetraGUI.GetAspect(m_deviceName, m_profileNameOld);
            chkV2AEnabled.Checked = m_zalnetraGUI.IsAutoCrop(m_deviceName, m_profileNameOld);
            chkV2AAutoFPS.Checked = m_zalnetraGUI.IsCopyAudio(m_deviceName, m_profileNameOld);
            txtV2AManualFPS.Text = m_zalnetraGUI.GetSubtitleIndex(m_deviceName, m_profileNameOld);
            chkV2AConvertFPS.Checked = m_zalnetraGUI.IsSubtitleBurned(m_deviceName, m_profileNameOld);
            txtV3RBufSize.Text = m_zalnetraGUI.GetQuality(m_deviceName, m_profileNameOld);
            txtV3RMinBitrate.Text = m_zalnetraGUI.GetThreads(m_deviceName, m_profileNameOld);
            txtV3RMaxBitrate.Text = m_zalnetraGUI.GetSampleRate(m_deviceName, m_profileNameOld);
            txtV3KKeyInt.Text = m_zalnetraGUI.GetDeblock(m_deviceName, m_profileNameOld);
            txtV3MThreads.Text = m_zalnetraGUI.GetProfile(m_deviceName, m_profileNameOld);
            chkV5QOCABAC.Checked = m_zalnetraGUI.IsMuxed(m_deviceName, m_profileNameOld);
            // The audio codec is set before the audio mode, bitrate, channels and sample rate, so
            // its handler clears and refills those lists first.
            cmbA1PCodec.Text = m_zalnetraGUI.GetOutputFolder(m_deviceName, m_profileNameOld);
            cmbA1PMode.Text = m_zalnetraGUI.GetAudioCodec(m_deviceName, m_profileNameOld);
            cmbA1PBitrate.Text = m_zalnetraGUI.GetAudioTrack(m_deviceName, m_profileNameOld);
            cmbA1PChannels.Text = m_zalnetraGUI.GetChannelLayout(m_deviceName, m_profileNameOld);
            cmbA1PSample.Text = m_zalnetraGUI.GetSampleFormat(m_deviceName, m_profileNameOld);
            txtA1PVolume.Text = m_zalnetraGUI.GetLevel(m_deviceName, m_profileNameOld);
            txtA1CCLI.Text = m_zalnetraGUI.GetLanguage(m_deviceName, m_profileNameOld);
        }

        /// <summary>
        /// These Add* methods are the only way items enter the lists here; the bridge calls them
        /// from inside the handlers and from PopulateFields.
        /// </summary>
        public void AddEncoder(string encoder)
        {
            cmbGPEncoder.Items.Add(encoder);
        }

        public void AddVideoCodec(string vt)
        {
            cmbV1CCodec.Items.Add(vt);
        }

        public void AddVideoProfile(string p)
        {
            cmbV1CProfile.Items.Add(p);
        }

        public void AddVideoLevel(string l)
        {
            cmbV1CLevel.Items.Add(l);
        }

        public void AddBitrateMode(string value)
        {
            cmbV1BMode.Items.Add(value);
        }
        public void AddBitrateValue(string value)
        {
            cmbV1BBitrate.Items.Add(value);

        }
        public void AddResolutionWidth(string value)
        {
            cmbV1RWidth.Items.Add(value);
        }
        public void AddResolutionHeight(string value)
        {
            cmbV1RHeight.Items.Add(value);
        }
        public void AddAspectRatio(string value)
        {
            cmbV1RAspect.Items.Add(value);
        }
        public void AddFramerate(string value)
        {
            cmbV1RFramerate.Items.Add(value);
        }
        public void AddMaxResolution(string value)
        {
            cmbV1AMaxRes.Items.Add(value);
        }
        public void AddAudioCodec(string at)
        {
            cmbA1PCodec.Items.Add(at);
        }
        public void AddAudioMode(string value)
        {
            cmbA1PMode.Items.Add(value);
        }
        public void AddAudioBitrate(string value)
        {
            cmbA1PBitrate.Items.Add(value);
        }
        public void AddAudioChannels(string value)
        {
            cmbA1PChannels.Items.Add(value);
        }
        public void AddAudioSampleRate(string value)
        {
            cmbA1PSample.Items.Add(value);
        }

        private Boolean checkForErrors()
        {
            // A name clash is checked only when adding or renaming, so saving an unrenamed profile
            // does not match against itself.
            if (this.Text == "Add Profile" || m_profileNameOld != txtGPName.Text)
            {
                if (m_zalnetraGUI.HasConversion(m_deviceName, txtGPName.Text))
                {
                    MessageBox.Show("A Profile with that name already exists. Please choose another name.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            // The checks stop at the first failure: each one shows its own message and returns
            // false.
            Boolean test;
            //Check that the choice of resolution is supported by the profile
            test = m_zalnetraGUI.UpdateFromOutput(m_deviceName, cmbV1CCodec.Text,
                                                        cmbV1CProfile.Text,
                                                        cmbV1CLevel.Text,
                                                        cmbV1RWidth.Text == "Original" ? "0" : cmbV1RWidth.Text,
                                                        cmbV1RHeight.Text == "Original" ? "0" : cmbV1RHeight.Text);
            // Example: width "Original" and height "720" reach the bridge as "0" and "720"; the
            // literal "Original" is never passed through.
            if (!test)
            {
                MessageBox.Show("The resolution you have chosen is not supported. Please use a smaller resolution.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The bitrate tested here comes from the audio bitrate box, paired with the video
            // codec.
            test = m_zalnetraGUI.HasOutput(m_deviceName, cmbV1CCodec.Text,
                                                        cmbA1PBitrate.Text);
            if (!test)
            {
                MessageBox.Show("The bitrate you have chosen is not supported. Please use a smaller bitrate.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // This check passes the video codec together with the audio codec, so a valid audio
            // choice can still fail depending on the video codec.
            test = m_zalnetraGUI.HasError(m_deviceName, cmbV1CCodec.Text,
                                                      cmbA1PCodec.Text);
            if (!test)
            {
                MessageBox.Show("To encoding MPEG-2 video, you must use the MPEG-2 video codec and MP2 audio codec.", "Cannot Add/Edit Profile", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
