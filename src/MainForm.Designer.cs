using System.Windows.Forms;

namespace SharpBoy
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openROMToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem videoSizeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem size1xToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem size2xToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem size3xToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripMenuItem useDMGBootstrapToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoDetectSystemToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadStateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveStateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem n0LoadStateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem n0SaveStateToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem screenshotToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;		
		private System.Windows.Forms.ToolStripMenuItem machineToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem messageLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem machineDebuggerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem opcodeLogToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fPSLimitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem changeControlsToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem systemTypeToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem forceoriginalGBToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem forceGBCToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		public OpenTK.GLControl glControl1;
		private System.Windows.Forms.ToolStripMenuItem filterVideoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem recentROMsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem frameskipToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS0ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS3ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS4ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS5ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS6ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS7ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS8ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fS9ToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem keepAspectRatioToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem frameBlendingToolStripMenuItem;
		

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        	this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        	this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        	this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.openROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.recentROMsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        	this.loadStateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.n0LoadStateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.saveStateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.n0SaveStateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        	this.screenshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        	this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.machineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.messageLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.machineDebuggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.opcodeLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.changeControlsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        	this.systemTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.autoDetectSystemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
        	this.forceoriginalGBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.forceGBCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.useDMGBootstrapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
        	this.videoSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.size1xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.size2xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.size3xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.filterVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.keepAspectRatioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.frameBlendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
        	this.fPSLimitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.frameskipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
        	this.fS1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS6ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS7ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS8ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.fS9ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        	this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
        	this.menuStrip1.SuspendLayout();
        	this.statusStrip1.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// menuStrip1
        	// 
        	this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.machineToolStripMenuItem,
            this.debugToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
        	this.menuStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        	this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        	this.menuStrip1.Name = "menuStrip1";
        	this.menuStrip1.Padding = new System.Windows.Forms.Padding(6, 2, 0, 3);
        	this.menuStrip1.Size = new System.Drawing.Size(342, 22);
        	this.menuStrip1.TabIndex = 14;
        	this.menuStrip1.Text = "menuStrip1";
        	// 
        	// fileToolStripMenuItem
        	// 
        	this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openROMToolStripMenuItem,
            this.recentROMsToolStripMenuItem,
            this.toolStripSeparator3,
            this.loadStateToolStripMenuItem,
            this.saveStateToolStripMenuItem,
            this.toolStripSeparator2,
            this.screenshotToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
        	this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        	this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 17);
        	this.fileToolStripMenuItem.Text = "&File";
        	// 
        	// openROMToolStripMenuItem
        	// 
        	this.openROMToolStripMenuItem.Name = "openROMToolStripMenuItem";
        	this.openROMToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
        	this.openROMToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.openROMToolStripMenuItem.Text = "&Open ROM";
        	this.openROMToolStripMenuItem.Click += new System.EventHandler(this.openROMToolStripMenuItem_Click);
        	// 
        	// recentROMsToolStripMenuItem
        	// 
        	this.recentROMsToolStripMenuItem.Name = "recentROMsToolStripMenuItem";
        	this.recentROMsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.recentROMsToolStripMenuItem.Text = "&Recent ROMs...";
        	// 
        	// toolStripSeparator3
        	// 
        	this.toolStripSeparator3.Name = "toolStripSeparator3";
        	this.toolStripSeparator3.Size = new System.Drawing.Size(166, 6);
        	// 
        	// loadStateToolStripMenuItem
        	// 
        	this.loadStateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.n0LoadStateToolStripMenuItem});
        	this.loadStateToolStripMenuItem.Name = "loadStateToolStripMenuItem";
        	this.loadStateToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.loadStateToolStripMenuItem.Text = "&Load State";
        	this.loadStateToolStripMenuItem.Visible = false;
        	// 
        	// n0LoadStateToolStripMenuItem
        	// 
        	this.n0LoadStateToolStripMenuItem.Name = "n0LoadStateToolStripMenuItem";
        	this.n0LoadStateToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
        	this.n0LoadStateToolStripMenuItem.Text = "N0 Load State";
        	// 
        	// saveStateToolStripMenuItem
        	// 
        	this.saveStateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.n0SaveStateToolStripMenuItem});
        	this.saveStateToolStripMenuItem.Name = "saveStateToolStripMenuItem";
        	this.saveStateToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.saveStateToolStripMenuItem.Text = "&Save State";
        	this.saveStateToolStripMenuItem.Visible = false;
        	// 
        	// n0SaveStateToolStripMenuItem
        	// 
        	this.n0SaveStateToolStripMenuItem.Name = "n0SaveStateToolStripMenuItem";
        	this.n0SaveStateToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
        	this.n0SaveStateToolStripMenuItem.Text = "N0 Save State";
        	this.n0SaveStateToolStripMenuItem.Click += new System.EventHandler(this.n0SaveStateToolStripMenuItem_Click);
        	// 
        	// toolStripSeparator2
        	// 
        	this.toolStripSeparator2.Name = "toolStripSeparator2";
        	this.toolStripSeparator2.Size = new System.Drawing.Size(166, 6);
        	this.toolStripSeparator2.Visible = false;
        	// 
        	// screenshotToolStripMenuItem
        	// 
        	this.screenshotToolStripMenuItem.Enabled = false;
        	this.screenshotToolStripMenuItem.Name = "screenshotToolStripMenuItem";
        	this.screenshotToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.screenshotToolStripMenuItem.Text = "&Screenshot";
        	this.screenshotToolStripMenuItem.Click += new System.EventHandler(this.screenshotToolStripMenuItem_Click);
        	// 
        	// toolStripSeparator1
        	// 
        	this.toolStripSeparator1.Name = "toolStripSeparator1";
        	this.toolStripSeparator1.Size = new System.Drawing.Size(166, 6);
        	// 
        	// exitToolStripMenuItem
        	// 
        	this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        	this.exitToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
        	this.exitToolStripMenuItem.Text = "E&xit";
        	this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
        	// 
        	// machineToolStripMenuItem
        	// 
        	this.machineToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pauseToolStripMenuItem,
            this.resetToolStripMenuItem,
            this.messageLogToolStripMenuItem});
        	this.machineToolStripMenuItem.Enabled = false;
        	this.machineToolStripMenuItem.Name = "machineToolStripMenuItem";
        	this.machineToolStripMenuItem.Size = new System.Drawing.Size(59, 17);
        	this.machineToolStripMenuItem.Text = "&Machine";
        	// 
        	// pauseToolStripMenuItem
        	// 
        	this.pauseToolStripMenuItem.CheckOnClick = true;
        	this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
        	this.pauseToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
        	this.pauseToolStripMenuItem.Text = "&Pause";
        	this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
        	// 
        	// resetToolStripMenuItem
        	// 
        	this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
        	this.resetToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
        	this.resetToolStripMenuItem.Text = "&Reset";
        	this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
        	// 
        	// messageLogToolStripMenuItem
        	// 
        	this.messageLogToolStripMenuItem.Name = "messageLogToolStripMenuItem";
        	this.messageLogToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
        	this.messageLogToolStripMenuItem.Text = "Message &Log";
        	this.messageLogToolStripMenuItem.Click += new System.EventHandler(this.messageLogToolStripMenuItem_Click);
        	// 
        	// debugToolStripMenuItem
        	// 
        	this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.machineDebuggerToolStripMenuItem,
            this.opcodeLogToolStripMenuItem});
        	this.debugToolStripMenuItem.Enabled = false;
        	this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
        	this.debugToolStripMenuItem.Size = new System.Drawing.Size(50, 17);
        	this.debugToolStripMenuItem.Text = "&Debug";
        	// 
        	// machineDebuggerToolStripMenuItem
        	// 
        	this.machineDebuggerToolStripMenuItem.Name = "machineDebuggerToolStripMenuItem";
        	this.machineDebuggerToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
        	this.machineDebuggerToolStripMenuItem.Text = "&Machine Debugger";
        	this.machineDebuggerToolStripMenuItem.Click += new System.EventHandler(this.machineDebuggerToolStripMenuItem_Click);
        	// 
        	// opcodeLogToolStripMenuItem
        	// 
        	this.opcodeLogToolStripMenuItem.CheckOnClick = true;
        	this.opcodeLogToolStripMenuItem.Name = "opcodeLogToolStripMenuItem";
        	this.opcodeLogToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
        	this.opcodeLogToolStripMenuItem.Text = "Opcode Log";
        	this.opcodeLogToolStripMenuItem.Click += new System.EventHandler(this.opcodeLogToolStripMenuItem_Click);
        	// 
        	// optionsToolStripMenuItem
        	// 
        	this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeControlsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.systemTypeToolStripMenuItem,
            this.useDMGBootstrapToolStripMenuItem,
            this.toolStripMenuItem3,
            this.videoSizeToolStripMenuItem,
            this.filterVideoToolStripMenuItem,
            this.keepAspectRatioToolStripMenuItem,
            this.frameBlendingToolStripMenuItem,
            this.toolStripMenuItem5,
            this.fPSLimitToolStripMenuItem,
            this.frameskipToolStripMenuItem});
        	this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
        	this.optionsToolStripMenuItem.Size = new System.Drawing.Size(57, 17);
        	this.optionsToolStripMenuItem.Text = "&Options";
        	// 
        	// changeControlsToolStripMenuItem
        	// 
        	this.changeControlsToolStripMenuItem.Name = "changeControlsToolStripMenuItem";
        	this.changeControlsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.changeControlsToolStripMenuItem.Text = "&Change Controls";
        	this.changeControlsToolStripMenuItem.Click += new System.EventHandler(this.changeControlsToolStripMenuItem_Click);
        	// 
        	// toolStripMenuItem1
        	// 
        	this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        	this.toolStripMenuItem1.Size = new System.Drawing.Size(165, 6);
        	// 
        	// systemTypeToolStripMenuItem
        	// 
        	this.systemTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoDetectSystemToolStripMenuItem,
            this.toolStripMenuItem2,
            this.forceoriginalGBToolStripMenuItem,
            this.forceGBCToolStripMenuItem});
        	this.systemTypeToolStripMenuItem.Name = "systemTypeToolStripMenuItem";
        	this.systemTypeToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.systemTypeToolStripMenuItem.Text = "&System Type";
        	// 
        	// autoDetectSystemToolStripMenuItem
        	// 
        	this.autoDetectSystemToolStripMenuItem.Checked = true;
        	this.autoDetectSystemToolStripMenuItem.CheckOnClick = true;
        	this.autoDetectSystemToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        	this.autoDetectSystemToolStripMenuItem.Name = "autoDetectSystemToolStripMenuItem";
        	this.autoDetectSystemToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        	this.autoDetectSystemToolStripMenuItem.Text = "&Auto-Detect System";
        	this.autoDetectSystemToolStripMenuItem.Click += new System.EventHandler(this.autoDetectSystemToolStripMenuItem_Click);
        	// 
        	// toolStripMenuItem2
        	// 
        	this.toolStripMenuItem2.Name = "toolStripMenuItem2";
        	this.toolStripMenuItem2.Size = new System.Drawing.Size(168, 6);
        	// 
        	// forceoriginalGBToolStripMenuItem
        	// 
        	this.forceoriginalGBToolStripMenuItem.CheckOnClick = true;
        	this.forceoriginalGBToolStripMenuItem.Name = "forceoriginalGBToolStripMenuItem";
        	this.forceoriginalGBToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        	this.forceoriginalGBToolStripMenuItem.Text = "Force &original GB";
        	this.forceoriginalGBToolStripMenuItem.Click += new System.EventHandler(this.forceoriginalGBToolStripMenuItem_Click);
        	// 
        	// forceGBCToolStripMenuItem
        	// 
        	this.forceGBCToolStripMenuItem.CheckOnClick = true;
        	this.forceGBCToolStripMenuItem.Name = "forceGBCToolStripMenuItem";
        	this.forceGBCToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        	this.forceGBCToolStripMenuItem.Text = "Force GB&C";
        	this.forceGBCToolStripMenuItem.Click += new System.EventHandler(this.forceGBCToolStripMenuItem_Click);
        	// 
        	// useDMGBootstrapToolStripMenuItem
        	// 
        	this.useDMGBootstrapToolStripMenuItem.CheckOnClick = true;
        	this.useDMGBootstrapToolStripMenuItem.Name = "useDMGBootstrapToolStripMenuItem";
        	this.useDMGBootstrapToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.useDMGBootstrapToolStripMenuItem.Text = "Use &Bootstrap ROM";
        	this.useDMGBootstrapToolStripMenuItem.Click += new System.EventHandler(this.useDMGBootstrapToolStripMenuItem_Click);
        	// 
        	// toolStripMenuItem3
        	// 
        	this.toolStripMenuItem3.Name = "toolStripMenuItem3";
        	this.toolStripMenuItem3.Size = new System.Drawing.Size(165, 6);
        	// 
        	// videoSizeToolStripMenuItem
        	// 
        	this.videoSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.size1xToolStripMenuItem,
            this.size2xToolStripMenuItem,
            this.size3xToolStripMenuItem});
        	this.videoSizeToolStripMenuItem.Name = "videoSizeToolStripMenuItem";
        	this.videoSizeToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.videoSizeToolStripMenuItem.Text = "&Video Size";
        	// 
        	// size1xToolStripMenuItem
        	// 
        	this.size1xToolStripMenuItem.Name = "size1xToolStripMenuItem";
        	this.size1xToolStripMenuItem.Size = new System.Drawing.Size(85, 22);
        	this.size1xToolStripMenuItem.Text = "&1x";
        	this.size1xToolStripMenuItem.Click += new System.EventHandler(this.size1xToolStripMenuItem_Click);
        	// 
        	// size2xToolStripMenuItem
        	// 
        	this.size2xToolStripMenuItem.Name = "size2xToolStripMenuItem";
        	this.size2xToolStripMenuItem.Size = new System.Drawing.Size(85, 22);
        	this.size2xToolStripMenuItem.Text = "&2x";
        	this.size2xToolStripMenuItem.Click += new System.EventHandler(this.size2xToolStripMenuItem_Click);
        	// 
        	// size3xToolStripMenuItem
        	// 
        	this.size3xToolStripMenuItem.Name = "size3xToolStripMenuItem";
        	this.size3xToolStripMenuItem.Size = new System.Drawing.Size(85, 22);
        	this.size3xToolStripMenuItem.Text = "&3x";
        	this.size3xToolStripMenuItem.Click += new System.EventHandler(this.size3xToolStripMenuItem_Click);
        	// 
        	// filterVideoToolStripMenuItem
        	// 
        	this.filterVideoToolStripMenuItem.Checked = true;
        	this.filterVideoToolStripMenuItem.CheckOnClick = true;
        	this.filterVideoToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        	this.filterVideoToolStripMenuItem.Name = "filterVideoToolStripMenuItem";
        	this.filterVideoToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.filterVideoToolStripMenuItem.Text = "&Filter Video";
        	this.filterVideoToolStripMenuItem.Click += new System.EventHandler(this.filterVideoToolStripMenuItem_Click);
        	// 
        	// keepAspectRatioToolStripMenuItem
        	// 
        	this.keepAspectRatioToolStripMenuItem.Checked = true;
        	this.keepAspectRatioToolStripMenuItem.CheckOnClick = true;
        	this.keepAspectRatioToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        	this.keepAspectRatioToolStripMenuItem.Name = "keepAspectRatioToolStripMenuItem";
        	this.keepAspectRatioToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.keepAspectRatioToolStripMenuItem.Text = "Keep &Aspect Ratio";
        	this.keepAspectRatioToolStripMenuItem.Click += new System.EventHandler(this.keepAspectRatioToolStripMenuItem_Click);
        	// 
        	// frameBlendingToolStripMenuItem
        	// 
        	this.frameBlendingToolStripMenuItem.Checked = true;
        	this.frameBlendingToolStripMenuItem.CheckOnClick = true;
        	this.frameBlendingToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        	this.frameBlendingToolStripMenuItem.Name = "frameBlendingToolStripMenuItem";
        	this.frameBlendingToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.frameBlendingToolStripMenuItem.Text = "Frame B&lending";
        	this.frameBlendingToolStripMenuItem.Click += new System.EventHandler(this.frameBlendingToolStripMenuItem_Click);
        	// 
        	// toolStripMenuItem5
        	// 
        	this.toolStripMenuItem5.Name = "toolStripMenuItem5";
        	this.toolStripMenuItem5.Size = new System.Drawing.Size(165, 6);
        	// 
        	// fPSLimitToolStripMenuItem
        	// 
        	this.fPSLimitToolStripMenuItem.Checked = true;
        	this.fPSLimitToolStripMenuItem.CheckOnClick = true;
        	this.fPSLimitToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        	this.fPSLimitToolStripMenuItem.Name = "fPSLimitToolStripMenuItem";
        	this.fPSLimitToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.fPSLimitToolStripMenuItem.Text = "FPS &Limit";
        	this.fPSLimitToolStripMenuItem.Click += new System.EventHandler(this.fPSLimitToolStripMenuItem_Click);
        	// 
        	// frameskipToolStripMenuItem
        	// 
        	this.frameskipToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fS0ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.fS1ToolStripMenuItem,
            this.fS2ToolStripMenuItem,
            this.fS3ToolStripMenuItem,
            this.fS4ToolStripMenuItem,
            this.fS5ToolStripMenuItem,
            this.fS6ToolStripMenuItem,
            this.fS7ToolStripMenuItem,
            this.fS8ToolStripMenuItem,
            this.fS9ToolStripMenuItem});
        	this.frameskipToolStripMenuItem.Name = "frameskipToolStripMenuItem";
        	this.frameskipToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
        	this.frameskipToolStripMenuItem.Text = "Frame S&kip";
        	// 
        	// fS0ToolStripMenuItem
        	// 
        	this.fS0ToolStripMenuItem.Name = "fS0ToolStripMenuItem";
        	this.fS0ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS0ToolStripMenuItem.Tag = "0";
        	this.fS0ToolStripMenuItem.Text = "&None";
        	this.fS0ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// toolStripMenuItem4
        	// 
        	this.toolStripMenuItem4.Name = "toolStripMenuItem4";
        	this.toolStripMenuItem4.Size = new System.Drawing.Size(96, 6);
        	// 
        	// fS1ToolStripMenuItem
        	// 
        	this.fS1ToolStripMenuItem.Name = "fS1ToolStripMenuItem";
        	this.fS1ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS1ToolStripMenuItem.Tag = "1";
        	this.fS1ToolStripMenuItem.Text = "&1";
        	this.fS1ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS2ToolStripMenuItem
        	// 
        	this.fS2ToolStripMenuItem.Name = "fS2ToolStripMenuItem";
        	this.fS2ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS2ToolStripMenuItem.Tag = "2";
        	this.fS2ToolStripMenuItem.Text = "&2";
        	this.fS2ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS3ToolStripMenuItem
        	// 
        	this.fS3ToolStripMenuItem.Name = "fS3ToolStripMenuItem";
        	this.fS3ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS3ToolStripMenuItem.Tag = "3";
        	this.fS3ToolStripMenuItem.Text = "&3";
        	this.fS3ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS4ToolStripMenuItem
        	// 
        	this.fS4ToolStripMenuItem.Name = "fS4ToolStripMenuItem";
        	this.fS4ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS4ToolStripMenuItem.Tag = "4";
        	this.fS4ToolStripMenuItem.Text = "&4";
        	this.fS4ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS5ToolStripMenuItem
        	// 
        	this.fS5ToolStripMenuItem.Name = "fS5ToolStripMenuItem";
        	this.fS5ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS5ToolStripMenuItem.Tag = "5";
        	this.fS5ToolStripMenuItem.Text = "&5";
        	this.fS5ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS6ToolStripMenuItem
        	// 
        	this.fS6ToolStripMenuItem.Name = "fS6ToolStripMenuItem";
        	this.fS6ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS6ToolStripMenuItem.Tag = "6";
        	this.fS6ToolStripMenuItem.Text = "&6";
        	this.fS6ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS7ToolStripMenuItem
        	// 
        	this.fS7ToolStripMenuItem.Name = "fS7ToolStripMenuItem";
        	this.fS7ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS7ToolStripMenuItem.Tag = "7";
        	this.fS7ToolStripMenuItem.Text = "&7";
        	this.fS7ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS8ToolStripMenuItem
        	// 
        	this.fS8ToolStripMenuItem.Name = "fS8ToolStripMenuItem";
        	this.fS8ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS8ToolStripMenuItem.Tag = "8";
        	this.fS8ToolStripMenuItem.Text = "&8";
        	this.fS8ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// fS9ToolStripMenuItem
        	// 
        	this.fS9ToolStripMenuItem.Name = "fS9ToolStripMenuItem";
        	this.fS9ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
        	this.fS9ToolStripMenuItem.Tag = "9";
        	this.fS9ToolStripMenuItem.Text = "&9";
        	this.fS9ToolStripMenuItem.Click += new System.EventHandler(this.fS0ToolStripMenuItem_Click);
        	// 
        	// helpToolStripMenuItem
        	// 
        	this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
        	this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
        	this.helpToolStripMenuItem.Size = new System.Drawing.Size(41, 17);
        	this.helpToolStripMenuItem.Text = "&Help";
        	// 
        	// aboutToolStripMenuItem
        	// 
        	this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
        	this.aboutToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
        	this.aboutToolStripMenuItem.Text = "&About";
        	this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
        	// 
        	// statusStrip1
        	// 
        	this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
        	this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        	this.statusStrip1.Location = new System.Drawing.Point(0, 305);
        	this.statusStrip1.Name = "statusStrip1";
        	this.statusStrip1.Size = new System.Drawing.Size(342, 18);
        	this.statusStrip1.TabIndex = 15;
        	this.statusStrip1.Text = "statusStrip1";
        	// 
        	// toolStripStatusLabel1
        	// 
        	this.toolStripStatusLabel1.BackColor = System.Drawing.SystemColors.Control;
        	this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
        	this.toolStripStatusLabel1.Size = new System.Drawing.Size(37, 13);
        	this.toolStripStatusLabel1.Text = "Ready";
        	// 
        	// MainForm
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(342, 323);
        	this.Controls.Add(this.statusStrip1);
        	this.Controls.Add(this.menuStrip1);
        	this.DoubleBuffered = true;
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.MainMenuStrip = this.menuStrip1;
        	this.MinimumSize = new System.Drawing.Size(168, 228);
        	this.Name = "MainForm";
        	this.Text = "---";
        	this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
        	this.Load += new System.EventHandler(this.MainForm_Load);
        	this.GotFocus += new System.EventHandler(this.MainForm_GotFocus);
        	this.LostFocus += new System.EventHandler(this.MainForm_LostFocus);
        	this.Resize += new System.EventHandler(this.MainForm_Resize);
        	this.menuStrip1.ResumeLayout(false);
        	this.menuStrip1.PerformLayout();
        	this.statusStrip1.ResumeLayout(false);
        	this.statusStrip1.PerformLayout();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion
    }
}
