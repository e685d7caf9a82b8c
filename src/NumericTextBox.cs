using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SharpBoy
{
    /// <summary>
    /// A text box that takes only decimal digits, or hex digits too when AllowHex is set. Control
    /// keys such as Backspace and Enter pass.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        [DefaultValue(false)]
        public bool AllowHex { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char Key = e.KeyChar;
            if (!char.IsControl(Key) && !char.IsDigit(Key) && !(AllowHex && Uri.IsHexDigit(Key)))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
