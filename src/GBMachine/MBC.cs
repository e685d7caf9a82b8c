/*
 * Emulates a cartridge's bank controller. Initialize splits the ROM image into 16 KB banks, sizes
 * the RAM banks from the header and picks one WriteMBC* handler into the WriteMBC delegate by
 * mapper number. Each handler decodes a write by address range and leaves its result in ActiveROM,
 * ActiveRAM, RAMEnable, BankingMode or the selected RAM bank. The MBC3 path keeps a clock in RTC
 * that MBC3RTCUpdate advances from wall time, and the MBC7 path runs a bit-serial state machine
 * over a 512-byte area, with sensor values that MBC7CheckTilt moves. LoadMBCRAM and SaveMBCRAM
 * move RAM banks and clock state to per-ROM files; they rely on Initialize having set RAMBanks and
 * TotalRAM.
 */
using System;
using System.Linq;
using System.IO;

namespace SharpBoy.GBMachine
{
    public class MBC
    {
        /// <summary>
        /// Source of the ROM header, cart flags, key state and setup. It is null after the
        /// parameterless constructor, so Initialize and the handlers need the other constructor.
        /// </summary>
        private Machine ThisMachine;
        /// <summary>
        /// One 0x4000-byte copy of each 16 KB slice of the ROM image. Its length is the upper bound
        /// every bank switch checks against.
        /// </summary>
        public Byte[][] ROMBanks;
        /// <summary>
        /// RAM banks: 0x2000 bytes each, or a single 0x200-byte bank for MBC2 and for MBC7 without
        /// header RAM. Handlers index it with ActiveRAM.
        /// </summary>
        public Byte[][] RAMBanks;
        /// <summary>
        /// Index into ROMBanks of the switchable bank. The MBC1, MBC2, MBC3, MBC7 and camera
        /// handlers turn a requested 0 into 1. MBC5 can select 0.
        /// </summary>
        public int ActiveROM;
        public int ActiveRAM;
        public int TotalROM;
        public int TotalRAM;
        /// <summary>
        /// Set from the low bit of a write to 0x6000-0x7FFF (MBC1) or 0x4000-0x5FFF (camera). On
        /// MBC1 it decides whether 0x4000-0x5FFF sets ROM bits 5-6 or the RAM bank.
        /// </summary>
        public Byte BankingMode;
        /// <summary>
        /// Gates RAM writes in the handlers that check it. It is set when the low nibble of a write
        /// to the enable range is 0xA.
        /// </summary>
        public bool RAMEnable;
        /// <summary>
        /// Written only by WriteMBC5: bit 3 of the RAM-bank write on rumble carts, false otherwise.
        /// </summary>
        public bool IsRumbleOn;
        /// <summary>
        /// When true, WriteMBC3 sends 0xA000-0xBFFF writes to the RTC register chosen by
        /// RTC.CurrentReg instead of RAM.
        /// </summary>
        public bool IsRTCOn;
        public RTCStruct RTC;
        /// <summary>
        /// Snapshot of RTC taken on each latch write. RTCStruct is a struct, so later updates to
        /// RTC do not change it.
        /// </summary>
        public RTCStruct RTCLatch;
        /// <summary>
        /// Toggled on every latch write, so it flips state and does not only switch on.
        /// </summary>
        public bool RTCLatched;
        public MBC7DataStruct MBC7Data;

        /// <summary>
        /// Serial-interface and sensor state for MBC7. WriteMBC7 drives the interface from writes
        /// to 0xA080, and MBC7CheckTilt drives the sensors.
        /// </summary>
        public struct MBC7DataStruct
        {
            /// <summary>
            /// Rests at 0x7FF. MBC7CheckTilt keeps the key-driven value between 0x769 and 0x895.
            /// </summary>
            public int SensorX;
            public int SensorY;
            /// <summary>
            /// Bit 7 of the last write to 0xA080. A 0-to-1 change ends a command.
            /// </summary>
            public int CS;
            /// <summary>
            /// Bit 6 of the last write to 0xA080. A rising edge shifts a bit in and a falling edge
            /// shifts a bit out.
            /// </summary>
            public int SK;
            /// <summary>
            /// Protocol phase. 0 means no command. 1 means reading the 2-bit code, 2 the 8-bit
            /// address and 3 the data bits. 4 means shifting a word out, and 5 means waiting for CS
            /// to rise before committing.
            /// </summary>
            public int State;
            /// <summary>
            /// Shift register. Bits enter at bit 0 on SK rising edges, and in state 4 leave from
            /// bit 15.
            /// </summary>
            public int Buffer;
            /// <summary>
            /// Bits shifted in or out in the current phase. Each phase resets it to 0 when it ends.
            /// </summary>
            public int Count;
            /// <summary>
            /// The two bits taken at the end of state 1. They pick the command that state 3 carries
            /// out.
            /// </summary>
            public int Code;
            /// <summary>
            /// Low 8 bits taken at the end of state 2. Used as a word index, so Address*2+1 is at
            /// most 511 and fits in a 0x200-byte bank. Its top two bits choose the subcommand when
            /// Code is 0.
            /// </summary>
            public int Address;
            /// <summary>
            /// Output bit. It is 0 while a write or code-3 command waits in state 5 and 1 after CS
            /// commits it. In state 4 it holds each bit shifted out.
            /// </summary>
            public int Value;
            /// <summary>
            /// Cleared by code 0 with address bits 7-6 equal to 00 and set by 11. It gates every
            /// change the protocol makes to RAM.
            /// </summary>
            public bool WriteEnable;
            /// <summary>
            /// Set when CS rises outside state 5. A start bit (bit 1 set on an SK rising edge) is
            /// accepted only while this is true.
            /// </summary>
            public bool Idle;
        }

