/*
 * The main window of the emulator: it builds an OpenGL surface, passes menu clicks, keys, focus
 * changes and file drops on to the shared Program.GB machine, and copies the machine's settings
 * back into menu check marks. Loading a ROM from the Open dialog, the recent list or a drop
 * follows one pattern: if the machine was ready, save its cartridge RAM and clear Ready, call
 * DoLoadROM, then restore Ready. UpdateGUI is where the frame skip, pause and system type marks
 * and the Recent ROMs submenu are rebuilt, so handlers that change those settings call it
 * afterwards. FirstInitMachine copies stored setup values into the check boxes once.
 */
using System;
using System.IO;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using SharpBoy.xdHelpers;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using System.Drawing;

namespace SharpBoy
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            // InitializeComponent must run first because it creates the menu and status strips
            // that ResizeScreen later measures.
            InitializeComponent();
			
			// Initialize OpenGL Surface
			glControl1 = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(32), 24, 8, 4));
			// The GL control is created here rather than in the designer code, asking for 32-bit
			// color, a 24-bit depth buffer, an 8-bit stencil buffer and 4 samples.
			this.glControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.glControl1.BackColor = System.Drawing.Color.Black;
			this.glControl1.Location = new System.Drawing.Point(3, 3);
			this.glControl1.Name = "glControl1";
			this.glControl1.Size = new System.Drawing.Size(160, 144);
			this.glControl1.TabIndex = 1;
			this.glControl1.TabStop = false;
			this.glControl1.VSync = false;
			this.glControl1.AllowDrop = true;
			this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
			this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
			// Key events are wired only to the GL control, so game keys reach the machine while
			// that control has focus; the focus handlers are shared with the form.
			this.glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.glControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
			this.glControl1.GotFocus += new System.EventHandler(this.MainForm_GotFocus);
			this.glControl1.LostFocus += new System.EventHandler(this.MainForm_LostFocus);
			this.glControl1.DoubleClick += new System.EventHandler(this.glControl1_DoubleClick);
			this.glControl1.DragEnter += new DragEventHandler(this.glControl1_DragEnter);
			this.glControl1.DragDrop += new DragEventHandler(this.glControl1_DragDrop);
			
			this.Controls.Add(this.glControl1);
        }

        // PREVENT PROCESSDIALOGKEY
        protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
        {
            // Returning false without calling the base lets keys such as arrows, Tab and Enter go
            // on to KeyDown instead of being used for dialog navigation.
            return false;
        }

        // MAIN GLCONTROL1 EVENTS
        private void glControl1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Paint can arrive before Program has finished setting up the machine.
            if (!Program.Initialized) return;

            // The screen is cleared and redrawn here only while the machine is not ready or is
            // paused by the user or by lost focus; otherwise Paint only swaps buffers.
            if (!Program.GB.Ready || Program.GB.Paused || Program.GB.FocusPaused)
            {
                // Clear the Screen
                GL.ClearColor(System.Drawing.Color.Black);
                GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
                Program.GB.DrawScreen();
            }
			glControl1.SwapBuffers();
        }
        private void glControl1_Resize(object sender, System.EventArgs e)
        {
            ResizeScreen(this.glControl1.Width, this.glControl1.Height);
			
            // The projection is rebuilt for the new size and the current aspect-ratio setting,
            // then the screen is drawn at once and Invalidate queues a Paint that swaps the
            // buffers.
            xdHelpers.OpenGL.Set2DRendering(this.glControl1.Width, this.glControl1.Height, Program.GB.Setup.KeepAspectRatio);
			
			Program.GB.DrawScreen();
			this.glControl1.Invalidate();
        }
        private void glControl1_DoubleClick(object sender, System.EventArgs e)
        {
            
            // Toggles between maximized and normal on each double click.
            if (Program.MF.WindowState == FormWindowState.Maximized)
            {
                Program.MF.WindowState = FormWindowState.Normal;
            }
            else
            {
                Program.MF.WindowState = FormWindowState.Maximized;
            }

        }
        private void glControl1_DragEnter(object sender, DragEventArgs e)
        {
        	// Only file drops are accepted; any other data leaves Effect at None, which refuses
        	// the drop.
        	if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
                e.Effect = DragDropEffects.All;
        }
        private void glControl1_DragDrop(object sender, DragEventArgs e)
        {
            bool gbWasReady = Program.GB.Ready;
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (gbWasReady)
            {
                Program.GB.MBC.SaveMBCRAM();
                Program.GB.Ready = false;
            }
            // Only the first dropped file is loaded.
            DoLoadROM(s[0]);
            if (gbWasReady)
                Program.GB.Ready = gbWasReady;
        }
        public void UpdateGUI()
        {
        	// Each frame-skip item holds its number as a string Tag from "0" to "9"; separators
        	// are skipped, and only the item whose tag equals Setup.FrameSkip is checked, so
        	// FrameSkip 3 checks "&3" alone, and a value outside 0-9 checks none.
        	foreach (object m in this.frameskipToolStripMenuItem.DropDownItems) {
				if (m is ToolStripSeparator) continue;

				if (m is ToolStripMenuItem) {
					int newFS = int.Parse((m as ToolStripMenuItem).Tag.ToString());
					
					if (newFS == Program.GB.Setup.FrameSkip) {
						(m as ToolStripMenuItem).Checked = true;
					} else {
						(m as ToolStripMenuItem).Checked = false;
					}
				}
				
			}
			
			// The pause mark shows either a user pause or a break pause.
			if (Program.GB.BreakPaused || Program.GB.Paused) {
				this.pauseToolStripMenuItem.Checked = true;
			} else {
				this.pauseToolStripMenuItem.Checked = false;
			}
			
			// SystemType -1 means auto-detect, 0 forces the original GB and 1 forces GBC; any
			// other value leaves the three marks as they were.
			switch (Program.GB.Setup.SystemType) {
				case -1:
					this.autoDetectSystemToolStripMenuItem.Checked = true;
					this.forceoriginalGBToolStripMenuItem.Checked = false;
					this.forceGBCToolStripMenuItem.Checked = false;
					break;
				case 0:
					this.autoDetectSystemToolStripMenuItem.Checked = false;
					this.forceoriginalGBToolStripMenuItem.Checked = true;
					this.forceGBCToolStripMenuItem.Checked = false;
					break;
				case 1:
					this.autoDetectSystemToolStripMenuItem.Checked = false;
					this.forceoriginalGBToolStripMenuItem.Checked = false;
					this.forceGBCToolStripMenuItem.Checked = true;
					break;
			}

			if (Program.GB.Setup.RecentROMs == null || Program.GB.Setup.RecentROMs.Count == 0) {
				this.recentROMsToolStripMenuItem.Enabled = false;
			} else {
				this.recentROMsToolStripMenuItem.Enabled = true;
				// The submenu is rebuilt on every call; the "-" text makes the collection add a
				// separator under the Reset List entry.
				this.recentROMsToolStripMenuItem.DropDownItems.Clear();

				var t = new ToolStripMenuItem("&Reset List");
				t.Click += recentROMsClear_Click;
				this.recentROMsToolStripMenuItem.DropDownItems.Add(t);
				this.recentROMsToolStripMenuItem.DropDownItems.Add("-");
                // Duplicates are removed keeping first occurrences, and the list itself is
                // replaced, so the index stored in each Tag below matches the stored list; the
                // third path gets Tag 2.
                Program.GB.Setup.RecentROMs = Program.GB.Setup.RecentROMs.Distinct().ToList();
				for (int n = 0; n < Program.GB.Setup.RecentROMs.Count; n++) {
					t = new ToolStripMenuItem((Program.GB.Setup.RecentROMs[n]));
					t.Tag = n;
					t.Click += recentROMsMenuItems_Click;
					this.recentROMsToolStripMenuItem.DropDownItems.Add(t);
				}
			}
        }
        private void recentROMsClear_Click(object sender, EventArgs e)
        {
        	// After clearing, UpdateGUI sees a count of zero and disables the submenu.
        	Program.GB.Setup.RecentROMs.Clear();
        	UpdateGUI();
        }
        private void recentROMsMenuItems_Click(object sender, EventArgs e)
        {
           
            // The Tag holds the item's index into RecentROMs, set in UpdateGUI.
            int sIndex = System.Convert.ToInt32((sender as ToolStripMenuItem).Tag);
            string filename = Program.GB.Setup.RecentROMs[sIndex];

            bool gbWasReady = Program.GB.Ready;

            if (gbWasReady)
            {
                Program.GB.MBC.SaveMBCRAM();
                Program.GB.Ready = false;
            }
            DoLoadROM(filename);
            if (gbWasReady)
                Program.GB.Ready = gbWasReady;
        }
        public void DoLoadROM(string Filename)
        {
            // A path that does not exist does nothing at all: no status text and no UpdateGUI
            // call.
            if (File.Exists(Filename) && !string.IsNullOrEmpty(Filename))
            {
                Program.GB.DetectSystem();
                Program.GB.ROM.Load(Filename);
            
                // The following steps run only on a successful load: cartridge RAM is read in, the
                // Machine and Debug menus and Screenshot, which start disabled, are enabled, and
                // the GL control takes focus so keys reach the machine.
                if (Program.GB.ROM.Loaded)
                {
                    Program.GB.MBC.LoadMBCRAM();
                    toolStripStatusLabel1.Text = "Running '" + Program.GB.ROM.GameTitle + "'...";
                    this.machineToolStripMenuItem.Enabled = true;
                    this.debugToolStripMenuItem.Enabled = true;
                    this.screenshotToolStripMenuItem.Enabled = true;
                    this.glControl1.Focus();
                    Program.AddMessage("Emulation started!", Color.Green);
                }
    	        // Runs whether or not the ROM loaded, as long as the file exists.
    	        this.UpdateGUI();
            }
        }

        public void FirstInitMachine()
        {
            Program.GB.Gfx.Reset();
            
            // Opcode logging follows the menu mark, which starts unchecked.
            Program.GB.CPUDebug.LogEnabled = this.opcodeLogToolStripMenuItem.Checked;
            this.fPSLimitToolStripMenuItem.Checked = Program.GB.Setup.LimitFPS;
            this.useDMGBootstrapToolStripMenuItem.Checked = Program.GB.Setup.UseBootstrap;
            this.filterVideoToolStripMenuItem.Checked = Program.GB.Setup.FilteredRendering;
            this.keepAspectRatioToolStripMenuItem.Checked = Program.GB.Setup.KeepAspectRatio;
            this.frameBlendingToolStripMenuItem.Checked = Program.GB.Setup.FrameBlending;

            // With no bootstrap available the option is disabled; nothing in this form enables it
            // again.
            if (!Program.GB.BootstrapAvailable)
                this.useDMGBootstrapToolStripMenuItem.Enabled = false;
            
            this.UpdateGUI();
        }

        // FORM EVENTS
        private void MainForm_Resize(object sender, System.EventArgs e)
        {
            if (!Program.Initialized) return;
            ResizeScreen(this.glControl1.Width, this.glControl1.Height);
        }

        private void MainForm_GotFocus(object sender, EventArgs e)
        {
            Program.GB.FocusPaused = false;
        }
        private void MainForm_LostFocus(object sender, EventArgs e)
        {
            // Losing focus pauses the machine and clears every key state, so a key held when focus
            // leaves does not stay pressed.
            Program.GB.FocusPaused = true;
            Array.Clear(Program.GB.KeysDown, 0, Program.GB.KeysDown.Length);
        }
        private void MainForm_FormClosing(object sender, EventArgs e)
        {
            Program.GB.Shutdown();
        }
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Program.GB.Ready)
                return;

            // KeysDown is indexed by the Windows key code; key events are ignored while the
            // machine is not ready.
            Program.GB.KeysDown[e.KeyValue] = true;
        }
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (!Program.GB.Ready)
                return;

            Program.GB.KeysDown[e.KeyValue] = false;
        }

        // FORM MENU CLICKS
        private void openROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool gbWasReady = Program.GB.Ready;

            if (gbWasReady)
            {
                Program.GB.MBC.SaveMBCRAM();
                Program.GB.Ready = false;
            }

            // The dialog starts on the most recent ROM, the first entry of the list.
            if (Program.GB.Setup.RecentROMs != null && Program.GB.Setup.RecentROMs.Count > 0)
                openFileDialog1.FileName = Program.GB.Setup.RecentROMs[0];
            
            openFileDialog1.Filter = "All supported files (*.gb; *.gbc; *.zip)|*.gb; *.gbc; *.zip|Game Boy ROMs (*.gb; *.gbc)|*.gb; *.gbc|ZIP archives (*.zip)|*.zip|All files (*.*)|*.*";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                DoLoadROM(openFileDialog1.FileName);
            }

            // Ready is restored whether or not a file was chosen.
            if (gbWasReady)
            {
                Program.GB.Ready = gbWasReady;
            }
        }
        
        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked before Click fires, so this is the new
            // state; a break pause is cleared either way.
            Program.GB.Paused = pauseToolStripMenuItem.Checked;
            Program.GB.BreakPaused = false;
        }
        
        private void opcodeLogToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.GB.CPUDebug.LogEnabled = this.opcodeLogToolStripMenuItem.Checked;
		}
		
		private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cartridge RAM is written out before Reset and read back after it, and Ready is
            // forced true even if it was false before.
            Program.GB.MBC.SaveMBCRAM();
            Program.GB.Reset();
            Program.GB.Ready = true;
            Program.GB.MBC.LoadMBCRAM();
        }
		
		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
		
		void MainForm_Load(object sender, EventArgs e)
        {
            // The window opens at twice the native size.
            ResizeScreen(320, 288);
        }
		/// <summary>
		/// The anchors are set to Top and Left while the form's client size changes, so the control
		/// keeps its size, then set back to all four sides so later window resizing stretches it.
		/// The loop runs twice because the second pass sizes the form using the Left and Top set in
		/// the first. With the designer heights of 22 for the menu and 18 for the status strip,
		/// 320x288 and ID 0: pass one gives 323x309 from the constructor's offset of 3, then Left 0
		/// and Top 22; pass two gives 320x328.
		/// </summary>
		private void ResizeScreen(int Width, int Height)
        {
            // keep horizontal aligned to left
            // keep bottom aligned to bottom of form
            // keep width sane
            for (int n = 0; n < 2; n++)
            {
                glControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                glControl1.ClientSize = new System.Drawing.Size(Width, Height);
                this.ClientSize = new System.Drawing.Size(glControl1.Size.Width + glControl1.Left, glControl1.Height + glControl1.Top + statusStrip1.Height);
                // Left is the control width times Program.GB.ID, so ID 0 stays at the left edge.
                glControl1.Left = glControl1.Width * Program.GB.ID;
                glControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                glControl1.Top = menuStrip1.Height;
            }
            glControl1.Invalidate();
        }
        private void size1xToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// 160x144 is the native size; the 2x and 3x items use whole multiples of it.
			ResizeScreen(160, 144);
        }
        private void size2xToolStripMenuItem_Click(object sender, EventArgs e)
        {
		    ResizeScreen(320, 288);
        }
        private void size3xToolStripMenuItem_Click(object sender, EventArgs e)
        {
		    ResizeScreen(480, 432);
        }
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// The build time shown is the last write time of the executing assembly file.
			DateTime BuildTime = new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
			
            MessageBox.Show(Program.ApplicationTitle + " - A Game Boy Emulator in C#\n\n" +
                "Build " + BuildTime.ToString(CultureInfo.InvariantCulture) + "\n\n" +
                "Written February to " + DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture) + " 2011 by Jordan Sample\n",
                "About", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void useDMGBootstrapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.UseBootstrap = useDMGBootstrapToolStripMenuItem.Checked;
            // Besides the stored setting, the CPU's BootstrapRunning flag is set straight from the
            // mark.
            Program.GB.CPU.BootstrapRunning = useDMGBootstrapToolStripMenuItem.Checked;
        }
        private void machineDebuggerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.ShowDebugger();
        }
		private void messageLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	// only permit 1 instance per Game Boy instance
			if (Program.MLog == null || Program.MLog.IsDisposed) {
				// One log window is reused and recreated only after it has been closed and
				// disposed; its InstanceRef is pointed at this form every time.
				Program.MLog = new MessageLog();
        	}
        	// note the instance of the calling form
        	Program.MLog.InstanceRef = this;
        	Program.MLog.Show();
        }

        private void autoDetectSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
			Program.GB.Setup.SystemType = -1;
        	UpdateGUI();
        }
        
        private void n0SaveStateToolStripMenuItem_Click(object sender, EventArgs e)
        {
			Program.GB.SaveState(0);
        }
		

        private void screenshotToolStripMenuItem_Click(object sender, EventArgs e)
        {
			Program.GB.TakeScreenshot();
        }

        private void fPSLimitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.LimitFPS = this.fPSLimitToolStripMenuItem.Checked;
        }
        private void changeControlsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // only permit 1 instance per Game Boy instance
			if (Program.CS == null || Program.CS.IsDisposed) {
				Program.CS = new ControlSetup(Program.GB);
        	}
        	// note the instance of the calling form
            Program.CS.InstanceRef = this;
            // Unlike the message log, the control setup window is shown modally.
            Program.CS.ShowDialog();
        }

        private void forceoriginalGBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.SystemType = 0;
            UpdateGUI();
        }
        private void forceGBCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.SystemType = 1;
            UpdateGUI();
        }
        private void filterVideoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.FilteredRendering = this.filterVideoToolStripMenuItem.Checked;
        }
        private void keepAspectRatioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.GB.Setup.KeepAspectRatio = this.keepAspectRatioToolStripMenuItem.Checked;
            // Running the resize handler applies the new aspect-ratio rule to the projection at
            // once.
            this.glControl1_Resize(this.glControl1, EventArgs.Empty);
        }
        private void frameBlendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
        	Program.GB.Setup.FrameBlending = this.frameBlendingToolStripMenuItem.Checked;
        }

        private void fS0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// This handler is shared by all ten frame-skip items; the clicked item's Tag gives the
			// value.
			Program.GB.Setup.FrameSkip = int.Parse((sender as ToolStripMenuItem).Tag.ToString());
			UpdateGUI();
        }
    }
}
