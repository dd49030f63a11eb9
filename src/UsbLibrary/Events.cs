using System;

namespace UsbLibrary
{
	///<summary>
	///DataRecievedEventHandler
	///called, if data has recieved
	///</summary>
	internal delegate void DataRecievedEventHandler(object sender,DataRecievedEventArgs args);

	///<summary>
	///DataSendEventHandler
	///called, if data has send
	///</summary>
	internal delegate void DataSendEventHandler(object sender,DataSendEventArgs args);

	///<summary>
	///Arguments of the datensendevent
	///</summary>
	internal class DataSendEventArgs : System.EventArgs
	{
		/// <summary>
		/// Only the array reference is stored, not a copy; readonly fixes the reference, not the
		/// bytes.
		/// </summary>
		internal  readonly byte[] data;

		///<summary>
		///constructor of the event
		///</summary>
		///<param name="data">recieved data</param>
		internal DataSendEventArgs(byte[] data) : base()
		{
			this.data = data;
		}
	}

	///<summary>
	///Arguments of the datarecievedevent
	///</summary>
	internal class DataRecievedEventArgs : System.EventArgs
	{
		internal readonly byte[] data;

		///<summary>
		///constructor of the event
		///</summary>
		///<param name="data">recieved data</param>
		internal DataRecievedEventArgs(byte[] data): base()
		{
			// Handlers see the same array the caller passed in, so changing it changes it for them
			// as well.
			this.data = data;
		}
	}
}