        /// <summary>
        /// Clock registers. S wraps at 60 into M, M at 60 into H, H at 24 into D, and D is 9 bits.
        /// Control bit 6 halts the clock, bit 0 mirrors D bit 8 and bit 7 is set when D passes
        /// 0x1FF.
        /// </summary>
        public struct RTCStruct
        {
            public int S;
            public int M;
            public int H;
            public int D;
            public int Control;
            /// <summary>
            /// Register that WriteMBC3 selects for 0xA000-0xBFFF writes, from 0x08 to 0x0C.
            /// </summary>
            public int CurrentReg;
            /// <summary>
            /// Wall-clock time up to which the registers have been advanced. MBC3RTCUpdate measures
            /// elapsed time from here.
            /// </summary>
            public DateTime LastTime;
        }

        public delegate void WriteMBCDelegate(UInt16 Address, Byte Value);
        /// <summary>
        /// Set by Initialize to the handler for the cart's mapper. It is left unchanged for any
        /// mapper number not listed there.
        /// </summary>
        public WriteMBCDelegate WriteMBC;

        public MBC()
        {
        }

        /// <summary>
        /// Binds the controller to its machine. Initialize must still be called before the banks or
        /// WriteMBC are usable.
        /// </summary>
        public MBC(Machine NewMachine)
        {
            ThisMachine = NewMachine;
        }

        /// <summary>
        /// Sets the ROM bank count from the header. If that count disagrees with the file, the
        /// count is taken from the file length and the mapper is forced to 1. Then it copies the
        /// banks, selects the write handler, resets the clock and sensors, and allocates RAM. The
        /// mapper is forced before the switch that reads it.
        /// </summary>
        public void Initialize()
        {
            if (ThisMachine.ROM.ROMSize < 0x50)
            {
                // Header size codes below 0x50 mean 2 << code banks: code 0 gives 2 banks (32 KB)
                // and code 5 gives 64.
                TotalROM = (2 << ThisMachine.ROM.ROMSize);
            }
            else
            {
                TotalROM = ((2 << ThisMachine.ROM.ROMSize) - 256);
            }

            // Integer division drops any partial trailing bank. For example, a 0x9000-byte file
            // gives 2 banks.
            if (TotalROM != ThisMachine.ROM.ROMData.Length / 0x4000)
            {
                ThisMachine.ROM.CartData.MBC = 1;
                TotalROM = ThisMachine.ROM.ROMData.Length / 0x4000;
            }

            ROMBanks = new Byte[TotalROM][];

            for (int I = 0; I < TotalROM; I++)
            {
                ROMBanks[I] = new Byte[0x4000];
                // Copies the slice rather than sharing ROMData, so each bank is an independent 16
                // KB array.
                Buffer.BlockCopy(ThisMachine.ROM.ROMData, I * 0x4000, ROMBanks[I], 0, 0x4000);
            }

            switch (ThisMachine.ROM.CartData.MBC)
            {
                case 1:
                    WriteMBC = WriteMBC1;
                    break;
                case 2:
                    WriteMBC = WriteMBC2;
                    break;
                case 3:
                    WriteMBC = WriteMBC3;
                    break;
                case 5:
                    WriteMBC = WriteMBC5;
                    break;
                case 7:
                    WriteMBC = WriteMBC7;
                    break;
                case 11:
                    WriteMBC = WriteMBCCamera;
                    break;
            }

            if (ThisMachine.ROM.CartData.HasRTC)
            {
                RTC.S = 0;
                RTC.M = 0;
                RTC.H = 0;
                RTC.D = 0;
                RTC.Control = 0;
                // Selects DL's neighbour S (0x08) as the default clock register.
                RTC.CurrentReg = 0x08;
                RTC.LastTime = DateTime.Now;
                // Starting unlatched means the first latch write sets RTCLatched to true.
                RTCLatched = false;
            }

            if (ThisMachine.ROM.CartData.MBC == 7)
            {
                //Set defaults
                MBC7Data.SensorX = 0x7FF;
                MBC7Data.SensorY = 0x7FF;
            }

            BankingMode = 0x00;
            RAMEnable = false;

            // Bank 1 is the starting switchable bank. Bank 0 is not selected by default.
            ActiveROM = 0x01;

            if (ThisMachine.ROM.CartData.MBC == 2)
            {
                // MBC2 carts get one 0x200-byte bank whatever the header says. WriteMBC2 stores
                // only the low nibble of each byte there.
                TotalRAM = 1;
                RAMBanks = new Byte[TotalRAM][];
                RAMBanks[0] = new Byte[0x200];
            }
            else if ((ThisMachine.ROM.CartData.MBC == 7) && (ThisMachine.ROM.RAMSize == 0))
            {
                // MBC7 without header RAM still needs the 0x200 bytes that its serial protocol
                // indexes up to byte 511.
                TotalRAM = 1;
                RAMBanks = new Byte[TotalRAM][];
                RAMBanks[0] = new Byte[0x200];
            }
            else
            {
                // RAMSize 3 maps to four 8 KB banks and 4 to sixteen; every other nonzero size is
                // treated as a single 8 KB bank.
                switch (ThisMachine.ROM.RAMSize)
                {
                    case 0:
                        TotalRAM = 0;
                        break;
                    case 3:
                        TotalRAM = 4;
                        break;
                    case 4:
                        TotalRAM = 16;
                        break;
                    default:
                        TotalRAM = 1;
                        break;
                }

                RAMBanks = new Byte[TotalRAM][];

                for (int I = 0; I < TotalRAM; I++)
                {
                    RAMBanks[I] = new Byte[0x2000];
                }
            }

            Program.AddMessage("MBC emulation initialized.");
        }

