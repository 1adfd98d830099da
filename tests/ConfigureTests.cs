/*
 * Tests board discovery and the configure dialog. They steer the EDRE driver's board count through
 * the EDRE_BOARDS environment variable and check what WVConfig.GetDeviceInfo puts into DEV, CHAN
 * and the shared lists in ChanGlob and DevGlob. They then edit frmConfigure's private Device and
 * Channel objects the way a property grid would. Finally they check the numeric codes GetConfig
 * hands back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using EDRE;
using WV_Oscilloscope;
using Xunit;

/// <summary>
/// Finding the board at start and configuring device and channels.
/// </summary>
public class ConfigureTests
{
    [Fact]
    public void GetDeviceInfoFindsTheBoardAndLoadsItsLists()
    {
        Environment.SetEnvironmentVariable("EDRE_BOARDS", "1");
        // The 64 CHAN entries leave room beyond the 16 channels the board reports.
        CHAN[] chan = new CHAN[64];
        DEV dev = new DEV(0);
        Assert.Equal(ERROR.EDRE_OK, new WVConfig().GetDeviceInfo(ref chan, ref dev));
        Assert.Equal(API.EDRE_Query(0, QUERY.BRDSERIALNO, 0), dev.sn);
        Assert.Equal(new[] { 16, 100000 }, new[] { dev.adnumchan, dev.maxfreq });
        Assert.Equal(15, chan[15].channel);
        // The range list holds one entry per range the driver reports for this serial number.
        Assert.Equal(API.EDRE_Query(dev.sn, QUERY.ADNUMRANGES, 0), ChanGlob._RangeList.Length);
        Assert.Contains("0-20 / ±10 V", ChanGlob._RangeList);
        // Concatenating 2.5 formats it with the current culture's decimal separator.
        Assert.Contains("0-5 / ±" + 2.5 + " V", ChanGlob._RangeList);
        Assert.Contains("0-1000 / ±500 mV", ChanGlob._RangeList);
        Assert.Equal(new[] { "Single ended, Unipolare", "Single ended, Bipolare", "Differential ended, Unipolare", "Differential ended, Bipolare" }, ChanGlob._ModeList);
        Assert.Equal(new[] { "Internal", "External", "Reference" }, DevGlob._TriggerList);
        Assert.Equal(new[] { "Positive Signal", "Negative Signal", "Rising Edge", "Falling Edge" }, DevGlob._TriggerModeList);
        Assert.Equal(new[] { "Internal", "External", "Undefined" }, DevGlob._ClockList);
    }

    [Fact]
    public void GetDeviceInfoWithoutABoardFailsAndWithSeveralTakesTheFirst()
    {
        CHAN[] chan = new CHAN[64];
        DEV dev = new DEV(0);
        try
        {
            Environment.SetEnvironmentVariable("EDRE_BOARDS", "0");
            // With no board on the bus, GetDeviceInfo returns a hardware error.
            Assert.Equal(ERROR.EDRE_HW_ERROR, new WVConfig().GetDeviceInfo(ref chan, ref dev));
            Environment.SetEnvironmentVariable("EDRE_BOARDS", "3");
            Assert.Equal(ERROR.EDRE_OK, new WVConfig().GetDeviceInfo(ref chan, ref dev));
            // With three boards, the serial number filled in is the one the driver gives for index
            // 0.
            Assert.Equal(API.EDRE_Query(0, QUERY.BRDSERIALNO, 0), dev.sn);
        }
        finally
        {
            // Setting null deletes the variable from the process environment, even when an
            // assertion above failed.
            Environment.SetEnvironmentVariable("EDRE_BOARDS", null);
        }
    }

    /// <summary>
    /// Picks the index-th standard value from a property's type converter and sets it through the
    /// descriptor, as a property grid drop-down would. The property must accept only those values.
    /// The chosen text is returned for checking.
    /// </summary>
    static string Choice(object component, string property, int index)
    {
        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property];
        Assert.True(descriptor.Converter.GetStandardValuesExclusive());
        object value = descriptor.Converter.GetStandardValues().Cast<object>().ElementAt(index);
        descriptor.SetValue(component, value);
        return (string)value;
    }

    [Fact]
    public void ConfigureDialogHandsBackTheEditsAsCodes()
    {
        // The main form is built only to obtain a MAINSETUP with its device and channels, and is
        // disposed at once.
        frmMain form = OscilloscopeTests.Scope(1000, 0);
        MAINSETUP setup = OscilloscopeTests.Setup(form);
        form.Dispose();

        frmConfigure dialog = new frmConfigure();
        dialog.Init(setup.chan, setup.dev);
        Device device = Priv.Get<Device>(dialog, "_device");
        Channel[] channels = Priv.Get<Channel[]>(dialog, "_channels");
        Assert.Equal(16, channels.Length);
        // This is set above the board's maximum rate of 100000.
        device.Frequency = 250000;
        // Trigger index 1, TriggerMode index 3 and Clock index 2 should come back below as the
        // codes 1, 3 and 2.
        Assert.Equal("External", Choice(device, "Trigger", 1));
        Assert.Equal("Falling Edge", Choice(device, "TriggerMode", 3));
        Assert.Equal("Undefined", Choice(device, "Clock", 2));
        channels[2].Enabled = true;
        channels[2].Color = Color.Green;
        Assert.Equal(ChanGlob._RangeList[4], Choice(channels[2], "VoltageRange", 4));
        Assert.Equal("Differential ended, Unipolare", Choice(channels[2], "Mode", 2));

        DEV dev;
        dialog.GetConfig(ref setup.chan, out dev);
        dialog.Dispose();
        // The board's maximum caps the frequency.
        Assert.Equal(new[] { 100000, 1, 3, 2 }, new[] { dev.freq, dev.trig, dev.trigmode, dev.clk });
        Assert.True(setup.chan[2].enabled);
        Assert.Equal(Color.Green, setup.chan[2].color);
        // The chosen voltage range index 4 comes back as gain, and the mode index 2 comes back as
        // range.
        Assert.Equal(new[] { 4, 2 }, new[] { setup.chan[2].gain, setup.chan[2].range });
        // Channel 3 was not edited, so it keeps its disabled state from the setup.
        Assert.False(setup.chan[3].enabled);
    }
}
