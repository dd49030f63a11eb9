using System;
using System.Runtime.InteropServices;


namespace UsbLibrary
{
	///<summary>
	///HIDDeviceExeption
	///</summary>
	public class HIDDeviceException :System.ApplicationException
	{
		///<summary>
		///constructor for HIDDeviceException
		///</summary>
		///<param name="strMessage">see Exception(string message)</param>
		public HIDDeviceException(string strMessage) : base(strMessage)
		{
		}

		///<summary>
		///generates a HIDDeviceException using the win32-errorcode
		///</summary>
		///<param name="strMessage">some additional information</param>
		///<returns>a new instance of an HIDDeviceException with winerror code</returns>
		public static HIDDeviceException GenerateWithWinError(string strMessage)
		{
			// GetLastWin32Error must be read right after the failing call, before other interop
			// overwrites it; X8 pads the code to eight hex digits, so 5 becomes 00000005.
			return (new HIDDeviceException(String.Format("Msg:{0} WinEr:{1:X8}",strMessage,Marshal.GetLastWin32Error())));
		}

		///<summary>
		///generates a HIDDeviceException using only a user message
		///</summary>
		///<param name="strMessage">some additional information</param>
		///<returns>a new instance of an HIDDeviceException</returns>
		public static HIDDeviceException GenerateError(string strMessage)
		{
			// Keeps the same "Msg:" prefix as the Win32 variant, without an error code.
			return (new HIDDeviceException(String.Format("Msg:{0}",strMessage)));
		}
	}
}
