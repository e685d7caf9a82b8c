/*
 * Tracks interrupt requests and dispatches them for the machine. Request sets bits in the request
 * byte IOHRAM[0x0F], and Pending masks those bits with the enable byte IOHRAM[0xFF]. Process is
 * called with a cycle count it does not read. It ends HALT on any pending bit and, if IME is set,
 * hands the lowest pending bit to Service. Service clears IME and that request bit, charges 20
 * cycles, pushes PC and jumps to a fixed vector address.
 */
using System;

namespace SharpBoy.GBMachine
{
    public class Interrupt
    {
        // Request bits LCDC.cs raises
        public const byte INT_VBLANK = 1, INT_STAT = 2, INT_JOYPAD = 0x10;

        /// <summary>
        /// Each member holds the same one-bit mask that Request and Service take, from bit 0 (value
        /// 1) to bit 4 (value 16).
        /// </summary>
        public enum Type : byte
        {
            VBLANK = 1,
            LCDC_STATUS = 2,
            TIMER_OVERFLOW = 4,
            SERIAL_IO = 8,
            KEYPAD = 16
        }

        /// <summary>
        /// Only the Machine constructor sets this, so an instance made with the empty constructor
        /// has no machine to read or write.
        /// </summary>
        private Machine ThisMachine;
        /// <summary>
        /// While true, the next Process call only clears it and returns, so checking for interrupts
        /// waits one call.
        /// </summary>
        public bool EIDelay;

        public Interrupt()
        {
        }

        public Interrupt(Machine NewMachine)
        {
            ThisMachine = NewMachine;
            EIDelay = false;
        }

        public void Process(int Cycles)
        {
            if (this.EIDelay)
            {
                this.EIDelay = false;
                return;
            }

            if (Pending() != 0)
            {
                // A pending enabled interrupt always ends HALT, even with IME off; it is then not
                // serviced.
                if (ThisMachine.CPU.HALT == true)
                {
                    ThisMachine.CPU.HALT = false;
                    ThisMachine.CPU.PC++;
                }
                if (ThisMachine.CPU.IME == true)
                {
                    // The checks run from bit 0 upward, so the lowest pending bit wins and only
                    // one interrupt is serviced per call. For example, with Pending() == 0x06 bit
                    // 2 is serviced and bit 4 stays requested.
                    if (Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0x0F] & 0x01)) == true && Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0xFF] & 0x01)) == true)
                    {
                        Service(1);
                    }
                    else if (Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0x0F] & 0x02)) == true && Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0xFF] & 0x02)) == true)
                    {
                        Service(2);
                    }
                    else if (Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0x0F] & 0x04)) == true && Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0xFF] & 0x04)) == true)
                    {
                        Service(4);
                    }
                    else if (Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0x0F] & 0x08)) == true && Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0xFF] & 0x08)) == true)
                    {
                        Service(8);
                    }
                    else if (Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0x0F] & 0x10)) == true && Convert.ToBoolean((ThisMachine.Memory.IOHRAM[0xFF] & 0x10)) == true)
                    {
                        Service(0x10);
                    }
                }
            }
        }

        /// <summary>
        /// IOHRAM[0xFF] holds the enable mask and IOHRAM[0x0F] the request flags; only bits 0-4
        /// set in both count, e.g. 0x05 &amp; 0x04 gives 0x04.
        /// </summary>
        public byte Pending()
        {
            return (byte)(ThisMachine.Memory.IOHRAM[0xFF] & ThisMachine.Memory.IOHRAM[0x0F] & 0x1F);
        }

        public void Request(byte Bit)
        {
            if (Bit == INT_STAT)
            {
                // A display-status request is dropped when IRQLine already equals the current line
                // LY, so each line raises it at most once.
                if (ThisMachine.LCDC.IRQLine == ThisMachine.Memory.IOHRAM[Memory.REG_LY]) return;
                ThisMachine.LCDC.IRQLine = ThisMachine.Memory.IOHRAM[Memory.REG_LY];
            }
            // OR-ing means repeated requests for the same source collapse into one pending bit.
            ThisMachine.Memory.IOHRAM[0x0F] |= Bit;
        }

        public void Service(byte Bit)
        {
            // IME is cleared before the jump so no other interrupt is serviced until code sets IME
            // again.
            ThisMachine.CPU.IME = false;
            ThisMachine.Memory.IOHRAM[0x0F] &= (byte)~Bit;
            ThisMachine.CyclesInFrame += 20;
            // The high byte is pushed first so the low byte lands at the lower address. For
            // example, with PC 0x1234 and SP 0xFFFE, 0x12 goes to 0xFFFD and 0x34 to 0xFFFC,
            // leaving SP at 0xFFFC.
            ThisMachine.Memory.Write(--ThisMachine.CPU.SP, (byte)(ThisMachine.CPU.PC >> 8));
            ThisMachine.Memory.Write(--ThisMachine.CPU.SP, (byte)(ThisMachine.CPU.PC & 0xFF));

            // Each vector is 0x40 plus 8 times the bit's position, so mask 4 (bit 2) jumps to
            // 0x0050.
            switch (Bit)
            {
                case 1:
                    ThisMachine.CPU.PC = 0x0040;
                    break;
                case 2:
                    ThisMachine.CPU.PC = 0x0048;
                    break;
                case 4:
                    ThisMachine.CPU.PC = 0x0050;
                    break;
                case 8:
                    ThisMachine.CPU.PC = 0x0058;
                    break;
                case 0x10:
                    ThisMachine.CPU.PC = 0x0060;
                    break;
            }
        }
    }
}
