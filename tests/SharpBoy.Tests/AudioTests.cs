using System;
using SharpBoy.GBMachine;
using Xunit;

namespace SharpBoy.Tests
{
    /// <summary>
    /// Sound registers, channel status in NR52 and the samples the mixer makes.
    /// </summary>
    public class AudioTests
    {
        // A halted machine with sound just powered on (frame sequencer at step 0)
        static Machine PoweredOn()
        {
            var R = new RomBuilder();
            ushort End = R.Halt();
            Machine GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(End);
            GB.Memory.Write(0xFF26, 0x00);
            GB.Memory.Write(0xFF26, 0x80);
            return GB;
        }

        static void Write(Machine GB, params int[] Pairs)
        {
            for (int i = 0; i < Pairs.Length; i += 2)
                GB.Memory.Write((ushort)Pairs[i], (byte)Pairs[i + 1]);
        }

        static byte[] Read(Machine GB, params int[] Addresses)
        {
            return Array.ConvertAll(Addresses, A => GB.Memory.Read((ushort)A));
        }

        static void Run(Machine GB, int Cycles)
        {
            for (int i = 0; i < Cycles; i += 4)
                GB.Audio.Process(4);
        }

        [Fact]
        public void RomWritesReadBackAndPowerOffClearsThem()
        {
            var R = new RomBuilder();
            R.Store(0xFF24, 0x53).Store(0xFF25, 0xA5).Store(0xFF1A, 0x80).Store(0xFF11, 0x80)
                .Store(0xFF12, 0xF3).Store(0xFF13, 0x42).Store(0xFF14, 0x87);
            ushort On = (ushort)R.Position;
            R.Store(0xFF26, 0x00).Store(0xFF12, 0xF0).Store(0xFF26, 0x0F);
            ushort End = R.Halt();
            Machine GB = TestMachine.Load(R.Data);
            TestMachine.RunTo(On);
            Assert.Equal(new byte[] { 0x80, 0xF3, 0x42, 0x87 }, Read(GB, 0xFF11, 0xFF12, 0xFF13, 0xFF14));
            Assert.Equal(new byte[] { 0x53, 0xA5, 0xF1 }, Read(GB, 0xFF24, 0xFF25, 0xFF26));
            TestMachine.RunTo(End);
            // Off: all cleared, later writes ignored, channel bits not writable
            for (int A = 0xFF10; A < 0xFF26; A++)
                Assert.Equal(0, GB.Memory.Read((ushort)A));
            Assert.Equal(0x70, GB.Memory.Read(0xFF26));
        }

        [Fact]
        public void ChannelBitsFollowTriggerDacAndLength()
        {
            Machine GB = PoweredOn();
            // Noise: length 2, enabled; square 2: length 1 but not enabled; wave: length 1
            Write(GB, 0xFF20, 0x3E, 0xFF21, 0xF0, 0xFF23, 0xC0, 0xFF16, 0x3F, 0xFF17, 0x10, 0xFF19, 0x80,
                0xFF1A, 0x80, 0xFF1B, 0xFF, 0xFF1E, 0xC0);
            // Square 1 with its DAC off does not start
            Write(GB, 0xFF12, 0x07, 0xFF14, 0x80);
            Assert.Equal(0xFE, GB.Memory.Read(0xFF26));
            Run(GB, 8192);
            Assert.Equal(0xFA, GB.Memory.Read(0xFF26));
            Run(GB, 8192 * 2);
            Assert.Equal(0xF2, GB.Memory.Read(0xFF26));
            // Turning the DAC off stops square 2
            Write(GB, 0xFF17, 0x07);
            Assert.Equal(0xF0, GB.Memory.Read(0xFF26));
        }

