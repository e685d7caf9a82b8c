using System.Reflection;
using System.Windows.Forms;
using SharpBoy.GBMachine;
using Xunit;

namespace SharpBoy.Tests
{
    /// <summary>
    /// Runs small programs on the machine and checks the results the CPU leaves in registers,
    /// memory and the stack (each PUSH AF records A and F).
    /// </summary>
    public class CpuTests
    {
        static Machine Run(RomBuilder R)
        {
            ushort End = R.Halt();
            Machine GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(End);
            return GB;
        }

        // The words pushed from D000 down, in push order
        static void AssertPushed(Machine GB, params ushort[] Words)
        {
            for (int i = 0; i < Words.Length; i++)
                Assert.Equal(Words[i], GB.Memory.Read16((ushort)(0xD000 - 2 * (i + 1))));
        }

        // Runs to the address, then one instruction, and gives its clock cycles
        static int StepAt(ushort Address)
        {
            TestMachine.RunTo(Address);
            Program.GB.Step();
            return Program.GB.CPU.RealCycle;
        }

        [Fact]
        public void Alu8SetsFlagsAndDaaAdjusts()
        {
            var R = new RomBuilder();
            R.Emit(0x31, 0x00, 0xD0);
            R.Emit(0x3E, 0x3A, 0xC6, 0xC6, 0xF5);          // ADD A,C6
            R.Emit(0x3E, 0x0F, 0xCE, 0x00, 0xF5);          // ADC A,00 with carry
            R.Emit(0x3E, 0x3E, 0xD6, 0x3E, 0xF5);          // SUB 3E
            R.Emit(0x3E, 0x3B, 0x37, 0xDE, 0x2A, 0xF5);    // SCF; SBC A,2A
            R.Emit(0x3E, 0x3C, 0xFE, 0x40, 0xF5);          // CP 40
            R.Emit(0x3E, 0x5A, 0xE6, 0x0F, 0xF5);          // AND 0F
            R.Emit(0xAF, 0xF5);                            // XOR A
            R.Emit(0x06, 0x01, 0x3E, 0x10, 0x90, 0xF5);    // SUB B
            R.Emit(0x3E, 0xFF, 0x37, 0x3C, 0xF5);          // SCF; INC A keeps C
            R.Emit(0x3E, 0x10, 0x3D, 0xF5);                // DEC A
            R.Emit(0x3E, 0x45, 0xC6, 0x38, 0x27, 0xF5);    // 45+38, DAA
            R.Emit(0x3E, 0x83, 0xD6, 0x38, 0x27, 0xF5);    // 83-38, DAA
            R.Emit(0xAF, 0x2F, 0xF5);                      // CPL
            R.Emit(0x37, 0x3F, 0xF5);                      // SCF; CCF
            var GB = Run(R);
            AssertPushed(GB, 0x00B0, 0x1020, 0x00C0, 0x1040, 0x3C50, 0x0A20, 0x0080, 0x0F60,
                0x00B0, 0x0F70, 0x8300, 0x4540, 0xFFE0, 0xFF80);
        }

        [Fact]
        public void Alu16AndStackPointerArithmetic()
        {
            var R = new RomBuilder();
            R.Emit(0x31, 0x00, 0xD0, 0xAF);
            R.Emit(0x21, 0xFF, 0x0F, 0x01, 0x01, 0x00, 0x09, 0xE5, 0xF5);   // ADD HL,BC keeps Z
            R.Emit(0x21, 0xFF, 0xFF, 0x29, 0xE5, 0xF5);                     // ADD HL,HL
            R.Emit(0x11, 0xFF, 0xFF, 0x13, 0x01, 0x00, 0x01, 0x0B, 0xD5, 0xC5); // INC DE; DEC BC
            R.Emit(0x01, 0xFF, 0x12, 0xC5, 0xF1, 0xF5);                     // POP AF drops F's low nibble
            R.Emit(0xF8, 0xFF, 0xE5, 0xF5);                                 // LD HL,SP-1
            R.Emit(0xE8, 0xFE, 0xE8, 0x02);                                 // ADD SP,-2; ADD SP,2
            var GB = Run(R);
            AssertPushed(GB, 0x1000, 0x00A0, 0xFFFE, 0x00B0, 0x0000, 0x00FF, 0x12F0, 0xCFF1, 0x1230);
            Assert.Equal(0xCFEE, GB.CPU.SP);
            Assert.Equal(0x1200, GB.CPU.AF.W);
        }

