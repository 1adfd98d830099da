/*
 * When built, the window asks the EDRE driver how many boards there are and lists each board's
 * serial number and name. The first entry is preselected, and OK only closes the window.
 */
using System;
using System.Windows.Forms;
using EDRE;

namespace dialog
{
	/// <summary>
	/// Lists every board on the bus by serial number and name, so the user chooses one; OK closes.
	/// </summary>
	public class select : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lstBoards;
		private System.Windows.Forms.Button btnOK;

		public select()
		{
			InitializeComponent();
			ListBoards();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lstBoards = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Serial number and name of each board :";
			// 
			// lstBoards
			// 
			this.lstBoards.Location = new System.Drawing.Point(8, 28);
			this.lstBoards.Name = "lstBoards";
			this.lstBoards.Size = new System.Drawing.Size(272, 108);
			this.lstBoards.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(205, 144);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// select
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(288, 176);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstBoards);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "select";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Select device";
			this.ResumeLayout(false);
		}
		#endregion

		private void ListBoards()
		{
			int count = API.EDRE_Query(0, QUERY.APINUMDEV, 0);
			for (int i = 0; i < count; i++)
			{
				// Boards are addressed here by index i, and the returned serial number then
				// identifies the board when asking for its name.
				int sn = API.EDRE_Query(0, QUERY.BRDSERIALNO, i);
				sbyte[] name = new sbyte[50];
				API.EDRE_StrBoardName(sn, name);
				string text = "";
				// The name comes back as a zero-terminated byte buffer. Bytes are copied one by
				// one as chars until the first zero or the end of the 50 bytes.
				for (int c = 0; c < name.Length && name[c] != 0; c++)
					text += (char)name[c];
				lstBoards.Items.Add(sn.ToString() + "  " + text);
			}
			if (count > 0)
				lstBoards.SelectedIndex = 0;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
