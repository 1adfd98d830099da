/*
 * Holds one analog input channel's settings for a property grid. Each Channel wraps a CHAN value.
 * Its string properties VoltageRange and Mode are converted to and from positions in the ChanGlob
 * lists. The gain and range fields hold those positions. GetChannel and SetChannel move the whole
 * CHAN in or out field by field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WV_Oscilloscope
{
	/// <summary>
	/// gain is an index into ChanGlob._RangeList and range is an index into ChanGlob._ModeList, not
	/// voltages or mode codes.
	/// </summary>
	public struct CHAN
	{
		public int channel;
		public bool enabled;
		public System.Drawing.Color color;
		public int gain;
		public int range;
		/// <summary>
		/// A struct constructor must assign every field, so a new channel starts disabled, red, and
		/// at index 0 of both lists.
		/// </summary>
		public CHAN(int num)
		{
			channel = num;
			enabled = false;
			color = Color.Red;
			gain = 0;
			range = 0;
		}
	}
	class ChanGlob
	{
		/// <summary>
		/// The position of each label is the gain value stored, so reordering changes stored
		/// settings; several labels repeat, such as "20V unipolar" at 7 and 15.
		/// </summary>
		static internal String[] _RangeList =
		{
			"10V bipolar",
			"5V bipolar",
			"2V bipolar",
			"1V bipolar",
			"0.5V bipolar",
			"0.2V bipolar",
			"0.1V bipolar",
			"20V unipolar",
			"10V unipolar",
			"4V unipolar",
			"2V unipolar",
			"1V unipolar",
			"0.4V unipolar",
			"0.2V unipolar",
			"40V unipolar",
			"20V unipolar",
			"8V unipolar",
			"4V unipolar",
			"2V unipolar",
			"0.8V unipolar"
    };

		static internal String[] _ModeList =
		{
			"single ended ground",
			"differential (I+/I-)"
    };
	}
	[DescriptionAttribute("Channel Setup")]
	public class Channel
	{
		CHAN _chan;
		/// <summary>
		/// Text shown in the grid, cached on first read; null means it has not been derived from
		/// the index yet.
		/// </summary>
		String _mode, _vrange;

		public Channel(int c)
		{
			_chan = new CHAN(c);
		}
		public int Gain()
		{
			return _chan.gain;
		}
		public int Range()
		{
			return _chan.range;
		}

		/// <summary>
		/// RefreshProperties.All makes a PropertyGrid re-read every property after this one
		/// changes.
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[DescriptionAttribute("Channel number")]
		[CategoryAttribute("Channel Info")]
		public int Number
		{
			get
			{
				return _chan.channel;
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[DescriptionAttribute("Channel will be added to sampling list")]
		[CategoryAttribute("Channel Setup")]
		public bool Enabled
		{
			get
			{
				return _chan.enabled;
			}
			set
			{
				_chan.enabled = value;
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[BrowsableAttribute(true)]
		[TypeConverter(typeof(RangeConverter))]
		[CategoryAttribute("Channel Setup")]
		[DescriptionAttribute("Input voltage span. See device manual for details.")]
		public String VoltageRange
		{
			get
			{
				// The text is derived from gain only while the cache is empty; an out-of-range
				// gain falls back to entry 0, and after that the cached string is returned even if
				// SetChannel later changes gain.
				if (_vrange == null)
				{
					if (ChanGlob._RangeList.Length > _chan.gain && _chan.gain >= 0)
						_vrange = ChanGlob._RangeList[_chan.gain];
					else
						_vrange = ChanGlob._RangeList[0];
				}
				return _vrange;
			}
			set 
			{ 
				_vrange = value; 
				if (ChanGlob._RangeList.Length > 0)
				{
					// The loop has no break, so the last match wins: "20V unipolar" sets gain 15,
					// not 7. An unlisted string is still stored as the text while gain keeps its
					// old value.
					for (int i = 0; i < ChanGlob._RangeList.Length; i++) 
					{
						if (_vrange == ChanGlob._RangeList[i]) _chan.gain = i;
					}
				}
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[BrowsableAttribute(true)]
		[TypeConverter(typeof(ModeConverter))]
		[CategoryAttribute("Channel Setup")]
		[DescriptionAttribute("Set input mode to use AGND or pair channel as input reference. As well as setup input range to Bipolar or Unipolar if available. See device manual for details.")]
		public String Mode
		{
			get
			{
				if (_mode == null)
				{
					// Same lazy lookup as VoltageRange: a range outside 0..1 shows "single ended
					// ground".
					if (ChanGlob._ModeList.Length > _chan.range && _chan.range >= 0)
						_mode = ChanGlob._ModeList[_chan.range];
					else
						_mode = ChanGlob._ModeList[0];
				}
				return _mode;
			}
			set 
			{ 
				_mode = value;
				if (ChanGlob._ModeList.Length > 0)
				{
					// A string matching neither mode leaves range unchanged but is still cached as
					// the displayed text.
					for (int i = 0; i < ChanGlob._ModeList.Length; i++) 
					{
						if (_mode == ChanGlob._ModeList[i]) _chan.range = i;
					}
				}
			}
		}
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[CategoryAttribute("Channel Setup")]
		[DescriptionAttribute("Set channel display color")]
		public System.Drawing.Color Color
		{
			get
			{
				return _chan.color;
			}
			set
			{
				_chan.color = value;
			}
		}
		/// <summary>
		/// An out parameter must be fully assigned before returning, so every CHAN field is copied.
		/// </summary>
		public void GetChannel(out CHAN channel)
		{
			channel.channel = _chan.channel;
			channel.color = _chan.color;
			channel.enabled = _chan.enabled;
			channel.gain = _chan.gain;
			channel.range = _chan.range;
		}
		/// <summary>
		/// Overwrites all fields, including the channel number, but does not clear the cached
		/// _vrange and _mode strings.
		/// </summary>
		public void SetChannel(CHAN channel)
		{
			_chan.channel = channel.channel;
			_chan.color = channel.color;
			_chan.enabled = channel.enabled;
			_chan.gain = channel.gain;
			_chan.range = channel.range;
		}
	}
}