        [Fact]
        public void LoadsReachEveryAddressingMode()
        {
            var R = new RomBuilder();
            R.Emit(0x21, 0x00, 0xC0, 0x3E, 0x11, 0x22, 0x3E, 0x22, 0x32);   // LD (HL+),A; LD (HL-),A
            R.Emit(0x2A, 0xEA, 0x40, 0xC0, 0x3A, 0xEA, 0x41, 0xC0);         // LD A,(HL+); LD A,(HL-)
            R.Emit(0x36, 0x33, 0x5E, 0x7B, 0xEA, 0x30, 0xC0);               // LD (HL),n; LD E,(HL); LD A,E
            R.Emit(0x3E, 0x5A, 0xE0, 0x80, 0x0E, 0x81, 0x3E, 0xA5, 0xE2);   // LDH (n),A; LD (C),A
            R.Emit(0xF0, 0x80, 0x67, 0xF2, 0x6F);                           // LDH A,(n); LD A,(C)
            R.Emit(0x31, 0x34, 0x12, 0x08, 0x10, 0xC0);                     // LD (nn),SP
            R.Emit(0x01, 0x11, 0xC0, 0x0A, 0x11, 0x20, 0xC0, 0x12);         // LD A,(BC); LD (DE),A
            var GB = Run(R);
            Assert.Equal(0x33, GB.Memory.Read(0xC000));
            Assert.Equal(0x22, GB.Memory.Read(0xC001));
            Assert.Equal(0x11, GB.Memory.Read(0xC040));
            Assert.Equal(0x22, GB.Memory.Read(0xC041));
            Assert.Equal(0x33, GB.Memory.Read(0xC030));
            Assert.Equal(0xA5, GB.Memory.Read(0xFF81));
            Assert.Equal(0x5AA5, GB.CPU.HL.W);
            Assert.Equal(0x1234, GB.Memory.Read16(0xC010));
            Assert.Equal(0x12, GB.Memory.Read(0xC020));
        }

        [Fact]
        public void BranchesTakeTheirPathAndCycles()
        {
            var R = new RomBuilder();
            R.Emit(0xAF, 0x20, 0x05, 0x28, 0x02, 0x18, 0xFE);   // XOR A; JR NZ; JR Z,+2
            R.Emit(0xC2, 0x00, 0x00, 0xCA, 0x60, 0x01);         // JP NZ; JP Z,0160
            R.Position = 0x160;
            R.Emit(0xCD, 0x00, 0x02, 0xD4, 0x00, 0x00, 0xFF);   // CALL 0200; CALL NC; RST 38
            R.Emit(0x21, 0x70, 0x01, 0xE9);                     // LD HL,0170; JP (HL)
            R.Position = 0x200;
            R.Emit(0xC0, 0x37, 0xD8);                           // RET NZ; SCF; RET C
            R.Data[0x38] = 0xC9;
            R.Position = 0x170;
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(0x150);
            int[] Path = { 0x150, 4, 0x151, 8, 0x153, 12, 0x157, 12, 0x15A, 16, 0x160, 24, 0x200, 8,
                0x201, 4, 0x202, 20, 0x163, 12, 0x166, 16, 0x38, 16, 0x167, 12, 0x16A, 4, End, 12 };
            for (int i = 0; i < Path.Length; i += 2)
            {
                Assert.Equal(Path[i], GB.CPU.PC);
                GB.Step();
                Assert.Equal(Path[i + 1], GB.CPU.RealCycle);
            }
            Assert.Equal(0xFFFE, GB.CPU.SP);
        }

