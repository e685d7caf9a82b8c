/*
 * Edits the breakpoint list held in Program.GB.Breakpoints through a text box and an owner-drawn
 * list. Add/Edit parses text of the form flags,address[,bank], where the flags field may contain
 * r, w and x and the numbers are hex. It then appends a new Breakpoint or replaces the selected
 * one. UpdateBPList rebuilds the list with one row per breakpoint in the same order, so a row's
 * index is its index in Breakpoints, and selecting a row copies its stored definition back into
 * the text box. Delete removes the selected breakpoint, and Space or a left double-click toggles
 * it on and off.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SharpBoy.xdHelpers;
using SharpBoy.GBMachine;
using System.Text.RegularExpressions;

namespace SharpBoy
{
    public partial class BPManager : Form
    {
        private GBMachine.Machine ThisMachine;

        private Form _instanceref;
        public Form InstanceRef
        { get { return _instanceref; } set { _instanceref = value; } }

        /// <summary>
        /// The row height is reset from the measured height of "X" in the list's font, replacing
        /// the designer's fixed 16, so owner-drawn rows match the font as this control renders it.
        /// </summary>
        public BPManager(GBMachine.Machine NewMachine)
        {
            ThisMachine = NewMachine;
            InitializeComponent();
            Size TextSize;
            using (var G = extListBox1.CreateGraphics())
                TextSize = G.MeasureString("X", extListBox1.Font).ToSize();
            this.extListBox1.ItemHeight = TextSize.Height;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (textBox1.Text != String.Empty)
            {
                // [0] == Condition String, [1] == Address to Affect, [2, optional] == Extra Condition Data
                // Lower-casing first lets "R", "W" and "X" count as flags, and lets upper-case hex
                // digits pass through the parse unchanged.
                string[] breakdown = textBox1.Text.ToLower().Split(',');
                // Only two or three comma-separated fields are accepted; for example "rX,4123,1f"
                // lowers to {"rx", "4123", "1f"}. Any other count falls through to the error
                // message.
                if (breakdown.Length == 2 || breakdown.Length == 3)
                {
                    // Parse address
                    int address = 0;
                    if (!int.TryParse(breakdown[1], System.Globalization.NumberStyles.AllowHexSpecifier,
                        System.Globalization.CultureInfo.InvariantCulture, out address))
                        goto BadConditions;
                    // Only the low 16 bits of the address are kept, so "14123" becomes 0x4123. The
                    // hex parse accepts no "0x" prefix and no surrounding spaces, and either one
                    // makes it fail.
                    address &= 0xFFFF;
                    // Create breakpoint object
                    Breakpoint newbreakpoint = new Breakpoint((ushort)address,
                        breakdown[0].Contains('r'), breakdown[0].Contains('w'),
                        breakdown[0].Contains('x'), textBox1.Text);
                    // Strip condition chars, then run through invalid check
                    breakdown[0] = Regex.Replace(breakdown[0], @"[rwx]", "");
                    // Any character left after removing r, w and x, such as "e" or a space,
                    // rejects the input. An empty flags field also passes, giving a breakpoint
                    // with none of read, write or execute set.
                    if (breakdown[0].Length == 0)
                    {
                        // Handle extra condition data, if applicable
                        if (breakdown.Length == 3)
                        {
                            try
                            {
                                // Parse extra condition data
                                // Unlike the address parse, this one throws on bad input, which
                                // the handlers below turn into the error message.
                                int extracond = int.Parse(breakdown[2],
                                    System.Globalization.NumberStyles.AllowHexSpecifier);
                                // Write data down
                                if (newbreakpoint.Address >= 0x4000 &&
                                    newbreakpoint.Address < 0x8000)
                                {
                                    // The bank is stored only for the four banked regions, masked
                                    // to 8 bits for ROM and external RAM and to 4 bits for VRAM
                                    // and WRAM: "x,4123,1f" gives ROMBank 0x1F, and "x,4123,1ff"
                                    // gives 0xFF. For any other address the third field must still
                                    // parse but is otherwise ignored.
                                    newbreakpoint.ROMBank = (extracond & 0xFF);
                                }
                                else if (newbreakpoint.Address >= 0x8000 &&
                                         newbreakpoint.Address < 0xA000)
                                {
                                    newbreakpoint.VRAMBank = (extracond & 0xF);
                                }
                                else if (newbreakpoint.Address >= 0xA000 &&
                                         newbreakpoint.Address < 0xC000)
                                {
                                    newbreakpoint.RAMBank = (extracond & 0xFF);
                                }
                                else if (newbreakpoint.Address >= 0xD000 &&
                                         newbreakpoint.Address < 0xE000)
                                {
                                    newbreakpoint.WRAMBank = (extracond & 0xF);
                                }
                            }
                            catch (FormatException) { goto BadConditions; }
                            catch (OverflowException) { goto BadConditions; }
                            // Built again so that Display shows the bank
                            newbreakpoint = new Breakpoint(newbreakpoint.Address, newbreakpoint.ROMBank,
                                newbreakpoint.RAMBank, newbreakpoint.WRAMBank, newbreakpoint.VRAMBank,
                                newbreakpoint.OnRead, newbreakpoint.OnWrite, newbreakpoint.OnExec, textBox1.Text);
                        }
                        // If this is a new breakpoint, add, otherwise replace its counterpart
                        if (extListBox1.SelectedIndex == -1)
                        {
                            // With no row selected the breakpoint is appended, and the rebuilt
                            // list is asked to keep no selection.
                            Program.GB.Breakpoints.Add(newbreakpoint);
                            UpdateBPList(-1);
                        }
                        else
                        {
                            // Editing replaces the whole object at the selected index, so a
                            // disabled breakpoint becomes active again, because the Breakpoint
                            // constructor sets IsActive.
                            Program.GB.Breakpoints[extListBox1.SelectedIndex] = newbreakpoint;
                            UpdateBPList(extListBox1.SelectedIndex);
                        }
                        return;
                    }
                }
            // Reached by the gotos on a failed parse, and by falling out of the checks above when
            // the field count is wrong or stray flag characters remain.
            BadConditions:
                MessageBox.Show("Invalid conditions specified!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("No breakpoint specified!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rebinds the list to a fresh array built from Breakpoints inside BeginUpdate/EndUpdate,
        /// then applies SelectedBP, where -1 means no selection. Each row shows Display and the R,
        /// W and E flags, with E standing for the x flag; a read-and-execute breakpoint at 0x4123
        /// in bank 0x1F reads "ROM1F:4123 [R E]". Inactive entries get "  &lt;disabled&gt;" and are
        /// drawn in the inactive caption color.
        /// </summary>
        public void UpdateBPList(int SelectedBP)
        {
            extListBox1.SuspendLayout();
            extListBox1.BeginUpdate();
            ExtListBoxItem[] items = new ExtListBoxItem[Program.GB.Breakpoints.Count];
            for (int i = 0; i < Program.GB.Breakpoints.Count; i++)
            {
                Breakpoint thisbp = Program.GB.Breakpoints[i];
                Color drawcolor = thisbp.IsActive ? this.ForeColor : SystemColors.InactiveCaption;
                items[i] = new ExtListBoxItem(i,
                    thisbp.Display + " [" +
                    (thisbp.OnRead ? "R" : " ") +
                    (thisbp.OnWrite ? "W" : " ") +
                    (thisbp.OnExec ? "E" : " ") +
                    "]" + (!thisbp.IsActive ? "  <disabled>" : ""), drawcolor);
            }
            extListBox1.DataSource = items;
            extListBox1.SelectedIndex = SelectedBP;
            extListBox1.EndUpdate();
            extListBox1.ResumeLayout();
        }

        /// <summary>
        /// Rows are built in the same order as Breakpoints, so the selected index reads the
        /// matching entry. Its Definition is the text as typed, case included, and the button
        /// switches to Edit so the next click replaces that entry.
        /// </summary>
        private void extListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (extListBox1.SelectedIndex != -1)
            {
                textBox1.Text = Program.GB.Breakpoints[extListBox1.SelectedIndex].Definition;
                button2.Text = "&Edit";
            }
            else
            {
                textBox1.Text = String.Empty;
                button2.Text = "&Add";
            }
        }

        /// <summary>
        /// A left double-click sends a Space keystroke. With the list focused after the click, this
        /// reaches the Space case of extListBox1_KeyDown and toggles the breakpoint.
        /// </summary>
        private void extListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                SendKeys.Send(" ");
        }

        private void extListBox1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // The index is read before UpdateBPList runs, so it still names the removed row,
                // and the list is rebuilt selecting the row above it. Deleting row 0 of three
                // therefore asks for -1, and the check below selects the new row 0 and reloads the
                // text box from it.
                case Keys.Delete:
                    {
                        // The Delete branch removes the selected row; with none selected nothing is
                        // deleted.
                        if (extListBox1.SelectedIndex != -1)
                        {
                            Program.GB.Breakpoints.RemoveAt(extListBox1.SelectedIndex);
                            UpdateBPList(extListBox1.SelectedIndex - 1);
                            if (extListBox1.Items.Count > 0)
                            {
                                if (extListBox1.SelectedIndex == -1)
                                    extListBox1.SelectedIndex = 0;
                                textBox1.Text = Program.GB.Breakpoints[extListBox1.SelectedIndex].Definition;
                                button2.Text = "&Edit";
                            }
                            else
                            {
                                textBox1.Text = String.Empty;
                                button2.Text = "&Add";
                            }
                        }
                        else if (extListBox1.Items.Count == 0)
                        {
                            extListBox1.DataSource = null;
                            extListBox1.SelectedIndex = -1;
                            textBox1.Text = String.Empty;
                            button2.Text = "&Add";
                        }
                    }
                    break;

                // Space flips IsActive in place and rebuilds the list keeping the selection, so
                // the row's color and "<disabled>" suffix change while its definition and banks
                // stay.
                case Keys.Space:
                    {
                        if (extListBox1.SelectedIndex != -1)
                        {
                            Program.GB.Breakpoints[extListBox1.SelectedIndex].IsActive =
                                !Program.GB.Breakpoints[extListBox1.SelectedIndex].IsActive;
                            UpdateBPList(extListBox1.SelectedIndex);
                        }
                    }
                    break;
            }
        }
    }
}
