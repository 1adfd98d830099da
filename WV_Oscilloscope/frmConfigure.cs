/*
 * Edits a DEV record and its CHAN records through property grids. Init wraps the device in a
 * Device object and each analog channel in a Channel object, and the list box chooses which
 * Channel the right-hand grid edits. GetConfig writes the edited objects back into the caller's
 * structures. Init must run before the dialog is shown and GetConfig after it closes. The buttons
 * only set DialogResult, so the caller decides whether to read the edits back.
 */
using System;
using System.Windows.Forms;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Device and channel settings: a property grid on the device, the list of analog channels and
	/// a property grid on the chosen channel.
	/// </summary>
	public class frmConfigure : System.Windows.Forms.Form
	{
		Device _device = new Device();
		/// <summary>
		/// This stays empty until Init, so a GetConfig call before Init writes back only the
		/// device.
		/// </summary>
		Channel[] _channels = new Channel[0];

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PropertyGrid pgDevice;
		private System.Windows.Forms.ListBox lstChannels;
		private System.Windows.Forms.PropertyGrid pgChannel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmConfigure()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pgDevice = new System.Windows.Forms.PropertyGrid();
			this.lstChannels = new System.Windows.Forms.ListBox();
			this.pgChannel = new System.Windows.Forms.PropertyGrid();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(264, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Device :";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(280, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Channels :";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(384, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(264, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Channel :";
			// 
			// pgDevice
			// 
			this.pgDevice.Location = new System.Drawing.Point(8, 28);
			this.pgDevice.Name = "pgDevice";
			this.pgDevice.Size = new System.Drawing.Size(264, 320);
			this.pgDevice.TabIndex = 1;
			this.pgDevice.ToolbarVisible = false;
			// 
			// lstChannels
			// 
			this.lstChannels.Location = new System.Drawing.Point(280, 28);
			this.lstChannels.Name = "lstChannels";
			this.lstChannels.Size = new System.Drawing.Size(96, 316);
			this.lstChannels.TabIndex = 3;
			this.lstChannels.SelectedIndexChanged += new System.EventHandler(this.lstChannels_SelectedIndexChanged);
			// 
			// pgChannel
			// 
			this.pgChannel.Location = new System.Drawing.Point(384, 28);
			this.pgChannel.Name = "pgChannel";
			this.pgChannel.Size = new System.Drawing.Size(264, 320);
			this.pgChannel.TabIndex = 5;
			this.pgChannel.ToolbarVisible = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(492, 360);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(573, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// frmConfigure
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(656, 392);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pgChannel);
			this.Controls.Add(this.lstChannels);
			this.Controls.Add(this.pgDevice);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfigure";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows dev and one channel for each of the device's analog channels; chan needs that many
		/// entries.
		/// </summary>
		public void Init(CHAN[] chan, DEV dev)
		{
			_device.SetDev(dev);
			// There is one Channel per reported analog channel, and chan must hold at least
			// dev.adnumchan entries.
			_channels = new Channel[dev.adnumchan];
			for (int i = 0; i < dev.adnumchan; i++)
			{
				_channels[i] = new Channel(i);
				_channels[i].SetChannel(chan[i]);
				lstChannels.Items.Add("Channel " + i.ToString());
			}
			pgDevice.SelectedObject = _device;
			// Setting index 0 raises SelectedIndexChanged, which shows channel 0 in the right-hand
			// grid; with no channels that grid stays empty.
			if (_channels.Length > 0)
				lstChannels.SelectedIndex = 0;
		}

		public void GetConfig(ref CHAN[] chan, out DEV dev)
		{
			_device.GetDev(out dev);
			for (int i = 0; i < _channels.Length; i++)
			{
				// Only the first _channels.Length entries of chan are overwritten; later entries
				// keep what the caller passed.
				_channels[i].GetChannel(out chan[i]);
			}
		}

		private void lstChannels_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// List positions match _channels indexes because Init adds the items in the same
			// order.
			pgChannel.SelectedObject = _channels[lstChannels.SelectedIndex];
		}
	}
}