        [Fact]
        public void CbRotatesShiftsAndBits()
        {
            var R = new RomBuilder();
            R.Emit(0x31, 0x00, 0xD0);
            R.Emit(0x3E, 0x85, 0xCB, 0x07, 0xF5, 0xCB, 0x0F, 0xF5);             // RLC, RRC
            R.Emit(0x3E, 0x80, 0xA7, 0xCB, 0x17, 0xF5, 0xCB, 0x1F, 0xF5);       // RL, RR
            R.Emit(0x3E, 0xC1, 0xCB, 0x27, 0xF5, 0xCB, 0x2F, 0xF5, 0xCB, 0x37, 0xF5); // SLA, SRA, SWAP
            R.Emit(0x3E, 0x81, 0xCB, 0x3F, 0xF5, 0xCB, 0x7F, 0xF5, 0xCB, 0x77, 0xF5); // SRL, BIT 7, BIT 6
            R.Emit(0x21, 0x00, 0xC0, 0x36, 0x0F);
            ushort SetAt = (ushort)R.Position;
            R.Emit(0xCB, 0xFE, 0xCB, 0x86, 0xCB, 0x7E, 0x7E, 0xF5);             // SET 7,RES 0,BIT 7 (HL)
            ushort RlAt = (ushort)(R.Position + 2);
            R.Emit(0x06, 0x01, 0xCB, 0x10, 0x78, 0xF5);                         // RL B
            R.Emit(0xAF, 0x3E, 0x80, 0x17, 0xF5, 0x37, 0x3E, 0x01, 0x0F, 0xF5); // RLA, RRCA clear Z
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data);
            Assert.Equal(16, StepAt(SetAt));
            Assert.Equal(16, StepAt((ushort)(SetAt + 2)));
            Assert.Equal(12, StepAt((ushort)(SetAt + 4)));
            Assert.Equal(8, StepAt(RlAt));
            TestMachine.RunTo(End);
            AssertPushed(GB, 0x0B10, 0x8510, 0x0090, 0x8000, 0x8210, 0xC100, 0x1C00, 0x4010,
                0x40B0, 0x4030, 0x8E30, 0x0300, 0x0010, 0x8010);
        }

        [Fact]
        public void HaltInterruptEntryEiDelayAndHaltBug()
        {
            var R = new RomBuilder();
            R.Data[0x50] = 0x5A; R.Data[0x51] = 0x0C; R.Data[0x52] = 0xD9;   // timer: LD E,D; INC C; RETI
            R.Emit(0x31, 0x00, 0xD0, 0x01, 0x00, 0x00);
            R.Emit(0x3E, 0x04, 0xE0, 0xFF, 0xE0, 0x0F, 0xFB, 0x14);   // IE = IF = timer; EI; INC D
            R.Emit(0xAF, 0xE0, 0x0F, 0x3E, 0x05, 0xE0, 0x07);         // IF = 0; timer on
            ushort HaltAt = (ushort)R.Position;
            R.Emit(0x76, 0x04, 0xF3, 0x3E, 0x04, 0xE0, 0x0F);         // HALT; INC B; DI; IF = timer
            R.Emit(0x76, 0x04);                                       // HALT with IME off: bug
            R.Emit(0xAF, 0xE0, 0x0F, 0x76, 0x04);                     // IF = 0; HALT until the timer: no bug
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(HaltAt);
            // The interrupt came one instruction after EI
            Assert.Equal(1, GB.CPU.DE.L);
            Assert.Equal(1, GB.CPU.BC.L);
            GB.Step();
            Assert.True(GB.CPU.HALT);
            Assert.Equal(HaltAt, GB.CPU.PC);
            Assert.Equal(4, StepAt(HaltAt));
            TestMachine.RunTo(0x50);
            Assert.Equal(HaltAt + 1, GB.Memory.Read16(GB.CPU.SP));
            Assert.False(GB.CPU.IME);
            TestMachine.RunTo(End);
            Assert.Equal(0x0402, GB.CPU.BC.W);
            Assert.False(GB.CPU.IME);
        }

