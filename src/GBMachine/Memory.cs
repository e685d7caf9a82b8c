/*
 * Maps the emulated 16-bit address space onto the parts of a shared Machine. Read and Write pick a
 * target by address range: ROM banks held by the MBC object, VRAM and OAM owned by Gfx, eight 4 KB
 * work-RAM banks kept here, and the 256-byte IOHRAM array for 0xFF00-0xFFFF. When the cartridge
 * type is nonzero, writes to cartridge space go to the MBC's WriteMBC delegate, and 0xFF00-0xFF7F
 * plus 0xFFFF go through WriteIO and ReadIO. Those two force fixed bits and start timer, serial,
 * audio, display, interrupt and DMA actions. Serial and other parts also read and change IOHRAM
 * directly, and Reset must run first because it allocates WRAM and sets the startup register
 * values.
 */
using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Custom memory class the emulator uses to read/write with MBC.
    /// </summary>
    public class Memory
    {
        // IOHRAM indexes of the registers the display controller uses
        public const int REG_JOYPAD = 0x00, REG_LCDC = 0x40, REG_STAT = 0x41, REG_LY = 0x44, REG_LYC = 0x45, REG_WINY = 0x4A;

        // STAT bit numbers
        public enum stat_enable { MATCH_FLAG = 2, ENABLE_HBLANK = 3, ENABLE_VBLANK = 4, ENABLE_OAM = 5, ENABLE_LYC = 6 }

        // The machine the memory will use
        private Machine ThisMachine;

        // Program ram 4096 bytes per bank
        public Byte[][] WRAM;

        // Current ram bank
        public int ActiveWRAM;

        // The I/O RAM
        public Byte[] IOHRAM = new Byte[256];

        /// <summary>
        /// Leaves ThisMachine unset. Reset and most read and write paths reach through it, so an
        /// instance meant for emulation comes from the other constructor.
        /// </summary>
        public Memory()
        {

        }

        public Memory(Machine NewMachine)
        {
            // WRAM is still null at this point, so Reset has to run before any access to
            // 0xC000-0xFDFF.
            ThisMachine = NewMachine;
        }

        // Reset this memory class
        public void Reset()
        {
            // rand.Next(255) returns 0-254, so the random fill below never produces 0xFF.
            Random rand = new Random();

            // Init work ram
            WRAM = new Byte[8][];
            // Eight banks are built. Bank 0 always backs 0xC000-0xCFFF, and banks 1-7 are chosen
            // for 0xD000-0xDFFF through ActiveWRAM, which the 0xFF70 handler sets.
            for (int i = 0; i < WRAM.Length; i++)
            {
                WRAM[i] = new Byte[0x1000];
                WRAM[i].ClearPart(0, WRAM[i].Length, (byte)0);
            }

            // Fill work ram and its echo with random values
            for (ushort i = 0xC000; i < 0xDE00; i++)
            {
                // The fill goes through Write, not straight into the arrays. The second write
                // lands in the echo range 0xE000-0xFDFF, which maps to the same bank cells as i,
                // so each cell ends up with the echo write's value. ActiveWRAM is only set to 1
                // after this loop, so the 0xD000 half fills whatever bank ActiveWRAM held
                // beforehand.
                Write(i, Convert.ToByte(rand.Next(255)));
                Write((UInt16)(i + 0x2000), Convert.ToByte(rand.Next(255)));
            }

            // Reset active banks
            ActiveWRAM = 1;

            // Reset the IO/HRAM
            IOHRAM.ClearPart(0, IOHRAM.Length, (byte)0);
            // Startup register values are stored after the clear. Any index not listed stays 0,
            // including HRAM (0x80-0xFE) and the interrupt-enable byte at 0xFF.
            IOHRAM[0x00] = 0xFF; IOHRAM[0x01] = 0x00;
            IOHRAM[0x02] = 0x00; IOHRAM[0x04] = 0x00;
            IOHRAM[0x05] = 0x00; IOHRAM[0x06] = 0x00;
            IOHRAM[0x07] = 0x00; IOHRAM[0x0F] = 0xE1;
            IOHRAM[0x10] = 0x80; IOHRAM[0x11] = 0xBF;
            IOHRAM[0x12] = 0xF3; IOHRAM[0x14] = 0xBF;
            IOHRAM[0x16] = 0x3F; IOHRAM[0x17] = 0x00;
            IOHRAM[0x19] = 0xBF; IOHRAM[0x1A] = 0x7A;
            IOHRAM[0x1B] = 0xFF; IOHRAM[0x1C] = 0x9F;
            IOHRAM[0x1D] = 0xBF; IOHRAM[0x20] = 0xFF;
            IOHRAM[0x21] = 0x00; IOHRAM[0x22] = 0x00;
            IOHRAM[0x23] = 0xBF; IOHRAM[0x24] = 0x77;
            IOHRAM[0x25] = 0xF3; IOHRAM[0x26] = 0xF1;
            IOHRAM[0x40] = 0x91; IOHRAM[0x41] = 0x81;
            IOHRAM[0x42] = 0x00; IOHRAM[0x43] = 0x00;
            IOHRAM[0x44] = 0x00; IOHRAM[0x45] = 0x00;
            IOHRAM[0x46] = 0x00; IOHRAM[0x47] = 0xFC;
            IOHRAM[0x48] = 0xFF; IOHRAM[0x49] = 0xFF;
            IOHRAM[0x4A] = 0x00; IOHRAM[0x4B] = 0x00;
            IOHRAM[0xFF] = 0x00;

            // Set startup I/O & memory for CGB mode
            if (ThisMachine.IsGBC == true)
            {
                // In colour mode these stores run after the common ones and replace them. For
                // example, LY (index 0x44) starts at 0x90 instead of 0.
                IOHRAM[0x41] = 0x81;
                IOHRAM[0x44] = 0x90; IOHRAM[0x45] = 0x00;
                IOHRAM[0x55] = 0xFF; IOHRAM[0x56] = 0x02;
                IOHRAM[0x68] = 0xC0; IOHRAM[0x6A] = 0xC0;
                IOHRAM[0x6B] = 0x00;
            }

            // Output message
            if (Program.Initialized)
                Program.AddMessage("Memory has been reset.");
        }

        #region Read/Write

        // Write to memory
        public void Write(UInt16 Address, Byte Value)
        {
            // Mask the address to 16bits
            Address &= 0xFFFF;

            // MBC Write
            if ((Address >= 0 && Address < 0x8000) || (Address >= 0xA000 && Address < 0xC000))
                if (ThisMachine.ROM.CartData.MBC != 0)
                {
                    // With a nonzero MBC type, every ROM-space and cartridge-RAM write is handed
                    // to the MBC delegate. With type 0, no later branch covers 0x0000-0x7FFF or
                    // 0xA000-0xBFFF, so those writes are dropped.
                    ThisMachine.MBC.WriteMBC.Invoke(Address, Value);
                    return;
                }

            // VRAM
            if (Address >= 0x8000 && Address < 0xA000)
            {
                // Address - 0x8000 ranges over 0x0000-0x1FFF. The bank index comes from
                // ActiveVRAM, which only the 0xFF4F handler changes, and only to 0 or 1.
                ThisMachine.Gfx.VRAM[ThisMachine.Gfx.ActiveVRAM][Address - 0x8000] = Value;
                return;
            }

            // Write to ram bank
            if (Address >= 0xC000 && Address < 0xD000)
            {
                // Bank 0 is fixed here. The next range uses ActiveWRAM, which the 0xFF70 handler
                // never sets to 0.
                WRAM[0][Address - 0xC000] = Value;
                return;
            }
            if (Address >= 0xD000 && Address < 0xE000)
            {
                WRAM[ActiveWRAM][Address - 0xD000] = Value;
                return;
            }

            // WRAM (ECHO)
            if (Address >= 0xE000 && Address < 0xF000)
            {
                // The echo range writes into the same arrays as 0xC000-0xDDFF, so a byte written
                // at 0xE123 reads back at 0xC123 as well.
                WRAM[0][Address - 0xE000] = Value;
                return;
            }
            if (Address >= 0xF000 && Address < 0xFE00)
            {
                WRAM[ActiveWRAM][Address - 0xF000] = Value;
                return;
            }

            // OAM
            if (Address >= 0xFE00 && Address < 0xFEA0)
            {
                // Address & 0xFF gives 0x00-0x9F here. 0xFEA0-0xFEFF matches no branch, so writes
                // there are dropped.
                ThisMachine.Gfx.OAM[Address & 0xFF] = Value;
                return;
            }

            if ((Address >= 0xFF00 && Address < 0xFF80) || Address == 0xFFFF)
            {
                // 0xFFFF is routed through WriteIO with the I/O registers rather than stored as
                // plain HRAM.
                WriteIO(Address, Value);
                return;
            }
            if (Address >= 0xFF80 && Address < 0xFFFF)
            {
                // HRAM 0xFF80-0xFFFE is stored unchanged at IOHRAM indexes 0x80-0xFE.
                IOHRAM[Address & 0xFF] = Value;
                return;
            }
        }

        // Read from memory
        public Byte Read(UInt16 Address)
        {
            // Mask the address to 16bits
            Address &= 0xFFFF;

            // Read the ROM banks
            if (Address >= 0 && Address < 0x4000)
                return ThisMachine.MBC.ROMBanks[0][Address];
            // The switchable window is read only while ActiveROM indexes an existing bank.
            // Otherwise no later branch covers 0x4000-0x7FFF and the read falls through to 0xFF.
            if (Address >= 0x4000 && Address < 0x8000 && ThisMachine.MBC.ActiveROM < ThisMachine.MBC.ROMBanks.Length)
                return ThisMachine.MBC.ROMBanks[ThisMachine.MBC.ActiveROM][Address - 0x4000];

            // Video RAM
            if (Address >= 0x8000 && Address < 0xA000)
            {
                return ThisMachine.Gfx.VRAM[ThisMachine.Gfx.ActiveVRAM][Address - 0x8000];
            }

            // Cartridge Ram Banks
            if (Address >= 0xA000 && Address < 0xC000)
            {
                // MBC7 Sensors
                if (ThisMachine.ROM.CartData.MBC == 7)
                {
                    // The mask keeps bits 4-7 and the bits of 0xA000, so every address with the
                    // same middle nibble reads one sensor field. For example, 0xA123 & 0xA0F0 =
                    // 0xA020, which returns the low byte of SensorX. On MBC7 this switch returns
                    // for every address, so cartridge RAM is never read.
                    int A = Address & 0xA0F0;
                    switch (A)
                    {
                        case 0xA000:
                        case 0xA010:
                        case 0xA060:
                        case 0xA070:
                            return 0;
                        case 0xA020:
                            return (Byte)(ThisMachine.MBC.MBC7Data.SensorX & 0xFF);
                        case 0xA030:
                            return (Byte)(ThisMachine.MBC.MBC7Data.SensorX >> 8);
                        case 0xA040:
                            return (Byte)(ThisMachine.MBC.MBC7Data.SensorY & 0xFF);
                        case 0xA050:
                            return (Byte)(ThisMachine.MBC.MBC7Data.SensorY >> 8);
                        case 0xA080:
                            return (Byte)ThisMachine.MBC.MBC7Data.Value;
                        default:
                            return 0xFF;
                    }
                }

                // MBC3 RTC
                if (ThisMachine.ROM.CartData.HasRTC == true && ThisMachine.MBC.IsRTCOn == true)
                {
                    // The values come from RTCLatch, not the running clock. A CurrentReg outside
                    // 0x08-0x0C returns 0. For example, with D = 0x1A5, register 0x0B gives 0xA5
                    // and register 0x0C gives 0x01 OR Control.
                    Byte Result = 0;
                    switch (ThisMachine.MBC.RTC.CurrentReg)
                    {
                        case 0x08:
                            Result = (byte)ThisMachine.MBC.RTCLatch.S;
                            break;
                        case 0x09:
                            Result = (byte)ThisMachine.MBC.RTCLatch.M;
                            break;
                        case 0x0A:
                            Result = (byte)ThisMachine.MBC.RTCLatch.H;
                            break;
                        case 0x0B:
                            Result = (byte)(ThisMachine.MBC.RTCLatch.D & 0xFF);
                            break;
                        case 0x0C:
                            Result = (byte)(((ThisMachine.MBC.RTCLatch.D & 0x100) >> 8) | ThisMachine.MBC.RTCLatch.Control);
                            break;
                    }
                    return Result;
                }

                // MBC Ram; a bank shorter than the window (MBC2's 512 cells) repeats through it
                if (ThisMachine.MBC.ActiveRAM < ThisMachine.MBC.RAMBanks.Length)
                    return ThisMachine.MBC.RAMBanks[ThisMachine.MBC.ActiveRAM][(Address - 0xA000) % ThisMachine.MBC.RAMBanks[ThisMachine.MBC.ActiveRAM].Length];
            }

            // Work RAM (WRAM) 0xC000-0xCFFF,0xD000-0xDFFF
            if (Address >= 0xC000 && Address < 0xD000)
            {
                return WRAM[0][Address - 0xC000];
            }
            if (Address >= 0xD000 && Address < 0xE000)
            {
                return WRAM[ActiveWRAM][Address - 0xD000];
            }

            // Work RAM (WRAM) 0xE000-0xEFFF,0xF000-0xFDFF (ECHO)
            if (Address >= 0xE000 && Address < 0xF000)
            {
                // The echo reads use the same bank choice as the 0xC000-0xDFFF reads, so an
                // address and the address 0x2000 below it always return the same byte.
                return WRAM[0][Address - 0xE000];
            }
            if (Address >= 0xF000 && Address < 0xFE00)
            {
                return WRAM[ActiveWRAM][Address - 0xF000];
            }

            // Object attribute memory
            if (Address >= 0xFE00 && Address < 0xFEA0)
            {
                return ThisMachine.Gfx.OAM[Address & 0xFF];
            }

            // I/O range ff80-ffff is used mainly as high ram.
            // Instructions in HRAM will run faster because mostly the CPU will !
            // only need to access the 8-bit bus.

            if ((Address >= 0xFF00 && Address < 0xFF80) || Address == 0xFFFF)
            {
                // ReadIO may OR fixed one-bits into the stored byte, so what the CPU reads can
                // differ from IOHRAM.
                return ReadIO(Address);
            }
            if (Address >= 0xFF80 && Address < 0xFFFF)
            {
                return IOHRAM[Address & 0xFF];
            }

            // This is reached for 0xFEA0-0xFEFF, for a ROM window with no valid bank, and for
            // cartridge RAM when ActiveRAM has no bank.
            return 0xFF;
        }

        /// <summary>
        /// The low byte goes to Address and the high byte to Address + 1, each through Write, so
        /// I/O side effects happen in that order. For example, 0x1234 at 0xC000 stores 0x34 at
        /// 0xC000 and 0x12 at 0xC001. Address + 1 wraps from 0xFFFF to 0x0000.
        /// </summary>
        public void Write16(UInt16 Address, UInt16 Value)
        {
            Write(Address, (Byte)(Value & 0xFF));
            Write((UInt16)(Address + 1), (Byte)(Value >> 8));
        }

        public UInt16 Read16(UInt16 Address)
        {
            // This mirrors Write16: the byte at Address + 1 is the high byte and is read first.
            // Bytes 0x34 and 0x12 at 0xC000 and 0xC001 give 0x1234.
            return (UInt16)((Read((UInt16)(Address + 1)) << 8) + Read(Address));
        }

        /// <summary>
        /// Special add-on for memory handling I/O
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="Value"></param>
        public void WriteIO(UInt16 Address, Byte Value)
        {
            // Registers not listed here fall to the default case, which stores the byte unchanged.
            switch (Address)
            {
                case 0xFF00:
                    // PadData is zeroed before ProcessInput runs, so only what that call leaves in
                    // it gets merged below.
                    ThisMachine.CPU.PadData = 0;
                    ThisMachine.ProcessInput();

                    // PAD value set via operation
                    IOHRAM[Address & 0xFF] = (byte)(Value & 0x30);
                    // Only the two select bits of the written value survive, and bits 6-7 always
                    // read as 1.
                    IOHRAM[Address & 0xFF] |= 0xC0;

                    // GB
                    if (IOHRAM[Address & 0xFF] != 0xF0)
                    {
                        // If bit 4 is still set, the low nibble of PadData is merged in.
                        // Otherwise, if bit 5 is still set, the high nibble is merged in. With
                        // both bits clear both groups are selected, so both nibbles are merged.
                        if (Convert.ToBoolean(IOHRAM[Address & 0xFF] & 0x10))
                        {
                            IOHRAM[Address & 0xFF] |= (byte)(ThisMachine.CPU.PadData & 0x0F);
                        }
                        else if (Convert.ToBoolean(IOHRAM[Address & 0xFF] & 0x20))
                        {
                            IOHRAM[Address & 0xFF] |= (byte)(ThisMachine.CPU.PadData >> 4);
                        }
                        else
                            IOHRAM[Address & 0xFF] |= (byte)((ThisMachine.CPU.PadData & 0x0F) | (ThisMachine.CPU.PadData >> 4));
                    }

                    // The low nibble is inverted, so a bit merged in as 1 reads as 0. For example,
                    // writing 0x20 gives 0xE0; with PadData 0x80 the high nibble merges to 0xE8,
                    // and the XOR makes it 0xE7. With both select bits set (0xF0), nothing is
                    // merged and the result is 0xFF.
                    IOHRAM[Address & 0xFF] ^= 0x0F;
                    break;
                case 0xFF01:
                    // Serial.Process replaces this byte with the received one when a transfer
                    // ends.
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF02:
                    // SC is stored before the checks, so the next Serial.Process call sees bit 7
                    // and counts down SerialCycles.
                    IOHRAM[Address & 0xFF] = Value;

                    // Serial transfer starting
                    if (Convert.ToBoolean(Value & 0x80))
                    {
                        // Normal speed transfer
                        if (ThisMachine.IsGBC == false || Convert.ToBoolean(Value & 0x02) == false)
                        {
                            // The countdown covers 8 bits: 8 × 512 = 4096 cycles at normal rate.
                            ThisMachine.Serial.SerialCycles = 8 * Serial.SERIAL_FULLCYCLE_GB;
                        }
                        // Gameboy Color fast transfert
                        else if (ThisMachine.IsGBC == true && Convert.ToBoolean(Value & 0x02) == true)
                        {
                            // The fast rate gives 8 × 16 = 128 cycles per byte.
                            ThisMachine.Serial.SerialCycles = 8 * Serial.SERIAL_FULLCYCLE_GBC;
                        }

                        ThisMachine.Serial.SerialBits = 0;
                    }
                    break;
                case 0xFF04:
                    // Any value written resets this counter to 0.
                    IOHRAM[Address & 0xFF] = 0x00;
                    break;
                case 0xFF07:

                    // The top five bits are stored as 1. The low two bits select the period, which
                    // is loaded into both CurrentClock and TimerCycles. For example, writing 0x05
                    // stores 0xFD and chooses 16 cycles.
                    IOHRAM[Address & 0xFF] = (Byte)(0xF8 | Value);
                    switch (Value & 0x03)
                    {
                        case 0x00:
                            ThisMachine.Timer.CurrentClock = ThisMachine.Timer.TimerCycles = 1024;
                            // 4096hz
                            break;
                        case 0x01:
                            ThisMachine.Timer.CurrentClock = ThisMachine.Timer.TimerCycles = 16;      // 262144hz
                            break;
                        case 0x02:
                            ThisMachine.Timer.CurrentClock = ThisMachine.Timer.TimerCycles = 64;      // 65536hz
                            break;
                        case 0x03:
                            ThisMachine.Timer.CurrentClock = ThisMachine.Timer.TimerCycles = 256;       // 16384hz
                            break;
                    }
                    break;
                case 0xFF0F:
                    // Bits 5-7 are always stored as 1, and only the five request bits come from
                    // the value.
                    IOHRAM[Address & 0xFF] = (byte)(0xE0 | (Value & 0x1F));
                    break;
                case 0xFF10:
                case 0xFF11:
                case 0xFF12:
                case 0xFF13:
                case 0xFF14:
                case 0xFF16:
                case 0xFF17:
                case 0xFF18:
                case 0xFF19:
                case 0xFF1B:
                case 0xFF1C:
                case 0xFF1D:
                case 0xFF1E:
                case 0xFF20:
                case 0xFF21:
                case 0xFF22:
                case 0xFF23:
                case 0xFF24:
                case 0xFF25:
                case 0xFF26:
                    // These registers go only to the audio unit. This method does not store them
                    // in IOHRAM. 0xFF15 and 0xFF1F are not listed, so they take the default store.
                    ThisMachine.Audio.SndIOEvent(Address, Value);
                    break;
                case 0xFF1A:
                    // Wave bank accessed ?
                    if ((Value & 0x80) == 0)
                        IOHRAM[0x26] &= (0xFB);
                    // When bit 7 of the value is clear, bit 2 of 0xFF26 is cleared before the
                    // value is stored.
                    IOHRAM[0x1A] = Value;
                    break;
                // LY (0xFF44) is driven by the display unit, so CPU writes to it are dropped.
                case 0xFF44:
                    // Writes ignored
                    break;
                case 0xFF40:
                    // & binds tighter than ^, so this compares only bit 7 of the old LCDC byte and
                    // of the value. It is true when the display bit changes in either direction.
                    if (Convert.ToBoolean(IOHRAM[REG_LCDC] & 0x80 ^ Value & 0x80))
                    { // Display on/off
                        // The old LCDC byte is still in IOHRAM here, because the store happens
                        // after all checks.
                        if (!ThisMachine.LCDC.IsDisplayOn())
                        {
                            // The display was off and is being turned on.
                            ThisMachine.LCDC.LCDCycles = LCDC.LCD_CYCLES_MODE2 + 12 + 256;
                            // Both paths set LY to 0xFF. The 0xFF41 case below tests LY != 0xFF
                            // before it requests an interrupt.
                            ThisMachine.LCDC.SkipFrame = ThisMachine.IsGBC ? 1 : 4;
                            ThisMachine.LCDC.SetLCDMode(2);
                            IOHRAM[REG_LY] = 0xFF;
                        }
                        else
                        {
                            // Turning the display off puts it in mode 1, requests a screen clear,
                            // and clears the two low STAT bits.
                            ThisMachine.LCDC.OffCounter = LCDC.LCD_CYCLES_MODE1;
                            ThisMachine.LCDC.SetLCDMode(1);
                            ThisMachine.LCDC.ScreenClear = true;
                            IOHRAM[REG_STAT] &= 0xFC;
                            IOHRAM[REG_LY] = 0xFF;
                        }
                    }
                    // Window on
                    if (!Convert.ToBoolean(IOHRAM[REG_LCDC] & 0x20) && Convert.ToBoolean(Value & 0x20))
                    {
                        // This runs only on a rising edge of bit 5. WindowLine is moved to MAX_LY
                        // + 1 only if it is still -1 and LY lies strictly between WINY and SCR_LY.
                        if (ThisMachine.LCDC.WindowLine == -1 && IOHRAM[REG_LY] > IOHRAM[REG_WINY] && IOHRAM[REG_LY] < LCDC.SCR_LY)
                        {
                            ThisMachine.LCDC.WindowLine = LCDC.MAX_LY + 1;
                        }
                    }
                    // The store comes last so that every comparison above reads the previous LCDC
                    // value.
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF41:                        // FF41 - STAT
                    // The low three bits (mode and match flag) are kept from the stored byte. Only
                    // bits 3-7 come from the value.
                    IOHRAM[Address & 0xFF] = (byte)((IOHRAM[Address & 0xFF] & 0x07) | (Value & 0xF8));
                    // IRQLine is set to 0xFF on every STAT write.
                    ThisMachine.LCDC.IRQLine = 0xFF;

                    if (!ThisMachine.IsGBC && ThisMachine.LCDC.IsDisplayOn() && ThisMachine.LCDC.GetLCDMode() == 1 && IOHRAM[REG_LY] != 0xFF)
                        ThisMachine.Interrupt.Request(Interrupt.INT_STAT);      // LCD Stat (On request trigger when disabled && on GBA)
                    break;
                case 0xFF42:
                case 0xFF43:
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF45:                 // FF45 - LYC
                    IOHRAM[Address & 0xFF] = Value;
                    // After LYC changes, the coincidence is recomputed first. The interrupt test
                    // then reads the STAT match flag that this recomputation may have set.
                    if (ThisMachine.LCDC.IsDisplayOn())
                    {
                        if (ThisMachine.LCDC.IsDisplayOn())
                        {
                            ThisMachine.LCDC.HandleLYCoincidence();
                        }

                        if (Machine.TestBit(IOHRAM[REG_STAT], (int)stat_enable.ENABLE_LYC) && Machine.TestBit(IOHRAM[REG_STAT], (int)stat_enable.MATCH_FLAG))       // LYC-LY Coincidence & trigger ?
                            ThisMachine.Interrupt.Request(Interrupt.INT_STAT);
                    }
                    break;
                case 0xFF46:                        // DMA Handling
                    // The value is the high byte of the source page, and exactly 160 bytes are
                    // copied into OAM at offset 0. For example, 0xC1 copies WRAM[0] from offset
                    // 0x100, and 0x45 copies the active ROM bank from offset 0x500. Values
                    // 0x80-0x9F and 0xFE-0xFF copy nothing, but the value is still stored.
                    if (Value >= 0x00 && Value < 0x40)
                    {
                        Buffer.BlockCopy(ThisMachine.MBC.ROMBanks[0], Value << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0x40 && Value < 0x80)
                    { // ROM BANK
                        Buffer.BlockCopy(ThisMachine.MBC.ROMBanks[ThisMachine.MBC.ActiveROM], (Value - 0x40) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0xA0 && Value < 0xC0)
                    {
                        Buffer.BlockCopy(ThisMachine.MBC.RAMBanks[ThisMachine.MBC.ActiveRAM], (Value - 0xA0) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0xC0 && Value < 0xD0)
                    {
                        Buffer.BlockCopy(WRAM[0], (Value - 0xC0) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0xD0 && Value < 0xE0)
                    {
                        Buffer.BlockCopy(WRAM[ActiveWRAM], (Value - 0xD0) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0xE0 && Value < 0xF0)
                    {
                        Buffer.BlockCopy(WRAM[0], (Value - 0xE0) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    else if (Value >= 0xF0 && Value < 254)
                    {
                        Buffer.BlockCopy(WRAM[ActiveWRAM], (Value - 0xF0) << 8, ThisMachine.Gfx.OAM, 0, 160);
                    }
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF47:                    // BG Palette
                case 0xFF48:            // OBJ0 Palette
                case 0xFF49:            // OBJ1 Palette
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF4A:                    // Window Y
                case 0xFF4B:                    // Window X
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF50:                    // Boot ROM disable
                    // On colour hardware, bytes 0-255 and 512-2303 of the cartridge data are
                    // copied back over bank 0, and bytes 256-511 are left as they are. Bit 0 of
                    // 0xFF6C then decides whether the machine drops to GB-on-GBC mode.
                    IOHRAM[Address & 0xFF] = Value;
                    if (ThisMachine.IsGBC == true && Value == GBZ80.CGB_A)
                    {
                        Buffer.BlockCopy(ThisMachine.ROM.ROMData, 0, ThisMachine.MBC.ROMBanks[0], 0, 256);
                        Buffer.BlockCopy(ThisMachine.ROM.ROMData, 512, ThisMachine.MBC.ROMBanks[0], 512, 1792);
                        if (Convert.ToBoolean(IOHRAM[0x6c] & 0x01))
                        {
                            ThisMachine.IsGBC = false;
                            ThisMachine.GBonGBC = true;
                        }
                    }
                    else if (ThisMachine.IsGBC == false && Value == GBZ80.DMG_A)
                    {
                        Buffer.BlockCopy(ThisMachine.ROM.ROMData, 0, ThisMachine.MBC.ROMBanks[0], 0, 256);
                    }
                    break;
                case 0xFFFF:                    // Interrupt Controller
                    // Only the enable mask changes; pending requests stay in IF.
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF4D:                    // Speed switch
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Bit 7 keeps its stored value. Only bit 0 can be written.
                    IOHRAM[Address & 0xFF] = (Byte)((IOHRAM[Address & 0xFF] & 0x80) | (Value & 0x01));
                    break;
                case 0xFF4F:                    // VRAM Bank Switch
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Only bit 0 is used, so VRAM bank 0 or 1 is selected.
                    ThisMachine.Gfx.ActiveVRAM = Value & 0x01;
                    IOHRAM[Address & 0xFF] = (byte)(Value & 0x01);
                    break;
                case 0xFF51:                    // HDMA1
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // A source high byte from 0x80 to 0x9F is replaced with 0x00 before it is
                    // stored.
                    if (Value > 0x7F && Value < 0xA0)
                    {
                        Value = 0x00;
                    }
                    // The source is rebuilt from this high byte and the upper nibble of HDMA2, so
                    // it is always a multiple of 16.
                    ThisMachine.Gfx.CurrentDMA.SourceAddress = (ushort)((Value << 8) | (IOHRAM[0x52] & 0xF0));
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF52:                     // HDMA2
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // The low nibble is discarded, keeping source and destination on 16-byte
                    // steps.
                    Value &= 0xF0;
                    ThisMachine.Gfx.CurrentDMA.SourceAddress = (ushort)((IOHRAM[0x51] << 8) | Value);
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF53:                    // HDMA3
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Only five bits are kept, so the destination is held as an offset from 0x0000
                    // to 0x1FF0. For example, 0x81 becomes 0x01, giving 0x01x0.
                    Value &= 0x1F;
                    ThisMachine.Gfx.CurrentDMA.DestAddress = (ushort)((Value << 8) | (IOHRAM[0x54] & 0xF0));
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF54:                    // HDMA4
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    Value &= 0xF0;
                    ThisMachine.Gfx.CurrentDMA.DestAddress = (ushort)(((IOHRAM[0x53] & 0x1F) << 8) | Value);
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                case 0xFF55:                    // HDMA5
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // The length is (low 7 bits + 1) × 16 bytes. For example, 0x07 gives 128 and
                    // 0x7F gives 2048.
                    ThisMachine.Gfx.CurrentDMA.Length = ((Value & 0x7F) + 1) << 4;
                    // While a transfer is active, a value with bit 7 set only rewrites the stored
                    // count. A value with bit 7 clear stores 0xFF and stops the transfer.
                    if (ThisMachine.Gfx.CurrentDMA.IsActive == true)
                    {
                        // CANCEL HBLANK DMA
                        if (Value > 0x7F)
                        {
                            IOHRAM[Address & 0xFF] = (Byte)(Value & 0x7F);
                        }
                        else
                        {
                            IOHRAM[Address & 0xFF] = 0xFF;
                            ThisMachine.Gfx.CurrentDMA.IsActive = false;
                        }
                    }
                    else
                    {
                        if (Machine.TestBit(Value, 7))
                        {
                            // Bit 7 starts the per-line mode, which stores the remaining block
                            // count. If the display is already in mode 0, one step runs at once.
                            ThisMachine.Gfx.CurrentDMA.IsActive = true;
                            IOHRAM[Address & 0xFF] = (byte)(Value & 0x7F);
                            if (ThisMachine.LCDC.GetLCDMode() == 0)
                            {
                                ThisMachine.Gfx.DoHDMA();
                            }
                        }
                        else
                        {
                            if (ThisMachine.GBCSpeed != 0)
                            {
                                // Otherwise the whole block is copied now. GDMARest counts 16
                                // cycles per block plus 2 at double speed, or 8 plus 1 at normal
                                // speed. For example, 0x03 means 4 blocks, giving 66 or 33.
                                ThisMachine.Gfx.CurrentDMA.GDMARest = 2 + (16 * ((Value & 0x7F) + 1));
                            }
                            else
                            {
                                ThisMachine.Gfx.CurrentDMA.GDMARest = 1 + (8 * ((Value & 0x7F) + 1));
                            }
                            ThisMachine.Gfx.HDMACopy(ThisMachine.Gfx.CurrentDMA.SourceAddress, ThisMachine.Gfx.CurrentDMA.DestAddress, ThisMachine.Gfx.CurrentDMA.Length);
                            ThisMachine.Gfx.CurrentDMA.SourceAddress += (ushort)(ThisMachine.Gfx.CurrentDMA.Length);
                            ThisMachine.Gfx.CurrentDMA.DestAddress += (ushort)(ThisMachine.Gfx.CurrentDMA.Length);
                            // Both addresses move past the copied data, and the four address
                            // registers are rewritten from them, so a following transfer continues
                            // where this one ended.
                            IOHRAM[0x53] = (byte)((ThisMachine.Gfx.CurrentDMA.DestAddress >> 8) & 0x1F);
                            IOHRAM[0x54] = (byte)(ThisMachine.Gfx.CurrentDMA.DestAddress & 0xF0);
                            IOHRAM[0x51] = (byte)((ThisMachine.Gfx.CurrentDMA.SourceAddress >> 8) & 0xFF);
                            IOHRAM[0x52] = (byte)(ThisMachine.Gfx.CurrentDMA.SourceAddress & 0xF0);
                        }
                    }
                    break;
                case 0xFF56:                    // Infrared port
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Bit 1 is never stored. ReadIO builds it from bits 0, 6 and 7.
                    IOHRAM[Address & 0xFF] = (byte)(Value & 0xFD);
                    break;
                case 0xFF68:                    // BG Palette Add
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Bits 1-5 pick one of 32 16-bit palette entries, and bit 0 picks the high or
                    // low byte. For example, 0x85 selects entry 2, high byte. The whole value is
                    // stored, so bit 7 stays available for the auto-increment test in 0xFF69.
                    UInt16 PalI = (UInt16)((Value & 0x3F) >> 1);
                    Boolean Hi = Convert.ToBoolean(Value & 0x01);

                    IOHRAM[Address & 0xFF] = Value;
                    if (Hi)
                    {
                        // The data register is loaded with the selected byte right away, so a read
                        // of 0xFF69 returns the current entry.
                        IOHRAM[0x69] = (Byte)(ThisMachine.Gfx.GBCPalette[PalI] >> 8);
                    }
                    else
                    {
                        IOHRAM[0x69] = (Byte)(ThisMachine.Gfx.GBCPalette[PalI] & 0xFF);
                    }
                    break;
                case 0xFF69:                    // BG Palette Data
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    Byte CC = IOHRAM[0x68];
                    PalI = (UInt16)((CC & 0x3F) >> 1);
                    Hi = Convert.ToBoolean(CC & 0x01);

                    IOHRAM[Address & 0xFF] = Value;
                    if (Hi)
                    {
                        // A high-byte write keeps the old low byte. A low-byte write keeps the
                        // high byte and masks the entry to 15 bits.
                        ThisMachine.Gfx.GBCPalette[PalI] = (UInt16)((Value << 8) | ThisMachine.Gfx.GBCPalette[PalI] & 0xFF);
                    }
                    else
                    {
                        ThisMachine.Gfx.GBCPalette[PalI] = (UInt16)(((ThisMachine.Gfx.GBCPalette[PalI] & 0xFF00) | Value) & 0x7FFF);
                    }

                    if (Convert.ToBoolean(IOHRAM[0x68] & 0x80))
                    {
                        // With bit 7 set, the 6-bit index advances and wraps. For example, 0xBF
                        // becomes 0x80, and 0xFF69 is reloaded from the low byte of entry 0.
                        Byte NC = (Byte)(((IOHRAM[0x68] & 0x3F) + 1) & 0x3F);
                        IOHRAM[0x68] = (Byte)((IOHRAM[0x68] & 0x80) | NC);

                        if (Convert.ToBoolean(NC & 0x01))
                        {
                            IOHRAM[0x69] = (Byte)(ThisMachine.Gfx.GBCPalette[NC >> 1] >> 8);
                        }
                        else
                        {
                            IOHRAM[0x69] = (Byte)(ThisMachine.Gfx.GBCPalette[NC >> 1] & 0xFF);
                        }
                    }
                    break;
                case 0xFF6A:                     // OBJ Palette Add
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    PalI = (UInt16)((Value & 0x3F) >> 1);
                    Hi = Convert.ToBoolean(Value & 0x01);
                    // Object palettes use the same layout as the background ones, shifted to
                    // entries 32-63 of GBCPalette.
                    PalI += 32;

                    IOHRAM[Address & 0xFF] = Value;
                    if (Hi)
                    {
                        IOHRAM[0x6B] = (Byte)(ThisMachine.Gfx.GBCPalette[PalI] >> 8);
                    }
                    else
                    {
                        IOHRAM[0x6B] = (Byte)(ThisMachine.Gfx.GBCPalette[PalI] & 0xFF);
                    }
                    break;
                case 0xFF6B:                 // OBJ Palette Data
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    CC = IOHRAM[0x6A];
                    PalI = (UInt16)((CC & 0x3F) >> 1);
                    Hi = Convert.ToBoolean(CC & 0x01);
                    PalI += 32;

                    IOHRAM[Address & 0xFF] = Value;
                    if (Hi)
                    {
                        // These are the same byte rules as the background data register, applied
                        // to entry PalI + 32.
                        ThisMachine.Gfx.GBCPalette[PalI] = (UInt16)((Value << 8) | ThisMachine.Gfx.GBCPalette[PalI] & 0xFF);
                    }
                    else
                    {
                        ThisMachine.Gfx.GBCPalette[PalI] = (UInt16)(((ThisMachine.Gfx.GBCPalette[PalI] & 0xFF00) | Value) & 0x7FFF);
                    }

                    if (Convert.ToBoolean(IOHRAM[0x6A] & 0x80))
                    {
                        // The auto-increment works as in 0xFF69, wrapping within entries 32-63 and
                        // reloading 0xFF6B from the new entry.
                        Byte NC = (Byte)(((IOHRAM[0x6A] & 0x3F) + 1) & 0x3F);
                        IOHRAM[0x6A] = (Byte)((IOHRAM[0x6A] & 0x80) | NC);

                        if (Convert.ToBoolean(NC & 0x01))
                        {
                            IOHRAM[0x6B] = (Byte)(ThisMachine.Gfx.GBCPalette[(NC >> 1) + 32] >> 8);
                        }
                        else
                        {
                            IOHRAM[0x6B] = (Byte)(ThisMachine.Gfx.GBCPalette[(NC >> 1) + 32] & 0xFF);
                        }
                    }
                    break;
                case 0xFF6C:
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // Every bit except bit 0 is stored as 1. The 0xFF50 handler reads bit 0.
                    IOHRAM[Address & 0xFF] = (byte)(Value | 0xFE);
                    break;
                case 0xFF70:                   // WRAM Bank Switch
                    if (!ThisMachine.IsGBC)
                    {
                        break;
                    }
                    // The register keeps the raw three bits, 0-7, but a value of 0 selects bank 1,
                    // so bank 0 is never mapped at 0xD000.
                    Value = (Byte)(Value & 0x07);
                    ActiveWRAM = Value;
                    if (ActiveWRAM == 0)
                        ActiveWRAM = 1;
                    IOHRAM[Address & 0xFF] = Value;
                    break;
                default:                    // Unknown/Invalid write
                    // Addresses with no case are stored unchanged, so they read back as written
                    // unless ReadIO forces bits.
                    IOHRAM[Address & 0xFF] = Value;
                    break;
            }
        }

        /// <summary>
        /// Special add-on for memory handling I/O
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        public byte ReadIO(UInt16 Address)
        {
            // Only the listed registers are changed on read. The others return the stored byte
            // unchanged.
            switch (Address)
            {
                case 0xFF07:
                    // The top five bits always read as 1, matching the mask used when the register
                    // is written.
                    return (Byte)(0xF8 | IOHRAM[Address & 0xFF]);
                case 0xFF0F:
                    return (Byte)(0xE0 | IOHRAM[Address & 0xFF]);
                case 0xFF41:
                    // Bit 7 of STAT always reads as 1. The 0xFF41 write handler keeps the low
                    // three bits of the stored byte.
                    return (Byte)(0x80 | IOHRAM[Address & 0xFF]);
                case 0xFF4F:
                    // Only bit 0 can read as 0, since the bank switch stores only that bit.
                    return (Byte)(0xFE | IOHRAM[Address & 0xFF]);
                case 0xFF56:
                    if (ThisMachine.IsGBC == false)
                        break;

                    // Bit 1 reads as 0 only when bits 6 and 7 are both set and bit 0 is set.
                    // Otherwise it reads as 1. Outside colour mode the switch breaks to the plain
                    // read at the end.
                    if ((IOHRAM[0x56] & 0xC0) == 0xC0 && Convert.ToBoolean(IOHRAM[0x56] & 0x01))
                    {
                        return (Byte)(IOHRAM[0x56] & 0xFD);
                    }
                    return (Byte)(IOHRAM[0x56] & 0xFD | 0x02);
                case 0xFF70:
                    // The top five bits read as 1. The stored value keeps a written 0 even though
                    // bank 1 is the one mapped.
                    return (Byte)(0xF8 | (IOHRAM[0x70]));
                default: // Invalid/Unknown read (ignore) Else
                    return IOHRAM[Address & 0xFF];
            }
            return IOHRAM[Address & 0xFF];
        }
        #endregion
    }
}
