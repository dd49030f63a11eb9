using System;
using System.IO;

namespace UsbLibrary
{
	///<summary>
	///UsbHidPort
	///the port to the HID device of the controller
	///</summary>
	internal class UsbHidPort
	{
		///<summary>
		///the open device, null while no device is open
		///</summary>
		internal SpecifiedDevice SpecifiedDevice;

		///<summary>
		///opens the HID device by its path
		///</summary>
		///<param name="path">path of the device, on Linux a hidraw node such as /dev/hidraw0</param>
		internal UsbHidPort(string path)
		{
			FileStream stream;
			try
			{
				stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
			}
			catch (Exception)
			{
				throw HIDDeviceException.GenerateWithWinError("cannot open " + path);
			}
			SpecifiedDevice = new SpecifiedDevice(stream);
		}

		///<summary>
		///uses a device that is already open
		///</summary>
		///<param name="stream">stream of the device</param>
		internal UsbHidPort(Stream stream)
		{
			SpecifiedDevice = new SpecifiedDevice(stream);
		}
	}
}
