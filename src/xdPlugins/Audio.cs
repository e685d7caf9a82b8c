/*
 * Emulates the sound unit on the register bytes in ThisMachine.Memory.IOHRAM. SndIOEvent applies
 * register writes: power, length loads, DAC shutoff and triggers. Process advances the channel
 * timers and the frame sequencer by CPU cycles and calls MixSample at SAMPLERATE. MixSample hands
 * each full buffer to Play, which queues it on the process-wide OpenAL source. NR52's channel bits
 * are rebuilt from On after writes and after each powered Process.
 */
using System;
using System.Collections.Generic;
using OpenTK.Audio;
using OpenTK.Audio.OpenAL;
using SharpBoy.GBMachine;

namespace SharpBoy.xdPlugins
{
    /// <summary>
    /// The sound unit: two square channels (the first with sweep), the wave channel and the noise
    /// channel, mixed by NR50/NR51 into 16-bit stereo played through OpenAL.
    /// </summary>
    public class Audio
    {
        public const int SAMPLERATE = 44100, BUFFERFRAMES = 1024;

        // One OpenAL context, source and buffer set for the whole process: the machine makes a
        // new Audio on every reset
        static AudioContext Context;
        static int Source;
        static Stack<int> FreeBuffers = new Stack<int>();
        /// <summary>
        /// Set on the first construction, so later Audio objects skip device setup. If setup threw,
        /// Context stays null and Play returns at once.
        /// </summary>
        static bool Tried;

        // Duty patterns, one bit per step: 12.5%, 25%, 50%, 75%
        static readonly byte[] DutyTable = { 0x01, 0x81, 0x87, 0x7E };

        // Wave sample shift for the NR32 output level: mute, 100%, 50%, 25%
        static readonly int[] WaveShift = { 4, 0, 1, 2 };

        private Machine ThisMachine;

        // Per channel state, index 0-3 for channels 1-4
        bool[] On = new bool[4];
        /// <summary>
        /// Length holds the length clocks left. Volume is 0-15. EnvTimer counts envelope clocks
        /// down. Envelope is the NRx2 byte copied at trigger, so later NRx2 writes don't change a
        /// running envelope.
        /// </summary>
        int[] Length = new int[4], Volume = new int[4], EnvTimer = new int[4], Envelope = new int[4];
        /// <summary>
        /// Timer counts CPU cycles to the next step. Step is the duty position 0-7 for the squares
        /// and the wave sample 0-31.
        /// </summary>
        int[] Timer = new int[4], Step = new int[4];
        int LFSR, Shadow, SweepTimer;
        bool SweepOn;
        /// <summary>
        /// SampleCycles counts in cycles times SAMPLERATE.
        /// </summary>
        int FrameCycles, FrameStep, SampleCycles;

        // Interleaved left/right samples waiting to be played
        public short[] Samples = new short[BUFFERFRAMES * 2];
        /// <summary>
        /// Advances by two per stereo frame, so it is even between MixSample calls.
        /// </summary>
        public int SamplePos;

        public Audio(Machine M)
        {
            ThisMachine = M;
            if (!Tried)
            {
                Tried = true;
                try
                {
                    Context = new AudioContext();
                    Source = AL.GenSource();
                    foreach (int B in AL.GenBuffers(4))
                        FreeBuffers.Push(B);
                    // Closing the device at exit lets the output finish cleanly
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => Context.Dispose();
                }
                catch (Exception)
                {
                    // Samples are still mixed, but Play drops them.
                    Context = null;
                    Program.AddMessage("No sound device could be opened, so sound is off.");
                }
            }
        }

        byte[] IO { get { return ThisMachine.Memory.IOHRAM; } }
        bool Powered { get { return (IO[0x26] & 0x80) != 0; } }

        // Registers of channel Ch start at FF10 + 5 * Ch
        int Freq(int Ch) { return IO[0x13 + 5 * Ch] | ((IO[0x14 + 5 * Ch] & 7) << 8); }

        /// <summary>
        /// Cycles between channel steps. For the squares it is (2048 - f) * 4, so f = 1024 gives
        /// 4096 per duty step and 32768 per period. For the wave it is (2048 - f) * 2. For noise it
        /// is divisor 8 or r * 16, shifted by NR43's top nibble: NR43 = 0x21 gives 16 &lt;&lt; 2 =
        /// 64.
        /// </summary>
        int Period(int Ch)
        {
            if (Ch < 3)
                return (2048 - Freq(Ch)) * (Ch < 2 ? 4 : 2);
            int R = IO[0x22] & 7;
            return (R == 0 ? 8 : R * 16) << (IO[0x22] >> 4);
        }

        bool DACOn(int Ch)
        {
            // The wave DAC is NR30 bit 7. The others count as on when NRx2's upper five bits, the
            // initial volume and the direction, are not all zero.
            return Ch == 2 ? (IO[0x1A] & 0x80) != 0 : (IO[0x12 + 5 * Ch] & 0xF8) != 0;
        }

