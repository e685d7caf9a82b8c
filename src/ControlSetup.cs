using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SharpBoy
{
    /// <summary>
    /// Key bindings and Wii remote settings of one machine. A key is rebound by clicking its
    /// button and pressing the new key; OK stores everything in the machine's Setup.
    /// </summary>
    public partial class ControlSetup : Form
    {
        private GBMachine.Machine ThisMachine;

        private Form _instanceref;
        public Form InstanceRef
        { get { return _instanceref; } set { _instanceref = value; } }

        // Row captions; without the spaces they are the InputStruct field names
        private static string[] KeyNames = { "B", "A", "Start", "Select", "Up", "Down", "Left", "Right",
                                             "Tilt Up", "Tilt Down", "Tilt Left", "Tilt Right", "Speed" };
        private Button[] KeyButtons = new Button[KeyNames.Length];
        // The bindings being edited, boxed so that a field can be set by name
        private object Input;
        // Row waiting for its new key, or -1
        private int Waiting = -1;

        public ControlSetup(GBMachine.Machine NewMachine)
        {
            ThisMachine = NewMachine;
            InitializeComponent();
            for (int i = 0; i < KeyNames.Length; i++)
            {
                // Joypad keys on the left, tilt and speed on the right
                int X = (i < 8) ? 12 : 172, Y = 12 + (i % 8) * 26;
                Controls.Add(new Label { Text = KeyNames[i], Location = new Point(X, Y + 5), AutoSize = true });
                KeyButtons[i] = new Button { Location = new Point(X + 63, Y), Size = new Size(85, 23), Tag = i, TabIndex = i };
                KeyButtons[i].Click += KeyButton_Click;
                Controls.Add(KeyButtons[i]);
            }
        }

        private static FieldInfo KeyField(int Index)
        {
            return typeof(GBMachine.Machine.InputStruct).GetField(KeyNames[Index].Replace(" ", ""));
        }

        private void ShowKeys()
        {
            for (int i = 0; i < KeyButtons.Length; i++)
                KeyButtons[i].Text = (i == Waiting) ? "Press a key" : KeyField(i).GetValue(Input).ToString();
        }

        // A dialog shown again is the same instance, so the settings are read on every showing
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
                return;
            Input = ThisMachine.Setup.Input;
            Waiting = -1;
            ShowKeys();
            checkBox1.Checked = ThisMachine.Setup.UseWiimote;
            numericUpDown1.Value = (decimal)Math.Max(0.0f, Math.Min(2.0f, ThisMachine.Setup.WiimoteSensitivity));
            numericUpDown1.Enabled = checkBox1.Checked;
        }

        // While a key is awaited, arrows, Tab, Enter and Escape must reach KeyDown
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return (Waiting == -1) && base.ProcessDialogKey(keyData);
        }

        private void KeyButton_Click(object sender, EventArgs e)
        {
            Waiting = (int)((Button)sender).Tag;
            ShowKeys();
        }

        private void ControlSetup_KeyDown(object sender, KeyEventArgs e)
        {
            if (Waiting == -1)
                return;
            KeyField(Waiting).SetValue(Input, e.KeyCode);
            Waiting = -1;
            ShowKeys();
            e.Handled = e.SuppressKeyPress = true;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking connects the remote; if none answers, the box is cleared again
            if (checkBox1.Checked && !ThisMachine.Setup.UseWiimote && !WiimoteHandler.Initialize())
                checkBox1.Checked = false;
            numericUpDown1.Enabled = checkBox1.Checked;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ThisMachine.Setup.Input = (GBMachine.Machine.InputStruct)Input;
            ThisMachine.Setup.UseWiimote = checkBox1.Checked;
            ThisMachine.Setup.WiimoteSensitivity = (float)numericUpDown1.Value;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
