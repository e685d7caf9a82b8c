using System;
using System.IO;
using System.Threading;
using System.IO.Compression;
using SharpBoy.GBMachine;
using Xunit;

namespace SharpBoy.Tests
{
    public class CartridgeTests
    {
        // A ROM whose every 16 KB bank starts with its own number, low byte then high byte
        static RomBuilder Banked(byte CartType, byte ROMSize, byte RAMSize)
        {
            var Rom = new RomBuilder(CartType, ROMSize, RAMSize, 0, "BANKS");
            for (int Bank = 1; Bank < Rom.Data.Length / 0x4000; Bank++)
            {
                Rom.Data[Bank * 0x4000] = (byte)Bank;
                Rom.Data[Bank * 0x4000 + 1] = (byte)(Bank >> 8);
            }
            return Rom;
        }

        // Two chip selects (the first ends a pending write), then bits high first into the MBC7
        // save chip, one SK pulse each; gives the last 16 bits it put out on the same pulses
        static int Clock(Machine GB, int Bits, int Count)
        {
            int Out = 0;
            foreach (byte CS in new byte[] { 0x00, 0x80, 0x00, 0x80 })
                GB.Memory.Write(0xA080, CS);
            for (int i = Count - 1; i >= 0; i--)
            {
                int DI = (Bits >> i & 1) << 1;
                GB.Memory.Write(0xA080, (byte)(0xC0 | DI));
                GB.Memory.Write(0xA080, (byte)(0x80 | DI));
                Out = Out << 1 | GB.Memory.Read(0xA080);
            }
            return Out & 0xFFFF;
        }

        [Fact]
        public void OpenROMFillsHeaderAndRuns()
        {
            var Rom = new RomBuilder(0, 0, 0, 0x80, "HEADER TEST");
            Rom.Store(0xC000, 0x42);
            ushort End = Rom.Halt();
            var GB = TestMachine.Load(Rom.Data, "header.gbc");

            Assert.True(GB.ROM.Loaded);
            Assert.True(GB.Ready);
            Assert.Equal("header.gbc", GB.ROM.ROMFilename);
            Assert.Equal("HEADER TEST", GB.ROM.GameTitle);
            Assert.Equal(0x80, GB.ROM.SystemType);
            Assert.Equal(0, GB.ROM.CartData.MBC);
            Assert.Equal(Path.Combine(TestMachine.Folder, "header.gbc"), GB.Setup.RecentROMs[0]);
            TestMachine.RunTo(End);
            Assert.Equal(0x42, GB.Memory.Read(0xC000));
            Assert.True(GB.IsGBC);

            // Force GB runs the colour-flagged ROM in DMG mode
            GB.Setup.SystemType = 0;
            try
            {
                Program.MF.DoLoadROM(GB.Setup.RecentROMs[0]);
                Assert.False(GB.IsGBC);
            }
            finally
            {
                GB.Setup.SystemType = -1;
            }
        }

        [Fact]
        public void ZipOpensFirstROMAndNoROMIsRefused()
        {
            var Rom = Banked(0x01, 1, 0);
            string ZipPath = Path.Combine(TestMachine.Folder, "pack.zip");
            Directory.CreateDirectory(TestMachine.Folder);
            File.Delete(ZipPath);
            using (var Archive = ZipFile.Open(ZipPath, ZipArchiveMode.Create))
            {
                using (var Writer = new StreamWriter(Archive.CreateEntry("readme.txt").Open()))
                    Writer.Write("not a rom");
                using (var Entry = Archive.CreateEntry("zipped.gb").Open())
                    Entry.Write(Rom.Data, 0, Rom.Data.Length);
            }
            var GB = TestMachine.Start();
            Program.MF.DoLoadROM(ZipPath);
            Assert.True(GB.ROM.Loaded);
            Assert.Equal("zipped.gb", GB.ROM.ROMFilename);
            Assert.Equal(1, GB.ROM.CartData.MBC);
            Assert.Equal(4, GB.MBC.ROMBanks.Length);

            string Text = Path.Combine(TestMachine.Folder, "notes.gb");
            File.WriteAllText(Text, "no rom here");
            Program.MF.DoLoadROM(Text);
            Assert.False(GB.ROM.Loaded);
            Assert.Contains("notes.gb", Program.Messages[Program.Messages.Count - 1].Text);
        }

        [Fact]
        public void MBC1AndMBC5BankAndRAMRules()
        {
            var GB = TestMachine.Load(Banked(0x03, 1, 3).Data, "mbc1.gb");
            Assert.Equal(1, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2000, 0x00);          // bank 0 selects 1
            Assert.Equal(1, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2000, 0x03);
            Assert.Equal(3, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2000, 0x07);          // past the last bank: ignored
            Assert.Equal(3, GB.Memory.Read(0x4000));
            GB.Memory.Write(0xA000, 0x55);          // RAM still disabled
            Assert.Equal(0x00, GB.Memory.Read(0xA000));
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0xA000, 0x55);
            Assert.Equal(0x55, GB.Memory.Read(0xA000));
            GB.Memory.Write(0x6000, 0x01);          // RAM banking mode
            GB.Memory.Write(0x4000, 0x02);
            Assert.Equal(0x00, GB.Memory.Read(0xA000));

