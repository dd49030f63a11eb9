/*
 * Each test builds its own instance, whose Connect joins a Controller through UsbHidPort's stream
 * constructor to a loopback TCP connection. A background thread on the far end reads 65-byte
 * reports, counts them and writes 64-byte replies. The asserts check the LCD texts raised through
 * setLCD, the report count, and the HIDDeviceException messages.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ASCOM.b_SGR;
using UsbLibrary;
using Xunit;

namespace b_SGR.Tests
{
    public class SendthreadTests
    {
        List<string> lcd = new List<string>();
        /// <summary>
        /// Raised by the far-end thread and read only after send has returned.
        /// </summary>
        int reports;
        TcpClient client = new TcpClient();

        /// <summary>
        /// Joins a Controller to a loopback connection whose other end plays the device: it
        /// answers each report with header 1, the command byte and status, or not at all when
        /// status is negative.
        /// </summary>
        Controller Connect(int status)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which LocalEndpoint gives after Start.
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            NetworkStream device = listener.AcceptTcpClient().GetStream();
            // Stop only ends listening; the accepted connection stays open.
            listener.Stop();
            new Thread(() =>
            {
                BinaryReader reader = new BinaryReader(device);
                byte[] report;
                // ReadBytes returns fewer than 65 bytes only at the end of the stream, which ends
                // the loop.
                while ((report = reader.ReadBytes(65)).Length == 65)
                {
                    reports++;
                    byte[] reply = new byte[64];
                    reply[0] = 1;
                    // Index 1 holds the first command byte, because SendData puts report id 0 at
                    // index 0.
                    reply[1] = report[1];
                    reply[2] = (byte)status;
                    if (status >= 0) device.Write(reply, 0, reply.Length);
                }
            }) { IsBackground = true }.Start();
            Controller ctrl = new Controller(new UsbHidPort(client.GetStream()));
            ctrl.setLCD += lcd.Add;
            return ctrl;
        }

        /// <summary>
        /// Static, so each case gets a fresh lcd list and connection; stored goes into resarray
        /// before send, as a reply already waiting.
        /// </summary>
        static SendthreadTests Send(int status, byte command, response stored = null)
        {
            SendthreadTests t = new SendthreadTests();
            Controller ctrl = t.Connect(status);
            if (stored != null) ctrl.resarray.Add(stored);
            ctrl.send(new byte[] { command });
            return t;
        }

        /// <summary>
        /// A busy reply to command that arrived age ms before now.
        /// </summary>
        static response Reply(byte command, int age)
        {
            response r = new response(new byte[] { 1, command, 1 });
            // Lowering tick makes the reply age ms older; a negative age puts it in the future.
            r.tick -= age;
            return r;
        }

        [Fact]
        public void SendShowsTheStatusOfTheReplyOnTheLCD()
        {
            Connect(1).send(new byte[] { 0x21, 0x05 });
            Assert.Equal(new[] { "* CONTROLOR  *     BUSY" }, lcd);
        }

        [Fact]
        public void OnlyAReplyToThisTryIsTaken()
        {
            string[] notRespond = { "* CONTROLOR  *   NOT RESPOND" };
            Assert.Empty(Send(0, 0x10).lcd);
            Assert.Equal(new[] { "*  COMMAND   *     ERROR" }, Send(2, 0x10).lcd);
            SendthreadTests silent = Send(-1, 0x10);
            Assert.Equal(notRespond, silent.lcd);
            // With no reply, command 0x10 is sent three times.
            Assert.Equal(3, silent.reports);
            Assert.Empty(Send(-1, 0x08).lcd);
            Assert.Empty(Send(-1, 0x80).lcd);
            // A stored reply to another command, or one 1000 ms old, does not count as an answer.
            Assert.Equal(notRespond, Send(-1, 0x10, Reply(0x11, -1000)).lcd);
            Assert.Equal(notRespond, Send(-1, 0x10, Reply(0x10, 1000)).lcd);
        }

        [Fact]
        public void OpeningAMissingPathThrows()
        {
            HIDDeviceException e = Assert.Throws<HIDDeviceException>(() => new UsbHidPort("/tmp/b_SGR-none"));
            Assert.Equal("Msg:cannot open /tmp/b_SGR-none WinEr:00000002", e.Message);
        }

        [Fact]
        public void SendingToAGoneDeviceThrows()
        {
            Controller ctrl = Connect(0);
            // Writing after this shutdown fails with an IOException, which SendData turns into a
            // message without WinEr.
            client.Client.Shutdown(SocketShutdown.Send);
            HIDDeviceException e = Assert.Throws<HIDDeviceException>(() => ctrl.send(new byte[] { 0x10 }));
            Assert.StartsWith("Msg:", e.Message);
            Assert.DoesNotContain("WinEr", e.Message);
        }
    }
}
