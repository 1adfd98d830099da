/*
 * Plots several channels of samples as line graphs in a Windows Forms control. Samples go in
 * through the AddData overloads and are stored in per-channel buffers written at _head and counted
 * by _size. Two sets of ranges are kept: the configured limits in _setup, and the view window
 * _minx.._maxx / _miny.._maxy, which zooming and panning with the mouse can move away from those
 * limits. A repaint runs UpdateChart, which recomputes the pixel scales, then RenderBackground,
 * which draws the grid bitmap, then paint_Graph, which copies that bitmap and draws the curves,
 * and last DrawScreen, which copies the result to the screen. paint_Text fills the margins around
 * the plot with labels and captions. Save, Print and PrintPreview copy the on-screen pixels to the
 * clipboard and read that image back to write or print it.
 */
namespace DrabeTo
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Globalization;

	public class Chart : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Upper limit on stored samples per channel; it sizes _Xvalue and each channel buffer, and
        /// the float AddData overloads empty the buffers when _size reaches it.
        /// </summary>
        const int FIFOMAX = 100000;

        /// <summary>
        /// One entry per channel, created by InitChannels; the sample at position k of channel j is
        /// read as _databuffer[j].buffer[k].
        /// </summary>
        CHANNELDATA[] _databuffer;
        /// <summary>
        /// X coordinates used in XScope mode, filled by the double AddData overload at the same
        /// positions as the channel samples.
        /// </summary>
        double[] _Xvalue = new double[FIFOMAX];
        /// <summary>
        /// Plot area in pixels (control size minus the margins), set by UpdateChart and used for
        /// the grid bitmap and for label placement.
        /// </summary>
        double _width, _height;
        /// <summary>
        /// Configured state: Y and X limits, chart width, margins, colours, captions, visibility
        /// and mode; the public properties read and write it.
        /// </summary>
        CHART _setup = new CHART(32);

        /// <summary>
        /// _head is the next write position, _tail is added to the position when samples are read,
        /// and _size counts stored samples; ResetFIFO sets all three to 0.
        /// </summary>
        int _head, _tail, _size;
        /// <summary>
        /// Pixels per data unit on each axis; for example a 440-pixel plot showing X from 0 to 1000
        /// gives _xdiv 0.44.
        /// </summary>
        double _xdiv, _ydiv;

        /// <summary>
        /// Data coordinates of the mouse press (start) and of the release or current drag point
        /// (stop).
        /// </summary>
        int _zoomstartx, _zoomstopx;
        float _zoomstarty, _zoomstopy;
        /// <summary>
        /// True once the user has zoomed or panned; while set, the MaxX and MinX setters change
        /// only _setup and leave the view window as it is.
        /// </summary>
        bool _zoom;
        /// <summary>
        /// View window actually drawn; it starts as a copy of the _setup limits and is replaced by
        /// mouse zoom, pan and the property setters.
        /// </summary>
        int _minx, _maxx;
        float _miny, _maxy;
        /// <summary>
        /// Set while the right button is held; OnMouseMove pans the view only while it is true.
        /// </summary>
        bool _drag;
        /// <summary>
        /// Position in _Xvalue of the X value printed at the top-left of the plot in XScope mode.
        /// </summary>
        int _mousepos;

        // background image
        System.Drawing.Bitmap _backImage;
        // Print object.
        System.Drawing.Printing.PrintDocument printDocument;


		#region Consttructor/Destructor
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The view window starts as the configured limits, so the first paint shows the configured
		/// range.
		/// </summary>
		public Chart()
		{
			_maxx = _setup.maxx;
			_minx = _setup.minx;
			_maxy = _setup.maxy;
			_miny = _setup.miny;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        bool _draw = false;
        /// <summary>
        /// A move clears _draw; MoveDone sets it again.
        /// </summary>
        protected override void OnMove(EventArgs e)
        {
            _draw = false;
      	    base.OnMove(e);
        }

        public void MoveDone(bool d)
        {
            _draw = true;
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not from the finalizer
            // path.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }


		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            //
            // Chart
            //

            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "Chart";
            this.Size = new System.Drawing.Size(520, 288);
        }
		#endregion

        #region Print Chart
        /// <summary>
        /// Captures the control to the clipboard first, then, once the user confirms a file name,
        /// reads that bitmap back and writes it; a failure in any step shows an error box.
        /// </summary>
        public void Save()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            try
            {
                // Capture screen.
                CaptureToClipboard();
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\WV2";
                saveFileDialog.Filter = "Bitmap|*.bmp";
                saveFileDialog.DefaultExt = "bmp";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Bitmap image;
                    // Reads back the image placed there by CaptureToClipboard, converting to a
                    // bitmap if needed.
                    image = (Bitmap)System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Bitmap, true);
                    image.Save(saveFileDialog.FileName);
                    image.Dispose();
                }
            }
            catch
            {
                // Reached on failure of the capture, the clipboard read or the file write; a
                // cancelled dialog simply skips the save.
                MessageBox.Show(this, "Fail to save image", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The dialog is disposed whether the save succeeded, failed or was cancelled.
                saveFileDialog.Dispose();
            }
        }

        /// <summary>
        /// Send current chart image to a user-specified printer.
        /// </summary>
        public void Print()
        {
            // Captures the screen to the clipboard before the dialog, because
            // printDocument_PrintPage draws the clipboard image, not the live chart.
            PrintDialog printDialog = new PrintDialog();
            try
            {
                // Capture screen.
                CaptureToClipboard();
                // Configure print document.
                printDocument.DefaultPageSettings.Landscape = true;
                // Use already-defined print document object.
                printDialog.Document = printDocument;
                // Display print dialog.
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // Print specified document.
                    printDocument.Print();
                }
            }
            catch
            {
                MessageBox.Show(this, "Fail to print image", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                printDialog.Dispose();
            }
        }

        /// <summary>
        /// Preview in a dialog box how the current chart will look when printed.
        /// </summary>
        public void PrintPreview()
        {
            // The preview dialog also raises PrintPage to render its pages, so the clipboard must
            // hold the capture before ShowDialog.
            PrintPreviewDialog ppd = new PrintPreviewDialog();
            try
            {
                // Capture screen.
                CaptureToClipboard();
                // Configure print document.
                printDocument.DefaultPageSettings.Landscape = true;
                // Associate document with preview dialog.
                ppd.Document = printDocument;
                // Display preview dialog.
                ppd.ShowDialog();
            }
            catch
            {
                MessageBox.Show(this, "Fail to print image", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ppd.Dispose();
            }
        }

        /// <summary>
        /// Capture current chart.
        /// </summary>
        private void CaptureToClipboard()
        {
            // Copies the control's on-screen pixels, margins included, into a bitmap of the
            // control's current size with a SRCCOPY BitBlt, then puts that bitmap on the
            // clipboard.
            Graphics hdcSrc = this.CreateGraphics();
            Bitmap image = new Bitmap(Width, Height);
            Graphics hdcDest = Graphics.FromImage(image);
            try
            {
                IntPtr hdcSrcPtr = hdcSrc.GetHdc();
                IntPtr hdcDestPtr = hdcDest.GetHdc();
                Win32Support.BitBlt(hdcDestPtr, 0, 0, this.Width, this.Height, hdcSrcPtr, 0, 0, Win32Support.TernaryRasterOperations.SRCCOPY);
                // Each device context is released before its Graphics object is used again or
                // disposed.
                hdcSrc.ReleaseHdc(hdcSrcPtr);
                hdcDest.ReleaseHdc(hdcDestPtr);
                // With the copy flag true the clipboard keeps the data after this program exits,
                // and the local bitmap is disposed next.
                Clipboard.SetDataObject(image, true);
                image.Dispose(); hdcSrc.Dispose(); hdcDest.Dispose();
            }
            catch
            {
                image.Dispose(); hdcSrc.Dispose(); hdcDest.Dispose();
                // Rethrown after cleanup so Save, Print and PrintPreview show their error message.
                throw;
            }
        }

        /// <summary>
        /// Provide content for each printed page of current document.
        /// </summary>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Draws the clipboard bitmap at the page origin at its own size; HasMorePages is not
            // set, so one page is printed.
            Bitmap image = (Bitmap)System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Bitmap, true);
            try
            {
                e.Graphics.DrawImage(image, 0, 0);                
                image.Dispose();
            }
            catch
            {
                image.Dispose();
            }
        }
        #endregion

        #region Chart Properties
		/// <summary>
		/// Setting a Max below the current Min puts Max one unit above Min: with Min 10, setting 5
		/// gives Max 11. The view maximum follows at once, even while zoomed.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display Max")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public float Max
		{
			get {return _setup.maxy;}
			set {if(value < _setup.miny) 
					_setup.maxy = _setup.miny + 1;
				else
					_setup.maxy = value;
				_maxy = _setup.maxy;
			}
		}
		/// <summary>
		/// Setting a Min above the current Max puts Min one unit below Max: with Max 100, setting
		/// 150 gives Min 99. The view minimum follows at once.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display Min")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public float Min
		{ 
			get {return _setup.miny;}
			set {if(value > _setup.maxy) 
					_setup.miny = _setup.maxy - 1;
				else
					_setup.miny = value;
				_miny = _setup.miny;
			}
		}
		/// <summary>
		/// Keeps MinX fixed and moves MaxX to MinX plus the width; only the view maximum is
		/// updated, and this happens even while zoomed.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display Width")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public int ChartWidth
		{ 
			get {return _setup.chartwidth;}
			set {_setup.chartwidth = value; 
				 _setup.maxx = _setup.minx + value;
				_maxx = _setup.maxx;
			}
		}

		/// <summary>
		/// With AutoScaleWidth on, the width follows (MinX 0, set 500: width 500); otherwise the
		/// width is kept and MinX shifts (width 200, set 500: MinX 300).
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display MaxX")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public int MaxX
		{ 
			get {return _setup.maxx;}
			set {
                _setup.maxx = value;
                if (_setup.autosizewidth == true)
                    _setup.chartwidth = _setup.maxx - _setup.minx;
                else
                    _setup.minx = _setup.maxx - _setup.chartwidth;

                // The view is left alone while zoomed, so data arriving in Scope mode does not
                // undo the user's zoom.
                if (_zoom == false)
                {
                    _maxx = _setup.maxx;
                    _minx = _setup.minx;
                }
			}
		}
		/// <summary>
		/// Mirrors MaxX: with AutoScaleWidth off and width 200, setting MinX to 50 moves MaxX to
		/// 250.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display MinX")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public int MinX
		{ 
			get {return _setup.minx;}
			set {
                _setup.minx = value;
                if (_setup.autosizewidth == true)
                    _setup.chartwidth = _setup.maxx - _setup.minx;
                else
                    _setup.maxx = _setup.minx + _setup.chartwidth;

                if (_zoom == false)
                {
                    _minx = _setup.minx;
                    _maxx = _setup.maxx;
                }
			}
		}

		/// <summary>
		/// Title drawn centred in the top margin by paint_Text.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart Caption")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public string Caption
		{ 
			get {return _setup.title;}
			set {_setup.title = value;}
		}
		/// <summary>
		/// An empty caption centres the X labels vertically in the bottom margin; otherwise they
		/// sit 3 pixels from its top and the caption goes below them.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart X-Caption")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public string XCaption
		{ 
			get {return _setup.XCaption;}
			set {_setup.XCaption = value;}
		}
		/// <summary>
		/// Drawn vertically in the left margin; an empty caption centres the Y labels in that
		/// margin, otherwise they are right-aligned 3 pixels from the plot.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart Y-Caption")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public string YCaption
		{ 
			get {return _setup.YCaption;}
			set {_setup.YCaption = value;}
		}

		/// <summary>
		/// Width of the left margin: the plot and its transform start this far from the left edge,
		/// and the Y label strip is this wide.
		/// </summary>
		[Category("Appearance")]
		[Description("Left Space")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public int LeftSpace
		{ 
			get {return _setup.leftspace;}
			set	{_setup.leftspace = value;}
		}

		/// <summary>
		/// Height of the bottom strip holding the X labels and the X caption.
		/// </summary>
		[Category("Appearance")]
		[Description("Bottom Space")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public int BottomSpace
		{ 
			get {return _setup.bottomspace;}
			set	{_setup.bottomspace = value;}
		}

		/// <summary>
		/// Colour of the dashed grid lines and centre ticks drawn by RenderBackground.
		/// </summary>
		[Category("Appearance")]
		[Description("Grid Color")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public System.Drawing.Color GridColor
		{
			get {return _setup.bordercolor;}
			set	{_setup.bordercolor = value;}
		}
		/// <summary>
		/// Fill colour of the four margin strips painted by paint_Text, separate from the control's
		/// own BackColor.
		/// </summary>
		[Category("Appearance")]
		[Description("Back Color")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public System.Drawing.Color Back_Color
		{
			get {return _setup.backcolor;}
			set	{_setup.backcolor = value;}
		}
		/// <summary>
		/// Fill colour of the plot area in the grid bitmap.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart Back Color")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public System.Drawing.Color ChartBackColor
		{
			get {return _setup.chartbackcolor;}
			set	{_setup.chartbackcolor = value;}
		}
		
		/// <summary>
		/// When on, the AddData overloads widen the Y limits to 5 units past any sample that falls
		/// outside them.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display auto scale")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public bool AutoScale
		{
			get {return _setup.autosize;}
			set	{_setup.autosize = value;}
		}
		/// <summary>
		/// When on, MinX and MaxX change the chart width instead of shifting the window, and the
		/// double AddData overload sets the X limits from its X values.
		/// </summary>
		[Category("Appearance")]
		[Description("Chart display auto scale width")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public bool AutoScaleWidth
		{
			get {return _setup.autosizewidth;}
			set	{_setup.autosizewidth = value;}
		}
		
		/// <summary>
		/// Scope slides a window of ChartWidth samples as data arrives; XScope plots against stored
		/// X values and is forced by the double AddData overload.
		/// </summary>
		[Category("Update")]
		[Description("Chart data update mode")]
		[Browsable(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		public MODE Mode
		{
			get {return _setup.mode;}
			set	{_setup.mode = value;}
		}
		#endregion

        #region Draw
        /// <summary>
        /// Once the window exists, a resize repaints the margins and the plot at the new size
        /// straight away.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Before the control has its window only the plot bitmaps are rebuilt: CreateGraphics
            // would make the window early, outside its parent, and Mono never moves it into it.
            if (!IsHandleCreated)
            {
                // Uses the same 50-pixel minimum as DrawOuter and Draw, so the plot bitmaps are
                // never built for a tiny control.
                if (Width >= 50 && Height >= 50)
                {
                    UpdateChart();
                    RenderBackground();
                }
                return;
            }
            using (Graphics screen = this.CreateGraphics())
                DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
            Draw();
        }

        /// <summary>
        /// Recomputes the scales, rebuilds the grid bitmap and repaints the margin labels; the
        /// curves are drawn separately by Draw or DrawScreen. UpdateChart must come first because
        /// RenderBackground sizes its bitmap from _width and _height.
        /// </summary>
        private void DrawOuter(PaintEventArgs e)
        {
            if (Width < 50 || Height < 50)
                return;
            UpdateChart();
            paint_Border(e);
            RenderBackground();
            paint_Text(e);
            // The event arguments are disposed here, including those handed in by OnPaint.
            e.Dispose();
        }

        /// <summary>
        /// Replaces the cached screen Graphics with a new one translated by the left and top
        /// margins, so plot coordinate (0,0) lands on the plot's top-left corner. It then redraws
        /// the curves into _lines and copies them to the screen.
        /// </summary>
        private void Draw()
        {
            if (this.Width < 50 || this.Height < 50)
                return;
            if (_chartgraphic != null)
                _chartgraphic.Dispose();
            _chartgraphic = CreateGraphics();

            // Set the first transformation
            Matrix MyMatrix_1 = new Matrix(
                1, 0, 0, 1, _setup.leftspace, _setup.topspace);

            // create transformations
            _chartgraphic.Transform = MyMatrix_1;
            MyMatrix_1.Dispose();
            paint_Graph(_chartgraphic);
            DrawScreen();
        }

        /// <summary>
        /// Example: Width 520 with left and right margins of 60 and 20 gives a 440-pixel plot; a
        /// view from 0 to 1000 then gives _xdiv 0.44. A Y range of -10 to 10 over a 218-pixel plot
        /// gives _ydiv 10.9.
        /// </summary>
        private void UpdateChart()
        {
            _width = Width - (_setup.leftspace + _setup.rightspace);
            _height = Height - (_setup.topspace + _setup.bottomspace);
            _xdiv = _width / (_maxx - _minx);
            double range = _maxy - _miny;
            _ydiv = _height / range;
        }
        #endregion

        /// <summary>
        /// Screen Graphics kept between calls with the margin translation applied; Draw disposes
        /// and recreates it.
        /// </summary>
        Graphics _chartgraphic;
        /// <summary>
        /// Grid plus curves in plot coordinates, rebuilt by paint_Graph and copied to the screen by
        /// DrawScreen.
        /// </summary>
        Bitmap _lines;
        /// <summary>
        /// Repaints the margins from the arguments, then copies the cached curve bitmap; the curves
        /// themselves are not redrawn here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawOuter(e);
            DrawScreen();
        }

        private void RenderBackground()
        {
            // Create background image.
            int i;
            double divx;
            // Picks the number of vertical grid divisions from _maxx: below 1000 gives 10, above
            // 1000 and below 10000 gives 8, and anything else, 1000 itself included, gives 7.
            // paint_Text makes the same choice so its X labels line up with these lines.
            if (_maxx < 1000)
                divx = 10;
            else if (_maxx > 1000 && _maxx < 10000)
                divx = 8;
            else
                divx = 7;

            Point p1, p2;
            SolidBrush backbrush = new SolidBrush(_setup.chartbackcolor);
            Pen borderpen = new Pen(_setup.bordercolor, 1);

            if (_backImage != null)
                _backImage.Dispose();
            // Two extra pixels each way so lines drawn at x = _width and y = _height still fit
            // inside the bitmap.
            _backImage = new Bitmap((int)_width + 2, (int)_height + 2);
            Graphics g = Graphics.FromImage(_backImage);

            // Only the plot area is filled; the extra two-pixel edge stays transparent.
            g.FillRectangle(backbrush, 0, 0, (int)(_width), (int)(_height));

            //draw the dashed vertical and horizontal grid lines
            borderpen.DashStyle = DashStyle.Dash;
            // divx + 1 lines cover both edges: with divx 8 and a 400-pixel plot they fall at x =
            // 0, 50, ..., 400.
            for (i = 0; i < divx + 1; i++)
            {
                p1 = new Point((int)((_width) / divx * i), 0);
                p2 = new Point((int)((_width) / divx * i), (int)(_height));
                g.DrawLine(borderpen, p1, p2);
            }
            // The horizontal lines sit at tenths, on the eleven Y labels of paint_Text.
            for (i = 0; i < 11; i++)
            {
                p1 = new Point(0, (int)((_height) / 10 * i));
                p2 = new Point((int)(_width), (int)((_height) / 10 * i));
                g.DrawLine(borderpen, p1, p2);
            }
            borderpen.DashStyle = DashStyle.Solid;
            // Fifty short solid ticks across the horizontal centre line, reaching 0.4 percent of
            // the height above and below it (about 1 pixel for a 250-pixel plot).
            for (i = 0; i < 50; i++)
            {
                p1 = new Point((int)((_width) / 50 * i), (int)(_height / 2 - 2*(_height)/500));
                p2 = new Point((int)((_width) / 50 * i), (int)(_height / 2 + 2 * (_height) / 500));
                g.DrawLine(borderpen, p1, p2);
            }
            // The same fifty ticks along the vertical centre line, sized from the width.
            for (i = 0; i < 50; i++)
            {
                p1 = new Point((int)((_width )/2 - 2 * (_width)/500) , (int)((_height) / 50 * i ));
                p2 = new Point((int)((_width )/ 2 + 2 * (_width)/500) , (int)((_height) / 50 * i ));
                g.DrawLine(borderpen, p1, p2);
            }
            borderpen.Dispose();
            backbrush.Dispose();
            g.Dispose();
        }

        private void paint_Background(Graphics g)
        {
            if (g == null)
            {
            }
        }

        /// <summary>
        /// Needs _backImage from RenderBackground, because the curves are drawn onto a clone of it.
        /// Screen Y is (_maxy - value) * _ydiv: with a view from 0 to 10 and _ydiv 20, the value 7
        /// lands at y = 60.
        /// </summary>
        private void paint_Graph(Graphics e)
        {
            if (e == null)
                return;
            int i, j;
            Point p1, p2;
            // A non-overridden en-US format with no decimals, so "N" prints 12345.6 as "12,346".
            NumberFormatInfo f = new CultureInfo("en-US", false).NumberFormat;
            f.NumberDecimalDigits = 0;
            Point MousePoint;
            StringFormat stringFormat = new StringFormat();
            SolidBrush forebrush = new SolidBrush(ForeColor);

            if (_lines != null)
                _lines.Dispose();
            _lines = (Bitmap)_backImage.Clone();
            Graphics g = Graphics.FromImage(_lines);

            Pen borderpen = new Pen(Color.Black, 1);
            // With one stored sample, a point is drawn at x = 0 for the sample just written at
            // _head - 1.
            if (_size == 1)
            {
                for (j = 0; j < _setup.numchan; j++)
                {
                    p1 = new Point(0, (int)((_maxy - _miny - (_databuffer[j].buffer[_head - 1] - _miny)) * _ydiv));
                    p2 = p1;
                    borderpen.Color = _setup.chancolor[j];
                    g.DrawLine(borderpen, p1, p2);
                }
            }
            else if(_size > 1)
            {
                // In XScope mode each sample's X comes from _Xvalue, mapped as (x - _minx) *
                // _xdiv: with _minx 100 and _xdiv 2, x = 150 lands at 100 pixels.
                if (_setup.mode == MODE.XScope)
                {
                    for (i = 0; i < _size - 1; i++)
                    {
                        for (j = 0; j < _setup.numchan; j++)
                        {
                            if (_setup.visible[j] == true)
                            {
                                p1 = new Point((int)((_Xvalue[i] - _minx) * _xdiv),
                                    (int)((_maxy - _miny - (_databuffer[j].buffer[_tail + i] - _miny)) * _ydiv));
                                p2 = new Point((int)((_Xvalue[i + 1] - _minx) * _xdiv),
                                    (int)((_maxy - _miny - (_databuffer[j].buffer[_tail + i + 1] - _miny)) * _ydiv));
                                borderpen.Color = _setup.chancolor[j];
                                g.DrawLine(borderpen, p1, p2);
                            }
                        }
                        // Prints the X value at _mousepos just inside the top-left corner of the
                        // plot.
                        MousePoint = new Point(2, 2);
                        g.DrawString(_Xvalue[_mousepos].ToString("N", f), Font, forebrush, MousePoint, stringFormat);
                    }
                }
                else
                {
                    // In the other modes a sample's position is its X coordinate. Segments run
                    // from the left edge of the view to the right edge, stopping at the last
                    // stored pair. A negative _minx starts at sample 0: with _minx -50 the first
                    // segment begins 50 * _xdiv pixels in.
                    for (i = _minx; i < _maxx - 1 && i < _size - 1; i++)
                    {
                        if (i < 0)
                            i = 0;
                        for (j = 0; j < _setup.numchan; j++)
                        {
                            if (_setup.visible[j] == true)
                            {
                                p1 = new Point((int)((i - _minx) * _xdiv), (int)((_maxy - _miny - (_databuffer[j].buffer[_tail + i] - _miny)) * _ydiv));
                                p2 = new Point((int)((i + 1 - _minx) * _xdiv), (int)((_maxy - _miny - (_databuffer[j].buffer[_tail + i + 1] - _miny)) * _ydiv));
                                borderpen.Color = _setup.chancolor[j];
                                g.DrawLine(borderpen, p1, p2);
                            }
                        }
                    }
                }
            }
            stringFormat.Dispose();
            g.Dispose();
            borderpen.Dispose();
            forebrush.Dispose();
        }

        /// <summary>
        /// If nothing has been drawn yet, Draw creates the cached Graphics and _lines first; the
        /// bitmap is then copied at the translated origin.
        /// </summary>
        private void DrawScreen()
        {
            if (_chartgraphic == null)
                Draw();
            _chartgraphic.DrawImage(_lines, new System.Drawing.Point(0, 0));
        }

        private void paint_Border(PaintEventArgs e)
        {
            if (e == null)
                return;
            if (e.Graphics == null)
                return;
            Pen borderPen = new Pen(_setup.outerbordercolor, 4);

            borderPen.Dispose();

        }

        /// <summary>
        /// Paints the right, top, bottom and left margin strips in that order. Each is drawn on its
        /// own bitmap filled with Back_Color and then copied to the control. The full-height left
        /// strip comes last and covers the left ends of the top and bottom strips.
        /// </summary>
        private void paint_Text(PaintEventArgs e)
        {
            int i, y = 0;
            double divx;
            if (_maxx < 1000)
                divx = 10;
            else if (_maxx > 1000 && _maxx < 10000)
                divx = 8;
            else
                divx = 7;

            if (e == null)
                return;
            if (e.Graphics == null)
                return;
            
            String str;
            Rectangle rect;    // Initialize rectangle structure.
            Graphics g;
            SolidBrush stringbBrush = new SolidBrush(_setup.backcolor);
            Bitmap out_image;
            NumberFormatInfo f = new CultureInfo("en-US", false).NumberFormat;
            SizeF size;
            Point locate;
            StringFormat stringFormat = new StringFormat();
            Font labelfont = new Font(Font.FontFamily, 8);
            SolidBrush forebrush = new SolidBrush(ForeColor);

            out_image = new Bitmap(_setup.rightspace, Height);
            g = Graphics.FromImage(out_image);
            rect = new Rectangle(0, 0, _setup.rightspace, Height);
            g.FillRectangle(stringbBrush, rect);
            // Placed two pixels past the plot's right edge, leaving the grid bitmap's extra two
            // columns visible.
            e.Graphics.DrawImage(out_image, new System.Drawing.Point(Width - (_setup.rightspace - 2), 0));
            g.Dispose();
            out_image.Dispose();
            
            out_image = new Bitmap(Width, _setup.topspace);
            g = Graphics.FromImage(out_image);
            rect = new Rectangle(0, 0, Width, _setup.topspace);
            g.FillRectangle(stringbBrush, rect);
            size = txt_Size(e.Graphics, _setup.title, Font);
            // Title centred in both directions within the top margin.
            locate = new Point((int)((Width - size.Width) / 2), (int)((_setup.topspace - size.Height) / 2));
            g.DrawString(_setup.title, Font, forebrush, locate, stringFormat);
            e.Graphics.DrawImage(out_image, new System.Drawing.Point(0, 0));
            g.Dispose();
            out_image.Dispose();


            out_image = new Bitmap(Width, _setup.bottomspace);
            g = Graphics.FromImage(out_image);
            rect = new Rectangle(0, 0, Width, _setup.bottomspace);
            g.FillRectangle(stringbBrush, rect);

            f.NumberDecimalDigits = 0;
            for (i = 0; i < divx + 1; i++)
            {
                // Label values split the view evenly: a view from 0 to 500 with 10 divisions gives
                // 0, 50, ..., 500. The first label is left-aligned at the plot edge and the others
                // are centred on their grid line.
                str = ((((_maxx - _minx) / divx) * i) + _minx).ToString("N", f);
                size = txt_Size(e.Graphics,str, labelfont);
                if (_setup.XCaption == "")
                    y = (int)((_setup.bottomspace - size.Height) / 2);
                else
                    y =3;
                if (i == 0)
                    locate = new Point(_setup.leftspace, y);
                else
                    locate = new Point((int)(_width * (i / divx) + _setup.leftspace - size.Width / 2), y);
                g.DrawString(str, labelfont, forebrush, locate, stringFormat);
            }

            size = txt_Size(e.Graphics, _setup.XCaption, Font);
            // Uses the last label's y: with a caption, y is 3, so the caption's bottom sits 3
            // pixels above the bottom of the strip.
            locate = new Point((int)((_width / 2) + _setup.leftspace - size.Width / 2), (int)(_setup.bottomspace - (y + size.Height)));
            g.DrawString(_setup.XCaption, Font, forebrush, locate, stringFormat);
            // Placed two pixels below the plot's bottom edge, matching the right strip's offset.
            e.Graphics.DrawImage(out_image, new System.Drawing.Point(0, (Height - (_setup.bottomspace - 2))));
            g.Dispose();
            out_image.Dispose();

            out_image = new Bitmap(_setup.leftspace, Height);
            g = Graphics.FromImage(out_image);
            rect = new Rectangle(0, 0, _setup.leftspace, Height);
            g.FillRectangle(stringbBrush, rect);
            // Decimals follow the Y range: below 0.1 gives 4, below 1 gives 3, below 2 gives 2,
            // otherwise 1. A range of 0.5 prints labels such as "0.250".
            if(_maxy - _miny < 0.1)
                f.NumberDecimalDigits = 4;
            else if(_maxy - _miny < 1)
                f.NumberDecimalDigits = 3;
            else if(_maxy - _miny < 2)
                f.NumberDecimalDigits = 2;
            else
                f.NumberDecimalDigits = 1;
            for (i = 0; i < 11; i++)
            {
                // Runs top to bottom, from _maxy at i = 0 to _miny at i = 10; a range of 0 to 100
                // gives 100, 90, ..., 0, each centred vertically on its grid line, offset by the
                // top margin.
                str = ((_miny + ((_maxy - _miny) / 10.0) * (10 - i)).ToString("N", f));
                size = txt_Size(e.Graphics, str, labelfont);
                // Here y holds the horizontal position inside the left strip.
                if (_setup.YCaption == "")
                    y = (int)((_setup.leftspace - size.Width) / 2);
                else
                    y = (int)(_setup.leftspace - size.Width - 3);
                locate = new Point(y, (int)(_height * (i / 10.0) + _setup.topspace - size.Height / 2));
                g.DrawString(str, labelfont, forebrush, locate, stringFormat);
            }

            size = txt_Size(e.Graphics, _setup.YCaption, Font);
            // The caption is drawn vertically, so its measured width is its length along the axis;
            // it is centred on the plot's height, 1 pixel from the left edge.
            locate = new Point(1, (int)((_height / 2) + _setup.topspace - size.Width / 2));
            stringFormat.FormatFlags = StringFormatFlags.DirectionVertical;
            g.DrawString(_setup.YCaption, Font, forebrush, locate, stringFormat);

            e.Graphics.DrawImage(out_image, new System.Drawing.Point(0, 0));
            stringbBrush.Dispose();
            forebrush.Dispose();
            labelfont.Dispose();
            stringFormat.Dispose();
            g.Dispose();
            out_image.Dispose();
        }
        
        #region Public functions

        /// <summary>
        /// Copies the first numchan colours, so the array must hold at least that many; before
        /// InitChannels sets numchan it does nothing.
        /// </summary>
        public void SetColor(Color[] color)
        {
            if (_setup.numchan > 0)
            {
                for (int i = 0; i < _setup.numchan; i++)
                {
                    _setup.chancolor[i] = color[i];
                }
            }
        }

        /// <summary>
        /// count is the channel index; hidden channels are skipped when more than one sample is
        /// drawn.
        /// </summary>
        public void SetVisible(int count, bool state)
        {
            _setup.visible[count] = state;
        }

        private void ResetFIFO()
        {
            _head = 0;
            _tail = 0;
            _size = 0;
        }

        /// <summary>
        /// Sets the channel count and colours and allocates a fresh FIFOMAX-sized buffer per
        /// channel; stored data is discarded and the positions reset. color must have at least size
        /// entries.
        /// </summary>
        public void InitChannels(int size, Color[] color)
        {
            if (_databuffer != null)
            {
                _databuffer = null;
            }

            _setup.numchan = size;
            _databuffer = new CHANNELDATA[size];
            for (int i = 0; i < size; i++)
            {
                _setup.chancolor[i] = color[i];
                _databuffer[i] = new CHANNELDATA(FIFOMAX);
            }
            ResetFIFO();
        }

        /// <summary>
        /// Empties the buffers and redraws the plot as the bare grid; limits and view are
        /// unchanged.
        /// </summary>
        public void ClearChart()
        {
            ResetFIFO();
            UpdateChart();
            Draw();
        }

        /// <summary>
        /// Replaces all stored data with one full XY set and switches to XScope. Samples are
        /// interleaved as data[channel + sample * numchan]: with 2 channels, channel 1 of sample 3
        /// is data[7].
        /// </summary>
        public void AddData(double[] data, double[] Xvalue, long count)
        {
            if (_setup.numchan < 1)
               return;
            _setup.mode = MODE.XScope;
            ResetFIFO();
            if (_setup.autosize == true)
            {
                // Seeds both limits at the first value through the clamping setters. From 0..100
                // with a first value of -30, Max becomes Min + 1 = 1 and Min becomes -30.
                Max = (int)data[0];
                Min = (int)data[0];
            }
            if (_setup.autosizewidth == true)
            {
                // MinX is set before MaxX and needs count of at least 1; with AutoScaleWidth on,
                // the chart width is recomputed from the two.
                MinX = (int)Xvalue[0];
                MaxX = (int)(Xvalue[count-1]);
            }
            if (_setup.numchan > 0)
            {
                int i;
                for (int j = 0; j < count; j++)
                {
                    // _head equals j here, so this copies Xvalue[j] into the same position.
                    _Xvalue[_head] = Xvalue[_head];
                    for (i = 0; i < _setup.numchan; i++)
                    {
                        if (_setup.autosize == true)
                        {
                            // Widening uses the setters, so the view follows; a sample of 57.8
                            // over a max of 50 gives Max 57 + 5 = 62. Because of the else, one
                            // sample widens at most one side.
                            if (data[i + (j * _setup.numchan)] > _setup.maxy)
                            {
                                Max = (int)data[i + (j * _setup.numchan)] + 5;
                            }
                            else if (data[i + (j * _setup.numchan)] < _setup.miny)
                            {
                                Min = (int)data[i + (j * _setup.numchan)] - 5;
                            }
                        }
                        _databuffer[i].buffer[_head] = (float)data[i + (j * _setup.numchan)];
                    }
                    _size++;
                    _head++;
                }
                // Margins and plot are repainted once, after every sample is stored.
                using (Graphics screen = this.CreateGraphics())
                    DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                Draw();
            }
        }

        /// <summary>
        /// Appends count interleaved samples. In Scope mode a buffer already holding a full chart
        /// width is emptied first, so each sweep starts again from sample 0.
        /// </summary>
        public void AddData(float[] data, int count)
        {
            if (_setup.numchan < 1)
                return;
            UpdateChart();
            if (_setup.mode == MODE.Scope && _size >= _setup.chartwidth)
                ResetFIFO();
            if (_setup.numchan > 0)
            {
                int i;
                for (int j = 0; j < count; j++)
                {
                    for (i = 0; i < _setup.numchan; i++)
                    {
                        if (_setup.autosize == true)
                        {
                            if (data[i + (j * _setup.numchan)] > _setup.maxy)
                            {
                                // Writes _setup directly, skipping the setters' clamps, and
                                // repaints the margins at once; DrawOuter also recomputes the
                                // scales for the new range.
                                _setup.maxy = (int)data[i + (j * _setup.numchan)] + 5;
                                _maxy = _setup.maxy;
                                using (Graphics screen = this.CreateGraphics())
                                    DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                            }
                            else if (data[i + (j * _setup.numchan)] < _setup.miny)
                            {
                                _setup.miny = (int)data[i + (j * _setup.numchan)] - 5;
                                _miny = _setup.miny;
                                using (Graphics screen = this.CreateGraphics())
                                    DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                            }
                        }
                        _databuffer[i].buffer[_head] = data[i + (j * _setup.numchan)];
                    }
                    _size++;
                    _head++;
                    // At FIFOMAX everything is discarded and MinX returns to 0; with
                    // AutoScaleWidth off, MaxX then becomes the chart width.
                    if (_size >= FIFOMAX)
                    {
                        ResetFIFO();
                        MinX = 0;
                    }
                    // Once past the chart width the window slides with the data: with width 200
                    // and _size 201 the limits become 1..201. While zoomed, only _setup moves.
                    if (_setup.mode == MODE.Scope && (_size > _setup.chartwidth))
                    {
                        MaxX = _size;
                        MinX = _size - _setup.chartwidth;
                        using (Graphics screen = this.CreateGraphics())
                            DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                    }
                }
                // One plot redraw per call, after all samples are stored.
                Draw();
            }
        }

        /// <summary>
        /// Appends a single sample per channel, channel i read from data[i]; otherwise it behaves
        /// like the overload above with a count of 1.
        /// </summary>
        public void AddData(float[] data)
        {
            if (_setup.numchan < 1)
                return;
            UpdateChart();
            if (_setup.mode == MODE.Scope && _size >= _setup.chartwidth)
                ResetFIFO();
            if (_setup.numchan > 0)
            {
                for (int i = 0; i < _setup.numchan; i++)
                {
                    if (_setup.autosize == true)
                    {
                        if (data[i] > _setup.maxy)
                        {
                            _setup.maxy = (int)data[i] + 5;
                            _maxy = _setup.maxy;
                            using (Graphics screen = this.CreateGraphics())
                                DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                        }
                        else if (data[i] < _setup.miny)
                        {
                            _setup.miny = (int)data[i] - 5;
                            _miny = _setup.miny;
                            using (Graphics screen = this.CreateGraphics())
                                DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                        }
                    }
                    _databuffer[i].buffer[_head] = data[i];
                }
                _size++;
                _head++;
                if (_size >= FIFOMAX)
                {
                    ResetFIFO();
                    MinX = 0;
                }
                if (_setup.mode == MODE.Scope && (_size > _setup.chartwidth))
                {
                    MaxX = _size;
                    MinX = _size - _setup.chartwidth;
                    using (Graphics screen = this.CreateGraphics())
                        DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
                }
                Draw();
            }
        }
        #endregion        

        #region Private Functions

        /// <summary>
        /// Returns the top-left corner for an nWidth by nHeight box aligned inside rect.
        /// MiddleCenter in a rect at (10,20) sized 100x50 with a 40x10 box gives (40,40); halves
        /// truncate. An alignment not listed gives rect's own corner.
        /// </summary>
        private Point Calculate_LeftEdgeTopEdge(ContentAlignment Alignment, 
            System.Drawing.Rectangle rect, Int32 nWidth, Int32 nHeight)
        {
            Point ret = new Point(0, 0);
            switch (Alignment)
            {
                case ContentAlignment.BottomCenter:
                    ret.X = (rect.Width - nWidth) / 2;
                    ret.Y = rect.Height - nHeight;
                    break;
                case ContentAlignment.BottomLeft:
                    ret.X = 0;
                    ret.Y = rect.Height - nHeight;
                    break;
                case ContentAlignment.BottomRight:
                    ret.X = rect.Width - nWidth;
                    ret.Y = rect.Height - nHeight;
                    break;
                case ContentAlignment.MiddleCenter:
                    ret.X = (rect.Width - nWidth) / 2;
                    ret.Y = (rect.Height - nHeight) / 2;
                    break;
                case ContentAlignment.MiddleLeft:
                    ret.X = 0;
                    ret.Y = (rect.Height - nHeight) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    ret.X = rect.Width - nWidth;
                    ret.Y = (rect.Height - nHeight) / 2;
                    break;
                case ContentAlignment.TopCenter:
                    ret.X = (rect.Width - nWidth) / 2;
                    ret.Y = 0;
                    break;
                case ContentAlignment.TopLeft:
                    ret.X = 0;
                    ret.Y = 0;
                    break;
                case ContentAlignment.TopRight:
                    ret.X = rect.Width - nWidth;
                    ret.Y = 0;
                    break;
            }
            ret.X += rect.Left;
            ret.Y += rect.Top;
            return ret;
        }

        /// <summary>
        /// Measures with the Graphics passed in; paint_Text passes the screen's Graphics while
        /// drawing onto its strip bitmaps.
        /// </summary>
        private SizeF txt_Size(Graphics g, String strText, Font font)
        {
            return g.MeasureString(strText, font);
        }

        /// <summary>
        /// Shade color method creates a lighter or darker color from the 
        ///			provided one by the values provided.
        /// </summary>
        /// 
        /// <param name="SColor">Source color</param>
        /// <param name="RED">(0-256) lighter, (0-(-256)) darker color, which depends on sign</param>
        /// <param name="GREEN">(0-256) lighter, (0-(-256)) darker color, which depends on sign</param>
        /// <param name="BLUE">(0-256) lighter, (0-(-256)) darker color, which depends on sign</param>
        /// 
        /// <returns>Result color</returns>
        private static Color Shade(Color SColor, int RED, int GREEN, int BLUE)
        {
            // Adds each offset to its channel and clamps the result to 0..255: red 200 + 80 gives
            // 255. The result is opaque, whatever the source alpha.
            int r = SColor.R;
            int g = SColor.G;
            int b = SColor.B;

            r = r + RED;
            if (r > 255) r = 255; if (r < 0) r = 0;

            g = g + GREEN;
            if (g > 255) g = 255; if (g < 0) g = 0;

            b = b + BLUE;
            if (b > 255) b = 255; if (b < 0) b = 0;

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Blend method creates a color from the source and destination color provided and 
        ///			the blend value.
        /// </summary>
        /// 
        /// <param name="SColor">Source color</param>
        /// <param name="DColor">Destination color</param>
        /// <param name="Percentage">Percentage, from source to destination, 0-100</param>
        /// 
        /// <returns>Result color</returns>
        private static Color Blend(Color SColor, Color DColor, int Percentage)
        {
            // Linear mix per channel with truncating integer division: from red 0 to red 200 at 25
            // percent gives 50. The result is opaque.
            int r = SColor.R + ((DColor.R - SColor.R) * Percentage) / 100;
            int g = SColor.G + ((DColor.G - SColor.G) * Percentage) / 100;
            int b = SColor.B + ((DColor.B - SColor.B) * Percentage) / 100;
            return Color.FromArgb(r, g, b);
        }
        #endregion

        #region Mouse Handling

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Capturing the mouse makes the release arrive here even when it happens outside the
            // control.
            this.Capture = true;
            if (e.Button == MouseButtons.Left)
            {
                this.Cursor = Cursors.Cross;
                _zoom = true;
                // Pixel to data coordinates: with a 60-pixel left margin, a 440-pixel plot and a
                // view from 0 to 1000, e.X 280 maps to 500. Y is inverted from _maxy downward.
                // Either button sets _zoom, so MaxX and MinX stop moving the view.
                _zoomstartx = (int)((float)(e.X - _setup.leftspace) / (float)(Width - (_setup.leftspace+_setup.rightspace))*(_maxx - _minx) + _minx);
                _zoomstarty = _maxy - ((float)(e.Y - _setup.topspace) / (float)(Height - (_setup.topspace + _setup.bottomspace))*(_maxy - _miny));
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.Cursor = Cursors.Hand;
                _zoom = true;
                _drag = true;
                // Same mapping as the left button; this point is the anchor that OnMouseMove pans
                // against.
                _zoomstartx = (int)((float)(e.X - _setup.leftspace) / (float)(Width - (_setup.leftspace + _setup.rightspace)) * (_maxx - _minx) + _minx);
                _zoomstarty = _maxy - ((float)(e.Y - _setup.topspace) / (float)(Height - (_setup.topspace + _setup.bottomspace)) * (_maxy - _miny));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                _zoomstopx = (int)((float)(e.X - _setup.leftspace) / (float)(Width - (_setup.leftspace + _setup.rightspace)) * (_maxx - _minx) + _minx);
                _zoomstopy = _maxy - ((float)(e.Y - _setup.topspace) / (float)(Height - (_setup.topspace + _setup.bottomspace)) * (_maxy - _miny));
                // A left drag toward the upper left (stop left of and above start) restores the
                // configured limits and ends zoom mode.
                if( _zoomstopy > _zoomstarty && _zoomstopx < _zoomstartx)
                {
                    _minx = _setup.minx;
                    _miny = _setup.miny;
                    _maxx = _setup.maxx;
                    _maxy = _setup.maxy;
                    _zoom = false;
                }
                else if (_zoomstopy < _zoomstarty && _zoomstopx > _zoomstartx)
                {
                    _minx = _zoomstartx;
                    _maxx = _zoomstopx;
                    _maxy = _zoomstarty;
                    _miny = _zoomstopy;
                    // The zoomed X span is at least 10 units: a box 3 units wide keeps its right
                    // edge and moves its left edge to 10 units below it.
                    if (_maxx - _minx < 10)
                        _minx = _maxx - 10;
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                // Panning stops, but _zoom stays set, so the panned view holds until a left drag
                // toward the upper left resets it.
                _drag = false;
            }
            this.Cursor = Cursors.Default;
            this.Capture = false;
            // Either button's release repaints the margins and curves for the new view.
            using (Graphics screen = this.CreateGraphics())
                DrawOuter(new PaintEventArgs(screen, new Rectangle(this.Location, this.Size)));
            Draw();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Cursor = Cursors.Default;
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Shifts the view by the gap between the press point and the pointer. The pointer then
        /// maps back to the press point, so the data under it stays put. Nothing is repainted until
        /// the button is released.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_drag == true)
            {
                int dx;
                float dy;
                _zoomstopx = (int)((float)(e.X - _setup.leftspace) / (float)(Width - (_setup.leftspace + _setup.rightspace)) * (_maxx - _minx) + _minx);
                _zoomstopy = _maxy - ((float)(e.Y - _setup.topspace) / (float)(Height - (_setup.topspace + _setup.bottomspace)) * (_maxy - _miny));
                dx = _zoomstartx - _zoomstopx;
                dy = _zoomstarty - _zoomstopy;
                _maxx += dx;
                _minx += dx;
                _maxy += dy;
                _miny += dy;
            }

            base.OnMouseMove(e);
        }
        #endregion

    }
}