        [Fact]
        public void IeWriteKeepsRequestsAndHaltSeesOnlyTheirBits()
        {
            var R = new RomBuilder();
            R.Emit(0xF3, 0xAF, 0xE0, 0x40, 0xE0, 0x0F);               // DI; LCD off; IF = 0
            R.Emit(0x3E, 0x04, 0xE0, 0x0F, 0x3E, 0x01, 0xE0, 0xFF);   // IF = timer; IE = V-Blank
            R.Emit(0xF0, 0x0F, 0xEA, 0x00, 0xC0);                     // LD (C000),IF
            R.Emit(0xAF, 0xE0, 0x0F, 0x3D, 0xE0, 0xFF);               // IF = 0; IE = FF
            ushort HaltAt = (ushort)R.Position;
            R.Emit(0x76, 0x00);
            var GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(HaltAt);
            Assert.Equal(0xE4, GB.Memory.Read(0xC000));
            // IF's bits 5-7 read as 1 but wake nothing
            GB.Step();
            GB.Step();
            Assert.True(GB.CPU.HALT);
            Assert.Equal(HaltAt, GB.CPU.PC);
        }

        [Fact]
        public void GbcStopSwitchesSpeedAndGeneralDmaStalls()
        {
            var R = new RomBuilder(CGBFlag: 0x80);
            R.Emit(0x3E, 0x01, 0xE0, 0x4D, 0x10, 0x00, 0xAF);
            ushort DmaAt = (ushort)R.Position;
            R.Emit(0xE0, 0x55);                                       // 16-byte general DMA
            R.Halt();
            var GB = TestMachine.Load(R.Data);
            Assert.True(GB.IsGBC);
            Assert.Equal(12 + 18, StepAt(DmaAt));
            Assert.Equal(1, GB.GBCSpeed);
            Assert.Equal(0x80, GB.Memory.IOHRAM[0x4D]);
            Assert.Equal(15, GB.CPU.CurrentCycle);
            Assert.Equal(0, GB.Gfx.CurrentDMA.GDMARest);
            // A frame is as long in base-clock cycles at double speed
            TestMachine.RunFrames(1);
            Assert.InRange(GB.CyclesInFrame, (int)(Machine.CLOCKSPEED / Machine.VERTSYNC), (int)(Machine.CLOCKSPEED / Machine.VERTSYNC) + 24);
        }

        [Fact]
        public void BarcodeReaderSendsItsCodeFromTheFirstByte()
        {
            var R = new RomBuilder();
            // Writes SB and SC, then waits until SC bit 7 clears
            void Transfer(byte SB, byte SC) => R.Emit(0x3E, SB, 0xE0, 0x01, 0x3E, SC, 0xE0, 0x02, 0xF0, 0x02, 0x07, 0x38, 0xFB);
            R.Emit(0x21, 0x00, 0xC0, 0x06, 19);                 // 19 bytes to C000: the code, then one more
            Transfer(0x10, 0x81);                               // handshake on our clock
            Transfer(0x07, 0x81);                               // start the code
            int Loop = R.Position;
            Transfer(0x00, 0x80);                               // a byte on the reader's clock
            R.Emit(0xF0, 0x01, 0x22, 0x05, 0x20, (byte)(Loop - R.Position - 6));   // store; DEC B; JR NZ
            var GB = Run(R);
            byte[] Code = new Serial().Barcode;
            for (int i = 0; i < 18; i++)
                Assert.Equal(Code[i], GB.Memory.Read((ushort)(0xC000 + i)));
            Assert.Equal(0xFF, GB.Memory.Read(0xC012));         // then idle
        }

