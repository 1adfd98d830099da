using System;
using System.ComponentModel;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Offers the current contents of a name list as the property's only values, so the property
	/// grid shows a drop-down whose choice the property's setter turns back into its code.
	/// </summary>
	public abstract class ListConverter : StringConverter
	{
		protected abstract String[] List { get; }

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(List);
		}
	}

	public class RangeConverter : ListConverter
	{
		protected override String[] List { get { return ChanGlob._RangeList; } }
	}

	public class ModeConverter : ListConverter
	{
		protected override String[] List { get { return ChanGlob._ModeList; } }
	}

	public class TriggerModeConverter : ListConverter
	{
		protected override String[] List { get { return DevGlob._TriggerModeList; } }
	}

	public class TriggerConverter : ListConverter
	{
		protected override String[] List { get { return DevGlob._TriggerList; } }
	}

	public class ClockConverter : ListConverter
	{
		protected override String[] List { get { return DevGlob._ClockList; } }
	}
}
