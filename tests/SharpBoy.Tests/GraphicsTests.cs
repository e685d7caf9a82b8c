using System.Drawing;
using System.IO;
using System.Linq;
using SharpBoy.GBMachine;
using Xunit;

namespace SharpBoy.Tests
{
    public class GraphicsTests
    {
        // Grey levels of the four DMG shades as 0xRRGGBB
        const int White = 0xFFFFFF, Light = 0xADADAD, Dark = 0x525252, Black = 0, Red = 0xFF0000, Green = 0x00FF00, Blue = 0x0000FF;

        /// <summary>
        /// Code that writes Pairs byte pairs (A, B) from Address on.
        /// </summary>
        static void Fill(RomBuilder R, ushort Address, byte A, byte B, int Pairs)
        {
            // LD HL,a; LD B,n; loop: LD A,a; LD (HL+),A; LD A,b; LD (HL+),A; DEC B; JR NZ,loop
            R.Emit(0x21, (byte)Address, (byte)(Address >> 8), 0x06, (byte)Pairs, 0x3E, A, 0x22, 0x3E, B, 0x22, 0x05, 0x20, 0xF7);
        }

        /// <summary>
        /// Code that writes several bytes from Address on, Step apart.
        /// </summary>
        static void Stores(RomBuilder R, ushort Address, int Step, params byte[] Values)
        {
            foreach (byte V in Values)
            {
                R.Store(Address, V);
                Address += (ushort)Step;
            }
        }

        // Code that waits until LY reaches the line
        static void WaitLY(RomBuilder R, byte Line)
        {
            R.Emit(0xF0, 0x44, 0xFE, Line, 0x20, 0xFA);
        }

        static int Px(Machine GB, int X, int Y)
        {
            int At = (Y * 160 + X) * 4;
            Assert.Equal(0xFF, GB.Gfx.Pixels[At + 3]);
            return (GB.Gfx.Pixels[At + 2] << 16) | (GB.Gfx.Pixels[At + 1] << 8) | GB.Gfx.Pixels[At];
        }

        static Machine RunRom(RomBuilder R, string Name)
        {
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data, Name);
            TestMachine.RunTo(End);
            TestMachine.RunFrames(3);
            return GB;
        }

        [Fact]
        public void DmgFrameDrawsBackgroundWindowAndSprites()
        {
            var R = new RomBuilder();
            Fill(R, 0x8010, 0xFF, 0xFF, 8);          // tile 1: colour 3
            Fill(R, 0x8020, 0xFF, 0x00, 8);          // tile 2: colour 1
            Fill(R, 0x8030, 0x00, 0xF0, 8);          // tile 3: left half colour 2
            R.Store(0x9800, 1).Store(0x9C00, 2);
            // SCX 4; WY 100, WX 87; BGP and OBP0 straight, OBP1 3->2, 2->1, 1->0
            R.Store(0xFF43, 4).Store(0xFF4A, 100).Store(0xFF4B, 87);
            R.Store(0xFF47, 0xE4).Store(0xFF48, 0xE4).Store(0xFF49, 0x90);
            Stores(R, 0xFE00, 1, 16 + 30, 8 + 20, 3, 0x20,   // X-flipped
                              16 + 50, 8 + 40, 1, 0x10,   // OBP1, under the next one on DMG
                              16 + 50, 8 + 36, 2, 0x00,
                              16 + 0, 8 + 0, 2, 0x80);    // behind BG colours 1-3
            // Sprites 4-14 side by side on line 120: the 11th is not drawn
            R.Emit(0x21, 0x10, 0xFE, 0x06, 11, 0x0E, 8,
                   0x3E, 16 + 120, 0x22, 0x79, 0x22, 0xC6, 8, 0x4F, 0x3E, 1, 0x22, 0xAF, 0x22, 0x05, 0x20, 0xF0);
            R.Store(0xFF40, 0xF3);
            var GB = RunRom(R, "dmg.gb");

            Assert.Equal(Black, Px(GB, 0, 0));           // BG over the sprite behind it
            Assert.Equal(Light, Px(GB, 4, 0));           // scrolled past the tile: sprite on colour 0
            Assert.Equal(Light, Px(GB, 80, 100));        // window
            Assert.Equal(White, Px(GB, 79, 100));
            Assert.Equal(White, Px(GB, 80, 99));
            Assert.Equal(White, Px(GB, 23, 30));         // flipped: left half clear
            Assert.Equal(Dark, Px(GB, 24, 30));
            Assert.Equal(Light, Px(GB, 40, 50));         // lower X wins
            Assert.Equal(Dark, Px(GB, 44, 50));          // OBP1
            Assert.Equal(Black, Px(GB, 72, 120));
            Assert.Equal(White, Px(GB, 80, 120));

            // A DMG game on GBC takes its shades from the palettes the boot ROM left
            GB.IsGBC = GB.GBonGBC = true;
            GB.Gfx.GBCPalette[1] = 0x001F;
            GB.Gfx.GBCPalette[32 + 4 + 2] = 0x7C00;
            TestMachine.RunFrames(2);
            Assert.Equal(Red, Px(GB, 80, 100));
            Assert.Equal(Blue, Px(GB, 44, 50));
        }

