using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Picture unit: holds VRAM, OAM and the colour palettes, draws each line into Pixels, shows
    /// finished frames and runs the GBC VRAM DMA.
    /// </summary>
    public class Graphics
    {
        /// <summary>
        /// State of the GBC VRAM DMA (FF51-FF55).
        /// </summary>
        public struct DMAStruct
        {
            public ushort SourceAddress;
            public ushort DestAddress;
            public int Length;
            public bool IsActive;
            public int GDMARest;
        }

        // The four DMG shades as BGR555 greys, white to black
        static readonly ushort[] Greys = { 0x7FFF, 0x56B5, 0x294A, 0x0000 };

        private Machine ThisMachine;

        // 160x144, 4 bytes a pixel in B, G, R, A order
        public byte[] Pixels = new byte[160 * 144 * 4];
        public byte[][] VRAM = { new byte[0x2000], new byte[0x2000] };
        public int ActiveVRAM;
        public byte[] OAM = new byte[0xA0];

        // 8 background palettes of 4 colours, then 8 object palettes
        public ushort[] GBCPalette = new ushort[64];
        public DMAStruct CurrentDMA;

        // Cycles until the current line is drawn; 0 means nothing to draw
        public int DrawCycles;

        // Frames still to skip before the next one is shown
        public int ManualSkipFrame;

        // The current line's BG/window colour numbers, their GBC priority bits, and the pixels a
        // sprite has already taken
        byte[] LineColor = new byte[160];
        bool[] LinePriority = new bool[160];
        bool[] SpriteTaken = new bool[160];
        int[] LineSprites = new int[10];
        bool CGB;

        public Graphics(Machine NewMachine)
        {
            ThisMachine = NewMachine;
        }

        public void Reset()
        {
            Array.Clear(VRAM[0], 0, 0x2000);
            Array.Clear(VRAM[1], 0, 0x2000);
            Array.Clear(OAM, 0, OAM.Length);
            for (int i = 0; i < GBCPalette.Length; i++)
                GBCPalette[i] = 0x7FFF;
            ActiveVRAM = 0;
            CurrentDMA = new DMAStruct();
            DrawCycles = 0;
            ManualSkipFrame = 0;
            for (int y = 0; y < LCDC.SCR_LY; y++)
                ClearScanline(y, 0);
        }

        public void Process(int Cycles)
        {
            if (DrawCycles <= 0)
                return;
            DrawCycles -= Cycles;
            if (DrawCycles <= 0)
            {
                DrawCycles = 0;
                if (ThisMachine.LCDC.IsDisplayOn() && ThisMachine.Memory.IOHRAM[Memory.REG_LY] < LCDC.SCR_LY)
                    DrawLine(ThisMachine.Memory.IOHRAM[Memory.REG_LY]);
            }
        }

        /// <summary>
        /// Shows the finished frame, one in FrameSkip + 1.
        /// </summary>
        public void Update()
        {
            if (ManualSkipFrame > 0)
            {
                ManualSkipFrame--;
                return;
            }
            ManualSkipFrame = ThisMachine.Setup.FrameSkip;
            ThisMachine.DrawScreen();
        }

        public void ClearScanline(int Y, int Shade)
        {
            for (int X = 0; X < 160; X++)
                SetPixel(Y, X, Greys[Shade & 3]);
        }

        public void HDMACopy(ushort Src, ushort Dst, int Len)
        {
            for (int i = 0; i < Len; i++)
                VRAM[ActiveVRAM][(Dst + i) & 0x1FFF] = ThisMachine.Memory.Read((ushort)(Src + i));
        }

        /// <summary>
        /// Copies one 16-byte block of an H-Blank DMA and moves the registers on.
        /// </summary>
        public void DoHDMA()
        {
            byte[] IO = ThisMachine.Memory.IOHRAM;
            HDMACopy(CurrentDMA.SourceAddress, CurrentDMA.DestAddress, 16);
            CurrentDMA.SourceAddress += 16;
            CurrentDMA.DestAddress = (ushort)((CurrentDMA.DestAddress + 16) & 0x1FFF);
            CurrentDMA.Length -= 16;
            IO[0x51] = (byte)(CurrentDMA.SourceAddress >> 8);
            IO[0x52] = (byte)(CurrentDMA.SourceAddress & 0xF0);
            IO[0x53] = (byte)(CurrentDMA.DestAddress >> 8);
            IO[0x54] = (byte)(CurrentDMA.DestAddress & 0xF0);
            if ((IO[0x55] & 0x7F) == 0)
            {
                IO[0x55] = 0xFF;
                CurrentDMA.IsActive = false;
            }
            else
                IO[0x55]--;
        }

        void DrawLine(int Y)
        {
            byte[] IO = ThisMachine.Memory.IOHRAM;
            byte Ctrl = IO[Memory.REG_LCDC];
            CGB = ThisMachine.IsGBC && !ThisMachine.GBonGBC;

            // Background and window; on DMG LCDC bit 0 blanks both, on GBC it only takes away
            // their priority
            if (CGB || (Ctrl & 0x01) != 0)
            {
                int WX = IO[0x4B] - 7;
                bool Win = (Ctrl & 0x20) != 0 && Y >= IO[Memory.REG_WINY] && WX < 160 && ThisMachine.LCDC.WindowLine <= LCDC.MAX_LY;
                if (Win)
                    ThisMachine.LCDC.WindowLine++;
                for (int X = 0; X < 160; X++)
                {
                    int MapX, MapY, Map;
                    if (Win && X >= WX)
                    {
                        MapX = X - WX;
                        MapY = ThisMachine.LCDC.WindowLine;
                        Map = (Ctrl & 0x40) != 0 ? 0x1C00 : 0x1800;
                    }
                    else
                    {
                        MapX = (X + IO[0x43]) & 0xFF;
                        MapY = (Y + IO[0x42]) & 0xFF;
                        Map = (Ctrl & 0x08) != 0 ? 0x1C00 : 0x1800;
                    }
                    Map += (MapY >> 3) * 32 + (MapX >> 3);
                    int Tile = VRAM[0][Map];
                    int Attr = CGB ? VRAM[1][Map] : 0;
                    // 8000 mode counts tiles 0-255 up, 8800 mode -128..127 around 9000
                    int Addr = (Ctrl & 0x10) != 0 ? Tile * 16 : 0x1000 + (sbyte)Tile * 16;
                    int Row = (Attr & 0x40) != 0 ? 7 - (MapY & 7) : MapY & 7;
                    int Col = (Attr & 0x20) != 0 ? 7 - (MapX & 7) : MapX & 7;
                    int Num = TilePixel(VRAM[(Attr >> 3) & 1], Addr + Row * 2, Col);
                    LineColor[X] = (byte)Num;
                    LinePriority[X] = (Attr & 0x80) != 0;
                    SetPixel(Y, X, Colour(Attr & 7, IO[0x47], Num));
                }
            }
            else
            {
                Array.Clear(LineColor, 0, 160);
                Array.Clear(LinePriority, 0, 160);
                for (int X = 0; X < 160; X++)
                    SetPixel(Y, X, Colour(0, IO[0x47], 0));
            }

            if ((Ctrl & 0x02) == 0)
                return;

            // Sprites: the first 10 on this line in OAM order
            int Height = (Ctrl & 0x04) != 0 ? 16 : 8;
            int Count = 0;
            for (int i = 0; i < 40 && Count < 10; i++)
            {
                int SY = Y - (OAM[i * 4] - 16);
                if (SY >= 0 && SY < Height)
                    LineSprites[Count++] = i;
            }
            // DMG priority: lower X first, then lower OAM index (stable insertion sort)
            if (!CGB)
                for (int i = 1; i < Count; i++)
                {
                    int S = LineSprites[i], j = i - 1;
                    for (; j >= 0 && OAM[LineSprites[j] * 4 + 1] > OAM[S * 4 + 1]; j--)
                        LineSprites[j + 1] = LineSprites[j];
                    LineSprites[j + 1] = S;
                }

            // Sprites are taken in priority order; the first opaque pixel wins, then meets the BG
            Array.Clear(SpriteTaken, 0, 160);
            for (int s = 0; s < Count; s++)
            {
                int N = LineSprites[s] * 4;
                int Attr = OAM[N + 3];
                int Row = Y - (OAM[N] - 16);
                if ((Attr & 0x40) != 0)
                    Row = Height - 1 - Row;
                int Tile = Height == 16 ? OAM[N + 2] & 0xFE : OAM[N + 2];
                byte[] Bank = VRAM[CGB ? (Attr >> 3) & 1 : 0];
                int Pal = CGB ? 8 + (Attr & 7) : 8 + ((Attr >> 4) & 1);
                for (int Col = 0; Col < 8; Col++)
                {
                    int X = OAM[N + 1] - 8 + Col;
                    if (X < 0 || X >= 160 || SpriteTaken[X])
                        continue;
                    int Num = TilePixel(Bank, Tile * 16 + Row * 2, (Attr & 0x20) != 0 ? 7 - Col : Col);
                    if (Num == 0)
                        continue;
                    SpriteTaken[X] = true;
                    // BG colours 1-3 cover the sprite if it or the BG tile asks (GBC: only with
                    // LCDC bit 0 set)
                    if (LineColor[X] != 0 && ((Attr & 0x80) != 0 || LinePriority[X]) && (!CGB || (Ctrl & 0x01) != 0))
                        continue;
                    SetPixel(Y, X, Colour(Pal, IO[0x48 + ((Attr >> 4) & 1)], Num));
                }
            }
        }

        static int TilePixel(byte[] Bank, int Addr, int Col)
        {
            return ((Bank[Addr] >> (7 - Col)) & 1) | (((Bank[Addr + 1] >> (7 - Col)) & 1) << 1);
        }

        /// <summary>
        /// BGR555 colour of colour number Num: GBC through the palette, DMG through the shade
        /// register Reg to a grey, or, for a DMG game on GBC, to that shade of the palette.
        /// </summary>
        ushort Colour(int Pal, byte Reg, int Num)
        {
            if (!CGB)
            {
                Num = (Reg >> (Num * 2)) & 3;
                if (!ThisMachine.GBonGBC)
                    return Greys[Num];
            }
            return GBCPalette[Pal * 4 + Num];
        }

        void SetPixel(int Y, int X, ushort C)
        {
            int At = (Y * 160 + X) * 4;
            Pixels[At] = Expand(C >> 10);
            Pixels[At + 1] = Expand(C >> 5);
            Pixels[At + 2] = Expand(C);
            Pixels[At + 3] = 0xFF;
        }

        static byte Expand(int V)
        {
            V &= 0x1F;
            return (byte)((V << 3) | (V >> 2));
        }
    }
}
