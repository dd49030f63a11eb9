/*
 * Sends one command report to the USB HID device, waits for the matching reply in the controller's
 * shared response list, and passes any status text to setLCD. Each of up to three tries sends the
 * data, then polls the list under the controller's mutex every 50 ms for about 100 ms.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace ASCOM.b_SGR
{
    delegate void SetText(string Text);
    class sendthread
    {
        internal event SetText  setLCD;
        private byte[] data;
        /// <summary>
        /// 255 means no reply yet; a matched reply overwrites it with the status byte.
        /// </summary>
        private byte ans=255;
        UsbLibrary.UsbHidPort usb;
        Controller ctrl;
        int errors = 3;
        internal sendthread(Controller ctrl, UsbLibrary.UsbHidPort usb, byte[] data)
        {
            this.ctrl = ctrl;
            this.usb = usb;
            this.data = data;
        }
        internal void send()
        {
            if (usb.SpecifiedDevice!=null)
            {
                for (int i=0; i<errors; i++) 
                {
                    int ti=System.Environment.TickCount;
                    if (usb.SpecifiedDevice != null) usb.SpecifiedDevice.SendData(data);
                    else return;
                    while (ans == 255 && (System.Environment.TickCount - ti) < 100) 
                    {
                        Thread.Sleep(50);
                        // Lets the window keep processing messages while this thread waits.
                        Application.DoEvents();
                        try
                        {
                            ctrl.resarrayinuse.WaitOne();
                            for (int j = 0; j < ctrl.resarray.Count; j++)
                            {
                                response r = (response)ctrl.resarray[j];
                                // A reply matches when its header is 1, its first body byte echoes
                                // the command byte, and it arrived no earlier than this try's
                                // send.
                                if (r.header == 1 && r.body[0] == data[0] && r.tick >= ti)
                                {
                                    ans = r.body[1];
                                    // Removes the reply so it is not matched again; the break
                                    // leaves the loop before the shifted indexes matter.
                                    ctrl.resarray.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            ctrl.resarrayinuse.ReleaseMutex();
                        }

                    }
                    if (ans != 255) break;
                }
                String Text = "";
                switch (ans)
                {
                    case 0:
                        // Text is still empty here, so status 0 shows nothing.
                        if (Text.Trim() != "") Text = " ";
                        else Text = "";
                        break;
                    case 1: //FCA BUSY 
                        Text = "* CONTROLOR  *     BUSY";
                        break;
                    case 2: //COMMAND  ERROR
                        Text = "*  COMMAND   *     ERROR";
                        break;
                    default:
                        // With no reply, a message appears only for commands with the high bit
                        // clear other than 0x08; for example 0x81 stays silent.
                        if ((data[0] & 0x80) == 0 && data[0] != 0x08) Text = "* CONTROLOR  *   NOT RESPOND";
                        break;
                }
                if (Text != "" && setLCD!=null) setLCD.Invoke(Text);
            }
        }
    }
}