        [Fact]
        public void GbcFrameUsesAttributesPalettesAndOamOrder()
        {
            var R = new RomBuilder(CGBFlag: 0x80);
            Fill(R, 0x8010, 0xFF, 0xFF, 8);          // sprite tile 1: colour 3
            Fill(R, 0x8020, 0xFF, 0x00, 8);          // sprite tile 2: colour 1
            Fill(R, 0x9010, 0xFF, 0xFF, 8);          // BG tile 1 (8800 mode): colour 3
            R.Store(0xFF4F, 1);
            Fill(R, 0x9010, 0xF0, 0xF0, 8);          // bank 1 tile 1: left half colour 3
            R.Store(0x9800, 0x29).Store(0x9801, 0x80);  // palette 1, bank 1, X flip; BG priority
            R.Store(0xFF4F, 0).Store(0x9800, 1).Store(0x9801, 1);
            R.Store(0xFF68, 0x8E);                   // BG palette 1 colour 3 red
            Stores(R, 0xFF69, 0, 0x1F, 0x00);
            R.Store(0xFF6A, 0x92);                   // OBJ palette 2 colours 1-3: green, -, blue
            Stores(R, 0xFF6B, 0, 0xE0, 0x03, 0, 0, 0x00, 0x7C);
            Stores(R, 0xFE00, 1, 16 + 0, 8 + 8, 2, 0x02,     // under the BG priority tile
                              16 + 50, 8 + 40, 2, 0x02,   // over the next one on GBC
                              16 + 42, 8 + 36, 0, 0x02,   // 8x16: tile 1 below tile 0
                              16 + 60, 8 + 60, 3, 0x42);  // 8x16 Y-flipped: tile 2 below
            R.Store(0xFF40, 0x87);
            var GB = RunRom(R, "gbc.gbc");

            Assert.Equal(White, Px(GB, 0, 0));
            Assert.Equal(Red, Px(GB, 4, 0));
            Assert.Equal(White, Px(GB, 8, 0));
            Assert.Equal(Green, Px(GB, 40, 50));
            Assert.Equal(Blue, Px(GB, 36, 50));
            Assert.Equal(White, Px(GB, 60, 60));
            Assert.Equal(Green, Px(GB, 60, 68));

            // The screenshot keeps the colours
            GB.TakeScreenshot();
            string Shot = Directory.GetFiles(Program.ScreenshotPath, "gbc.screenshot*.png").OrderBy(File.GetLastWriteTime).Last();
            using (var Img = new Bitmap(Shot))
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), Img.GetPixel(4, 0));
            File.Delete(Shot);
        }

        [Fact]
        public void GeneralAndHBlankDmaFillVram()
        {
            var R = new RomBuilder(CGBFlag: 0x80);
            for (int i = 0; i < 0x60; i++)
                R.Data[0x1000 + i] = (byte)(i + 1);
            Stores(R, 0xFF51, 1, 0x10, 0x00, 0x1F, 0xF0, 0x01);   // general, 32 bytes to 9FF0, wraps
            Stores(R, 0xFF51, 1, 0x10, 0x20, 0x10, 0x00, 0x82);   // H-Blank, 48 bytes to 9000
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data, "dma.gbc");
            TestMachine.RunTo(End);
            byte[] IO = GB.Memory.IOHRAM, V = GB.Gfx.VRAM[0];
            Assert.Equal(new byte[] { 1, 16, 17, 32 }, new[] { V[0x1FF0], V[0x1FFF], V[0x0000], V[0x000F] });
            Assert.True(GB.Gfx.CurrentDMA.IsActive);
            Assert.InRange(IO[0x55], 0, 2);

            TestMachine.RunFrames(1);
            Assert.Equal(Enumerable.Range(0x21, 48).Select(i => (byte)i), V.Skip(0x1000).Take(48));
            Assert.Equal(0, V[0x1030]);
            Assert.False(GB.Gfx.CurrentDMA.IsActive);
            Assert.Equal(new byte[] { 0x10, 0x50, 0x10, 0x30, 0xFF }, IO.Skip(0x51).Take(5));
        }

        [Fact]
        public void DisplayRegistersWindowLycOamAndLcdOff()
        {
            var R = new RomBuilder();
            R.Data[0x48] = 0x0C; R.Data[0x49] = 0xD9;                 // STAT: INC C; RETI
            Fill(R, 0x8010, 0xFF, 0xFF, 8);                           // tile 1: black
            Fill(R, 0x9C00, 1, 1, 16);                                // window row 0: tile 1
            // OAM and LYC sources, LYC never matching: one interrupt a line from 10 to 40
            R.Store(0xFF41, 0x60).Store(0xFF45, 200).Store(0xFFFF, 0x02);
            WaitLY(R, 10);
            R.Emit(0x0E, 0x00, 0xAF, 0xE0, 0x0F, 0xFB);               // C = 0; IF = 0; EI
            WaitLY(R, 40);
            R.Emit(0xF3);
            // Writing the LYC it already matches keeps the match flag
            R.Store(0xFF45, 50).Emit(0xF0, 0x41, 0xCB, 0x57, 0x28, 0xFA);
            R.Store(0xFF45, 50).Emit(0xF0, 0x41, 0xEA, 0x01, 0xC0);
            // Window at WY 128, WX 7, switched on at line 100
            R.Store(0xFF4A, 128).Store(0xFF4B, 7).Store(0xFF40, 0xD1);
            WaitLY(R, 100);
            R.Store(0xFF40, 0xF1);
            WaitLY(R, 144);
            ushort Drawn = (ushort)R.Position;
            // LCD off: the picture is blanked after a line
            R.Store(0xFF40, 0x00).Emit(0x06, 0x00, 0x05, 0x20, 0xFD);
            ushort End = R.Halt();
            var GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(Drawn);
            Assert.Equal(White, Px(GB, 0, 120));
            Assert.Equal(Black, Px(GB, 0, 130));
            TestMachine.RunTo(End);
            Assert.InRange(GB.CPU.BC.L, 29, 31);
            Assert.Equal(0x04, GB.Memory.Read(0xC001) & 0x04);
            Assert.Equal(White, Px(GB, 0, 130));
        }

        [Fact]
        public void FrameSkipShowsOneFrameInFrameSkipPlusOne()
        {
            var R = new RomBuilder();
            R.Halt();
            var GB = TestMachine.Load(R.Data);
            try
            {
                GB.Setup.FrameSkip = 2;
                var Seen = new int[9];
                for (int i = 0; i < Seen.Length; i++)
                {
                    TestMachine.RunFrames(1);
                    Seen[i] = GB.Gfx.ManualSkipFrame;
                }
                // Shown when the count is back at 2, skipped while it runs down
                for (int i = 3; i < Seen.Length; i++)
                    Assert.Equal(Seen[i - 3], Seen[i]);
                Assert.Equal(new[] { 0, 1, 2 }, Seen.Take(3).OrderBy(s => s));
            }
            finally
            {
                GB.Setup.FrameSkip = 0;
            }
        }
    }
}
