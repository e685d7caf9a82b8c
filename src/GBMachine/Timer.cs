using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Emulates the divider register at I/O offset 04 and the timer counter at 05, which reloads
    /// from the modulo at 06. The control register at 07 enables the timer through bit 2.
    /// </summary>
    public class Timer
    {
        Machine ThisMachine;

        public int CurrentClock;
        public int TimerCycles;
        public int DividerCycles;

        public Timer() { }

        public Timer(Machine NewMachine)
        {
            ThisMachine = NewMachine;
            // Starting period of 1024 cycles per timer tick, until register 07 is written.
            CurrentClock = 1024;
            TimerCycles = 0;
            DividerCycles = 0;
        }

        public void Process(int Cycles)
        {
            // The divider counts cycles down and steps at most once per call. Leftover cycles
            // carry over, because 256 is added back instead of setting the count to 256.
            DividerCycles -= Cycles;
            if (DividerCycles <= 0)
            {
                // Divider register
                ThisMachine.Memory.IOHRAM[0x04]++;
                DividerCycles += 256;
            }

            // Timer controller, timer enabled
            if (Convert.ToBoolean(ThisMachine.Memory.IOHRAM[0x07] & 4))
            {
                TimerCycles -= Cycles;
                if (TimerCycles <= 0)
                {
                    // The counter has wrapped to zero when the byte overflows from 0xFF.
                    ThisMachine.Memory.IOHRAM[0x05]++;
                    // Overflow, raise interrupt and reset counter (must be at the end)
                    if (ThisMachine.Memory.IOHRAM[0x05] == 0x00)
                    {
                        // On overflow the counter reloads from the modulo register, and interrupt
                        // bit 4 in the Request numbering is raised.
                        ThisMachine.Memory.IOHRAM[0x05] =
                            ThisMachine.Memory.IOHRAM[0x06];
                        // Timer interrupt
                        ThisMachine.Interrupt.Request(4);
                    }
                    // The reload comes after the overflow check so that the period keeps any
                    // leftover cycles from this call.
                    TimerCycles += CurrentClock;
                }
            }
        }
    }
}
