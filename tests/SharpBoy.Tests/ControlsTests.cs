/*
 * Exercises the joypad register at FF00, driven by the key binding dialog, by the machine's
 * KeysDown array (indexed by Keys value) and by the static remote controller state in
 * WiimoteHandler. The dialog's private buttons, fields and key handlers are reached by reflection
 * through Member and Call, and Pad reads back one selected key group. Every test changes state
 * that later tests also read, so each finally block puts back the bindings and the remote flag and
 * values, and clears KeysDown.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using SharpBoy.GBMachine;
using Xunit;

namespace SharpBoy.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Reads a non-public instance field by name; a misspelt name makes GetField return null,
        /// and the test then fails with a NullReferenceException instead of a clear message.
        /// </summary>
        static object Member(object Obj, string Name)
        {
            return Obj.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Obj);
        }

        /// <summary>
        /// Invokes a non-public instance method found by name alone, so Args must match its
        /// parameters, and an overloaded name would make GetMethod throw AmbiguousMatchException.
        /// </summary>
        static object Call(object Obj, string Name, params object[] Args)
        {
            return Obj.GetType().GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Obj, Args);
        }

        // Joypad nibble read back after selecting buttons (0x10) or directions (0x20)
        static int Pad(Machine GB, byte Select)
        {
            // A held key reads as a 0 bit, so 0x0F means nothing in the selected group is pressed.
            GB.Memory.Write(0xFF00, Select);
            // The upper bits are masked off so that only the four key lines are compared.
            return GB.Memory.Read(0xFF00) & 0x0F;
        }

        // Clicks a key's button in the dialog and presses the new key
        static void Rebind(ControlSetup CS, int Row, Keys Key)
        {
            ((Button[])Member(CS, "KeyButtons"))[Row].PerformClick();
            // While waiting, dialog keys (Tab here) are not used for navigation
            Assert.False((bool)Call(CS, "ProcessDialogKey", Keys.Tab));
            // The key goes straight to OnKeyDown, and the waiting row records it as its new
            // binding.
            Call(CS, "OnKeyDown", new KeyEventArgs(Key));
        }

        [Fact]
        public void DialogRebindingMovesJoypadBit()
        {
            var GB = TestMachine.Load(new RomBuilder().Data);
            // Saved holds the bindings from before the test, and the finally block puts them back.
            var Saved = GB.Setup.Input;
            try
            {
                // The remote is turned off so that the keyboard feeds FF00; while the remote is
                // on, keys are ignored.
                GB.Setup.UseWiimote = false;
                var CS = new ControlSetup(GB);
                CS.Show();
                Rebind(CS, 1, Keys.Q);
                ((Button)Member(CS, "button1")).PerformClick();
                // button1 applies the dialog, so row 1 has made Q the A key, and B keeps its old
                // key.
                Assert.Equal(Keys.Q, GB.Setup.Input.A);
                Assert.Equal(Saved.B, GB.Setup.Input.B);

                GB.KeysDown[(int)Saved.A] = true;
                // Holding the old A key no longer changes anything, so the button group reads
                // 0x0F.
                Assert.Equal(0x0F, Pad(GB, 0x10));
                GB.KeysDown[(int)Keys.Q] = true;
                // Q now clears bit 0 of the button group, giving 0x0E, and the direction group
                // below stays at 0x0F.
                Assert.Equal(0x0E, Pad(GB, 0x10));
                Assert.Equal(0x0F, Pad(GB, 0x20));

                // Cancel leaves the bindings as they were
                CS = new ControlSetup(GB);
                CS.Show();
                // Row 0 is rebound to W and the change is then discarded with button2, so B must
                // still hold its saved key.
                Rebind(CS, 0, Keys.W);
                ((Button)Member(CS, "button2")).PerformClick();
                Assert.Equal(Saved.B, GB.Setup.Input.B);
            }
            finally
            {
                GB.Setup.Input = Saved;
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
            }
        }

        [Fact]
        public void JoypadInterruptOnlyWhileAKeyIsDown()
        {
            var R = new RomBuilder();
            R.Halt();
            var GB = TestMachine.Load(R.Data);
            try
            {
                // Selects the button group, so that Start, a button, shows on the key lines.
                GB.Memory.Write(0xFF00, 0x10);
                // IF is cleared, so any joypad bit seen later was raised during this test.
                GB.Memory.IOHRAM[0x0F] = 0;
                TestMachine.RunFrames(2);
                // Two frames pass with no key held, and no joypad request is raised.
                Assert.Equal(0, GB.Memory.IOHRAM[0x0F] & Interrupt.INT_JOYPAD);
                GB.KeysDown[(int)GB.Setup.Input.Start] = true;
                TestMachine.RunFrames(1);
                Assert.Equal(Interrupt.INT_JOYPAD, GB.Memory.IOHRAM[0x0F] & Interrupt.INT_JOYPAD);
            }
            finally
            {
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
            }
        }

        [Fact]
        public void JoypadWithNeitherOrBothGroupsSelected()
        {
            var R = new RomBuilder();
            R.Store(0xFF00, 0x30).Emit(0xF0, 0x00, 0xEA, 0x00, 0xC0);   // neither group
            R.Store(0xFF00, 0x00).Emit(0xF0, 0x00, 0xEA, 0x01, 0xC0);   // both groups
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data);
            try
            {
                // A is bit 0 of the buttons and Left is bit 1 of the directions. With 0x30 neither
                // group is selected and all bits read 1, giving 0xFF. With 0x00 both are selected
                // and their lines combine, clearing bits 0 and 1: the low nibble is 0xC, the top
                // bits read 1 and the select bits 0, giving 0xCC.
                GB.KeysDown[(int)GB.Setup.Input.A] = true;
                GB.KeysDown[(int)GB.Setup.Input.Left] = true;
                TestMachine.RunTo(End);
                Assert.Equal(0xFF, GB.Memory.Read(0xC000));
                Assert.Equal(0xCC, GB.Memory.Read(0xC001));
            }
            finally
            {
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
            }
        }

        [Fact]
        public void RemoteButtonsDriveJoypad()
        {
            var GB = TestMachine.Load(new RomBuilder().Data);
            var Buttons = WiimoteHandler.WMState.ButtonState;
            try
            {
                GB.Setup.UseWiimote = false;
                var CS = new ControlSetup(GB);
                CS.Show();
                ((CheckBox)Member(CS, "checkBox1")).Checked = true;
                ((Button)Member(CS, "button1")).PerformClick();
                // Checking checkBox1 and applying with button1 turns remote input on.
                Assert.True(GB.Setup.UseWiimote);

                // The keyboard is ignored; Plus is Start, and the sideways remote's Left is Down
                GB.KeysDown[(int)GB.Setup.Input.A] = true;
                Buttons.Plus = true;
                Buttons.Left = true;
                // Plus clears bit 3 of the buttons (0x0F becomes 0x07), while the held A key
                // leaves bit 0 set. Left clears bit 3 of the directions in the same way.
                Assert.Equal(0x07, Pad(GB, 0x10));
                Assert.Equal(0x07, Pad(GB, 0x20));
            }
            finally
            {
                GB.Setup.UseWiimote = false;
                Buttons.Plus = Buttons.Left = false;
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
            }
        }

        [Fact]
        public void RemoteTiltMovesMBC7Sensor()
        {
            var GB = TestMachine.Load(new RomBuilder(0x22, 0, 0).Data, "tilt.gb");
            var Accel = WiimoteHandler.WMState.AccelState;
            try
            {
                GB.Setup.UseWiimote = true;
                // A sensitivity of 1.0 passes the readings on unscaled, so X stays 0.5.
                GB.Setup.WiimoteSensitivity = 1.0f;
                // A shake past 1g is held to full tilt
                Accel.Values.X = 0.5f;
                Accel.Values.Y = -1.5f;
                // Initialize reads the accelerometer into XDist and YDist, and Y's -1.5 is clamped
                // to -1.0.
                Assert.True(WiimoteHandler.Initialize());
                Assert.Equal(0.5f, WiimoteHandler.XDist);
                Assert.Equal(-1.0f, WiimoteHandler.YDist);

                // The magnitude-1 reading moves the sensor's X to 0x7FF+100 = 0x863, and the 0.5
                // reading moves Y to 0x7FF-50 = 0x7CD. One step back toward 0x7FF then gives 0x862
                // and 0x7CE.
                GB.MBC.MBC7CheckTilt();
                // X: 0x7FF + 1 * 100, Y: 0x7FF - 0.5 * 100, each then one step back toward centre
                Assert.Equal(0x862, GB.Memory.Read(0xA020) | (GB.Memory.Read(0xA030) << 8));
                Assert.Equal(0x7CE, GB.Memory.Read(0xA040) | (GB.Memory.Read(0xA050) << 8));
            }
            finally
            {
                GB.Setup.UseWiimote = false;
                Accel.Values.X = Accel.Values.Y = 0.0f;
                WiimoteHandler.XDist = WiimoteHandler.YDist = 0.0f;
            }
        }
    }
}
