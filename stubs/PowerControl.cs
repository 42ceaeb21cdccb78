// Stand-in for the Windows power-off that the converter asks for when its queue is done and
// "Shutdown When Complete" is checked. No run may power off this machine, so the request is only
// counted and written to the console.
using System;

namespace Zalnetra.Win32
{
    static class PowerControl
    {
        public static int PowerOffRequests;

        public static void Shutdown()
        {
            PowerOffRequests++;
            Console.WriteLine("Power-off requested (stand-in: this machine stays on).");
        }
    }
}
