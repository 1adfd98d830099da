using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using dialog;

/// <summary>
/// The native instance handle that WinMain's signature names.
/// </summary>
public struct HINSTANCE__
{
}

internal class Module
{
	[STAThread]
	public unsafe static int Main()
	{
		return WinMain(null, null, null, 1);
	}

	/// <summary>
	/// PreserveSig returns the driver's int status code as it is, rather than as an exception.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int EDRE_Query(uint boardNumber, uint queryCode, uint parameter);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int EDRE_StrBoardName(uint boardNumber, sbyte* name);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int b([In] void* _arg1, [In] uint _arg2, [In] void* _arg3);

	public unsafe static int WinMain([In] HINSTANCE__* hInstance, [In] [Optional] HINSTANCE__* hPrevInstance, [In] [Out] [Optional] [MarshalAs(UnmanagedType.LPStr, SafeArrayUserDefinedSubType = typeof(sbyte))] sbyte* lpCmdLine, [In] int nCmdShow)
	{
		// Windows Forms needs a single-threaded apartment for the clipboard and common dialogs, so
		// set it before the first form is created. Mono refuses to set it on a running thread, so
		// it is set only where the start has not made it STA already.
		if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
			Thread.CurrentThread.ApartmentState = ApartmentState.STA;
		// Blocks until the select window closes; the process then exits with 0.
		Application.Run(new select());
		return 0;
	}
}
