/*
 * Declares the kernel32 SetThreadExecutionState import and the flags that ask Windows to keep the
 * system awake.
 */
using System.Runtime.InteropServices;

namespace USB_Charger
{
	static class NativeMethods
	{
		public const uint ES_CONTINUOUS = 0x80000000;
		public const uint ES_SYSTEM_REQUIRED = 0x00000001;

	    [DllImport("kernel32.dll")]
	    public static extern uint SetThreadExecutionState(uint esFlags);
	}
}
