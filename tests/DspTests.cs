/*
 * Tests radDSP's FastFourierTransform and its lowpass and highpass filters. Sine builds unit test
 * signals. The spectrum test looks for the peak bin under every window code. The filter tests
 * configure filters through Filter, pass sines through them, and read the settled output size with
 * Amplitude. A further test checks an impulse response for symmetry.
 */
using System;
using radDSP;
using Xunit;

/// <summary>
/// radDSP's power spectrum and filters, as the oscilloscope's FFT and filter views call them.
/// </summary>
public class DspTests
{
    /// <summary>
    /// Builds a unit-amplitude sine with the given period in samples; Sine(1024, 16) holds 64 full
    /// cycles.
    /// </summary>
    static double[] Sine(int length, double period)
    {
        double[] signal = new double[length];
        for (int i = 0; i < length; i++)
            signal[i] = Math.Sin(2 * Math.PI * i / period);
        return signal;
    }

    [Fact]
    public void PowerSpectrumPeaksAtTheSinesBinWithEveryWindow()
    {
        const int n = 1024;
        for (long window = 0; window <= 5; window++)
        {
            // A period of n / 64 = 16 samples puts 64 cycles in the block, so the energy lands in
            // bin 64.
            double[] data = Sine(n, n / 64.0);
            double[] freq = new double[n / 2];
            double[] db = new double[n / 2];
            double min = 0, max = 0;
            // The call fills n / 2 frequency and dB bins and reports the dB range in min and max.
            Assert.True(new FastFourierTransform().PowerSpectrum_calc(ref data, ref freq, ref db, ref min, ref max, 0.001, window, n));
            int peak = 0;
            for (int i = 1; i < n / 2; i++)
                if (db[i] > db[peak]) peak = i;
            Assert.Equal(64, peak);
            // Bin k sits at k / (n * 0.001), so 64 / (1024 * 0.001) = 62.5.
            Assert.Equal(64 / (n * 0.001), freq[64], 9);
        }

        // A constant holds all its power in bin 0, which is then the largest.
        double[] constant = new double[n], f = new double[n / 2], d = new double[n / 2];
        for (int i = 0; i < n; i++)
            constant[i] = 1;
        double least = 0, most = 0;
        Assert.True(new FastFourierTransform().PowerSpectrum_calc(ref constant, ref f, ref d, ref least, ref most, 0.001, 0, n));
        Assert.Equal(1.0, most, 9);
    }

    [Fact]
    public void ExactBlackmanIsZeroAtBothEndsAndOneAtTheCentre()
    {
        FastFourierTransform fft = new FastFourierTransform();
        // For a 101-point window, points 0 and 100 are the two ends and point 50 is the centre.
        Assert.Equal(0.0, (double)Priv.Call(fft, "ExactBlackman", 101.0, 0.0), 9);
        Assert.Equal(0.0, (double)Priv.Call(fft, "ExactBlackman", 101.0, 100.0), 9);
        Assert.Equal(1.0, (double)Priv.Call(fft, "ExactBlackman", 101.0, 50.0), 9);
    }

    /// <summary>
    /// The largest output over the second half, where every filter has settled.
    /// </summary>
    static double Amplitude(filter_interface filter, double period)
    {
        double[] signal = Sine(1024, period);
        double[] output = new double[1024];
        long length = 1024;
        // length is passed by reference, so the call may change it.
        Assert.True(filter.Calculate(ref signal, ref output, ref length));
        double peak = 0;
        // Only samples 256 to 767 are measured, keeping away from both ends of the block.
        for (int i = 256; i < 768; i++)
            peak = Math.Max(peak, Math.Abs(output[i]));
        return peak;
    }

    /// <summary>
    /// Sets the filter type, a cutoff of 0.1 and a length of 100, then returns the same filter for
    /// chaining.
    /// </summary>
    static filter_interface Filter(filter_interface filter, int algorithm)
    {
        filter.FilterType(algorithm);
        filter.CuteoffFrequency(0.1);
        filter.FilterLength(100);
        return filter;
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void LowpassKeepsSlowSinesAndDampsFastOnes(int algorithm)
    {
        // In cycles per sample, period 200 is 0.005 and period 2.5 is 0.4, on either side of the
        // 0.1 cutoff.
        Assert.InRange(Amplitude(Filter(new lowpass(), algorithm), 200), 0.8, 1.2);
        Assert.InRange(Amplitude(Filter(new lowpass(), algorithm), 2.5), 0, 0.3);
    }

    [Fact]
    public void HighpassKeepsFastSinesAndTheRecursiveOneDampsSlowOnes()
    {
        Assert.InRange(Amplitude(Filter(new highpass(), 0), 2.5), 0.8, 1.5);
        Assert.InRange(Amplitude(Filter(new highpass(), 2), 2.5), 0.8, 1.5);
        // Only type 2 is checked for damping the slow sine; type 0 is checked only for passing the
        // fast one.
        Assert.InRange(Amplitude(Filter(new highpass(), 2), 200), 0, 0.3);
    }

    [Fact]
    public void RecursiveFiltersRunForwardThenBackSoEverySampleIsWrittenAndAnImpulseSpreadsEvenly()
    {
        // Each filter of type 2 receives a unit impulse at the centre of 201 samples. NaN seeds
        // reveal any output the filter leaves unwritten, and equal samples at k either side of 100
        // show a symmetric response.
        foreach (filter_interface filter in new filter_interface[] { new lowpass(), new highpass() })
        {
            double[] impulse = new double[201], output = new double[201];
            impulse[100] = 1;
            for (int i = 0; i < output.Length; i++)
                output[i] = double.NaN;
            long length = 201;
            Assert.True(Filter(filter, 2).Calculate(ref impulse, ref output, ref length));
            Assert.DoesNotContain(double.NaN, output);
            for (int k = 1; k < 100; k++)
                Assert.Equal(output[100 - k], output[100 + k], 9);
        }
    }

    [Fact]
    public void UnknownFilterTypeIsRefused()
    {
        filter_interface filter = new lowpass();
        // Type 7 is not one the filter accepts, so Calculate must return false.
        filter.FilterType(7);
        double[] signal = new double[8], output = new double[8];
        long length = 8;
        Assert.False(filter.Calculate(ref signal, ref output, ref length));
    }
}