        [Fact]
        public void BootImageRunsThenHandsOverAtFF50()
        {
            var GB = TestMachine.Start();
            byte[] Boot = new byte[0x100];
            Boot[0] = 0x31; Boot[1] = 0xFE; Boot[2] = 0xFF; Boot[3] = 0x3E; Boot[4] = GBZ80.DMG_A;
            Boot[0xFE] = 0xE0; Boot[0xFF] = 0x50;
            Machine.DMGBootstrapROM = Boot;
            GB.BootstrapAvailable = GB.Setup.UseBootstrap = true;
            try
            {
                var R = new RomBuilder();
                R.Data[0] = 0xAB;
                TestMachine.Load(R.Data);
                Assert.Equal(0, GB.CPU.PC);
                Assert.True(GB.CPU.BootstrapRunning);
                Assert.Equal(0x31, GB.Memory.Read(0));
                TestMachine.RunTo(0x100);
                Assert.False(GB.CPU.BootstrapRunning);
                Assert.Equal(0xAB, GB.Memory.Read(0));
                Assert.Equal(0xFFFE, GB.CPU.SP);

                // A colour image shorter than 0x200 bytes: only what it holds is copied
                Machine.CGBBootstrapROM = Boot;
                TestMachine.Load(new RomBuilder(CGBFlag: 0x80).Data);
                Assert.True(GB.CPU.BootstrapRunning);
                Assert.Equal(0x31, GB.Memory.Read(0));
            }
            finally
            {
                GB.BootstrapAvailable = GB.Setup.UseBootstrap = false;
                Machine.DMGBootstrapROM = Machine.CGBBootstrapROM = null;
            }
        }

        [Fact]
        public void ExecBreakpointStopsBeforeAndResumeRunsIt()
        {
            var R = new RomBuilder();
            R.Emit(0x00, 0x00, 0x04);                                  // INC B at 0152
            R.Emit(0xFA, 0x00, 0xC0, 0xEA, 0x01, 0xC0);                // LD A,(C000); LD (C001),A
            var GB = TestMachine.Load(R.Data);
            var Status = typeof(MachineDebug).GetField("toolStripStatusLabel1", BindingFlags.NonPublic | BindingFlags.Instance);
            GB.Breakpoints.Add(new Breakpoint(0x152, false, false, true, ""));
            try
            {
                TestMachine.RunFrames(1);
                Assert.True(GB.BreakPaused);
                Assert.Equal(0x152, GB.CPU.PC);
                Assert.Equal(0, GB.CPU.BC.H);
                // Step, as the debugger does
                GB.BreakPaused = false;
                GB.Step();
                Assert.Equal(1, GB.CPU.BC.H);
                Assert.Equal(0x153, GB.CPU.PC);
                Assert.False(GB.BreakPaused);

                // Read and write breakpoints stop after the instruction that touched the address
                GB.Breakpoints.Add(new Breakpoint(0xC000, true, false, false, ""));
                GB.Breakpoints.Add(new Breakpoint(0xC001, false, true, false, ""));
                GB.FocusPaused = false;                                // the debugger took the focus
                TestMachine.RunFrames(1);
                Assert.Equal(0x156, GB.CPU.PC);
                Assert.Equal("Break on read, WRAM0:C000!", ((ToolStripStatusLabel)Status.GetValue(Program.MDbg)).Text);
                GB.BreakPaused = false;
                TestMachine.RunFrames(1);
                Assert.Equal(0x159, GB.CPU.PC);
                Assert.Equal("Break on write, WRAM0:C001!", ((ToolStripStatusLabel)Status.GetValue(Program.MDbg)).Text);

                // A bank given in Machine > Breakpoints is shown
                var BPM = new BPManager(GB);
                ((TextBox)typeof(BPManager).GetField("textBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BPM)).Text = "x,4123,1A";
                typeof(BPManager).GetMethod("button2_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BPM, new object[] { null, null });
                Assert.Equal("ROM1A:4123", GB.Breakpoints[3].Display);

                // Delete with no row selected (the list was rebuilt by the add) deletes nothing
                typeof(BPManager).GetMethod("extListBox1_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(BPM, new object[] { null, new KeyEventArgs(Keys.Delete) });
                Assert.Equal(4, GB.Breakpoints.Count);
            }
            finally
            {
                GB.Breakpoints.Clear();
                GB.BreakPaused = false;
            }
        }
    }
}
