namespace BelvoRia.Controls
{
    partial class uoScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMemory;
        private System.Windows.Forms.Label lblSD;
        private System.Windows.Forms.Label lblWDDW;
        private System.Windows.Forms.Label lblIndex;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uoScreen));
            this.lblMemory = new System.Windows.Forms.Label();
            this.lblSD = new System.Windows.Forms.Label();
            this.lblWDDW = new System.Windows.Forms.Label();
            this.lblIndex = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.timAlarm = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.picCommState = new System.Windows.Forms.PictureBox();
            this.picRecordState = new System.Windows.Forms.PictureBox();
            this.picBatterState = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblTime = new System.Windows.Forms.Label();
            this.picMemory = new System.Windows.Forms.PictureBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblWD = new System.Windows.Forms.Label();
            this.lblSDDW = new System.Windows.Forms.Label();
            this.lblAirpress = new System.Windows.Forms.Label();
            this.lblAirDW = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picCommState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRecordState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatterState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMemory)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMemory
            // 
            this.lblMemory.BackColor = System.Drawing.Color.Transparent;
            this.lblMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMemory.Location = new System.Drawing.Point(113, 190);
            this.lblMemory.Name = "lblMemory";
            this.lblMemory.Size = new System.Drawing.Size(55, 20);
            this.lblMemory.TabIndex = 12;
            this.lblMemory.Text = "100%";
            this.lblMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSD
            // 
            this.lblSD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblSD.Font = new System.Drawing.Font("Microsoft Sans Serif", 32F);
            this.lblSD.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSD.Location = new System.Drawing.Point(3, 89);
            this.lblSD.Name = "lblSD";
            this.lblSD.Size = new System.Drawing.Size(157, 47);
            this.lblSD.TabIndex = 5;
            this.lblSD.Text = "000.0";
            this.lblSD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblWDDW
            // 
            this.lblWDDW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblWDDW.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWDDW.Location = new System.Drawing.Point(158, 42);
            this.lblWDDW.Name = "lblWDDW";
            this.lblWDDW.Size = new System.Drawing.Size(90, 47);
            this.lblWDDW.TabIndex = 8;
            this.lblWDDW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblWDDW.UseWaitCursor = true;
            // 
            // lblIndex
            // 
            this.lblIndex.BackColor = System.Drawing.Color.Transparent;
            this.lblIndex.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblIndex.ForeColor = System.Drawing.Color.Black;
            this.lblIndex.Location = new System.Drawing.Point(57, 9);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(32, 24);
            this.lblIndex.TabIndex = 15;
            this.lblIndex.Text = "1";
            this.lblIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblName
            // 
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(96, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(152, 24);
            this.lblName.TabIndex = 16;
            this.lblName.Text = "场地";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timAlarm
            // 
            this.timAlarm.Tick += new System.EventHandler(this.timAlarm_Tick);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(19, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 24);
            this.label1.TabIndex = 17;
            this.label1.Text = "NO:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picCommState
            // 
            this.picCommState.BackColor = System.Drawing.Color.Transparent;
            this.picCommState.Image = ((System.Drawing.Image)(resources.GetObject("picCommState.Image")));
            this.picCommState.Location = new System.Drawing.Point(9, 188);
            this.picCommState.Name = "picCommState";
            this.picCommState.Size = new System.Drawing.Size(22, 24);
            this.picCommState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picCommState.TabIndex = 18;
            this.picCommState.TabStop = false;
            this.toolTip.SetToolTip(this.picCommState, "通讯状态");
            // 
            // picRecordState
            // 
            this.picRecordState.BackColor = System.Drawing.Color.Transparent;
            this.picRecordState.Image = ((System.Drawing.Image)(resources.GetObject("picRecordState.Image")));
            this.picRecordState.Location = new System.Drawing.Point(55, 188);
            this.picRecordState.Name = "picRecordState";
            this.picRecordState.Size = new System.Drawing.Size(26, 24);
            this.picRecordState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRecordState.TabIndex = 19;
            this.picRecordState.TabStop = false;
            // 
            // picBatterState
            // 
            this.picBatterState.BackColor = System.Drawing.Color.Transparent;
            this.picBatterState.Image = ((System.Drawing.Image)(resources.GetObject("picBatterState.Image")));
            this.picBatterState.Location = new System.Drawing.Point(31, 188);
            this.picBatterState.Name = "picBatterState";
            this.picBatterState.Size = new System.Drawing.Size(23, 24);
            this.picBatterState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBatterState.TabIndex = 20;
            this.picBatterState.TabStop = false;
            this.toolTip.ShowAlways = true;
            // 
            // lblTime
            // 
            this.lblTime.BackColor = System.Drawing.Color.Transparent;
            this.lblTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTime.Location = new System.Drawing.Point(184, 200);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(64, 16);
            this.lblTime.TabIndex = 21;
            this.lblTime.Text = "00:00";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picMemory
            // 
            this.picMemory.BackColor = System.Drawing.Color.Transparent;
            this.picMemory.Image = ((System.Drawing.Image)(resources.GetObject("picMemory.Image")));
            this.picMemory.Location = new System.Drawing.Point(87, 188);
            this.picMemory.Name = "picMemory";
            this.picMemory.Size = new System.Drawing.Size(24, 24);
            this.picMemory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMemory.TabIndex = 23;
            this.picMemory.TabStop = false;
            // 
            // lblDate
            // 
            this.lblDate.BackColor = System.Drawing.Color.Transparent;
            this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.Location = new System.Drawing.Point(159, 184);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(97, 16);
            this.lblDate.TabIndex = 24;
            this.lblDate.Text = "0000.00.00";
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblWD
            // 
            this.lblWD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblWD.Font = new System.Drawing.Font("Microsoft Sans Serif", 32F);
            this.lblWD.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblWD.Location = new System.Drawing.Point(3, 42);
            this.lblWD.Name = "lblWD";
            this.lblWD.Size = new System.Drawing.Size(157, 47);
            this.lblWD.TabIndex = 25;
            this.lblWD.Text = "000.0";
            this.lblWD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSDDW
            // 
            this.lblSDDW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblSDDW.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F);
            this.lblSDDW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSDDW.Location = new System.Drawing.Point(158, 89);
            this.lblSDDW.Name = "lblSDDW";
            this.lblSDDW.Size = new System.Drawing.Size(90, 47);
            this.lblSDDW.TabIndex = 9;
            this.lblSDDW.Text = "%RH";
            this.lblSDDW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAirpress
            // 
            this.lblAirpress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblAirpress.Font = new System.Drawing.Font("Microsoft Sans Serif", 32F);
            this.lblAirpress.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAirpress.Location = new System.Drawing.Point(3, 136);
            this.lblAirpress.Name = "lblAirpress";
            this.lblAirpress.Size = new System.Drawing.Size(157, 47);
            this.lblAirpress.TabIndex = 26;
            this.lblAirpress.Text = "000.0";
            this.lblAirpress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAirDW
            // 
            this.lblAirDW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(202)))), ((int)(((byte)(149)))));
            this.lblAirDW.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F);
            this.lblAirDW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAirDW.Location = new System.Drawing.Point(158, 136);
            this.lblAirDW.Name = "lblAirDW";
            this.lblAirDW.Size = new System.Drawing.Size(90, 47);
            this.lblAirDW.TabIndex = 27;
            this.lblAirDW.Text = "hPa";
            this.lblAirDW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // uoScreen
            // 
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblAirDW);
            this.Controls.Add(this.lblAirpress);
            this.Controls.Add(this.lblWD);
            this.Controls.Add(this.lblSD);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.picMemory);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.picBatterState);
            this.Controls.Add(this.picRecordState);
            this.Controls.Add(this.picCommState);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblIndex);
            this.Controls.Add(this.lblSDDW);
            this.Controls.Add(this.lblMemory);
            this.Controls.Add(this.lblWDDW);
            this.DoubleBuffered = true;
            this.Name = "uoScreen";
            this.Size = new System.Drawing.Size(251, 220);
            this.Load += new System.EventHandler(this.uoScreen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picCommState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRecordState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatterState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMemory)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Timer timAlarm;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picCommState;
        private System.Windows.Forms.PictureBox picRecordState;
        private System.Windows.Forms.PictureBox picBatterState;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.PictureBox picMemory;
        private System.Windows.Forms.Label lblDate;



        private System.Windows.Forms.Label lblWD;
        private System.Windows.Forms.Label lblSDDW;
        private System.Windows.Forms.Label lblAirpress;
        private System.Windows.Forms.Label lblAirDW;
    }
}
