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
			bool queueSelected = false;
			bool liveSelected = false;
			
			if (tv.SelectedItems.Count == 1)
			{
				queueSelected = true;
			}
			if (aaa0241f25fe259f.SelectedItems.Count == 1)
			{
				liveSelected = true;
			}
			// Exactly one list may hold exactly one selected item. Nothing happens when neither
			// list or both lists have one, or when a list has several items selected.
			if ((queueSelected == false && liveSelected == false) || (queueSelected == true && liveSelected == true))
			{
				return;
			}
			
			string path = "";
			
			if (queueSelected == true)
			{
				path = my.GetProgressText(tv.SelectedItems[0].Index);
			}
			
			if (liveSelected == true)
			{
				path = my.GetLiveProgressText(aaa0241f25fe259f.SelectedItems[0].Index);
			}
			
			// An empty progress text means the item has no file to open yet.
			if (path == "")
			{
				return;
			}
			
			string fileName = System.IO.Path.GetFileName(path);
			string directory = System.IO.Path.GetDirectoryName(path);
			
			System.Diagnostics.Process process = new System.Diagnostics.Process();
			// Only the bare file name is passed here; its folder goes in separately as the working
			// directory on the next line.
			process.StartInfo.FileName = fileName;
			process.StartInfo.WorkingDirectory = directory;
			
			// Any exception from starting the process is discarded, so a file that cannot be
			// opened leaves no message and no log entry.
			try {
				process.Start();
			}
			catch (Exception) {}
		}
		
		void OnDeleteFilesClick(object sender, System.EventArgs e)
		{
			bool queueSelected = true;
			bool liveSelected = true;
			
			if (tv.SelectedItems.Count == 0)
			{
				queueSelected = false;
			}
			if (aaa0241f25fe259f.SelectedItems.Count == 0)
			{
				liveSelected = false;
			}
			if (queueSelected == false && liveSelected == false)
			{
				return;
			}
			
			// Selections in both lists at once are refused: both selections are cleared and the
			// user must pick again, so one click only ever changes one list.
			if (queueSelected == true)
			{
				if (liveSelected == true)
				{
					tv.SelectedItems.Clear();
					aaa0241f25fe259f.SelectedItems.Clear();
					
					System.Windows.Forms.MessageBox.Show("Please re-select file to delete again", "Delete Files", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}
			}
			
			if (queueSelected == true)
			{
				int[] indices = new int[tv.SelectedItems.Count];
				for (int i = 0; i < tv.SelectedItems.Count; i++)
				{
					indices[i] = tv.SelectedItems[i].Index;
				}
				my.SetRanges(d6b4b8d473327913.Text, indices);
			}
			if (liveSelected == true)
			{
				int[] indices = new int[aaa0241f25fe259f.SelectedItems.Count];
				for (int i = 0; i < aaa0241f25fe259f.SelectedItems.Count; i++)
				{
					indices[i] = aaa0241f25fe259f.SelectedItems[i].Index;
				}
				my.SetLiveRanges(fb53b0ddfa9b271e.Text, indices);
			}
		}
		
		void OnSetTrackClick(object sender, System.EventArgs e)
		{
			// An empty fb53b0ddfa9b271e.Text stops the call before any indices are collected.
			if (fb53b0ddfa9b271e.Text == "")
			{
				return;
			}
			if (tv.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[tv.SelectedItems.Count];
			
			for (int i = 0; i < tv.SelectedItems.Count; i++)
			{
				indices[i] = tv.SelectedItems[i].Index;
			}
			my.SetTrack(d6b4b8d473327913.Text, fb53b0ddfa9b271e.Text, indices);
		}
		
		void OnSetTrackAltClick(object sender, System.EventArgs e)
		{
			if (fb53b0ddfa9b271e.Text == "")
			{
				return;
			}
			if (tv.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[tv.SelectedItems.Count];
			
			for (int i = 0; i < tv.SelectedItems.Count; i++)
			{
				indices[i] = tv.SelectedItems[i].Index;
			}
			my.SetTrackAlt(d6b4b8d473327913.Text, fb53b0ddfa9b271e.Text, indices);
		}
		
		void OnSetMappingClick(object sender, System.EventArgs e)
		{
			
			if (aaa0241f25fe259f.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[aaa0241f25fe259f.SelectedItems.Count];
			
			for (int i = 0; i < aaa0241f25fe259f.SelectedItems.Count; i++)
			{
				indices[i] = aaa0241f25fe259f.SelectedItems[i].Index;
			}
			// Unlike the track handlers, the mapping calls pass fb53b0ddfa9b271e.Text first and
			// d6b4b8d473327913.Text second, and take their indices from the live list.
			my.SetMapping(fb53b0ddfa9b271e.Text, d6b4b8d473327913.Text, indices);
		}
		
		void OnSetMappingAltClick(object sender, System.EventArgs e)
		{
			
			if (aaa0241f25fe259f.SelectedItems.Count == 0)
			{
				return;
			}
			
			int[] indices = new int[aaa0241f25fe259f.SelectedItems.Count];
			
			for (int i = 0; i < aaa0241f25fe259f.SelectedItems.Count; i++)
			{
				indices[i] = aaa0241f25fe259f.SelectedItems[i].Index;
			}
			my.SetMappingAlt(fb53b0ddfa9b271e.Text, d6b4b8d473327913.Text, indices);
		}
		
		void OnSourceFormatChanged(object sender, System.EventArgs e)
		{
			// The selection can change while my is still null, so there is nothing to queue yet.
			if (my == null)
			{
				return;
			}
			
			// Sub-categories added later by AddSubCategoryItem start from an empty list rather
			// than being appended to the previous format's entries.
			e07f43d573fc94c7.Items.Clear();
			my.EnqueueLast(c9ec1f360639a6c5.SelectedItem.ToString());
		}
		
		void OnBrowseOutputFolderClick(object sender, System.EventArgs e)
		{
			a742ec18a7989b7a.Text = BrowseForFolder(a742ec18a7989b7a.Text);
			// The warning is refreshed here because the output folder may have just changed.
			UpdateInstallWarning();
		}
		
		void OnCustomFolderCheckedChanged(object sender, System.EventArgs e)
		{
			if (dad600c533dde564.Checked == true)
			{
				oq.Enabled = true;
				ef0f42a4b6e3a90e.Enabled = true;
				oq.Enabled = true;
			}
			else
			{
				// Unchecking empties both boxes as well as disabling them, so a later save stores
				// empty strings for them.
				oq.Text = "";
				ef0f42a4b6e3a90e.Text = "";
				oq.Enabled = false;
				ef0f42a4b6e3a90e.Enabled = false;
				oq.Enabled = false;
			}
		}
		
		void OnBrowseCustomFolderClick(object sender, System.EventArgs e)
		{
			oq.Text = BrowseForFolder(oq.Text);
		}

		void OnBrowseExtraFolderClick(object sender, System.EventArgs e)
		{
			xa.Text = BrowseForFolder(xa.Text);
		}

		void OnBrowseSetting1Click(object sender, System.EventArgs e)
		{
			pi.Text = BrowseForFolder(pi.Text);
		}

		void OnBrowseSetting2Click(object sender, System.EventArgs e)
		{
			f6cedad548f90a76.Text = BrowseForFolder(f6cedad548f90a76.Text);
		}

		void OnBrowseSetting3Click(object sender, System.EventArgs e)
		{
			rm.Text = BrowseForFolder(rm.Text);
		}

		void OnBrowseSetting4Click(object sender, System.EventArgs e)
		{
			wc.Text = BrowseForFolder(wc.Text);
		}

		void OnBrowseSetting5Click(object sender, System.EventArgs e)
		{
			we.Text = BrowseForFolder(we.Text);
		}

		void OnBrowseSetting6Click(object sender, System.EventArgs e)
		{
			dae8e81c7cf84c86.Text = BrowseForFolder(dae8e81c7cf84c86.Text);
		}

		void OnBrowseSetting7Click(object sender, System.EventArgs e)
		{
			ti.Text = BrowseForFolder(ti.Text);
		}

		void OnBrowseSetting8Click(object sender, System.EventArgs e)
		{
			tk.Text = BrowseForFolder(tk.Text);
		}

		void OnBrowseSetting9Click(object sender, System.EventArgs e)
		{
			eb8bf439d0d55b5f.Text = BrowseForFolder(eb8bf439d0d55b5f.Text);
		}

		void OnBrowseSetting10Click(object sender, System.EventArgs e)
		{
			pq.Text = BrowseForFolder(pq.Text);
		}

		void OnBrowseSetting11Click(object sender, System.EventArgs e)
		{
			pt.Text = BrowseForFolder(pt.Text);
		}

		void OnBrowseSetting12Click(object sender, System.EventArgs e)
		{
			pu.Text = BrowseForFolder(pu.Text);
		}

		void OnBrowseSetting13Click(object sender, System.EventArgs e)
		{
			pw.Text = BrowseForFolder(pw.Text);
		}

		void OnBrowseSetting14Click(object sender, System.EventArgs e)
		{
			fa2f0e354a41c236.Text = BrowseForFolder(fa2f0e354a41c236.Text);
		}

		void OnBrowseSetting15Click(object sender, System.EventArgs e)
		{
			rq.Text = BrowseForFolder(rq.Text);
		}

		void OnBrowseSetting16Click(object sender, System.EventArgs e)
		{
			qf.Text = BrowseForFolder(qf.Text);
		}

		void OnBrowseSetting17Click(object sender, System.EventArgs e)
		{
			qi.Text = BrowseForFolder(qi.Text);
		}
		
		void OnBrowseSetting18Click(object sender, System.EventArgs e)
		{
			d30720006a923cd3.Text = BrowseForFolder(d30720006a923cd3.Text);
		}

		void OnBrowseSetting19Click(object sender, System.EventArgs e)
		{
			qj.Text = BrowseForFolder(qj.Text);
		}

		void OnBrowseSetting20Click(object sender, System.EventArgs e)
		{
			b5564620e1d751ae.Text = BrowseForFolder(b5564620e1d751ae.Text);
		}

		void OnBrowseSetting21Click(object sender, System.EventArgs e)
		{
			e8550d5f41f1a530.Text = BrowseForFolder(e8550d5f41f1a530.Text);
		}

		void OnBrowseSetting22Click(object sender, System.EventArgs e)
		{
			ru.Text = BrowseForFolder(ru.Text);
		}

		void OnBrowseSetting23Click(object sender, System.EventArgs e)
		{
			qp.Text = BrowseForFolder(qp.Text);
		}

		void OnBrowseSetting24Click(object sender, System.EventArgs e)
		{
			rh.Text = BrowseForFolder(rh.Text);
		}

		void OnBrowseSetting25Click(object sender, System.EventArgs e)
		{
			bdb1726a836923b3.Text = BrowseForFolder(bdb1726a836923b3.Text);
		}

		void OnBrowseSetting26Click(object sender, System.EventArgs e)
		{
			qw.Text = BrowseForFolder(qw.Text);
		}

		void OnBrowseSetting27Click(object sender, System.EventArgs e)
		{
			ry.Text = BrowseForFolder(ry.Text);
		}

		void OnBrowseSetting28Click(object sender, System.EventArgs e)
		{
			vq.Text = BrowseForFolder(vq.Text);
		}

		void OnBrowseSetting29Click(object sender, System.EventArgs e)
		{
			vr.Text = BrowseForFolder(vr.Text);
		}

		void OnBrowseSetting30Click(object sender, System.EventArgs e)
		{
			fe70a759972d6ddb.Text = BrowseForFolder(fe70a759972d6ddb.Text);
		}

		void OnBrowseSetting31Click(object sender, System.EventArgs e)
		{
			rf.Text = BrowseForFolder(rf.Text);
		}

		void OnBrowseSetting32Click(object sender, System.EventArgs e)
		{
			sb.Text = BrowseForFolder(sb.Text);
		}

		void OnSaveSourceSettingsClick(object sender, System.EventArgs e)
		{
			my.SaveSourceSettings(c9ec1f360639a6c5.Text, e07f43d573fc94c7.Text, ok.Text, a742ec18a7989b7a.Text, dad600c533dde564.Checked, oq.Text, ef0f42a4b6e3a90e.Text, xa.Text, xf.Checked);
			
			// The timer restarts only after the new source settings have been handed to my.
			RestartQueueTimer();
		}
		
		void OnSaveAllSettingsClick(object sender, System.EventArgs e)
		{
			// Values are matched by position only, so this order must follow the parameter list of
			// SaveAllSettings exactly.
			my.SaveAllSettings(pi.Text, f6cedad548f90a76.Text, rm.Text, ta.Checked, wc.Text, we.Text, dae8e81c7cf84c86.Text, vv.Checked, ti.Text, tk.Text, eb8bf439d0d55b5f.Text, e36891be44d218ae.Checked, pq.Text, pt.Text, pu.Text, pw.Text, fa2f0e354a41c236.Text, rq.Text, wi.Text, b9949d3d2c03e3ab.Checked, e97bb3fb1994a6d2.Text, qf.Text, qi.Text, d30720006a923cd3.Text, qj.Text, b5564620e1d751ae.Text, e8550d5f41f1a530.Text, ru.Text, qp.Text, rh.Text, bdb1726a836923b3.Text, qw.Text, ry.Text, vq.Text, vr.Text, fe70a759972d6ddb.Text, rf.Text, sb.Text);
		}

		
		void OnHelpDocumentCompleted(object sender, System.EventArgs e)
		{
			// The help browser is shown and docked only when the page loaded is the index page;
			// other pages leave its visibility unchanged.
			if (vm.DocumentTitle == "Help - Index")
			{
				vm.Visible = true;
				vm.Dock = DockStyle.Fill;
			}
		}

		void OnHelpBackClick(object sender, System.EventArgs e)
		{
			vm.GoBack();
		}

		void OnHelpForwardClick(object sender, System.EventArgs e)
		{
			vm.GoForward();
		}

		void OnHelpRefreshClick(object sender, System.EventArgs e)
		{
			vm.Refresh();
		}
		
		void OnHelpHomeClick(object sender, System.EventArgs e)
		{
			vm.Navigate("http://www.converter-help.example/software/videoconverters/" + GetProfileKey() + "/help/main.php" + GetVersionQuery());
		}
		
		public void OpenProfileEditor()
		{
			// Show is modeless, so this form is disabled to block input until SetFormEnabled(true)
			// is called. Status output goes to the new form meanwhile.
			FirstRunForm form = new FirstRunForm(my);
			my.SetStatusSink(form);
			form.Show();
			this.Enabled = false;
		}
		
		public void SetFormEnabled(bool enabled)
		{
			this.Enabled = enabled;
		}
		
		public bool IsOverwriteChecked()
		{
			return nm.Checked;
		}
		
		public void SetMessage(string text)
		{
			dfe2905a00f64d9f.Text = text;
		}

		public void SetHeaderText(string text)
		{
			oc.Text = text;
		}
		
		public void SetProgress(int value)
		{
			// The label reads the stored value back. A value of 0 clears the label, and 45 shows
			// "45%".
			nv.Value = value;
			if (nv.Value == 0)
			{
				oa.Text = "";
			}
			else
			{
				oa.Text = nv.Value.ToString() + "%";
			}
		}

		public void SetInfoText(string text)
		{
			nx.Text = text;
		}

		public void SetDialogTitleText(string text)
		{
			nq.Text = text;
		}

		public void SetStatusText(string text)
		{
			bd6f1e1d599f4b03.Text = text;
		}

		public void SetOutputName(string text)
		{
			nr.Text = text;
		}

		public void SetDetailText(string text)
		{
			fc38f50b4d563739.Text = text;
		}

		public void SetPath(string text)
		{
			ns.Text = text;
		}

		/// <summary>
		/// The columns are filled in this order: name, format, status.
		/// </summary>
		public void AddQueueItem(string name, string format, string status)
		{
			System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(name);
			System.Windows.Forms.ListViewItem.ListViewSubItem formatItem;
			formatItem = new System.Windows.Forms.ListViewItem.ListViewSubItem(item, format);
			System.Windows.Forms.ListViewItem.ListViewSubItem statusItem;
			statusItem = new System.Windows.Forms.ListViewItem.ListViewSubItem(item, status);

			item.SubItems.Add(formatItem);
			item.SubItems.Add(statusItem);

			c2b091c610830994.Items.Add(item);
		}

		public void RemoveFirstQueueItem()
		{
			// The list must not be empty, because RemoveAt(0) on an empty collection throws.
			c2b091c610830994.Items.RemoveAt(0);
		}

		public void AddFormatItem(string item)
		{
			// The same entry goes into all three lists so their contents stay in step.
			nl.Items.Add((object)item);
			e489a7279fb2bf5c.Items.Add((object)item);
			c9ec1f360639a6c5.Items.Add((object)item);
		}
		
		public void AddSubFormatItem(string item)
		{
			e8b102eba2049711.Items.Add((object)item);
			// Selecting index 0 after every add keeps the first entry selected whatever is added
			// later.
			e8b102eba2049711.SelectedIndex = 0;
		}

		public void AddSubCategoryItem(string item)
		{
			e07f43d573fc94c7.Items.Add((object)item);
			e07f43d573fc94c7.SelectedIndex = 0;
		}

		public void SelectProfile(string item)
		{
			// A missing item gives IndexOf -1, which leaves nothing selected in the list.
			e489a7279fb2bf5c.SelectedIndex = e489a7279fb2bf5c.Items.IndexOf((object)item);
		}

		public void SelectItem(string item)
		{
			sr.SelectedIndex = sr.Items.IndexOf((object)item);
		}

		public void SelectFormat2(string item)
		{
			nl.SelectedIndex = nl.Items.IndexOf((object)item);
		}

		public void SelectSubFormat(string item)
		{
			e8b102eba2049711.SelectedIndex = e8b102eba2049711.Items.IndexOf((object)item);
		}

		public void AddItem(string item)
		{
			sr.Items.Add((object)item);
			sr.SelectedIndex = 0;
		}

		public void AddItemToLists(string item)
		{
			int index = sr.Items.Add((object)item);
			sr.SelectedIndex = index;
			// The new item is mirrored only into the list whose format matches the current profile
			// text.
			if (e489a7279fb2bf5c.Text == nl.Text)
			{
				e8b102eba2049711.Items.Add((object)item);
			}
			if (e489a7279fb2bf5c.Text == c9ec1f360639a6c5.Text)
			{
				e07f43d573fc94c7.Items.Add((object)item);
			}
		}

		public void ReplaceItem(string item)
		{
			// sr must have a selection, since RemoveAt(-1) throws. The replacement is appended at
			// the end, and the selection moves to it.
			sr.Items.RemoveAt(sr.SelectedIndex);
			int index = sr.Items.Add((object)item);
			sr.SelectedIndex = index;
			if (e489a7279fb2bf5c.Text == nl.Text)
			{
				e8b102eba2049711.Items.RemoveAt(sr.SelectedIndex);
				e8b102eba2049711.Items.Add((object)item);
			}
			if (e489a7279fb2bf5c.Text == c9ec1f360639a6c5.Text)
			{
				e07f43d573fc94c7.Items.RemoveAt(sr.SelectedIndex);
				e07f43d573fc94c7.Items.Add((object)item);
			}
		}
		
		public void ClearBusyFlag()
		{
			mz = false;
		}

		public void AppendLog(string text)
		{
			// Text is dropped rather than held back while logging is unchecked, so checking it
			// later shows nothing from before.
			if (eae8c6a164b029fc.Checked == true)
			{
				fa027cc408499ac7.AppendText(text);
			}
		}

		public void AppendLogLine(string text)
		{
			if (eae8c6a164b029fc.Checked == true)
			{
				fa027cc408499ac7.AppendText(text + System.Environment.NewLine);
			}
		}

		public void AppendBoldLogLine(string text)
		{
			if (eae8c6a164b029fc.Checked == true)
			{
				// SelectionFont must be set before AppendText for the new text to take the style.
				// It is reset afterwards so later lines come out in the regular style.
				fa027cc408499ac7.SelectionFont = new System.Drawing.Font(fa027cc408499ac7.Font, fa027cc408499ac7.Font.Style | FontStyle.Bold);
				fa027cc408499ac7.AppendText(text + System.Environment.NewLine);
				fa027cc408499ac7.SelectionFont = new System.Drawing.Font(fa027cc408499ac7.Font, fa027cc408499ac7.Font.Style);
			}
		}

		public void AppendErrorLogLine(string text)
		{
			if (eae8c6a164b029fc.Checked == true)
			{
				fa027cc408499ac7.SelectionFont = new System.Drawing.Font(fa027cc408499ac7.Font, fa027cc408499ac7.Font.Style | FontStyle.Bold);
				// The colour is reset to black afterwards so only this line shows in red.
				fa027cc408499ac7.SelectionColor = Color.Red;
				fa027cc408499ac7.AppendText(text + System.Environment.NewLine);
				fa027cc408499ac7.SelectionFont = new System.Drawing.Font(fa027cc408499ac7.Font, fa027cc408499ac7.Font.Style);
				fa027cc408499ac7.SelectionColor = Color.Black;
			}
		}

		public void OpenVideoWizard(string length)
		{
			// The length is put into the query exactly as given.
			string query = "?version=" + sg.Text + "&length=" + length;
			uu.Navigate("http://www.converter-help.example/software/videoconverters/" + GetProfileKey() + "/videowizard/3.php" + query);
		}
		
		void ResetWizardTab()
		{
			// Returns the wizard to this tab with its fields cleared and vf hidden.
			uz.SelectedTab = a897e55995b24b2c;
			a83c54069e0cfffa.Text = "";
			df3e817517740f9a.Text = "";
			vh.Text = "";
			vf.Visible = false;
		}

	}
}
