/*
 * Defines value-type settings records whose constructors fill in defaults. MAINSETUP nests a
 * form-display record, the chart settings, the device and per-channel records, run and acquisition
 * modes and a block length, starting stopped and continuous. Copying a CHARTDISPLAY or MAINSETUP
 * copies only references to its arrays, so both copies share the same elements.
 */
using System.Drawing;

namespace WV_Oscilloscope
{
    public struct BLOCKMODE
    {
        public BLOCKMODE(long count)
        {
            samples = count;
        }
        public long samples;
    }

    /// <summary>
    /// Creating it with new CHARTDISPLAY() and no argument skips this constructor, which leaves the
    /// colors at their defaults and the arrays null.
    /// </summary>
    public struct CHARTDISPLAY
    {
        public CHARTDISPLAY(int chan)
        {
            ChartBackgroundColor = SystemColors.Control;
            ChartFrameColor = SystemColors.Control;
            ChartGridColor = Color.Black;
            ChartTextColor = Color.Black;
            // Its 64 entries start as Color.Empty.
            ChannelColor = new Color[64];
            FFTType = 0;
            FFTChan = 0;
            FilterType = 0;
            FilterFC = 0.1;
            FilterAlgorithm = 2;
            FilterLength = 200;
            Width = 500;
            Max = 10;
            Min = -10;
            ActiveChan = 0;
            gain = new int[64];
            channel = new int[64];
        }
        
        public Color ChartBackgroundColor;
        public Color ChartFrameColor;
        public Color ChartGridColor;
        public Color ChartTextColor;
        public Color[] ChannelColor;
        public int FFTType;
        public int FFTChan;
        public int FilterType;
        public double FilterFC;
        public int FilterAlgorithm;
        public int FilterLength;
        public int Width;

        public int Max;
        public int Min;
        public int ActiveChan;
        public int[] gain;
        public int[] channel;
    }

    public struct MAINSETUP
    {
        public MAINSETUP(int count)
        {
            FormDisplay = new FORMDISPLAY();
            ChartDisplay = new CHARTDISPLAY(64);
            RunMode = MODES.STOPPED;
            DAQMode = MODES.CONTINUOUS;
            dev = new DEV(0);
            chan = new CHAN[64];
            // Blocks default to 1000 samples.
            BlockMode = new BLOCKMODE(1000);
        }
       
        public FORMDISPLAY FormDisplay;
        public CHARTDISPLAY ChartDisplay;
        public DEV dev;
        public CHAN[] chan;
        public MODES RunMode;
        public MODES DAQMode;
        public BLOCKMODE BlockMode;
    }
}
