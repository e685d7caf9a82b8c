namespace SharpBoy
{
    partial class MachineDebug
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ExtListBox extListBox1;
        private System.Windows.Forms.Button btnDisasmUp;
        private System.Windows.Forms.Button btnDisasmDown;
        private NumericTextBox numericTextBox1;
        private System.Windows.Forms.Button btnDisasmGoto;
        private System.Windows.Forms.Button btnDisasmGotoPC;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblCPUPC;
        private System.Windows.Forms.Label lblCPUSP;
        private System.Windows.Forms.Label lblCPUHL;
        private System.Windows.Forms.Label lblCPUDE;
        private System.Windows.Forms.Label lblCPUBC;
        private System.Windows.Forms.Label lblCPUAF;
        private System.Windows.Forms.Button btnOtherBPs;
        private NumericTextBox ntbCPUHL;
        private NumericTextBox ntbCPUDE;
        private NumericTextBox ntbCPUBC;
        private NumericTextBox ntbCPUAF;
        private NumericTextBox ntbCPUPC;
        private NumericTextBox ntbCPUSP;
        private System.Windows.Forms.CheckBox chkCPUC;
        private System.Windows.Forms.CheckBox chkCPUH;
        private System.Windows.Forms.CheckBox chkCPUN;
        private System.Windows.Forms.CheckBox chkCPUZ;
        private System.Windows.Forms.ListBox listBox1;
        private NiceLine niceLine1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkDisasmTrace;
        private NiceLine niceLine2;
        private NiceLine niceLine3;
        private System.Windows.Forms.Button btnDisasmStep;
        private HexEditBox hexEditBox1;
        private NumericTextBox numericTextBox2;
        private System.Windows.Forms.Button btnMemviewGo;
        private NiceLine niceLine5;
        private System.Windows.Forms.ComboBox cmbMemviewDefaults;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private NiceLine niceLine4;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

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
            this.btnDisasmUp = new System.Windows.Forms.Button();
            this.btnDisasmDown = new System.Windows.Forms.Button();
            this.btnDisasmGoto = new System.Windows.Forms.Button();
            this.btnDisasmGotoPC = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.niceLine1 = new SharpBoy.NiceLine();
            this.chkCPUC = new System.Windows.Forms.CheckBox();
            this.chkCPUH = new System.Windows.Forms.CheckBox();
            this.chkCPUN = new System.Windows.Forms.CheckBox();
            this.chkCPUZ = new System.Windows.Forms.CheckBox();
            this.ntbCPUSP = new SharpBoy.NumericTextBox();
            this.lblCPUSP = new System.Windows.Forms.Label();
            this.ntbCPUPC = new SharpBoy.NumericTextBox();
            this.lblCPUPC = new System.Windows.Forms.Label();
            this.ntbCPUHL = new SharpBoy.NumericTextBox();
            this.lblCPUHL = new System.Windows.Forms.Label();
            this.ntbCPUDE = new SharpBoy.NumericTextBox();
            this.lblCPUDE = new System.Windows.Forms.Label();
            this.ntbCPUBC = new SharpBoy.NumericTextBox();
            this.lblCPUBC = new System.Windows.Forms.Label();
            this.ntbCPUAF = new SharpBoy.NumericTextBox();
            this.lblCPUAF = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnOtherBPs = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDisasmStep = new System.Windows.Forms.Button();
            this.niceLine3 = new SharpBoy.NiceLine();
            this.niceLine2 = new SharpBoy.NiceLine();
            this.chkDisasmTrace = new System.Windows.Forms.CheckBox();
            this.numericTextBox1 = new SharpBoy.NumericTextBox();
            this.btnMemviewGo = new System.Windows.Forms.Button();
            this.cmbMemviewDefaults = new System.Windows.Forms.ComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.niceLine5 = new SharpBoy.NiceLine();
            this.numericTextBox2 = new SharpBoy.NumericTextBox();
            this.hexEditBox1 = new SharpBoy.HexEditBox();
            this.extListBox1 = new SharpBoy.ExtListBox();
            this.niceLine4 = new SharpBoy.NiceLine();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDisasmUp
            // 
            this.btnDisasmUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDisasmUp.Location = new System.Drawing.Point(0, 0);
            this.btnDisasmUp.Name = "btnDisasmUp";
            this.btnDisasmUp.Size = new System.Drawing.Size(50, 23);
            this.btnDisasmUp.TabIndex = 1;
            this.btnDisasmUp.Text = "Up";
            this.btnDisasmUp.UseVisualStyleBackColor = true;
            this.btnDisasmUp.Click += new System.EventHandler(this.btnDisasmUp_Click);
            // 
            // btnDisasmDown
            // 
            this.btnDisasmDown.Location = new System.Drawing.Point(56, 0);
            this.btnDisasmDown.Name = "btnDisasmDown";
            this.btnDisasmDown.Size = new System.Drawing.Size(50, 23);
            this.btnDisasmDown.TabIndex = 2;
            this.btnDisasmDown.Text = "Down";
            this.btnDisasmDown.UseVisualStyleBackColor = true;
            this.btnDisasmDown.Click += new System.EventHandler(this.btnDisasmDown_Click);
            // 
            // btnDisasmGoto
            // 
            this.btnDisasmGoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDisasmGoto.Location = new System.Drawing.Point(175, 0);
            this.btnDisasmGoto.Name = "btnDisasmGoto";
            this.btnDisasmGoto.Size = new System.Drawing.Size(33, 23);
            this.btnDisasmGoto.TabIndex = 4;
            this.btnDisasmGoto.Text = "Go";
            this.btnDisasmGoto.UseVisualStyleBackColor = true;
            this.btnDisasmGoto.Click += new System.EventHandler(this.btnDisasmGoto_Click);
            // 
            // btnDisasmGotoPC
            // 
            this.btnDisasmGotoPC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisasmGotoPC.Location = new System.Drawing.Point(284, 0);
            this.btnDisasmGotoPC.Name = "btnDisasmGotoPC";
            this.btnDisasmGotoPC.Size = new System.Drawing.Size(75, 23);
            this.btnDisasmGotoPC.TabIndex = 5;
            this.btnDisasmGotoPC.Text = "Goto PC";
            this.btnDisasmGotoPC.UseVisualStyleBackColor = true;
            this.btnDisasmGotoPC.Click += new System.EventHandler(this.btnDisasmGotoPC_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.niceLine1);
            this.groupBox1.Controls.Add(this.chkCPUC);
            this.groupBox1.Controls.Add(this.chkCPUH);
            this.groupBox1.Controls.Add(this.chkCPUN);
            this.groupBox1.Controls.Add(this.chkCPUZ);
            this.groupBox1.Controls.Add(this.ntbCPUSP);
            this.groupBox1.Controls.Add(this.lblCPUSP);
            this.groupBox1.Controls.Add(this.ntbCPUPC);
            this.groupBox1.Controls.Add(this.lblCPUPC);
            this.groupBox1.Controls.Add(this.ntbCPUHL);
            this.groupBox1.Controls.Add(this.lblCPUHL);
            this.groupBox1.Controls.Add(this.ntbCPUDE);
            this.groupBox1.Controls.Add(this.lblCPUDE);
            this.groupBox1.Controls.Add(this.ntbCPUBC);
            this.groupBox1.Controls.Add(this.lblCPUBC);
            this.groupBox1.Controls.Add(this.ntbCPUAF);
            this.groupBox1.Controls.Add(this.lblCPUAF);
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.Location = new System.Drawing.Point(506, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(106, 391);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "CPU Status";
            // 
            // niceLine1
            // 
            this.niceLine1.Caption = "Stack";
            this.niceLine1.CaptionMarginSpace = 4;
            this.niceLine1.Location = new System.Drawing.Point(6, 204);
            this.niceLine1.Name = "niceLine1";
            this.niceLine1.Size = new System.Drawing.Size(94, 15);
            this.niceLine1.TabIndex = 17;
            this.niceLine1.TabStop = false;
            // 
            // chkCPUC
            // 
            this.chkCPUC.AutoCheck = false;
            this.chkCPUC.AutoSize = true;
            this.chkCPUC.Location = new System.Drawing.Point(66, 179);
            this.chkCPUC.Name = "chkCPUC";
            this.chkCPUC.Size = new System.Drawing.Size(33, 17);
            this.chkCPUC.TabIndex = 17;
            this.chkCPUC.Text = "C";
            this.chkCPUC.UseVisualStyleBackColor = true;
            // 
            // chkCPUH
            // 
            this.chkCPUH.AutoCheck = false;
            this.chkCPUH.AutoSize = true;
            this.chkCPUH.Location = new System.Drawing.Point(9, 179);
            this.chkCPUH.Name = "chkCPUH";
            this.chkCPUH.Size = new System.Drawing.Size(34, 17);
            this.chkCPUH.TabIndex = 16;
            this.chkCPUH.Text = "H";
            this.chkCPUH.UseVisualStyleBackColor = true;
            // 
            // chkCPUN
            // 
            this.chkCPUN.AutoCheck = false;
            this.chkCPUN.AutoSize = true;
            this.chkCPUN.Location = new System.Drawing.Point(66, 156);
            this.chkCPUN.Name = "chkCPUN";
            this.chkCPUN.Size = new System.Drawing.Size(34, 17);
            this.chkCPUN.TabIndex = 15;
            this.chkCPUN.Text = "N";
            this.chkCPUN.UseVisualStyleBackColor = true;
            // 
            // chkCPUZ
            // 
            this.chkCPUZ.AutoCheck = false;
            this.chkCPUZ.AutoSize = true;
            this.chkCPUZ.Location = new System.Drawing.Point(9, 156);
            this.chkCPUZ.Name = "chkCPUZ";
            this.chkCPUZ.Size = new System.Drawing.Size(33, 17);
            this.chkCPUZ.TabIndex = 14;
            this.chkCPUZ.Text = "Z";
            this.chkCPUZ.UseVisualStyleBackColor = true;
            // 
            // ntbCPUSP
            // 
            this.ntbCPUSP.AllowHex = false;
            this.ntbCPUSP.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUSP.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUSP.Location = new System.Drawing.Point(47, 130);
            this.ntbCPUSP.Name = "ntbCPUSP";
            this.ntbCPUSP.ReadOnly = true;
            this.ntbCPUSP.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUSP.TabIndex = 13;
            this.ntbCPUSP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUSP
            // 
            this.lblCPUSP.AutoSize = true;
            this.lblCPUSP.Location = new System.Drawing.Point(6, 133);
            this.lblCPUSP.Name = "lblCPUSP";
            this.lblCPUSP.Size = new System.Drawing.Size(24, 13);
            this.lblCPUSP.TabIndex = 10;
            this.lblCPUSP.Text = "SP:";
            // 
            // ntbCPUPC
            // 
            this.ntbCPUPC.AllowHex = false;
            this.ntbCPUPC.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUPC.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUPC.Location = new System.Drawing.Point(47, 19);
            this.ntbCPUPC.Name = "ntbCPUPC";
            this.ntbCPUPC.ReadOnly = true;
            this.ntbCPUPC.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUPC.TabIndex = 8;
            this.ntbCPUPC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUPC
            // 
            this.lblCPUPC.AutoSize = true;
            this.lblCPUPC.Location = new System.Drawing.Point(6, 22);
            this.lblCPUPC.Name = "lblCPUPC";
            this.lblCPUPC.Size = new System.Drawing.Size(24, 13);
            this.lblCPUPC.TabIndex = 8;
            this.lblCPUPC.Text = "PC:";
            // 
            // ntbCPUHL
            // 
            this.ntbCPUHL.AllowHex = false;
            this.ntbCPUHL.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUHL.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUHL.Location = new System.Drawing.Point(47, 108);
            this.ntbCPUHL.Name = "ntbCPUHL";
            this.ntbCPUHL.ReadOnly = true;
            this.ntbCPUHL.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUHL.TabIndex = 12;
            this.ntbCPUHL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUHL
            // 
            this.lblCPUHL.AutoSize = true;
            this.lblCPUHL.Location = new System.Drawing.Point(6, 111);
            this.lblCPUHL.Name = "lblCPUHL";
            this.lblCPUHL.Size = new System.Drawing.Size(24, 13);
            this.lblCPUHL.TabIndex = 6;
            this.lblCPUHL.Text = "HL:";
            // 
            // ntbCPUDE
            // 
            this.ntbCPUDE.AllowHex = false;
            this.ntbCPUDE.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUDE.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUDE.Location = new System.Drawing.Point(47, 85);
            this.ntbCPUDE.Name = "ntbCPUDE";
            this.ntbCPUDE.ReadOnly = true;
            this.ntbCPUDE.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUDE.TabIndex = 11;
            this.ntbCPUDE.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUDE
            // 
            this.lblCPUDE.AutoSize = true;
            this.lblCPUDE.Location = new System.Drawing.Point(6, 88);
            this.lblCPUDE.Name = "lblCPUDE";
            this.lblCPUDE.Size = new System.Drawing.Size(25, 13);
            this.lblCPUDE.TabIndex = 4;
            this.lblCPUDE.Text = "DE:";
            // 
            // ntbCPUBC
            // 
            this.ntbCPUBC.AllowHex = false;
            this.ntbCPUBC.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUBC.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUBC.Location = new System.Drawing.Point(47, 63);
            this.ntbCPUBC.Name = "ntbCPUBC";
            this.ntbCPUBC.ReadOnly = true;
            this.ntbCPUBC.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUBC.TabIndex = 10;
            this.ntbCPUBC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUBC
            // 
            this.lblCPUBC.AutoSize = true;
            this.lblCPUBC.Location = new System.Drawing.Point(6, 66);
            this.lblCPUBC.Name = "lblCPUBC";
            this.lblCPUBC.Size = new System.Drawing.Size(24, 13);
            this.lblCPUBC.TabIndex = 2;
            this.lblCPUBC.Text = "BC:";
            // 
            // ntbCPUAF
            // 
            this.ntbCPUAF.AllowHex = false;
            this.ntbCPUAF.BackColor = System.Drawing.SystemColors.Window;
            this.ntbCPUAF.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ntbCPUAF.Location = new System.Drawing.Point(47, 41);
            this.ntbCPUAF.Name = "ntbCPUAF";
            this.ntbCPUAF.ReadOnly = true;
            this.ntbCPUAF.Size = new System.Drawing.Size(53, 21);
            this.ntbCPUAF.TabIndex = 9;
            this.ntbCPUAF.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblCPUAF
            // 
            this.lblCPUAF.AutoSize = true;
            this.lblCPUAF.Location = new System.Drawing.Point(6, 44);
            this.lblCPUAF.Name = "lblCPUAF";
            this.lblCPUAF.Size = new System.Drawing.Size(23, 13);
            this.lblCPUAF.TabIndex = 0;
            this.lblCPUAF.Text = "AF:";
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBox1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 14;
            this.listBox1.Location = new System.Drawing.Point(6, 225);
            this.listBox1.Name = "listBox1";
            this.listBox1.ScrollAlwaysVisible = true;
            this.listBox1.Size = new System.Drawing.Size(94, 158);
            this.listBox1.TabIndex = 18;
            // 
            // btnOtherBPs
            // 
            this.btnOtherBPs.Location = new System.Drawing.Point(506, 409);
            this.btnOtherBPs.Name = "btnOtherBPs";
            this.btnOtherBPs.Size = new System.Drawing.Size(106, 23);
            this.btnOtherBPs.TabIndex = 0;
            this.btnOtherBPs.Text = "Breakpoints";
            this.btnOtherBPs.UseVisualStyleBackColor = true;
            this.btnOtherBPs.Click += new System.EventHandler(this.btnOtherBPs_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnDisasmStep);
            this.panel1.Controls.Add(this.niceLine3);
            this.panel1.Controls.Add(this.niceLine2);
            this.panel1.Controls.Add(this.chkDisasmTrace);
            this.panel1.Controls.Add(this.btnDisasmDown);
            this.panel1.Controls.Add(this.btnDisasmUp);
            this.panel1.Controls.Add(this.numericTextBox1);
            this.panel1.Controls.Add(this.btnDisasmGoto);
            this.panel1.Controls.Add(this.btnDisasmGotoPC);
            this.panel1.Location = new System.Drawing.Point(12, 322);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(488, 23);
            this.panel1.TabIndex = 10;
            // 
            // btnDisasmStep
            // 
            this.btnDisasmStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisasmStep.Location = new System.Drawing.Point(382, 0);
            this.btnDisasmStep.Name = "btnDisasmStep";
            this.btnDisasmStep.Size = new System.Drawing.Size(50, 23);
            this.btnDisasmStep.TabIndex = 6;
            this.btnDisasmStep.Text = "Step";
            this.btnDisasmStep.UseVisualStyleBackColor = true;
            this.btnDisasmStep.Click += new System.EventHandler(this.btnDisasmStep_Click);
            // 
            // niceLine3
            // 
            this.niceLine3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.niceLine3.LineOrientation = SharpBoy.LineOrientation.Vertical;
            this.niceLine3.Location = new System.Drawing.Point(362, 0);
            this.niceLine3.Margin = new System.Windows.Forms.Padding(0);
            this.niceLine3.Name = "niceLine3";
            this.niceLine3.Size = new System.Drawing.Size(17, 23);
            this.niceLine3.TabIndex = 12;
            this.niceLine3.TabStop = false;
            // 
            // niceLine2
            // 
            this.niceLine2.LineOrientation = SharpBoy.LineOrientation.Vertical;
            this.niceLine2.Location = new System.Drawing.Point(109, 0);
            this.niceLine2.Margin = new System.Windows.Forms.Padding(0);
            this.niceLine2.Name = "niceLine2";
            this.niceLine2.Size = new System.Drawing.Size(17, 23);
            this.niceLine2.TabIndex = 11;
            this.niceLine2.TabStop = false;
            // 
            // chkDisasmTrace
            // 
            this.chkDisasmTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDisasmTrace.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkDisasmTrace.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkDisasmTrace.Location = new System.Drawing.Point(438, 0);
            this.chkDisasmTrace.Name = "chkDisasmTrace";
            this.chkDisasmTrace.Size = new System.Drawing.Size(50, 23);
            this.chkDisasmTrace.TabIndex = 7;
            this.chkDisasmTrace.Text = "Trace";
            this.chkDisasmTrace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkDisasmTrace.UseVisualStyleBackColor = true;
            this.chkDisasmTrace.CheckedChanged += new System.EventHandler(this.chkDisasmTrace_CheckedChanged);
            // 
            // numericTextBox1
            // 
            this.numericTextBox1.AllowHex = true;
            this.numericTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericTextBox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.numericTextBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericTextBox1.Location = new System.Drawing.Point(129, 1);
            this.numericTextBox1.MaxLength = 4;
            this.numericTextBox1.Name = "numericTextBox1";
            this.numericTextBox1.Size = new System.Drawing.Size(40, 21);
            this.numericTextBox1.TabIndex = 3;
            this.numericTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericTextBox1_KeyPress);
            // 
            // btnMemviewGo
            // 
            this.btnMemviewGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnMemviewGo.Location = new System.Drawing.Point(467, 514);
            this.btnMemviewGo.Name = "btnMemviewGo";
            this.btnMemviewGo.Size = new System.Drawing.Size(33, 21);
            this.btnMemviewGo.TabIndex = 22;
            this.btnMemviewGo.Text = "Go";
            this.btnMemviewGo.UseVisualStyleBackColor = true;
            this.btnMemviewGo.Click += new System.EventHandler(this.btnMemviewGo_Click);
            // 
            // cmbMemviewDefaults
            // 
            this.cmbMemviewDefaults.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMemviewDefaults.FormattingEnabled = true;
            this.cmbMemviewDefaults.Location = new System.Drawing.Point(229, 514);
            this.cmbMemviewDefaults.Name = "cmbMemviewDefaults";
            this.cmbMemviewDefaults.Size = new System.Drawing.Size(169, 21);
            this.cmbMemviewDefaults.TabIndex = 20;
            this.cmbMemviewDefaults.SelectedIndexChanged += new System.EventHandler(this.cmbMemviewDefaults_SelectedIndexChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 538);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(624, 22);
            this.statusStrip1.TabIndex = 23;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(38, 17);
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // niceLine5
            // 
            this.niceLine5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.niceLine5.LineOrientation = SharpBoy.LineOrientation.Vertical;
            this.niceLine5.Location = new System.Drawing.Point(401, 513);
            this.niceLine5.Margin = new System.Windows.Forms.Padding(0);
            this.niceLine5.Name = "niceLine5";
            this.niceLine5.Size = new System.Drawing.Size(17, 21);
            this.niceLine5.TabIndex = 19;
            this.niceLine5.TabStop = false;
            // 
            // numericTextBox2
            // 
            this.numericTextBox2.AllowHex = true;
            this.numericTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numericTextBox2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.numericTextBox2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericTextBox2.Location = new System.Drawing.Point(421, 514);
            this.numericTextBox2.MaxLength = 4;
            this.numericTextBox2.Name = "numericTextBox2";
            this.numericTextBox2.Size = new System.Drawing.Size(40, 21);
            this.numericTextBox2.TabIndex = 21;
            this.numericTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericTextBox2_KeyPress);
            // 
            // hexEditBox1
            // 
            this.hexEditBox1.AllowEdit = true;
            this.hexEditBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hexEditBox1.BackColor = System.Drawing.SystemColors.Window;
            this.hexEditBox1.BaseOffset = 0;
            this.hexEditBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.hexEditBox1.BytesPerLine = 16;
            this.hexEditBox1.CursorPosition = new System.Drawing.Point(0, 0);
            this.hexEditBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hexEditBox1.Location = new System.Drawing.Point(12, 368);
            this.hexEditBox1.MinimumSize = new System.Drawing.Size(100, 4);
            this.hexEditBox1.Name = "hexEditBox1";
            this.hexEditBox1.OffsetBytes = 2;
            this.hexEditBox1.ReadByte = null;
            this.hexEditBox1.SelectedOffset = 0;
            this.hexEditBox1.ShowOffsetPrefix = true;
            this.hexEditBox1.Size = new System.Drawing.Size(488, 140);
            this.hexEditBox1.TabIndex = 19;
            this.hexEditBox1.WriteByte = null;
            this.hexEditBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.hexEditBox1_MouseDoubleClick);
            // 
            // extListBox1
            // 
            this.extListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.extListBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extListBox1.FormattingEnabled = true;
            this.extListBox1.ItemHeight = 6;
            this.extListBox1.Location = new System.Drawing.Point(12, 12);
            this.extListBox1.Name = "extListBox1";
            this.extListBox1.Size = new System.Drawing.Size(488, 304);
            this.extListBox1.TabIndex = 0;
            // 
            // niceLine4
            // 
            this.niceLine4.Caption = "Memory Editor";
            this.niceLine4.CaptionMarginSpace = 8;
            this.niceLine4.Location = new System.Drawing.Point(12, 351);
            this.niceLine4.Name = "niceLine4";
            this.niceLine4.Size = new System.Drawing.Size(488, 15);
            this.niceLine4.TabIndex = 24;
            // 
            // MachineDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 560);
            this.Controls.Add(this.niceLine4);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cmbMemviewDefaults);
            this.Controls.Add(this.niceLine5);
            this.Controls.Add(this.btnOtherBPs);
            this.Controls.Add(this.numericTextBox2);
            this.Controls.Add(this.btnMemviewGo);
            this.Controls.Add(this.hexEditBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.extListBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(588, 582);
            this.Name = "MachineDebug";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Machine Debugger";
            this.Load += new System.EventHandler(this.MachineDebug_Load);
            this.Resize += new System.EventHandler(this.MachineDebug_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
