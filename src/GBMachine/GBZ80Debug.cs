/*
 * Turns the bytes at one address into a listing line. GetOpcodeDebugString dumps VRAM, OAM and I/O
 * as data and decodes anything else into a mnemonic template through the static name tables. It
 * then fills in the operand tokens from the following bytes and puts Breakpoint.Display's address
 * label in front. Memory is read through Memory.Read directly, so listing never triggers
 * breakpoints. SimpleDebugPrint writes the line for the current PC to the console when LogEnabled
 * is set.
 */
using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Disassembler for the debugger listing and the opcode log. Instructions are decoded from
    /// their bit fields (xx yyy zzz); the lowercase tokens in a template stand for the operands:
    /// nn = 16-bit word, n = byte, e = relative jump target, s = signed byte offset.
    /// </summary>
    public class GBZ80Debug
    {
        public bool LogEnabled;

        private Machine ThisMachine;

        /// <summary>
        /// Entries are in the same order as GBZ80.GetR, so a z or y field indexes them directly.
        /// </summary>
        static readonly string[] R = { "B", "C", "D", "E", "H", "L", "(HL)", "A" };
        static readonly string[] RP = { "BC", "DE", "HL", "SP" };
        static readonly string[] RP2 = { "BC", "DE", "HL", "AF" };
        static readonly string[] CC = { "NZ", "Z", "NC", "C" };
        static readonly string[] ALU = { "ADD A,", "ADC A,", "SUB ", "SBC A,", "AND ", "XOR ", "OR ", "CP " };
        static readonly string[] ROT = { "RLC ", "RRC ", "RL ", "RR ", "SLA ", "SRA ", "SWAP ", "SRL " };
        static readonly string[] MISC = { "RLCA", "RRCA", "RLA", "RRA", "DAA", "CPL", "SCF", "CCF" };
        /// <summary>
        /// Index 0 is empty because x 0 under CB uses ROT.
        /// </summary>
        static readonly string[] BITOP = { "", "BIT ", "RES ", "SET " };
        const string Illegal = "<illegal opcode>";

        public GBZ80Debug(Machine NewMachine)
        {
            ThisMachine = NewMachine;
        }

        public void SimpleDebugPrint()
        {
            if (LogEnabled)
                Console.WriteLine(GetOpcodeDebugString(ThisMachine.CPU.PC));
        }

        /// <summary>
        /// One listing line, e.g. "ROM00:0150 - 3E 12    LD A,$12" or "I/O:  FF44 - (DB 90)".
        /// </summary>
        public string GetOpcodeDebugString(ushort Address)
        {
            string Line = Prefix(Address) + " - ";

            // Data regions: VRAM and OAM 8 bytes a line, I/O registers 1 byte
            int Count = 0;
            // Count is 8 in VRAM and OAM, 1 in FF00-FF6F and at FFFF, and 0 everywhere else, which
            // means decoding.
            if ((Address >= 0x8000 && Address < 0xA000) || (Address >= 0xFE00 && Address < 0xFEA0))
                Count = 8;
            else if ((Address >= 0xFF00 && Address < 0xFF70) || Address == 0xFFFF)
                Count = 1;
            if (Count > 0)
                return Line + "(DB " + Bytes(Address, Count) + ")";

            byte Op = Read(Address, 0);
            string Text = Decode(Op, Read(Address, 1));
            if (Text == Illegal)
                return Line + Op.ToString("X2").PadRight(9) + Illegal;
            int Length = ThisMachine.CPU.OpcodeLength[Op];

            // Operands
            ushort Word = (ushort)(Read(Address, 1) | (Read(Address, 2) << 8));
            sbyte Offset = (sbyte)Read(Address, 1);
            // nn is replaced before n so a word is not split into two bytes. The hex is uppercase,
            // so inserted digits never form a lowercase token. Example: an e byte of 0xFE at
            // 0x0150 shows $0150, and an s byte of 0xF8 turns "LD HL,SPs" into "LD HL,SP-$08".
            Text = Text.Replace("nn", "$" + Word.ToString("X4"))
                .Replace("n", "$" + Read(Address, 1).ToString("X2"))
                .Replace("e", "$" + ((ushort)(Address + 2 + Offset)).ToString("X4"))
                .Replace("s", (Offset < 0 ? "-$" : "+$") + Math.Abs((int)Offset).ToString("X2"));
            // "3E 12" is five characters and gets four spaces, so mnemonics line up.
            return Line + Bytes(Address, Length).PadRight(9) + Text;
        }

        byte Read(ushort Address, int Offset)
        {
            return ThisMachine.Memory.Read((ushort)(Address + Offset));
        }

        string Bytes(ushort Address, int Count)
        {
            string[] Hex = new string[Count];
            for (int i = 0; i < Count; i++)
                Hex[i] = Read(Address, i).ToString("X2");
            return String.Join(" ", Hex);
        }

        /// <summary>
        /// Region, bank and address as Breakpoint.Display writes them, with the banks now mapped;
        /// "---: " for the unusable FEA0-FEFF and FF70-FF7F.
        /// </summary>
        string Prefix(ushort Address)
        {
            if ((Address >= 0xFEA0 && Address < 0xFF00) || (Address >= 0xFF70 && Address < 0xFF80))
                return "---: " + Address.ToString("X4");
            // The Breakpoint object is built only to format the label, using the banks currently
            // mapped.
            return new Breakpoint(Address, ThisMachine.MBC.ActiveROM, ThisMachine.MBC.ActiveRAM, ThisMachine.Memory.ActiveWRAM,
                ThisMachine.Gfx.ActiveVRAM, false, false, false, "").Display;
        }

        /// <summary>
        /// Mnemonic template of an opcode; Next is the byte after it (the CB opcode).
        /// </summary>
        static string Decode(byte Op, byte Next)
        {
            // Here Q is an int (0 or 1), unlike the bool in GBZ80.
            int X = Op >> 6, Y = (Op >> 3) & 7, Z = Op & 7, P = Y >> 1, Q = Y & 1;

            if (Op == 0xCB)
            {
                // Under CB, y is the bit number for x 1-3. Example: CB 7C is 01 111 100, which
                // gives BIT 7,H.
                X = Next >> 6; Y = (Next >> 3) & 7; Z = Next & 7;
                return X == 0 ? ROT[Y] + R[Z] : BITOP[X] + Y + "," + R[Z];
            }
            if (X == 1)
                return Op == 0x76 ? "HALT" : "LD " + R[Y] + "," + R[Z];
            if (X == 2)
                return ALU[Y] + R[Z];
            if (X == 0)
            {
                switch (Z)
                {
                    case 0:
                        return Y < 4 ? new[] { "NOP", "LD (nn),SP", "STOP", "JR e" }[Y] : "JR " + CC[Y - 4] + ",e";
                    case 1:
                        return Q == 0 ? "LD " + RP[P] + ",nn" : "ADD HL," + RP[P];
                    case 2:
                        string M = new[] { "(BC)", "(DE)", "(HL+)", "(HL-)" }[P];
                        return Q == 0 ? "LD " + M + ",A" : "LD A," + M;
                    case 3:
                        return (Q == 0 ? "INC " : "DEC ") + RP[P];
                    case 4:
                        return "INC " + R[Y];
                    case 5:
                        return "DEC " + R[Y];
                    case 6:
                        return "LD " + R[Y] + ",n";
                    default:
                        return MISC[Y];
                }
            }
            switch (Z)
            {
                case 0:
                    return Y < 4 ? "RET " + CC[Y] : new[] { "LD ($FF00+n),A", "ADD SP,s", "LD A,($FF00+n)", "LD HL,SPs" }[Y - 4];
                case 1:
                    return Q == 0 ? "POP " + RP2[P] : new[] { "RET", "RETI", "JP (HL)", "LD SP,HL" }[P];
                case 2:
                    return Y < 4 ? "JP " + CC[Y] + ",nn" : new[] { "LD ($FF00+C),A", "LD (nn),A", "LD A,($FF00+C)", "LD A,(nn)" }[Y - 4];
                case 3:
                    // y values 2-5 here are D3, DB, E3 and EB.
                    return new[] { "JP nn", "CB", Illegal, Illegal, Illegal, Illegal, "DI", "EI" }[Y];
                case 4:
                    return Y < 4 ? "CALL " + CC[Y] + ",nn" : Illegal;
                case 5:
                    return Q == 0 ? "PUSH " + RP2[P] : P == 0 ? "CALL nn" : Illegal;
                case 6:
                    return ALU[Y] + "n";
                default:
                    return "RST $" + (Y * 8).ToString("X2");
            }
        }
    }
}