        public void SndIOEvent(ushort Address, byte Value)
        {
            int R = Address & 0xFF;
            if (R == 0x26)
            {
                if ((Value & 0x80) == 0)
                {
                    // Power off clears every sound register and stops all channels
                    for (int i = 0x10; i < 0x26; i++)
                        IO[i] = 0;
                    for (int i = 0; i < 4; i++)
                        On[i] = false;
                }
                else if (!Powered)
                {
                    FrameStep = FrameCycles = 0;
                    Step[0] = Step[1] = 0;
                }
                // Only bit 7 is kept; UpdateStatus adds 0x70 and the channel bits.
                IO[0x26] = (byte)(Value & 0x80);
                UpdateStatus();
                return;
            }
            // While powered off, writes are dropped and not stored.
            if (!Powered)
                return;
            IO[R] = Value;
            // For example, FF19 gives R = 0x19, Ch = 1 and Reg = 4: the trigger register of square
            // 2.
            int Ch = (R - 0x10) / 5, Reg = (R - 0x10) % 5;
            // NR50, NR51 and wave RAM are only stored.
            if (R >= 0x24)
                return;
            // The wave length uses the whole byte, so 0xFF leaves 1 clock. The others use the low
            // six bits, so 0x3F leaves 1.
            if (Reg == 1)
                Length[Ch] = Ch == 2 ? 256 - Value : 64 - (Value & 0x3F);
            else if (Reg == 2 && !DACOn(Ch))
                On[Ch] = false;
            else if (Reg == 4 && (Value & 0x80) != 0)
                Trigger(Ch);
            UpdateStatus();
        }

        void Trigger(int Ch)
        {
            // A channel whose DAC is off stays off even when triggered.
            On[Ch] = DACOn(Ch);
            if (Length[Ch] == 0)
                Length[Ch] = Ch == 2 ? 256 : 64;
            Timer[Ch] = Period(Ch);
            if (Ch == 2)
            {
                // The wave starts again from its first sample
                Step[2] = 0;
                return;
            }
            Envelope[Ch] = IO[0x12 + 5 * Ch];
            Volume[Ch] = Envelope[Ch] >> 4;
            EnvTimer[Ch] = Envelope[Ch] & 7;
            if (Ch == 3)
                LFSR = 0x7FFF;
            // A sweep period of 0 counts as 8. With a nonzero shift, the overflow check runs at
            // once and can stop channel 1 on trigger.
            if (Ch == 0)
            {
                Shadow = Freq(0);
                SweepTimer = (IO[0x10] >> 4) & 7;
                if (SweepTimer == 0)
                    SweepTimer = 8;
                SweepOn = (IO[0x10] & 0x77) != 0;
                if ((IO[0x10] & 7) != 0)
                    SweepCalc();
            }
        }

        // Next sweep frequency; past 2047 turns channel 1 off
        int SweepCalc()
        {
            // Shadow 256 with shift 1 gives 256 + 128 = 384; NR10 bit 3 subtracts instead.
            int N = Shadow >> (IO[0x10] & 7);
            N = (IO[0x10] & 8) != 0 ? Shadow - N : Shadow + N;
            if (N > 2047)
                On[0] = false;
            return N;
        }

        void UpdateStatus()
        {
            if ((IO[0x1A] & 0x80) == 0)
                On[2] = false;
            // For example, powered with channels 2, 3 and 4 on gives 0x80 | 0x70 | 0x0E = 0xFE.
            int S = IO[0x26] & 0x80 | 0x70;
            for (int i = 0; i < 4; i++)
                if (On[i])
                    S |= 1 << i;
            IO[0x26] = (byte)S;
        }

        // One frame sequencer step (512 Hz): length at even steps, sweep at 2 and 6, envelope at 7
        void ClockSequencer()
        {
            // Length counts down only where NRx4 bit 6 is set, and reaching 0 stops the channel.
            if ((FrameStep & 1) == 0)
                for (int i = 0; i < 4; i++)
                    if ((IO[0x14 + 5 * i] & 0x40) != 0 && Length[i] > 0 && --Length[i] == 0)
                        On[i] = false;
            // SweepTimer reloads even when the sweep is off. The new frequency is written back to
            // Shadow and to NR13/NR14's low three bits only without overflow and with a nonzero
            // shift; the second SweepCalc serves only its overflow check.
            if ((FrameStep == 2 || FrameStep == 6) && --SweepTimer <= 0)
            {
                int P = (IO[0x10] >> 4) & 7;
                SweepTimer = P == 0 ? 8 : P;
                if (SweepOn && P != 0)
                {
                    int N = SweepCalc();
                    if (N <= 2047 && (IO[0x10] & 7) != 0)
                    {
                        Shadow = N;
                        IO[0x13] = (byte)N;
                        IO[0x14] = (byte)(IO[0x14] & 0xF8 | N >> 8);
                        SweepCalc();
                    }
                }
            }
            if (FrameStep == 7)
                for (int i = 0; i < 4; i++)
                {
                    int P = Envelope[i] & 7;
                    // The wave has no envelope, and period 0 freezes the volume. Otherwise the
                    // volume moves one step toward 15 or 0 each period.
                    if (i == 2 || P == 0 || --EnvTimer[i] > 0)
                        continue;
                    EnvTimer[i] = P;
                    if ((Envelope[i] & 8) != 0 && Volume[i] < 15)
                        Volume[i]++;
                    else if ((Envelope[i] & 8) == 0 && Volume[i] > 0)
                        Volume[i]--;
                }
            FrameStep = (FrameStep + 1) & 7;
        }

