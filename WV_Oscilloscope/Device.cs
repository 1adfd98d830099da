/*
 * Holds data-acquisition board settings edited in a property grid and finds the board through the
 * EDRE API. SelectDevice must run first. It picks a board by serial number, either the only one
 * present or one chosen in a dialog. It then reads the board's channel count and maximum frequency
 * into a DEV value. The Trigger, TriggerMode and Clock strings map to positions in the DevGlob
 * lists. Frequency is capped by the maximum that SelectDevice reads. GetDev and SetDev copy the
 * whole DEV in or out.
 */
using System;
using System.ComponentModel;
using EDRE;
namespace WV_Oscilloscope
{
	class DevGlob
	{
		/// <summary>
		/// The position of each entry is the number stored in DEV.trig; the same holds for trigmode
		/// and clk with the two lists below.
		/// </summary>
		static internal String[] _TriggerList =
		{
			"EXTRG",
			"SW",
			"PCITRIG"
    };

		static internal String[] _TriggerModeList =
		{
			"Trigger",
			"Hardware Gate",
			"Software Gate",
			"Hardware Enable",
			"Software Enable",
			"Retrigger"
    };

		static internal String[] _ClockList =
		{
			"Internal A",
			"External",
			"Internal B"
    };
	}
	public struct DEV
	{
		public int freq;
		public int trig;
		public int trigmode;
		public int clk;
		public int sn;
		public int adnumchan;
		public int maxfreq;

		/// <summary>
		/// Only freq has a nonzero default; sn, adnumchan and maxfreq stay 0 until SelectDevice
		/// fills them.
		/// </summary>
		public DEV(int n)
		{
			freq = 1000; // main frequancy
			trig = 0; // trigger source, 0 -- ext, 1 -- sw
			trigmode = 0; // trigger mode
			clk = 0; // clock source
			sn = 0; // serial number
			adnumchan = 0; // number of AD channels
			maxfreq = 0; // see device manual
		}
	}
	[DescriptionAttribute("Device Setup")]
	public class Device
	{
		/// <summary>
		/// Cached display strings; null means the next get derives them from the matching DEV
		/// index.
		/// </summary>
		String _trigger, _triggermode, _clock;
		DEV _dev;

		public Device()
		{
			_dev = new DEV(0);
		}
		// Select device by serial number or by dialog if more then one on the bus
		public int SelectDevice()
		{
			// Serial 0 with APINUMDEV asks the API for the number of boards on the bus.
			int count = API.EDRE_Query(0,QUERY.APINUMDEV ,0);
			if (count == 1)
			{
				// With exactly one board, serial 0 is passed to read that board's own serial
				// number.
				_dev.sn = API.EDRE_Query(0, QUERY.BRDSERIALNO , 0);
			}
			else if (count == 0)
			{
				return ERROR.EDRE_HW_ERROR;
			}
			else
			{
				// More than one board: the dialog lets the user pick one, and its SerialNumber
				// supplies the serial.
				EDREApi api = new EDREApi();
				api.SelectDialog();
				_dev.sn = api.SerialNumber; // get connect device number, closing box will not clear this
				if (_dev.sn <= 0) return ERROR.EDRE_HW_ERROR; // serial number is 0 if no device has been attached
			}

			// Each query below returns early with its own error code on a non-positive result. A
			// channel-count failure therefore leaves maxfreq at its previous value.
			_dev.adnumchan = API.EDRE_Query(_dev.sn, QUERY.ADNUMCHAN, 0);
			if (_dev.adnumchan <= 0) return ERROR.EDRE_BAD_PORT;

			_dev.maxfreq = API.EDRE_Query(_dev.sn, QUERY.ADMAXFREQ, 0);
			if (_dev.maxfreq <= 0) return ERROR.EDRE_BAD_FREQUENCY;

			return ERROR.EDRE_OK;
		}

