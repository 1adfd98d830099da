/*
 * Runs an oscilloscope window over a data-acquisition board and its recorded files. At load,
 * LoadData asks WVConfig for the device and channel settings. If a device answers, InitConfig
 * reads any setup file named on the command line, and LoadAppConfig restores the side-panel
 * layout. Start configures the board through Configure, then starts either HardwareManager or
 * EDREApi. timerchart_Tick pulls each batch into the shared _data buffer and draws the time chart,
 * then the FFT and filter charts chosen by the _chartmode flags. Record opens a data file and
 * writes a matching .wv2 setup beside it. Opening a data file reads that setup back and shows one
 * screen at a time through ReadDataFile, stepped with the offset buttons. Nearly every method
 * reads or writes _mainsetup, which holds the device, per-channel and chart settings, and the draw
 * routines share _data, _size and _startsample.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using EDRE;
using DrabeTo;
using FileCSV;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Main window. Acquires through HardwareManager in continuous mode and through EDREApi in
	/// block mode and for data files. It draws the time, spectrum and filtered charts and reads and
	/// writes setup files.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem mnuToolsPrintFFT;
		private System.Windows.Forms.MenuItem mnuToolsPrintPrev;
		private System.Windows.Forms.MenuItem menuItem8;
		/// <summary>
		/// Used only by LoadData, whose GetDeviceInfo call fills the channel array and device
		/// record in _mainsetup.
		/// </summary>
		private WV_Oscilloscope.WVConfig _Setup = new WV_Oscilloscope.WVConfig();	
		/// <summary>
		/// Drives the continuous acquisition path and turns data-file saving on and off through
		/// SavetoDisk. DrawFFT and DrawFilterFFT also call its PowerSpectrumCalc, so the spectra
		/// depend on it in every mode.
		/// </summary>
		private HardwareManager m_hardware = new HardwareManager();
		/// <summary>
		/// Spectrum of the unfiltered signal, shown and hidden by UpdateDisplay according to the
		/// FFT bit of _chartmode.
		/// </summary>
		private DrabeTo.Chart chartFFT;
		/// <summary>
		/// Holds the settings that every other routine reads: dev (serial, frequency, clock,
		/// trigger, channel count), the per-device chan array, ChartDisplay (packed active
		/// channels, width, limits, colors, FFT and filter choices), FormDisplay (panel layout) and
		/// DAQMode. Readxml, the configure dialog and mnunewsetup_Click all write to it.
		/// </summary>
		private MAINSETUP _mainsetup = new MAINSETUP(0);  
		/// <summary>
		/// Ticks left before the unlocked control panel folds back to its side tab.
		/// controlshow_Click sets it to 10, DoControlDisplay to 2, and controltimer_Tick counts it
		/// down.
		/// </summary>
		private int controlcount = 0;
		private bool tool = false;  // Tool window not enabled initially		
		/// <summary>
		/// True while the control panel is pinned (LOCKED) and false while it auto-hides.
		/// btncontrolclose_Click reads it to decide which status to restore when the panel is shown
		/// again.
		/// </summary>
		private bool control = true;
		/// <summary>
		/// Set by both configure paths. tsbConfigure_Click disposes it in its finally block, while
		/// the toolbar path disposes it directly.
		/// </summary>
		private frmConfigure _configure = null;	
		private frmAbout _about = null;
		/// <summary>
		/// Acquisition state: STOPPED, RUN, RECORD or PAUSED. timerchart_Tick fetches data only in
		/// RUN or RECORD, and UpdateStatusBar uses it to block chart customizing while acquiring.
		/// </summary>
		private MODES _STATUS;
		/// <summary>
		/// Display mode, chosen separately from DAQMode. OSCILLOSCOPE searches for a trigger, XY
		/// plots channel pairs, and DATA shows a file and swaps the trigger group for the step
		/// group in UpdateStatusBar.
		/// </summary>
		private MODES _MODE = MODES.OSCILLOSCOPE;
		/// <summary>
		/// Path of the current setup file. Null sends Save on to Save As. It is set from the
		/// command line, the setup dialogs, or derived from a data file name by mnuopendata_Click
		/// and btnRecord_Click.
		/// </summary>
		private string _filename = null;
		/// <summary>
		/// Base name for new recordings, and also the file that ReadDataFile opens when a data file
		/// is being viewed.
		/// </summary>
		private string _datafilename;
		/// <summary>
		/// Tells btnRecord_Click whether it must ask for a name first. A cancelled name dialog sets
		/// it back to false.
		/// </summary>
		private bool _haveDatafilename = false;
		/// <summary>
		/// Number of recordings made under the current base name. It picks the numbered suffix in
		/// btnRecord_Click and returns to 0 when a new data file name is chosen.
		/// </summary>
		private int _datafilecount = 0;
		/// <summary>
		/// Request flag for one auto-trigger pass. It is cleared by GetAuto, which only the
		/// continuous branch of timerchart_Tick calls.
		/// </summary>
		private bool _auto = false;
		/// <summary>
		/// Same scale as _data, volts times 1,000,000.
		/// </summary>
		private int _vtrig = 0;
		/// <summary>
		/// Microseconds per sample of one channel, worked out by ConfigText.
		/// </summary>
		private int _intTpd;
		/// <summary>
		/// Text form of _intTpd shown in the "Time / S" panel by Draw and DrawBlock. It stays empty
		/// until ConfigText runs with at least one active channel.
		/// </summary>
		private string _strTpd = "";
		/// <summary>
		/// Drives block-mode acquisition and the driver's stream file, both for block recording and
		/// for reading stored data files in ReadDataFile.
		/// </summary>
		private EDREApi _api = new EDREApi();     
		/// <summary>
		/// Shared sample buffer of interleaved channel values in volts times 1,000,000. Every read
		/// and draw path uses it.
		/// </summary>
		private int[] _data = new int[300000];
		/// <summary>
		/// Bit flags FFT and FILTER, set and cleared by mnuFFT_Click and mnuFilter_Click. The draw
		/// passes test each bit with &amp; to decide which extra charts to compute.
		/// </summary>
		private CHARTMODE _chartmode;
		/// <summary>
		/// Filtered samples in volts, interleaved by channel like _data. DrawFilter allocates and
		/// fills it, and DrawFilterFFT reads it, so it is only valid after DrawFilter has run in
		/// the same pass.
		/// </summary>
		private float[] _ddata;
		/// <summary>
		/// Offset into _data, in interleaved values, where Draw starts copying. The trigger search
		/// sets it, and it is 0 when no crossing is found or the mode is not OSCILLOSCOPE.
		/// </summary>
		private int _startsample = 0;
		/// <summary>
		/// Count of interleaved values held in _data for the current pass. timerchart_Tick or
		/// ReadDataFile sets it, and Draw, DrawBlock, DrawFFT, DrawFilter and DrawFilterFFT size
		/// their work from it.
		/// </summary>
		private int _size = 0;
		/// <summary>
		/// Samples per channel that one block capture waits for, which is the chart width.
		/// </summary>
		private long _blockData = 0;
		/// <summary>
		/// True only inside ReadDataFile, between opening the stream file and closing it again
		/// after each read.
		/// </summary>
		private bool _datafileopen = false;
		/// <summary>
		/// Set by OpenDatafile. In block mode timerchart_Tick checks it to close the driver stream
		/// file once a block has been read.
		/// </summary>
		private bool _datafilesave = false;
		/// <summary>
		/// Append flag passed to SavetoDisk and ADOpenStreamFile: 1 when Append Data is checked,
		/// otherwise 0.
		/// </summary>
		private int _datafilemode = 0;
		/// <summary>
		/// Char-array copy of the data file name, the form the driver and HardwareManager calls
		/// take. OpenDatafile sets it for recording, and ReadDataFile sets it for reading.
		/// </summary>
		private char[] _ch_datafilename = new char[300];
		/// <summary>
		/// Position in the data file, counted in interleaved values rather than bytes.
		/// </summary>
		private long _filestartpos = 0;
		/// <summary>
		/// Length in bytes of the data file being viewed, taken from FileInfo in mnuopendata_Click
		/// and compared against _filestartpos in btnRstep_Click.
		/// </summary>
		private long _filesize = 0;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.Panel panelcontrol;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem mnusave;
		private System.Windows.Forms.MenuItem mnusaveas;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem mnuclose;
		private System.Windows.Forms.MenuItem mnunew;
		private System.Windows.Forms.MenuItem mnuopen;
		private System.Windows.Forms.MenuItem mnunewsetup;
		private System.Windows.Forms.MenuItem mnunewdata;
		private System.Windows.Forms.MenuItem mnuopensetup;
		private System.Windows.Forms.MenuItem mnuopendata;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btncontrollock;
		private System.Windows.Forms.Button btncontrolclose;
		private System.Windows.Forms.MenuItem mnucontrol;
		private System.Windows.Forms.Panel panelcontrol1;
		private XCtrls.BitmapButton bitmapButton1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Main time chart. It fills the space left by the FFT chart and is the only chart that
		/// Print, Preview and Save To Bitmap act on, apart from chartFFT.
		/// </summary>
		private DrabeTo.Chart chart;
		/// <summary>
		/// Half-second timer that drives the auto-hide countdown. DoControlDisplay turns it off
		/// when the panel is locked or closed.
		/// </summary>
		private System.Windows.Forms.Timer controltimer;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Trigger level in volts. Its ValueChanged event keeps _vtrig in step, including when
		/// GetAuto writes to it.
		/// </summary>
		private System.Windows.Forms.NumericUpDown trigger;
		private System.Windows.Forms.GroupBox autotrigger;
		private System.Windows.Forms.StatusBarPanel devicestatus;
		private System.Windows.Forms.StatusBarPanel namestatus;
		private System.Windows.Forms.StatusBarPanel serialnumberstatus;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuToolsCustom;
		private System.Windows.Forms.MenuItem mnuMode;
		private System.Windows.Forms.MenuItem mnuModeCon;
		private System.Windows.Forms.MenuItem mnuModeBlock;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem mnuModeAppend;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuFFT;
		private System.Windows.Forms.Button auto;
		/// <summary>
		/// One entry per active channel, in the same order as ChartDisplay.channel. Each entry's
		/// check state sets that channel's visibility on all four charts.
		/// </summary>
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.ToolBarButton tConfigDevice;
		private System.Windows.Forms.ToolBarButton tLoadConfig;
		private System.Windows.Forms.ToolBarButton tSaveConfig;
		private System.Windows.Forms.ToolBarButton tspacer;
		private System.Windows.Forms.ToolBarButton tspace1;
		private System.Windows.Forms.ToolBarButton tViewFFT;
		private System.Windows.Forms.MenuItem mnuRecent;
		private System.Windows.Forms.MenuItem mnuToolsFFT;
		private System.Windows.Forms.MenuItem mnuFFT0;
		private System.Windows.Forms.MenuItem mnuFFT1;
		private System.Windows.Forms.MenuItem mnuFFT2;
		private System.Windows.Forms.MenuItem mnuFFT3;
		private System.Windows.Forms.MenuItem mnuFFT4;
		private System.Windows.Forms.MenuItem mnuFFT5;
		/// <summary>
		/// One-second poll timer for acquisition. btnStart_Click enables it, and timerchart_Tick
		/// disables and re-enables it around each pass.
		/// </summary>
		private System.Windows.Forms.Timer timerchart;
		private System.Windows.Forms.StatusBarPanel triggerfreq;
		private System.Windows.Forms.StatusBarPanel triggervoltage;
		private System.Windows.Forms.StatusBarPanel timepers;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.ToolBarButton tspacer0;
		private System.Windows.Forms.ToolBarButton tCSV;
		private System.Windows.Forms.MenuItem mnuToolsSaveOsc;
		private System.Windows.Forms.MenuItem mnuToolsSaveFFT;
		private System.Windows.Forms.MenuItem mnuToolsPrevOsc;
		private System.Windows.Forms.MenuItem mnuToolsPrevFFT;
		private System.Windows.Forms.MenuItem mnuToolsPrintOsc;
		private System.Windows.Forms.MenuItem mnuToolsSave;
		private System.Windows.Forms.MenuItem mnuToolsPrint;
		private System.Windows.Forms.MenuItem mnuToolsConvert;
		/// <summary>
		/// Offset-step controls for data-file viewing. The designer hides it, and UpdateStatusBar
		/// shows it in DATA mode in the same place as the trigger group.
		/// </summary>
		private System.Windows.Forms.GroupBox datablock;
		private System.Windows.Forms.Button btnRstep;
		private System.Windows.Forms.Button btnLstep;
		private System.Windows.Forms.Label lblStartSample;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpHelp;
		private System.Windows.Forms.MenuItem mnuXY;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbSave;
		private System.Windows.Forms.ToolStripButton tsbLoad;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbConfigure;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tsbCSV;
		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Filtered time signal. It sits in splitContainer1.Panel2, which stays collapsed until
		/// UpdateDisplay sees the FILTER bit.
		/// </summary>
		private DrabeTo.Chart filterchart;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		/// <summary>
		/// Spectrum of the filtered signal. Its Visible follows the FFT bit, but it is only on
		/// screen when Panel2 is also expanded.
		/// </summary>
		private DrabeTo.Chart filterchartFFT;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuStart;
		private System.Windows.Forms.MenuItem mnuStop;
		private System.Windows.Forms.MenuItem mnuRecord;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripButton btnRecord;
		private System.Windows.Forms.ToolStripButton btnStart;
		private System.Windows.Forms.ToolStripButton btnStop;
		private System.Windows.Forms.MenuItem mnuFilter;
		private System.Windows.Forms.ToolStrip toolStrip3;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT0;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT1;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT2;
		private System.Windows.Forms.ToolStripButton tsbFFT;
		private System.Windows.Forms.ToolStrip toolStrip4;
		private System.Windows.Forms.ToolStripButton tsbFilter;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton2;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT3;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT4;
		private System.Windows.Forms.ToolStripMenuItem tsmFFT5;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton4;
		private System.Windows.Forms.ToolStripMenuItem tsmFTL;
		private System.Windows.Forms.ToolStripMenuItem tsmFTH;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton5;
		private System.Windows.Forms.ToolStripMenuItem tsmFAW;
		private System.Windows.Forms.ToolStripMenuItem tsmFAM;
		private System.Windows.Forms.ToolStripMenuItem tsmFAR;
		private System.Windows.Forms.ToolStripMenuItem tsmFAC;
		private System.Windows.Forms.ToolStripMenuItem tsmFF0;
		private System.Windows.Forms.ToolStripMenuItem tsmFF1;
		private System.Windows.Forms.ToolStripMenuItem tsmFF3;
		private System.Windows.Forms.ToolStripMenuItem tsmFF2;
		private System.Windows.Forms.ToolStripMenuItem tsmFR0;
		private System.Windows.Forms.ToolStripMenuItem tsmFR1;
		private System.Windows.Forms.ToolStripMenuItem tsmFR2;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Used when no command-line argument is given, so _filename stays null and InitConfig
		/// reads no setup file at load.
		/// </summary>
		public frmMain()
		{
			InitializeComponent();
			// Only this constructor replaces ChartDisplay, and the other one keeps whatever
			// MAINSETUP(0) built.
			_mainsetup.ChartDisplay = new CHARTDISPLAY(64);  // filled in later		
		}

		/// <summary>
		/// Stores the path without reading it. frmMain_Load passes it to InitConfig only after
		/// LoadData has found hardware.
		/// </summary>
		public frmMain(string args)
		{
			InitializeComponent();

			_filename = args;  // use this for setup later
		}

		/// <summary>
		/// Disposes the designer container, which owns the main menu, image list and both timers.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Designer-generated layout and event wiring. Several controls share a handler: all six
		/// FFT items in the main menu go to mnuFFT0_Click and all six toolbar FFT items to
		/// tsbFFT0_Click, mnucontrol and the X button both go to btncontrolclose_Click, and the
		/// Start, Stop and Record menu items reuse the tool-strip button handlers. The old ToolBar
		/// is built but hidden. The FFT charts start hidden and the filter panel starts collapsed.
		/// The trigger spinner steps by 0.02 between -10 and 10.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.namestatus = new System.Windows.Forms.StatusBarPanel();
			this.serialnumberstatus = new System.Windows.Forms.StatusBarPanel();
			this.devicestatus = new System.Windows.Forms.StatusBarPanel();
			this.triggerfreq = new System.Windows.Forms.StatusBarPanel();
			this.triggervoltage = new System.Windows.Forms.StatusBarPanel();
			this.timepers = new System.Windows.Forms.StatusBarPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnunew = new System.Windows.Forms.MenuItem();
			this.mnunewsetup = new System.Windows.Forms.MenuItem();
			this.mnunewdata = new System.Windows.Forms.MenuItem();
			this.mnuopen = new System.Windows.Forms.MenuItem();
			this.mnuopensetup = new System.Windows.Forms.MenuItem();
			this.mnuopendata = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnusave = new System.Windows.Forms.MenuItem();
			this.mnusaveas = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuRecent = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuclose = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnucontrol = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuFFT = new System.Windows.Forms.MenuItem();
			this.mnuFilter = new System.Windows.Forms.MenuItem();
			this.mnuMode = new System.Windows.Forms.MenuItem();
			this.mnuModeCon = new System.Windows.Forms.MenuItem();
			this.mnuModeBlock = new System.Windows.Forms.MenuItem();
			this.mnuXY = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuModeAppend = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuStart = new System.Windows.Forms.MenuItem();
			this.mnuStop = new System.Windows.Forms.MenuItem();
			this.mnuRecord = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuToolsCustom = new System.Windows.Forms.MenuItem();
			this.mnuToolsFFT = new System.Windows.Forms.MenuItem();
			this.mnuFFT0 = new System.Windows.Forms.MenuItem();
			this.mnuFFT1 = new System.Windows.Forms.MenuItem();
			this.mnuFFT2 = new System.Windows.Forms.MenuItem();
			this.mnuFFT3 = new System.Windows.Forms.MenuItem();
			this.mnuFFT4 = new System.Windows.Forms.MenuItem();
			this.mnuFFT5 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuToolsConvert = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrint = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrintOsc = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrintFFT = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrintPrev = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrevOsc = new System.Windows.Forms.MenuItem();
			this.mnuToolsPrevFFT = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuToolsSave = new System.Windows.Forms.MenuItem();
			this.mnuToolsSaveOsc = new System.Windows.Forms.MenuItem();
			this.mnuToolsSaveFFT = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpHelp = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelcontrol = new System.Windows.Forms.Panel();
			this.datablock = new System.Windows.Forms.GroupBox();
			this.lblStartSample = new System.Windows.Forms.Label();
			this.btnRstep = new System.Windows.Forms.Button();
			this.btnLstep = new System.Windows.Forms.Button();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.autotrigger = new System.Windows.Forms.GroupBox();
			this.auto = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.trigger = new System.Windows.Forms.NumericUpDown();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.btncontrolclose = new System.Windows.Forms.Button();
			this.btncontrollock = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panelcontrol1 = new System.Windows.Forms.Panel();
			this.bitmapButton1 = new XCtrls.BitmapButton();
			this.controltimer = new System.Windows.Forms.Timer(this.components);
			this.tConfigDevice = new System.Windows.Forms.ToolBarButton();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.tSaveConfig = new System.Windows.Forms.ToolBarButton();
			this.tLoadConfig = new System.Windows.Forms.ToolBarButton();
			this.tspacer = new System.Windows.Forms.ToolBarButton();
			this.tspace1 = new System.Windows.Forms.ToolBarButton();
			this.tViewFFT = new System.Windows.Forms.ToolBarButton();
			this.tspacer0 = new System.Windows.Forms.ToolBarButton();
			this.tCSV = new System.Windows.Forms.ToolBarButton();
			this.chart = new DrabeTo.Chart();
			this.timerchart = new System.Windows.Forms.Timer(this.components);
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.chartFFT = new DrabeTo.Chart();
			this.filterchart = new DrabeTo.Chart();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.filterchartFFT = new DrabeTo.Chart();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbSave = new System.Windows.Forms.ToolStripButton();
			this.tsbLoad = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbConfigure = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbCSV = new System.Windows.Forms.ToolStripButton();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.btnRecord = new System.Windows.Forms.ToolStripButton();
			this.btnStart = new System.Windows.Forms.ToolStripButton();
			this.btnStop = new System.Windows.Forms.ToolStripButton();
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.tsbFFT = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmFFT0 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFFT1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFFT2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFFT3 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFFT4 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFFT5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip4 = new System.Windows.Forms.ToolStrip();
			this.tsbFilter = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmFTL = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFTH = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmFAW = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFAM = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFAR = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFAC = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButton4 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmFF0 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFF1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFF2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFF3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButton5 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmFR0 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFR1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmFR2 = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.namestatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.serialnumberstatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.devicestatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.triggerfreq)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.triggervoltage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timepers)).BeginInit();
			this.panelcontrol.SuspendLayout();
			this.datablock.SuspendLayout();
			this.autotrigger.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trigger)).BeginInit();
			this.panel1.SuspendLayout();
			this.panelcontrol1.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.toolStrip4.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 594);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.namestatus,
            this.serialnumberstatus,
            this.devicestatus,
            this.triggerfreq,
            this.triggervoltage,
            this.timepers});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(1016, 27);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "statusBar1";
			// 
			// namestatus
			// 
			this.namestatus.MinWidth = 50;
			this.namestatus.Name = "namestatus";
			this.namestatus.Text = "None";
			this.namestatus.ToolTipText = "Device Name";
			this.namestatus.Width = 300;
			// 
			// serialnumberstatus
			// 
			this.serialnumberstatus.Name = "serialnumberstatus";
			this.serialnumberstatus.Text = "Serial Number :";
			this.serialnumberstatus.ToolTipText = "Device Serial Number";
			this.serialnumberstatus.Width = 200;
			// 
			// devicestatus
			// 
			this.devicestatus.Name = "devicestatus";
			this.devicestatus.Text = "Not Started";
			this.devicestatus.ToolTipText = "Device Status";
			this.devicestatus.Width = 130;
			// 
			// triggerfreq
			// 
			this.triggerfreq.Name = "triggerfreq";
			this.triggerfreq.Text = "Trigger Frequency : ****";
			this.triggerfreq.ToolTipText = "Frequency of the first channel at the selected trigger level.";
			this.triggerfreq.Width = 180;
			// 
			// triggervoltage
			// 
			this.triggervoltage.Name = "triggervoltage";
			this.triggervoltage.Text = "Trigger Voltage :";
			this.triggervoltage.ToolTipText = "Trigger voltage for the first channel at the center of the oscilloscope chart.";
			this.triggervoltage.Width = 180;
			// 
			// timepers
			// 
			this.timepers.Name = "timepers";
			this.timepers.Text = "Time / S :";
			this.timepers.ToolTipText = "Time per sample.";
			this.timepers.Width = 180;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.mnuView,
            this.mnuMode,
            this.menuItem5,
            this.mnuTools,
            this.mnuHelp});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnunew,
            this.mnuopen,
            this.menuItem7,
            this.mnusave,
            this.mnusaveas,
            this.menuItem10,
            this.mnuRecent,
            this.menuItem2,
            this.mnuclose});
			this.menuItem1.Text = "&File";
			// 
			// mnunew
			// 
			this.mnunew.Index = 0;
			this.mnunew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnunewsetup,
            this.mnunewdata});
			this.mnunew.Text = "&New";
			// 
			// mnunewsetup
			// 
			this.mnunewsetup.Index = 0;
			this.mnunewsetup.Text = "Setup File";
			this.mnunewsetup.Click += new System.EventHandler(this.mnunewsetup_Click);
			// 
			// mnunewdata
			// 
			this.mnunewdata.Index = 1;
			this.mnunewdata.Text = "Data File";
			this.mnunewdata.Click += new System.EventHandler(this.mnunewdata_Click);
			// 
			// mnuopen
			// 
			this.mnuopen.Index = 1;
			this.mnuopen.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuopensetup,
            this.mnuopendata});
			this.mnuopen.Text = "&Open";
			// 
			// mnuopensetup
			// 
			this.mnuopensetup.Index = 0;
			this.mnuopensetup.Text = "Setup File";
			this.mnuopensetup.Click += new System.EventHandler(this.mnuopensetup_Click);
			// 
			// mnuopendata
			// 
			this.mnuopendata.Index = 1;
			this.mnuopendata.Text = "Data File";
			this.mnuopendata.Click += new System.EventHandler(this.mnuopendata_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// mnusave
			// 
			this.mnusave.Index = 3;
			this.mnusave.Text = "&Save";
			this.mnusave.Click += new System.EventHandler(this.mnusave_Click);
			// 
			// mnusaveas
			// 
			this.mnusaveas.Index = 4;
			this.mnusaveas.Text = "Save &As";
			this.mnusaveas.Click += new System.EventHandler(this.mnusaveas_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 5;
			this.menuItem10.Text = "-";
			// 
			// mnuRecent
			// 
			this.mnuRecent.Enabled = false;
			this.mnuRecent.Index = 6;
			this.mnuRecent.Text = "&Recent";
			this.mnuRecent.Visible = false;
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 7;
			this.menuItem2.Text = "-";
			this.menuItem2.Visible = false;
			// 
			// mnuclose
			// 
			this.mnuclose.Index = 8;
			this.mnuclose.Text = "E&xit";
			this.mnuclose.Click += new System.EventHandler(this.mnuclose_Click);
			// 
			// mnuView
			// 
			this.mnuView.Index = 1;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnucontrol,
            this.menuItem3,
            this.mnuFFT,
            this.mnuFilter});
			this.mnuView.Text = "&View";
			// 
			// mnucontrol
			// 
			this.mnucontrol.Checked = true;
			this.mnucontrol.Index = 0;
			this.mnucontrol.Text = "&Control";
			this.mnucontrol.Click += new System.EventHandler(this.btncontrolclose_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// mnuFFT
			// 
			this.mnuFFT.Index = 2;
			this.mnuFFT.Text = "FFT";
			this.mnuFFT.Click += new System.EventHandler(this.mnuFFT_Click);
			// 
			// mnuFilter
			// 
			this.mnuFilter.Index = 3;
			this.mnuFilter.Text = "Filter";
			this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
			// 
			// mnuMode
			// 
			this.mnuMode.Index = 2;
			this.mnuMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuModeCon,
            this.mnuModeBlock,
            this.mnuXY,
            this.menuItem9,
            this.mnuModeAppend});
			this.mnuMode.Text = "Mode";
			// 
			// mnuModeCon
			// 
			this.mnuModeCon.Checked = true;
			this.mnuModeCon.Index = 0;
			this.mnuModeCon.RadioCheck = true;
			this.mnuModeCon.Text = "&Continuous";
			this.mnuModeCon.Click += new System.EventHandler(this.mnuModeCon_Click);
			// 
			// mnuModeBlock
			// 
			this.mnuModeBlock.Index = 1;
			this.mnuModeBlock.RadioCheck = true;
			this.mnuModeBlock.Text = "&Block";
			this.mnuModeBlock.Click += new System.EventHandler(this.mnuModeBlock_Click);
			// 
			// mnuXY
			// 
			this.mnuXY.Index = 2;
			this.mnuXY.RadioCheck = true;
			this.mnuXY.Text = "&XY Graph";
			this.mnuXY.Click += new System.EventHandler(this.mnuXY_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "-";
			// 
			// mnuModeAppend
			// 
			this.mnuModeAppend.Index = 4;
			this.mnuModeAppend.Text = "&Append Data";
			this.mnuModeAppend.Click += new System.EventHandler(this.mnuModeAppend_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuStart,
            this.mnuStop,
            this.mnuRecord});
			this.menuItem5.Text = "&Control";
			// 
			// mnuStart
			// 
			this.mnuStart.Index = 0;
			this.mnuStart.Text = "&Start";
			this.mnuStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// mnuStop
			// 
			this.mnuStop.Index = 1;
			this.mnuStop.Text = "St&op";
			this.mnuStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// mnuRecord
			// 
			this.mnuRecord.Index = 2;
			this.mnuRecord.Text = "&Record";
			this.mnuRecord.Click += new System.EventHandler(this.btnRecord_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 4;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuToolsCustom,
            this.mnuToolsFFT,
            this.menuItem4,
            this.mnuToolsConvert,
            this.menuItem6,
            this.mnuToolsPrint,
            this.mnuToolsPrintPrev,
            this.menuItem8,
            this.mnuToolsSave});
			this.mnuTools.Text = "&Tools";
			// 
			// mnuToolsCustom
			// 
			this.mnuToolsCustom.Index = 0;
			this.mnuToolsCustom.Text = "&Customize Chart";
			this.mnuToolsCustom.Click += new System.EventHandler(this.menuCustomize_Click);
			// 
			// mnuToolsFFT
			// 
			this.mnuToolsFFT.Index = 1;
			this.mnuToolsFFT.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFFT0,
            this.mnuFFT1,
            this.mnuFFT2,
            this.mnuFFT3,
            this.mnuFFT4,
            this.mnuFFT5});
			this.mnuToolsFFT.Text = "&FFT  Algorithm";
			// 
			// mnuFFT0
			// 
			this.mnuFFT0.Checked = true;
			this.mnuFFT0.Index = 0;
			this.mnuFFT0.RadioCheck = true;
			this.mnuFFT0.Text = "Rectangular";
			this.mnuFFT0.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// mnuFFT1
			// 
			this.mnuFFT1.Index = 1;
			this.mnuFFT1.RadioCheck = true;
			this.mnuFFT1.Text = "Parzen";
			this.mnuFFT1.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// mnuFFT2
			// 
			this.mnuFFT2.Index = 2;
			this.mnuFFT2.RadioCheck = true;
			this.mnuFFT2.Text = "Hanning";
			this.mnuFFT2.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// mnuFFT3
			// 
			this.mnuFFT3.Index = 3;
			this.mnuFFT3.RadioCheck = true;
			this.mnuFFT3.Text = "Welch";
			this.mnuFFT3.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// mnuFFT4
			// 
			this.mnuFFT4.Index = 4;
			this.mnuFFT4.RadioCheck = true;
			this.mnuFFT4.Text = "Hamming";
			this.mnuFFT4.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// mnuFFT5
			// 
			this.mnuFFT5.Index = 5;
			this.mnuFFT5.RadioCheck = true;
			this.mnuFFT5.Text = "ExactBlackman";
			this.mnuFFT5.Click += new System.EventHandler(this.mnuFFT0_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// mnuToolsConvert
			// 
			this.mnuToolsConvert.Index = 3;
			this.mnuToolsConvert.Text = "Convert raw data to CSV";
			this.mnuToolsConvert.Click += new System.EventHandler(this.mnuToolConvert_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// mnuToolsPrint
			// 
			this.mnuToolsPrint.Index = 5;
			this.mnuToolsPrint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuToolsPrintOsc,
            this.mnuToolsPrintFFT});
			this.mnuToolsPrint.Text = "Print";
			// 
			// mnuToolsPrintOsc
			// 
			this.mnuToolsPrintOsc.Index = 0;
			this.mnuToolsPrintOsc.Text = " Oscilloscope";
			this.mnuToolsPrintOsc.Click += new System.EventHandler(this.mnuToolsPrint_Click);
			// 
			// mnuToolsPrintFFT
			// 
			this.mnuToolsPrintFFT.Index = 1;
			this.mnuToolsPrintFFT.Text = "FFT";
			this.mnuToolsPrintFFT.Click += new System.EventHandler(this.mnuToolsPrintFFT_Click);
			// 
			// mnuToolsPrintPrev
			// 
			this.mnuToolsPrintPrev.Index = 6;
			this.mnuToolsPrintPrev.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuToolsPrevOsc,
            this.mnuToolsPrevFFT});
			this.mnuToolsPrintPrev.Text = "Print Preview";
			// 
			// mnuToolsPrevOsc
			// 
			this.mnuToolsPrevOsc.Index = 0;
			this.mnuToolsPrevOsc.Text = "Oscilloscope";
			this.mnuToolsPrevOsc.Click += new System.EventHandler(this.mnuToolsPrevOsc_Click);
			// 
			// mnuToolsPrevFFT
			// 
			this.mnuToolsPrevFFT.Index = 1;
			this.mnuToolsPrevFFT.Text = "FFT";
			this.mnuToolsPrevFFT.Click += new System.EventHandler(this.mnuToolsPrevFFT_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 7;
			this.menuItem8.Text = "-";
			// 
			// mnuToolsSave
			// 
			this.mnuToolsSave.Index = 8;
			this.mnuToolsSave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuToolsSaveOsc,
            this.mnuToolsSaveFFT});
			this.mnuToolsSave.Text = "Save To Bitmap";
			// 
			// mnuToolsSaveOsc
			// 
			this.mnuToolsSaveOsc.Index = 0;
			this.mnuToolsSaveOsc.Text = "Oscilloscope";
			this.mnuToolsSaveOsc.Click += new System.EventHandler(this.mnuToolsSaveOsc_Click);
			// 
			// mnuToolsSaveFFT
			// 
			this.mnuToolsSaveFFT.Index = 1;
			this.mnuToolsSaveFFT.Text = "FFT";
			this.mnuToolsSaveFFT.Click += new System.EventHandler(this.mnuToolsSaveFFT_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 5;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpHelp,
            this.menuItem14,
            this.mnuAbout});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpHelp
			// 
			this.mnuHelpHelp.Index = 0;
			this.mnuHelpHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpHelp.Text = "&Help";
			this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 1;
			this.menuItem14.Text = "-";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 2;
			this.mnuAbout.Text = "&About WV Oscilloscope";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			this.imageList1.Images.SetKeyName(10, "");
			this.imageList1.Images.SetKeyName(11, "");
			this.imageList1.Images.SetKeyName(12, "");
			this.imageList1.Images.SetKeyName(13, "");
			// 
			// panelcontrol
			// 
			this.panelcontrol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelcontrol.Controls.Add(this.datablock);
			this.panelcontrol.Controls.Add(this.checkedListBox1);
			this.panelcontrol.Controls.Add(this.autotrigger);
			this.panelcontrol.Controls.Add(this.panel1);
			this.panelcontrol.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelcontrol.Location = new System.Drawing.Point(859, 46);
			this.panelcontrol.Name = "panelcontrol";
			this.panelcontrol.Size = new System.Drawing.Size(157, 548);
			this.panelcontrol.TabIndex = 15;
			// 
			// datablock
			// 
			this.datablock.Controls.Add(this.lblStartSample);
			this.datablock.Controls.Add(this.btnRstep);
			this.datablock.Controls.Add(this.btnLstep);
			this.datablock.Location = new System.Drawing.Point(5, 31);
			this.datablock.Name = "datablock";
			this.datablock.Size = new System.Drawing.Size(144, 93);
			this.datablock.TabIndex = 17;
			this.datablock.TabStop = false;
			this.datablock.Text = "Data block";
			this.datablock.Visible = false;
			// 
			// lblStartSample
			// 
			this.lblStartSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStartSample.Location = new System.Drawing.Point(19, 65);
			this.lblStartSample.Name = "lblStartSample";
			this.lblStartSample.Size = new System.Drawing.Size(115, 18);
			this.lblStartSample.TabIndex = 19;
			this.lblStartSample.Text = "Offset = 0";
			// 
			// btnRstep
			// 
			this.btnRstep.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRstep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRstep.Location = new System.Drawing.Point(72, 28);
			this.btnRstep.Name = "btnRstep";
			this.btnRstep.Size = new System.Drawing.Size(67, 26);
			this.btnRstep.TabIndex = 18;
			this.btnRstep.Text = "Step >>";
			this.btnRstep.Click += new System.EventHandler(this.btnRstep_Click);
			// 
			// btnLstep
			// 
			this.btnLstep.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLstep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLstep.Location = new System.Drawing.Point(5, 28);
			this.btnLstep.Name = "btnLstep";
			this.btnLstep.Size = new System.Drawing.Size(67, 26);
			this.btnLstep.TabIndex = 17;
			this.btnLstep.Text = "<< Step";
			this.btnLstep.Click += new System.EventHandler(this.btnLstep_Click);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.Location = new System.Drawing.Point(5, 130);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(144, 293);
			this.checkedListBox1.TabIndex = 14;
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			// 
			// autotrigger
			// 
			this.autotrigger.Controls.Add(this.auto);
			this.autotrigger.Controls.Add(this.label3);
			this.autotrigger.Controls.Add(this.trigger);
			this.autotrigger.Location = new System.Drawing.Point(5, 31);
			this.autotrigger.Name = "autotrigger";
			this.autotrigger.Size = new System.Drawing.Size(144, 93);
			this.autotrigger.TabIndex = 6;
			this.autotrigger.TabStop = false;
			this.autotrigger.Text = "Trigger";
			// 
			// auto
			// 
			this.auto.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.auto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.auto.ForeColor = System.Drawing.SystemColors.ControlText;
			this.auto.Location = new System.Drawing.Point(58, 55);
			this.auto.Name = "auto";
			this.auto.Size = new System.Drawing.Size(67, 27);
			this.auto.TabIndex = 12;
			this.auto.Text = "Auto";
			this.auto.Click += new System.EventHandler(this.auto_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 30);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(38, 18);
			this.label3.TabIndex = 10;
			this.label3.Text = "Level";
			// 
			// trigger
			// 
			this.trigger.DecimalPlaces = 2;
			this.trigger.Increment = new System.Decimal(new int[] {
            2,
            0,
            0,
            131072});
			this.trigger.Location = new System.Drawing.Point(67, 28);
			this.trigger.Maximum = new System.Decimal(new int[] {
            10,
            0,
            0,
            0});
			this.trigger.Minimum = new System.Decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
			this.trigger.Name = "trigger";
			this.trigger.Size = new System.Drawing.Size(58, 22);
			this.trigger.TabIndex = 9;
			this.trigger.ValueChanged += new System.EventHandler(this.trigger_ValueChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.btncontrolclose);
			this.panel1.Controls.Add(this.btncontrollock);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(155, 23);
			this.panel1.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.TabIndex = 8;
			this.label1.Text = "Control Tools";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btncontrolclose
			// 
			this.btncontrolclose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btncontrolclose.Location = new System.Drawing.Point(134, 0);
			this.btncontrolclose.Name = "btncontrolclose";
			this.btncontrolclose.Size = new System.Drawing.Size(24, 23);
			this.btncontrolclose.TabIndex = 7;
			this.btncontrolclose.Text = "X";
			this.btncontrolclose.Click += new System.EventHandler(this.btncontrolclose_Click);
			// 
			// btncontrollock
			// 
			this.btncontrollock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btncontrollock.ImageIndex = 2;
			this.btncontrollock.ImageList = this.imageList1;
			this.btncontrollock.Location = new System.Drawing.Point(110, 0);
			this.btncontrollock.Name = "btncontrollock";
			this.btncontrollock.Size = new System.Drawing.Size(24, 23);
			this.btncontrollock.TabIndex = 6;
			this.btncontrollock.Click += new System.EventHandler(this.btncontrollock_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "wv2";
			this.openFileDialog1.Filter = "Wave View 2 configuration files|*.wv2";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "wv2";
			this.saveFileDialog1.Filter = "Wave View 2 configuration files|*.wv2";
			// 
			// panelcontrol1
			// 
			this.panelcontrol1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelcontrol1.Controls.Add(this.bitmapButton1);
			this.panelcontrol1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelcontrol1.Location = new System.Drawing.Point(830, 46);
			this.panelcontrol1.Name = "panelcontrol1";
			this.panelcontrol1.Size = new System.Drawing.Size(29, 548);
			this.panelcontrol1.TabIndex = 17;
			this.panelcontrol1.Visible = false;
			// 
			// bitmapButton1
			// 
			this.bitmapButton1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.bitmapButton1.BorderColor = System.Drawing.Color.DarkBlue;
			this.bitmapButton1.FocusRectangleEnabled = true;
			this.bitmapButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bitmapButton1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bitmapButton1.Image = null;
			this.bitmapButton1.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.bitmapButton1.ImageBorderEnabled = true;
			this.bitmapButton1.ImageDropShadow = true;
			this.bitmapButton1.ImageFocused = null;
			this.bitmapButton1.ImageInactive = null;
			this.bitmapButton1.ImageMouseOver = null;
			this.bitmapButton1.ImageNormal = null;
			this.bitmapButton1.ImagePressed = null;
			this.bitmapButton1.InnerBorderColor = System.Drawing.Color.Black;
			this.bitmapButton1.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.bitmapButton1.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
			this.bitmapButton1.Location = new System.Drawing.Point(0, 0);
			this.bitmapButton1.Name = "bitmapButton1";
			this.bitmapButton1.OffsetPressedContent = true;
			this.bitmapButton1.Size = new System.Drawing.Size(29, 102);
			this.bitmapButton1.StretchImage = false;
			this.bitmapButton1.TabIndex = 0;
			this.bitmapButton1.Text = "Control Tools";
			this.bitmapButton1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.bitmapButton1.TextAngle = XCtrls.BtnAngle.Rotate;
			this.bitmapButton1.TextDropShadow = false;
			this.bitmapButton1.UseVisualStyleBackColor = false;
			this.bitmapButton1.Click += new System.EventHandler(this.controlshow_Click);
			// 
			// controltimer
			// 
			this.controltimer.Interval = 500;
			this.controltimer.Tick += new System.EventHandler(this.controltimer_Tick);
			// 
			// tConfigDevice
			// 
			this.tConfigDevice.ImageIndex = 0;
			this.tConfigDevice.Name = "tConfigDevice";
			this.tConfigDevice.Text = "Configure";
			this.tConfigDevice.ToolTipText = "Device configuration";
			// 
			// toolBar
			// 
			this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tSaveConfig,
            this.tLoadConfig,
            this.tspacer,
            this.tConfigDevice,
            this.tspace1,
            this.tViewFFT,
            this.tspacer0,
            this.tCSV});
			this.toolBar.ButtonSize = new System.Drawing.Size(46, 36);
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList1;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(1016, 46);
			this.toolBar.TabIndex = 2;
			this.toolBar.Visible = false;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// tSaveConfig
			// 
			this.tSaveConfig.ImageIndex = 10;
			this.tSaveConfig.Name = "tSaveConfig";
			this.tSaveConfig.Text = "Save";
			this.tSaveConfig.ToolTipText = "Save Configuration";
			// 
			// tLoadConfig
			// 
			this.tLoadConfig.ImageIndex = 9;
			this.tLoadConfig.Name = "tLoadConfig";
			this.tLoadConfig.Text = "Load";
			this.tLoadConfig.ToolTipText = "Load configuration";
			// 
			// tspacer
			// 
			this.tspacer.Name = "tspacer";
			this.tspacer.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tspace1
			// 
			this.tspace1.Name = "tspace1";
			this.tspace1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tViewFFT
			// 
			this.tViewFFT.ImageIndex = 11;
			this.tViewFFT.Name = "tViewFFT";
			this.tViewFFT.Text = "FFT";
			this.tViewFFT.ToolTipText = "View FFT Chart";
			// 
			// tspacer0
			// 
			this.tspacer0.Name = "tspacer0";
			this.tspacer0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tCSV
			// 
			this.tCSV.ImageIndex = 12;
			this.tCSV.Name = "tCSV";
			this.tCSV.Text = "CSV";
			this.tCSV.ToolTipText = "Conver file to CSV format";
			// 
			// chart
			// 
			this.chart.AutoScale = false;
			this.chart.AutoScaleWidth = true;
			this.chart.Back_Color = System.Drawing.SystemColors.Control;
			this.chart.BackColor = System.Drawing.SystemColors.Control;
			this.chart.BottomSpace = 20;
			this.chart.Caption = "Oscilloscope";
			this.chart.ChartBackColor = System.Drawing.SystemColors.Control;
			this.chart.ChartWidth = 100;
			this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart.GridColor = System.Drawing.Color.Black;
			this.chart.LeftSpace = 50;
			this.chart.Location = new System.Drawing.Point(0, 0);
			this.chart.Max = 10F;
			this.chart.MaxX = 100;
			this.chart.Min = -10F;
			this.chart.MinX = 0;
			this.chart.Mode = DrabeTo.MODE.VOLTAGE_TIME;
			this.chart.Name = "chart";
			this.chart.Size = new System.Drawing.Size(826, 186);
			this.chart.TabIndex = 5;
			this.chart.XCaption = "Time";
			this.chart.YCaption = "Volts";
			// 
			// timerchart
			// 
			this.timerchart.Interval = 1000;
			this.timerchart.Tick += new System.EventHandler(this.timerchart_Tick);
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panelcontrol1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panelcontrol);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.toolBar);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.statusBar1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1016, 621);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(1016, 671);
			this.toolStripContainer1.TabIndex = 28;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip2);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip4);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip3);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 46);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.chart);
			this.splitContainer1.Panel1.Controls.Add(this.splitter1);
			this.splitContainer1.Panel1.Controls.Add(this.chartFFT);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.filterchart);
			this.splitContainer1.Panel2.Controls.Add(this.splitter2);
			this.splitContainer1.Panel2.Controls.Add(this.filterchartFFT);
			this.splitContainer1.Panel2Collapsed = true;
			this.splitContainer1.Size = new System.Drawing.Size(830, 548);
			this.splitContainer1.SplitterDistance = 462;
			this.splitContainer1.TabIndex = 18;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Control;
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 186);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(826, 6);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// chartFFT
			// 
			this.chartFFT.AutoScale = true;
			this.chartFFT.AutoScaleWidth = true;
			this.chartFFT.Back_Color = System.Drawing.SystemColors.Control;
			this.chartFFT.BackColor = System.Drawing.SystemColors.Control;
			this.chartFFT.BottomSpace = 20;
			this.chartFFT.Caption = "Oscilloscope FFT";
			this.chartFFT.ChartBackColor = System.Drawing.SystemColors.Control;
			this.chartFFT.ChartWidth = 50;
			this.chartFFT.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.chartFFT.GridColor = System.Drawing.Color.Black;
			this.chartFFT.LeftSpace = 50;
			this.chartFFT.Location = new System.Drawing.Point(0, 192);
			this.chartFFT.Max = 100F;
			this.chartFFT.MaxX = 50;
			this.chartFFT.Min = 0F;
			this.chartFFT.MinX = 0;
			this.chartFFT.Mode = DrabeTo.MODE.X_Y;
			this.chartFFT.Name = "chartFFT";
			this.chartFFT.Size = new System.Drawing.Size(826, 352);
			this.chartFFT.TabIndex = 4;
			this.chartFFT.Visible = false;
			this.chartFFT.XCaption = "Channel";
			this.chartFFT.YCaption = "Amplitude";
			// 
			// filterchart
			// 
			this.filterchart.AutoScale = false;
			this.filterchart.AutoScaleWidth = true;
			this.filterchart.Back_Color = System.Drawing.SystemColors.Control;
			this.filterchart.BackColor = System.Drawing.SystemColors.Control;
			this.filterchart.BottomSpace = 20;
			this.filterchart.Caption = "Filtered Signal";
			this.filterchart.ChartBackColor = System.Drawing.SystemColors.Control;
			this.filterchart.ChartWidth = 100;
			this.filterchart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterchart.GridColor = System.Drawing.Color.Black;
			this.filterchart.LeftSpace = 50;
			this.filterchart.Location = new System.Drawing.Point(0, 0);
			this.filterchart.Max = 10F;
			this.filterchart.MaxX = 100;
			this.filterchart.Min = -10F;
			this.filterchart.MinX = 0;
			this.filterchart.Mode = DrabeTo.MODE.VOLTAGE_TIME;
			this.filterchart.Name = "filterchart";
			this.filterchart.Size = new System.Drawing.Size(92, 0);
			this.filterchart.TabIndex = 8;
			this.filterchart.XCaption = "Time";
			this.filterchart.YCaption = "Volts";
			// 
			// splitter2
			// 
			this.splitter2.BackColor = System.Drawing.SystemColors.Control;
			this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Location = new System.Drawing.Point(0, -262);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(92, 6);
			this.splitter2.TabIndex = 9;
			this.splitter2.TabStop = false;
			// 
			// filterchartFFT
			// 
			this.filterchartFFT.AutoScale = true;
			this.filterchartFFT.AutoScaleWidth = true;
			this.filterchartFFT.Back_Color = System.Drawing.SystemColors.Control;
			this.filterchartFFT.BackColor = System.Drawing.SystemColors.Control;
			this.filterchartFFT.BottomSpace = 20;
			this.filterchartFFT.Caption = "Filtered FFT";
			this.filterchartFFT.ChartBackColor = System.Drawing.SystemColors.Control;
			this.filterchartFFT.ChartWidth = 50;
			this.filterchartFFT.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.filterchartFFT.GridColor = System.Drawing.Color.Black;
			this.filterchartFFT.LeftSpace = 50;
			this.filterchartFFT.Location = new System.Drawing.Point(0, -256);
			this.filterchartFFT.Max = 100F;
			this.filterchartFFT.MaxX = 50;
			this.filterchartFFT.Min = 0F;
			this.filterchartFFT.MinX = 0;
			this.filterchartFFT.Mode = DrabeTo.MODE.X_Y;
			this.filterchartFFT.Name = "filterchartFFT";
			this.filterchartFFT.Size = new System.Drawing.Size(92, 352);
			this.filterchartFFT.TabIndex = 7;
			this.filterchartFFT.Visible = false;
			this.filterchartFFT.XCaption = "Channel";
			this.filterchartFFT.YCaption = "Amplitude";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tsbLoad,
            this.toolStripSeparator1,
            this.tsbConfigure,
            this.toolStripSeparator2,
            this.toolStripSeparator3,
            this.tsbCSV});
			this.toolStrip1.Location = new System.Drawing.Point(202, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(290, 25);
			this.toolStrip1.TabIndex = 0;
			// 
			// tsbSave
			// 
			this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
			this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSave.Name = "tsbSave";
			this.tsbSave.Size = new System.Drawing.Size(60, 22);
			this.tsbSave.Text = "Save";
			this.tsbSave.Click += new System.EventHandler(this.mnusave_Click);
			// 
			// tsbLoad
			// 
			this.tsbLoad.Image = ((System.Drawing.Image)(resources.GetObject("tsbLoad.Image")));
			this.tsbLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbLoad.Name = "tsbLoad";
			this.tsbLoad.Size = new System.Drawing.Size(59, 22);
			this.tsbLoad.Text = "Load";
			this.tsbLoad.Click += new System.EventHandler(this.mnuopensetup_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbConfigure
			// 
			this.tsbConfigure.Image = ((System.Drawing.Image)(resources.GetObject("tsbConfigure.Image")));
			this.tsbConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbConfigure.Name = "tsbConfigure";
			this.tsbConfigure.Size = new System.Drawing.Size(89, 22);
			this.tsbConfigure.Text = "Configure";
			this.tsbConfigure.Click += new System.EventHandler(this.tsbConfigure_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbCSV
			// 
			this.tsbCSV.Image = ((System.Drawing.Image)(resources.GetObject("tsbCSV.Image")));
			this.tsbCSV.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbCSV.Name = "tsbCSV";
			this.tsbCSV.Size = new System.Drawing.Size(54, 22);
			this.tsbCSV.Text = "CSV";
			this.tsbCSV.Click += new System.EventHandler(this.mnuToolConvert_Click);
			// 
			// toolStrip2
			// 
			this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRecord,
            this.btnStart,
            this.btnStop});
			this.toolStrip2.Location = new System.Drawing.Point(3, 0);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(199, 25);
			this.toolStrip2.TabIndex = 1;
			// 
			// btnRecord
			// 
			this.btnRecord.Image = ((System.Drawing.Image)(resources.GetObject("btnRecord.Image")));
			this.btnRecord.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRecord.Name = "btnRecord";
			this.btnRecord.Size = new System.Drawing.Size(73, 22);
			this.btnRecord.Text = "Record";
			this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
			// 
			// btnStart
			// 
			this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
			this.btnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(59, 22);
			this.btnStart.Text = "Start";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnStop
			// 
			this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
			this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(57, 22);
			this.btnStop.Text = "Stop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// toolStrip3
			// 
			this.toolStrip3.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbFFT,
            this.toolStripDropDownButton1});
			this.toolStrip3.Location = new System.Drawing.Point(3, 25);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.Size = new System.Drawing.Size(161, 25);
			this.toolStrip3.TabIndex = 2;
			// 
			// tsbFFT
			// 
			this.tsbFFT.Image = ((System.Drawing.Image)(resources.GetObject("tsbFFT.Image")));
			this.tsbFFT.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbFFT.Name = "tsbFFT";
			this.tsbFFT.Size = new System.Drawing.Size(54, 22);
			this.tsbFFT.Text = "FFT";
			this.tsbFFT.ToolTipText = "View FFT chart";
			this.tsbFFT.Click += new System.EventHandler(this.mnuFFT_Click);
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFFT0,
            this.tsmFFT1,
            this.tsmFFT2,
            this.tsmFFT3,
            this.tsmFFT4,
            this.tsmFFT5});
			this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
			this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Size = new System.Drawing.Size(97, 22);
			this.toolStripDropDownButton1.Text = "Algorithm";
			// 
			// tsmFFT0
			// 
			this.tsmFFT0.Checked = true;
			this.tsmFFT0.CheckOnClick = true;
			this.tsmFFT0.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmFFT0.Name = "tsmFFT0";
			this.tsmFFT0.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT0.Text = "Rectangular";
			this.tsmFFT0.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// tsmFFT1
			// 
			this.tsmFFT1.Name = "tsmFFT1";
			this.tsmFFT1.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT1.Text = "Parzen";
			this.tsmFFT1.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// tsmFFT2
			// 
			this.tsmFFT2.Name = "tsmFFT2";
			this.tsmFFT2.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT2.Text = "Hanning";
			this.tsmFFT2.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// tsmFFT3
			// 
			this.tsmFFT3.Name = "tsmFFT3";
			this.tsmFFT3.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT3.Text = "Welch";
			this.tsmFFT3.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// tsmFFT4
			// 
			this.tsmFFT4.Name = "tsmFFT4";
			this.tsmFFT4.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT4.Text = "Hamming";
			this.tsmFFT4.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// tsmFFT5
			// 
			this.tsmFFT5.Name = "tsmFFT5";
			this.tsmFFT5.Size = new System.Drawing.Size(189, 22);
			this.tsmFFT5.Text = "ExactBlackman";
			this.tsmFFT5.Click += new System.EventHandler(this.tsbFFT0_Click);
			// 
			// toolStrip4
			// 
			this.toolStrip4.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbFilter,
            this.toolStripDropDownButton3,
            this.toolStripDropDownButton2,
            this.toolStripDropDownButton4,
            this.toolStripDropDownButton5});
			this.toolStrip4.Location = new System.Drawing.Point(492, 0);
			this.toolStrip4.Name = "toolStrip4";
			this.toolStrip4.Size = new System.Drawing.Size(394, 25);
			this.toolStrip4.TabIndex = 3;
			// 
			// tsbFilter
			// 
			this.tsbFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsbFilter.Image")));
			this.tsbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbFilter.Name = "tsbFilter";
			this.tsbFilter.Size = new System.Drawing.Size(58, 22);
			this.tsbFilter.Text = "Filter";
			this.tsbFilter.ToolTipText = "View Filtered chart ";
			this.tsbFilter.Click += new System.EventHandler(this.mnuFilter_Click);
			// 
			// toolStripDropDownButton3
			// 
			this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFTL,
            this.tsmFTH});
			this.toolStripDropDownButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton3.Image")));
			this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
			this.toolStripDropDownButton3.Size = new System.Drawing.Size(71, 22);
			this.toolStripDropDownButton3.Text = "Type";
			// 
			// tsmFTL
			// 
			this.tsmFTL.Checked = true;
			this.tsmFTL.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmFTL.Name = "tsmFTL";
			this.tsmFTL.Size = new System.Drawing.Size(154, 22);
			this.tsmFTL.Text = "Low Pass";
			this.tsmFTL.Click += new System.EventHandler(this.tsbFilterType_Click);
			// 
			// tsmFTH
			// 
			this.tsmFTH.Name = "tsmFTH";
			this.tsmFTH.Size = new System.Drawing.Size(154, 22);
			this.tsmFTH.Text = "High Pass";
			this.tsmFTH.Click += new System.EventHandler(this.tsbFilterType_Click);
			// 
			// toolStripDropDownButton2
			// 
			this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFAW,
            this.tsmFAM,
            this.tsmFAR,
            this.tsmFAC});
			this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
			this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
			this.toolStripDropDownButton2.Size = new System.Drawing.Size(97, 22);
			this.toolStripDropDownButton2.Text = "Algorithm";
			// 
			// tsmFAW
			// 
			this.tsmFAW.Name = "tsmFAW";
			this.tsmFAW.Size = new System.Drawing.Size(196, 22);
			this.tsmFAW.Text = "Windowed Sinc";
			this.tsmFAW.Click += new System.EventHandler(this.tsbFilterAlgorithm_Click);
			// 
			// tsmFAM
			// 
			this.tsmFAM.Enabled = false;
			this.tsmFAM.Name = "tsmFAM";
			this.tsmFAM.Size = new System.Drawing.Size(196, 22);
			this.tsmFAM.Text = "Moving Average";
			this.tsmFAM.Click += new System.EventHandler(this.tsbFilterAlgorithm_Click);
			// 
			// tsmFAR
			// 
			this.tsmFAR.Checked = true;
			this.tsmFAR.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmFAR.Name = "tsmFAR";
			this.tsmFAR.Size = new System.Drawing.Size(196, 22);
			this.tsmFAR.Text = "Recursive";
			this.tsmFAR.Click += new System.EventHandler(this.tsbFilterAlgorithm_Click);
			// 
			// tsmFAC
			// 
			this.tsmFAC.Enabled = false;
			this.tsmFAC.Name = "tsmFAC";
			this.tsmFAC.Size = new System.Drawing.Size(196, 22);
			this.tsmFAC.Text = "Chebyshev";
			this.tsmFAC.Click += new System.EventHandler(this.tsbFilterAlgorithm_Click);
			// 
			// toolStripDropDownButton4
			// 
			this.toolStripDropDownButton4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFF0,
            this.tsmFF1,
            this.tsmFF2,
            this.tsmFF3});
			this.toolStripDropDownButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton4.Image")));
			this.toolStripDropDownButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton4.Name = "toolStripDropDownButton4";
			this.toolStripDropDownButton4.Size = new System.Drawing.Size(77, 22);
			this.toolStripDropDownButton4.Text = "Cutoff";
			// 
			// tsmFF0
			// 
			this.tsmFF0.Name = "tsmFF0";
			this.tsmFF0.Size = new System.Drawing.Size(120, 22);
			this.tsmFF0.Text = "0.02";
			this.tsmFF0.Click += new System.EventHandler(this.tsbFilterFreq_Click);
			// 
			// tsmFF1
			// 
			this.tsmFF1.Checked = true;
			this.tsmFF1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmFF1.Name = "tsmFF1";
			this.tsmFF1.Size = new System.Drawing.Size(120, 22);
			this.tsmFF1.Text = "0.1";
			this.tsmFF1.Click += new System.EventHandler(this.tsbFilterFreq_Click);
			// 
			// tsmFF2
			// 
			this.tsmFF2.Name = "tsmFF2";
			this.tsmFF2.Size = new System.Drawing.Size(120, 22);
			this.tsmFF2.Text = "0.2";
			this.tsmFF2.Click += new System.EventHandler(this.tsbFilterFreq_Click);
			// 
			// tsmFF3
			// 
			this.tsmFF3.Name = "tsmFF3";
			this.tsmFF3.Size = new System.Drawing.Size(120, 22);
			this.tsmFF3.Text = "0.3";
			this.tsmFF3.Click += new System.EventHandler(this.tsbFilterFreq_Click);
			// 
			// toolStripDropDownButton5
			// 
			this.toolStripDropDownButton5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFR0,
            this.tsmFR1,
            this.tsmFR2});
			this.toolStripDropDownButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton5.Image")));
			this.toolStripDropDownButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton5.Name = "toolStripDropDownButton5";
			this.toolStripDropDownButton5.Size = new System.Drawing.Size(81, 22);
			this.toolStripDropDownButton5.Text = "Roll-off";
			// 
			// tsmFR0
			// 
			this.tsmFR0.Name = "tsmFR0";
			this.tsmFR0.Size = new System.Drawing.Size(115, 22);
			this.tsmFR0.Text = "20";
			this.tsmFR0.Click += new System.EventHandler(this.tsbFilterRolloff_Click);
			// 
			// tsmFR1
			// 
			this.tsmFR1.Name = "tsmFR1";
			this.tsmFR1.Size = new System.Drawing.Size(115, 22);
			this.tsmFR1.Text = "40";
			this.tsmFR1.Click += new System.EventHandler(this.tsbFilterRolloff_Click);
			// 
			// tsmFR2
			// 
			this.tsmFR2.Checked = true;
			this.tsmFR2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmFR2.Name = "tsmFR2";
			this.tsmFR2.Size = new System.Drawing.Size(115, 22);
			this.tsmFR2.Text = "200";
			this.tsmFR2.Click += new System.EventHandler(this.tsbFilterRolloff_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(1016, 671);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WV Oscilloscope";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.namestatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.serialnumberstatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.devicestatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.triggerfreq)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.triggervoltage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timepers)).EndInit();
			this.panelcontrol.ResumeLayout(false);
			this.datablock.ResumeLayout(false);
			this.autotrigger.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trigger)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panelcontrol1.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.toolStrip4.ResumeLayout(false);
			this.toolStrip4.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Windows Forms and its common dialogs need a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Must run before any control is created so that the controls pick up visual styles.
			Application.EnableVisualStyles();
			Application.DoEvents();
			// A first command-line argument is taken as a setup file path and read when the form
			// loads.
			if( args.Length>=1 ) Application.Run(new frmMain(args[0]));
			else
				Application.Run(new frmMain());
		}

		/// <summary>
		/// Records the side-panel layout in a fixed project file at close, so that LoadAppConfig
		/// can restore it at the next start.
		/// </summary>
		private void SaveAppConfig()
		{
			// We write an XML file in the program folder recording the configurations 
			// of the tool and menu windows
			XmlTextWriter objWriter;
			try
			{
				// Any write failure is swallowed, so closing the form is never blocked by this
				// file.
				objWriter = new XmlTextWriter("C:\\Eagle\\WV2\\WV2.prj",System.Text.Encoding.UTF8);
				objWriter.Formatting = Formatting.Indented;
				objWriter.WriteStartDocument(true);

				//create root element
				objWriter.WriteStartElement("waveview");
				objWriter.WriteAttributeString("version", "1.0");

				//add start/save element
				objWriter.WriteStartElement("Application_Setup");
				// The Application_Setup element carries a fixed "no" of 0. LoadAppConfig ignores
				// it and matches only the Control and Tools element names.
				objWriter.WriteAttributeString("no","0");
				objWriter.WriteStartElement("Control");

				// Enum ToString writes the member name, such as LOCKED. LoadAppConfig compares
				// against exactly these names.
				objWriter.WriteString(_mainsetup.FormDisplay.control.ToString());

				objWriter.WriteEndElement();
				objWriter.WriteStartElement("Tools");
				
				// Written like control and read back by LoadAppConfig, but DoControlDisplay acts
				// only on FormDisplay.control.
				objWriter.WriteString(_mainsetup.FormDisplay.toolstatus.ToString());

				objWriter.WriteEndElement();
				//end e/s element

				objWriter.WriteEndElement();  // Wave View Setup end element
				//closedata config
				objWriter.WriteEndDocument();

				//close document
				objWriter.Flush();
				objWriter.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Called from frmMain_Load after hardware is found, so the panel layout is only restored
		/// on machines with a device.
		/// </summary>
		private void LoadAppConfig()
		{
			// Loads the tool and menu information to determine the state of each
			// these tools when the program is entered.
			// This file is located in the program folder.
			// Possible settings are UNLOCKED, LOCKED and CLOSED
			XmlTextReader objReader = null;
			// Records a read failure so the fallback to LOCKED happens after the reader is closed.
			bool reset = false;
			try
			{
				// A missing or malformed file leaves the control panel LOCKED. Unknown values
				// leave the current setting unchanged.
				objReader = new XmlTextReader("C:\\Eagle\\WV2\\WV2.prj");
				// With no resolver, the reader does not fetch external entities or DTDs named in
				// the file.
				objReader.XmlResolver = null;

				while(objReader.Read())
				{
					// iterate through our elements
					if(objReader.NodeType == XmlNodeType.Element)
					{
						// Either element may be absent. Whatever is missing keeps the value that
						// MAINSETUP started with.
						if((objReader.Name == "Control") && (objReader.NodeType == XmlNodeType.Element))
						{
							// Steps from the element to its text node, whose Value is the stored
							// status name.
							if(! objReader.Read()) throw new ApplicationException();
							if(objReader.Value == "CLOSED")
							{
								_mainsetup.FormDisplay.control = TOOLSSTATUS.CLOSED;				
							}
							else			
								if(objReader.Value == "UNLOCKED")
								{
									_mainsetup.FormDisplay.control = TOOLSSTATUS.UNLOCKED;
								}
								else			
									if(objReader.Value == "LOCKED")
									{
										_mainsetup.FormDisplay.control = TOOLSSTATUS.LOCKED;
									}
						}
						else
							if((objReader.Name == "Tools") && (objReader.NodeType == XmlNodeType.Element))
							{
								// Same handling as Control. A value other than the three names
								// leaves toolstatus unchanged.
								if(! objReader.Read()) throw new ApplicationException();

								if(objReader.Value == "CLOSED")
								{
									_mainsetup.FormDisplay.toolstatus = TOOLSSTATUS.CLOSED;
								}
								else			
									if(objReader.Value == "UNLOCKED")
									{
										_mainsetup.FormDisplay.toolstatus = TOOLSSTATUS.UNLOCKED;
									}
									else			
										if(objReader.Value == "LOCKED")
										{
											_mainsetup.FormDisplay.toolstatus = TOOLSSTATUS.LOCKED;
										}
							}
					}
				}
			}
			catch
			{
				if(objReader != null) objReader.Close();
				reset = true;
			}
			finally
			{
				if(objReader != null) objReader.Close();
			}
			if(reset)
			{
				// Only control is reset. toolstatus keeps any value read before the failure.
				_mainsetup.FormDisplay.control = TOOLSSTATUS.LOCKED;			
			}
			// Runs whether or not the file loaded, so the panels always match FormDisplay.control.
			DoControlDisplay();
		}

		// Subroutine to write the device configuration to an XML file
		private bool Writexml(string filename)
		{
			// Writes the setup in the fixed element order that Readxml walks. Any exception gives
			// false, so callers only learn whether the whole file was written.
			XmlTextWriter objWriter;
			int count;
			bool reset = false;
			try
			{
				objWriter = new XmlTextWriter(filename,System.Text.Encoding.UTF8);
				//object values
				objWriter.Formatting = Formatting.Indented;

				//start the document
				objWriter.WriteStartDocument(true);

				//create root element
				objWriter.WriteStartElement("waveview");
				objWriter.WriteAttributeString("version", "1.0");

				//add header element
				objWriter.WriteStartElement("Setup");
				objWriter.WriteAttributeString("no","0");
				objWriter.WriteAttributeString("type","adcstream");
				// Name and description are written as the constant 0, and Readxml does not read
				// them back.
				objWriter.WriteElementString("name",System.Xml.XmlConvert.ToString(0));
				objWriter.WriteElementString("description",System.Xml.XmlConvert.ToString(0));
				// Saved for reference only, because Readxml steps over this value instead of
				// applying it.
				objWriter.WriteElementString("serialnumber",System.Xml.XmlConvert.ToString(_mainsetup.dev.sn));

				//add adc setting element
				objWriter.WriteStartElement("adcsettings");
				// Frequency comes first inside adcsettings, because Readxml's first inner loop
				// waits for it.
				objWriter.WriteElementString("frequency",System.Xml.XmlConvert.ToString(_mainsetup.dev.freq));

				// Device params 0 to 2 are clock, trigger and trigger mode. Readxml tells them
				// apart only by the "no" attribute.
				objWriter.WriteStartElement("param");//paramelementclock
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(0));
				objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.dev.clk));
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementtrigger
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(1));
				objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.dev.trig));
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementtrigmode
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(2));
				objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.dev.trigmode));
				objWriter.WriteEndElement();

				//add unused future item when required
				objWriter.WriteStartElement("param");//paramelement
				// Param 3 carries no setting, but Readxml's device-param loop stops when it sees
				// no=3. Without it the reader would run on into the channel lists.
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(3));
				objWriter.WriteString(System.Xml.XmlConvert.ToString(0));
				objWriter.WriteEndElement();
				
				// Must precede the per-channel lists, because Readxml sizes the channel array from
				// this count before parsing them.
				objWriter.WriteElementString("channels",System.Xml.XmlConvert.ToString(_mainsetup.dev.adnumchan));	

				// The channel lists reuse "no" values 0 to 4. Readxml tells them from the device
				// params by which loop is reading, not by the attribute.
				objWriter.WriteStartElement("param");//paramelementchannel
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(0));
				for (count = 0; count < _mainsetup.dev.adnumchan; count++)
				{
					// Every per-channel list is written with a comma after each value, two
					// channels giving "0,1,". Readxml finds each value by searching for the next
					// comma.
					objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.chan[count].channel)+",");
				}
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementenabled
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(1));
				for (count = 0; count < _mainsetup.dev.adnumchan; count++)
				{
					// Enabled is stored as 1 or 0, and Readxml treats only "1" as enabled.
					if(_mainsetup.chan[count].enabled)
						objWriter.WriteString(System.Xml.XmlConvert.ToString(1)+",");
					else
						objWriter.WriteString(System.Xml.XmlConvert.ToString(0)+",");
				}
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementgain
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(2));
				for (count = 0; count < _mainsetup.dev.adnumchan; count++)
				{
					objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.chan[count].gain)+",");
				}
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementrange
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(3));
				for (count = 0; count < _mainsetup.dev.adnumchan; count++)
				{
					objWriter.WriteString(System.Xml.XmlConvert.ToString(_mainsetup.chan[count].range)+",");
				}
				objWriter.WriteEndElement();

				objWriter.WriteStartElement("param");//paramelementcolor
				objWriter.WriteAttributeString("no",System.Xml.XmlConvert.ToString(4));
				for (count = 0; count < _mainsetup.dev.adnumchan; count++)
				{
					// Colors are stored by Name and rebuilt with Color.FromName in Readxml.
					objWriter.WriteString(_mainsetup.chan[count].color.Name.ToString()+",");
				}
				objWriter.WriteEndElement();

				objWriter.WriteEndElement(); //end of adcsettings

				/* add chart paramaters */
				objWriter.WriteStartElement("chart");

				// Chart values follow in the order Readxml expects them: back, grid and text
				// colors, then X, Ymax and Ymin. ChartFrameColor is not stored, so loading keeps
				// its current value.
				objWriter.WriteElementString("backcolor",_mainsetup.ChartDisplay.ChartBackgroundColor.Name.ToString());
				objWriter.WriteElementString("gridcolor",_mainsetup.ChartDisplay.ChartGridColor.Name.ToString());
				objWriter.WriteElementString("textcolor",_mainsetup.ChartDisplay.ChartTextColor.Name.ToString());
				objWriter.WriteElementString("X",System.Xml.XmlConvert.ToString(_mainsetup.ChartDisplay.Width));
				// Readxml parses Ymax and Ymin with ToInt32, so a saved limit loads only if it is
				// a whole number.
				objWriter.WriteElementString("Ymax",System.Xml.XmlConvert.ToString(_mainsetup.ChartDisplay.Max));
				objWriter.WriteElementString("Ymin",System.Xml.XmlConvert.ToString(_mainsetup.ChartDisplay.Min));

				objWriter.WriteEndElement();

				objWriter.WriteEndElement(); // Wave View Setup end element
				//closedata config
				objWriter.WriteEndDocument();

				//close document
				objWriter.Flush();
				objWriter.Close();
			}
			catch
			{
				reset = true;
			}
			if(reset) return false;
			return true;
		}

		private bool Readxml(string filename)
		{
			// Reads the device configuration from a pre-specified XML file
			XmlTextReader objReader = null;
			// Holds the "no" attribute of the current param element.
			int par;
			bool reset = false;
			string param;
			int c = 0, d = 0, e = 0, i;
			bool  v;
			// Copy of the reference held before any field is changed; the catch block assigns it
			// back.
			MAINSETUP previous = _mainsetup;
			try
			{
				objReader = new XmlTextReader(filename);
				objReader.XmlResolver = null;

				// The outer loop only reacts to adcsettings and chart. Their inner loops consume
				// the following nodes, so the outer Read resumes after them.
				while(objReader.Read())
				{
					// iterate through our elements
					if(objReader.NodeType == XmlNodeType.Element)
					{
						// The stored serial number is skipped, so loading a setup keeps the serial
						// of the device found at startup.
						if((objReader.Name == "serialnumber") && (objReader.NodeType == XmlNodeType.Element))
						{
							// Moves onto the serial's text node so its value is passed over
							// without being applied.
							if(! objReader.Read()) throw new ApplicationException();
						}
						if(objReader.Name == "adcsettings")
						{
							v = false;
							// Each loop reads forward until its named element appears, so
							// Writexml's element order must match this reader's. If an element is
							// missing, Read hits the end of the file, the exception is caught and
							// the method returns false.
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "frequency") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.dev.freq = System.Xml.XmlConvert.ToInt32(objReader.Value);
									v = true;
								}
							}

							v = false;
							// Applies params 0 to 2 in any order and stops at param 3, the marker
							// written after them.
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "param") && (objReader.NodeType == XmlNodeType.Element))
								{
									// Moves onto the element's first attribute, which Writexml
									// always writes as "no".
									objReader.MoveToNextAttribute();
									par = System.Xml.XmlConvert.ToInt32(objReader.Value);
									// Moves from the element to its text node, whose Value is the
									// number for the switch below.
									if(! objReader.Read()) throw new ApplicationException();
									switch(par)
									{
										case 0:
											_mainsetup.dev.clk = System.Xml.XmlConvert.ToInt32(objReader.Value);
											break;

										case 1:
											_mainsetup.dev.trig = System.Xml.XmlConvert.ToInt32(objReader.Value);
											break;

										case 2:
											_mainsetup.dev.trigmode = System.Xml.XmlConvert.ToInt32(objReader.Value);
											break;

										case 3:
											v = true;
											break;
									}
								}
							}
			
							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "channels") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									// The stored count replaces the device's channel count, and
									// every list below is parsed for exactly this many entries.
									_mainsetup.dev.adnumchan = System.Xml.XmlConvert.ToInt32(objReader.Value);

									v = true;
								}
							}

							v = false;
							// The channel array is reallocated to the stored channel count before
							// the lists are parsed; a failed read puts the earlier array back.
							_mainsetup.chan = new CHAN[_mainsetup.dev.adnumchan];
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "param") && (objReader.NodeType == XmlNodeType.Element))
								{
									objReader.MoveToNextAttribute();
									par = System.Xml.XmlConvert.ToInt32(objReader.Value);
									if(! objReader.Read()) throw new ApplicationException();
									// Each list must end with the color list (no=4), because only
									// that case ends this loop.
									switch(par)
									{
										case 0:
											param = objReader.Value;
											c = 0;
											d = 0;
											e = 0;
											for(i = 0; i < _mainsetup.dev.adnumchan; i++)
											{
												// Each list item ends at the next comma, so every
												// value, the last included, needs a trailing comma.
												// For "3,5," the first pass reads "3" (e=0, d=1) and
												// sets e=2, and the second reads "5". Without the
												// final comma IndexOf returns -1, Substring throws
												// and the whole load returns false.
												c = param.Length - e;
												// Searches from e over the c characters that remain,
												// so each call finds the comma that ends the current
												// item.
												d = param.IndexOf(",", e, c);
												_mainsetup.chan[i].channel = Convert.ToInt32(param.Substring(e, d - e));
												e = d + 1;
											}
											break;

										case 1:
											param = objReader.Value;
											c = 0;
											d = 0;
											e = 0;
											for(i = 0; i < _mainsetup.dev.adnumchan; i++)
											{
												c = param.Length - e;
												d = param.IndexOf(",", e, c);
												// Any item other than "1", including "0", leaves the
												// channel disabled.
												if(param.Substring(e, d - e) == "1")
													_mainsetup.chan[i].enabled = true;
												else
													_mainsetup.chan[i].enabled = false;
												e = d + 1;
											}
											break;

										case 2:
											param = objReader.Value;
											c = 0;
											d = 0;
											e = 0;
											for(i = 0; i < _mainsetup.dev.adnumchan; i++)
											{
												c = param.Length - e;
												d = param.IndexOf(",", e, c);
												_mainsetup.chan[i].gain = Convert.ToInt32(param.Substring(e, d - e));
												e = d + 1;
											}
											break;

										case 3:
											param = objReader.Value;
											c = 0;
											d = 0;
											e = 0;
											for(i = 0; i < _mainsetup.dev.adnumchan; i++)
											{
												c = param.Length - e;
												d = param.IndexOf(",", e, c);
												_mainsetup.chan[i].range = Convert.ToInt32(param.Substring(e, d - e));
												e = d + 1;
											}
											break;

										case 4:
											param = objReader.Value;
											c = 0;
											d = 0;
											e = 0;
											for(i = 0; i < _mainsetup.dev.adnumchan; i++)
											{
												c = param.Length - e;
												d = param.IndexOf(",", e, c);
												_mainsetup.chan[i].color = Color.FromName(param.Substring(e, d - e));
												e = d + 1;
											}
											// The color list is written last, so it ends the
											// channel-parameter loop.
											v = true;
											break;
									}
								}
							}
						}
						if(objReader.Name == "chart")
						{
							// The chart section is read with the same wait-for-element pattern,
							// one loop per value in the order Writexml writes them.
							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "backcolor") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.ChartDisplay.ChartBackgroundColor = Color.FromName(objReader.Value);
									v = true;
								}
							}

							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "gridcolor") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.ChartDisplay.ChartGridColor = Color.FromName(objReader.Value);
									v = true;
								}
							}

							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "textcolor") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.ChartDisplay.ChartTextColor = Color.FromName(objReader.Value);
									v = true;
								}
							}

							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "X") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									// Replaces the chart width. Configure may cap it again at 3000
									// for continuous mode.
									_mainsetup.ChartDisplay.Width = System.Xml.XmlConvert.ToInt32(objReader.Value);
									v = true;
								}
							}

							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "Ymax") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.ChartDisplay.Max = System.Xml.XmlConvert.ToInt32(objReader.Value);
									v = true;
								}
							}

							v = false;
							while(! v)
							{
								if(! objReader.Read())	throw new ApplicationException();
								if( (objReader.Name == "Ymin") && (objReader.NodeType == XmlNodeType.Element))
								{
									if(! objReader.Read()) throw new ApplicationException();
									_mainsetup.ChartDisplay.Min = System.Xml.XmlConvert.ToInt32(objReader.Value);
									v = true;
								}
							}
						}
					}
				}
			}
			catch
			{
				// On failure the setup is put back as it was before the read.
				_mainsetup = previous;
				if(objReader != null) objReader.Close();
				reset = true;
			}
			finally
			{
				if(objReader != null) objReader.Close();
			}

			// False after any parse or read error, with the setup put back as it was. True only
			// when every expected element was found.
			if(reset) return false;
			return true;
		}

		private void auto_Click(object sender, System.EventArgs e)
		{
			// Only sets a request. The next continuous tick that gets data calls GetAuto before
			// drawing, so Auto does nothing while stopped, in block mode or for data files.
			_auto = true;
		}

		private void trigger_ValueChanged(object sender, System.EventArgs e)
		{
			// The control holds volts to two decimals within ±10, while samples are volts times
			// 1,000,000: 1.25 V becomes 1250000.
			_vtrig = (int)(trigger.Value*1000000);
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// The setup file and panel layout are only loaded when hardware was found.
			if(LoadData())
			{
				// The command-line setup is read before the panel layout is restored, and both
				// depend on LoadData having filled in the device.
				InitConfig();
				//loadconfig
				LoadAppConfig();
			}      
		}

		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The layout is saved before acquisition is stopped. Closing is never cancelled here.
			SaveAppConfig();
			// The stop path also switches off data-file saving.
			btnStop_Click(sender, e);
		}

		private void InitConfig()
		{
			// _filename is set here only by the command-line constructor, so this normally runs
			// once at start-up.
			if (_filename != null)  
			{
				if(!Readxml(_filename))
				{
					MessageBox.Show("Setup file could not be loaded", "NOTE", MessageBoxButtons.OK);
				}
				else
				{
					// SetActiveChannels must come first, because the list box and charts read the
					// packed channel data it builds.
					SetActiveChannels();
					BuildCheckedlistbox();
					SetupCharts();
					MessageBox.Show("File loaded: '" + _filename + "'", "NOTE", MessageBoxButtons.OK);
				}
			}
		}

		private void mnutools_Click(object sender, System.EventArgs e)
		{
			tool = !tool;
		}

		private void btnTools_Click(object sender, System.EventArgs e)
		{
			tool = !tool;
			DoControlDisplay();
		}

		private void btnControl_Click(object sender, System.EventArgs e)
		{
			// Changes only the panel's visibility and leaves FormDisplay.control unchanged, so
			// SaveAppConfig does not record it.
			control = !control;
			panelcontrol.Visible=control;
		
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			// These controls stay disabled during acquisition. btnStop_Click turns the same set
			// back on, including after a failed start.
			btnStart.Enabled = false;
			btnRecord.Enabled = false;
			mnuStart.Enabled = false;
			mnuRecord.Enabled = false;
			mnuMode.Enabled = false;
			mnuToolsConvert.Enabled = false;
			mnuToolsPrint.Enabled= false ;    
			mnuToolsPrintPrev.Enabled = false ;    
			mnuToolsSave.Enabled = false ;    

			// Starting from a data view returns to oscilloscope mode. XY is left unchanged.
			if(_MODE == MODES.DATA) _MODE= MODES.OSCILLOSCOPE;
			// In block mode one capture is one chart width per channel.
			if(_mainsetup.DAQMode == MODES.BLOCK ) _blockData = _mainsetup.ChartDisplay.Width ;    

			// If a hardware error, we could not configure it
			if(Configure())
			{
				// Runs after Configure, which refreshes the active channel count and colors that
				// both chart setups use.
				ConfigFFT();
				ConfigFilter();
				// Only a plain Start sets RUN, so a status of RECORD set by btnRecord_Click is
				// kept.
				if(_STATUS != MODES.RECORD) _STATUS = MODES.RUN;  // Record automatically starts
				UpdateStatusBar();

				bool started = true;
				if( _mainsetup.DAQMode == MODES.CONTINUOUS )		
					started = m_hardware.Start();
				else
				{
					// In block mode, recording goes through the driver's stream file, which must
					// be open before ADStart. Continuous recording was already switched on by
					// OpenDatafile.
					if(_STATUS == MODES.RECORD)
					{
						// Uses the name and append mode that OpenDatafile stored, in the
						// char-array form the driver call takes.
						started = _api.ADOpenStreamFile(_datafilemode, _ch_datafilename) == EDRE.ERROR.EDRE_OK;  
					}
					_api.ADStart();
				}
				// A board that does not start, or a recording whose file does not open, stops again.
				if(!started)
				{
					btnStop_Click(sender, e);
					MessageBox.Show("Not started.", "Please note", MessageBoxButtons.OK);
					return;
				}
				// Only a successful start enables the timer. btnStop_Click never disables it, so
				// after a stop each tick just re-arms itself without reading.
				timerchart.Enabled = true;
			}
			else
			{
				// A failed configuration runs the stop path so the buttons and menus come back on.
				btnStop_Click(sender, e);
				MessageBox.Show("Hardware configuration failed, device was not started.", "Please note", MessageBoxButtons.OK);
			}
		}

		private void mnuclose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuCustomize_Click(object sender, System.EventArgs e)
		{
			// Hands the current chart settings to the dialog and takes back its edited copy.
			frmCustomize  frmCust=new frmCustomize();

			//get ready to host the classwork form
			if(null!=frmCust)
			{
				//lets hand over the information 
				if(frmCust.Init(_mainsetup.ChartDisplay))
					frmCust.ShowDialog();
				// The changes are taken even when Init failed and the dialog was not shown.
				_mainsetup.ChartDisplay = frmCust.GetChanges();
				frmCust.Dispose();
				// Applies the returned colors and width to the charts at once.
				SetupCharts();
			}
		}

		private void mnusave_Click(object sender, System.EventArgs e)
		{
			// Save without a current setup name falls through to Save As.
			if(_filename == null) mnusaveas_Click(sender, e);
			else if(!Writexml(_filename)) MessageBox.Show("Setup was not saved.", "Please note", MessageBoxButtons.OK);
		}

		private void mnusaveas_Click(object sender, System.EventArgs e)
		{
			// Save As always starts in the fixed setup folder.
			saveFileDialog1.InitialDirectory = ("C:\\Eagle\\WV2");

			if(saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// The name is adopted before writing, so a failed write still changes the name
				// that later Saves use.
				_filename = saveFileDialog1.FileName;
				if(!Writexml(_filename)) MessageBox.Show("Setup was not saved.", "Please note", MessageBoxButtons.OK);
			}  
			else
			{
				MessageBox.Show("Setup was not saved.", "Please note", MessageBoxButtons.OK);
			}
		}

		private void mnuopensetup_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.InitialDirectory = ("C:\\Eagle\\WV2");
			// The open dialog is shared with mnuopendata_Click, so the filter and extension are
			// set on every use.
			openFileDialog1.Filter = "Wave View 2 Setup files|*.wv2";
			openFileDialog1.DefaultExt = "wv2";

			if(openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// A setup that does not load leaves the current one and its name in place.
				if(Readxml(openFileDialog1.FileName))
				{
					_filename = openFileDialog1.FileName;
					// Same refresh sequence as InitConfig: pack channels, rebuild the list, then
					// apply chart colors and width.
					SetActiveChannels();
					BuildCheckedlistbox();
					SetupCharts();
				}
				else
					MessageBox.Show("Setup file could not be loaded", "NOTE", MessageBoxButtons.OK);
			} 		
		}

		private void btncontrollock_Click(object sender, System.EventArgs e)
		{
			// True means LOCKED, with the panel pinned open. False means UNLOCKED, where the panel
			// auto-hides.
			control = !control;
			if(control)
			{
				_mainsetup.FormDisplay.control = TOOLSSTATUS.LOCKED;
			}
			else
			{
				_mainsetup.FormDisplay.control = TOOLSSTATUS.UNLOCKED;
			}
			// Applies the new status at once. Unlocking hides the panel and starts the short
			// countdown in DoControlDisplay.
			DoControlDisplay();
		}

		private void controlshow_Click(object sender, System.EventArgs e)
		{
			// Shows the full panel from the side tab without calling DoControlDisplay, so the lock
			// button keeps its current image.
			panelcontrol1.Visible = false;
			panelcontrol.Visible = true;
			controltimer.Enabled = true;
			// At 500 ms per tick, 10 ticks show the panel for about 5 seconds before it folds back
			// to the side tab.
			controlcount = 10;
			_mainsetup.FormDisplay.control = TOOLSSTATUS.UNLOCKED;
		}

		private void btncontrolclose_Click(object sender, System.EventArgs e)
		{
			// The View menu item and the X button share this handler. The check is flipped first,
			// then checked keeps the lock state and unchecked means CLOSED.
			mnucontrol.Checked = !mnucontrol.Checked;
			if(mnucontrol.Checked)
			{
				if(control)
				{
					_mainsetup.FormDisplay.control = TOOLSSTATUS.LOCKED;
				}
				else
				{
					_mainsetup.FormDisplay.control = TOOLSSTATUS.UNLOCKED;
				}
			}
			else
			{
				_mainsetup.FormDisplay.control = TOOLSSTATUS.CLOSED;
			}
			DoControlDisplay();	
		}

		/// <summary>
		/// Counts down only while controlcount is positive. At zero the full panel hides and the
		/// narrow tab returns.
		/// </summary>
		private void controltimer_Tick(object sender, System.EventArgs e)
		{
			// A locked panel never starts this countdown, because DoControlDisplay disables the
			// timer for LOCKED.
			if (controlcount > 0)
			{
				controlcount--;
				if(controlcount <= 0) 
				{
					panelcontrol.Visible = false;
					panelcontrol1.Visible = true;
				}
			}	
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			// Stop acquiring data
			_STATUS = MODES.STOPPED;  // Unlock form
			// The stop call follows DAQMode. The Mode menu is disabled while running, so DAQMode
			// still names the path that was started.
			if(_mainsetup.DAQMode == MODES.CONTINUOUS )		
				m_hardware.Stop();
			else
				_api.ADStop();

			// Shows "Stopped" and enables chart customizing again.
			UpdateStatusBar();

			btnRecord.Enabled = true;
			btnStart.Enabled = true;
			mnuRecord.Enabled = true;
			mnuStart.Enabled = true;
			mnuMode.Enabled = true;
			mnuToolsConvert.Enabled = true;
			mnuToolsPrint.Enabled= true ;    
			mnuToolsPrintPrev.Enabled = true ;    
			mnuToolsSave.Enabled = true ;    
			// CloseDatafile only turns off HardwareManager saving. In block mode the driver stream
			// file is closed in timerchart_Tick once a block has been read.
			CloseDatafile();
		}

		private void mnuFilter_Click(object sender, System.EventArgs e)
		{
			// The toolbar button and the menu item are flipped separately. They stay in step
			// because both start unchecked and every toggle goes through here.
			tsbFilter.Checked = !tsbFilter.Checked;
			mnuFilter.Checked = !mnuFilter.Checked;
			if(tsbFilter.Checked)
			{
				_chartmode |=CHARTMODE.FILTER;
				// UpdateDisplay expands the filter panel. The filtered charts are filled at the
				// next tick or file read, not here.
				UpdateDisplay();
			}
			else
			{
				// ANDing with FFT keeps only the FFT bit, which clears FILTER.
				_chartmode &= CHARTMODE.FFT;
				UpdateDisplay();
			}
		}

		private void mnuFFT_Click(object sender, System.EventArgs e)
		{
			tsbFFT.Checked = !tsbFFT.Checked;
			mnuFFT.Checked = !mnuFFT.Checked;
			if(mnuFFT.Checked)
			{
				// Keeps the button on the hidden legacy toolbar in step with the menu.
				tViewFFT.Pushed = true;
				_chartmode |=CHARTMODE.FFT;
				UpdateDisplay();
			}
			else
			{
				tViewFFT.Pushed = false;
				// ANDing with FILTER keeps only the FILTER bit, which clears FFT.
				_chartmode &= CHARTMODE.FILTER;
				UpdateDisplay();
			}

		}

		private void mnuModeCon_Click(object sender, System.EventArgs e)
		{
			// Mode changes only record the choice. Configure and the tick read it at the next
			// Start, and the Mode menu is disabled while running.
			mnuModeCon.Checked = true;
			mnuModeBlock.Checked = false;
			mnuXY.Checked = false;
			_MODE = MODES.OSCILLOSCOPE;
			_mainsetup.DAQMode = MODES.CONTINUOUS;
		}

		private void mnuModeBlock_Click(object sender, System.EventArgs e)
		{
			mnuModeCon.Checked = false;
			mnuModeBlock.Checked = true;
			mnuXY.Checked = false;
			_MODE = MODES.OSCILLOSCOPE;
			_mainsetup.DAQMode = MODES.BLOCK;
		}

		private void mnuXY_Click(object sender, System.EventArgs e)
		{
			mnuModeCon.Checked = false;
			mnuModeBlock.Checked = false;
			mnuXY.Checked = true;
			// XY uses the continuous acquisition path and differs only in how Configure and Draw
			// treat the chart.
			_MODE = MODES.XY;
			_mainsetup.DAQMode = MODES.CONTINUOUS;
		}

		private void mnuModeAppend_Click(object sender, System.EventArgs e)
		{
			// Read by btnRecord_Click, which then keeps the same file name, and by OpenDatafile,
			// which passes the append flag.
			mnuModeAppend.Checked = !mnuModeAppend.Checked;
		}

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Actions are chosen by button position: 0 Save, 1 Load, 3 Configure, 5 FFT, 7 CSV.
			// The separators sit at 2, 4 and 6, so reordering the buttons changes what each one
			// does.
			switch(toolBar.Buttons.IndexOf(e.Button))
			{
				case 0:
					mnusave_Click(sender, e);
					break;
				case 1:
					mnuopensetup_Click(sender, e);
					break;

				case 3:
					try
					{
						// Unlike tsbConfigure_Click, this path does not reconfigure the board or
						// the charts. It only rebuilds the channel packing and list, and
						// exceptions are silently ignored.
						_configure = new frmConfigure();
						_configure.Init(_mainsetup.chan, _mainsetup.dev);

						// The edited settings are copied back only when the dialog returns OK.
						if(_configure.ShowDialog() == DialogResult.OK) _configure.GetConfig(ref _mainsetup.chan, out _mainsetup.dev);
						_configure.Dispose();
						SetActiveChannels();
						BuildCheckedlistbox();
					}
					catch
					{}
					break;

				case 5:
					mnuFFT_Click(sender, e);  // View FFT
					break;

				case 7:
					mnuToolConvert_Click(sender, e);  // convert 	
					break;
					
				default:
					break;
			}
		}

		private void tsbConfigure_Click(object sender, System.EventArgs e)
		{
			try
			{
				_configure = new frmConfigure();
				_configure.Init(_mainsetup.chan, _mainsetup.dev);

				// Settings are copied back only on OK, and the board is reconfigured even when the
				// dialog was cancelled.
				if(_configure.ShowDialog() == DialogResult.OK) _configure.GetConfig(ref _mainsetup.chan, out _mainsetup.dev);

				// ConfigFFT and ConfigFilter always return true, so Configure alone decides
				// whether the board took the settings. The channel list shows them either way.
				if(ConfigFFT() && ConfigFilter() && Configure())
				{
					SetActiveChannels();
					BuildCheckedlistbox();
				}
				else
				{
					BuildCheckedlistbox();
					MessageBox.Show("Hardware configuration failed.", "Please note", MessageBoxButtons.OK);
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if(_configure != null) _configure.Dispose();
			}
		}

		private void mnunewdata_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.InitialDirectory = ("C:\\Eagle\\WV2");
			// Shared with the setup dialogs, so the data filter and extension are set here every
			// time.
			saveFileDialog1.Filter = "Wave View 2 Data files|*.dat";
			saveFileDialog1.DefaultExt = "dat";

			if(saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				_datafilename = saveFileDialog1.FileName;
				_haveDatafilename = true;  // Data filename has been specified
				// The counter is reset so the next recording uses the chosen name without a
				// number.
				_datafilecount = 0;  // Reset the counter
			}  
			else
			{
				MessageBox.Show("No filename was selected.", "Please note", MessageBoxButtons.OK);
				// A cancel also forgets any earlier name, so the next Record asks again.
				_haveDatafilename = false;
			}
		}

		private void mnunewsetup_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.InitialDirectory = ("C:\\Eagle\\WV2");
			saveFileDialog1.Filter = "Wave View 2 Setup files|*.wv2";
			saveFileDialog1.DefaultExt = "wv2";

			if(saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// The new setup file is only named here. Nothing is written until Save.
				_filename = saveFileDialog1.FileName;
				//restore setup to default
				_mainsetup = new MAINSETUP(0);
				//get device info
				LoadData();
				SetupCharts();
			}
			else
			{
				MessageBox.Show("No filename was selected.", "Please note", MessageBoxButtons.OK);			
			}
		}

		private void mnuopendata_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.InitialDirectory = "C:\\Eagle\\WV2";
			openFileDialog1.Filter = "Wave View 2 Data files|*.dat";
			openFileDialog1.DefaultExt = "dat";

			if(openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// Remembered so that ReadDataFile can open it and so a later Record uses this name
				// as its base.
				_datafilename = openFileDialog1.FileName;
				// Opening a data file needs its setup alongside: "run1.dat" loads "run1.wv2".
				_filename = (_datafilename.Substring(0,_datafilename.LastIndexOf('.')) + ".wv2");

				//Load in file size
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(_datafilename);
				// The length is in bytes, and the step buttons divide it by 4.
				_filesize = fileInfo.Length;
				// A new file is read from its first value, with both step buttons as for a fresh file.
				_filestartpos = 0;
				btnLstep.Enabled = true;
				btnRstep.Enabled = true;

				// A data file is only shown when its setup loads, because the channel count and
				// layout needed to split the interleaved values come from there.
				if(Readxml(_filename))
				{
					SetActiveChannels();

					BuildCheckedlistbox();

					// Make the chart fit the new settings
					chart.ChartWidth = _mainsetup.ChartDisplay.Width;
					chart.Max = _mainsetup.ChartDisplay.Max;
					chart.Min = _mainsetup.ChartDisplay.Min;
					chart.InitChannels(_mainsetup.ChartDisplay.ActiveChan, _mainsetup.ChartDisplay.ChannelColor);
					chart.Invalidate();

					ConfigFFT();
					ConfigFilter();
		
					// Lock the menu while we read and display a data file
					_MODE = MODES.DATA;
					// In DATA mode UpdateStatusBar swaps the trigger group for the data-block step
					// group.
					UpdateStatusBar();

					// Shows the first screen, from _filestartpos 0.
					ReadDataFile();
				}
				else
				{
					MessageBox.Show("Could not open file", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} 
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			// Modal dialog, disposed as soon as it closes.
			_about = new frmAbout();
			_about.ShowDialog();
			_about.Dispose();
		}

		private void tsbFFT0_Click(object sender, System.EventArgs e)
		{
			// Matched on the item's caption, so renaming an item breaks its selection. FFTType 0
			// to 5 follows the menu order, and both menus are kept in step.
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			mnuFFT0.Checked = false;
			mnuFFT1.Checked = false ;
			mnuFFT2.Checked = false ;
			mnuFFT3.Checked = false ;
			mnuFFT4.Checked = false ;
			mnuFFT5.Checked = false ;
			tsmFFT0.Checked = false;
			tsmFFT1.Checked = false ;
			tsmFFT2.Checked = false ;
			tsmFFT3.Checked = false ;
			tsmFFT4.Checked = false ;
			tsmFFT5.Checked = false ;

			if(menu.Text == "Rectangular") 
			{
				_mainsetup.ChartDisplay.FFTType = 0;
				mnuFFT0.Checked = true;
				tsmFFT0.Checked = true;
			}
			else
				if (menu.Text == "Parzen") 
			{
				_mainsetup.ChartDisplay.FFTType = 1;
				mnuFFT1.Checked = true;
				tsmFFT1.Checked = true;
			}
			else
				if (menu.Text == "Hanning") 
			{
				_mainsetup.ChartDisplay.FFTType = 2;
				mnuFFT2.Checked = true;
				tsmFFT2.Checked = true;
			}
			else
				if (menu.Text == "Welch") 
			{
				_mainsetup.ChartDisplay.FFTType = 3;
				mnuFFT3.Checked = true;
				tsmFFT3.Checked = true;
			}
			else
				if (menu.Text == "Hamming") 
			{
				_mainsetup.ChartDisplay.FFTType = 4;
				mnuFFT4.Checked = true;
				tsmFFT4.Checked = true;
			}
			else
				if (menu.Text == "ExactBlackman") 
			{
				_mainsetup.ChartDisplay.FFTType = 5;
				mnuFFT5.Checked = true;
				tsmFFT5.Checked = true;
			}
		}        

		private void mnuFFT0_Click(object sender, System.EventArgs e)
		{
			// Same selection logic as tsbFFT0_Click but for MainMenu items, which need their own
			// cast. Both menus' checks are updated so either can be used.
			MenuItem menu = (MenuItem)sender;
			mnuFFT0.Checked = false;
			mnuFFT1.Checked = false ;
			mnuFFT2.Checked = false ;
			mnuFFT3.Checked = false ;
			mnuFFT4.Checked = false ;
			mnuFFT5.Checked = false ;

			tsmFFT0.Checked = false;
			tsmFFT1.Checked = false ;
			tsmFFT2.Checked = false ;
			tsmFFT3.Checked = false ;
			tsmFFT4.Checked = false ;
			tsmFFT5.Checked = false ;


			if(menu.Text == "Rectangular") 
			{
				_mainsetup.ChartDisplay.FFTType = 0;
				mnuFFT0.Checked = true;
				tsmFFT0.Checked = true;
			}
			else
				if (menu.Text == "Parzen") 
			{
				_mainsetup.ChartDisplay.FFTType = 1;
				mnuFFT1.Checked = true;
				tsmFFT1.Checked = true;
			}
			else
				if (menu.Text == "Hanning") 
			{
				_mainsetup.ChartDisplay.FFTType = 2;
				mnuFFT2.Checked = true;
				tsmFFT2.Checked = true;
			}
			else
				if (menu.Text == "Welch") 
			{
				_mainsetup.ChartDisplay.FFTType = 3;
				mnuFFT3.Checked = true;
				tsmFFT3.Checked = true;
			}
			else
				if (menu.Text == "Hamming") 
			{
				_mainsetup.ChartDisplay.FFTType = 4;
				mnuFFT4.Checked = true;
				tsmFFT4.Checked = true;
			}
			else
				if (menu.Text == "ExactBlackman") 
			{
				_mainsetup.ChartDisplay.FFTType = 5;
				mnuFFT5.Checked = true;
				tsmFFT5.Checked = true;
			}
		}

		private void tsbFilterAlgorithm_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			tsmFAW.Checked = false;
			tsmFAM.Checked = false;
			tsmFAR.Checked = false;
			tsmFAC.Checked = false;
			// Indices follow the menu order. Moving Average and Chebyshev are disabled in the
			// designer.
			if (menu.Text == "Windowed Sinc") 
			{
				_mainsetup.ChartDisplay.FilterAlgorithm = 0;
				tsmFAW.Checked = true;
			}
			else	
				if (menu.Text == "Moving Average") 
			{
				_mainsetup.ChartDisplay.FilterAlgorithm = 1;
				tsmFAM.Checked = true;
			}
			else	
				if (menu.Text == "Recursive") 
			{
				_mainsetup.ChartDisplay.FilterAlgorithm = 2;
				tsmFAR.Checked = true;
			}
			else	
				if (menu.Text == "Chebyshev") 
			{
				_mainsetup.ChartDisplay.FilterAlgorithm = 3;
				tsmFAC.Checked = true;
			}
		}

		private void tsbFilterType_Click(object sender, System.EventArgs e)
		{
			// DrawFilter builds a low-pass filter for FilterType 0 and a high-pass filter for
			// anything else.
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			tsmFTL.Checked = false;
			tsmFTH.Checked = false;
			if (menu.Text == "Low Pass") 
			{
				_mainsetup.ChartDisplay.FilterType = 0;
				tsmFTL.Checked = true;
			}
			else	
				if (menu.Text == "High Pass") 
			{
				_mainsetup.ChartDisplay.FilterType = 1;
				tsmFTH.Checked = true;
			}
		}

		/// <summary>
		/// Sets the cutoff passed to the filter's CuteoffFrequency call. Like the other filter
		/// choices, it takes effect at the next DrawFilter, not immediately.
		/// </summary>
		private void tsbFilterFreq_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			tsmFF0.Checked = false;
			tsmFF1.Checked = false;
			tsmFF2.Checked = false;
			tsmFF3.Checked = false;
			if (menu.Text == "0.02") 
			{
				_mainsetup.ChartDisplay.FilterFC =0.02;
				tsmFF0.Checked = true;
			}
			else
				if (menu.Text == "0.1") 
			{
				_mainsetup.ChartDisplay.FilterFC =0.1;
				tsmFF1.Checked = true;
			}
			else
				if (menu.Text == "0.2") 
			{
				_mainsetup.ChartDisplay.FilterFC =0.2;
				tsmFF2.Checked = true;
			}
			else
				if (menu.Text == "0.3") 
			{
				_mainsetup.ChartDisplay.FilterFC =0.3;
				tsmFF3.Checked = true;
			}
		}

		private void tsbFilterRolloff_Click(object sender, System.EventArgs e)
		{
			// The roll-off items set FilterLength from their caption.
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			tsmFR0.Checked = false;
			tsmFR1.Checked = false;
			tsmFR2.Checked = false;
			if (menu.Text == "20") 
			{
				_mainsetup.ChartDisplay.FilterLength=20;
				tsmFR0.Checked = true;
			}
			else
				if (menu.Text == "40") 
			{
				_mainsetup.ChartDisplay.FilterLength=40;
				tsmFR1.Checked = true;
			}
			else
				if (menu.Text == "200") 
			{
				_mainsetup.ChartDisplay.FilterLength=200;
				tsmFR2.Checked = true;
			}
		}

		private void btnRecord_Click(object sender, System.EventArgs e)
		{
			if(!_haveDatafilename)
			{
				// Opens the data-name dialog. If it is cancelled, _haveDatafilename stays false
				// and the else branch reports "Not started."
				mnunewdata_Click(sender, e);
			}

			if(_haveDatafilename)
			{
				//  Write setup to the datafile name
				string datafilename;
				// The first recording, or any recording in append mode, uses the chosen name
				// itself. Later ones insert the count before the extension: "run.dat", then
				// "run1.dat", "run2.dat".
				if((_datafilecount > 0) && (!mnuModeAppend.Checked))
				{
					datafilename = _datafilename.Insert(_datafilename.LastIndexOf('.'), _datafilecount.ToString());  // Insert the count before the extension
					// OpenDatafile switches HardwareManager saving on immediately, before the
					// board is started.
					OpenDatafile(datafilename);
				}
				else
				{
					datafilename = _datafilename;
					OpenDatafile(datafilename);
				}
				// A setup file is written next to each data file with the same base name, which is
				// where mnuopendata looks for it.
				_filename = (datafilename.Substring(0,datafilename.LastIndexOf('.')) + ".wv2");
				// The count goes up on every recording, even in append mode, where it does not
				// change the name.
				_datafilecount++;
				// The setup is written from the settings as they stand before btnStart_Click runs
				// Configure.
				Writexml(_filename);

				// RECORD is set before starting because btnStart_Click only sets RUN when the
				// status is not already RECORD.
				_STATUS = MODES.RECORD;
				btnStart_Click(sender, e);
			}
			else
				MessageBox.Show("Not started.", "Please note", MessageBoxButtons.OK);
		}

		private void checkedListBox1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// ItemCheck fires before the box changes, so the new state comes from NewValue. The
			// index is the position among active channels, which is also the chart channel index.
			if (e.NewValue == CheckState.Unchecked) 
			{
				// All four charts share the packed channel index, so one list entry controls the
				// channel on each of them.
				chart.SetVisible (e.Index,false);
				chartFFT.SetVisible (e.Index,false);
				filterchart.SetVisible (e.Index,false);
				filterchartFFT.SetVisible (e.Index,false);
			}
			else
			{
				chart.SetVisible (e.Index,true);
				chartFFT.SetVisible (e.Index,true);
				filterchart.SetVisible (e.Index,true);
				filterchartFFT.SetVisible (e.Index,true);

			}
		}

		private void mnuToolConvert_Click(object sender, System.EventArgs e)
		{
			frmCSV f = new frmCSV();
			if(null != f)
			{
				// The converter dialog receives the current device serial number before it is
				// shown.
				f.SerialNumber = _mainsetup.dev.sn;
				f.ShowDialog();
				f.Dispose();
			}
		}

		private void timerchart_Tick(object sender, System.EventArgs e)
		{
			// The timer is off while the tick runs so a slow fetch or draw cannot re-enter. Every
			// exit path turns it back on.
			timerchart.Enabled=false;
			int check = EDRE.ERROR.EDRE_OK;
			if(_STATUS == MODES.RUN || _STATUS == MODES.RECORD)
			{
				if( _mainsetup.DAQMode == MODES.CONTINUOUS )		
				{
					// Reads twice the chart width, and at least 1024 samples, per channel, which
					// gives Draw room to shift the window by the trigger offset. Width 500 with 2
					// channels asks for 1024*2*2 = 4096 values. Width 3000, the continuous cap,
					// with 50 channels reaches the 300000-value buffer.
					if(_mainsetup.ChartDisplay.Width > 1024) 
						_size = _mainsetup.ChartDisplay.Width * 2 * _mainsetup.ChartDisplay.ActiveChan;
					else
						_size = 1024 * 2 * _mainsetup.ChartDisplay.ActiveChan;
					// Fills _data with _size interleaved values. Any result other than EDRE_OK
					// skips drawing for this tick.
					check = m_hardware.GetData(ref _data, _size);
				}
				else  // DATA BLOCK
				{
					if(_blockData < 0) btnStop_Click(sender, e);  // Completed transfer
					// ADUNREAD counts values over all channels, so it is divided down to samples
					// per channel before comparing with the block length.
					_size= _api.Query( EDRE.QUERY.ADUNREAD , 0 );  // Read available samples from driver			
					// Worked example: ADUNREAD of 2100 with 2 channels gives 1050 per channel,
					// which is more than a block of width 1000, so the block is read.
					_size /= _mainsetup.ChartDisplay.ActiveChan;

					// Waits until more than one block per channel is buffered. Until then the
					// timer is re-armed and the tick returns without drawing.
					if (_size > _blockData)
					{
						// Reads exactly one block, chart width times channel count values, and
						// ADGetData updates _size to what it actually returned.
						_size = (int) _blockData;
						_size *= _mainsetup.ChartDisplay.ActiveChan;
						// The driver writes up to _size values into _data. The updated _size is
						// what DrawBlock, DrawFFT and DrawFilter use.
						check =  _api.ADGetData( _data , ref _size  );
					}
					else
					{
						timerchart.Enabled = true;
						return;
					}
				}
			}
			else
			{
				// When nothing is running, the tick only re-arms the timer and draws nothing.
				check = EDRE.ERROR.EDRE_FAIL; 
			}

			if(check == EDRE.ERROR.EDRE_OK)  // Only update chart if there's new data available
			{
				if(_mainsetup.DAQMode == MODES.CONTINUOUS)
				{
					if(_auto) GetAuto();  // Calculate the autotrigger level if required
					// Draw picks its path from _MODE, so XY also goes through here.
					Draw();
				}
				else
				{
					if(_datafilesave ) 
					{
						// The stream file is closed before stopping, so a block recording holds
						// exactly this block.
						_datafilesave = false;  // Do last things first
						_api.ADCloseStreamFile();
					}
					// Block mode is one-shot: the device is stopped after the first full block and
					// that block is then drawn.
					btnStop_Click(sender, e);
					// The device has already stopped, so _STATUS is STOPPED and no further block
					// is read until the next Start.
					DrawBlock(_size);   
				}
				// The spectrum uses the same _data and _size as the chart just drawn.
				if ((_chartmode & CHARTMODE.FFT) == CHARTMODE.FFT) 
				{
					DrawFFT();
				}
				// DrawFilterFFT reads _ddata, which only DrawFilter fills, so it must run after
				// DrawFilter in the same pass.
				if((_chartmode & CHARTMODE.FILTER) == CHARTMODE.FILTER)
				{
					DrawFilter();
					if((_chartmode & CHARTMODE.FFT) == CHARTMODE.FFT) 
					{
						DrawFilterFFT();
					}
				}
			}
			// Re-armed on every path that reaches here. The early return above re-arms itself
			// before leaving.
			timerchart.Enabled=true;
		}

		private void mnuToolsPrint_Click(object sender, System.EventArgs e)
		{
			// Print, preview and bitmap save act only on the time chart and the unfiltered FFT
			// chart.
			chart.Print();
		}

		private void mnuToolsPrintFFT_Click(object sender, System.EventArgs e)
		{
			chartFFT.Print();
		}

		private void mnuToolsSaveOsc_Click(object sender, System.EventArgs e)
		{
			chart.Save();
		}

		private void mnuToolsSaveFFT_Click(object sender, System.EventArgs e)
		{
			chartFFT.Save();
		}

		private void mnuToolsPrevOsc_Click(object sender, System.EventArgs e)
		{
			chart.PrintPreview();
		}

		private void mnuToolsPrevFFT_Click(object sender, System.EventArgs e)
		{
			chartFFT.PrintPreview();
		}

		private void btnRstep_Click(object sender, System.EventArgs e)
		{
			// _filesize is in bytes, and dividing by 4 gives the count of 4-byte values, the unit
			// of _filestartpos. A 10000-byte file holds 2500 values. With width 1000 and 2
			// channels a step is 2000, so the first step is allowed and the second is disabled.
			if((_filestartpos + chart.ChartWidth * _mainsetup.ChartDisplay.ActiveChan) >= _filesize / 4)
			{
				btnRstep.Enabled = false;
				MessageBox.Show("End of file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Moves forward by one screen of interleaved values, matching what ReadDataFile reads
			// each time.
			_filestartpos += (chart.ChartWidth * _mainsetup.ChartDisplay.ActiveChan);
			if((_filestartpos + chart.ChartWidth * _mainsetup.ChartDisplay.ActiveChan) >= _filesize / 4)
			{
				btnRstep.Enabled = false;
			}

			btnLstep.Enabled = true;

			ReadDataFile();
		}

		private void btnLstep_Click(object sender, System.EventArgs e)
		{
			// Stepping back clamps at the start of the file and disables the left step there.
			_filestartpos -= (chart.ChartWidth * _mainsetup.ChartDisplay.ActiveChan);
			if(_filestartpos <= 0)
			{
				btnLstep.Enabled = false;
				_filestartpos = 0;
			}
			// Any step back leaves at least one screen ahead, so the right step is always enabled
			// again.
			btnRstep.Enabled = true;

			ReadDataFile();
		}

		private void mnuHelpHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any failure to show help gives the message below.
				Help.ShowHelp(this, "main.htm");
			}
			catch
			{
				MessageBox.Show("Help file not available", "Error");
			}
		}

		private void Draw()
		{
			// pc is the index of the first-channel sample where the period search starts.
			int i,pc;
			int trigpos=0; 
			bool trigfound = false;

			// Reset at every call, so a trigger is only ever taken from the current buffer.
			_startsample = 0;

			if(_MODE == MODES.OSCILLOSCOPE)
			{
				// Looks for a rising crossing of the trigger level on the first channel, starting
				// half a chart width into the buffer. A crossing means one sample below _vtrig and
				// the next above it. _startsample counts interleaved values, so it is i times the
				// channel count.
				for(i = 0; i<_mainsetup.ChartDisplay.Width/2; ++i)
				{
					if((_data[(i*_mainsetup.ChartDisplay.ActiveChan)+((_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan)] < _vtrig) && ( _data[((i+1)*_mainsetup.ChartDisplay.ActiveChan)+((_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan)]> _vtrig))   // trigger on first channel in array
					{
						_startsample = i*_mainsetup.ChartDisplay.ActiveChan;
						trigfound = true;
						break;
					}
				}
				if(trigfound) // Estimate trigger frequency
				{
					// The period is the distance in per-channel samples from the found crossing to
					// the next rising crossing. With dev.freq 100000 and 2 channels, the
					// per-channel rate is 50000, and a period of 500 samples shows 100 Hz. The
					// division is integer division.
					for(i = 1; i < _mainsetup.ChartDisplay.Width/2; ++i)
					{
						// The period search starts from the first crossing's position. Per-channel
						// sample i is found at i times ActiveChan past it.
						pc =  _startsample + (_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan;
						if(_data[(i*_mainsetup.ChartDisplay.ActiveChan)+pc] < _vtrig && ( _data[((i+1)*_mainsetup.ChartDisplay.ActiveChan)+pc]> _vtrig))   // trigger on first channel in array
						{
							trigpos =i;
							if (trigpos == 0)
							{
								triggerfreq.Text = "Trigger Frequency : ****";
							}
							else
							{
								triggerfreq.Text = "Trigger Frequency : " + (_mainsetup.dev.freq/_mainsetup.ChartDisplay.ActiveChan/trigpos).ToString() + "Hz";
							}
							break;
						}
					}
				}
			}
			else
			{
				// DATA and XY modes draw from the start of the buffer with no trigger search.
				_startsample = 0;
			}

			if((_MODE == MODES.OSCILLOSCOPE )|| (_MODE == MODES.DATA))
			{
				// Sized to the whole buffer, but only the first _size entries are filled. The
				// chart is told the sample count per channel.
				float []chartdata = new float[300000];
				// The trigger offset never reads past the end of the buffer.
				for(i = 0; i < _size && i + _startsample < _data.Length; ++i) 
				{
					chartdata [i] = _data[i+_startsample]/1000000f;
				}
				// Hands the chart Width samples per channel from the trigger-aligned buffer.
				chart.AddData(chartdata,_mainsetup.ChartDisplay.Width);
			}
			else 
				if (_MODE == MODES.XY)
			{
				// Consecutive values are plotted as (X, Y) pairs. This matches the interleaving
				// only when exactly two channels are active.
				double[] xdata = new double[10000];
				double[] ydata= new double[10000];
				// XY sets continuous mode, where Configure caps Width at 3000, well inside these
				// 10000-entry arrays.
				for(i = 0; i < _mainsetup.ChartDisplay.Width; ++i) 
				{
					xdata [i] = (double)_data[i*2]/1000000;
					ydata [i] = (double)_data[i*2+1]/1000000;
				}

				chart.AddData(ydata,xdata,_mainsetup.ChartDisplay.Width);
			}
			// Integer microvolts divided by 1000 give millivolts: 1250000 shows 1250 mV.
			triggervoltage.Text = "Trigger Voltage : " + (_vtrig/1000).ToString() + "mV";
			// Shows the microseconds-per-sample figure that ConfigText last worked out.
			timepers.Text = "Time / S : " + _strTpd;
		}

		private void DrawBlock(int size)
		{
			int i,pc;
			int trigpos=0; 
			bool trigfound = false;

			_startsample = 0;

			// Same first-channel trigger search as Draw. Here it only feeds the frequency readout,
			// and the block is drawn from its first value.
			for(i = 0; i<_mainsetup.ChartDisplay.Width/2; ++i)
			{
				if((_data[(i*_mainsetup.ChartDisplay.ActiveChan)+((_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan)] < _vtrig) && ( _data[((i+1)*_mainsetup.ChartDisplay.ActiveChan)+((_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan)]> _vtrig))   // trigger on first channel in array
				{
					_startsample = i*_mainsetup.ChartDisplay.ActiveChan;
					trigfound = true;
					break;
				}
			}
			if(trigfound) // Estimate trigger frequency
			{
				for(i = 1; i < _mainsetup.ChartDisplay.Width/2; ++i)
				{
					pc =  _startsample + (_mainsetup.ChartDisplay.Width/2)*_mainsetup.ChartDisplay.ActiveChan;
					if(_data[(i*_mainsetup.ChartDisplay.ActiveChan)+pc] < _vtrig && ( _data[((i+1)*_mainsetup.ChartDisplay.ActiveChan)+pc]> _vtrig))   // trigger on first channel in array
					{
						trigpos =i;
						if (trigpos == 0)
						{
							triggerfreq.Text = "Trigger Frequency : ****";
						}
						else
						{
							// With the integer division, freq 100000, 2 channels and a period of
							// 400 samples shows 125 Hz.
							triggerfreq.Text = "Trigger Frequency : " + (_mainsetup.dev.freq/_mainsetup.ChartDisplay.ActiveChan/trigpos).ToString() + "Hz";
						}
						break;
					}
				}
			}

			float []chartdata = new float[300000];
			// Capped to the buffer length.
			if(size > 300000) size = 300000;
			for(i = 0; i < size; ++i) 
			{
				// Converts the stored microvolt integers back to volts for the chart.
				chartdata [i] = _data[i]/1000000f;
			}
			// The chart takes samples per channel, not interleaved values.
			chart.AddData(chartdata,size/_mainsetup.ChartDisplay.ActiveChan);

			triggervoltage.Text = "Trigger Voltage : N/A";
			timepers.Text = "Time / S : " + _strTpd;
		}

		private void DrawFFT()
		{
			int p,s,i;
			double binres;
			double[] xdata;
			double[] fftt;
			double[] power;
			double[] tt;
			double min,max;
			// Per-channel sample count in this pass, from which the transform length is chosen.
			s = _size/_mainsetup.ChartDisplay.ActiveChan;
			p = 0;
			i = 1;
			// Finds the largest power of two not above the per-channel sample count. With s=3000
			// the loop stops at 4096, which halves to 2048 points and gives 1024 output bins.
			while(p <= s)//find the total number of point
			{
				p = 1<<i;
				i++;
			}
			p = p/2;
			
			xdata = new double[s];
			// Sized to s, which is at least p, so the p input samples and the results fit.
			fftt = new double[s];
			tt =new double[s];
			// The spectrum is stored interleaved by channel, like the input.
			power = new double[(p/2)*_mainsetup.ChartDisplay.ActiveChan];
			// One over the per-channel rate, the sample period in seconds. With 100000 Hz and 2
			// channels it is 1/50000 = 0.00002. The inner division is integer division.
			binres = 1f/(_mainsetup.dev.freq/_mainsetup.ChartDisplay.ActiveChan );

			for(int j=0;j<_mainsetup.ChartDisplay.ActiveChan;j++)
			{
				for(i = 0; i < p; ++i)
				{
					// Picks channel j out of the interleaved buffer and converts it to volts.
					tt[i] = (double)_data[(i*_mainsetup.ChartDisplay.ActiveChan)+j]/1000000f;
				}
				min = 0;
				max = 0;
			
				// Fills xdata with the bin positions and fftt with the power per bin, using the
				// FFT window chosen in the menus.
				m_hardware.PowerSpectrumCalc(ref tt,ref xdata,ref fftt,ref min,ref max,binres,_mainsetup.ChartDisplay.FFTType,p);

				// Only the first p/2 bins per channel are kept.
				for(i=0;i<p/2;i++)
				{
					power[(i*_mainsetup.ChartDisplay.ActiveChan)+j] = fftt[i];
				}
			}
			p/=2;

			chartFFT.AutoScale=true;
			// AutoScale is set on every draw so that the amplitude axis follows the current
			// spectrum.
			chartFFT.AddData(power,xdata,p);
		}

		private void DrawFilter()
		{
			double[]	data;
			double[] 	datain;
			int			i,j,p;
			long		samplesout;
			radDSP.filter_interface	filter;

			// A new filter object is built for every pass from the current menu choices, so a menu
			// change applies at the next draw.
			if(_mainsetup.ChartDisplay.FilterType == 0)
				filter = new radDSP.lowpass();
			else
				filter = new radDSP.highpass();

			filter.FilterType(_mainsetup.ChartDisplay.FilterAlgorithm);	
			filter.CuteoffFrequency(_mainsetup.ChartDisplay.FilterFC);	
			filter.FilterLength(_mainsetup.ChartDisplay.FilterLength);

			// Uses the same power-of-two point count as DrawFFT, and samplesout goes to the filter
			// as half of it.
			samplesout = (_size / _mainsetup.ChartDisplay.ActiveChan);
			p = 0;
			i = 1;
			while(p <= samplesout) //find the total number of point
			{
				p = 1<<i;
				i++;
			}
			p = p/2;
			// For 3000 samples per channel, p is 2048 and samplesout is 1024.
			samplesout = (p / 2);

			// Configure
			datain = new double[p];
			data = new double[p];

			// Sized to the full interleaved count, but only the first p/2 outputs per channel are
			// written. The rest stays zero.
			_ddata = new float[_size];
			for(j = 0; j < _mainsetup.ChartDisplay.ActiveChan; ++j)
			{
				for(i = 0; i < p; ++i) 
				{
					// Channel j's first p samples, converted to volts.
					datain [i] = (double)_data[(i*_mainsetup.ChartDisplay.ActiveChan)+j]/1000000f;
				}

				// The filter reads datain and writes its result into data. samplesout is passed by
				// reference and is not used afterward.
				filter.Calculate(ref datain, ref data, ref samplesout);

				for(i = 0; i < p/2; ++i) 
				{                                                       
					_ddata [i*_mainsetup.ChartDisplay.ActiveChan+j] = (float)data[i]; 
				}
			}
			// Drawn with the time chart's width. Only the first p/2 samples per channel hold
			// filtered values.
			filterchart.AddData(_ddata,_mainsetup.ChartDisplay.Width);
		}

		private void DrawFilterFFT()
		{
			int p,s,i;
			double binres;
			double[] xdata;
			double[] fftt;
			double[] power;
			double[] tt;
			double min,max;
			s = _size/_mainsetup.ChartDisplay.ActiveChan;
			p = 0;
			i = 1;
			while(p <= s)//find the total number of point
			{
				p = 1<<i;
				i++;
			}
			p = p/2;
			
			xdata = new double[s];
			fftt = new double[s];
			// As in DrawFFT, the work arrays are sized to the per-channel count s, which is at
			// least p.
			tt =new double[s];
			power = new double[(p/2)*_mainsetup.ChartDisplay.ActiveChan];
			binres = 1f/(_mainsetup.dev.freq/_mainsetup.ChartDisplay.ActiveChan );

			for(int j=0;j<_mainsetup.ChartDisplay.ActiveChan;j++)
			{
				for(i = 0; i < p; ++i)
				{
					// _ddata is already in volts, so there is no scaling by 1,000,000 here.
					tt[i] = _ddata[(i*_mainsetup.ChartDisplay.ActiveChan)+j];
				}
				min = 0;
				max = 0;
			
				// Uses the same window type and bin spacing as the unfiltered spectrum, so the two
				// FFT charts are comparable.
				m_hardware.PowerSpectrumCalc(ref tt,ref xdata,ref fftt,ref min,ref max,binres,_mainsetup.ChartDisplay.FFTType,p);

				for(i=0;i<p/2;i++)
				{
					power[(i*_mainsetup.ChartDisplay.ActiveChan)+j] = fftt[i];
				}
			}
			p/=2;
			filterchartFFT.AutoScale=true;
			filterchartFFT.AddData(power,xdata,p);
		}

		/// <summary>
		/// Colors go to all four charts. Width goes only to the two time-based charts, because the
		/// FFT charts take their X extent from the data they receive.
		/// </summary>
		private void SetupCharts()
		{
			chart.GridColor = _mainsetup.ChartDisplay.ChartGridColor;
			chart.Back_Color = _mainsetup.ChartDisplay.ChartFrameColor;
			chart.ChartBackColor = _mainsetup.ChartDisplay.ChartBackgroundColor;
			chart.ForeColor = _mainsetup.ChartDisplay.ChartTextColor;
			chart.ChartWidth = _mainsetup.ChartDisplay.Width;
			chart.Invalidate();

			chartFFT.GridColor = _mainsetup.ChartDisplay.ChartGridColor;
			chartFFT.Back_Color = _mainsetup.ChartDisplay.ChartFrameColor;
			chartFFT.ChartBackColor = _mainsetup.ChartDisplay.ChartBackgroundColor;
			chartFFT.ForeColor = _mainsetup.ChartDisplay.ChartTextColor;

			filterchart.GridColor = _mainsetup.ChartDisplay.ChartGridColor;
			filterchart.Back_Color = _mainsetup.ChartDisplay.ChartFrameColor;
			filterchart.ChartBackColor = _mainsetup.ChartDisplay.ChartBackgroundColor;
			filterchart.ForeColor = _mainsetup.ChartDisplay.ChartTextColor;
			filterchart.ChartWidth = _mainsetup.ChartDisplay.Width;
			filterchart.Invalidate();

			filterchartFFT.GridColor = _mainsetup.ChartDisplay.ChartGridColor;
			filterchartFFT.Back_Color = _mainsetup.ChartDisplay.ChartFrameColor;
			filterchartFFT.ChartBackColor = _mainsetup.ChartDisplay.ChartBackgroundColor;
			filterchartFFT.ForeColor = _mainsetup.ChartDisplay.ChartTextColor;
		}

		private void ReadDataFile()
		{
			//  Read size points from currentpos
			int check;
			// File reads use the serial number stored in the setup.
			_api.SerialNumber = _mainsetup.dev.sn;
			// The file is opened per read and closed again below, so _datafileopen is only true
			// within this call.
			if(!_datafileopen)
			{
				// Open the file if required
				_ch_datafilename = _datafilename.ToCharArray();
				_api.ADOpenStreamFile(1 , _ch_datafilename);
				_datafileopen = true;
			}
			// Reads one screen of interleaved values, chart width times channel count, starting at
			// _filestartpos.
			_size = chart.ChartWidth * _mainsetup.ChartDisplay.ActiveChan;
			// The driver reads from the value offset _filestartpos and sets _size to the count it
			// returned. On an error the message shows, but the charts are still redrawn from the
			// buffer.
			check = _api.GetDataFromFile((int)_filestartpos, _data, ref _size);
			if(check < 0) MessageBox.Show("Unable to open file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

			// Never leave a file open
			_api.ADCloseStreamFile();
			_datafileopen = false;
	
			// _MODE is DATA here, so Draw skips the trigger search and draws from the start of the
			// buffer.
			Draw();

			if ((_chartmode & CHARTMODE.FFT) == CHARTMODE.FFT) 
			{
				DrawFFT();
			}
			
			if((_chartmode & CHARTMODE.FILTER) == CHARTMODE.FILTER)
			{
				DrawFilter();
				if((_chartmode & CHARTMODE.FFT) == CHARTMODE.FFT) 
				{
					DrawFilterFFT();
				}
			}
			// Shown per channel: 4000 interleaved values with 2 channels read "Offset = 2000".
			lblStartSample.Text = "Offset = " + (_filestartpos / _mainsetup.ChartDisplay.ActiveChan).ToString();
		}
	
		private void SetActiveChannels()
		{
			// active counts enabled channels and is also the next free slot in the packed arrays.
			int count,active = 0;

			// Disabled channels are skipped entirely, so their settings never reach the driver or
			// the charts.
			for(count = 0;count<_mainsetup.dev.adnumchan;count++)
			{
				if(_mainsetup.chan[count].enabled)
				{
					// Enabled channels are packed to the front in their original order, so
					// ChartDisplay arrays, chart channels and list entries share one index.
					_mainsetup.ChartDisplay.channel[active] = _mainsetup.chan[count].channel;
					// Worked value: gain 2 with range 1 gives 2 + 256 + 4096 = 4354.
					_mainsetup.ChartDisplay.gain[active] = (_mainsetup.chan[count].gain) + ((_mainsetup.chan[count].range)*256) + 4096 ;
					_mainsetup.ChartDisplay.ChannelColor[active] = _mainsetup.chan[count].color;
					active++;
				}
			}

			// Zero when no channel is enabled. ConfigText skips its update in that case.
			_mainsetup.ChartDisplay.ActiveChan = active;
		}

		public bool Configure()
		{
			// Refreshes the packed channel data first, because the chart setup and the driver
			// calls below read it.
			SetActiveChannels();

			// Don't allow the PC to acquire too many samples
			if(_mainsetup.DAQMode == MODES.CONTINUOUS)
				if(_mainsetup.ChartDisplay.Width> 3000) 
					_mainsetup.ChartDisplay.Width = 3000;  // we're not interested in >3000 points

			// The charts are set up before the driver call, so they follow the new settings even
			// if configuration then fails.
			chart.AutoScaleWidth=true;
			chart.ChartWidth = _mainsetup.ChartDisplay.Width;
			chart.MinX = 0;
			chart.MaxX = _mainsetup.ChartDisplay.Width;
			chart.Max = _mainsetup.ChartDisplay.Max; 
			chart.Min = _mainsetup.ChartDisplay.Min;

			if(_MODE == MODES.XY)
			{
				chart.Mode = (DrabeTo.MODE.X_Y);
				chart.AutoScaleWidth = false;
				// In XY mode the X axis spans the same voltage range as Y, and one trace is drawn.
				chart.ChartWidth = _mainsetup.ChartDisplay.Max - _mainsetup.ChartDisplay.Min;
				chart.MinX = _mainsetup.ChartDisplay.Min;
				chart.MaxX = _mainsetup.ChartDisplay.Max;
				chart.Max = _mainsetup.ChartDisplay.Max; 
				chart.Min = _mainsetup.ChartDisplay.Min;
				chart.InitChannels(1,_mainsetup.ChartDisplay.ChannelColor);
			}
			else
			{
				chart.Mode = (DrabeTo.MODE.VOLTAGE_TIME);
				// In time mode each active channel gets its own trace and color.
				chart.InitChannels(_mainsetup.ChartDisplay.ActiveChan,_mainsetup.ChartDisplay.ChannelColor);
			}
			chart.Invalidate();

			// Clock in the low byte, trigger in the next byte
			int par = (_mainsetup.dev.clk | (_mainsetup.dev.trig << 8));
			// Passed by reference. The driver may change the rate, and the value it returns is
			// kept below.
			int freq = _mainsetup.dev.freq;
			if(_mainsetup.DAQMode == MODES.CONTINUOUS )
				if(((_mainsetup.ChartDisplay.Width * _mainsetup.ChartDisplay.ActiveChan) > freq / 10) && 
					(_mainsetup.ChartDisplay.Width> 3000))
					_mainsetup.ChartDisplay.Width= 3000; // No need to acquire that many samples

			try
			{
				int RetVal = EDRE.ERROR.EDRE_OK;
				if( _mainsetup.DAQMode == MODES.CONTINUOUS )		
				{
					// On a failed configure, any running acquisition is stopped and the configure
					// is tried once more. A second failure returns false.
					RetVal = m_hardware.Configure(_mainsetup.dev.sn, ref freq, par, 0, 0, _mainsetup.ChartDisplay.channel, _mainsetup.ChartDisplay.gain, _mainsetup.ChartDisplay.ActiveChan);
					if( RetVal != EDRE.ERROR.EDRE_OK )
					{
						m_hardware.Stop();
						RetVal = m_hardware.Configure(_mainsetup.dev.sn, ref freq, par, 0, 0, _mainsetup.ChartDisplay.channel, _mainsetup.ChartDisplay.gain, _mainsetup.ChartDisplay.ActiveChan);
						if( RetVal != EDRE.ERROR.EDRE_OK ) return false ;
					}
				}
				else if( _mainsetup.DAQMode == MODES.BLOCK )
				{
					// Block mode addresses the board through EDREApi, so the serial is set before
					// ADConfig.
					_api.SerialNumber = _mainsetup.dev.sn ;
					RetVal = _api.ADConfig(ref freq, par, 0, 0, _mainsetup.ChartDisplay.channel, _mainsetup.ChartDisplay.gain, _mainsetup.ChartDisplay.ActiveChan);
					if( RetVal != EDRE.ERROR.EDRE_OK )
					{
						_api.ADStop();
						RetVal = _api.ADConfig(ref freq, par, 0, 0, _mainsetup.ChartDisplay.channel, _mainsetup.ChartDisplay.gain, _mainsetup.ChartDisplay.ActiveChan);
						if( RetVal != EDRE.ERROR.EDRE_OK ) return false ;
					}
				}

				_mainsetup.dev.freq = freq;  // Retain in case the driver changes it.
				ConfigText();  // Update the calculations on Tpd
			}
			catch
			{
				return false;
			}
			return true;
		}

		public bool ConfigFFT()
		{
			// Resets the FFT chart to the current channel count and colors, and always reports
			// success.
			chartFFT.InitChannels(_mainsetup.ChartDisplay.ActiveChan,_mainsetup.ChartDisplay.ChannelColor);
			chartFFT.Invalidate();
			return true;
		}

		public bool ConfigFilter()
		{
			// Gives the filtered chart the same width and voltage limits as the main chart, so the
			// two line up.
			filterchart.AutoScaleWidth=true;
			filterchart.ChartWidth = _mainsetup.ChartDisplay.Width;
			filterchart.MinX = 0;
			filterchart.MaxX = _mainsetup.ChartDisplay.Width;
			filterchart.Max = _mainsetup.ChartDisplay.Max; 
			filterchart.Min = _mainsetup.ChartDisplay.Min;
			filterchart.InitChannels(_mainsetup.ChartDisplay.ActiveChan,_mainsetup.ChartDisplay.ChannelColor);
			filterchart.Invalidate();

			filterchartFFT.InitChannels(_mainsetup.ChartDisplay.ActiveChan,_mainsetup.ChartDisplay.ChannelColor);
			filterchartFFT.Invalidate();

			// Always true. tsbConfigure_Click's combined check therefore depends only on
			// Configure.
			return true;
		}

		/// <summary>
		/// Called on every start and stop, and after opening a data file.
		/// </summary>
		private void UpdateStatusBar()
		{
			// Chart customizing is allowed only while not acquiring.
			switch( _STATUS )
			{
				case MODES.STOPPED:
					devicestatus.Text = "Status : Stopped";
					mnuToolsCustom.Enabled = true; 
					break;

				case MODES.RUN:
					devicestatus.Text = "Status : Running";
					mnuToolsCustom.Enabled = false;
					break;

				case MODES.RECORD:
					devicestatus.Text = "Status : Recording";
					mnuToolsCustom.Enabled = false;
					break;

				case MODES.PAUSED:
					devicestatus.Text = "Status : Paused";
					mnuToolsCustom.Enabled = true;
					break;
			}
			// XY mode leaves the trigger and step panels as they were.
			switch(_MODE)
			{
				case MODES.DATA:
				{
					autotrigger.Visible = false;
					datablock.Visible = true;
					break;
				}

				case MODES.OSCILLOSCOPE:
				{
					datablock.Visible = false;
					autotrigger.Visible = true;
					break;
				}


				default:
					break;
			}
		}

		private bool LoadData()
		{
			int status;
			// Fills the channel array and device record from the attached hardware. Its status
			// selects the message shown below.
			status = _Setup.GetDeviceInfo(ref _mainsetup.chan, ref _mainsetup.dev);

			if(status == EDRE.ERROR.EDRE_OK)   // Hardware present
			{
				// The board name comes back as 50 signed bytes, and each is widened to a char.
				sbyte []ch=new sbyte[50];
				char []ch1=new char[50];
				// The driver writes the board name into the 50-byte buffer for this serial.
				EDRE.API.EDRE_StrBoardName(_mainsetup.dev.sn,ch);

				for(int i=0;i<50;i++)
				{
					ch1[i]=(char)(ch[i]);
				}
				// All 50 chars go into the string, so any trailing characters from the buffer are
				// kept in the status panel.
				string st=new string(ch1);
				serialnumberstatus.Text = "Serial Number : " + _mainsetup.dev.sn.ToString();

				namestatus.Text= st;
				// Only this path returns true, which is what lets frmMain_Load go on to InitConfig
				// and LoadAppConfig.
				return true;
			}
			else
				if(status == EDRE.ERROR.EDRE_HW_ERROR)
			{
				MessageBox.Show("You do not have any hardware present and will not be able to acquire new data.", "Please note", MessageBoxButtons.OK);
				return false;
			}
			else
				if(status == EDRE.ERROR.EDRE_BAD_PORT)
			{
				MessageBox.Show("Your hardware does not have any analog ports and will not be able to acquire new data.", "Please note", MessageBoxButtons.OK);
				return false;
			}
			else
				if(status == EDRE.ERROR.EDRE_BAD_FREQUENCY)
			{
				MessageBox.Show("Your hardware does not support data sampling and will not be able to acquire new data.", "Please note", MessageBoxButtons.OK);
				return false;
			}
			// Any other status also returns false, without a message.
			return false;
		}

		private void DoControlDisplay()
		{
			// The single place that turns FormDisplay.control into visible panels, the menu check,
			// the lock image and the timer state.
			switch( _mainsetup.FormDisplay.control )
			{
				// Pinned open: the full panel shows and the timer is off, so it never auto-hides.
				case TOOLSSTATUS.LOCKED:
					panelcontrol1.Visible=false;
					panelcontrol.Visible=true;
					mnucontrol.Checked=true;
					control=true;
					controltimer.Enabled=false;
					btncontrollock.ImageIndex = 2;
					break;

				// Hidden to the side tab. The count of 2 makes any later display from here fold
				// back after about one second of 500 ms ticks.
				case TOOLSSTATUS.UNLOCKED:
					panelcontrol.Visible=false;
					panelcontrol1.Visible=true;
					controltimer.Enabled=true;
					mnucontrol.Checked=true;
					control=false;
					controltimer.Enabled=true;
					controlcount = 2;
					btncontrollock.ImageIndex = 1;
					break;

				// CLOSED hides both the panel and its tab.
				default:
					controltimer.Enabled=false;
					panelcontrol.Visible=false;
					panelcontrol1.Visible=false;
					mnucontrol.Checked=false;
					break;
			}
		}

		private bool ConfigText()
		{
			// Guarded because the per-channel rate divides by the channel count.
			if(_mainsetup.ChartDisplay.ActiveChan > 0)
			{
				// With freq 100000 and 2 channels, 1000000 / 50000 gives 20 uSec per sample.
				_intTpd = (int)(1000000.0 / (_mainsetup.dev.freq / _mainsetup.ChartDisplay.ActiveChan));
				// The value is whole microseconds, because of the int cast.
				_strTpd = _intTpd.ToString() + "uSec" ;
			}
			return true ;
		}

		/// <summary>
		/// Only shows or hides charts from the _chartmode bits. The charts themselves are filled at
		/// the next tick or file read.
		/// </summary>
		private void UpdateDisplay()
		{

			if ((_chartmode & CHARTMODE.FFT) == 0) 
			{
				// Both spectrum charts follow the FFT bit together.
				chartFFT.Visible = false;
				filterchartFFT.Visible = false;
			}
			else
			{
				chartFFT.Visible = true;
				filterchartFFT.Visible = true;
			}

			if((_chartmode & CHARTMODE.FILTER)== CHARTMODE.FILTER)
			{
				// Expanding Panel2 shows the filtered charts beside the main ones.
				splitContainer1.Panel2Collapsed=false;
			}
			else
			{
				splitContainer1.Panel2Collapsed=true;
			}
			ConfigText();
		}
		
		private void GetAuto()
		{
			// Average
			int i;
			// Both extremes start from the first value, so a buffer whose first-channel samples
			// are all equal gives that value as the trigger.
			int hvalue = _data[0], lvalue = _data[0];

			// Scans the first channel over half a chart width and sets the trigger midway between
			// its extremes. A minimum of -2000000 and a maximum of 3000000 give 500000, or 0.5 V.
			for(i = 0; i < _mainsetup.ChartDisplay.Width/2; ++i)
			{
				if(_data[i * _mainsetup.ChartDisplay.ActiveChan] > hvalue) hvalue = _data[i * _mainsetup.ChartDisplay.ActiveChan];
				if(_data[i * _mainsetup.ChartDisplay.ActiveChan] < lvalue) lvalue = _data[i * _mainsetup.ChartDisplay.ActiveChan];
			}
			_vtrig = (lvalue + hvalue)/2;
			// Setting the control raises ValueChanged, which sets _vtrig again from the same
			// value.
			trigger.Value = (decimal)(_vtrig/1000000.0);

			// Auto trigger is one-shot and runs again only after the next Auto click.
			_auto= false;
		}

		/// <summary>
		/// Forwards the save request to HardwareManager only when stat is true. With false nothing
		/// is sent.
		/// </summary>
		public void SaveDatatoDisk(bool stat, int mode, string filename)
		{
			// Disk read and write commands use strings
			char []chr = filename.ToCharArray();

			if(stat)
			{
				m_hardware.SavetoDisk(stat, mode, chr);
			}
		}

		public void OpenDatafile(string name)
		{
			// Kept for btnStart_Click, which in block mode passes the same name to
			// ADOpenStreamFile.
			_ch_datafilename = name.ToCharArray();
			// Append Data checked gives mode 1, otherwise 0.
			if(mnuModeAppend.Checked) 
				_datafilemode = 1;
			else
				_datafilemode = 0;

			_datafilesave = true;
			// Turns recording on in HardwareManager now, so a continuous run started afterward is
			// written to this file.
			m_hardware.SavetoDisk(_datafilesave, _datafilemode, _ch_datafilename);
		}

		public void CloseDatafile()
		{
			// Saving is switched off with false, and the call still needs a name array.
			char []ch = new char[1];
			ch[0] = '0';
			m_hardware.SavetoDisk(false, 0 , ch);
		}

		private void BuildCheckedlistbox()
		{
			// Cleared first so a reload never leaves entries for channels that are no longer
			// active.
			checkedListBox1.Items.Clear();
			for(int i=0; i<_mainsetup.ChartDisplay.ActiveChan; ++i)
			{
				// Labels show the device channel number, so with channels 0 and 3 enabled the
				// entries read "Channel 0" and "Channel 3" at list positions 0 and 1.
				checkedListBox1.Items.Add("Channel " + _mainsetup.ChartDisplay.channel[i].ToString());
				// Checking each item raises ItemCheck, which makes that channel visible on all
				// four charts.
				checkedListBox1.SetItemCheckState(i, CheckState.Checked);
			}
		}
	}
}