            // The low five bits keep bank bits 5-6, and 0 becomes 1 on the low bits only
            GB = TestMachine.Load(Banked(0x01, 6, 0).Data, "mbc1big.gb");
            GB.Memory.Write(0x4000, 0x02);
            GB.Memory.Write(0x2000, 0x05);
            Assert.Equal(0x45, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2000, 0x00);
            Assert.Equal(0x41, GB.Memory.Read(0x4000));

            // 128 KB of RAM (size 04) gives sixteen banks
            GB = TestMachine.Load(Banked(0x1B, 8, 4).Data, "mbc5.gb");
            Assert.Equal(5, GB.ROM.CartData.MBC);
            GB.Memory.Write(0x2000, 0x0C);
            Assert.Equal(0x0C, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0x4000, 0x0F);
            GB.Memory.Write(0xA000, 0x11);
            GB.Memory.Write(0x4000, 0x00);
            GB.Memory.Write(0xA000, 0x22);
            GB.Memory.Write(0x4000, 0x0F);
            Assert.Equal(0x11, GB.Memory.Read(0xA000));

            // 3000-3FFF sets bank bit 8 and 2000-2FFF keeps it
            GB.Memory.Write(0x3000, 0x01);
            GB.Memory.Write(0x2000, 0x00);
            Assert.Equal(0x100, GB.Memory.Read16(0x4000));
            GB.Memory.Write(0x2000, 0x2A);
            Assert.Equal(0x12A, GB.Memory.Read16(0x4000));
            GB.Memory.Write(0x2000, 0xFF);
            Assert.Equal(0x1FF, GB.Memory.Read16(0x4000));
            GB.Memory.Write(0x3000, 0x00);
            Assert.Equal(0xFF, GB.Memory.Read16(0x4000));
            GB.Memory.Write(0x2000, 0x00);          // bank 0 can be mapped at 4000-7FFF
            Assert.Equal(GB.Memory.Read(0x0134), GB.Memory.Read(0x4134));
            GB.Memory.Write(0x3000, 0x01);
            Assert.Equal(0x100, GB.Memory.Read16(0x4000));
        }

        [Fact]
        public void MBC2NibblesAndMBC3ClockLatch()
        {
            var GB = TestMachine.Load(Banked(0x06, 1, 0).Data, "mbc2.gb");
            GB.Memory.Write(0x2000, 0x02);          // address bit 8 clear: not the bank register
            Assert.Equal(1, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2100, 0x02);
            Assert.Equal(2, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2100, 0x00);          // bank 0 selects 1
            Assert.Equal(1, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0xA010, 0xAB);
            Assert.Equal(0x0B, GB.Memory.Read(0xA010));
            Assert.Equal(0x0B, GB.Memory.Read(0xBE10));   // the 512 cells repeat

            GB = TestMachine.Load(Banked(0x10, 1, 2).Data, "mbc3.gb");
            Assert.True(GB.ROM.CartData.HasRTC);
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0x4000, 0x09);          // minutes register
            GB.Memory.Write(0xA000, 30);
            GB.Memory.Write(0x6000, 0x01);          // latch
            Assert.Equal(30, GB.Memory.Read(0xA000));
            GB.Memory.Write(0xA000, 10);            // the latched value stays until the next latch
            Assert.Equal(30, GB.Memory.Read(0xA000));
            GB.Memory.Write(0x6000, 0x01);
            Assert.Equal(10, GB.Memory.Read(0xA000));

            // The part of a second not yet counted is kept for the next latch
            GB.Memory.Write(0x4000, 0x08);
            GB.Memory.Write(0xA000, 0);
            GB.MBC.RTC.LastTime = DateTime.Now.AddMilliseconds(-600);
            GB.Memory.Write(0x6000, 0x01);
            Assert.Equal(0, GB.Memory.Read(0xA000));
            Thread.Sleep(600);
            GB.Memory.Write(0x6000, 0x01);
            Assert.Equal(1, GB.Memory.Read(0xA000));

