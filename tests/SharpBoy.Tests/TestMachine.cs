using System;
using System.IO;
using SharpBoy.GBMachine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SharpBoy.Tests
{
    /// <summary>
    /// Brings the program up once, as Program.Main does, and loads built ROMs through the main
    /// window's own load path.
    /// </summary>
    static class TestMachine
    {
        public static string Folder = Path.Combine(Path.GetTempPath(), "sharpboy-tests");

        public static Machine Start()
        {
            if (!Program.Initialized)
                Program.Start();
            return Program.GB;
        }

        /// <summary>
        /// Writes the ROM to a file and opens it as File > Open ROM does.
        /// </summary>
        public static Machine Load(byte[] ROM, string Name = "test.gb")
        {
            Start();
            Directory.CreateDirectory(Folder);
            string FilePath = Path.Combine(Folder, Name);
            File.WriteAllBytes(FilePath, ROM);
            Program.MF.DoLoadROM(FilePath);
            Program.GB.FocusPaused = false;
            return Program.GB;
        }

        /// <summary>
        /// Runs display frames as the program's loop does.
        /// </summary>
        public static void RunFrames(int Count)
        {
            for (int i = 0; i < Count; i++)
                Program.GB.Run();
        }

        /// <summary>
        /// Runs single steps until PC reaches the address, or fails after the step limit.
        /// </summary>
        public static void RunTo(ushort Address, int MaxSteps = 1000000)
        {
            for (int i = 0; i < MaxSteps; i++)
            {
                if (Program.GB.CPU.PC == Address) return;
                Program.GB.Step();
            }
            throw new Exception("PC never reached " + Address.ToString("X4") + ", now " + Program.GB.CPU.PC.ToString("X4"));
        }
    }

    /// <summary>
    /// Builds a 32 KB ROM (or larger) with a header and code from 0x0150.
    /// </summary>
    class RomBuilder
    {
        public byte[] Data;
        public int Position = 0x150;

        public RomBuilder(byte CartType = 0, byte ROMSize = 0, byte RAMSize = 0, byte CGBFlag = 0, string Title = "TEST")
        {
            Data = new byte[0x8000 << ROMSize];
            // Entry: NOP; JP 0150
            Data[0x100] = 0x00; Data[0x101] = 0xC3; Data[0x102] = 0x50; Data[0x103] = 0x01;
            for (int i = 0; i < Title.Length && i < 15; i++)
                Data[0x134 + i] = (byte)Title[i];
            Data[0x143] = CGBFlag;
            Data[0x147] = CartType;
            Data[0x148] = ROMSize;
            Data[0x149] = RAMSize;
        }

        /// <summary>
        /// Appends bytes at Position.
        /// </summary>
        public RomBuilder Emit(params byte[] Bytes)
        {
            foreach (byte b in Bytes)
                Data[Position++] = b;
            return this;
        }

        /// <summary>
        /// Appends a jump to itself, so the program stops at a known address, which is returned.
        /// </summary>
        public ushort Halt()
        {
            ushort At = (ushort)Position;
            Emit(0x18, 0xFE);
            return At;
        }

        /// <summary>
        /// Code that writes a byte to an address: LD A,v; LD (a16),A.
        /// </summary>
        public RomBuilder Store(ushort Address, byte Value)
        {
            return Emit(0x3E, Value, 0xEA, (byte)Address, (byte)(Address >> 8));
        }
    }
}
