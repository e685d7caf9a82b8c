using SharpBoy.xdHelpers;

namespace SharpBoy
{
    partial class BPManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.extListBox1 = new ExtListBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(226, 258);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 16;
            this.button1.Text = "&OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(12, 230);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(205, 22);
            this.textBox1.TabIndex = 19;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(226, 230);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 22);
            this.button2.TabIndex = 20;
            this.button2.Text = "&Add";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // extListBox1
            // 
            this.extListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.extListBox1.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.extListBox1.FormattingEnabled = true;
            this.extListBox1.ItemHeight = 16;
            this.extListBox1.Location = new System.Drawing.Point(12, 12);
            this.extListBox1.Name = "extListBox1";
            this.extListBox1.ShowFocusRectangle = true;
            this.extListBox1.Size = new System.Drawing.Size(289, 212);
            this.extListBox1.TabIndex = 17;
            this.extListBox1.SelectedIndexChanged += new System.EventHandler(this.extListBox1_SelectedIndexChanged);
            this.extListBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.extListBox1_KeyDown);
            this.extListBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.extListBox1_MouseDoubleClick);
            // 
            // BPManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 293);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.extListBox1);
            this.Controls.Add(this.button1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BPManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Breakpoints";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button1;
        private ExtListBox extListBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button2;
    }
}
