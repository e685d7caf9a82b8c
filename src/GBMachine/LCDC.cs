/*
 * Runs the display controller as a cycle-driven state machine over the machine's I/O memory. Each
 * Process call subtracts elapsed cycles from a countdown, and when it runs out, the mode held in
 * the low two bits of STAT advances through 2, 3, 0 and back to 2, with mode 1 taking over once LY
 * reaches 144. Along the way it steps LY, sets the LY/LYC match flag, requests STAT, V-Blank and
 * joypad interrupts, and triggers frame output and HDMA through Gfx. While the display is off, a
 * separate counter keeps LY at 0 and can blank the screen once. Process needs the Machine
 * constructor, because the empty one leaves ThisMachine unset.
 */
using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Liquid Crystal Display Controller
    /// </summary>
    public class LCDC
    {
        #region Constants

        /// <summary>
        /// Max LY value
        /// </summary>
        public static int MAX_LY = 153;

        /// <summary>
        /// Max Lines
        /// </summary>
        public static int SCR_LY = 144;

        /// <summary>
        /// Cycles needed to Mode 0
        /// </summary>
        public static int LCD_CYCLES_MODE0 = 375;

        /// <summary>
        /// Cycles needed to Mode 1
        /// </summary>
        public static int LCD_CYCLES_MODE1 = 456;

        /// <summary>
        /// Cycles needed to Mode 2
        /// </summary>
        public static int LCD_CYCLES_MODE2 = 81;

        /// <summary>
        /// Cycles needed to Mode 3
        /// </summary>
        public static int LCD_CYCLES_MODE3 = 172;

        #endregion

        #region Properties

        /// <summary>
        /// LCD Bits on LCDC
        /// </summary>
        public enum LCDCBits : byte
        {
            LCD_OPERATION = 128, //  Bit 7 - LCD Operation        (0=Off, 1=On)
            WND_MAP_SELECT = 64, //  Bit 6 - Window Tile Map Display Select (0=9800-9BFF, 1=9C00-9FFF)
            WND_DISPLAY = 32,    //  Bit 5 - Window Display        (0=Off, 1=On)
            BGWND_TILE_SELECT = 16, // Bit 4 - BG & Window Tile Data Select (0=8800-97FF, 1=8000-8FFF)
            BG_MAP_SELECT = 8,   //  Bit 3 - BG Tile Map Display Select    (0=9800-9BFF, 1=9C00-9FFF)
            OBJ_SIZE = 4,        //  Bit 2 - OBJ (Sprite) Size     (0=8x8, 1=8x16)
            OBJ_DISPLAY = 2,     //  Bit 1 - OBJ (Sprite) Display     (0=Off, 1=On)
            BGND_DISPLAY = 1,    //  Bit 0 - BG/WND Display        (0=Off, 1=On)
        }

        #endregion

        #region Variables

        /// <summary>
        /// The machine whose IOHRAM registers, Interrupt, Gfx, CPU and input state this controller
        /// reads and writes.
        /// </summary>
        private Machine ThisMachine;

        /// <summary>
        /// Countdown to the next mode change. The Process switch adds each new period to it instead
        /// of assigning it, so any overshoot carries into the next period: at 5 with 12 cycles
        /// elapsed it drops to -7, and entering mode 2 adds 81 to give 74.
        /// </summary>
        public int LCDCycles;

        public int WindowLine;

        public int IRQLine;

        /// <summary>
        /// SkipFrame is the number of upcoming V-Blanks that skip Gfx.Update, counted down by one
        /// per skipped frame. OffCounter is the countdown used only while the display is off, and
        /// STATWait holds a delayed STAT request, with 0 meaning none is pending.
        /// </summary>
        public int SkipFrame;
        public int OffCounter;
        public int STATWait;

        /// <summary>
        /// When set, the next display-off period that runs out blanks all 144 lines and pushes the
        /// frame, then clears this flag.
        /// </summary>
        public bool ScreenClear;

        /// <summary>
        /// Set when LY reaches 144 and cleared at the first mode-1 expiry after that, so entering
        /// V-Blank takes two steps: a short delay, then the interrupts.
        /// </summary>
        bool ReadyVBL;
        #endregion

        #region Constructors

        /// <summary>
        /// Empty contructor
        /// </summary>
        public LCDC()
        {
        }
        /// <summary>
        /// Main Constructor
        /// </summary>
        /// <param name="NewMachine">Main Machine</param>
        public LCDC(Machine NewMachine)
        {
            ThisMachine = NewMachine;

            LCDCycles = 0;
            WindowLine = -1;
            IRQLine = 0xFF;
            SkipFrame = 0;
            OffCounter = 0;
            ScreenClear = false;

            ReadyVBL = false;
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// Process LCDC Instructions
        /// </summary>
        /// <param name="Cycles"></param>
        public void Process(int Cycles)
        {
            if (IsDisplayOn())
            {
                // Only the on path decrements LCDCycles; while the display is off it stays frozen.
                LCDCycles -= Cycles;
                if (LCDCycles <= 0)
                {
                    switch (GetLCDMode())
                    {
                        // H-Blank
                        case 0:

                            ThisMachine.CyclesInLine = 0;

                            // At the end of H-Blank LY moves to the next line, and the match check
                            // runs on the new value.
                            ThisMachine.Memory.IOHRAM[Memory.REG_LY]++;
                            HandleLYCoincidence();

                            // V-Blank
                            if (ThisMachine.Memory.IOHRAM[Memory.REG_LY] >= SCR_LY)
                            {
                                SetLCDMode(1);

                                if (SkipFrame == 0)
                                    ThisMachine.Gfx.Update();
                                else
                                    SkipFrame--;

                                WindowLine = -1;
                                ReadyVBL = true;

                                if (ThisMachine.IsGBC)
                                    LCDCycles += 22;
                                else
                                    LCDCycles += 28;
                            }
                            else
                            {
                                // A new visible line starts in OAM mode for 81 cycles. If the LYC
                                // interrupt is enabled and the match flag is set, STATWait also
                                // schedules a STAT request 36 cycles later.
                                SetLCDMode(2);
                                LCDCycles += LCD_CYCLES_MODE2;

                                // Check when is the interrupt done
                                if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC) &&
                                    Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG))
                                    STATWait = 36;

                                // The OAM STAT interrupt is held back on a line where the
                                // LYC interrupt is on and LY matches LYC, so one line does not
                                // raise both.
                                if (!(Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC) &&
                                      Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG)) &&
                                    Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_OAM))
                                    ThisMachine.Interrupt.Request(Interrupt.INT_STAT);
                            }

                            break;

                        // V-Blank
                        case 1:

                            // V-Blank end
                            if (ReadyVBL) 
                            {
                                // IRQLine is reset to 0xFF at each V-Blank start, the same value
                                // the constructor gives it.
                                IRQLine = 0xFF;

                                if (ThisMachine.IsGBC)
                                    LCDCycles += 434;
                                else
                                    LCDCycles += 428;

                                // V-Blank is requested on every frame, including frames whose
                                // Gfx.Update was skipped.
                                ThisMachine.Interrupt.Request(Interrupt.INT_VBLANK);

                                ThisMachine.Interrupt.EIDelay = true;

                                // Request STAT on VBLANK
                                if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_VBLANK))
                                    ThisMachine.Interrupt.Request(Interrupt.INT_STAT);

                                // A line-144 match that was already flagged by HandleLYCoincidence
                                // requests STAT again here.
                                if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC) &&
                                    Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG))
                                    ThisMachine.Interrupt.Request(Interrupt.INT_STAT);

                                // After V-Blank, a joypad interrupt is requested for the selected
                                // button group if any key of that group is down in KeysDown.
                                if (((ThisMachine.Memory.IOHRAM[Memory.REG_JOYPAD] & 0x10) == 0x10) ||
                                    ((ThisMachine.Memory.IOHRAM[Memory.REG_JOYPAD] & 0x30) == 0x00))
                                {
                                    // The action group is checked when bit 4 of JOYPAD is set or
                                    // when bits 4 and 5 are both clear. For example, 0x20 fails
                                    // both tests here but passes the 0x20 test below, so only
                                    // directions are checked.
                                    if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Select] ||
                                      ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Start] ||
                                      ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.B] ||
                                      ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.A])
                                        ThisMachine.Interrupt.Request(Interrupt.INT_JOYPAD);
                                }
                                if (((ThisMachine.Memory.IOHRAM[Memory.REG_JOYPAD] & 0x20) == 0x20) ||
                                    ((ThisMachine.Memory.IOHRAM[Memory.REG_JOYPAD] & 0x30) == 0x00))
                                {
                                    if (ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Up] ||
                                        ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Down] ||
                                        ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Left] ||
                                        ThisMachine.KeysDown[(int)ThisMachine.Setup.Input.Right])
                                        ThisMachine.Interrupt.Request(Interrupt.INT_JOYPAD);
                                }

                                ReadyVBL = false;

                                // Tilt handling for MBC type 7 cartridges runs once per frame, at
                                // V-Blank.
                                if (ThisMachine.ROM.CartData.MBC == 7)
                                    ThisMachine.MBC.MBC7CheckTilt();
                            }
                            else
                            {
                                if (ThisMachine.Memory.IOHRAM[Memory.REG_LY] == 0)
                                {
                                    SetLCDMode(2);
                                    LCDCycles += LCD_CYCLES_MODE2;
                                    break;
                                }
                                else
                                {
                                    if (ThisMachine.Memory.IOHRAM[Memory.REG_LY] >= MAX_LY)
                                    {
                                        // Wrap sequence: LY 152 steps to 153 and gets only 456 -
                                        // 432 = 24 cycles. The next expiry sets LY to 0 and adds
                                        // 456, and the one after that enters mode 2.
                                        ThisMachine.Memory.IOHRAM[Memory.REG_LY] = 0;
                                        LCDCycles += LCD_CYCLES_MODE1;
                                    }
                                    else
                                    {
                                        ThisMachine.Memory.IOHRAM[Memory.REG_LY]++;
                                        if (ThisMachine.Memory.IOHRAM[Memory.REG_LY] >= MAX_LY)
                                            LCDCycles += LCD_CYCLES_MODE1 - 432;
                                        else
                                            LCDCycles += LCD_CYCLES_MODE1;
                                    }
                                }

                                // On GBC at LY 153, with the H-Blank STAT enabled and the LYC STAT
                                // disabled, a STAT request is delayed by 375 - 58 = 317 cycles.
                                if (ThisMachine.IsGBC && (ThisMachine.Memory.IOHRAM[Memory.REG_LY] >= MAX_LY) &&
                                    !Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC) &&
                                    Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_HBLANK))
                                    STATWait = LCD_CYCLES_MODE0 - 58;

                                // The check below requests STAT whenever the match flag is set, so
                                // a newly flagged match with the LYC interrupt enabled requests it
                                // both inside HandleLYCoincidence and here.
                                HandleLYCoincidence();

                                // Handle LYC Coincidence STAT Request
                                if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC))
                                    if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG))
                                        ThisMachine.Interrupt.Request(Interrupt.INT_STAT);
                            }

                            break;

                        // OAM Access
                        case 2:
                            // Sets how long Gfx draws for this line. It is 65 by default and is
                            // raised only on the LYC line when WINY is between 131 and 143.
                            ThisMachine.Gfx.DrawCycles = 65;

                            //if in Window Strech zone
                            if ((ThisMachine.Memory.IOHRAM[Memory.REG_LYC]== ThisMachine.Memory.IOHRAM[Memory.REG_LY]) &&
                                ((ThisMachine.Memory.IOHRAM[Memory.REG_WINY] > 130) && (ThisMachine.Memory.IOHRAM[Memory.REG_WINY] < 144)))
                            {
                                // LCDCycles is at most 0 here, so the value is at least 180. For
                                // example, -4 gives 184.
                                ThisMachine.Gfx.DrawCycles = 180 - LCDCycles;
                            }

                            SetLCDMode(3);
                            // Mode 3 lasts 172 cycles. Together with OAM (81) and H-Blank (375 -
                            // 172 = 203), a visible line comes to 456 cycles.
                            LCDCycles += LCD_CYCLES_MODE3;

                            break;

                        // LCD Transfer To LCD
                        case 3:

                            // Mode 0 gets the rest of the 375-cycle transfer-plus-H-Blank span,
                            // which is 203 cycles.
                            SetLCDMode(0);
                            LCDCycles += LCD_CYCLES_MODE0 - LCD_CYCLES_MODE3;

                            if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_HBLANK))
                                ThisMachine.Interrupt.Request(Interrupt.INT_STAT);

                            // HDMA Processing
                            if (ThisMachine.Gfx.CurrentDMA.IsActive)
                                if (!ThisMachine.CPU.HALT)
                                    ThisMachine.Gfx.DoHDMA();

                            break;
                    }
                }
            }
            else
            {
                OffCounter -= Cycles;

                // While the display is off, STAT mode is forced to 0 and LY to 0 once per
                // 456-cycle period, so both stay there until the display comes back on.
                if (OffCounter <= 0)
                {
                    OffCounter += LCD_CYCLES_MODE1;

                    ThisMachine.Memory.IOHRAM[Memory.REG_STAT] = (byte)(ThisMachine.Memory.IOHRAM[Memory.REG_STAT] & 0xFC);

                    if (ScreenClear)
                    {
                        ScreenClear = false;

                        // Each of the 144 lines is cleared to 0 before the frame is pushed. When
                        // FrameBlending is set, Update is called a second time.
                        for (int y = 0; y < SCR_LY; y++)
                            ThisMachine.Gfx.ClearScanline(y, 0);

                        ThisMachine.Gfx.Update();
                        if (ThisMachine.Setup.FrameBlending)
                            ThisMachine.Gfx.Update();
                    }

                    ThisMachine.Memory.IOHRAM[Memory.REG_LY] = 0;

                }
            }

            // The delayed request is counted down whether the display is on or off, after any mode
            // step in this call. It fires once and then returns to 0.
            if (this.STATWait != 0)
            {
                this.STATWait -= Cycles;
                if (this.STATWait <= 0)
                {
                    this.STATWait = 0;
                    ThisMachine.Interrupt.Request(Interrupt.INT_STAT);
                }
            }
        }

        /// <summary>
        /// Return if Display is On
        /// </summary>
        /// <returns>Display is On</returns>
        public bool IsDisplayOn()
        {
            // Reads bit 7 of the LCDC register.
            return (Convert.ToBoolean(ThisMachine.Memory.IOHRAM[Memory.REG_LCDC] & (byte)LCDCBits.LCD_OPERATION));
        }

        /// <summary>
        /// Set Current LCD Mode
        /// </summary>
        /// <param name="Mode"></param>
        public void SetLCDMode(byte Mode)
        {
            // Replaces only the low two bits of STAT and keeps the flag and enable bits. For
            // example, 0x47 with mode 1 becomes 0x45.
            ThisMachine.Memory.IOHRAM[Memory.REG_STAT] = (byte)((ThisMachine.Memory.IOHRAM[Memory.REG_STAT] & 0xFC) | Mode);
        }

        /// <summary>
        /// Get Actual LCD Mode
        /// </summary>
        /// <returns>LCD Mode</returns>
        public int GetLCDMode()
        {
            return ThisMachine.Memory.IOHRAM[Memory.REG_STAT] & 0x03;
        }

        /// <summary>
        /// Handle Coincidence
        /// </summary>
        public void HandleLYCoincidence()
        {
            // Sets the match flag and raises STAT only on the first check where LY equals LYC.
            // A check where LY differs from LYC clears the flag.
            if ((ThisMachine.Memory.IOHRAM[Memory.REG_LY]== ThisMachine.Memory.IOHRAM[Memory.REG_LYC]) &&
                !Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG))
            {
                // The match flag is set only on a check where LY equals LYC and the flag was
                // clear. A later check on the same LY sees the flag already set and does not
                // request STAT again.
                Machine.SetBit(ref ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG);
                if (Machine.TestBit(ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.ENABLE_LYC))
                {
                    ThisMachine.Interrupt.Request(Interrupt.INT_STAT);
                }
            }
            else if (ThisMachine.Memory.IOHRAM[Memory.REG_LY] != ThisMachine.Memory.IOHRAM[Memory.REG_LYC])
                Machine.ClearBit(ref ThisMachine.Memory.IOHRAM[Memory.REG_STAT], (int)Memory.stat_enable.MATCH_FLAG);
        }
        #endregion
    }
}
