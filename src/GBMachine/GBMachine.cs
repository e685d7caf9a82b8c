/*
 * Holds one emulated Game Boy: its settings, read from config.xml in the application folder or
 * built from defaults, the bootstrap ROM images, and hardware component objects. Each component
 * receives this Machine so it can reach the others through its public fields. Reset rebuilds most
 * components, chooses between GB and GBC with DetectSystem and then initializes them. Run advances
 * one frame by calling Step, which executes one CPU instruction and advances the timer, LCD
 * controller, serial, graphics, audio and interrupt components by the cycles it took.
 * HandleBreakpoints matches an address and access type against Breakpoints and sets BreakPaused,
 * which ends Run's loop; DrawScreen shows Gfx.Pixels through OpenGL, and Shutdown saves cartridge
 * RAM and the settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using System.IO;
using SharpBoy.xdHelpers;
using SharpBoy.xdPlugins;
using WiimoteLib;

namespace SharpBoy.GBMachine
{
    public class Machine
    {
        ////////////////
        /// PUBLIC
        ////////////////

        public int ID;
        public int LinkedTo;
        /// <summary>
        /// Static, so all Machine instances share the bootstrap images; each constructor reloads
        /// them from CGB_ROM.bin and DMG_ROM.bin in the application folder.
        /// </summary>
        public static byte[] DMGBootstrapROM;
        public static byte[] CGBBootstrapROM;

        /// <summary>
        /// 4194304 Hz is the base CPU clock. A frame is CLOCKSPEED / VERTSYNC base-clock cycles at
        /// either speed, as CyclesInFrame counts them.
        /// </summary>
        public static int CLOCKSPEED = 4194304;
        /// <summary>
        /// With these values a frame is (int)(4194304 / 59.73f) = 70221 cycles, the budget Run
        /// compares CyclesInFrame against.
        /// </summary>
        public static float VERTSYNC = 59.73f;

        /// <summary>
        /// Not used.
        /// </summary>
        public static int CyclesToRun = 0;
        /// <summary>
        /// CyclesInFrame and CyclesInLine are zeroed by Run at the start of each frame and grow by
        /// CPU.CurrentCycle on every Step.
        /// </summary>
        public int CyclesInFrame;
        public int CyclesInLine;

        public int GBCSpeed;

        /// <summary>
        /// Indexed by a Keys value cast to ushort, as Run and ProcessInput do with the configured
        /// bindings.
        /// </summary>
        public bool[] KeysDown = new bool[256];
        /// <summary>
        /// Chosen by DetectSystem on each Reset; the constructor and Reset start it at false.
        /// </summary>
        public bool IsGBC;
        public bool GBonGBC;

        // Hardware Components
        public ROMHandler ROM;
        public Memory Memory;
        public GBZ80 CPU;
        public GBZ80Debug CPUDebug;
        public LCDC LCDC;
        public Timer Timer;
        public Serial Serial;
        public Interrupt Interrupt;
        public MBC MBC;
        public Graphics Gfx;
        public GBCamera Cam;
        public Audio Audio;
        
        /// <summary>
        /// Run only steps the CPU when Ready is true and neither Paused nor FocusPaused is set; the
        /// constructor, Reset and Shutdown all set it to false.
        /// </summary>
        public bool Ready;
        public bool Paused;
        /// <summary>
        /// Starts true in the constructor, so a new machine stays paused until this flag is
        /// cleared.
        /// </summary>
        public bool FocusPaused;
        /// <summary>
        /// Set by HandleBreakpoints, which also ends Run's frame loop partway through a frame;
        /// Reset clears it.
        /// </summary>
        public bool BreakPaused;

        /// <summary>
        /// True only when both bootstrap files loaded in the constructor.
        /// </summary>
        public bool BootstrapAvailable;
        public bool SpeedupToggle;
        public Settings Setup;

        /// <summary>
        /// Read by the constructor and written back by Shutdown, so settings changed at run time
        /// persist, including any the constructor forces off.
        /// </summary>
        private static string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "config.xml";

        /// <summary>
        /// Keyboard bindings for the Game Boy buttons, plus Speed, the key Run checks to skip the
        /// frame delay.
        /// </summary>
        public struct InputStruct
        {
            public Keys B,
                        A,
                        Start,
                        Select,
                        Up,
                        Down,
                        Left,
                        Right,
                        TiltUp,
                        TiltDown,
                        TiltLeft,
                        TiltRight,
                        Speed;
            public InputStruct(Keys _B,
                               Keys _A,
                               Keys _Start,
                               Keys _Select,
                               Keys _Up,
                               Keys _Down,
                               Keys _Left,
                               Keys _Right,
                               Keys _TiltUp,
                               Keys _TiltDown,
                               Keys _TiltLeft,
                               Keys _TiltRight,
                               Keys _Speed)
            {
                B = _B;
                A = _A;
                Start = _Start;
                Select = _Select;
                Up = _Up;
                Down = _Down;
                Left = _Left;
                Right = _Right;
                TiltUp = _TiltUp;
                TiltDown = _TiltDown;
                TiltLeft = _TiltLeft;
                TiltRight = _TiltRight;
                Speed = _Speed;
            }
        }

        /// <summary>
        /// All of these fields are saved to config.xml through ClassIO; none of the constructors
        /// assign RecentROMs, so a Settings built here leaves it null.
        /// </summary>
        public class Settings
        {
            public List<string> RecentROMs;
            public bool LimitFPS;
            /// <summary>
            /// -1 picks GB or GBC from bit 7 of ROM.SystemType, 0 forces GB and 1 requests GBC, as
            /// DetectSystem handles them.
            /// </summary>
            public int SystemType;
            public bool UseBootstrap;
            public bool FilteredRendering;
            /// <summary>
            /// When zero and the speed key is up, Run resets Gfx.ManualSkipFrame to 0 at each frame
            /// start.
            /// </summary>
            public int FrameSkip;
            public bool KeepAspectRatio;
            public bool FrameBlending;
            public bool UseWiimote;
            public float WiimoteSensitivity;
            public InputStruct Input;

            public Settings()
            {
            }

            public Settings(InputStruct _Input)
            {
                this.Input = _Input;
            }

            public Settings(bool _LimitFPS,
                            int _SystemType,
                            bool _UseBootstrap,
                            bool _FilteredRendering,
                            int _FrameSkip,
                            bool _KeepAspectRatio,
                            bool _FrameBlending,
                            bool _RealCamera,
                            bool _UseWiimote,
                            float _WiimoteSensitivity,
                            InputStruct _Input)
            {
                this.LimitFPS = _LimitFPS;
                this.SystemType = _SystemType;
                this.UseBootstrap = _UseBootstrap;
                this.FilteredRendering = _FilteredRendering;
                this.FrameSkip = _FrameSkip;
                this.KeepAspectRatio = _KeepAspectRatio;
                this.FrameBlending = _FrameBlending;
                this.UseWiimote = _UseWiimote;
                this.WiimoteSensitivity = _WiimoteSensitivity;
                this.Input = _Input;
            }
        }

        /// <summary>
        /// Scanned in list order by HandleBreakpoints, which stops at the first match.
        /// </summary>
        public List<Breakpoint> Breakpoints = new List<Breakpoint>();

        // Constructor
        public Machine(int ThisID, int ThisLinkTo)
        {
            try 
            { 
                // Only a missing file falls back to the defaults below; any other exception from
                // the import leaves the constructor.
                Setup = ClassIO.Import<Settings>(ConfigFile); 
            } 
            catch (FileNotFoundException e) 
            { 
                // After the file name is printed, defaults are used: the keyboard A key is Game
                // Boy B and S is A, Enter is Start, Space is Select, the arrows are the D-pad,
                // numpad 8, 2, 4 and 6 tilt, and Tab is the speed-up key. The system type is -1
                // for autodetect and the Wiimote is off.
                Console.WriteLine(e.FileName); 
                // The default configuration
                Setup = new Settings(true,
                        -1,
                        true,
                        true,
                        0,
                        true,
                        true,
                        true,
                        false,
                        1.0f,
                        new InputStruct(Keys.A,
                            Keys.S,
                            Keys.Enter,
                            Keys.Space,
                            Keys.Up,
                            Keys.Down,
                            Keys.Left,
                            Keys.Right,
                            Keys.NumPad8,
                            Keys.NumPad2,
                            Keys.NumPad4,
                            Keys.NumPad6,
                            Keys.Tab)
                        );
            }

            // Load bootstrapper ROM, if it exists
            try
            {
                // CGB_ROM.bin is read before DMG_ROM.bin, so if only the first exists its image is
                // kept while BootstrapAvailable still ends false.
                FileStream BootROM;
                BootROM = File.Open(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"CGB_ROM.bin", FileMode.Open);
                CGBBootstrapROM = new byte[BootROM.Length];
                BootROM.Read(CGBBootstrapROM, 0, (int)BootROM.Length);
                BootROM.Close();
                BootROM = File.Open(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"DMG_ROM.bin", FileMode.Open);
                DMGBootstrapROM = new byte[BootROM.Length];
                BootROM.Read(DMGBootstrapROM, 0, (int)BootROM.Length);
                BootROM.Close();
                BootstrapAvailable = true;
            }
            catch (FileNotFoundException e)
            { 
                Console.WriteLine(e.FileName);
                BootstrapAvailable = false;
                // Clearing UseBootstrap here also changes what Shutdown writes to config.xml, and
                // DetectSystem's GBC choice for ROMs without bit 7 set.
                Setup.UseBootstrap = false;
            }

            // Components are made only after Setup exists. Unlike Reset, the constructor also
            // creates ROM and CPUDebug, which Reset keeps, so a loaded ROM survives a reset.
            ID = ThisID;
            LinkedTo = ThisLinkTo;
            GBCSpeed = 0;
            IsGBC = false;
            GBonGBC = false;
            ROM = new ROMHandler(this);
            Memory = new Memory(this);
            CPU = new GBZ80(this);
            CPUDebug = new GBZ80Debug(this);
            LCDC = new LCDC(this);
            Timer = new Timer(this);
            Serial = new Serial(this);
            Interrupt = new Interrupt(this);
            MBC = new MBC(this);
            Gfx = new Graphics(this);
            Cam = new GBCamera(this);
            Audio = new Audio(this);
            Ready = false;
            Paused = false;
            FocusPaused = true;
            BreakPaused = false;

            if (Setup.UseWiimote)
            {
                // The setting takes Initialize's result, so a false return turns off Wiimote input
                // for ProcessInput and in the saved config.
                Setup.UseWiimote = WiimoteHandler.Initialize();
            }
        }

        /// <summary>
        /// BitSet[n] is 1 &lt;&lt; n and BitClear[n] is its complement within a byte, so Bit must
        /// be 0 to 7. SetBit on 0x10 with Bit 0 gives 0x11, and ClearBit on 0x11 with Bit 4 gives
        /// 0x01.
        /// </summary>
        public static byte[] BitSet = { 1, 2, 4, 8, 16, 32, 64, 128};
        public static byte[] BitClear = { 254, 253, 251, 247, 239, 223, 191, 127};

        public static void SetBit(ref byte Byte, int Bit)
        { Byte = (byte)(Byte | BitSet[Bit]); }
        public static void ClearBit(ref byte Byte, int Bit)
        { Byte = (byte)(Byte & BitClear[Bit]); }
        /// <summary>
        /// Any nonzero result of the mask counts as true.
        /// </summary>
        public static bool TestBit(byte Byte, int Bit)
        { return (Convert.ToBoolean(Byte & BitSet[Bit])); }

        // FRONTEND = CALLS FROM OUTSIDE
        public void Reset()
        {
            // Recreate all hardware components
            Ready = false;
            // ROM and CPUDebug are not recreated, so the loaded cartridge carries over while every
            // other component, the speed and the system flags start fresh.
            Memory = new Memory(this);
            CPU = new GBZ80(this);
            LCDC = new LCDC(this);
            Timer = new Timer(this);
            Serial = new Serial(this);
            Interrupt = new Interrupt(this);
            MBC = new MBC(this);
            Gfx = new Graphics(this);
            Cam = new GBCamera(this);
            Audio = new Audio(this);
            GBCSpeed = 0;
            IsGBC = false;
            GBonGBC = false;

            // Detect system
            DetectSystem();

            // These run after DetectSystem, so IsGBC is settled before the MBC, memory, CPU and
            // graphics reset.
            MBC.Initialize();
            Memory.Reset();
            CPU.Reset();
            Gfx.Reset();
            // Clearing BreakPaused lets the next Run step again after a breakpoint stopped the
            // machine.
            BreakPaused = false;
        }

        /// <summary>
        /// Bit 7 of ROM.SystemType marks a colour-capable ROM. Forcing GBC (1) on a ROM without
        /// that bit only holds when UseBootstrap is set; for example, SystemType 0x00 with
        /// UseBootstrap false falls back to GB. Setting values other than -1, 0 and 1 leave IsGBC
        /// unchanged.
        /// </summary>
        public void DetectSystem()
        {
            switch (Setup.SystemType)
            {
                // Autodetect
                case -1:
                    {
                        // Do autodetection
                        // If GBC, is anyway GBC!
                        if (Convert.ToBoolean(ROM.SystemType & 0x80))
                            IsGBC = true;
                        // Not GBC, no GBC flags, can only emulate GB
                        else
                            IsGBC = false;
                    }
                    break;
                // GB
                case 0:
                    IsGBC = false;
                    break;
                // GBC
                case 1:
                    {
                        IsGBC = true;
                        // Can only emulate GBC if ROM has special GB/GBC flags OR it has a bootstrapper ROM
                        if (!Convert.ToBoolean(ROM.SystemType & 0x80)
                            && !Setup.UseBootstrap)
                            IsGBC = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Static texture ids shared by all machines. Each texture is drawn as the current frame,
        /// used once more as the previous frame for blending, then deleted at the start of the call
        /// after that. An id of 0 fails GL.IsTexture, so the first frames skip the delete and the
        /// blend.
        /// </summary>
        static int TextureLast2 = 0,
            TextureLast = 0,
            TextureNow = 0;
        public void DrawScreen()
        {
            GL.ClearColor(Color.Black);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);

            if (GL.IsTexture(TextureLast2))
            {
                GL.DeleteTexture(TextureLast2);
            }

            GL.Enable(EnableCap.Texture2D);
            TextureNow = xdHelpers.OpenGL.GetTexture(Gfx.Pixels, 160, 144, Setup.FilteredRendering);
            GL.BindTexture(TextureTarget.Texture2D, TextureNow);
            // The quad spans the whole client area of glControl1, stretching the 160x144 image to
            // fit it.
            GL.Begin(BeginMode.Quads);
            GL.TexCoord2(0.0f, 0.0f); GL.Vertex2(0.0f, 0.0f);
            GL.TexCoord2(1.0f, 0.0f); GL.Vertex2(Program.MF.glControl1.ClientRectangle.Width, 0);
            GL.TexCoord2(1.0f, 1.0f); GL.Vertex2(Program.MF.glControl1.ClientRectangle.Width, Program.MF.glControl1.ClientRectangle.Height);
            GL.TexCoord2(0.0f, 1.0f); GL.Vertex2(0, Program.MF.glControl1.ClientRectangle.Height);
            GL.End();

            if (GL.IsTexture(TextureLast) && Setup.FrameBlending)
            {
                GL.BindTexture(TextureTarget.Texture2D, TextureLast);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
                // With 0.5 alpha and SrcAlpha/OneMinusSrcAlpha, each pixel ends as an even mix of
                // the previous and current frames.
                GL.Color4(1.0f, 1.0f, 1.0f, 0.5f);
                GL.Begin(BeginMode.Quads);
                GL.TexCoord2(0.0f, 0.0f); GL.Vertex2(0.0f, 0.0f);
                GL.TexCoord2(1.0f, 0.0f); GL.Vertex2(Program.MF.glControl1.ClientRectangle.Width, 0);
                GL.TexCoord2(1.0f, 1.0f); GL.Vertex2(Program.MF.glControl1.ClientRectangle.Width, Program.MF.glControl1.ClientRectangle.Height);
                GL.TexCoord2(0.0f, 1.0f); GL.Vertex2(0, Program.MF.glControl1.ClientRectangle.Height);
                GL.End();
                GL.Disable(EnableCap.Blend);
            }

            TextureLast2 = TextureLast;
            TextureLast = TextureNow;

            Program.MF.glControl1.SwapBuffers();
        }

        /// <summary>
        /// Busy-waits rather than sleeping; subtracting tick counts keeps the elapsed time correct
        /// across a wrap of Environment.TickCount.
        /// </summary>
        private void Delay(int DelayTime)
        {
            int StartTime = Environment.TickCount;
            do { }
            while ((Environment.TickCount - StartTime) < DelayTime);
        }

        // Run until next frame is ready
        public void Run()
        {
            // Not paused and the window has focus
            if (Ready && !Paused && !FocusPaused)
            {
                // Holding the Speed key skips both the FrameSkip reset and the frame delay below.
                SpeedupToggle = KeysDown[(ushort)Setup.Input.Speed];
                if (!SpeedupToggle)
                    if (Setup.FrameSkip == 0)
                        Gfx.ManualSkipFrame = 0;
                // Reset cycle count at current frame
                CyclesInFrame = 0;
                CyclesInLine = 0;
                // Loop until frame limit is reached OR a breakpoint hit
                while (CyclesInFrame < (int)(CLOCKSPEED / VERTSYNC) && !BreakPaused)
                {
                    Step();
                }
                // LimitFPS adds a fixed 10 ms wait per frame, not one derived from how long the
                // frame took.
                if (!SpeedupToggle)
                    if (Setup.LimitFPS)
                        Delay(10);

                // A breakpoint hit leaves its own status message, so neither branch overwrites it
                // while BreakPaused is set.
                if (!BreakPaused)
                    Program.MDbg.PrintStatusMessage("Running...");
            }
            else
            {
                if (!BreakPaused)
                    Program.MDbg.PrintStatusMessage("Paused");
            }
        }

        /// <summary>
        /// Each call runs one CPU.Process and then feeds its cycle count to the rest: Timer and
        /// Serial get CPU.RealCycle, while LCDC, graphics, audio, interrupts and the frame counters
        /// get CPU.CurrentCycle. Interrupt.Process comes after Timer.Process, which can call
        /// Interrupt.Request on overflow.
        /// </summary>
        public void Step()
        {
            CPUDebug.SimpleDebugPrint();
            CPU.Process();
            Timer.Process(CPU.RealCycle);
            LCDC.Process(CPU.CurrentCycle);
            Serial.Process(CPU.RealCycle);
            Gfx.Process(CPU.CurrentCycle);
            Audio.Process(CPU.CurrentCycle);
            Interrupt.Process(CPU.CurrentCycle);
            CyclesInFrame += CPU.CurrentCycle;
            CyclesInLine += CPU.CurrentCycle;
        }

        /// <summary>
        /// This method only sets bits in CPU.PadData: the low nibble holds Start 0x08, Select 0x04,
        /// B 0x02 and A 0x01, and the high nibble holds Down 0x80, Up 0x40, Left 0x20 and Right
        /// 0x10.
        /// </summary>
        public void ProcessInput()
        {
            if (!Setup.UseWiimote)
            {
                if (KeysDown[(ushort)Setup.Input.Start])
                    CPU.PadData |= 0x08;
                if (KeysDown[(ushort)Setup.Input.Select])
                    CPU.PadData |= 0x04;
                if (KeysDown[(ushort)Setup.Input.B])
                    CPU.PadData |= 0x02;
                if (KeysDown[(ushort)Setup.Input.A])
                    CPU.PadData |= 0x01;
                if (KeysDown[(ushort)Setup.Input.Down])
                    CPU.PadData |= 0x80;
                if (KeysDown[(ushort)Setup.Input.Up])
                    CPU.PadData |= 0x40;
                if (KeysDown[(ushort)Setup.Input.Left])
                    CPU.PadData |= 0x20;
                if (KeysDown[(ushort)Setup.Input.Right])
                    CPU.PadData |= 0x10;
            }

            else
            {
                // With the Wiimote, Plus and Minus are Start and Select, One and Two are B and A,
                // and the pad directions are turned: Left sets Down, Right sets Up, Up sets Left
                // and Down sets Right.
                if (WiimoteHandler.WMState.ButtonState.Plus)
                    CPU.PadData |= 0x08;
                if (WiimoteHandler.WMState.ButtonState.Minus)
                    CPU.PadData |= 0x04;
                if (WiimoteHandler.WMState.ButtonState.One)
                    CPU.PadData |= 0x02;
                if (WiimoteHandler.WMState.ButtonState.Two)
                    CPU.PadData |= 0x01;
                if (WiimoteHandler.WMState.ButtonState.Left)
                    CPU.PadData |= 0x80;
                if (WiimoteHandler.WMState.ButtonState.Right)
                    CPU.PadData |= 0x40;
                if (WiimoteHandler.WMState.ButtonState.Up)
                    CPU.PadData |= 0x20;
                if (WiimoteHandler.WMState.ButtonState.Down)
                    CPU.PadData |= 0x10;
            }
        }

        /// <summary>
        /// The name is the ROM file name up to its last '.', plus ".screenshot{n}.png", where n is
        /// the first number with no existing file; with screenshot0 and screenshot1 present, the
        /// next is screenshot2.
        /// </summary>
        public void TakeScreenshot()
        {
            if (!Directory.Exists(Program.ScreenshotPath))
                Directory.CreateDirectory(Program.ScreenshotPath);
            int number = 0;
            string ScreenshotName = Program.ScreenshotPath +
                                    ROM.ROMFilename.Substring(0, ROM.ROMFilename.LastIndexOf('.')) +
                                    ".screenshot{0}.png";

            while (File.Exists(String.Format(ScreenshotName, number)))
                number++;
            unsafe
            {
                // Gfx.Pixels is pinned and wrapped as a 160x144 32bpp ARGB bitmap with a 640-byte
                // stride, then saved before the fixed block ends and unpins it.
                fixed (byte* bytePointer = Gfx.Pixels)
                using (Bitmap Img = new Bitmap(160, 144, 160 * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, (IntPtr)bytePointer))
                    Img.Save(String.Format(ScreenshotName, number), System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void SaveState(int Number)
        {
        }

        public void LoadState(int Number)
        {
        }

        /// <summary>
        /// Ready goes false first so Run stops stepping; then cartridge RAM and the current
        /// settings are written out.
        /// </summary>
        public void Shutdown()
        {
            Ready = false;
            MBC.SaveMBCRAM();
            ClassIO.Export<Settings>(Setup, ConfigFile);
        }

        /// <summary>
        /// Type 0 is a read, 1 a write and 2 execution. A breakpoint matches when every bank it
        /// names equals the active bank, and -1 matches any bank.
        /// </summary>
        public void HandleBreakpoints(ushort Address, int Type)
        {
            // Breakpoints are checked in list order, and the first one whose access flag, address,
            // active state and all four banks match ends the scan through the goto. Any Type
            // outside 0 to 2 matches nothing. For example, a breakpoint from "x,4123,1f" fires on
            // execution at 0x4123 only while MBC.ActiveROM is 0x1F.
            string Status = null;
            foreach (Breakpoint thisbreak in Breakpoints)
            {
                switch (Type)
                {
                    case 0:
                    case 1:
                    case 2:
                        if ((Type == 0 ? thisbreak.OnRead : Type == 1 ? thisbreak.OnWrite : thisbreak.OnExec) && thisbreak.Address == Address && thisbreak.IsActive)
                        {
                            if (thisbreak.ROMBank == -1 || (thisbreak.ROMBank == MBC.ActiveROM))
                            {
                                if (thisbreak.RAMBank == -1 || (thisbreak.RAMBank == MBC.ActiveRAM))
                                {
                                    if (thisbreak.VRAMBank == -1 || (thisbreak.VRAMBank == Gfx.ActiveVRAM))
                                    {
                                        if (thisbreak.WRAMBank == -1 || (thisbreak.WRAMBank == Memory.ActiveWRAM))
                                        {
                                            // All conditions met, break here
                                            Status = "Break on " + new[] { "read", "write", "execution" }[Type] + ", " + thisbreak.Display + "!";
                                            goto Break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            return;
        Break:
            BreakPaused = true;
            Program.ShowDebugger();
            Program.MDbg.PrintStatusMessage(Status);
            Program.MF.UpdateGUI();
        }
    }

    /// <summary>
    /// Definition keeps the text the breakpoint was typed as, for reloading into the editor, and
    /// Display is a region label built by the constructor. Bank fields of -1 match any bank in
    /// HandleBreakpoints; the parameterless constructor leaves IsActive false and all banks at -1.
    /// </summary>
    public class Breakpoint
    {
        public bool IsActive;
        public ushort Address;
        public bool OnRead;
        public bool OnWrite;
        public bool OnExec;
        public int ROMBank = -1;
        public int RAMBank = -1;
        public int WRAMBank = -1;
        public int VRAMBank = -1;
        public string Definition = String.Empty;
        public string Display = String.Empty;

        public Breakpoint() { }

        /// <summary>
        /// Short form with every bank set to -1.
        /// </summary>
        public Breakpoint(ushort _address,
                          bool _onread,
                          bool _onwrite,
                          bool _onexec,
                          string _def)
            : this(_address, -1, -1, -1, -1, _onread, _onwrite, _onexec, _def) { }

        public Breakpoint(ushort _address,
                          int _rombank,
                          int _rambank,
                          int _wrambank,
                          int _vrambank,
                          bool _onread,
                          bool _onwrite,
                          bool _onexec,
                          string _def)
        {
            IsActive = true;
            Address = _address;
            ROMBank = _rombank;
            RAMBank = _rambank;
            WRAMBank = _wrambank;
            VRAMBank = _vrambank;
            OnRead = _onread;
            OnWrite = _onwrite;
            OnExec = _onexec;
            Definition = _def;
            Display = String.Empty;
            // The label gets a region prefix, with the bank in hex where one applies and * or **
            // when any bank matches, then the address as four hex digits: 0x4123 with no bank
            // gives "ROM**:4123", and 0xFF44 gives "I/O:  FF44". Addresses in 0xFEA0–0xFEFF and
            // 0xFF70–0xFF7F get no prefix, so 0xFEA5 shows just "FEA5".
            if (_address >= 0x0000 && _address < 0x4000)
                Display = "ROM00:";
            else if (_address >= 0x4000 && _address < 0x8000)
                Display = "ROM" + ((_rombank == -1) ? "**" : _rombank.ToString("X2")) + ":";
            else if (_address >= 0x8000 && _address < 0xA000)
                Display = "VRAM" + ((_vrambank == -1) ? "*" : _vrambank.ToString("X1")) + ":";
            else if (_address >= 0xA000 && _address < 0xC000)
                Display = "EXT" + ((_rambank == -1) ? "**" : _rambank.ToString("X2")) + ":";
            else if (_address >= 0xC000 && _address < 0xD000)
                Display = "WRAM0:";
            else if (_address >= 0xD000 && _address < 0xE000)
                Display = "WRAM" + ((_wrambank == -1) ? "*" : _wrambank.ToString("X1")) + ":";
            else if (_address >= 0xE000 && _address < 0xFE00)
                Display = "ECHO: ";
            else if (_address >= 0xFE00 && _address < 0xFEA0)
                Display = "OAM:  ";
            else if ((_address >= 0xFF00 && _address < 0xFF70) || _address == 0xFFFF)
                Display = "I/O:  ";
            else if (_address >= 0xFF80 && _address < 0xFFFF)
                Display = "HRAM: ";
            Display += _address.ToString("X4");
        }
    }
}
