// TEMPORARY skeleton
namespace WiimoteLib
{
    public class ButtonState { public bool Plus, Minus, One, Two, Up, Down, Left, Right; }
    public class WiimoteState { public ButtonState ButtonState = new ButtonState(); }
    public class Wiimote
    {
        public WiimoteState WiimoteState = new WiimoteState();
        public void SetRumble(bool On) { }
    }
}
