// TEMPORARY build skeleton: each section is replaced by the real class in its own file.
using System;
using System.Drawing;
using System.Windows.Forms;
using SharpBoy.GBMachine;

// ==== GBZ80Debug
namespace SharpBoy.GBMachine
{
    public class GBZ80Debug
    {
        public bool LogEnabled;
        public GBZ80Debug(Machine M) { }
        public void SimpleDebugPrint() { }
        public string GetOpcodeDebugString(ushort Address) { return " - "; }
    }
}
// ==== HexEditBox
namespace SharpBoy
{
    public class HexEditBox : UserControl
    {
        public Func<ushort, byte> ReadByte { get; set; }
        public Action<ushort, byte> WriteByte { get; set; }
        public int BaseOffset { get; set; }
        public int BytesPerLine { get; set; }
        public int OffsetBytes { get; set; }
        public bool ShowOffsetPrefix { get; set; }
        public bool AllowEdit { get; set; }
        public Point CursorPosition { get; set; }
        public int SelectedOffset { get; set; }
        public new BorderStyle BorderStyle { get; set; }
        public void Initialize(Func<ushort, byte> R, Action<ushort, byte> W) { ReadByte = R; WriteByte = W; }
        public void ResetPosition(int X, int Y) { }
    }
}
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
// ==== Audio
namespace SharpBoy.xdPlugins
{
    public class Audio
    {
        public Audio(Machine M) { }
        public void SndIOEvent(ushort Address, byte Value) { }
        public void Process(int Cycles) { }
    }
    public class GBCamera
    {
        public GBCamera(Machine M) { }
    }
}
// ==== Controls
namespace SharpBoy
{
    public class ControlSetup : Form
    {
        public Form InstanceRef { get; set; }
        public ControlSetup(Machine M) { }
    }
    public static class WiimoteHandler
    {
        public static WiimoteLib.Wiimote WM = new WiimoteLib.Wiimote();
        public static WiimoteLib.WiimoteState WMState = WM.WiimoteState;
        public static float XDist, YDist;
        public static bool Initialize() { return false; }
    }
}
