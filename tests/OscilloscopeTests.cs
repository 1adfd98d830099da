/*
 * Drives the oscilloscope's main window and its HardwareManager through their private members,
 * with Priv calling event handlers and reading fields, so that acquisition, triggering, the FFT
 * and filter views, recording, replay, setup files and the control panel can be checked without
 * showing a window. Scope builds a loaded window with a chosen rate and set of channels. Tick
 * waits on HardwareManager's static m_dataready flag and then fires the chart timer by hand. Trace
 * reads one plotted buffer out of a Chart. Tests that start acquisition stop it in finally blocks,
 * so a running capture is not carried into the next test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrabeTo;
using WV_Oscilloscope;
using Xunit;

/// <summary>
/// The oscilloscope's work through frmMain, created but not shown, with the stand-in board.
/// </summary>
public class OscilloscopeTests
{
    /// <summary>
    /// A started-up window on one board, with the given channels enabled at freq values per
    /// second over the channel list.
    /// </summary>
    internal static frmMain Scope(int freq, params int[] channels)
    {
        // EDRE_BOARDS is cleared so that every window starts from the same board setup; the name
        // and serial checks below query board index 0.
        Environment.SetEnvironmentVariable("EDRE_BOARDS", null);
        // A block left from an earlier test's acquisition is not this window's.
        Thread.Sleep(50);
        // m_dataready is static and shared by every window, so it is reset after the pause. If it
        // were left true, Tick would fire before this window's acquisition had delivered any
        // block.
        typeof(HardwareManager).GetField("m_dataready", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        frmMain form = new frmMain();
        // LoadData reports success as a bool, and nothing after this is meaningful unless it
        // succeeded.
        Assert.True((bool)Priv.Call(form, "LoadData"));
        MAINSETUP setup = Priv.Get<MAINSETUP>(form, "_mainsetup");
        // freq is the total rate spread over the enabled channels. For example, 20000 with
        // channels 9 and 10 gives 10000 per channel, which the status bar checks later rely on.
        setup.dev.freq = freq;
        foreach (int c in channels)
            setup.chan[c].enabled = true;
        // Only the last listed channel turns blue. With channels 9 and 10, that is chart trace 1,
        // which the continuous test expects in chancolor[1].
        setup.chan[channels[channels.Length - 1]].color = Color.Blue;
        // The edited setup is written back into _mainsetup before the window is returned.
        Priv.Set(form, "_mainsetup", setup);
        return form;
    }

    internal static MAINSETUP Setup(frmMain form)
    {
        return Priv.Get<MAINSETUP>(form, "_mainsetup");
    }

    /// <summary>
    /// One chart timer tick once the acquisition thread has a new block.
    /// </summary>
    static void Tick(frmMain form)
    {
        FieldInfo ready = typeof(HardwareManager).GetField("m_dataready", BindingFlags.NonPublic | BindingFlags.Static);
        // Polls up to 300 times at 10 ms, about three seconds. If the flag never rises, the tick
        // still fires and the caller's asserts report the failure.
        for (int i = 0; i < 300 && !(bool)ready.GetValue(null); i++)
            Thread.Sleep(10);
        // The timer handler is called directly with a null sender, because the window is never
        // shown.
        Priv.Call(form, "timerchart_Tick", null, EventArgs.Empty);
    }

    static float[] Trace(Chart chart, int channel)
    {
        // The index is the trace's position among the enabled channels, not the board channel:
        // with channels 9 and 10, index 0 holds channel 9.
        return Priv.Get<CHANNELDATA[]>(chart, "_databuffer")[channel].buffer;
    }

    [Fact]
    public void StartShowsTheBoardNameAndSerialInTheStatusBar()
    {
        frmMain form = Scope(1000, 0);
        // StartsWith allows more text after the board name in the panel.
        Assert.StartsWith("Simulated A/D board 1", Priv.Get<StatusBarPanel>(form, "namestatus").Text);
        // The expected serial comes from the same EDRE query for board 0, so no fixed number is
        // assumed.
        Assert.Equal("Serial Number : " + EDRE.API.EDRE_Query(0, EDRE.QUERY.BRDSERIALNO, 0), Priv.Get<StatusBarPanel>(form, "serialnumberstatus").Text);
        form.Dispose();
    }

    [Fact]
    public void ContinuousStartDrawsTheTriggeredTracesAndFillsTheStatusBar()
    {
        frmMain form = Scope(20000, 9, 10);
        try
        {
            // Handlers are invoked with a null sender and empty args, just as a click would pass
            // them.
            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            Assert.Equal("Status : Running", Priv.Get<StatusBarPanel>(form, "devicestatus").Text);
            Tick(form);

            Chart chart = Priv.Get<Chart>(form, "chart");
            int[] data = Priv.Get<int[]>(form, "_data");
            int start = Priv.Get<int>(form, "_startsample");
            // Each trace holds 500 points, one chart width.
            Assert.Equal(500, Priv.Get<int>(chart, "_size"));
            for (int k = 0; k < 500; k++)
            {
                // _data interleaves the enabled channels from _startsample onward: sample k of
                // channel 9 is at start+2k and channel 10 is at start+2k+1. Dividing by 1000000
                // turns the integers into volts, so 2500000 becomes 2.5.
                Assert.Equal(data[start + 2 * k] / 1000000f, Trace(chart, 0)[k]);
                Assert.Equal(data[start + 2 * k + 1] / 1000000f, Trace(chart, 1)[k]);
            }
            // Level 0: the rising crossing of the first channel sits at the centre of the chart.
            Assert.True(Trace(chart, 0)[250] < 0 && Trace(chart, 0)[251] > 0);
            // 10000 samples per second per channel and a 100 Hz sine on channel 9.
            Assert.Equal("Trigger Frequency : 100Hz", Priv.Get<StatusBarPanel>(form, "triggerfreq").Text);
            // At 10000 samples per second per channel, one sample is 100 microseconds.
            Assert.Equal("Time / S : 100uSec", Priv.Get<StatusBarPanel>(form, "timepers").Text);
            Assert.Equal(Color.Blue, Priv.Get<CHART>(chart, "_setup").chancolor[1]);
        }
        finally
        {
            // Stop runs even when an assert fails, so the acquisition does not keep running after
            // the window is gone.
            Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
            form.Dispose();
        }
        // The status panel text set by the stop handler can still be read after Dispose.
        Assert.Equal("Status : Stopped", Priv.Get<StatusBarPanel>(form, "devicestatus").Text);
    }

    [Fact]
    public void TriggerLevelMovesTheCrossingAndAutoSetsItMidway()
    {
        frmMain form = Scope(20000, 9, 10);
        try
        {
            // Setting the control's value goes through the window's handling, and the level is
            // kept on the same microvolt scale as the data: 2.0 V becomes 2000000.
            Priv.Get<NumericUpDown>(form, "trigger").Value = 2.0m;
            Assert.Equal(2000000, Priv.Get<int>(form, "_vtrig"));
            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            Tick(form);
            float[] trace = Trace(Priv.Get<Chart>(form, "chart"), 0);
            // With the level at 2 V, the rising crossing of 2 V now falls between points 250 and
            // 251.
            Assert.True(trace[250] < 2.0f && trace[251] > 2.0f);

            // Auto is one-shot. After the next tick, _auto is false again and the level has been
            // set near the middle of the trace's span, which is about 0 for a -5 to 5 V sine.
            Priv.Call(form, "auto_Click", null, EventArgs.Empty);
            Tick(form);
            // Half a chart width holds whole periods of the sine, from -5 to 5 V.
            Assert.InRange(Priv.Get<NumericUpDown>(form, "trigger").Value, -0.1m, 0.1m);
            Assert.False(Priv.Get<bool>(form, "_auto"));
        }
        finally
        {
            Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
            form.Dispose();
        }
    }

    [Fact]
    public void HardwareManagerClampsTheRateAndBlockAndRefusesToReconfigureWhileRunningOrToRecordWithoutAFile()
    {
        Environment.SetEnvironmentVariable("EDRE_BOARDS", null);
        HardwareManager hardware = new HardwareManager();
        int sn = EDRE.API.EDRE_Query(0, EDRE.QUERY.BRDSERIALNO, 0);
        int freq = 2000000;
        int[] chan = { 0, 1, 2 }, gain = { 0, 0, 0 };
        // The requested 2000000 per second is passed by ref and comes back clamped to 100000.
        Assert.Equal(EDRE.ERROR.EDRE_OK, hardware.Configure(sn, ref freq, 0, 0, 0, chan, gain, 3));
        Assert.Equal(100000, freq);
        // A tenth of a second at the rate asked for would pass the buffer: whole scans fill it.
        Assert.Equal(99999, Priv.Get<int>(hardware, "m_datasize"));
        // Recording is switched on with a file in a folder that does not exist, and Start refuses
        // to begin.
        hardware.SavetoDisk(true, 0, Path.Combine(Priv.Folder(), "missing", "run.dat").ToCharArray());
        Assert.False(hardware.Start());
        // Once recording is switched off again, Start succeeds with the same configuration.
        hardware.SavetoDisk(false, 0, new[] { '0' });
        Assert.True(hardware.Start());
        try
        {
            // While the board runs, reconfiguring returns EDRE_HW_BUSY and a second Start is
            // refused.
            Assert.Equal(EDRE.ERROR.EDRE_HW_BUSY, hardware.Configure(sn, ref freq, 0, 0, 0, chan, gain, 2));
            Assert.False(hardware.Start());
        }
        finally
        {
            hardware.Stop();
        }
        // After Stop, GetStatus reports 0.
        Assert.Equal(0, hardware.GetStatus());
    }

    [Fact]
    public void ConfigureWithNoChannelEnabledFails()
    {
        Environment.SetEnvironmentVariable("EDRE_BOARDS", null);
        frmMain form = new frmMain();
        Priv.Call(form, "LoadData");
        // LoadData alone enables no channel here, so Configure returns false.
        Assert.False(form.Configure());
        form.Dispose();
    }

    [Fact]
    public void BlockModeCapturesOneChartWidthThenStops()
    {
        frmMain form = Scope(20000, 0, 1);
        try
        {
            // PerformClick runs the menu item's own handler, which switches the window to block
            // mode.
            Priv.Get<MenuItem>(form, "mnuModeBlock").PerformClick();
            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            // The chart is ticked until the window reports STOPPED, for at most about three
            // seconds.
            for (int i = 0; i < 300 && Priv.Get<MODES>(form, "_STATUS") != MODES.STOPPED; i++)
            {
                Thread.Sleep(10);
                Priv.Call(form, "timerchart_Tick", null, EventArgs.Empty);
            }
            Assert.Equal(MODES.STOPPED, Priv.Get<MODES>(form, "_STATUS"));
            Chart chart = Priv.Get<Chart>(form, "chart");
            Assert.Equal(500, Priv.Get<int>(chart, "_size"));
            // The last point of trace 0 is _data[998], which is 2*499 with two interleaved
            // channels counted from index 0. Block mode therefore draws from the start of _data,
            // with no trigger offset.
            Assert.Equal(Priv.Get<int[]>(form, "_data")[998] / 1000000f, Trace(chart, 0)[499]);
        }
        finally
        {
            form.Dispose();
        }
    }

    [Fact]
    public void XYModePlotsChannelOneAgainstChannelZero()
    {
        frmMain form = Scope(20000, 0, 1);
        try
        {
            Priv.Get<MenuItem>(form, "mnuXY").PerformClick();
            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            Tick(form);
            Chart chart = Priv.Get<Chart>(form, "chart");
            int[] data = Priv.Get<int[]>(form, "_data");
            Assert.Equal(MODE.X_Y, chart.Mode);
            // _Xvalue holds channel 0 as doubles, and trace 0 holds channel 1 as floats. The
            // expected values are divided as doubles and then cast, in the same order, so the
            // comparison can be exact.
            double[] x = Priv.Get<double[]>(chart, "_Xvalue");
            for (int k = 0; k < 500; k++)
            {
                Assert.Equal((double)data[2 * k] / 1000000, x[k]);
                Assert.Equal((float)((double)data[2 * k + 1] / 1000000), Trace(chart, 0)[k]);
            }
        }
        finally
        {
            Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
            form.Dispose();
        }
    }

    [Fact]
    public void FFTViewPeaksAtEachChannelsSineWithTheChosenWindow()
    {
        frmMain form = Scope(20000, 0, 1);
        try
        {
            Priv.Get<MenuItem>(form, "mnuFFT").PerformClick();
            Priv.Get<MenuItem>(form, "mnuFFT5").PerformClick();
            // mnuFFT5 selects window type 5 in the setup's chart display.
            Assert.Equal(5, Setup(form).ChartDisplay.FFTType);
            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            Tick(form);
            Chart fft = Priv.Get<Chart>(form, "chartFFT");
            int bins = Priv.Get<int>(fft, "_size");
            double[] hz = Priv.Get<double[]>(fft, "_Xvalue");
            // 2048 points per channel at 10000 per second: bins of about 4.9 Hz.
            Assert.Equal(1024, bins);
            for (int channel = 0; channel < 2; channel++)
            {
                float[] power = Trace(fft, channel);
                int peak = 0;
                for (int i = 1; i < bins; i++)
                    if (power[i] > power[peak]) peak = i;
                // The peak must lie within 5 Hz of 10 Hz for channel 0 and of 20 Hz for channel 1,
                // which is about one bin either way.
                Assert.InRange(hz[peak], (channel + 1) * 10 - 5, (channel + 1) * 10 + 5);
            }
        }
        finally
        {
            Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
            form.Dispose();
        }
    }

    [Fact]
    public void FilterViewDrawsTheFilteredTraceWithTheToolbarSettings()
    {
        frmMain form = Scope(20000, 0, 1);
        try
        {
            Priv.Call(form, "mnuFilter_Click", null, EventArgs.Empty);
            // Each toolbar handler is given the chosen menu item as its sender; the resulting
            // setting is read from the setup afterwards.
            Priv.Call(form, "tsbFilterType_Click", Priv.Get<ToolStripMenuItem>(form, "tsmFTH"), EventArgs.Empty);
            Priv.Call(form, "tsbFilterAlgorithm_Click", Priv.Get<ToolStripMenuItem>(form, "tsmFAR"), EventArgs.Empty);
            Priv.Call(form, "tsbFilterFreq_Click", Priv.Get<ToolStripMenuItem>(form, "tsmFF3"), EventArgs.Empty);
            Priv.Call(form, "tsbFilterRolloff_Click", Priv.Get<ToolStripMenuItem>(form, "tsmFR0"), EventArgs.Empty);
            CHARTDISPLAY display = Setup(form).ChartDisplay;
            // Boxed values compare by type as well as value, so this passes only if FilterFC is a
            // double and the other three fields are ints.
            Assert.Equal(new object[] { 1, 2, 0.3, 20 }, new object[] { display.FilterType, display.FilterAlgorithm, display.FilterFC, display.FilterLength });

            Priv.Call(form, "btnStart_Click", null, EventArgs.Empty);
            Tick(form);
            Chart filtered = Priv.Get<Chart>(form, "filterchart");
            Assert.Equal(500, Priv.Get<int>(filtered, "_size"));
            // The slow sines are high-passed away: what stays is far below their 5 V.
            float[] trace = Trace(filtered, 0);
            // The first and last ten points of the filtered trace are left unchecked.
            for (int k = 10; k < 490; k++)
                Assert.InRange(trace[k], -1f, 1f);
        }
        finally
        {
            Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
            form.Dispose();
        }
    }

    static int[] Values(string path)
    {
        byte[] bytes = File.ReadAllBytes(path);
        // Whole 32-bit values are read in the machine's byte order; any trailing bytes that do not
        // fill a value are dropped.
        int[] values = new int[bytes.Length / 4];
        Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 4);
        return values;
    }

    /// <summary>
    /// Records with the window's Record button until the file holds a block, then stops.
    /// </summary>
    static void Record(frmMain form, string dat)
    {
        // The starting length is taken first, so a recording appended to an existing file is
        // detected by growth and not by existence alone.
        long before = File.Exists(dat) ? new FileInfo(dat).Length : 0;
        Priv.Call(form, "btnRecord_Click", null, EventArgs.Empty);
        // Waits up to about three seconds for the file to appear and grow before stopping.
        for (int i = 0; i < 300 && (!File.Exists(dat) || new FileInfo(dat).Length == before); i++)
            Thread.Sleep(10);
        Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
    }

    [Fact]
    public void RecordingReplaysFromTheDataFileAndStepsToItsEnd()
    {
        string dat = Path.Combine(Priv.Folder(), "run.dat");
        frmMain form = Scope(20000, 0, 1);
        Priv.Set(form, "_datafilename", dat);
        // The name and its flag are set together, which gives the window a data file without going
        // through its dialog.
        Priv.Set(form, "_haveDatafilename", true);
        Priv.Call(form, "btnRecord_Click", null, EventArgs.Empty);
        Tick(form);
        Priv.Call(form, "btnStop_Click", null, EventArgs.Empty);
        int[] shown = Priv.Get<int[]>(form, "_data");
        form.Dispose();

        // The file holds the acquired values: the block drawn stands in it at a block start.
        int[] values = Values(dat);
        Assert.True(values.Length >= 6000);
        bool found = false;
        // Candidate block starts are taken every 6000 values. The 4096 values shown on screen must
        // match one of them exactly.
        for (int at = 0; at + 4096 <= values.Length && !found; at += 6000)
        {
            found = true;
            for (int k = 0; k < 4096 && found; k++)
                found = values[at + k] == shown[k];
        }
        Assert.True(found);
        // Recording also writes a .wv2 setup file next to the data file.
        Assert.True(File.Exists(Path.ChangeExtension(dat, ".wv2")));

        // File > Open > Data File, below its dialog.
        frmMain replay = Scope(1000, 0);
        Priv.Set(replay, "_datafilename", dat);
        Priv.Set(replay, "_filename", Path.ChangeExtension(dat, ".wv2"));
        // The data name, setup name and file size are set just as opening a data file would set
        // them.
        Priv.Set(replay, "_filesize", new FileInfo(dat).Length);
        Assert.True((bool)Priv.Call(replay, "Readxml", Path.ChangeExtension(dat, ".wv2")));
        Priv.Call(replay, "SetActiveChannels");
        Chart chart = Priv.Get<Chart>(replay, "chart");
        CHARTDISPLAY display = Setup(replay).ChartDisplay;
        // The chart is given its width and channels from the loaded setup before the data is read.
        chart.ChartWidth = display.Width;
        chart.InitChannels(display.ActiveChan, display.ChannelColor);
        Priv.Set(replay, "_MODE", MODES.DATA);
        Priv.Call(replay, "ReadDataFile");
        for (int k = 0; k < 500; k++)
            Assert.Equal(values[2 * k + 1] / 1000000f, Trace(chart, 1)[k]);

        Button right = Priv.Get<Button>(replay, "btnRstep");
        int steps = 0;
        // The loop is capped at 100 steps so a button that never disables cannot hang the test.
        while (right.Enabled && steps < 100)
        {
            Priv.Call(replay, "btnRstep_Click", null, EventArgs.Empty);
            steps++;
            long at = Priv.Get<long>(replay, "_filestartpos");
            // Each step advances 1000 values, which is 500 samples per channel for two channels,
            // or one chart width. The label shows the per-channel offset: after three steps, at is
            // 3000 and the label reads "Offset = 1500".
            Assert.Equal(1000L * steps, at);
            Assert.Equal(values[at] / 1000000f, Trace(chart, 0)[0]);
            Assert.Equal("Offset = " + (at / 2), Priv.Get<Label>(replay, "lblStartSample").Text);
        }
        // Stepping stops where the next screen would pass the end of the file.
        Assert.False(right.Enabled);
        Assert.True(1000L * (steps + 1) >= values.Length);
        replay.Dispose();
    }

    [Fact]
    public void LaterRecordingsAreNumberedUnlessAppendDataIsChecked()
    {
        string dat = Path.Combine(Priv.Folder(), "run.dat");
        // A second recording to the same name goes to run1.dat instead.
        string second = Path.Combine(Path.GetDirectoryName(dat), "run1.dat");
        frmMain form = Scope(20000, 0, 1);
        Priv.Set(form, "_datafilename", dat);
        Priv.Set(form, "_haveDatafilename", true);
        Record(form, dat);
        long first = new FileInfo(dat).Length;
        Record(form, second);
        Assert.True(File.Exists(Path.ChangeExtension(second, ".wv2")));
        // The numbered recording leaves the first file's length unchanged.
        Assert.Equal(first, new FileInfo(dat).Length);

        // With Append Data checked, the next recording grows run.dat itself.
        Priv.Get<MenuItem>(form, "mnuModeAppend").PerformClick();
        Record(form, dat);
        Assert.True(new FileInfo(dat).Length > first);
        form.Dispose();
    }

    [Fact]
    public void SetupFileRestoresChannelsDeviceAndChartAndRefusesACutFileLeavingTheSetup()
    {
        string path = Path.Combine(Priv.Folder(), "setup.wv2");
        frmMain form = Scope(5000, 0, 3);
        MAINSETUP setup = Setup(form);
        setup.chan[3].gain = 2;
        setup.chan[3].range = 1;
        setup.dev.clk = 2;
        setup.dev.trig = 1;
        setup.dev.trigmode = 3;
        setup.ChartDisplay.Width = 800;
        setup.ChartDisplay.Max = 5;
        setup.ChartDisplay.Min = -3;
        setup.ChartDisplay.ChartGridColor = Color.Green;
        Priv.Set(form, "_mainsetup", setup);
        // Writexml returns true once the setup is written.
        Assert.True((bool)Priv.Call(form, "Writexml", path));
        form.Dispose();

        frmMain loaded = Scope(1000, 0);
        Assert.True((bool)Priv.Call(loaded, "Readxml", path));
        MAINSETUP back = Setup(loaded);
        // adnumchan comes back as 16 even though only two channels were enabled.
        Assert.Equal(new object[] { 5000, 2, 1, 3, 16 }, new object[] { back.dev.freq, back.dev.clk, back.dev.trig, back.dev.trigmode, back.dev.adnumchan });
        for (int c = 0; c < 16; c++)
        {
            Assert.Equal(setup.chan[c].enabled, back.chan[c].enabled);
            Assert.Equal(c, back.chan[c].channel);
            Assert.Equal(setup.chan[c].color, back.chan[c].color);
        }
        Assert.Equal(new[] { 2, 1 }, new[] { back.chan[3].gain, back.chan[3].range });
        Assert.Equal(new object[] { 800, 5, -3, Color.Green }, new object[] { back.ChartDisplay.Width, back.ChartDisplay.Max, back.ChartDisplay.Min, back.ChartDisplay.ChartGridColor });

        loaded.Dispose();

        string text = File.ReadAllText(path);
        // The file is cut 20 characters past the opening chart tag, leaving the XML incomplete.
        File.WriteAllText(path, text.Substring(0, text.IndexOf("<chart>") + 20));
        frmMain other = Scope(1000, 0);
        Assert.False((bool)Priv.Call(other, "Readxml", path));
        // The refused file leaves Scope's setup in place: 1000 per second, clock 0, channel 0 on
        // and channel 3 off.
        Assert.Equal(new object[] { 1000, 0, true, false }, new object[] { Setup(other).dev.freq, Setup(other).dev.clk, Setup(other).chan[0].enabled, Setup(other).chan[3].enabled });
        other.Dispose();
    }

    [Fact]
    public void ChannelListHidesAndShowsTraces()
    {
        frmMain form = Scope(20000, 0, 1);
        // The active channels and FFT configuration are set before the list is built from them.
        Priv.Call(form, "SetActiveChannels");
        form.ConfigFFT();
        Priv.Call(form, "BuildCheckedlistbox");
        CheckedListBox list = Priv.Get<CheckedListBox>(form, "checkedListBox1");
        Assert.Equal(new object[] { "Channel 0", "Channel 1" }, new object[] { list.Items[0], list.Items[1] });
        // Unchecking item 1 hides trace 1 on the main chart and the FFT chart, and rechecking it
        // shows it again on the filter chart as well.
        list.SetItemChecked(1, false);
        Assert.False(Priv.Get<CHART>(Priv.Get<Chart>(form, "chart"), "_setup").visible[1]);
        Assert.False(Priv.Get<CHART>(Priv.Get<Chart>(form, "chartFFT"), "_setup").visible[1]);
        list.SetItemChecked(1, true);
        Assert.True(Priv.Get<CHART>(Priv.Get<Chart>(form, "filterchart"), "_setup").visible[1]);
        form.Dispose();
    }

    [Fact]
    public void ControlPanelStateIsSavedAndRestored()
    {
        foreach (TOOLSSTATUS state in new[] { TOOLSSTATUS.UNLOCKED, TOOLSSTATUS.CLOSED, TOOLSSTATUS.LOCKED })
        {
            frmMain form = Scope(1000, 0);
            // A new window starts LOCKED. One lock click unlocks it and a close click closes the
            // panel, so each state is reached in a single step.
            if (state == TOOLSSTATUS.UNLOCKED)
                Priv.Call(form, "btncontrollock_Click", null, EventArgs.Empty);
            if (state == TOOLSSTATUS.CLOSED)
                Priv.Call(form, "btncontrolclose_Click", null, EventArgs.Empty);
            Assert.Equal(state, Setup(form).FormDisplay.control);
            // The state is saved from one window and loaded into a fresh one.
            Priv.Call(form, "SaveAppConfig");
            form.Dispose();

            frmMain next = Scope(1000, 0);
            Priv.Call(next, "LoadAppConfig");
            Assert.Equal(state, Setup(next).FormDisplay.control);
            Assert.Equal(state != TOOLSSTATUS.CLOSED, Priv.Get<MenuItem>(next, "mnucontrol").Checked);
            // Only the unlocked panel runs its fold-back timer.
            Assert.Equal(state == TOOLSSTATUS.UNLOCKED, Priv.Get<System.Windows.Forms.Timer>(next, "controltimer").Enabled);
            next.Dispose();
        }
    }

    [Fact]
    public void SideTabShowsThePanelUntilTheTimerFoldsItBack()
    {
        frmMain form = Scope(1000, 0);
        // The panel is unlocked first, so that the side tab can fold out.
        Priv.Call(form, "btncontrollock_Click", null, EventArgs.Empty);
        XCtrls.BitmapButton tab = Priv.Get<XCtrls.BitmapButton>(form, "bitmapButton1");
        Assert.Equal(XCtrls.BtnAngle.Rotate, tab.TextAngle);
        Priv.Call(form, "controlshow_Click", tab, EventArgs.Empty);
        // Clicking the tab sets controlcount to 10, and each timer tick lowers it by one until it
        // reaches 0.
        Assert.Equal(10, Priv.Get<int>(form, "controlcount"));
        for (int i = 0; i < 10; i++)
            Priv.Call(form, "controltimer_Tick", null, EventArgs.Empty);
        Assert.Equal(0, Priv.Get<int>(form, "controlcount"));
        form.Dispose();
    }

    [Fact]
    public void HelpOpensMainHtmWithTheHelpViewer()
    {
        string log = Path.Combine(Priv.Folder(), "viewer.log");
        string viewer = Path.Combine(Path.GetDirectoryName(log), "viewer.sh");
        // The viewer is a shell script that writes the arguments it receives to the log file.
        File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + log + "\n");
        System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
        Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
        string cwd = Environment.CurrentDirectory;
        // The working directory is moved to the test binaries so that main.htm resolves as a
        // relative path. It is restored in the finally block.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        try
        {
            Assert.True(File.Exists("main.htm"));
            frmMain form = Scope(1000, 0);
            Priv.Call(form, "mnuHelpHelp_Click", null, EventArgs.Empty);
            // The viewer runs as a separate process, so the test polls for its log for up to about
            // three seconds.
            for (int i = 0; i < 300 && !File.Exists(log); i++)
                Thread.Sleep(10);
            Assert.Contains("main.htm", File.ReadAllText(log));
            form.Dispose();
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
        }
    }
}
