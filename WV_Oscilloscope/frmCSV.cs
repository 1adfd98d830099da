/*
 * Converts a recorded data file into one or more CSV files. Opening a .dat file reads the .wv2 XML
 * settings file beside it into _dev and _chan, counts the enabled channels, and shows device and
 * acquisition figures; the sample count it shows also caps the size and offset inputs. Converting
 * writes optional header lines through WriteHeader and the samples through WriteData, which reads
 * blocks with the EDRE API stream-file calls and appends them to the shared CSV writer. Open must
 * succeed before Convert, because the conversion relies on the file name, active channel count and
 * file size that opening sets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using XCtrls;
using EDRE;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Converts raw data files to CSV format.
	/// </summary>
	public class frmCSV : System.Windows.Forms.Form
	{
		/// <summary>
		/// One entry per device channel, indexed by device channel position. Readxml allocates it
		/// with _dev.adnumchan entries once it has read the channel count.
		/// </summary>
		CHAN[]      _chan;
		/// <summary>
		/// Count of enabled channels, set by SetActiveChannels. It divides byte counts into
		/// per-channel sample counts and is the stride between interleaved values.
		/// </summary>
		int         _activechannels;
		string		_datfilename;
		string		_csvfilename;
		string		_wv2filename;
		/// <summary>
		/// Byte length of the .dat file, taken when the file is opened. It is the basis of every
		/// per-channel sample total.
		/// </summary>
		long		_filesize;
		
		/// <summary>
		/// The single CSV writer shared by WriteHeader and WriteData. ConvertNow sets its file
		/// name, and the toolbar handler closes it after each convert.
		/// </summary>
		FileCSV.WriteFile _csvfile	 = new FileCSV.WriteFile();
		/// <summary>
		/// Receives the serial number, frequency, clock, trigger and channel count that Readxml
		/// parses.
		/// </summary>
		DEV               _dev       = new DEV(0);
		/// <summary>
		/// SetActiveChannels fills the first _activechannels entries, one per enabled channel.
		/// </summary>
		int[]		      _channumber        = new int[64];
		/// <summary>
		/// Opens the data file as a stream and reads sample blocks from it in WriteData.
		/// </summary>
		EDREApi	          _edreapi	         = new EDREApi();
		int				  _sn;
		
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblSerialnumber;
		private System.Windows.Forms.Label lblDevicechannels;
		private System.Windows.Forms.Label lblFrequency;
		private System.Windows.Forms.Label lblChannels;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lblSamplescount;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.NumericUpDown numSize;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numOffset;
		private System.Windows.Forms.CheckBox cbDevice;
		private System.Windows.Forms.CheckBox cbAcquisition;
		private System.Windows.Forms.CheckBox cbComplete;
		private System.Windows.Forms.CheckBox cbChannels;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ToolBarButton toolOpen;
		private System.Windows.Forms.ToolBarButton toolConvert;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.IContainer components;

		public frmCSV()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCSV));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbDevice = new System.Windows.Forms.CheckBox();
			this.lblDevicechannels = new System.Windows.Forms.Label();
			this.lblSerialnumber = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblSamplescount = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cbAcquisition = new System.Windows.Forms.CheckBox();
			this.lblChannels = new System.Windows.Forms.Label();
			this.lblFrequency = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.cbChannels = new System.Windows.Forms.CheckBox();
			this.numOffset = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.cbComplete = new System.Windows.Forms.CheckBox();
			this.numSize = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolOpen = new System.Windows.Forms.ToolBarButton();
			this.toolConvert = new System.Windows.Forms.ToolBarButton();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSize)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbDevice);
			this.groupBox1.Controls.Add(this.lblDevicechannels);
			this.groupBox1.Controls.Add(this.lblSerialnumber);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(256, 136);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Device Information";
			// 
			// cbDevice
			// 
			this.cbDevice.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbDevice.Checked = true;
			this.cbDevice.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDevice.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbDevice.Location = new System.Drawing.Point(8, 24);
			this.cbDevice.Name = "cbDevice";
			this.cbDevice.Size = new System.Drawing.Size(136, 24);
			this.cbDevice.TabIndex = 6;
			this.cbDevice.Text = "Save in header :";
			this.toolTip1.SetToolTip(this.cbDevice, "Add device information to the CSV file.");
			// 
			// lblDevicechannels
			// 
			this.lblDevicechannels.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDevicechannels.Location = new System.Drawing.Point(136, 80);
			this.lblDevicechannels.Name = "lblDevicechannels";
			this.lblDevicechannels.TabIndex = 5;
			this.lblDevicechannels.Text = "0";
			// 
			// lblSerialnumber
			// 
			this.lblSerialnumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblSerialnumber.Location = new System.Drawing.Point(136, 56);
			this.lblSerialnumber.Name = "lblSerialnumber";
			this.lblSerialnumber.TabIndex = 3;
			this.lblSerialnumber.Text = "0";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "Number of Channels";
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Device Serial Number :";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblSamplescount);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.cbAcquisition);
			this.groupBox2.Controls.Add(this.lblChannels);
			this.groupBox2.Controls.Add(this.lblFrequency);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(272, 48);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 136);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Acquisition Information";
			// 
			// lblSamplescount
			// 
			this.lblSamplescount.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblSamplescount.Location = new System.Drawing.Point(136, 104);
			this.lblSamplescount.Name = "lblSamplescount";
			this.lblSamplescount.TabIndex = 10;
			this.lblSamplescount.Text = "0";
			// 
			// label6
			// 
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Location = new System.Drawing.Point(8, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 23);
			this.label6.TabIndex = 9;
			this.label6.Text = "Samples per Channel :";
			// 
			// cbAcquisition
			// 
			this.cbAcquisition.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbAcquisition.Checked = true;
			this.cbAcquisition.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAcquisition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbAcquisition.Location = new System.Drawing.Point(8, 24);
			this.cbAcquisition.Name = "cbAcquisition";
			this.cbAcquisition.Size = new System.Drawing.Size(136, 24);
			this.cbAcquisition.TabIndex = 8;
			this.cbAcquisition.Text = "Save in header :";
			this.toolTip1.SetToolTip(this.cbAcquisition, "Add the acquisition information to the CSV file.");
			// 
			// lblChannels
			// 
			this.lblChannels.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblChannels.Location = new System.Drawing.Point(136, 80);
			this.lblChannels.Name = "lblChannels";
			this.lblChannels.TabIndex = 7;
			this.lblChannels.Text = "0";
			// 
			// lblFrequency
			// 
			this.lblFrequency.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblFrequency.Location = new System.Drawing.Point(136, 56);
			this.lblFrequency.Name = "lblFrequency";
			this.lblFrequency.TabIndex = 6;
			this.lblFrequency.Text = "0";
			// 
			// label5
			// 
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Location = new System.Drawing.Point(8, 79);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(112, 24);
			this.label5.TabIndex = 5;
			this.label5.Text = "Channels Sampled :";
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(8, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "Sample Frequency :";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.progressBar1);
			this.groupBox3.Controls.Add(this.cbChannels);
			this.groupBox3.Controls.Add(this.numOffset);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.cbComplete);
			this.groupBox3.Controls.Add(this.numSize);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(8, 192);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(512, 120);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Convert Setup";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 88);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(488, 16);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 12;
			// 
			// cbChannels
			// 
			this.cbChannels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbChannels.Checked = true;
			this.cbChannels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbChannels.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbChannels.Location = new System.Drawing.Point(8, 20);
			this.cbChannels.Name = "cbChannels";
			this.cbChannels.Size = new System.Drawing.Size(136, 24);
			this.cbChannels.TabIndex = 11;
			this.cbChannels.Text = "Save in header :";
			this.toolTip1.SetToolTip(this.cbChannels, "Add convert information to the CSV file.");
			// 
			// numOffset
			// 
			this.numOffset.Location = new System.Drawing.Point(392, 46);
			this.numOffset.Name = "numOffset";
			this.numOffset.Size = new System.Drawing.Size(104, 20);
			this.numOffset.TabIndex = 9;
			// 
			// label7
			// 
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Location = new System.Drawing.Point(272, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 16);
			this.label7.TabIndex = 8;
			this.label7.Text = "Offset :";
			this.toolTip1.SetToolTip(this.label7, "Number of samples offset per channel.");
			// 
			// cbComplete
			// 
			this.cbComplete.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbComplete.Checked = true;
			this.cbComplete.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbComplete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbComplete.Location = new System.Drawing.Point(8, 44);
			this.cbComplete.Name = "cbComplete";
			this.cbComplete.Size = new System.Drawing.Size(136, 24);
			this.cbComplete.TabIndex = 7;
			this.cbComplete.Text = "Convert complete file :";
			this.toolTip1.SetToolTip(this.cbComplete, "Convert all the data in the file. Multiple CSV files of the selected size will b" +
				"e created until all data are converted.");
			// 
			// numSize
			// 
			this.numSize.Location = new System.Drawing.Point(392, 22);
			this.numSize.Minimum = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.numSize.Name = "numSize";
			this.numSize.Size = new System.Drawing.Size(104, 20);
			this.numSize.TabIndex = 1;
			this.numSize.Value = new System.Decimal(new int[] {
																  100,
																  0,
																  0,
																  0});
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(272, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Samples :";
			this.toolTip1.SetToolTip(this.label2, "Number of samples to convert per channel");
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			this.toolTip1.ShowAlways = true;
			// 
			// toolOpen
			// 
			this.toolOpen.ImageIndex = 0;
			this.toolOpen.Text = "Open";
			this.toolOpen.ToolTipText = "Open data file to be converted to CSV format";
			// 
			// toolConvert
			// 
			this.toolConvert.ImageIndex = 1;
			this.toolConvert.Text = "Convert";
			this.toolConvert.ToolTipText = "Save converting file.";
			// 
			// toolBar
			// 
			this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolOpen,
																					   this.toolConvert});
			this.toolBar.ButtonSize = new System.Drawing.Size(44, 36);
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList1;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(526, 44);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(432, 320);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmCSV
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(526, 348);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.toolBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmCSV";
			this.Text = "Convert raw data to CSV";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The indices follow the order in which the buttons were added: 0 is Open and 1 is
			// Convert.
			switch(toolBar.Buttons.IndexOf(e.Button))
			{
				// Labels and input limits change only after both the file dialog and the settings
				// read succeed.
				case 0:	//open
					if(OpenDatFile())
					{
						lblSerialnumber.Text = _dev.sn.ToString();
						lblDevicechannels.Text = _dev.adnumchan.ToString();
						lblFrequency.Text = _dev.freq.ToString();
						lblChannels.Text = _activechannels.ToString();
						// The size comes from the .dat data file, not from the .wv2 settings file.
						System.IO.FileInfo fi = new System.IO.FileInfo(_datfilename);
						_filesize = fi.Length;
					    // Each stored sample takes 4 bytes, so 800,000 bytes with 4 active
					    // channels give 50,000 samples per channel. The same count caps both size
					    // and offset.
					    lblSamplescount.Text = (_filesize / (_activechannels * 4)).ToString();
						numSize.Maximum = _filesize / (_activechannels * 4);
						numOffset.Maximum = _filesize / (_activechannels * 4);
					}
					break;

				case 1:	//convert
					// Image index 2 and the wait cursor mark a conversion in progress. Both are
					// restored once ConvertNow returns.
					toolConvert.ImageIndex = 2;
					Cursor = Cursors.WaitCursor;
					ConvertNow();
					Cursor = Cursors.Default;
					toolConvert.ImageIndex = 1;
					// The CSV file is closed after every convert, whether or not ConvertNow
					// succeeded.
					_csvfile.CloseFile();
					break;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		public int SerialNumber
		{
			get{return _sn;}
			// Setting the serial number also passes it to the API object.
			set{ _sn = value; _edreapi.SerialNumber = _sn; }
		}

		/// <summary>
		/// Scans the settings file forward only and fills _dev and _chan as it goes. Any exception,
		/// such as a failed Read, non-numeric text or a missing comma, is caught, and the method
		/// returns false. Values stored before the failure stay in _dev and _chan.
		/// </summary>
		private bool Readxml(string filename)
		{
			System.Xml.XmlTextReader reader = null;
			int param = 0;//parameter id of the current param node
			bool finish = false;
			int l;
			bool readerror = false;

			try
			{
				// Load the reader with the data file.
				reader = new System.Xml.XmlTextReader(filename);
				// No external entities or DTDs are resolved while reading the settings file.
				reader.XmlResolver = null;
      
				// Parse the file and read the settings nodes.
				while (reader.Read()) 
				{
					// Only element nodes are tested, so text and whitespace nodes between settings
					// are passed over.
					if(reader.NodeType == System.Xml.XmlNodeType.Element) 
					{
						if (reader.Name == "serialnumber")
						{
							if(reader.NodeType == System.Xml.XmlNodeType.Element) 
							{
								if (!reader.Read())
								{
									throw new ApplicationException();
								}
								// The Read above moved the reader onto the element's text node, so
								// Value is the serial number text.
								_dev.sn = System.Xml.XmlConvert.ToInt32(reader.Value);
							}
						}

						// The settings are read strictly in this order: frequency, then adc params
						// up to id 3, then the channel count, then channel params up to id 4. If
						// the file ends before that, the read throws and Readxml returns false.
						if (reader.Name == "adcsettings")
						{
							//read frequency
							while(!finish)
							{
								//move to sampling frequency
								if (!reader.Read())
								{
									throw new ApplicationException();
								}
								if(reader.Name == "frequency")
								{
									if(reader.NodeType == System.Xml.XmlNodeType.Element) 
									{
										if (!reader.Read())
										{
											throw new ApplicationException();
										}
										_dev.freq = System.Xml.XmlConvert.ToInt32(reader.Value);
										finish = true;
									}
								}
							}
      
							// The same flag ends each of the four loops, so it is reset before
							// each one.
							finish = false;
							while(!finish)
							{
								//read adnumparam under adcsettings node
								if (!reader.Read())
								{
									throw new ApplicationException();
								}
								if(reader.Name == "param")
								{
									if(reader.NodeType == System.Xml.XmlNodeType.Element) 
									{
										// The param id is taken from the element's first
										// attribute. The following Read moves to the element's
										// text, which holds the value.
										reader.MoveToNextAttribute();
										param = System.Xml.XmlConvert.ToInt32(reader.Value);

										if (!reader.Read())
										{
											throw new ApplicationException();
										}
										// Ids 0 to 2 store clock, trigger and trigger mode. Id 3
										// stores nothing and only ends the loop, and any other id
										// is ignored.
										switch(param)
										{
											case 0:	//clock
												_dev.clk = System.Xml.XmlConvert.ToInt32(reader.Value);
												break;
											case 1:	//trigger
												_dev.trig = System.Xml.XmlConvert.ToInt32(reader.Value);
												break;
											case 2:	//trigger mode
												_dev.trigmode = System.Xml.XmlConvert.ToInt32(reader.Value);
												break;
											case 3:	//frequency
												finish = true;
												break;
										}
									}
								}
							}
						
							//read number of channels under adcsettings node
							finish = false;
							while(!finish)
							{
								//read number of channels
								if (!reader.Read())
								{
									throw new ApplicationException();
								}
								if(reader.Name == "channels")
								{
									if (reader.NodeType == System.Xml.XmlNodeType.Element) 
									{
										if (!reader.Read())
										{
											throw new ApplicationException();
										}
										// This count sizes _chan below and sets how many list
										// entries each channel param must have.
										_dev.adnumchan = System.Xml.XmlConvert.ToInt32(reader.Value);
										finish = true;
									}

								}

							}

							//read param's attributes under channel node
							finish = false;
							//reserve space for channel parameters
							_chan = new CHAN[_dev.adnumchan];
							// The loop ends only on param id 4. Any channel params placed after
							// the colors list are never read.
							while(!finish)
							{
								//read channel parameters
								if (!reader.Read())
								{
									throw new ApplicationException();
								}
      
								if(reader.Name == "param")
								{
									if(reader.NodeType == System.Xml.XmlNodeType.Element) 
									{
										reader.MoveToNextAttribute();
										param = System.Xml.XmlConvert.ToInt32(reader.Value);

										if (!reader.Read())
										{
											throw new ApplicationException();
										}
										string text;	//temp variable
										int a = 0, c = 0, t = 0;//starting index, length, found index
										switch(param)
										{
											case 0:	//channel
												text = reader.Value;
												a = 0;
												c = 0;
												t = 0;
												for(l=0; l<_dev.adnumchan; l++)
												{
													// Every list entry, the last one included, must be
													// followed by a comma, as "0,1,2,3," for four
													// channels. Without it IndexOf returns -1, Substring
													// throws, and Readxml returns false.
													c = text.Length-a;
													t = text.IndexOf(",",a,c);
													// Worked trace for "0,1,": a starts at 0, the comma
													// is found at 1, and "0" is parsed. a becomes 2, the
													// next comma is found at 3, and "1" is parsed.
													_chan[l].channel = Convert.ToInt32(text.Substring (a, t-a));
													a = t+1;
												}
												break;

											case 1:	//enabled
												text = reader.Value;
												a = 0;
												c = 0;
												t = 0;
												for(l=0; l<_dev.adnumchan; l++)
												{
													c = text.Length-a;
													t = text.IndexOf(",",a,c);
													// Only the exact text "1" enables a channel.
													if(text.Substring(a,t-a) == "1")
														_chan[l].enabled = true;
													else
														_chan[l].enabled = false;
													a = t+1;
												}
												break;

											case 2:	//gain
												text = reader.Value;
												a = 0;
												c = 0;
												t = 0;
												for(l=0; l<_dev.adnumchan; l++)
												{
													c = text.Length-a;
													t = text.IndexOf(",",a,c);
													_chan[l].gain = Convert.ToInt32(text.Substring (a, t-a));
													a = t+1;
												}
												break;

											case 3:	//range
												text = reader.Value;
												a = 0;
												c = 0;
												t = 0;
												for(l=0; l<_dev.adnumchan; l++)
												{
													c = text.Length-a;
													t = text.IndexOf(",",a,c);
													_chan[l].range = Convert.ToInt32(text.Substring (a, t-a));
													a = t+1;
												}
												break;

											case 4:	//colors
												text = reader.Value;
												a = 0;
												c = 0;
												t = 0;
												for(l=0; l<_dev.adnumchan; l++)
												{
													c = text.Length-a;
													t = text.IndexOf(",",a,c);
													// Each entry is taken as a color name rather than a
													// number.
													_chan[l].color = System.Drawing.Color.FromName(text.Substring (a, t-a));
													a = t+1;
												}
												finish = true;
												break;
										}
									}
								}
							}
						} 
					}
				}
			}
			catch
			{
				// The reader is closed here and again in finally. The flag is what makes the
				// method return false.
				if(reader != null)
					reader.Close();
				readerror = true;
			}
			finally
			{
				if(reader != null)
					reader.Close();
			}
			if(readerror) 
				return false;	//an error reading the file
			return true;
		}

		/// <summary>
		/// Copies numSize samples per channel, starting numOffset samples into the data file, into
		/// the current CSV file. It reuses one buffer of 1,000,000 values for every read.
		/// </summary>
		private void WriteData()
		{
			int i, j, k;
			int cal, rem;
			int fl = 0;
			int blockcount = 0;
			int[] data = new int[1000000];
			char[] path = new char[300];
			// The read buffer holds 1,000,000 values across all active channels, so a larger
			// request is split into cal full blocks of fl samples per channel plus a remainder.
			// With 4 channels and a size of 600,000 this gives fl 250,000, cal 2 and rem 100,000.
			if(numSize.Value > 1000000 / _activechannels)
			{
				fl = 1000000/_activechannels;
				cal = (int)numSize.Value / fl;
				rem = (int)numSize.Value - fl * cal;
			}
			else
			{
				// The whole request fits in one read, so there are no full blocks and everything
				// goes through the remainder read below.
				rem = (int)numSize.Value;
				cal = 0;
			}
			// The offset counts samples per channel. The reads below multiply it by the active
			// channel count to get a position among the interleaved values.
			int totalsamplesperchan = (int)numOffset.Value;
			path = _datfilename.ToCharArray();
			// A negative result means the stream did not open. Nothing is written, and the CSV
			// file stays open for the caller to close.
			i = _edreapi.ADOpenStreamFile(1, path);
			if(i<0)
			{
				MessageBox.Show("Unable to open file","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			for(i=0; i<cal; i++)
			{
				j = fl * _activechannels;//size of data buffer 
				// On entry, j holds the buffer size in values: fl samples times the active channel
				// count.
				k = _edreapi.GetDataFromFile(totalsamplesperchan * _activechannels, data, ref j);
				if(k<0)
				{
					// The stream is closed before returning. Blocks already appended stay in the
					// CSV file.
					MessageBox.Show("Unable to open file","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					_edreapi.ADCloseStreamFile();
					return;
				}
				// j is passed by reference to the read, and its value after the call is used as
				// the count of values to write.
				_csvfile.AddToFile(ref data, (ulong)j, _activechannels);
				// The next block starts fl samples per channel further into the file.
				totalsamplesperchan += fl;
				blockcount++;
				// Progress is shared over cal full blocks plus the one remainder block, so the
				// last block brings it to 100.
				progressBar1.Value = blockcount * 100 / (cal + 1);
				progressBar1.Update();
			}

			j = rem * _activechannels;//size of data buffer 
			k = _edreapi.GetDataFromFile(totalsamplesperchan * _activechannels, data, ref j);
			// When the remainder read fails, nothing is written for it, but the progress bar is
			// still set to 100.
			if(k >= 0)
				_csvfile.AddToFile(ref data, (ulong)j, _activechannels);
			blockcount++;
			progressBar1.Value = blockcount * 100 / (cal + 1);
			progressBar1.Update();
			_edreapi.ADCloseStreamFile();
		}

		/// <summary>
		/// Writes a single CSV file, or a series of files when Convert complete is checked and the
		/// selected range leaves data unconverted. Returns false when no file is open.
		/// </summary>
		private bool ConvertNow()
		{
			// Nothing is converted before a data file is opened.
			if(_datfilename == null)
				return false;
			_csvfilename = _datfilename.Substring(0,_datfilename.LastIndexOf('.'))+".csv";
			_csvfile.FileName = _csvfilename;
			_csvfile.Append = false;

			// With 1,000 samples, offset 0 and size 300, the passes write name.csv, name0.csv and
			// name1.csv at offsets 0, 300 and 600. The final write after the loop then goes to
			// name2.csv at offset 900.
			if(cbComplete.Checked && numSize.Value + numOffset.Value < Convert.ToInt32(lblSamplescount.Text))
			{
				// Example: 1,000 samples, offset 0 and size 300 give 3 passes. Each pass advances
				// the offset in numOffset by the size, and numOffset keeps the advanced value
				// after conversion.
				int files = (int)((Convert.ToInt32(lblSamplescount.Text) - numOffset.Value) / numSize.Value);
				// files is rounded down, so the offset reached after the last pass never exceeds
				// the sample count that limits numOffset.
				for(int i=0; i<files; i++)
				{
					if(WriteHeader())
					{
						WriteData();
					}
					else
					{
						return false;

					}
					// The first file keeps the plain .csv name. Each later file gets the loop
					// index before the extension, as name0.csv, name1.csv.
					_csvfilename = _datfilename.Substring(0,_datfilename.LastIndexOf('.'))+".csv";
					_csvfilename = _csvfilename.Insert(_csvfilename.LastIndexOf('.'),i.ToString());
					_csvfile.FileName = _csvfilename;
					// The writes read numOffset directly, so this change moves the next file's
					// starting position.
					numOffset.Value += numSize.Value;
					numOffset.Update();
				}
			}
			if(WriteHeader())
			{
				WriteData();
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes each enabled header section through the CSV writer. Every path returns true, so
		/// the callers always go on to WriteData.
		/// </summary>
		private bool WriteHeader()
		{
			string s = "";			

			if(cbDevice.Checked)
			{
				_csvfile.WriteHeader("Device Information");
				_csvfile.WriteHeader("Serial Number : " + _dev.sn.ToString());
				_csvfile.WriteHeader("ADC : " + _dev.adnumchan.ToString());
			}
			
			if(cbAcquisition.Checked)
			{
				_csvfile.WriteHeader("Acquisition Information");
				_csvfile.WriteHeader("Frequency : " + _dev.freq.ToString());
				_csvfile.WriteHeader("Channels : " + _activechannels.ToString());
				// The figure is the total for the whole data file, not the number of samples
				// written to this CSV file.
				_csvfile.WriteHeader("Samples : " + (_filesize / (_activechannels * 4)).ToString());
			}

			if(cbChannels.Checked)
			{
				_csvfile.WriteHeader("Convertion Information");
				_csvfile.WriteHeader("Sample : " + numSize.Value.ToString());
				_csvfile.WriteHeader("Offset : " + numOffset.Value.ToString());
				for(int i=0; i<_activechannels; i++)
				{
					// Columns are named by active channel position, not by device channel number.
					s += "chan" + i.ToString() + ',';
				}
				// With two active channels the line is "chan0,chan1,", ending in a comma.
				_csvfile.WriteHeader(s);
			}

			return true;
		}

		/// <summary>
		/// Asks for a .dat file, derives the .wv2 settings name and the .csv name from it, and
		/// reads the settings. Returns true only when the user confirms and the settings read
		/// succeeds.
		/// </summary>
		private bool OpenDatFile()
		{
			openFileDialog.InitialDirectory="C:\\Eagle\\WV2";
			openFileDialog.Filter="Wave View 2 Data files|*.dat";
			openFileDialog.DefaultExt = "dat";
			if(openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				_datfilename = openFileDialog.FileName;
				// The settings file must sit beside the data file, with the same base name and a
				// .wv2 extension.
				_wv2filename = _datfilename.Substring(0,_datfilename.LastIndexOf('.'))+".wv2";
				// ConvertNow derives the same name again before writing, so this value is only a
				// starting point.
				_csvfilename = _datfilename.Substring(0,_datfilename.LastIndexOf('.'))+".csv";

				if(Readxml(_wv2filename))
				{
					SetActiveChannels();
					return true;
				}
				else
				{
					MessageBox.Show("Data file could not be loaded","Please Note",MessageBoxButtons.OK);
				}
			}
			return false;
		}

		/// <summary>
		/// Counts the enabled channels and records which device channels they are. When channels 0
		/// and 2 of three are enabled, _channumber becomes {0, 2} and _activechannels becomes 2.
		/// </summary>
		private void SetActiveChannels()
		{	 
			int i;
			int j=0;
  
			for(i=0; i<_dev.adnumchan; i++)
			{
				if(_chan[i].enabled) 
				{
					// _channumber maps each active channel index to its device channel index.
					_channumber[j] = i;
					j++;
				}
			}
			_activechannels = j;
		}
	}
}
