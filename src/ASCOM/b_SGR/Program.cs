using System;

namespace ASCOM.b_SGR
{
    /// <summary>
    /// b_SGR.exe DEVICE COMMAND...: opens the controller at DEVICE and sends each COMMAND, hex
    /// bytes joined by '-'; prints each report sent and each LCD text.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            try
            {
                UsbLibrary.UsbHidPort usb = new UsbLibrary.UsbHidPort(args[0]);
                usb.SpecifiedDevice.DataSend += (sender, e) => Console.WriteLine("sent " + BitConverter.ToString(e.data));
                Controller ctrl = new Controller(usb);
                ctrl.setLCD += Console.WriteLine;
                for (int i = 1; i < args.Length; i++)
                    ctrl.send(Array.ConvertAll(args[i].Split('-'), h => Convert.ToByte(h, 16)));
            }
            catch (UsbLibrary.HIDDeviceException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
