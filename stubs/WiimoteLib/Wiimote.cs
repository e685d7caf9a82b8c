// STAND-IN for the Wii remote library (WiimoteLib), NOT the real device code: no package registry
// serves that library, so this offers only the members SharpBoy calls. It stands for a connected
// remote with nothing pressed and no tilt, and it keeps the rumble state it is given.
using System;

namespace WiimoteLib
{
    public class ButtonState
    {
        public bool Plus, Minus, One, Two, Up, Down, Left, Right;
    }

    public struct Point3F
    {
        public float X, Y, Z;
    }

    /// <summary>
    /// Accelerometer reading in g; lying flat, gravity shows only on Z.
    /// </summary>
    public class AccelState
    {
        public Point3F Values = new Point3F { Z = 1.0f };
    }

    public class WiimoteState
    {
        public ButtonState ButtonState = new ButtonState();
        public AccelState AccelState = new AccelState();
        public bool Rumble;
    }

    public class Wiimote
    {
        public WiimoteState WiimoteState = new WiimoteState();

        /// <summary>
        /// Raised when the remote reports a new state; the stand-in reports once on connecting.
        /// </summary>
        public event EventHandler WiimoteChanged;

        public void Connect()
        {
            if (WiimoteChanged != null)
                WiimoteChanged(this, EventArgs.Empty);
        }

        public void SetRumble(bool On)
        {
            WiimoteState.Rumble = On;
        }
    }
}
