using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FileCSV;
using WV_Oscilloscope;
using Xunit;

/// <summary>
/// FileCSV's rows, and frmCSV's conversion of a recording to CSV.
/// </summary>
public class CsvTests
{
    [Fact]
    public void ReadFileReadsBackWhatWriteFileWrote()
    {
        // Only the file name's last dot starts its extension, not a dot in a folder.
        string folder = Directory.CreateDirectory(Path.Combine(Priv.Folder(), "run.1")).FullName;
        WriteFile writer = new WriteFile(Path.Combine(folder, "rows.2.txt"));
        Assert.Equal(Path.Combine(folder, "rows.2.CSV"), writer.FileName);
        int[] ints = { 1, -2, 3, 40, 50, -60 };
        Assert.True(writer.AddToFile(ref ints, 6, 3));
        float[] floats = { 1.5f, -2.25f, 3f };
        ReadFile reader = new ReadFile(writer.FileName, 3);
        int[] introws = new int[6];
        int size = 2;
        // Fractions are written and read with a dot, whatever the culture's decimal separator.
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.True(writer.AddToFile(ref floats, 3, 3));
            Assert.Equal("1.5,-2.25,3,", File.ReadAllLines(writer.FileName)[2]);
            Assert.True(reader.Read(ref introws, ref size));
            Assert.Equal(ints, introws);
            float[] floatrows = new float[3];
            size = 1;
            Assert.True(reader.Read(ref floatrows, ref size));
            Assert.Equal(floats, floatrows);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }

        // Another file name is read from its own first row.
        int[] other = { 7, 8, 9 };
        writer.FileName = Path.Combine(folder, "other.txt");
        Assert.True(writer.AddToFile(ref other, 3, 3));
        reader.FileName = writer.FileName;
        size = 1;
        Assert.True(reader.Read(ref introws, ref size));
        Assert.Equal(other, introws.Take(3));
        reader.CloseDataFile();

        // A file shorter than asked answers false with the rows it had.
        reader = new ReadFile(Path.Combine(folder, "rows.2.CSV"), 3);
        int[] all = new int[30];
        size = 10;
        Assert.False(reader.Read(ref all, ref size));
        Assert.Equal(3, size);
        reader.CloseDataFile();
    }

    /// <summary>
    /// A .dat of count values, each its own index, with the .wv2 that frmMain writes for it.
    /// </summary>
    static string Recording(int count)
    {
        string dat = Path.Combine(Priv.Folder(), "run.dat");
        byte[] bytes = new byte[count * 4];
        Buffer.BlockCopy(Enumerable.Range(0, count).ToArray(), 0, bytes, 0, bytes.Length);
        File.WriteAllBytes(dat, bytes);
        frmMain form = OscilloscopeTests.Scope(50000, 1, 4);
        Assert.True((bool)Priv.Call(form, "Writexml", Path.ChangeExtension(dat, ".wv2")));
        form.Dispose();
        return dat;
    }

    /// <summary>
    /// Toolbar Open below its dialog, with the given size and offset.
    /// </summary>
    static frmCSV Opened(string dat, int samples, int offset)
    {
        frmCSV form = new frmCSV();
        Priv.Set(form, "_datfilename", dat);
        Assert.True((bool)Priv.Call(form, "Readxml", Path.ChangeExtension(dat, ".wv2")));
        Priv.Call(form, "SetActiveChannels");
        long filesize = new FileInfo(dat).Length;
        Priv.Set(form, "_filesize", filesize);
        Priv.Get<Label>(form, "lblSamplescount").Text = (filesize / 8).ToString();
        Priv.Get<NumericUpDown>(form, "numSize").Maximum = filesize / 8;
        Priv.Get<NumericUpDown>(form, "numSize").Value = samples;
        Priv.Get<NumericUpDown>(form, "numOffset").Maximum = filesize / 8;
        Priv.Get<NumericUpDown>(form, "numOffset").Value = offset;
        return form;
    }

    [Fact]
    public void ConvertWritesTheHeaderAndOneRowPerSampleThroughSeveralBlocks()
    {
        // Before a data file is opened there is nothing to convert.
        using (frmCSV empty = new frmCSV())
            Assert.False((bool)Priv.Call(empty, "ConvertNow"));
        string dat = Recording(1300000);
        frmCSV form = Opened(dat, 600000, 10);
        Priv.Get<CheckBox>(form, "cbComplete").Checked = false;
        Assert.True((bool)Priv.Call(form, "ConvertNow"));
        form.Dispose();

        string[] lines = File.ReadAllLines(Path.ChangeExtension(dat, ".CSV"));
        Assert.Equal(new[]
        {
            "Device Information", "Serial Number : " + EDRE.API.EDRE_Query(0, EDRE.QUERY.BRDSERIALNO, 0), "ADC : 16",
            "Acquisition Information", "Frequency : 50000", "Channels : 2", "Samples : 650000",
            "Convertion Information", "Sample : 600000", "Offset : 10", "chan0,chan1,"
        }, lines.Take(11));
        Assert.Equal(11 + 600000, lines.Length);
        // Row k holds the values of sample offset + k, across the block boundary at 500000.
        foreach (int k in new[] { 0, 499999, 500000, 599999 })
            Assert.Equal((2 * (10 + k)) + "," + (2 * (10 + k) + 1) + ",", lines[11 + k]);
    }

    [Fact]
    public void ConvertCompleteFileSplitsIntoFilesOfTheChosenSize()
    {
        string dat = Recording(2000);
        frmCSV form = Opened(dat, 300, 0);
        Assert.True((bool)Priv.Call(form, "ConvertNow"));
        form.Dispose();

        string folder = Path.GetDirectoryName(dat);
        string[] names = { "run.CSV", "run0.CSV", "run1.CSV", "run2.CSV" };
        for (int i = 0; i < names.Length; i++)
        {
            string[] lines = File.ReadAllLines(Path.Combine(folder, names[i]));
            Assert.Equal("Offset : " + (300 * i), lines[9]);
            Assert.Equal((600 * i) + "," + (600 * i + 1) + ",", lines[11]);
        }
        // The last file holds what is left after 900 samples.
        Assert.Equal(11 + 100, File.ReadAllLines(Path.Combine(folder, "run2.CSV")).Length);
    }
}
