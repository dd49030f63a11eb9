using System.Collections;
using System.Threading;

namespace ASCOM.b_SGR
{
    /// <summary>
    /// Keeps the replies of the hand controller in resarray and sends it commands.
    /// </summary>
    class Controller
    {
        internal event SetText setLCD;
        /// <summary>
        /// Replies arrive on the reading thread, so resarrayinuse guards resarray.
        /// </summary>
        internal ArrayList resarray = new ArrayList();
        internal Mutex resarrayinuse = new Mutex();
        UsbLibrary.UsbHidPort usb;
        internal Controller(UsbLibrary.UsbHidPort usb)
        {
            this.usb = usb;
            usb.SpecifiedDevice.DataRecieved += DataRecieved;
        }
        void DataRecieved(object sender, UsbLibrary.DataRecievedEventArgs args)
        {
            resarrayinuse.WaitOne();
            resarray.Add(new response(args.data));
            resarrayinuse.ReleaseMutex();
        }
        internal void send(byte[] data)
        {
            sendthread s = new sendthread(this, usb, data);
            s.setLCD += setLCD;
            s.send();
        }
    }
}
