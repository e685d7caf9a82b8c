/*
 * Drives a debugger window for the emulated machine: a coloured disassembly list, the CPU
 * registers, flags and stack, and a hex memory editor that reads and writes the machine's memory.
 * UpdateMachineDebugger is the main refresh. It resets the listing to the current PC and redraws
 * all three panes, either when forced or when Trace is on and the machine is running. DisasmPC and
 * DisasmCurrentLen are shared navigation state. UpdateDisassembler lists forward from DisasmPC and
 * records the first row's length. The Up, Down and Go handlers move DisasmPC, let
 * FixDisasmCurrentLen realign it, and then redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SharpBoy.GBMachine;

namespace SharpBoy
{
    /// <summary>
    /// Pairs a combo box label with the start address it selects; the combo box displays Text and
    /// uses Address as its value.
    /// </summary>
    public class MemViewDefs
    {
        public string Text { get; set; }
        public int Address { get; set; }

        public MemViewDefs(string text, int address)
        {
            Text = text;
            Address = address;
        }
    }

    public partial class MachineDebug : Form
    {
        /// <summary>
        /// The machine whose CPU, memory and debug disassembler every pane reads; set once in the
        /// constructor.
        /// </summary>
        Machine ThisMachine;
        public Form InstanceRef { get { return _instanceref; } set { _instanceref = value; } }

        Form _instanceref;

        /// <summary>
        /// Address of the first disassembly row; the navigation handlers move it and
        /// UpdateDisassembler lists forward from it.
        /// </summary>
        ushort DisasmPC;
        /// <summary>
        /// Byte length of the first listed row; Down adds it to DisasmPC to advance exactly one
        /// row.
        /// </summary>
        ushort DisasmCurrentLen;
        /// <summary>
        /// Mirrors the Trace toggle; when true, unforced UpdateMachineDebugger calls refresh the
        /// panes while the machine runs.
        /// </summary>
        bool Trace;

        public MachineDebug(Machine NewMachine)
        {
            ThisMachine = NewMachine;
            InitializeComponent();
            // Row height is measured from one character in the list's font, replacing the designer
            // value, so the row count computed in UpdateDisassembler matches what fits.
            using (var G = extListBox1.CreateGraphics())
                extListBox1.ItemHeight = (int)G.MeasureString("X", extListBox1.Font).Height;

            // The hex editor goes through the machine's memory Read and Write, so edits change
            // emulated memory directly.
            hexEditBox1.Initialize(A => ThisMachine.Memory.Read(A), (A, V) => ThisMachine.Memory.Write(A, V));
        }

        private void MachineDebug_Load(object sender, EventArgs e)
        {
            // disassembler
            numericTextBox1.Text = "0000";

            // memory editor
            MemViewDefs[] RegionNames =
            {
                new MemViewDefs("0x0000: ROM (bank 0)", 0x0000),         //ROM Bank 0
                new MemViewDefs("0x4000: ROM (bank X)", 0x4000),         //Switchable ROM
                new MemViewDefs("0x8000: VRAM", 0x8000),                 //VRAM
                new MemViewDefs("0xA000: External RAM", 0xA000),         //External RAM
                new MemViewDefs("0xC000: Internal RAM", 0xC000),         //Internal RAM
                new MemViewDefs("0xE000: Internal RAM (mirror)", 0xE000),//Internal RAM
                new MemViewDefs("0xFE00: OAM", 0xFE00),                  //OAM
                new MemViewDefs("0xFF00: I/O", 0xFF00),                  //I/O Ports
                new MemViewDefs("0xFF80: HRAM", 0xFF80),                 //HRAM
            };
            cmbMemviewDefaults.DataSource = RegionNames;
            cmbMemviewDefaults.ValueMember = "Address";
            cmbMemviewDefaults.DisplayMember = "Text";
            cmbMemviewDefaults.SelectedIndex = 0;

            hexEditBox1.OffsetBytes = 2;
            hexEditBox1.ShowOffsetPrefix = true;
            // BaseOffset is taken from the selected entry, 0x0000, and the address box shows it as
            // four hex digits, "0000".
            hexEditBox1.BaseOffset = ((MemViewDefs)cmbMemviewDefaults.SelectedItem).Address;
            numericTextBox2.Text = hexEditBox1.BaseOffset.ToString("X4");
            
            // Forced, so the panes fill even when the machine is paused or Trace is off.
            UpdateMachineDebugger(true);
        }

        private void MachineDebug_Resize(object sender, EventArgs e)
        {
            // A resize changes how many rows fit in the disassembly and stack lists, so both are
            // rebuilt, but only once the machine is ready.
            if (!ThisMachine.Ready) { return; }

            UpdateMachineDebugger(true);
        }

        public void PrintStatusMessage(string Message)
        {
            toolStripStatusLabel1.Text = Message;
        }

        public void UpdateMachineDebugger(bool Force)
        {
            // Refreshes when forced, or when tracing and the machine is ready and not paused by
            // the user or by focus loss; unforced calls with Trace off do nothing.
            if ((ThisMachine.Ready && !ThisMachine.Paused && !ThisMachine.FocusPaused && Trace) || Force)
            {
                this.SuspendLayout();
                // The listing restarts at the current PC, so any scrolled position is discarded on
                // every refresh.
                DisasmPC = ThisMachine.CPU.PC;
                UpdateDisassembler();
                UpdateCPUStatus();
                UpdateMemoryViewer();
                this.ResumeLayout();
            }
        }

        private void UpdateMemoryViewer()
        {
            hexEditBox1.Invalidate();
        }

        private void UpdateCPUStatus()
        {
            ntbCPUPC.Text = ThisMachine.CPU.PC.ToString("X4");
            ntbCPUAF.Text = ThisMachine.CPU.AF.W.ToString("X4");
            ntbCPUBC.Text = ThisMachine.CPU.BC.W.ToString("X4");
            ntbCPUDE.Text = ThisMachine.CPU.DE.W.ToString("X4");
            ntbCPUHL.Text = ThisMachine.CPU.HL.W.ToString("X4");
            ntbCPUSP.Text = ThisMachine.CPU.SP.ToString("X4");

            chkCPUZ.Checked = ThisMachine.CPU.IsSetFlagZ();
            chkCPUN.Checked = ThisMachine.CPU.IsSetFlagN();
            chkCPUH.Checked = ThisMachine.CPU.IsSetFlagH();
            chkCPUC.Checked = ThisMachine.CPU.IsSetFlagC();

            // Offset is how many whole rows fit. The loop runs i from -Offset/2 to Offset/2,
            // listing words from SP+2*(Offset/2) down to SP-2*(Offset/2). With SP=0xFFFE and i=-1,
            // the ushort cast wraps 0x10000 to 0x0000.
            int Offset = listBox1.ClientSize.Height / listBox1.ItemHeight;
            ushort CurPos = 0;

            listBox1.Items.Clear();
            for (int i = -(Offset / 2); i <= Offset / 2; i++)
            {
                CurPos = (ushort)(ThisMachine.CPU.SP - (i * 2));
                
                listBox1.Items.Add(CurPos.ToString("X4") + 
                (CurPos == ThisMachine.CPU.SP ? "#" : ":") + 
                ThisMachine.Memory.Read16(CurPos).ToString("X4"));
            }
            // Index Offset/2 is the i=0 row, the one at SP marked with '#'.
            listBox1.SelectedIndex = (Offset / 2);
        }

        private void UpdateDisassembler()
        {
            // Number of whole rows that fit; the array below holds exactly that many lines.
            int Offset = extListBox1.ClientSize.Height / extListBox1.ItemHeight;
            ushort AddressBuffer = DisasmPC;
            ushort CurrentLineLength = 0;

            extListBox1.SuspendLayout();
            extListBox1.BeginUpdate();

            ExtListBoxItem[] LineListArray = new ExtListBoxItem[Offset];
            for (int i = 0; i < Offset; i++)
            {
                Color ThisForeColor = extListBox1.ForeColor;
                Color ThisBackColor = extListBox1.BackColor;
                FontStyle ThisFontStyle = FontStyle.Regular;
                // The row colour is chosen from substrings of this text, tested in order, so the
                // PC row's style wins over every other category.
                string Text = ThisMachine.CPUDebug.GetOpcodeDebugString(AddressBuffer);

                if (AddressBuffer == ThisMachine.CPU.PC)
                {
                    ThisForeColor = Color.DarkCyan;
                    ThisBackColor = Color.LightCyan;
                    // On the PC row, the first '-' in the text is replaced with '#' to mark the
                    // current instruction.
                    int DashIndex = Text.IndexOf("-");
                    Text = Text.Remove(DashIndex, 1).Insert(DashIndex, "#");
                    ThisFontStyle = FontStyle.Bold;

                }
                else if (Text.Contains("<illegal opcode>"))
                {
                    ThisForeColor = Color.Firebrick;
                    ThisBackColor = Color.LightCoral;
                }
                else if (Text.Contains("I/O: "))
                {
                    ThisForeColor = Color.DarkGreen;
                    ThisBackColor = Color.LightGreen;
                }
                else if (Text.Contains("---: "))
                {
                    ThisForeColor = Color.DarkRed;
                    ThisBackColor = Color.SandyBrown;
                }
                else if (Text.Contains("- (DB "))
                {
                    ThisForeColor = Color.DarkViolet;
                    ThisBackColor = Color.Thistle;
                }

                LineListArray[i] = new ExtListBoxItem(i, Text, ThisForeColor, ThisBackColor, ThisFontStyle);

                // The step to the next row is a fixed 8 in VRAM tile data, tile maps and OAM, and
                // 1 for 0xFF00–0xFF6F and 0xFFFF. Elsewhere it is the opcode length of the byte at
                // that address. For example, 0x8000 is followed by 0x8008. The ushort address
                // wraps past 0xFFFF to 0x0000.
                if (AddressBuffer >= 0x8000 && AddressBuffer < 0x9800)
                    CurrentLineLength = 8; // VRAM Tile Data
                else if (AddressBuffer >= 0x9800 && AddressBuffer < 0xA000)
                    CurrentLineLength = 8; // VRAM Tile Maps
                else if (AddressBuffer >= 0xFE00 && AddressBuffer < 0xFEA0)
                    CurrentLineLength = 8; // OAM
                else if (AddressBuffer >= 0xFF00 && AddressBuffer < 0xFF70 || AddressBuffer == 0xFFFF)
                    CurrentLineLength = 1; // IO & Misc Regs/Interrupt Regs
                else
                    CurrentLineLength = (ushort)ThisMachine.CPU.OpcodeLength[ThisMachine.Memory.Read(AddressBuffer)];


                // Only the first row's step is kept, for the Down button.
                if (i == 0) { DisasmCurrentLen = CurrentLineLength; }
                AddressBuffer += CurrentLineLength;
            }
            // A fresh array replaces the whole list, and the selection is cleared afterwards.
            extListBox1.DataSource = LineListArray;
            extListBox1.SelectedIndex = -1;

            extListBox1.EndUpdate();
            extListBox1.ResumeLayout();
        }

        /// <summary>
        /// Outside the fixed-step regions, the listing starts at the address given. In an 8-byte
        /// region, the address snaps down to a multiple of 8, so 0x8005 becomes 0x8000.
        /// </summary>
        private void FixDisasmCurrentLen(ref ushort Address)
        {
            if (Address >= 0x8000 && Address < 0x9800)
                DisasmCurrentLen = 8; // VRAM Tile Data
            else if (Address >= 0x9800 && Address < 0xA000)
                DisasmCurrentLen = 8; // VRAM Tile Maps
            else if (Address >= 0xFE00 && Address < 0xFEA0)
                DisasmCurrentLen = 8; // OAM
            else if (Address >= 0xFF00 && Address < 0xFF70 || Address == 0xFFFF)
                DisasmCurrentLen = 1; // IO & Misc Regs/Interrupt Regs
            else
                DisasmCurrentLen = 1; // Code: UpdateDisassembler sets the first row's length

            if (DisasmCurrentLen == 8)
                Address -= (ushort)(Address % 8);
        }

        private void btnDisasmUp_Click(object sender, EventArgs e)
        {
            // Moves back one byte. In code this can start the listing inside a multi-byte
            // instruction. In an 8-byte region the snap lands on the previous block, so 0x8008
            // becomes 0x8007 and then 0x8000.
            DisasmPC--;

            FixDisasmCurrentLen(ref DisasmPC);

            UpdateDisassembler();
        }

        private void btnDisasmDown_Click(object sender, EventArgs e)
        {
            // Skips the first row. For example, 0x8000 plus 8 gives 0x8008. In code, the step is
            // the opcode length recorded by the last UpdateDisassembler.
            DisasmPC += DisasmCurrentLen;

            FixDisasmCurrentLen(ref DisasmPC);

            UpdateDisassembler();
        }

        private void btnDisasmGoto_Click(object sender, EventArgs e)
        {
            if (numericTextBox1.Text != String.Empty)
            {
                // Parsed as hex; a four-character box holds at most FFFF, which fits a ushort.
                DisasmPC = ushort.Parse(numericTextBox1.Text, System.Globalization.NumberStyles.HexNumber);

                FixDisasmCurrentLen(ref DisasmPC);

                UpdateDisassembler();
            }
        }

        private void btnDisasmGotoPC_Click(object sender, EventArgs e)
        {
            // A forced refresh, which resets DisasmPC to PC and redraws every pane.
            UpdateMachineDebugger(true);
        }

        private void chkDisasmTrace_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDisasmTrace.Checked)
            {
                chkDisasmTrace.BackColor = Color.PaleVioletRed;
            }
            else
            {
                chkDisasmTrace.BackColor = SystemColors.Control;
            }
            // The machine's break-pause flag is cleared whether trace is switched on or off.
            ThisMachine.BreakPaused = false;
            Trace = chkDisasmTrace.Checked;
        }

        private void btnDisasmStep_Click(object sender, EventArgs e)
        {
            // Runs one Step and redraws the panes directly rather than through
            // UpdateMachineDebugger, so stepping works whatever the Trace or pause state.
            ThisMachine.BreakPaused = false;
            ThisMachine.Step();
            DisasmPC = ThisMachine.CPU.PC;
            UpdateDisassembler();
            UpdateCPUStatus();
            UpdateMemoryViewer();
        }

        private void hexEditBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The listing starts at the double-clicked byte's offset. FixDisasmCurrentLen is
                // not applied, so a listing in an 8-byte region can begin mid-block.
                DisasmPC = (ushort)hexEditBox1.SelectedOffset;
                UpdateDisassembler();
            }
        }

        private void btnMemviewGo_Click(object sender, EventArgs e)
        {
            if (numericTextBox2.Text != String.Empty)
            {
                // Unlike choosing a region in the combo box, this keeps the editor's cursor
                // position.
                hexEditBox1.BaseOffset = ushort.Parse(numericTextBox2.Text, System.Globalization.NumberStyles.HexNumber);

                UpdateMemoryViewer();
            }
        }

        private void numericTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the address box acts like the Go button.
            if (e.KeyChar == '\r')
            {
                btnDisasmGoto_Click(null, EventArgs.Empty);
            }
        }

        private void numericTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                btnMemviewGo_Click(null, EventArgs.Empty);
            }
        }

        private void cmbMemviewDefaults_SelectedIndexChanged(object sender, EventArgs e)
        {
            hexEditBox1.BaseOffset = ((MemViewDefs)cmbMemviewDefaults.SelectedItem).Address;
            // The cursor moves to position (0, 0) so editing starts at the new region's first
            // byte.
            hexEditBox1.ResetPosition(0, 0);
            UpdateMemoryViewer();
        }

        private void btnOtherBPs_Click(object sender, EventArgs e)
        {
            // One BPManager is kept in Program.BP and reused, and is recreated only when missing
            // or disposed. ShowDialog holds this window until it closes.
            if (Program.BP == null || Program.BP.IsDisposed) { Program.BP = new BPManager(ThisMachine); }
            Program.BP.InstanceRef = this;
            Program.BP.ShowDialog();
        }
    }
}
