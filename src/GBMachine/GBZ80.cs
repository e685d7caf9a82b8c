/*
 * Emulates the Game Boy processor one instruction per call. Process fetches the opcode at PC,
 * charges its base cost from the Cycles table, and Execute splits it into bit fields (x = Op >> 6,
 * y, z, and p and q taken from y) to pick a block handler, which adds cycles when a branch is
 * taken. Operands come through Imm and Imm16 with no breakpoint check, while data accesses go
 * through Read and Write, which report to the machine's breakpoints first. Reset must run before
 * the first Process. CurrentCycle is RealCycle shifted right by GBCSpeed.
 */
using System;
using System.Runtime.InteropServices;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// The SM83 processor. Process runs one instruction, decoded by its bit fields, and leaves
    /// its length in clock cycles in RealCycle.
    /// </summary>
    public class GBZ80
    {
        // Value of A the boot ROM leaves (and writes to FF50) on each system
        public const byte DMG_A = 0x01, CGB_A = 0x11;

        // Flag bits in F
        const byte FLAG_Z = 0x80, FLAG_N = 0x40, FLAG_H = 0x20, FLAG_C = 0x10;

        /// <summary>
        /// A 16-bit register pair; H and L give its high and low byte (little-endian host).
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct RegPair
        {
            /// <summary>
            /// W overlays both bytes, so writing W sets H and L: W = 0x01B0 gives H 0x01 and L
            /// 0xB0. For AF, H is A and L holds the flags.
            /// </summary>
            [FieldOffset(0)] public ushort W;
            [FieldOffset(0)] public byte L;
            [FieldOffset(1)] public byte H;
        }

        private Machine ThisMachine;

        public ushort PC, SP;
        public RegPair AF, BC, DE, HL;
        /// <summary>
        /// HALT keeps PC on the HALT opcode, and DoHALTBug makes the next fetch leave PC where it
        /// is. BootstrapRunning stays true from Reset until IOHRAM[0x50] becomes non-zero.
        /// </summary>
        public bool IME, HALT, DoHALTBug, BootstrapRunning;
        public byte PadData;
        /// <summary>
        /// RealCycle is the clock cost of the last Process, including any DMA stall; CurrentCycle
        /// is that value scaled by the speed mode.
        /// </summary>
        public int RealCycle, CurrentCycle;

        // Bytes of each base opcode, one hex digit each, a row per high nibble
        public int[] OpcodeLength = Table(
            "1311112131111121" + "2311112121111121" + "2311112121111121" + "2311112121111121" +
            "1111111111111111" + "1111111111111111" + "1111111111111111" + "1111111111111111" +
            "1111111111111111" + "1111111111111111" + "1111111111111111" + "1111111111111111" +
            "1133312111323321" + "1131312111313121" + "2111112121311121" + "2111112121311121");

        // Machine cycles of each base opcode (branches not taken; CB counted apart)
        static readonly int[] Cycles = Table(
            "1322112152221121" + "1322112132221121" + "2322112122221121" + "2322333122221121" +
            "1111112111111121" + "1111112111111121" + "1111112111111121" + "2222221211111121" +
            "1111112111111121" + "1111112111111121" + "1111112111111121" + "1111112111111121" +
            "2334342424303624" + "2331342424313124" + "3321142441411124" + "3321142432411124");

        /// <summary>
        /// Each character minus '0' gives one entry, so the string must hold exactly 256 decimal
        /// digits. Example: the second digit of the first Cycles row is 3, so opcode 0x01 costs 3 ×
        /// 4 = 12 clocks. Opcode 0xCB has 0 in Cycles because CB() sets RealCycle itself.
        /// </summary>
        static int[] Table(string Digits)
        {
            int[] Result = new int[256];
            for (int i = 0; i < 256; i++)
                Result[i] = Digits[i] - '0';
            return Result;
        }

        public GBZ80(Machine NewMachine)
        {
            ThisMachine = NewMachine;
        }

        /// <summary>
        /// Without a boot image, the registers get the fixed values of each system and execution
        /// starts at 0x0100.
        /// </summary>
        public void Reset()
        {
            SP = 0xFFFE;
            PC = 0x0100;
            IME = HALT = DoHALTBug = false;
            if (ThisMachine.IsGBC)
            {
                AF.W = 0x1180; BC.W = 0x0000; DE.W = 0xFF56; HL.W = 0x000D;
            }
            else
            {
                AF.W = 0x01B0; BC.W = 0x0013; DE.W = 0x00D8; HL.W = 0x014D;
            }
            BootstrapRunning = false;
            if (ThisMachine.Setup.UseBootstrap && ThisMachine.BootstrapAvailable)
            {
                // The boot image covers the cartridge until FF50 is written (Memory.cs restores it)
                byte[] Bank0 = ThisMachine.MBC.ROMBanks[0];
                byte[] Boot = ThisMachine.IsGBC ? Machine.CGBBootstrapROM : Machine.DMGBootstrapROM;
                // Copies the first 0x100 bytes of the boot image. On GBC it also copies up to
                // 0x700 bytes from offset 0x200, so bank 0 keeps 0x100-0x1FF from the cartridge.
                // The bytes are written into bank 0's own array.
                Buffer.BlockCopy(Boot, 0, Bank0, 0, Math.Min(0x100, Boot.Length));
                if (ThisMachine.IsGBC && Boot.Length > 0x200)
                    Buffer.BlockCopy(Boot, 0x200, Bank0, 0x200, Math.Min(0x700, Boot.Length - 0x200));
                // Registers are zeroed and PC is set to 0, so the boot image runs from its first
                // byte.
                AF.W = BC.W = DE.W = HL.W = 0;
                PC = 0x0000;
                BootstrapRunning = true;
            }
        }

        public bool IsSetFlagZ() { return (AF.L & FLAG_Z) != 0; }
        public bool IsSetFlagN() { return (AF.L & FLAG_N) != 0; }
        public bool IsSetFlagH() { return (AF.L & FLAG_H) != 0; }
        public bool IsSetFlagC() { return (AF.L & FLAG_C) != 0; }

        /// <summary>
        /// Runs one instruction (or 4 idle cycles while halted).
        /// </summary>
        public void Process()
        {
            // While halted, nothing is fetched and each call costs 4 clocks.
            if (HALT)
                RealCycle = 4;
            else
            {
                // The opcode fetch calls Memory.Read directly rather than Read, so fetching never
                // triggers a read breakpoint.
                byte Op = ThisMachine.Memory.Read(PC);
                // The halt bug: the byte after HALT is fetched without moving PC on
                if (DoHALTBug)
                    DoHALTBug = false;
                else
                    PC++;
                // The table gives machine cycles, and each is 4 clocks. Example: JR NZ (0x20) has
                // 2, giving 8, and Execute0 adds 4 when the jump is taken, giving 12.
                RealCycle = Cycles[Op] * 4;
                Execute(Op);
                // The flag clears after the first instruction that leaves a non-zero byte at
                // IOHRAM[0x50].
                if (BootstrapRunning && ThisMachine.Memory.IOHRAM[0x50] != 0)
                    BootstrapRunning = false;
            }
            // A general VRAM DMA stalls the processor once for its length
            if (ThisMachine.Gfx.CurrentDMA.GDMARest > 0)
            {
                // The stall is added once and then zeroed, so the next instruction does not pay it
                // again.
                RealCycle += ThisMachine.Gfx.CurrentDMA.GDMARest;
                ThisMachine.Gfx.CurrentDMA.GDMARest = 0;
            }
            // Example: RealCycle 8 with GBCSpeed 1 gives CurrentCycle 4.
            CurrentCycle = RealCycle >> ThisMachine.GBCSpeed;
            // Checked on the next PC, so resuming runs the instruction the break stopped on
            if (!HALT && ThisMachine.Breakpoints.Count > 0)
                ThisMachine.HandleBreakpoints(PC, 2);
        }

        #region Helpers

        // Data reads and writes are checked against read and write breakpoints
        byte Read(ushort Address)
        {
            // The last argument to HandleBreakpoints is 0 here, 1 in Write and 2 for the PC check
            // in Process.
            if (ThisMachine.Breakpoints.Count > 0) ThisMachine.HandleBreakpoints(Address, 0);
            return ThisMachine.Memory.Read(Address);
        }

        void Write(ushort Address, byte Value)
        {
            if (ThisMachine.Breakpoints.Count > 0) ThisMachine.HandleBreakpoints(Address, 1);
            ThisMachine.Memory.Write(Address, Value);
        }

        /// <summary>
        /// Reads the byte at PC and advances PC. This runs with no breakpoint check.
        /// </summary>
        byte Imm() { return ThisMachine.Memory.Read(PC++); }
        /// <summary>
        /// The low byte comes first, so the bytes 34 12 give 0x1234.
        /// </summary>
        ushort Imm16() { byte Lo = Imm(); return (ushort)(Lo | (Imm() << 8)); }

        /// <summary>
        /// SP is decremented before each store, so the high byte lands at the higher address.
        /// Example: pushing 0x1234 with SP 0xFFFE writes 0x12 to FFFD and 0x34 to FFFC, leaving SP
        /// at 0xFFFC.
        /// </summary>
        void Push(ushort Value)
        {
            Write(--SP, (byte)(Value >> 8));
            Write(--SP, (byte)Value);
        }

        /// <summary>
        /// Pop undoes Push: the low byte is read from SP, then the high byte from SP+1.
        /// </summary>
        ushort Pop()
        {
            byte Lo = Read(SP++);
            return (ushort)(Lo | (Read(SP++) << 8));
        }

        /// <summary>
        /// Replaces the whole of F, so the low four bits always end up zero.
        /// </summary>
        void SetFlags(bool Z, bool N, bool H, bool C)
        {
            AF.L = (byte)((Z ? FLAG_Z : 0) | (N ? FLAG_N : 0) | (H ? FLAG_H : 0) | (C ? FLAG_C : 0));
        }

        // r: B C D E H L (HL) A
        byte GetR(int Index)
        {
            // Index 6 goes through Read, so (HL) operands are checked against breakpoints.
            switch (Index)
            {
                case 0: return BC.H;
                case 1: return BC.L;
                case 2: return DE.H;
                case 3: return DE.L;
                case 4: return HL.H;
                case 5: return HL.L;
                case 6: return Read(HL.W);
                default: return AF.H;
            }
        }

        void SetR(int Index, byte Value)
        {
            switch (Index)
            {
                case 0: BC.H = Value; break;
                case 1: BC.L = Value; break;
                case 2: DE.H = Value; break;
                case 3: DE.L = Value; break;
                case 4: HL.H = Value; break;
                case 5: HL.L = Value; break;
                case 6: Write(HL.W, Value); break;
                default: AF.H = Value; break;
            }
        }

        // rp: BC DE HL SP
        ushort GetRP(int Index)
        {
            switch (Index)
            {
                case 0: return BC.W;
                case 1: return DE.W;
                case 2: return HL.W;
                default: return SP;
            }
        }

        void SetRP(int Index, ushort Value)
        {
            switch (Index)
            {
                case 0: BC.W = Value; break;
                case 1: DE.W = Value; break;
                case 2: HL.W = Value; break;
                default: SP = Value; break;
            }
        }

        // cc: NZ Z NC C
        bool Condition(int Index)
        {
            switch (Index)
            {
                case 0: return !IsSetFlagZ();
                case 1: return IsSetFlagZ();
                case 2: return !IsSetFlagC();
                default: return IsSetFlagC();
            }
        }

        #endregion

        #region Operations

        // ADD ADC SUB SBC AND XOR OR CP on A
        void ALU(int Op, byte Value)
        {
            // Op is the y field. The incoming carry is used only by ADC (1) and SBC (3). Example:
            // ADD with A 0x3A and Value 0xC6 gives 0x100, which stores 0x00 with Z, H (0xA + 0x6 >
            // 0xF) and C set.
            int A = AF.H, Carry = IsSetFlagC() ? 1 : 0, Result;
            switch (Op)
            {
                case 0:
                case 1:
                    if (Op == 0) Carry = 0;
                    Result = A + Value + Carry;
                    SetFlags((byte)Result == 0, false, (A & 0xF) + (Value & 0xF) + Carry > 0xF, Result > 0xFF);
                    break;
                case 2:
                case 3:
                case 7:
                    if (Op != 3) Carry = 0;
                    Result = A - Value - Carry;
                    // Half borrow is the low-nibble difference going below zero. Example: CP 0x01
                    // with A 0x10 sets N and H but not C. CP (7) then returns before storing into
                    // A.
                    SetFlags((byte)Result == 0, true, (A & 0xF) - (Value & 0xF) - Carry < 0, Result < 0);
                    if (Op == 7) return;
                    break;
                case 4:
                    Result = A & Value;
                    SetFlags(Result == 0, false, true, false);
                    break;
                case 5:
                    Result = A ^ Value;
                    SetFlags(Result == 0, false, false, false);
                    break;
                default:
                    Result = A | Value;
                    SetFlags(Result == 0, false, false, false);
                    break;
            }
            AF.H = (byte)Result;
        }

        // RLC RRC RL RR SLA SRA SWAP SRL
        byte Shift(int Op, byte Value)
        {
            int Result;
            bool Carry;
            switch (Op)
            {
                // Op is the y field, and Carry is the bit shifted out.
                case 0: Carry = (Value & 0x80) != 0; Result = (Value << 1) | (Value >> 7); break;
                case 1: Carry = (Value & 1) != 0; Result = (Value >> 1) | (Value << 7); break;
                case 2: Carry = (Value & 0x80) != 0; Result = (Value << 1) | (IsSetFlagC() ? 1 : 0); break;
                case 3: Carry = (Value & 1) != 0; Result = (Value >> 1) | (IsSetFlagC() ? 0x80 : 0); break;
                case 4: Carry = (Value & 0x80) != 0; Result = Value << 1; break;
                case 5: Carry = (Value & 1) != 0; Result = (Value >> 1) | (Value & 0x80); break;
                // The int keeps bits above bit 7 until the byte cast. Example: 0xF1 gives 0xF1F,
                // which is stored as 0x1F.
                case 6: Carry = false; Result = (Value >> 4) | (Value << 4); break;
                default: Carry = (Value & 1) != 0; Result = Value >> 1; break;
            }
            // Z is tested on the truncated byte, so SLA of 0x80 sets both Z and C.
            SetFlags((byte)Result == 0, false, false, Carry);
            return (byte)Result;
        }

        // SP plus a signed byte, flags from the low byte (ADD SP,e and LD HL,SP+e)
        ushort AddSP()
        {
            // The flags come from unsigned low-byte sums even for a negative offset. Example: SP
            // 0x0005 with offset 0xFF sets H and C, and the result is 0x0004. SP 0xFFF8 with
            // offset 0x08 sets H and C and wraps to 0x0000.
            byte Offset = Imm();
            SetFlags(false, false, (SP & 0xF) + (Offset & 0xF) > 0xF, (SP & 0xFF) + Offset > 0xFF);
            return (ushort)(SP + (sbyte)Offset);
        }

        /// <summary>
        /// Corrects A to BCD after an add (N clear) or a subtract (N set). The high correction is
        /// tested on A before the +6 step. Example: 0x45 + 0x38 leaves 0x7D, and the low nibble D
        /// &gt; 9 gives 0x83. Carry can be set here but is never cleared.
        /// </summary>
        void DAA()
        {
            int A = AF.H;
            bool Carry = IsSetFlagC();
            if (!IsSetFlagN())
            {
                if (Carry || A > 0x99) { A += 0x60; Carry = true; }
                if (IsSetFlagH() || (A & 0xF) > 9) A += 6;
            }
            else
            {
                if (Carry) A -= 0x60;
                if (IsSetFlagH()) A -= 6;
            }
            AF.H = (byte)A;
            // IsSetFlagN is evaluated before SetFlags rewrites F, so N is kept while H is cleared.
            SetFlags(AF.H == 0, IsSetFlagN(), false, Carry);
        }

        /// <summary>
        /// PC already points past the operands, because Imm16 advanced it, so that address is the
        /// return point.
        /// </summary>
        void Call(ushort Address)
        {
            Push(PC);
            PC = Address;
        }

        /// <summary>
        /// The second byte is fetched through Imm. The cycle count is set absolutely: 8 for a
        /// register, 12 for BIT on (HL), 16 for other (HL) forms.
        /// </summary>
        void CB()
        {
            byte Op = Imm();
            int Y = (Op >> 3) & 7, Z = Op & 7;
            // The value is read for every group, so RES and SET on (HL) read and then write
            // memory.
            byte Value = GetR(Z);
            RealCycle = Z == 6 ? (Op >> 6 == 1 ? 12 : 16) : 8;
            switch (Op >> 6)
            {
                case 0:
                    SetR(Z, Shift(Y, Value));
                    break;
                case 1:
                    // BIT keeps C
                    AF.L = (byte)((AF.L & FLAG_C) | FLAG_H | ((Value & (1 << Y)) == 0 ? FLAG_Z : 0));
                    break;
                case 2:
                    SetR(Z, (byte)(Value & ~(1 << Y)));
                    break;
                default:
                    SetR(Z, (byte)(Value | (1 << Y)));
                    break;
            }
        }

        #endregion

        void Execute(byte Op)
        {
            // Example: 0x78 is 01 111 000, so x is 1, y is 7 (A) and z is 0 (B), which is LD A,B.
            // P is y >> 1 and Q is its low bit.
            int Y = (Op >> 3) & 7, Z = Op & 7, P = Y >> 1;
            bool Q = (Y & 1) != 0;
            switch (Op >> 6)
            {
                case 1:
                    if (Op == 0x76)
                    {
                        // With IME off and an enabled request already pending HALT does not halt,
                        // and the next byte is read twice (the halt bug). Otherwise stay on the
                        // opcode until an interrupt moves PC past it (IRQ.cs)
                        if (!IME && ThisMachine.Interrupt.Pending() != 0)
                            DoHALTBug = true;
                        else
                        {
                            HALT = true;
                            // Process had already advanced PC past the 0x76 byte, so this steps it
                            // back.
                            PC--;
                        }
                    }
                    else
                        SetR(Y, GetR(Z));
                    return;
                case 2:
                    ALU(Y, GetR(Z));
                    return;
                case 0:
                    Execute0(Op, Y, Z, P, Q);
                    return;
                default:
                    Execute3(Op, Y, Z, P, Q);
                    return;
            }
        }

        // Opcodes 00-3F
        void Execute0(byte Op, int Y, int Z, int P, bool Q)
        {
            switch (Z)
            {
                case 0:
                    if (Y == 1)
                    {
                        ushort Address = Imm16();
                        Write(Address, (byte)SP);
                        // The low byte of SP goes to Address and the high byte to Address + 1.
                        Write((ushort)(Address + 1), (byte)(SP >> 8));
                    }
                    else if (Y == 2)
                        Stop();
                    else if (Y >= 3)
                    {
                        // The offset is read even when the branch is not taken, so PC always skips
                        // it. The offset is relative to the next instruction: 0xFE at 0x0150 jumps
                        // back to 0x0150.
                        sbyte Offset = (sbyte)Imm();
                        if (Y == 3 || Condition(Y - 4))
                        {
                            PC = (ushort)(PC + Offset);
                            // Only conditional forms add 4, because the table entry for the
                            // unconditional JR (0x18) already counts the taken branch.
                            if (Y != 3) RealCycle += 4;
                        }
                    }
                    break;
                case 1:
                    if (!Q)
                        SetRP(P, Imm16());
                    else
                    {
                        int Value = GetRP(P), Result = HL.W + Value;
                        // Z is kept, N is cleared, H comes from bit 11 and C from bit 15. Example:
                        // 0x0FFF + 0x0001 sets H.
                        AF.L = (byte)((AF.L & FLAG_Z) | ((HL.W & 0xFFF) + (Value & 0xFFF) > 0xFFF ? FLAG_H : 0) | (Result > 0xFFFF ? FLAG_C : 0));
                        HL.W = (ushort)Result;
                    }
                    break;
                case 2:
                    {
                        // (BC) (DE) (HL+) (HL-)
                        ushort Address = P == 0 ? BC.W : P == 1 ? DE.W : HL.W;
                        // HL is adjusted after Address is taken, so the access uses the old HL.
                        if (P == 2) HL.W++;
                        else if (P == 3) HL.W--;
                        if (Q)
                            AF.H = Read(Address);
                        else
                            Write(Address, AF.H);
                    }
                    break;
                case 3:
                    // No flags change here, and the ushort cast wraps 0xFFFF + 1 to 0.
                    SetRP(P, (ushort)(GetRP(P) + (Q ? -1 : 1)));
                    break;
                case 4:
                case 5:
                    {
                        // INC / DEC r keep C
                        byte Value = GetR(Y);
                        byte Result = (byte)(Z == 4 ? Value + 1 : Value - 1);
                        // INC carries out of bit 3 when the result's low nibble is 0, and DEC
                        // borrows when the old low nibble is 0. Examples: 0x0F to 0x10 and 0x10 to
                        // 0x0F both set H.
                        bool Half = Z == 4 ? (Result & 0xF) == 0 : (Value & 0xF) == 0;
                        AF.L = (byte)((AF.L & FLAG_C) | (Result == 0 ? FLAG_Z : 0) | (Z == 5 ? FLAG_N : 0) | (Half ? FLAG_H : 0));
                        SetR(Y, Result);
                    }
                    break;
                case 6:
                    SetR(Y, Imm());
                    break;
                default:
                    switch (Y)
                    {
                        case 4: DAA(); break;
                        case 5: AF.H = (byte)~AF.H; AF.L |= FLAG_N | FLAG_H; break;
                        // SCF keeps Z, sets C and clears N and H. CCF on the next line inverts C
                        // instead.
                        case 6: AF.L = (byte)((AF.L & FLAG_Z) | FLAG_C); break;
                        case 7: AF.L = (byte)((AF.L & FLAG_Z) | (~AF.L & FLAG_C)); break;
                        default:
                            // RLCA RRCA RLA RRA: as the CB rotates but Z always clear
                            AF.H = Shift(Y, AF.H);
                            // Shift has already set every flag, so masking with FLAG_C keeps only
                            // the carry.
                            AF.L &= FLAG_C;
                            break;
                    }
                    break;
            }
        }

        // Opcodes C0-FF
        void Execute3(byte Op, int Y, int Z, int P, bool Q)
        {
            switch (Z)
            {
                case 0:
                    if (Y < 4)
                    {
                        // A taken RET cc costs 12 more clocks.
                        if (Condition(Y)) { PC = Pop(); RealCycle += 12; }
                    }
                    else if (Y == 4) Write((ushort)(0xFF00 | Imm()), AF.H);
                    else if (Y == 5) SP = AddSP();
                    else if (Y == 6) AF.H = Read((ushort)(0xFF00 | Imm()));
                    else HL.W = AddSP();
                    break;
                case 1:
                    if (!Q)
                    {
                        ushort Value = Pop();
                        // The low nibble of F is dropped, because those bits are not flags.
                        if (P == 3) AF.W = (ushort)(Value & 0xFFF0);
                        else SetRP(P, Value);
                    }
                    else if (P == 0) PC = Pop();
                    else if (P == 1) { PC = Pop(); IME = true; }
                    else if (P == 2) PC = HL.W;
                    else SP = HL.W;
                    break;
                case 2:
                    if (Y < 4)
                    {
                        ushort Address = Imm16();
                        // A taken JP cc costs 4 more clocks.
                        if (Condition(Y)) { PC = Address; RealCycle += 4; }
                    }
                    else if (Y == 4) Write((ushort)(0xFF00 | BC.L), AF.H);
                    else if (Y == 5) Write(Imm16(), AF.H);
                    else if (Y == 6) AF.H = Read((ushort)(0xFF00 | BC.L));
                    else AF.H = Read(Imm16());
                    break;
                case 3:
                    if (Y == 0) PC = Imm16();
                    else if (Y == 1) CB();
                    else if (Y == 6) IME = false;
                    else if (Y == 7)
                    {
                        // Takes effect after the next instruction (Interrupt.Process skips a step)
                        IME = true;
                        ThisMachine.Interrupt.EIDelay = true;
                    }
                    break;
                case 4:
                    if (Y < 4)
                    {
                        ushort Address = Imm16();
                        // A taken CALL cc costs 12 more clocks.
                        if (Condition(Y)) { Call(Address); RealCycle += 12; }
                    }
                    break;
                case 5:
                    // P 3 pushes AF in place of SP.
                    if (!Q) Push(P == 3 ? AF.W : GetRP(P));
                    else if (P == 0) Call(Imm16());
                    break;
                case 6:
                    ALU(Y, Imm());
                    break;
                default:
                    // The target is y × 8, so 0xFF (y 7) calls 0x0038.
                    Call((ushort)(Y << 3));
                    break;
            }
        }

        // STOP: only the GBC speed switch is done; the operand byte is skipped
        void Stop()
        {
            // Moves PC past the operand byte that follows STOP.
            PC++;
            byte[] IO = ThisMachine.Memory.IOHRAM;
            if (ThisMachine.IsGBC && (IO[0x4D] & 1) != 0)
            {
                ThisMachine.GBCSpeed ^= 1;
                // Bit 7 now shows the new speed and bit 0 is cleared. Example: GBCSpeed 0 becomes
                // 1 and the register reads 0x80.
                IO[0x4D] = (byte)(ThisMachine.GBCSpeed << 7);
            }
        }
    }
}