        /// <summary>
        /// Handles MBC1 writes. 0x0000-0x1FFF enables RAM. 0x2000-0x3FFF sets ROM bits 0-4.
        /// 0x4000-0x5FFF sets ROM bits 5-6 in mode 0 or the RAM bank in mode 1. 0x6000-0x7FFF sets
        /// the mode, and 0xA000-0xBFFF writes RAM.
        /// </summary>
        public void WriteMBC1(UInt16 Address, Byte Value)
        {
            if (Address < 0x2000)
            {
                if ((Value & 0x0F) == 0x0A)
                {
                    RAMEnable = true;
                }
                else
                {
                    RAMEnable = false;
                }
            }
            else if ((Address >= 0x2000) && (Address < 0x4000))
            {
                // This register sets the low five bank bits; bits 5-6 set through 0x4000-0x5FFF
                // stay. 0 becomes 1 on the low five bits. Requests past the last bank are ignored
                // and the current bank stays.
                int NewROM = Value & 0x1F;

                if (NewROM == 0)
                {
                    NewROM = 1;
                }

                // Example: ActiveROM 0x21 and a write of 0x00 gives 1 | 0x20 = 0x21.
                NewROM |= ActiveROM & 0x60;

                if (NewROM < ROMBanks.Length)
                {
                    ActiveROM = NewROM;
                }
            }
            else if ((Address >= 0x4000) && (Address < 0x6000))
            {
                if (BankingMode == 0)
                {
                    // Example: Value 2 with ActiveROM 0x05 gives 0x40 | 0x05 = 0x45. It is kept
                    // only if the ROM has more than 0x45 banks.
                    int NewROM = (((Value & 0x03) << 5) | (ActiveROM & 0x1F)) & 0xFF;

                    if (NewROM < ROMBanks.Length)
                    {
                        ActiveROM = NewROM;
                    }
                }
                else
                {
                    // In mode 1 only two bits are kept, so banks 0-3. The write check below drops
                    // writes to a bank beyond RAMBanks.
                    ActiveRAM = Value & 0x03;
                }
            }
            else if ((Address >= 0x6000) && (Address < 0x8000))
            {
                BankingMode = (Byte)(Value & Machine.BitSet[0]);
            }
            else if ((Address >= 0xA000) && (Address < 0xC000))
            {
                if ((RAMEnable == true) && (ActiveRAM < RAMBanks.Length))
                {
                    // The offset is 0 to 0x1FFF, which fits a 0x2000-byte bank.
                    RAMBanks[ActiveRAM][Address - 0xA000] = Value;
                }
            }
        }

        /// <summary>
        /// Handles MBC2 writes. Address bit 8 separates the two registers: clear in 0x0000-0x1FFF
        /// means RAM enable, set in 0x2000-0x3FFF means ROM bank. Writes with the other bit value
        /// are ignored. RAM covers only 0xA000-0xA1FF.
        /// </summary>
        public void WriteMBC2(UInt16 Address, Byte Value)
        {
            if (Address < 0x2000)
            {
                if (Convert.ToBoolean(Address & 0x100) == false)
                {
                    if ((Value & 0x0F) == 0x0A)
                    {
                        RAMEnable = true;
                    }
                    else
                    {
                        RAMEnable = false;
                    }
                }
            }
            else if ((Address >= 0x2000) && (Address < 0x4000))
            {
                if (Convert.ToBoolean(Address & 0x100) == true)
                {
                    // Four bank bits are kept here. As on MBC1, bank 0 is remapped to 1.
                    int NewROM = Value & 0x0F;

                    if (NewROM == 0)
                    {
                        NewROM = 1;
                    }

                    if (NewROM < ROMBanks.Length)
                    {
                        ActiveROM = NewROM;
                    }
                }
            }
            else if ((Address >= 0xA000) && (Address < 0xA200))
            {
                if ((RAMEnable == true) && (ActiveRAM < RAMBanks.Length))
                {
                    // Only the low four bits of each value are stored.
                    RAMBanks[ActiveRAM][Address - 0xA000] = (Byte)(Value & 0x0F);
                }
            }
        }

