// TEMPORARY build skeleton: each section is replaced by the real class in its own file.
using System;
using System.Drawing;
using System.Windows.Forms;
using SharpBoy.GBMachine;

// ==== Graphics
namespace SharpBoy.GBMachine
{
    public class Graphics
    {
        public struct DMAStruct { public ushort SourceAddress, DestAddress; public int Length; public bool IsActive; public int GDMARest; }
        public byte[] Pixels = new byte[160 * 144 * 4];
        public byte[][] VRAM = { new byte[0x2000], new byte[0x2000] };
        public int ActiveVRAM;
        public byte[] OAM = new byte[0xA0];
        public ushort[] GBCPalette = new ushort[64];
        public DMAStruct CurrentDMA;
        public int DrawCycles, ManualSkipFrame;
        public Graphics(Machine M) { }
        public void Reset() { }
        public void Process(int Cycles) { }
        public void Update() { }
        public void ClearScanline(int Y, int Shade) { }
        public void HDMACopy(ushort Src, ushort Dst, int Len) { }
        public void DoHDMA() { }
    }
}