		public int TriggerSource()
		{
			return _dev.trig;
		}
		public int Triggermode()
		{
			return _dev.trigmode;
		}
		public int ClockSource()
		{
			return _dev.clk;
		}
		[DescriptionAttribute("Device Serial Number")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[CategoryAttribute("Device Info")]
		public int SerialNumber
		{
			get
			{
				return _dev.sn;
			}
		}
		[DescriptionAttribute("Maximum sampling frequency")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[CategoryAttribute("Device Info")]
		public int MaxFrequency
		{
			get
			{
				return _dev.maxfreq;
			}
		}
		[DescriptionAttribute("Number of analog input channels")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[CategoryAttribute("Device Info")]
		public int ADChan 
		{ 
			get 
			{
				return _dev.adnumchan;
			}
		}
		[DescriptionAttribute("Device Sampling frequency")]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[CategoryAttribute("Device Setup")]
		public int Frequency
		{
			get 
			{
				return _dev.freq;
			}
			set 
			{
				_dev.freq = value; 
				// Only the upper bound is enforced. Before SelectDevice, maxfreq is 0, so setting
				// 1000 stores 0. Negative values pass through unchanged.
				if (_dev.freq > _dev.maxfreq) _dev.freq = _dev.maxfreq;
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[BrowsableAttribute(true)]
		[TypeConverter(typeof(TriggerModeConverter))]
		[CategoryAttribute("Device Setup")]
		[DescriptionAttribute("Trigger mode, see device manual")]
		public String TriggerMode
		{
			get
			{
				if (_triggermode == null)
				{
					// An out-of-range trigmode shows entry 0, "Trigger"; once cached, the string
					// no longer follows SetDev.
					if (DevGlob._TriggerModeList.Length > _dev.trigmode && _dev.trigmode >= 0)
						_triggermode = DevGlob._TriggerModeList[_dev.trigmode];
					else
						_triggermode = DevGlob._TriggerModeList[0];
				}
				return _triggermode;
			}
			set 
			{ 
				_triggermode = value; 
				if (DevGlob._TriggerModeList.Length > 0)
				{
					// Entries in this list are unique, so at most one index matches; an unlisted
					// string keeps the old trigmode.
					for (int i = 0; i < DevGlob._TriggerModeList.Length; i++) 
					{
						if (_triggermode == DevGlob._TriggerModeList[i]) _dev.trigmode = i;
					}
				}
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[BrowsableAttribute(true)]
		[TypeConverter(typeof(TriggerConverter))]
		[CategoryAttribute("Device Setup")]
		[DescriptionAttribute("Trigger or Gate source, see device manual")]
		public String Trigger
		{
			get
			{
				if (_trigger == null)
				{
					// Index 0 is "EXTRG"; an index outside 0..2 also displays it.
					if (DevGlob._TriggerList.Length > _dev.trig && _dev.trig >= 0)
						_trigger = DevGlob._TriggerList[_dev.trig];
					else
						_trigger = DevGlob._TriggerList[0];
				}
				return _trigger;
			}
			set 
			{ 
				_trigger = value;
				if (DevGlob._TriggerList.Length > 0)
				{
					for (int i = 0; i < DevGlob._TriggerList.Length; i++) 
					{
						if (_trigger == DevGlob._TriggerList[i]) _dev.trig = i;
					}
				}
			}
		}
		[BrowsableAttribute(true)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[TypeConverter(typeof(ClockConverter))]
		[CategoryAttribute("Device Setup")]
		[DescriptionAttribute("Clock source")]
		public String Clock
		{
			get
			{
				if (_clock == null)
				{
					// The same lazy lookup as Trigger, with "Internal A" as the fallback.
					if (DevGlob._ClockList.Length > _dev.clk && _dev.clk >= 0)
						_clock = DevGlob._ClockList[_dev.clk];
					else
						_clock = DevGlob._ClockList[0];
				}
				return _clock;
			}
			set 
			{ 
				_clock = value;
				if (DevGlob._ClockList.Length > 0)
				{
					for (int i = 0; i < DevGlob._ClockList.Length; i++) 
					{
						if (_clock == DevGlob._ClockList[i]) _dev.clk = i;
					}
				}
			}
		}
		/// <summary>
		/// Every field of the out parameter must be assigned, so all seven are copied.
		/// </summary>
		public void GetDev(out DEV pdevice)
		{
			pdevice.freq = _dev.freq;
			pdevice.adnumchan = _dev.adnumchan;
			pdevice.clk = _dev.clk;
			pdevice.maxfreq = _dev.maxfreq;
			pdevice.sn = _dev.sn;
			pdevice.trig = _dev.trig;
			pdevice.trigmode = _dev.trigmode;
		}
		/// <summary>
		/// Overwrites all fields, including sn and maxfreq, and does not clear the cached strings.
		/// </summary>
		public void SetDev(DEV pdevice)
		{
			_dev.freq = pdevice.freq; 
			_dev.trig = pdevice.trig;
			_dev.trigmode = pdevice.trigmode;
			_dev.clk = pdevice.clk;
			_dev.adnumchan = pdevice.adnumchan;
			_dev.maxfreq = pdevice.maxfreq;
			_dev.sn = pdevice.sn;
		}
	}
}
