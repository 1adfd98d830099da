/*
 * Tests DrabeTo's Chart, XCtrls' BitmapButton, frmCustomize and the device-select window. Most
 * tests reach private fields and protected handlers through Priv. This pins the chart's scrolling,
 * grid drawing and mouse zoom by their internal numbers instead of by screen output. TimeChart
 * gives each chart test the same starting point: one channel across samples 0 to 100.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrabeTo;
using WV_Oscilloscope;
using XCtrls;
using Xunit;

/// <summary>
/// DrabeTo's chart, XCtrls' side tab, the chart customizing dialog and the device-select window.
/// </summary>
public class ControlsTests
{
    /// <summary>
    /// Creates a one-channel red chart whose X axis runs from 0 over 100 samples; the chart tests
    /// derive their numbers from this width.
    /// </summary>
    static Chart TimeChart()
    {
        Chart chart = new Chart();
        chart.ChartWidth = 100;
        chart.MinX = 0;
        chart.InitChannels(1, new[] { Color.Red });
        return chart;
    }

    [Fact]
    public void ScopeRestartsAFullScreenAndScrollsPastTheWidth()
    {
        Chart chart = TimeChart();
        float[] data = new float[60];
        chart.AddData(data, 60);
        chart.AddData(data, 60);
        // Two blocks of 60 overflow the 100-sample width. The view scrolls to show the last 100 of
        // 120 samples, from 20 to 120.
        Assert.Equal(120, Priv.Get<int>(chart, "_size"));
        Assert.Equal(new[] { 20, 120 }, new[] { Priv.Get<int>(chart, "_minx"), Priv.Get<int>(chart, "_maxx") });
        chart.AddData(data, 60);
        // A third block starts a fresh screen that holds only its own 60 samples.
        Assert.Equal(60, Priv.Get<int>(chart, "_size"));

        // Another mode keeps adding to its first screen.
        Chart xy = TimeChart();
        xy.Mode = MODE.X_Y;
        xy.AddData(data, 60);
        xy.AddData(data, 60);
        // The X_Y chart holds all 120 samples while its view stays at 0 to 100.
        Assert.Equal(new[] { 120, 0, 100 }, new[] { Priv.Get<int>(xy, "_size"), Priv.Get<int>(xy, "_minx"), Priv.Get<int>(xy, "_maxx") });
        chart.Dispose();
        xy.Dispose();
    }

    [Fact]
    public void GridLinesSitOnTheTenthsOfTheYLabelsAndARedrawReleasesTheLastPlot()
    {
        // From 1000 up the X axis has 8 or 7 divisions; the Y axis keeps its 11 labels.
        Chart chart = TimeChart();
        chart.MaxX = 2000;
        chart.Size = new Size(520, 300);
        Bitmap grid = Priv.Get<Bitmap>(chart, "_backImage");
        double height = Priv.Get<double>(chart, "_height");
        // Each of the nine inner tenths of the plot height is checked. A row counts as a grid line
        // when more than a third of its pixels are black, which a dashed line satisfies.
        for (int i = 1; i < 10; i++)
        {
            // The row is the truncated tenth; for example, a height of 260 gives row 78 when i is
            // 3.
            int y = (int)(height / 10 * i), dashes = 0;
            for (int x = 0; x < grid.Width; x++)
                if (grid.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                    dashes++;
            Assert.True(dashes > grid.Width / 3, "no grid line at tenth " + i);
        }

        float[] data = new float[10];
        chart.AddData(data, 10);
        Bitmap plot = Priv.Get<Bitmap>(chart, "_lines");
        Graphics screen = Priv.Get<Graphics>(chart, "_chartgraphic");
        chart.AddData(data, 10);
        // The bitmap and Graphics from the first draw throw ArgumentException on use once
        // disposed, so the second AddData must have released them.
        Assert.Throws<ArgumentException>(() => plot.Width);
        Assert.Throws<ArgumentException>(() => screen.Transform);
        chart.Dispose();
    }

    /// <summary>
    /// Calls a protected mouse handler directly with one click at x, y, without real input.
    /// </summary>
    static void Mouse(Chart chart, string handler, MouseButtons button, int x, int y)
    {
        Priv.Call(chart, handler, new MouseEventArgs(button, 1, x, y, 0));
    }

    [Fact]
    public void DragDownRightZoomsUpLeftResetsAndRightDragPans()
    {
        // 520 x 288 with margins of 60 and 20 across and 20 above and below: 4.4 pixels a
        // sample from 0 to 100, 12.4 pixels a volt from 10 down to -10.
        Chart chart = TimeChart();
        // Pixel 170 is (170 - 60) / 4.4 = 25 samples, and row 82 is 10 - (82 - 20) / 12.4 = 5 V.
        // The release at 390, 206 gives 75 samples and -5 V, and that box becomes the view.
        Mouse(chart, "OnMouseDown", MouseButtons.Left, 170, 82);
        Mouse(chart, "OnMouseUp", MouseButtons.Left, 390, 206);
        Assert.Equal(new[] { 25, 75 }, new[] { Priv.Get<int>(chart, "_minx"), Priv.Get<int>(chart, "_maxx") });
        Assert.Equal(5f, Priv.Get<float>(chart, "_maxy"), 3);
        Assert.Equal(-5f, Priv.Get<float>(chart, "_miny"), 3);

        // Dragging the same box up and to the left restores the full 0 to 100 and ±10 V view.
        Mouse(chart, "OnMouseDown", MouseButtons.Left, 390, 206);
        Mouse(chart, "OnMouseUp", MouseButtons.Left, 170, 82);
        Assert.Equal(new[] { 0, 100 }, new[] { Priv.Get<int>(chart, "_minx"), Priv.Get<int>(chart, "_maxx") });
        Assert.Equal(10f, Priv.Get<float>(chart, "_maxy"));

        // A right drag of 44 pixels is 44 / 4.4 = 10 samples. It moves the view from 0..100 to
        // -10..90, so the data follows the mouse to the right.
        Mouse(chart, "OnMouseDown", MouseButtons.Right, 170, 144);
        Mouse(chart, "OnMouseMove", MouseButtons.Right, 214, 144);
        Mouse(chart, "OnMouseUp", MouseButtons.Right, 214, 144);
        Assert.Equal(new[] { -10, 90 }, new[] { Priv.Get<int>(chart, "_minx"), Priv.Get<int>(chart, "_maxx") });
        chart.Dispose();
    }

    /// <summary>
    /// Renders the button off-screen by passing OnPaint a Graphics over a bitmap the size of the
    /// button.
    /// </summary>
    static Bitmap Paint(BitmapButton button)
    {
        Bitmap image = new Bitmap(button.Width, button.Height);
        using (Graphics g = Graphics.FromImage(image))
            Priv.Call(button, "OnPaint", new PaintEventArgs(g, button.ClientRectangle));
        return image;
    }

    /// <summary>
    /// Compares pixel by pixel, so b must be at least as large as a.
    /// </summary>
    static bool Same(Bitmap a, Bitmap b)
    {
        for (int x = 0; x < a.Width; x++)
            for (int y = 0; y < a.Height; y++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    return false;
        return true;
    }

    [Fact]
    public void BitmapButtonPaintsItsStateAndTurnsItsText()
    {
        BitmapButton button = new BitmapButton();
        // The button is tall and narrow. Column 0 should hold the outer border and column 1 the
        // inner border, sampled halfway down.
        button.Size = new Size(29, 102);
        button.Text = "Control Tools";
        button.BackColor = Color.White;
        button.BorderColor = Color.DarkBlue;
        button.InnerBorderColor = Color.Black;
        button.InnerBorderColor_MouseOver = Color.Gold;
        Bitmap flat = Paint(button);
        Assert.Equal(Color.DarkBlue.ToArgb(), flat.GetPixel(0, 50).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), flat.GetPixel(1, 50).ToArgb());

        button.TextAngle = BtnAngle.Rotate;
        Bitmap turned = Paint(button);
        // Rotating the text must change at least one pixel.
        Assert.False(Same(flat, turned));

        // After the mouse enters, the inner border switches to its mouse-over colour.
        Priv.Call(button, "OnMouseEnter", EventArgs.Empty);
        Assert.Equal(Color.Gold.ToArgb(), Paint(button).GetPixel(1, 50).ToArgb());
        button.Dispose();
    }

    [Fact]
    public void CustomizeKeepsTheEditsOnOKOnly()
    {
        // Each pass starts a fresh dialog from the same display. Without OK, the result keeps the
        // starting values 500, 10, -10 and a black grid; with OK, it carries the edits.
        CHARTDISPLAY display = new CHARTDISPLAY(64);
        foreach (bool ok in new[] { false, true })
        {
            frmCustomize dialog = new frmCustomize();
            Assert.True(dialog.Init(display));
            Priv.Get<NumericUpDown>(dialog, "numWidth").Value = 800;
            Priv.Get<NumericUpDown>(dialog, "numMax").Value = 4;
            Priv.Get<NumericUpDown>(dialog, "numMin").Value = -2;
            // The grid button's BackColor is where a colour pick is kept, so setting it has the
            // same effect as choosing Green.
            Priv.Get<Button>(dialog, "btnGrid").BackColor = Color.Green;
            if (ok)
                Priv.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
            CHARTDISPLAY changed = dialog.GetChanges();
            dialog.Dispose();
            Assert.Equal(ok ? new object[] { 800, 4, -2, Color.Green } : new object[] { 500, 10, -10, Color.Black },
                new object[] { changed.Width, changed.Max, changed.Min, changed.ChartGridColor });
        }
    }

    [Fact]
    public void DeviceSelectListsEveryBoardOnTheBus()
    {
        // Three boards; the finally block clears the variable even if an assertion fails.
        Environment.SetEnvironmentVariable("EDRE_BOARDS", "3");
        try
        {
            dialog.select window = new dialog.select();
            ListBox boards = Priv.Get<ListBox>(window, "lstBoards");
            Assert.Equal(3, boards.Items.Count);
            for (int i = 0; i < 3; i++)
                Assert.Equal(EDRE.API.EDRE_Query(0, EDRE.QUERY.BRDSERIALNO, i) + "  Simulated A/D board " + (i + 1), boards.Items[i]);
            window.Dispose();
        }
        finally
        {
            Environment.SetEnvironmentVariable("EDRE_BOARDS", null);
        }
    }
}
