using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SharpBoy.GBMachine;

namespace SharpBoy
{
    /// <summary>
    /// The start: one machine, its main window and its debugger, and the loop that runs them.
    /// </summary>
    public static class Program
    {
        public static Machine GB;
        public static MainForm MF;
        public static MachineDebug MDbg;
        public static MessageLog MLog;
        public static ControlSetup CS;
        public static BPManager BP;
        public static bool Initialized;
        public static List<MessagesStruct> Messages = new List<MessagesStruct>();

        public static string ApplicationTitle = typeof(Program).Assembly.GetName().Name;

        // Folders beside the program, ending in a separator: the file name is appended directly
        public static string SavePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Saves") + Path.DirectorySeparatorChar;
        public static string ScreenshotPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Screenshots") + Path.DirectorySeparatorChar;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Start();
            while (MF.Created)
            {
                GB.Run();
                MDbg.UpdateMachineDebugger(false);
                Application.DoEvents();
                // Nothing runs while paused, so the loop gives the processor back
                if (!GB.Ready || GB.Paused || GB.FocusPaused || GB.BreakPaused)
                    System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Creates the machine, the main window and the debugger, and shows the window.
        /// </summary>
        public static void Start()
        {
            GB = new Machine(0, -1);
            MF = new MainForm();
            MF.Text = ApplicationTitle;
            MDbg = new MachineDebug(GB);
            MF.Show();
            MF.FirstInitMachine();
            Initialized = true;
        }

        public static void AddMessage(string Text)
        {
            AddMessage(Text, SystemColors.WindowText);
        }

        public static void AddMessage(string Text, Color ForeColor)
        {
            MessagesStruct Message;
            Message.Timestamp = DateTime.Now;
            Message.Text = Text;
            Message.ForeColor = ForeColor;
            Messages.Add(Message);
            if (MLog != null && !MLog.IsDisposed)
                MLog.MessageLogAdd(Messages.Count - 1);
        }

        public static void ShowDebugger()
        {
            if (MDbg == null || MDbg.IsDisposed)
                MDbg = new MachineDebug(GB);
            MDbg.InstanceRef = MF;
            MDbg.Show();
            MDbg.UpdateMachineDebugger(true);
        }
    }
}
