namespace RenreVik
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button startBnt;
        private System.Windows.Forms.Button stopBnt;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.WebBrowser wbLink;
        private System.Windows.Forms.RichTextBox messageBox;
        private System.Windows.Forms.Label dorvevikLink;
        private System.Windows.Forms.ContextMenuStrip notifyMenu;
        private System.Windows.Forms.ToolStripMenuItem showWindowMenu;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.startBnt = new System.Windows.Forms.Button();
            this.stopBnt = new System.Windows.Forms.Button();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.wbLink = new System.Windows.Forms.WebBrowser();
            this.messageBox = new System.Windows.Forms.RichTextBox();
            this.dorvevikLink = new System.Windows.Forms.Label();
            this.notifyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showWindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyMenu.SuspendLayout();
            this.SuspendLayout();

            // 
            // startBnt
            // 
            this.startBnt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.startBnt.Location = new System.Drawing.Point(18, 93);
            this.startBnt.Name = "startBnt";
            this.startBnt.Size = new System.Drawing.Size(102, 32);
            this.startBnt.TabIndex = 2;
            this.startBnt.Text = "启动服务";
            this.startBnt.UseVisualStyleBackColor = true;
            this.startBnt.Click += new System.EventHandler(this.startBnt_Click);
            // 
            // stopBnt
            // 
            this.stopBnt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.stopBnt.Location = new System.Drawing.Point(145, 93);
            this.stopBnt.Name = "stopBnt";
            this.stopBnt.Size = new System.Drawing.Size(102, 32);
            this.stopBnt.TabIndex = 5;
            this.stopBnt.Text = "停止服务";
            this.stopBnt.UseVisualStyleBackColor = true;
            this.stopBnt.Click += new System.EventHandler(this.stopBnt_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.notifyMenu;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "星河物业管理系统";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // notifyMenu
            // 
            this.notifyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showWindowMenu});
            this.notifyMenu.Name = "notifyMenu";
            this.notifyMenu.Size = new System.Drawing.Size(125, 26);
            // 
            // showWindowMenu
            // 
            this.showWindowMenu.Name = "showWindowMenu";
            this.showWindowMenu.Size = new System.Drawing.Size(124, 22);
            this.showWindowMenu.Text = "显示窗口";
            this.showWindowMenu.Click += new System.EventHandler(this.showWindowMenu_Click);
            // 
            // wbLink
            // 
            this.wbLink.Location = new System.Drawing.Point(350, 94);
            this.wbLink.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbLink.Name = "wbLink";
            this.wbLink.ScrollBarsEnabled = false;
            this.wbLink.Size = new System.Drawing.Size(169, 30);
            this.wbLink.TabIndex = 0;
            // 
            // messageBox
            // 
            this.messageBox.Location = new System.Drawing.Point(18, 145);
            this.messageBox.Name = "messageBox";
            this.messageBox.Size = new System.Drawing.Size(501, 178);
            this.messageBox.TabIndex = 6;
            this.messageBox.Text = "";
            // 
            // dorvevikLink
            // 
            this.dorvevikLink.AutoSize = true;
            this.dorvevikLink.BackColor = System.Drawing.Color.Transparent;
            this.dorvevikLink.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dorvevikLink.ForeColor = System.Drawing.Color.White;
            this.dorvevikLink.Location = new System.Drawing.Point(449, 33);
            this.dorvevikLink.Name = "dorvevikLink";
            this.dorvevikLink.Size = new System.Drawing.Size(72, 16);
            this.dorvevikLink.TabIndex = 7;
            this.dorvevikLink.Text = "咨询建议";
            this.dorvevikLink.Click += new System.EventHandler(this.dorvevikLink_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(539, 349);
            this.Controls.Add(this.dorvevikLink);
            this.Controls.Add(this.messageBox);
            this.Controls.Add(this.wbLink);
            this.Controls.Add(this.stopBnt);
            this.Controls.Add(this.startBnt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星河物业管理系统";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.notifyMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