        public void Process(int Cycles)
        {
            if (Powered)
            {
                // Channel timers: square duty steps, wave samples (32 of them) and noise shifts
                for (int i = 0; i < 4; i++)
                {
                    if (!On[i])
                        continue;
                    Timer[i] -= Cycles;
                    // The loop steps more than once when Cycles exceeds a period.
                    while (Timer[i] <= 0)
                    {
                        Timer[i] += Period(i);
                        if (i < 3)
                            Step[i] = (Step[i] + 1) & (i < 2 ? 7 : 31);
                        else
                        {
                            // XOR of bits 0 and 1 goes into bit 14. With NR43 bit 3 set, it also
                            // goes into bit 6.
                            int X = (LFSR ^ (LFSR >> 1)) & 1;
                            LFSR = (LFSR >> 1) | (X << 14);
                            if ((IO[0x22] & 8) != 0)
                                LFSR = (LFSR & ~0x40) | (X << 6);
                        }
                    }
                }
                FrameCycles += Cycles;
                while (FrameCycles >= 8192)
                {
                    FrameCycles -= 8192;
                    ClockSequencer();
                }
                UpdateStatus();
            }
            // Sampling runs even when unpowered, when every channel is off and the mix is silent.
            // Carrying the remainder gives exactly SAMPLERATE / CLOCKSPEED samples per cycle
            // without drift.
            SampleCycles += Cycles * SAMPLERATE;
            while (SampleCycles >= Machine.CLOCKSPEED)
            {
                SampleCycles -= Machine.CLOCKSPEED;
                MixSample();
            }
        }

        // Channel outputs are -15..15; each side sums its NR51 channels times NR50 volume + 1
        void MixSample()
        {
            int L = 0, R = 0, Shift = WaveShift[(IO[0x1C] >> 5) & 3];
            for (int i = 0; i < 4; i++)
            {
                if (!On[i])
                    continue;
                // The wave sets Out below, so the value computed here is replaced for it.
                bool High = i < 2 ? ((DutyTable[IO[0x11 + 5 * i] >> 6] >> Step[i]) & 1) != 0 : (LFSR & 1) == 0;
                int Out = High ? Volume[i] : -Volume[i];
                // The wave's 4-bit samples sit in FF30-FF3F, high nibble first
                if (i == 2)
                    Out = ((IO[0x30 + Step[2] / 2] >> (Step[2] % 2 == 0 ? 4 : 0) & 0x0F) >> Shift) * 2 - (15 >> Shift);
                // NR51's high nibble routes to the left side, its low nibble to the right.
                if ((IO[0x25] & (0x10 << i)) != 0)
                    L += Out;
                if ((IO[0x25] & (1 << i)) != 0)
                    R += Out;
            }
            // Volume 15 on one channel with NR50 level 3 gives 15 * 4 * 64 = 3840. The largest
            // sum, 60 * 8 * 64 = 30720, fits a short.
            Samples[SamplePos++] = (short)(L * (((IO[0x24] >> 4) & 7) + 1) * 64);
            Samples[SamplePos++] = (short)(R * ((IO[0x24] & 7) + 1) * 64);
            if (SamplePos == Samples.Length)
            {
                Play();
                SamplePos = 0;
            }
        }

        // Queues the full buffer; waits a little for a played one unless running sped up
        void Play()
        {
            if (Context == null)
                return;
            int Processed, Waited = 0;
            do
            {
                // Reclaims the buffers OpenAL has finished playing.
                AL.GetSource(Source, ALGetSourcei.BuffersProcessed, out Processed);
                while (Processed-- > 0)
                    FreeBuffers.Push(AL.SourceUnqueueBuffer(Source));
                // Waits in 1 ms sleeps, about a hundred at most, for a free buffer; with
                // SpeedupToggle it doesn't wait.
                if (FreeBuffers.Count > 0 || ThisMachine.SpeedupToggle || Waited++ > 100)
                    break;
                System.Threading.Thread.Sleep(1);
            } while (true);
            // With no buffer free, this block of samples is dropped.
            if (FreeBuffers.Count == 0)
                return;
            int B = FreeBuffers.Pop();
            // The size is in bytes, two per short.
            AL.BufferData(B, ALFormat.Stereo16, Samples, Samples.Length * 2, SAMPLERATE);
            AL.SourceQueueBuffer(Source, B);
            // A source stops once its queue runs dry, so it is restarted here.
            if (AL.GetSourceState(Source) != ALSourceState.Playing)
                AL.SourcePlay(Source);
        }
    }
}
