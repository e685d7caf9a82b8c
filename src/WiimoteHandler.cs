using System;
using WiimoteLib;

namespace SharpBoy
{
    /// <summary>
    /// The one Wii remote shared by all machines: its buttons stand in for the joypad, and its
    /// accelerometer tilt drives the MBC7 sensor.
    /// </summary>
    public static class WiimoteHandler
    {
        public static Wiimote WM = new Wiimote();
        public static WiimoteState WMState = WM.WiimoteState;
        // Tilt from -1 to 1 on the remote's X and Y axes; 0 is level
        public static float XDist, YDist;

        /// <summary>
        /// Connects to the remote; false when none can be reached.
        /// </summary>
        public static bool Initialize()
        {
            try
            {
                WM.WiimoteChanged -= WM_Changed;
                WM.WiimoteChanged += WM_Changed;
                WM.Connect();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        private static void WM_Changed(object sender, EventArgs e)
        {
            // Held still, each axis reads the sine of its tilt in g; shaking can go past 1g
            XDist = Math.Max(-1.0f, Math.Min(1.0f, WMState.AccelState.Values.X));
            YDist = Math.Max(-1.0f, Math.Min(1.0f, WMState.AccelState.Values.Y));
        }
    }
}
