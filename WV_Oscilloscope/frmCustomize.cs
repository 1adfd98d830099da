/*
 * Edits a CHARTDISPLAY: its four chart colours, its width in samples and its Y range. Init loads
 * the values into the controls. Each colour button both shows its colour and keeps it in
 * BackColor. btnOK_Click writes the controls back into the held value, so GetChanges returns the
 * Init value unchanged unless OK was clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Edits the chart colours, the chart width in samples and the Y axis in volts.
	/// </summary>
	public class frmCustomize : System.Windows.Forms.Form
	{
		/// <summary>
		/// This is set by Init and changed only in btnOK_Click.
		/// </summary>
		CHARTDISPLAY _display;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnBackground;
		private System.Windows.Forms.Button btnFrame;
		private System.Windows.Forms.Button btnGrid;
		private System.Windows.Forms.Button btnText;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numWidth;
		private System.Windows.Forms.NumericUpDown numMax;
		private System.Windows.Forms.NumericUpDown numMin;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ColorDialog colorDialog1;

		public frmCustomize()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnBackground = new System.Windows.Forms.Button();
			this.btnFrame = new System.Windows.Forms.Button();
			this.btnGrid = new System.Windows.Forms.Button();
			this.btnText = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.numMax = new System.Windows.Forms.NumericUpDown();
			this.numMin = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMin)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnBackground);
			this.groupBox1.Controls.Add(this.btnFrame);
			this.groupBox1.Controls.Add(this.btnGrid);
			this.groupBox1.Controls.Add(this.btnText);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(160, 152);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Colors";
			// 
			// btnBackground
			// 
			this.btnBackground.Location = new System.Drawing.Point(8, 20);
			this.btnBackground.Name = "btnBackground";
			this.btnBackground.Size = new System.Drawing.Size(144, 28);
			this.btnBackground.TabIndex = 0;
			this.btnBackground.Text = "Chart Background";
			this.btnBackground.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnFrame
			// 
			this.btnFrame.Location = new System.Drawing.Point(8, 52);
			this.btnFrame.Name = "btnFrame";
			this.btnFrame.Size = new System.Drawing.Size(144, 28);
			this.btnFrame.TabIndex = 1;
			this.btnFrame.Text = "Chart Frame";
			this.btnFrame.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnGrid
			// 
			this.btnGrid.Location = new System.Drawing.Point(8, 84);
			this.btnGrid.Name = "btnGrid";
			this.btnGrid.Size = new System.Drawing.Size(144, 28);
			this.btnGrid.TabIndex = 2;
			this.btnGrid.Text = "Grid";
			this.btnGrid.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// btnText
			// 
			this.btnText.Location = new System.Drawing.Point(8, 116);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(144, 28);
			this.btnText.TabIndex = 3;
			this.btnText.Text = "Text";
			this.btnText.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.numWidth);
			this.groupBox2.Controls.Add(this.numMax);
			this.groupBox2.Controls.Add(this.numMin);
			this.groupBox2.Location = new System.Drawing.Point(176, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 152);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Scale";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Width (samples) :";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Max (V) :";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Min (V) :";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(116, 22);
			this.numWidth.Maximum = new decimal(100000);
			this.numWidth.Minimum = new decimal(10);
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(76, 20);
			this.numWidth.TabIndex = 1;
			this.numWidth.Value = new decimal(500);
			// 
			// numMax
			// 
			this.numMax.Location = new System.Drawing.Point(116, 54);
			this.numMax.Maximum = new decimal(100);
			this.numMax.Minimum = new decimal(-100);
			this.numMax.Name = "numMax";
			this.numMax.Size = new System.Drawing.Size(76, 20);
			this.numMax.TabIndex = 3;
			// 
			// numMin
			// 
			this.numMin.Location = new System.Drawing.Point(116, 86);
			this.numMin.Maximum = new decimal(100);
			this.numMin.Minimum = new decimal(-100);
			this.numMin.Name = "numMin";
			this.numMin.Size = new System.Drawing.Size(76, 20);
			this.numMin.TabIndex = 5;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(220, 168);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(301, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmCustomize
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 200);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomize";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customize Chart";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMin)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Keeps a copy of display and shows its settings; each colour button shows its colour.
		/// </summary>
		public bool Init(CHARTDISPLAY display)
		{
			_display = display;
			ShowColor(btnBackground, display.ChartBackgroundColor);
			ShowColor(btnFrame, display.ChartFrameColor);
			ShowColor(btnGrid, display.ChartGridColor);
			ShowColor(btnText, display.ChartTextColor);
			// NumericUpDown.Value throws ArgumentOutOfRangeException outside the control's limits:
			// 10 to 100000 for the width, and -100 to 100 for Max and Min.
			numWidth.Value = display.Width;
			numMax.Value = display.Max;
			numMin.Value = display.Min;
			return true;
		}

		/// <summary>
		/// The copy, with the edits only when OK closed the window.
		/// </summary>
		public CHARTDISPLAY GetChanges()
		{
			return _display;
		}

		private void btnColor_Click(object sender, System.EventArgs e)
		{
			// One handler serves all four colour buttons. The clicked button's BackColor is both
			// the colour dialog's start value and the place the pick is kept, so cancelling the
			// colour dialog leaves it unchanged.
			Button button = (Button)sender;
			colorDialog1.Color = button.BackColor;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
				ShowColor(button, colorDialog1.Color);
		}

		/// <summary>
		/// The button shows its colour, with its caption in black or white, whichever reads.
		/// </summary>
		private void ShowColor(Button button, Color color)
		{
			button.BackColor = color;
			// GetBrightness is HSL lightness from 0 to 1. Dark blue (0, 0, 139) gives about 0.27,
			// so its caption is white; gold (255, 215, 0) gives exactly 0.5, so its caption is
			// black.
			button.ForeColor = color.GetBrightness() < 0.5 ? Color.White : Color.Black;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Click runs before the button's DialogResult closes the form, so the values are
			// stored first. The int casts drop any fraction the decimals carry.
			_display.ChartBackgroundColor = btnBackground.BackColor;
			_display.ChartFrameColor = btnFrame.BackColor;
			_display.ChartGridColor = btnGrid.BackColor;
			_display.ChartTextColor = btnText.BackColor;
			_display.Width = (int)numWidth.Value;
			_display.Max = (int)numMax.Value;
			_display.Min = (int)numMin.Value;
		}
	}
}
