/*
 * Checks the debugger's disassembly lines and its hex editor against Program.GB after
 * TestMachine.Load has put a test ROM in it. A line is a bank-and-address prefix, then " - ", then
 * the instruction bytes padded to a fixed width, then the mnemonic, while data regions show their
 * bytes as "(DB ...)". The editor is the debugger form's private hex box, which is driven through
 * its key handler by reflection.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SharpBoy.Tests
{
    public class DebuggerTests
    {
        static string Line(ushort Address)
        {
            return Program.GB.CPUDebug.GetOpcodeDebugString(Address);
        }

        [Fact]
        public void ListingShowsLoadedCode()
        {
            var Rom = new RomBuilder();
            // The code sits from 0x150: LD A,12; JP 0150; JR NZ,F9; BIT 7,H; the illegal D3; and
            // LDH (44),A.
            Rom.Emit(0x3E, 0x12, 0xC3, 0x50, 0x01, 0x20, 0xF9, 0xCB, 0x7C, 0xD3, 0xE0, 0x44);
            TestMachine.Load(Rom.Data);
            Program.GB.Memory.Write(0x8000, 0x01);
            Program.GB.Memory.Write(0x8007, 0x08);

            Assert.Equal("ROM00:0150 - 3E 12    LD A,$12", Line(0x150));
            Assert.Equal("ROM00:0152 - C3 50 01 JP $0150", Line(0x152));
            // F9 is -7, counted from the next instruction at 0x157, which gives 0x150.
            Assert.Equal("ROM00:0155 - 20 F9    JR NZ,$0150", Line(0x155));
            Assert.Equal("ROM00:0157 - CB 7C    BIT 7,H", Line(0x157));
            Assert.Equal("ROM00:0159 - D3       <illegal opcode>", Line(0x159));
            Assert.Equal("ROM00:015A - E0 44    LD ($FF00+$44),A", Line(0x15A));
            // The line covers eight bytes from 0x8000, and only the two written ones are non-zero.
            Assert.Equal("VRAM0:8000 - (DB 01 00 00 00 00 00 00 08)", Line(0x8000));
            Assert.Equal("I/O:  FF40 - (DB 91)", Line(0xFF40));
        }

        [Fact]
        public void OpcodeLengthsAndRegions()
        {
            // Lengths of the 256 opcodes, 0 for the unused ones
            string Lengths =
                "1311112131111121" + "2311112121111121" + "2311112121111121" + "2311112121111121" +
                new string('1', 128) +
                "1133312111323321" + "1130312111303021" + "2110012121300021" + "2111012121310021";
            var Rom = new RomBuilder();
            // Each opcode gets a four-byte slot at 0x1000 + i*4, so operands of up to two bytes
            // never run into the next opcode.
            for (int i = 0; i < 256; i++)
                Rom.Data[0x1000 + i * 4] = (byte)i;
            // CB opcodes in the spare bytes of slots 00-02
            Rom.Data[0x1001] = 0xCB; Rom.Data[0x1002] = 0x37;
            Rom.Data[0x1005] = 0xCB; Rom.Data[0x1006] = 0x86;
            Rom.Data[0x1009] = 0xCB; Rom.Data[0x100A] = 0xFF;
            TestMachine.Load(Rom.Data);
            for (int i = 0; i < 256; i++)
            {
                string Text = Line((ushort)(0x1000 + i * 4));
                // The prefix "ROM00:1000 - " is 13 characters long, and the next 9 hold up to
                // three "XX " groups. (Length+1)/3 counts them, so "3E 12" (5 characters) counts
                // as 2 bytes.
                string Bytes = Text.Substring(13, 9).Trim();
                // An illegal opcode is shown as a single byte.
                Assert.Equal(Lengths[i] == '0', Text.EndsWith("<illegal opcode>"));
                Assert.Equal(Lengths[i] == '0' ? 1 : Lengths[i] - '0', (Bytes.Length + 1) / 3);
            }
            // The 0xCB slot is followed by a zero byte, which decodes as RLC B.
            Assert.EndsWith("CB 00    RLC B", Line(0x1000 + 0xCB * 4));
            Assert.EndsWith("CB 37    SWAP A", Line(0x1001));
            Assert.EndsWith("CB 86    RES 0,(HL)", Line(0x1005));
            Assert.EndsWith("CB FF    SET 7,A", Line(0x1009));

            // Prefixes carry the mapped banks; every line has a '-' for the PC mark
            string[] Prefixes = { "ROM01:4000", "EXT00:A000", "WRAM0:C000", "WRAM1:D000", "ECHO: E000", "OAM:  FE00", "---: FEA0", "---: FF70", "HRAM: FF80", "I/O:  FFFF" };
            // The address is parsed from each prefix's last four hex digits, so "ROM01:4000" is
            // read at 0x4000.
            foreach (string P in Prefixes)
                Assert.StartsWith(P + " - ", Line(ushort.Parse(P.Substring(P.Length - 4), System.Globalization.NumberStyles.HexNumber)));
            // OAM is shown as data, the same way as VRAM.
            Assert.Contains("- (DB ", Line(0xFE00));
        }

        [Fact]
        public void EditorWritesToMemoryAfterReset()
        {
            TestMachine.Load(new RomBuilder().Data);
            // The machine is reset first, and the edit below must still reach memory.
            Program.GB.Reset();
            var Editor = (HexEditBox)typeof(MachineDebug).GetField("hexEditBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Program.MDbg);
            var KeyPress = typeof(HexEditBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            Editor.AllowEdit = true;
            Editor.BaseOffset = 0xC000;
            // Row 1, column 0 puts the cursor at BaseOffset+1, that is 0xC001.
            Editor.ResetPosition(1, 0);
            // Two digits make a byte, then the cursor moves on
            KeyPress.Invoke(Editor, new object[] { new KeyPressEventArgs('5') });
            // A lowercase hex digit is accepted and completes 0x5A.
            KeyPress.Invoke(Editor, new object[] { new KeyPressEventArgs('a') });
            Assert.Equal(0x5A, Program.GB.Memory.Read(0xC001));
            Assert.Equal(0xC002, Editor.SelectedOffset);
            // Moving the cursor past the last row scrolls the view
            Editor.SelectedOffset = 0xFFFF;
            Assert.Equal(0xFFFF, Editor.SelectedOffset);
            Assert.True(Editor.BaseOffset > 0xC000);
        }
    }
}
