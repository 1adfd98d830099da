namespace DrabeTo
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Scope plots against the sample index and scrolls; XScope plots against stored X values.
	/// VOLTAGE_TIME and X_Y are the same two modes under the oscilloscope's names.
	/// </summary>
	public enum MODE
	{
		Scope,
		XScope,
		VOLTAGE_TIME = Scope,
		X_Y = XScope
	}

	/// <summary>
	/// One channel's samples.
	/// </summary>
	public class CHANNELDATA
	{
		public float[] buffer;
		public CHANNELDATA(int size)
		{
			buffer = new float[size];
		}
	}

	/// <summary>
	/// The chart's settings, with room for chan channels.
	/// </summary>
	public struct CHART
	{
		public int maxx, minx, chartwidth;
		public float maxy, miny;
		public int leftspace, rightspace, topspace, bottomspace;
		public string title, XCaption, YCaption;
		public Color bordercolor, backcolor, chartbackcolor, outerbordercolor;
		public bool autosize, autosizewidth;
		public MODE mode;
		public int numchan;
		public Color[] chancolor;
		public bool[] visible;

		public CHART(int chan)
		{
			minx = 0;
			maxx = 500;
			chartwidth = 500;
			maxy = 10;
			miny = -10;
			leftspace = 60;
			rightspace = 20;
			topspace = 20;
			bottomspace = 20;
			title = "";
			XCaption = "";
			YCaption = "";
			bordercolor = Color.Black;
			backcolor = SystemColors.Control;
			chartbackcolor = SystemColors.Control;
			outerbordercolor = Color.Black;
			autosize = false;
			autosizewidth = false;
			mode = MODE.Scope;
			numchan = 0;
			chancolor = new Color[chan];
			visible = new bool[chan];
			// Every channel starts visible.
			for (int i = 0; i < chan; i++)
				visible[i] = true;
		}
	}

	public class Win32Support
	{
		public enum TernaryRasterOperations : uint
		{
			SRCCOPY = 0x00CC0020
		}

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, TernaryRasterOperations rop);
	}
}