        [Fact]
        public void SquareSamplesHavePeriodDutyAndRouting()
        {
            Machine GB = PoweredOn();
            // Square 2, 12.5% duty, volume 15, frequency 1024: 32768 cycles, 344.5 samples a period;
            // left only at NR50 left volume 3
            Write(GB, 0xFF24, 0x37, 0xFF25, 0x20, 0xFF16, 0x00, 0xFF17, 0xF0, 0xFF18, 0x00, 0xFF19, 0x84);
            GB.Audio.SamplePos = 0;
            Run(GB, 96 * 1000);
            short[] S = GB.Audio.Samples;
            int Rise1 = -1, Rise2 = -1, High = 0;
            for (int i = 2; i < 2000; i += 2)
            {
                Assert.Equal(0, S[i + 1]);
                Assert.Equal(3840, Math.Abs((int)S[i]));
                if (S[i] > 0 && S[i - 2] < 0)
                {
                    if (Rise1 < 0) Rise1 = i / 2;
                    else if (Rise2 < 0) Rise2 = i / 2;
                }
                if (Rise1 >= 0 && Rise2 < 0 && S[i] > 0)
                    High++;
            }
            Assert.InRange(Rise2 - Rise1, 344, 345);
            Assert.InRange(High, 42, 44);
        }

        [Fact]
        public void WaveRamReadsBackAndChannel3PlaysIt()
        {
            Machine GB = PoweredOn();
            // A triangle: samples 0 to 15 and back, high nibble first
            byte[] Wave = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF, 0xFE, 0xDC, 0xBA, 0x98, 0x76, 0x54, 0x32, 0x10 };
            for (int i = 0; i < 16; i++)
                GB.Memory.Write((ushort)(0xFF30 + i), Wave[i]);
            for (int i = 0; i < 16; i++)
                Assert.Equal(Wave[i], GB.Memory.Read((ushort)(0xFF30 + i)));
            // Frequency 1024: a sample every 2048 cycles; 100%, left only at NR50 left volume 7
            Write(GB, 0xFF24, 0x70, 0xFF25, 0x40, 0xFF1A, 0x80, 0xFF1C, 0x20, 0xFF1D, 0x00, 0xFF1E, 0x84);
            // Each check falls mid-sample, the last after the wave wraps to its first sample
            Run(GB, 1024);
            for (int i = 1; i <= 32; i++)
            {
                GB.Audio.SamplePos = 0;
                Run(GB, 2048);
                int N = i % 32, Sample = N < 16 ? N : 31 - N;
                Assert.Equal((Sample * 2 - 15) * 8 * 64, GB.Audio.Samples[GB.Audio.SamplePos - 2]);
            }
            // 50%, 25% and mute shift the samples down 1, 2 and 4 bits: peaks 7, 3 and 0
            int[] Levels = { 0x40, 7, 0x60, 3, 0x00, 0 };
            for (int l = 0; l < Levels.Length; l += 2)
            {
                Write(GB, 0xFF1C, Levels[l]);
                GB.Audio.SamplePos = 0;
                Run(GB, 32 * 2048);
                int Peak = 0;
                for (int i = 0; i < GB.Audio.SamplePos; i += 2)
                    Peak = Math.Max(Peak, GB.Audio.Samples[i]);
                Assert.Equal(Levels[l + 1] * 8 * 64, Peak);
            }
        }

        [Fact]
        public void SweepAndEnvelopeStepAtTheirTimes()
        {
            Machine GB = PoweredOn();
            // Sweep every clock, add, shift 1: 256 -> 384 at step 2
            Write(GB, 0xFF24, 0x77, 0xFF25, 0x11, 0xFF10, 0x11, 0xFF12, 0xF1, 0xFF13, 0x00, 0xFF14, 0x81);
            Run(GB, 8192 * 2);
            Assert.Equal(0x00, GB.Memory.Read(0xFF13));
            Run(GB, 8192);
            Assert.Equal(0x80, GB.Memory.Read(0xFF13));
            Assert.Equal(0x81, GB.Memory.Read(0xFF14));
            // Envelope down every step 7: volume 15 until cycle 65536, then 14
            Run(GB, 8192 * 4);
            GB.Audio.SamplePos = 0;
            Run(GB, 8000);
            Assert.Equal(15 * 8 * 64, Math.Abs((int)GB.Audio.Samples[GB.Audio.SamplePos - 2]));
            GB.Audio.SamplePos = 0;
            Run(GB, 4096);
            Assert.Equal(14 * 8 * 64, Math.Abs((int)GB.Audio.Samples[GB.Audio.SamplePos - 2]));
            // Sweep past 2047 turns the channel off, at trigger already
            Write(GB, 0xFF13, 0xDC, 0xFF14, 0x85);
            Assert.Equal(0xF0, GB.Memory.Read(0xFF26));
        }
    }
}
