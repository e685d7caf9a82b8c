using System.IO;
using System.IO.Compression;
using Xunit;

namespace SharpBoy.Tests
{
    public class CartridgeTests
    {
        // A ROM whose every 16 KB bank starts with its own number
        static RomBuilder Banked(byte CartType, byte ROMSize, byte RAMSize)
        {
            var Rom = new RomBuilder(CartType, ROMSize, RAMSize, 0, "BANKS");
            for (int Bank = 1; Bank < Rom.Data.Length / 0x4000; Bank++)
                Rom.Data[Bank * 0x4000] = (byte)Bank;
            return Rom;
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

            GB = TestMachine.Load(Banked(0x1B, 3, 3).Data, "mbc5.gb");
            Assert.Equal(5, GB.ROM.CartData.MBC);
            GB.Memory.Write(0x2000, 0x0C);
            Assert.Equal(0x0C, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0x4000, 0x01);
            GB.Memory.Write(0xA000, 0x11);
            GB.Memory.Write(0x4000, 0x00);
            GB.Memory.Write(0xA000, 0x22);
            GB.Memory.Write(0x4000, 0x01);
            Assert.Equal(0x11, GB.Memory.Read(0xA000));
        }

        [Fact]
        public void MBC2NibblesAndMBC3ClockLatch()
        {
            var GB = TestMachine.Load(Banked(0x06, 1, 0).Data, "mbc2.gb");
            GB.Memory.Write(0x2000, 0x02);          // address bit 8 clear: not the bank register
            Assert.Equal(1, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x2100, 0x02);
            Assert.Equal(2, GB.Memory.Read(0x4000));
            GB.Memory.Write(0x0000, 0x0A);
            GB.Memory.Write(0xA010, 0xAB);
            Assert.Equal(0x0B, GB.Memory.Read(0xA010));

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
        }
    }
}
