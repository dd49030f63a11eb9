using System;

namespace ASCOM.b_SGR
{
    /// <summary>
    /// One input report of the controller, header and then body; tick is the time it arrived.
    /// </summary>
    class response
    {
        internal byte header;
        internal byte[] body;
        internal int tick = Environment.TickCount;
        internal response(byte[] report)
        {
            header = report[0];
            body = new byte[report.Length - 1];
            Array.Copy(report, 1, body, 0, body.Length);
        }
    }
}
