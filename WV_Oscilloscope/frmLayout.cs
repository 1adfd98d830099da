/*
 * Declares enums for chart mode, tool-window state, run status and acquisition mode, a struct
 * holding two tool-window states, and a form-closing delegate taking a sender string.
 */
using System.Windows.Forms;
using XCtrls;
using DrabeTo;
using radDSP;

namespace WV_Oscilloscope
{
	/// <summary>
	/// Defines the different chart modes
	/// </summary>
	public enum CHARTMODE
	{
		NORMAL,
		FFT,
		FILTER
	}
	/// <summary>
	/// Defines the toolwindow states
	/// </summary>
    public enum TOOLSSTATUS
    {
		LOCKED,
		UNLOCKED,
		CLOSED,
		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
		OPENTOPMOST,
		CLOSEDTOPMOST,
		OPEN
    }

	public enum STATUS
	{
		STOP, RUN, CONFIG
	}

	public enum MODES
	{
		STOPPED, PAUSED, RUN, RECORD, CONTINUOUS, BLOCK, DATA, OSCILLOSCOPE, XY
	}

	/// <summary>
	/// Both fields are LOCKED, the zero value, in a default-initialised struct.
	/// </summary>
	public struct FORMDISPLAY
	{
		public TOOLSSTATUS	control;
		public TOOLSSTATUS	toolstatus;
	};

}

/// <summary>
/// Declared outside the namespace, so it lives in the global namespace.
/// </summary>
public delegate void ClosingForm(string Sender);
