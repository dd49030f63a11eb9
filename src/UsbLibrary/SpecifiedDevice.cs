using System;
using System.IO;
using System.Threading;

namespace UsbLibrary
{
	///<summary>
	///SpecifiedDevice
	///the open HID device: writes output reports and reads input reports in the background
	///</summary>
	internal class SpecifiedDevice
	{
		internal event DataSendEventHandler DataSend;
		internal event DataRecievedEventHandler DataRecieved;
		private Stream stream;

		///<summary>
		///constructor, starts reading the input reports
		///</summary>
		///<param name="stream">stream of the device</param>
		internal SpecifiedDevice(Stream stream)
		{
			this.stream = stream;
			Thread reader = new Thread(Read);
			reader.IsBackground = true;
			reader.Start();
		}

		///<summary>
		///writes one output report: report id 0, then data, zero-padded to 65 bytes
		///</summary>
		///<param name="data">data to send</param>
		internal void SendData(byte[] data)
		{
			byte[] report = new byte[65];
			Array.Copy(data, 0, report, 1, data.Length);
			try
			{
				stream.Write(report, 0, report.Length);
				stream.Flush();
			}
			catch (IOException)
			{
				throw HIDDeviceException.GenerateError("cannot write to the device");
			}
			if (DataSend != null) DataSend(this, new DataSendEventArgs(data));
		}

		///<summary>
		///reads 64-byte input reports until the stream ends or fails
		///</summary>
		private void Read()
		{
			try
			{
				while (true)
				{
					byte[] report = new byte[64];
					for (int n = 0; n < report.Length; )
					{
						int r = stream.Read(report, n, report.Length - n);
						if (r == 0) return;
						n += r;
					}
					if (DataRecieved != null) DataRecieved(this, new DataRecievedEventArgs(report));
				}
			}
			catch (IOException)
			{
			}
		}
	}
}