            // DL keeps day bit 8 and DH bit 0 clears it; a write first adds the time gone by
            Action<int, int> Rtc = (Reg, Value) => { GB.Memory.Write(0x4000, (byte)Reg); GB.Memory.Write(0xA000, (byte)Value); };
            Rtc(0x0C, 0x01);
            Rtc(0x0B, 0xFF);
            GB.MBC.RTC.LastTime = DateTime.Now.AddDays(-1);
            Rtc(0x08, 0);                           // day 1FF plus one wraps and sets the carry
            GB.Memory.Write(0x4000, 0x0C);
            GB.Memory.Write(0x6000, 0x01);
            Assert.Equal(0x80, GB.Memory.Read(0xA000));
            Rtc(0x0B, 0xFF);
            Rtc(0x0C, 0x01);
            Rtc(0x0C, 0x00);
            GB.MBC.RTC.LastTime = DateTime.Now.AddDays(-1);
            GB.Memory.Write(0x6000, 0x01);          // day 0FF plus one sets bit 8 only
            Assert.Equal(0x01, GB.Memory.Read(0xA000));
            GB.Memory.Write(0x4000, 0x00);          // back to RAM
            GB.Memory.Write(0xA000, 0x77);
            Assert.Equal(0x77, GB.Memory.Read(0xA000));
        }

        [Fact]
        public void BatteryRAMIsSavedAndLoadedAgain()
        {
            var Rom = new RomBuilder(0x03, 0, 2, 0, "SAVE");
            Rom.Store(0x0000, 0x0A).Store(0xA123, 0x5A);
            ushort End = Rom.Halt();
            string Save = Program.SavePath + "battery.sav";
            TestMachine.Start();
            File.Delete(Save);

            var GB = TestMachine.Load(Rom.Data, "battery.gb");
            TestMachine.RunTo(End);
            GB.Shutdown();
            Assert.Equal(0x5A, File.ReadAllBytes(Save)[0x123]);

            GB = TestMachine.Load(Rom.Data, "battery.gb");
            Assert.Equal(0x5A, GB.Memory.Read(0xA123));

            // A shorter save fills what it holds and the whole bank stays usable
            File.WriteAllBytes(Save, new byte[] { 0x11, 0x22 });
            GB = TestMachine.Load(Rom.Data, "battery.gb");
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0xBFFF, 0x66);
            Assert.Equal(0x22, GB.Memory.Read(0xA001));
            Assert.Equal(0x66, GB.Memory.Read(0xBFFF));

            // A clock without RAM is kept too
            File.Delete(Program.SavePath + "clock.rtc.xml");
            GB = TestMachine.Load(Banked(0x0F, 1, 0).Data, "clock.gb");
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0x4000, 0x0A);          // hours register
            GB.Memory.Write(0xA000, 7);
            GB.Shutdown();
            GB = TestMachine.Load(Banked(0x0F, 1, 0).Data, "clock.gb");
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0x4000, 0x0A);
            GB.Memory.Write(0x6000, 0x01);
            Assert.Equal(7, GB.Memory.Read(0xA000));

            // A clock that can't be written (a full disk) is reported, not passed over
            string Clock = Program.SavePath + "clock.rtc.xml";
            File.Delete(Clock);
            System.Diagnostics.Process.Start("ln", "-s /dev/full " + Clock).WaitForExit();
            try
            {
                GB.Shutdown();
                Assert.Contains("clock.rtc.xml", Program.Messages[Program.Messages.Count - 1].Text);
            }
            finally { File.Delete(Clock); }
        }

        [Fact]
        public void MBC7SaveChipWritesAndErasesAll()
        {
            File.Delete(Program.SavePath + "eeprom.sav");
            var GB = TestMachine.Load(Banked(0x22, 1, 0).Data, "eeprom.gb");
            Clock(GB, 0x4C0, 11);                           // EWEN: start bit, 00, 11xxxxxx
            Clock(GB, 0x440 << 16 | 0x1234, 27);            // WRAL: 00, 01xxxxxx, the word
            Assert.Equal(0x1234, Clock(GB, 0x600 << 16, 27));   // READ: 10, word 00
            Assert.Equal(0x1234, Clock(GB, 0x6FF << 16, 27));   // the last word
            Clock(GB, 0x480 << 16 | 0xFFFF, 27);            // ERAL: 00, 10xxxxxx (16 clocks follow)
            Assert.Equal(0xFFFF, Clock(GB, 0x600 << 16, 27));
            Assert.Equal(0xFFFF, Clock(GB, 0x6FF << 16, 27));

            // A fill range that is not a whole number of patterns ends where it says
            var Part = new byte[4];
            Part.FillPart(0, 3, (byte)1, (byte)2);
            Assert.Equal(new byte[] { 1, 2, 1, 0 }, Part);
        }

        [Fact]
        public void MBC7KeyboardTiltReachesBothEnds()
        {
            var GB = TestMachine.Load(Banked(0x22, 1, 0).Data, "tilt.gb");
            bool Wiimote = GB.Setup.UseWiimote;
            try
            {
                GB.Setup.UseWiimote = false;
                GB.KeysDown[(int)GB.Setup.Input.TiltRight] = GB.KeysDown[(int)GB.Setup.Input.TiltDown] = true;
                TestMachine.RunFrames(60);
                Assert.Equal(0x769, GB.Memory.Read(0xA020) | GB.Memory.Read(0xA030) << 8);
                Assert.Equal(0x769, GB.Memory.Read(0xA040) | GB.Memory.Read(0xA050) << 8);

                // Pushed the other way it jumps past centre, then climbs to the other end
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
                GB.KeysDown[(int)GB.Setup.Input.TiltLeft] = true;
                TestMachine.RunFrames(1);
                Assert.Equal(0x809, GB.MBC.MBC7Data.SensorX);
                TestMachine.RunFrames(60);
                Assert.Equal(0x895, GB.MBC.MBC7Data.SensorX);
            }
            finally
            {
                GB.Setup.UseWiimote = Wiimote;
                Array.Clear(GB.KeysDown, 0, GB.KeysDown.Length);
            }
        }
    }
}