        /// <summary>
        /// Handles MBC3 writes: RAM enable, a 7-bit ROM bank with 0 mapped to 1, RAM bank or clock
        /// register selection, the latch, and RAM or clock writes at 0xA000-0xBFFF.
        /// </summary>
        public void WriteMBC3(UInt16 Address, Byte Value)
        {
            if (Address < 0x2000)
            {
                if ((Value & 0x0F) == 0x0A)
                {
                    RAMEnable = true;
                }
                else
                {
                    RAMEnable = false;
                }
            }
            else if ((Address >= 0x2000) && (Address < 0x4000))
            {
                int NewROM = Value & 0x7F;

                if (NewROM == 0)
                {
                    NewROM = 1;
                }

                if (NewROM < ROMBanks.Length)
                {
                    ActiveROM = NewROM;
                }
            }
            else if ((Address >= 0x4000) && (Address < 0x6000))
            {
                // Values 0-3 select a RAM bank and turn clock access off. 0x08-0x0C select a clock
                // register on RTC carts. Any other value leaves both selections as they were.
                if (Value <= 0x03)
                {
                    IsRTCOn = false;
                    ActiveRAM = Value & 0x03;
                }
                else if ((Value >= 0x08) && (Value <= 0x0C) && (ThisMachine.ROM.CartData.HasRTC))
                {
                    IsRTCOn = true;
                    RTC.CurrentReg = Value;
                }
            }
            else if ((Address >= 0x6000) && (Address < 0x8000))
            {
                // Only a write of 1 latches. Any other value, including 0, is ignored.
                if (Value == 0x01)
                {
                    //Latch clock data
                    MBC3RTCUpdate();
                    RTCLatched = !RTCLatched;
                    RTCLatch = RTC;
                }
            }
            else if ((Address >= 0xA000) && (Address < 0xC000))
            {
                if (RAMEnable == true)
                {
                    if (ThisMachine.ROM.CartData.HasRTC && IsRTCOn)
                    {
                        // The clock is brought up to date first, so the time before the write
                        // stays in the other registers.
                        MBC3RTCUpdate();

                        switch (RTC.CurrentReg)
                        {
                            case 0x08:     // RTC S
                                RTC.S = Value;
                                break;
                            case 0x09:     // RTC M
                                RTC.M = Value;
                                break;
                            case 0x0A:     // RTC H
                                RTC.H = Value;
                                break;
                            case 0x0B:     // RTC DL
                                // The low-day write sets bits 0-7 and keeps bit 8, which DH bit 0
                                // sets or clears.
                                RTC.D = (RTC.D & 0x100) | Value;
                                break;
                            case 0x0C:     // RTC DH
                                RTC.Control = Value;
                                // Example: D 0x0FF and Value 0x01 gives D 0x1FF. Control takes the
                                // whole byte, including the bit-6 halt flag.
                                RTC.D = (RTC.D & 0xFF) | ((Value & 0x01) << 8);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (ActiveRAM < RAMBanks.Length)
                    {
                        RAMBanks[ActiveRAM][Address - 0xA000] = Value;
                    }
                }
            }
        }

        /// <summary>
        /// Advances the RTC registers by the whole seconds elapsed since RTC.LastTime, carrying
        /// into the next register. It moves LastTime forward only by what was credited.
        /// </summary>
        public void MBC3RTCUpdate()
        {
            // Resetting LastTime while halted keeps the halted span from being counted once the
            // halt bit clears.
            if (Machine.TestBit((Byte)RTC.Control, 6))
            {
                // Halted
                RTC.LastTime = DateTime.Now;
                return;
            }

            DateTime Now = DateTime.Now;
            TimeSpan TimeDiff = Now.Subtract(RTC.LastTime);

            // A zero or negative difference, as when the system clock moves back, adds nothing and
            // only resets LastTime to now.
            if (TimeDiff.TotalSeconds > 0)
            {
                // TimeSpan.Seconds, Minutes and Hours are components, not totals. One carry per
                // step is enough for in-range values: 59 + 59 = 118, which becomes 58 with one
                // carry. Example: S 50 and a diff of 1:15 gives S 5, then M gains 1 + 1.
                RTC.S += TimeDiff.Seconds;
                if (RTC.S > 59)
                {
                    RTC.S -= 60;
                    RTC.M++;
                }

                RTC.M += TimeDiff.Minutes;
                if (RTC.M > 59)
                {
                    RTC.M -= 60;
                    RTC.H++;
                }

                RTC.H += TimeDiff.Hours;
                if (RTC.H > 23)
                {
                    RTC.H -= 24;
                    RTC.D++;
                }

                // TimeSpan.Days is unbounded, so long gaps land here in one step.
                RTC.D += TimeDiff.Days;
                if (RTC.D > 0xFF)
                {
                    if (RTC.D > 0x1FF)
                    {
                        // Example: D 0x205 wraps to 0x005 and sets Control bit 7. Control bit 0 is
                        // then cleared because D is no longer above 0xFF.
                        RTC.D %= 0x200;
                        RTC.Control |= 0x80;
                    }

                    RTC.Control = (RTC.Control & 0xFE) | (RTC.D > 0xFF ? 1 : 0);
                }

                // The part of a second not added yet stays counted for the next update.
                Now = Now.AddTicks(-(TimeDiff.Ticks % TimeSpan.TicksPerSecond));
            }

            RTC.LastTime = Now;
        }

        /// <summary>
        /// Handles MBC5 writes: a 9-bit ROM bank split over two ranges, with no remap of bank 0,
        /// and a RAM bank that on rumble carts shares its byte with the rumble bit.
        /// </summary>
        public void WriteMBC5(UInt16 Address, Byte Value)
        {
            if (Address < 0x2000)
            {
                if ((Value & 0x0F) == 0x0A)
                {
                    RAMEnable = true;
                }
                else
                {
                    RAMEnable = false;
                }
            }
            else if ((Address >= 0x2000) && (Address < 0x4000))
            {
                int NewROM = 0;

                // 0x2000-0x2FFF gives the low eight bank bits. 0x3000-0x3FFF sets bank bit 8 from
                // Value bit 0.
                if (Address < 0x3000)
                {
                    // Example: ActiveROM 0x105 and a write of 0x20 to 0x2000 gives 0x120.
                    NewROM = (ActiveROM & 0x100) | Value;
                }
                else
                {
                    NewROM = (ActiveROM & 0xFF) | ((Value & 0x01) << 8);
                }

                if (NewROM < ROMBanks.Length)
                {
                    ActiveROM = NewROM;
                }
            }
            else if ((Address >= 0x4000) && (Address < 0x6000))
            {
                if (ThisMachine.ROM.CartData.HasRumble)
                {
                    IsRumbleOn = Convert.ToBoolean(Value & 0x08);
                    ActiveRAM = Value & 0x07;
                }
                else
                {
                    IsRumbleOn = false;
                    ActiveRAM = Value & 0x0F;
                }

                // Every write to 0x4000-0x5FFF passes the rumble state to WiimoteHandler.WM when
                // Setup.UseWiimote is set.
                if (ThisMachine.Setup.UseWiimote == true)
                {
                    WiimoteHandler.WM.SetRumble(IsRumbleOn);
                }
            }
            else if ((Address >= 0xA000) && (Address < 0xC000))
            {
                if ((RAMEnable == true) && (ActiveRAM < RAMBanks.Length))
                {
                    RAMBanks[ActiveRAM][Address - 0xA000] = Value;
                }
            }
        }

        /// <summary>
        /// Handles MBC7 writes. The 0x2000-0x3FFF range selects the ROM bank as on MBC3. The
        /// bank-select range only ever clears RAMEnable, and 0xA080 is the one RAM-range address
        /// acted on. Each write there can cause a CS rising edge, an SK rising edge and an SK
        /// falling edge, handled in that order.
        /// </summary>
        public void WriteMBC7(UInt16 Address, Byte Value)
        {
            if ((Address >= 0x2000) && (Address < 0x4000))
            {
                int NewROM = Value & 0x7F;

                if (NewROM == 0)
                {
                    NewROM = 1;
                }

                if (NewROM < ROMBanks.Length)
                {
                    ActiveROM = NewROM;
                }
            }
            else if ((Address >= 0x4000) && (Address < 0x6000))
            {
                if (Value < 0x08)
                {
                    RAMEnable = false;
                    ActiveRAM = Value & 0x03;
                }
                else
                {
                    RAMEnable = false;
                }
            }
            else if ((Address >= 0xA000) && (Address < 0xC000))
            {
                if (Address == 0xA080)
                {
                    // The old CS and SK values are kept so edges can be found by comparing them
                    // with the new bits.
                    int OldCS = MBC7Data.CS;
                    int OldSK = MBC7Data.SK;

                    MBC7Data.CS = Value >> 7;
                    MBC7Data.SK = (Value >> 6) & 0x01;

                    if ((Convert.ToBoolean(OldCS) == false) && (Convert.ToBoolean(MBC7Data.CS) == true))
                    {
                        // State 5 is reached only after a code-1 or code-3 command, or a fill or
                        // clear. The rising CS commits Buffer's low 16 bits high byte first at
                        // word Address.
                        if (MBC7Data.State == 5)
                        {
                            if (MBC7Data.WriteEnable == true)
                            {
                                RAMBanks[ActiveRAM][MBC7Data.Address * 2] = (byte)(MBC7Data.Buffer >> 8);
                                RAMBanks[ActiveRAM][MBC7Data.Address * 2 + 1] = (byte)(MBC7Data.Buffer & 0xFF);
                            }

                            MBC7Data.State = 0;
                            MBC7Data.Value = 1;
                        }
                        else
                        {
                            MBC7Data.Idle = true;
                            MBC7Data.State = 0;
                        }
                    }

                    if ((Convert.ToBoolean(OldSK) == false) && (Convert.ToBoolean(MBC7Data.SK) == true))
                    {
                        if (MBC7Data.Idle == true)
                        {
                            // The start bit: bit 1 of the value on an SK rising edge while idle.
                            if (Convert.ToBoolean(Value & 0x02) == true)
                            {
                                MBC7Data.Idle = false;
                                MBC7Data.Count = 0;
                                MBC7Data.State = 1;
                            }
                        }
                        else
                        {
                            switch (MBC7Data.State)
                            {
                                case 1:
                                    MBC7Data.Buffer <<= 1;
                                    MBC7Data.Buffer |= Convert.ToBoolean(Value & 0x02) ? 1 : 0;
                                    MBC7Data.Count++;

                                    if (MBC7Data.Count == 2)
                                    {
                                        MBC7Data.State = 2;
                                        MBC7Data.Count = 0;
                                        // After the start bit two more bits arrive. Code is their
                                        // value, since masking with 3 drops any older bits left in
                                        // Buffer.
                                        MBC7Data.Code = MBC7Data.Buffer & 0x3;
                                    }
                                    break;
                                case 2:
                                    MBC7Data.Buffer <<= 1;
                                    MBC7Data.Buffer |= Convert.ToBoolean(Value & 0x02) ? 1 : 0;
                                    MBC7Data.Count++;

                                    if (MBC7Data.Count == 8)
                                    {
                                        MBC7Data.State = 3;
                                        MBC7Data.Count = 0;
                                        MBC7Data.Address = MBC7Data.Buffer & 0xFF;

                                        if (MBC7Data.Code == 0)
                                        {
                                            // Address bits 7-6 of 00 and 11 finish a code-0
                                            // command here without data bits. Other values go on
                                            // to state 3.
                                            if ((MBC7Data.Address >> 6) == 0)
                                            {
                                                MBC7Data.WriteEnable = false;
                                                MBC7Data.State = 0;
                                            }
                                            else if ((MBC7Data.Address >> 6) == 3)
                                            {
                                                MBC7Data.WriteEnable = true;
                                                MBC7Data.State = 0;
                                            }
                                        }
                                    }
                                    break;
                                case 3:
                                    MBC7Data.Buffer <<= 1;
                                    MBC7Data.Buffer |= Convert.ToBoolean(Value & 0x02) ? 1 : 0;
                                    MBC7Data.Count++;

                                    switch (MBC7Data.Code)
                                    {
                                        case 0:
                                            // Code 0 with address bits 01 or 10 takes 16 data
                                            // bits. Then it fills or clears all 512 bytes if
                                            // writes are enabled, and waits in state 5 for CS.
                                            if (MBC7Data.Count == 16)
                                            {
                                                if ((MBC7Data.Address >> 6) == 0)
                                                {
                                                    MBC7Data.WriteEnable = false;
                                                    MBC7Data.State = 0;
                                                }
                                                else if ((MBC7Data.Address >> 6) == 1)
                                                {
                                                    if (MBC7Data.WriteEnable == true)
                                                    {
                                                        // (byte)(Buffer >> 8) and (Buffer & 0xFF) take bits
                                                        // 15-8 and 7-0 of the last 16 bits shifted in.
                                                        RAMBanks[ActiveRAM].FillPart(0, 512, (byte)(MBC7Data.Buffer >> 8), (byte)(MBC7Data.Buffer & 0xFF));
                                                    }

                                                    MBC7Data.State = 5;
                                                }
                                                else if ((MBC7Data.Address >> 6) == 2)
                                                {
                                                    if (MBC7Data.WriteEnable == true)
                                                    {
                                                        RAMBanks[ActiveRAM].ClearPart(0, 512, (byte)0xFF);
                                                    }

                                                    MBC7Data.State = 5;
                                                }
                                                else if ((MBC7Data.Address >> 6) == 3)
                                                {
                                                    MBC7Data.WriteEnable = true;
                                                    MBC7Data.State = 0;
                                                }

                                                MBC7Data.Count = 0;
                                            }
                                            break;
                                        case 1:
                                            // Code 1 collects a 16-bit word and waits in state 5.
                                            // The CS rising edge then stores it at word Address.
                                            if (MBC7Data.Count == 16)
                                            {
                                                MBC7Data.Count = 0;
                                                MBC7Data.State = 5;
                                                MBC7Data.Value = 0;
                                            }
                                            break;
                                        case 2:
                                            // Code 2 takes one extra bit, then loads the
                                            // big-endian word at Address into Buffer for state 4
                                            // to shift out.
                                            if (MBC7Data.Count == 1)
                                            {
                                                MBC7Data.State = 4;
                                                MBC7Data.Count = 0;
                                                MBC7Data.Buffer = (RAMBanks[ActiveRAM][MBC7Data.Address * 2] << 8) | (RAMBanks[ActiveRAM][MBC7Data.Address * 2 + 1]);
                                            }
                                            break;
                                        case 3:
                                            // Code 3 takes 16 bits but ignores them. It sets
                                            // Buffer to 0xFFFF, so the CS commit writes 0xFF, 0xFF
                                            // to the word.
                                            if (MBC7Data.Count == 16)
                                            {
                                                MBC7Data.Count = 0;
                                                MBC7Data.State = 5;
                                                MBC7Data.Value = 0;
                                                MBC7Data.Buffer = 0xFFFF;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }

                    // Read 1 bit out
                    if ((Convert.ToBoolean(OldSK) == true) && (Convert.ToBoolean(MBC7Data.SK) == false))
                    {
                        if (MBC7Data.State == 4)
                        {
                            // Bit 15 goes out first, so 16 falling edges send the word most
                            // significant bit first.
                            MBC7Data.Value = (Convert.ToBoolean(MBC7Data.Buffer & 0x8000)) ? 1 : 0;
                            MBC7Data.Buffer <<= 1;
                            MBC7Data.Count++;

                            if (MBC7Data.Count == 16)
                            {
                                MBC7Data.Count = 0;
                                MBC7Data.State = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the sensor values one step per call. With keys, a held direction moves a value by
        /// 3 within 0x769 to 0x895, and with no key it returns by 2 toward 0x7FF. When
        /// Setup.UseWiimote is set, values come from WiimoteHandler and return by 1.
        /// </summary>
        public void MBC7CheckTilt()
        {
            if (ThisMachine.Setup.UseWiimote == false)
            {
                if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.TiltLeft])
                {
                    MBC7Data.SensorX += 0x03;

                    if (MBC7Data.SensorX > 0x895)
                    {
                        MBC7Data.SensorX = 0x895;
                    }

                    // Pressing the opposite way jumps past the centre. Example: 0x7F5 plus 3 is
                    // 0x7F8, which is below 0x7FF and becomes 0x809.
                    if (MBC7Data.SensorX < 0x7FF)
                    {
                        MBC7Data.SensorX = 0x809;
                    }
                }
                else if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.TiltRight])
                {
                    MBC7Data.SensorX -= 0x03;

                    if (MBC7Data.SensorX < 0x769)
                    {
                        MBC7Data.SensorX = 0x769;
                    }

                    if (MBC7Data.SensorX > 0x7FF)
                    {
                        MBC7Data.SensorX = 0x7F5;
                    }
                }
                else if (MBC7Data.SensorX > 0x7FF)
                {
                    MBC7Data.SensorX -= 0x02;

                    if (MBC7Data.SensorX < 0x7FF)
                    {
                        MBC7Data.SensorX = 0x7FF;
                    }
                }
                else
                {
                    // At exactly 0x7FF this adds 2 and the clamp below restores 0x7FF.
                    MBC7Data.SensorX += 0x02;

                    if (MBC7Data.SensorX > 0x7FF)
                    {
                        MBC7Data.SensorX = 0x7FF;
                    }
                }

                if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.TiltUp])
                {
                    MBC7Data.SensorY += 0x03;

                    if (MBC7Data.SensorY > 0x895)
                    {
                        MBC7Data.SensorY = 0x895;
                    }

                    if (MBC7Data.SensorY < 0x7FF)
                    {
                        MBC7Data.SensorY = 0x809;
                    }
                }
                else if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.TiltDown])
                {
                    MBC7Data.SensorY -= 0x03;

                    if (MBC7Data.SensorY < 0x769)
                    {
                        MBC7Data.SensorY = 0x769;
                    }

                    if (MBC7Data.SensorY > 0x7FF)
                    {
                        MBC7Data.SensorY = 0x7F5;
                    }
                }
                else if (MBC7Data.SensorY > 0x7FF)
                {
                    MBC7Data.SensorY -= 0x02;

                    if (MBC7Data.SensorY < 0x7FF)
                    {
                        MBC7Data.SensorY = 0x7FF;
                    }
                }
                else
                {
                    MBC7Data.SensorY += 0x02;

                    if (MBC7Data.SensorY > 0x7FF)
                    {
                        MBC7Data.SensorY = 0x7FF;
                    }
                }
            }
            else
            {
                // A new reading is taken only while the value is strictly inside 0x769 to 0x895. A
                // value outside that range only drifts back by 1 per call until it re-enters.
                if ((MBC7Data.SensorX > 0x769) && (MBC7Data.SensorX < 0x895))
                {
                    // X comes from YDist and Y from XDist, both negated. Example: if the scaled
                    // product is 50, SensorX becomes 0x7FF - 50, then the step below adds 1.
                    MBC7Data.SensorX = 0x7FF + (int)(-WiimoteHandler.YDist * (50 + ThisMachine.Setup.WiimoteSensitivity * 50));
                }

                if ((MBC7Data.SensorY > 0x769) && (MBC7Data.SensorY < 0x895))
                {
                    MBC7Data.SensorY = 0x7FF + (int)(-WiimoteHandler.XDist * (50 + ThisMachine.Setup.WiimoteSensitivity * 50));
                }

                if (MBC7Data.SensorX > 0x7FF)
                {
                    MBC7Data.SensorX--;

                    if (MBC7Data.SensorX < 0x7FF)
                    {
                        MBC7Data.SensorX = 0x7FF;
                    }
                }
                else if (MBC7Data.SensorX < 0x7FF)
                {
                    MBC7Data.SensorX++;

                    if (MBC7Data.SensorX > 0x7FF)
                    {
                        MBC7Data.SensorX = 0x7FF;
                    }
                }

                if (MBC7Data.SensorY > 0x7FF)
                {
                    MBC7Data.SensorY--;

                    if (MBC7Data.SensorY < 0x7FF)
                    {
                        MBC7Data.SensorY = 0x7FF;
                    }
                }
                else if (MBC7Data.SensorY < 0x7FF)
                {
                    MBC7Data.SensorY++;

                    if (MBC7Data.SensorY > 0x7FF)
                    {
                        MBC7Data.SensorY = 0x7FF;
                    }
                }
            }
        }

        /// <summary>
        /// Handles camera-mapper writes: RAM enable, an 8-bit ROM bank with 0 mapped to 1, and a
        /// byte that sets both BankingMode and the RAM bank.
        /// </summary>
        public void WriteMBCCamera(UInt16 Address, Byte Value)
        {
            if (Address < 0x2000)
            {
                if ((Value & 0x0F) == 0x0A)
                {
                    RAMEnable = true;
                }
                else
                {
                    RAMEnable = false;
                }
            }
            else if ((Address >= 0x2000) && (Address < 0x4000))
            {
                int NewROM = Value;

                if (NewROM == 0)
                {
                    NewROM = 1;
                }

                if (NewROM < ROMBanks.Length)
                {
                    ActiveROM = NewROM;
                }
            }
            else if ((Address >= 0x4000) && (Address < 0x6000))
            {
                BankingMode = (Byte)(Value & Machine.BitSet[0]);
                // The mask assumes a power-of-two bank count. With 16 banks, Value 0x13 selects
                // bank 3.
                ActiveRAM = Value & (RAMBanks.Length - 1);
            }
            else if ((Address >= 0xA000) && (Address < 0xC000))
            {
                if ((RAMEnable == true) && (ActiveRAM < RAMBanks.Length))
                {
                    RAMBanks[ActiveRAM][Address - 0xA000] = Value;
                }
            }
        }

        /// <summary>
        /// Restores RAM banks from the ROM's .sav file and the clock from its .rtc.xml file. It
        /// does nothing if the save directory does not exist, and a missing file leaves that state
        /// as Initialize set it.
        /// </summary>
        public void LoadMBCRAM()
        {
            //Load from existing save data
            if (((TotalRAM > 0) || ThisMachine.ROM.CartData.HasRTC) && (Directory.Exists(Program.SavePath)))
            {
                // Strips the last extension from the ROM file name and appends .sav. SaveMBCRAM
                // builds the same path.
                string SavePath = Program.SavePath + ThisMachine.ROM.ROMFilename.Substring(0, ThisMachine.ROM.ROMFilename.LastIndexOf('.')) + ".sav";

                if (File.Exists(SavePath))
                {
                    BinaryReader SaveRead = new BinaryReader(File.OpenRead(SavePath));

                    for (int I = 0; I < TotalRAM; I++)
                    {
                        // Banks are read back in order, with the same sizes SaveMBCRAM wrote. Each
                        // read fills the bank in place, so a short file leaves the rest as it was.
                        SaveRead.Read(RAMBanks[I], 0, RAMBanks[I].Length);
                    }

                    SaveRead.Close();
                }

                if (ThisMachine.ROM.CartData.HasRTC)
                {
                    //Try to load RTC data
                    string RTCFilePath = Program.SavePath + ThisMachine.ROM.ROMFilename.Substring(0, ThisMachine.ROM.ROMFilename.LastIndexOf('.')) + ".rtc.xml";

                    if (File.Exists(RTCFilePath))
                    {
                        // Replaces the whole RTC struct, including CurrentReg and LastTime, with
                        // what ClassIO.Import returns.
                        RTC = ClassIO.Import<RTCStruct>(RTCFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the RAM banks back to back into the .sav file and the clock to .rtc.xml, creating
        /// the save directory if needed.
        /// </summary>
        public void SaveMBCRAM()
        {
            //Save RAM banks to save path
            if ((TotalRAM > 0) || ThisMachine.ROM.CartData.HasRTC)
            {
                if (Directory.Exists(Program.SavePath) == false)
                {
                    Directory.CreateDirectory(Program.SavePath);
                }

                string SavePath = Program.SavePath + ThisMachine.ROM.ROMFilename.Substring(0, ThisMachine.ROM.ROMFilename.LastIndexOf('.')) + ".sav";

                //Write RAM to file
                if (TotalRAM > 0)
                {
                    BinaryWriter SaveWrite = new BinaryWriter(File.OpenWrite(SavePath));

                    // Banks go out in index order with no header. Example: four 0x2000-byte banks
                    // make a 0x8000-byte file, which LoadMBCRAM splits by the same bank sizes.
                    foreach (byte[] b in RAMBanks)
                    {
                        SaveWrite.Write(b);
                    }

                    SaveWrite.Close();
                }

                // A clock is saved whether or not the cartridge has RAM.
                if (ThisMachine.ROM.CartData.HasRTC)
                {
                    //Save RTC data
                    string RTCFilePath = Program.SavePath + ThisMachine.ROM.ROMFilename.Substring(0, ThisMachine.ROM.ROMFilename.LastIndexOf('.')) + ".rtc.xml";
                    ClassIO.Export<RTCStruct>(RTC, RTCFilePath);
                }
            }
        }
    }
}
