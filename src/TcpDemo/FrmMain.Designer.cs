namespace TcpDemo
{
    partial class FrmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numUpDownServerPort = new System.Windows.Forms.NumericUpDown();
            this.txtBoxServerIp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbPagePlayFile = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.chkBoxCompatible = new System.Windows.Forms.CheckBox();
            this.numUpDownPriority = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.prgBarPlayFile = new System.Windows.Forms.ProgressBar();
            this.label4 = new System.Windows.Forms.Label();
            this.numUpDownPlayVolume = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.txtBoxPlayFile = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPageIntercom = new System.Windows.Forms.TabPage();
            this.lblIntercomSamplerate = new System.Windows.Forms.Label();
            this.cmbBoxIntercomSamplerate = new System.Windows.Forms.ComboBox();
            this.prgBarIntercomRecord = new System.Windows.Forms.ProgressBar();
            this.label10 = new System.Windows.Forms.Label();
            this.prgBarIntercomPlay = new System.Windows.Forms.ProgressBar();
            this.label9 = new System.Windows.Forms.Label();
            this.numUpDownIntercomInputGain = new System.Windows.Forms.NumericUpDown();
            this.numUpDownIntercomPriority = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbBoxIntercomPayload = new System.Windows.Forms.ComboBox();
            this.cmbBoxIntercomInputSource = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tbPageRecord = new System.Windows.Forms.TabPage();
            this.lblRecordSamplerate = new System.Windows.Forms.Label();
            this.cmbBoxRecordSamplerate = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.numUpDownRecordInputGain = new System.Windows.Forms.NumericUpDown();
            this.numUpDownRecordPriority = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbBoxRecordPayload = new System.Windows.Forms.ComboBox();
            this.cmbBoxRecordInputSource = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.prgBarRecord = new System.Windows.Forms.ProgressBar();
            this.radBtnRecord = new System.Windows.Forms.RadioButton();
            this.radBtnIntercom = new System.Windows.Forms.RadioButton();
            this.radBtnPlayFile = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ListBoxStatus = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownServerPort)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbPagePlayFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPlayVolume)).BeginInit();
            this.tbPageIntercom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownIntercomInputGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownIntercomPriority)).BeginInit();
            this.tbPageRecord.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownRecordInputGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownRecordPriority)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numUpDownServerPort);
            this.groupBox1.Controls.Add(this.txtBoxServerIp);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(445, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(343, 124);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Server";
            // 
            // numUpDownServerPort
            // 
            this.numUpDownServerPort.Location = new System.Drawing.Point(114, 75);
            this.numUpDownServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numUpDownServerPort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numUpDownServerPort.Name = "numUpDownServerPort";
            this.numUpDownServerPort.Size = new System.Drawing.Size(153, 21);
            this.numUpDownServerPort.TabIndex = 2;
            this.numUpDownServerPort.Value = new decimal(new int[] {
            65290,
            0,
            0,
            0});
            // 
            // txtBoxServerIp
            // 
            this.txtBoxServerIp.Location = new System.Drawing.Point(114, 35);
            this.txtBoxServerIp.Name = "txtBoxServerIp";
            this.txtBoxServerIp.Size = new System.Drawing.Size(153, 21);
            this.txtBoxServerIp.TabIndex = 0;
            this.txtBoxServerIp.Text = "192.168.3.101";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "Server Port";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server IP";
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Location = new System.Drawing.Point(637, 483);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(75, 23);
            this.btnDisconnect.TabIndex = 1;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.UseVisualStyleBackColor = true;
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(516, 483);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tabControl1);
            this.groupBox2.Controls.Add(this.radBtnRecord);
            this.groupBox2.Controls.Add(this.radBtnIntercom);
            this.groupBox2.Controls.Add(this.radBtnPlayFile);
            this.groupBox2.Location = new System.Drawing.Point(445, 130);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(345, 338);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Work Mode";
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tbPagePlayFile);
            this.tabControl1.Controls.Add(this.tbPageIntercom);
            this.tabControl1.Controls.Add(this.tbPageRecord);
            this.tabControl1.Location = new System.Drawing.Point(17, 57);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(310, 265);
            this.tabControl1.TabIndex = 6;
            // 
            // tbPagePlayFile
            // 
            this.tbPagePlayFile.BackColor = System.Drawing.Color.Transparent;
            this.tbPagePlayFile.Controls.Add(this.label8);
            this.tbPagePlayFile.Controls.Add(this.chkBoxCompatible);
            this.tbPagePlayFile.Controls.Add(this.numUpDownPriority);
            this.tbPagePlayFile.Controls.Add(this.label5);
            this.tbPagePlayFile.Controls.Add(this.prgBarPlayFile);
            this.tbPagePlayFile.Controls.Add(this.label4);
            this.tbPagePlayFile.Controls.Add(this.numUpDownPlayVolume);
            this.tbPagePlayFile.Controls.Add(this.label31);
            this.tbPagePlayFile.Controls.Add(this.btnOpenFile);
            this.tbPagePlayFile.Controls.Add(this.txtBoxPlayFile);
            this.tbPagePlayFile.Controls.Add(this.label3);
            this.tbPagePlayFile.Location = new System.Drawing.Point(4, 4);
            this.tbPagePlayFile.Name = "tbPagePlayFile";
            this.tbPagePlayFile.Padding = new System.Windows.Forms.Padding(3);
            this.tbPagePlayFile.Size = new System.Drawing.Size(302, 239);
            this.tbPagePlayFile.TabIndex = 0;
            this.tbPagePlayFile.Text = "PlayFile";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 152);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 10;
            this.label8.Text = "Compatible";
            // 
            // chkBoxCompatible
            // 
            this.chkBoxCompatible.AutoSize = true;
            this.chkBoxCompatible.Checked = true;
            this.chkBoxCompatible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxCompatible.Location = new System.Drawing.Point(104, 151);
            this.chkBoxCompatible.Name = "chkBoxCompatible";
            this.chkBoxCompatible.Size = new System.Drawing.Size(90, 16);
            this.chkBoxCompatible.TabIndex = 9;
            this.chkBoxCompatible.Text = "Old version";
            this.chkBoxCompatible.UseVisualStyleBackColor = true;
            // 
            // numUpDownPriority
            // 
            this.numUpDownPriority.Location = new System.Drawing.Point(74, 68);
            this.numUpDownPriority.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUpDownPriority.Name = "numUpDownPriority";
            this.numUpDownPriority.Size = new System.Drawing.Size(120, 21);
            this.numUpDownPriority.TabIndex = 2;
            this.numUpDownPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "Priority";
            // 
            // prgBarPlayFile
            // 
            this.prgBarPlayFile.Location = new System.Drawing.Point(14, 212);
            this.prgBarPlayFile.Name = "prgBarPlayFile";
            this.prgBarPlayFile.Size = new System.Drawing.Size(272, 23);
            this.prgBarPlayFile.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 188);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "Play progress";
            // 
            // numUpDownPlayVolume
            // 
            this.numUpDownPlayVolume.Location = new System.Drawing.Point(73, 111);
            this.numUpDownPlayVolume.Name = "numUpDownPlayVolume";
            this.numUpDownPlayVolume.Size = new System.Drawing.Size(120, 21);
            this.numUpDownPlayVolume.TabIndex = 3;
            this.numUpDownPlayVolume.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(12, 113);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(41, 12);
            this.label31.TabIndex = 7;
            this.label31.Text = "Volume";
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Location = new System.Drawing.Point(255, 26);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(40, 23);
            this.btnOpenFile.TabIndex = 1;
            this.btnOpenFile.Text = "Open";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // txtBoxPlayFile
            // 
            this.txtBoxPlayFile.Enabled = false;
            this.txtBoxPlayFile.Location = new System.Drawing.Point(73, 27);
            this.txtBoxPlayFile.Name = "txtBoxPlayFile";
            this.txtBoxPlayFile.Size = new System.Drawing.Size(180, 21);
            this.txtBoxPlayFile.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "AudioFile";
            // 
            // tbPageIntercom
            // 
            this.tbPageIntercom.BackColor = System.Drawing.Color.Transparent;
            this.tbPageIntercom.Controls.Add(this.lblIntercomSamplerate);
            this.tbPageIntercom.Controls.Add(this.cmbBoxIntercomSamplerate);
            this.tbPageIntercom.Controls.Add(this.prgBarIntercomRecord);
            this.tbPageIntercom.Controls.Add(this.label10);
            this.tbPageIntercom.Controls.Add(this.prgBarIntercomPlay);
            this.tbPageIntercom.Controls.Add(this.label9);
            this.tbPageIntercom.Controls.Add(this.numUpDownIntercomInputGain);
            this.tbPageIntercom.Controls.Add(this.numUpDownIntercomPriority);
            this.tbPageIntercom.Controls.Add(this.label6);
            this.tbPageIntercom.Controls.Add(this.cmbBoxIntercomPayload);
            this.tbPageIntercom.Controls.Add(this.cmbBoxIntercomInputSource);
            this.tbPageIntercom.Controls.Add(this.label13);
            this.tbPageIntercom.Controls.Add(this.label12);
            this.tbPageIntercom.Controls.Add(this.label11);
            this.tbPageIntercom.Location = new System.Drawing.Point(4, 4);
            this.tbPageIntercom.Name = "tbPageIntercom";
            this.tbPageIntercom.Padding = new System.Windows.Forms.Padding(3);
            this.tbPageIntercom.Size = new System.Drawing.Size(302, 239);
            this.tbPageIntercom.TabIndex = 1;
            this.tbPageIntercom.Text = "Intercom";
            // 
            // lblIntercomSamplerate
            // 
            this.lblIntercomSamplerate.AutoSize = true;
            this.lblIntercomSamplerate.Location = new System.Drawing.Point(28, 121);
            this.lblIntercomSamplerate.Name = "lblIntercomSamplerate";
            this.lblIntercomSamplerate.Size = new System.Drawing.Size(65, 12);
            this.lblIntercomSamplerate.TabIndex = 6;
            this.lblIntercomSamplerate.Text = "Samplerate";
            // 
            // cmbBoxIntercomSamplerate
            // 
            this.cmbBoxIntercomSamplerate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxIntercomSamplerate.FormattingEnabled = true;
            this.cmbBoxIntercomSamplerate.Items.AddRange(new object[] {
            "8000",
            "16000"});
            this.cmbBoxIntercomSamplerate.Location = new System.Drawing.Point(135, 117);
            this.cmbBoxIntercomSamplerate.Name = "cmbBoxIntercomSamplerate";
            this.cmbBoxIntercomSamplerate.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxIntercomSamplerate.TabIndex = 7;
            // 
            // prgBarIntercomRecord
            // 
            this.prgBarIntercomRecord.Location = new System.Drawing.Point(135, 220);
            this.prgBarIntercomRecord.Name = "prgBarIntercomRecord";
            this.prgBarIntercomRecord.Size = new System.Drawing.Size(155, 23);
            this.prgBarIntercomRecord.TabIndex = 13;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(28, 224);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 12;
            this.label10.Text = "Recorder";
            // 
            // prgBarIntercomPlay
            // 
            this.prgBarIntercomPlay.Location = new System.Drawing.Point(135, 184);
            this.prgBarIntercomPlay.Name = "prgBarIntercomPlay";
            this.prgBarIntercomPlay.Size = new System.Drawing.Size(155, 23);
            this.prgBarIntercomPlay.TabIndex = 11;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(28, 188);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 12);
            this.label9.TabIndex = 10;
            this.label9.Text = "Speaker";
            // 
            // numUpDownIntercomInputGain
            // 
            this.numUpDownIntercomInputGain.Location = new System.Drawing.Point(135, 51);
            this.numUpDownIntercomInputGain.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUpDownIntercomInputGain.Name = "numUpDownIntercomInputGain";
            this.numUpDownIntercomInputGain.Size = new System.Drawing.Size(120, 21);
            this.numUpDownIntercomInputGain.TabIndex = 3;
            this.numUpDownIntercomInputGain.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // numUpDownIntercomPriority
            // 
            this.numUpDownIntercomPriority.Location = new System.Drawing.Point(135, 150);
            this.numUpDownIntercomPriority.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUpDownIntercomPriority.Name = "numUpDownIntercomPriority";
            this.numUpDownIntercomPriority.Size = new System.Drawing.Size(120, 21);
            this.numUpDownIntercomPriority.TabIndex = 9;
            this.numUpDownIntercomPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(28, 154);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 8;
            this.label6.Text = "Priority";
            // 
            // cmbBoxIntercomPayload
            // 
            this.cmbBoxIntercomPayload.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxIntercomPayload.FormattingEnabled = true;
            this.cmbBoxIntercomPayload.Items.AddRange(new object[] {
            "g711u",
            "g711a",
            "g722",
            "pcm"});
            this.cmbBoxIntercomPayload.Location = new System.Drawing.Point(135, 84);
            this.cmbBoxIntercomPayload.Name = "cmbBoxIntercomPayload";
            this.cmbBoxIntercomPayload.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxIntercomPayload.TabIndex = 5;
            this.cmbBoxIntercomPayload.SelectedIndexChanged += new System.EventHandler(this.cmbBoxIntercomPayload_SelectedIndexChanged);
            // 
            // cmbBoxIntercomInputSource
            // 
            this.cmbBoxIntercomInputSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxIntercomInputSource.FormattingEnabled = true;
            this.cmbBoxIntercomInputSource.Items.AddRange(new object[] {
            "mic"});
            this.cmbBoxIntercomInputSource.Location = new System.Drawing.Point(135, 19);
            this.cmbBoxIntercomInputSource.Name = "cmbBoxIntercomInputSource";
            this.cmbBoxIntercomInputSource.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxIntercomInputSource.TabIndex = 1;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(28, 88);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(47, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "Payload";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(28, 54);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(59, 12);
            this.label12.TabIndex = 2;
            this.label12.Text = "InputGain";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(28, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(71, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "InputSource";
            // 
            // tbPageRecord
            // 
            this.tbPageRecord.BackColor = System.Drawing.Color.Transparent;
            this.tbPageRecord.Controls.Add(this.lblRecordSamplerate);
            this.tbPageRecord.Controls.Add(this.cmbBoxRecordSamplerate);
            this.tbPageRecord.Controls.Add(this.label14);
            this.tbPageRecord.Controls.Add(this.numUpDownRecordInputGain);
            this.tbPageRecord.Controls.Add(this.numUpDownRecordPriority);
            this.tbPageRecord.Controls.Add(this.label15);
            this.tbPageRecord.Controls.Add(this.cmbBoxRecordPayload);
            this.tbPageRecord.Controls.Add(this.cmbBoxRecordInputSource);
            this.tbPageRecord.Controls.Add(this.label17);
            this.tbPageRecord.Controls.Add(this.label18);
            this.tbPageRecord.Controls.Add(this.label19);
            this.tbPageRecord.Controls.Add(this.prgBarRecord);
            this.tbPageRecord.Location = new System.Drawing.Point(4, 4);
            this.tbPageRecord.Name = "tbPageRecord";
            this.tbPageRecord.Size = new System.Drawing.Size(302, 239);
            this.tbPageRecord.TabIndex = 2;
            this.tbPageRecord.Text = "Record";
            // 
            // lblRecordSamplerate
            // 
            this.lblRecordSamplerate.AutoSize = true;
            this.lblRecordSamplerate.Location = new System.Drawing.Point(28, 121);
            this.lblRecordSamplerate.Name = "lblRecordSamplerate";
            this.lblRecordSamplerate.Size = new System.Drawing.Size(65, 12);
            this.lblRecordSamplerate.TabIndex = 6;
            this.lblRecordSamplerate.Text = "Samplerate";
            // 
            // cmbBoxRecordSamplerate
            // 
            this.cmbBoxRecordSamplerate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxRecordSamplerate.FormattingEnabled = true;
            this.cmbBoxRecordSamplerate.Items.AddRange(new object[] {
            "8000",
            "16000",
            "24000",
            "32000"});
            this.cmbBoxRecordSamplerate.Location = new System.Drawing.Point(135, 117);
            this.cmbBoxRecordSamplerate.Name = "cmbBoxRecordSamplerate";
            this.cmbBoxRecordSamplerate.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxRecordSamplerate.TabIndex = 7;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(28, 188);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(47, 12);
            this.label14.TabIndex = 10;
            this.label14.Text = "Speaker";
            // 
            // numUpDownRecordInputGain
            // 
            this.numUpDownRecordInputGain.Location = new System.Drawing.Point(135, 51);
            this.numUpDownRecordInputGain.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUpDownRecordInputGain.Name = "numUpDownRecordInputGain";
            this.numUpDownRecordInputGain.Size = new System.Drawing.Size(120, 21);
            this.numUpDownRecordInputGain.TabIndex = 3;
            this.numUpDownRecordInputGain.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // numUpDownRecordPriority
            // 
            this.numUpDownRecordPriority.Location = new System.Drawing.Point(135, 150);
            this.numUpDownRecordPriority.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUpDownRecordPriority.Name = "numUpDownRecordPriority";
            this.numUpDownRecordPriority.Size = new System.Drawing.Size(120, 21);
            this.numUpDownRecordPriority.TabIndex = 9;
            this.numUpDownRecordPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(28, 154);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 8;
            this.label15.Text = "Priority";
            // 
            // cmbBoxRecordPayload
            // 
            this.cmbBoxRecordPayload.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxRecordPayload.FormattingEnabled = true;
            this.cmbBoxRecordPayload.Items.AddRange(new object[] {
            "g711u",
            "g711a",
            "g722",
            "pcm"});
            this.cmbBoxRecordPayload.Location = new System.Drawing.Point(135, 84);
            this.cmbBoxRecordPayload.Name = "cmbBoxRecordPayload";
            this.cmbBoxRecordPayload.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxRecordPayload.TabIndex = 5;
            this.cmbBoxRecordPayload.SelectedIndexChanged += new System.EventHandler(this.cmbBoxRecordPayload_SelectedIndexChanged);
            // 
            // cmbBoxRecordInputSource
            // 
            this.cmbBoxRecordInputSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxRecordInputSource.FormattingEnabled = true;
            this.cmbBoxRecordInputSource.Items.AddRange(new object[] {
            "mic",
            "linein",
            "mix"});
            this.cmbBoxRecordInputSource.Location = new System.Drawing.Point(135, 19);
            this.cmbBoxRecordInputSource.Name = "cmbBoxRecordInputSource";
            this.cmbBoxRecordInputSource.Size = new System.Drawing.Size(120, 20);
            this.cmbBoxRecordInputSource.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(28, 88);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(47, 12);
            this.label17.TabIndex = 4;
            this.label17.Text = "Payload";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(28, 54);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 12);
            this.label18.TabIndex = 2;
            this.label18.Text = "InputGain";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(28, 22);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(71, 12);
            this.label19.TabIndex = 0;
            this.label19.Text = "InputSource";
            // 
            // prgBarRecord
            // 
            this.prgBarRecord.Location = new System.Drawing.Point(135, 184);
            this.prgBarRecord.Name = "prgBarRecord";
            this.prgBarRecord.Size = new System.Drawing.Size(155, 23);
            this.prgBarRecord.TabIndex = 11;
            // 
            // radBtnRecord
            // 
            this.radBtnRecord.AutoSize = true;
            this.radBtnRecord.Location = new System.Drawing.Point(230, 29);
            this.radBtnRecord.Name = "radBtnRecord";
            this.radBtnRecord.Size = new System.Drawing.Size(59, 16);
            this.radBtnRecord.TabIndex = 2;
            this.radBtnRecord.TabStop = true;
            this.radBtnRecord.Text = "Record";
            this.radBtnRecord.UseVisualStyleBackColor = true;
            this.radBtnRecord.CheckedChanged += new System.EventHandler(this.radBtnRecord_CheckedChanged);
            // 
            // radBtnIntercom
            // 
            this.radBtnIntercom.AutoSize = true;
            this.radBtnIntercom.Location = new System.Drawing.Point(123, 29);
            this.radBtnIntercom.Name = "radBtnIntercom";
            this.radBtnIntercom.Size = new System.Drawing.Size(71, 16);
            this.radBtnIntercom.TabIndex = 1;
            this.radBtnIntercom.TabStop = true;
            this.radBtnIntercom.Text = "Intercom";
            this.radBtnIntercom.UseVisualStyleBackColor = true;
            this.radBtnIntercom.CheckedChanged += new System.EventHandler(this.radBtnIntercom_CheckedChanged);
            // 
            // radBtnPlayFile
            // 
            this.radBtnPlayFile.AutoSize = true;
            this.radBtnPlayFile.Checked = true;
            this.radBtnPlayFile.Location = new System.Drawing.Point(22, 29);
            this.radBtnPlayFile.Name = "radBtnPlayFile";
            this.radBtnPlayFile.Size = new System.Drawing.Size(77, 16);
            this.radBtnPlayFile.TabIndex = 0;
            this.radBtnPlayFile.TabStop = true;
            this.radBtnPlayFile.Text = "Play file";
            this.radBtnPlayFile.UseVisualStyleBackColor = true;
            this.radBtnPlayFile.CheckedChanged += new System.EventHandler(this.radBtnPlayFile_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ListBoxStatus);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(429, 519);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Log information";
            // 
            // ListBoxStatus
            // 
            this.ListBoxStatus.ContextMenuStrip = this.contextMenuStrip1;
            this.ListBoxStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListBoxStatus.FormattingEnabled = true;
            this.ListBoxStatus.HorizontalScrollbar = true;
            this.ListBoxStatus.ItemHeight = 12;
            this.ListBoxStatus.Location = new System.Drawing.Point(3, 17);
            this.ListBoxStatus.Name = "ListBoxStatus";
            this.ListBoxStatus.Size = new System.Drawing.Size(423, 499);
            this.ListBoxStatus.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemCopy});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(107, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // MenuItemCopy
            // 
            this.MenuItemCopy.Name = "MenuItemCopy";
            this.MenuItemCopy.Size = new System.Drawing.Size(106, 22);
            this.MenuItemCopy.Text = "Copy";
            this.MenuItemCopy.Click += new System.EventHandler(this.MenuItemCopy_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "MP3 (*.mp3)|*.mp3|Wave (*.wav)|*.wav";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 519);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tcp Demo V1.0";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownServerPort)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tbPagePlayFile.ResumeLayout(false);
            this.tbPagePlayFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPlayVolume)).EndInit();
            this.tbPageIntercom.ResumeLayout(false);
            this.tbPageIntercom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownIntercomInputGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownIntercomPriority)).EndInit();
            this.tbPageRecord.ResumeLayout(false);
            this.tbPageRecord.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownRecordInputGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownRecordPriority)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
 
        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBoxServerIp;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbPagePlayFile;
        private System.Windows.Forms.TabPage tbPageIntercom;
        private System.Windows.Forms.RadioButton radBtnRecord;
        private System.Windows.Forms.RadioButton radBtnIntercom;
        private System.Windows.Forms.RadioButton radBtnPlayFile;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListBox ListBoxStatus;
        private System.Windows.Forms.ProgressBar prgBarPlayFile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numUpDownPlayVolume;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btnOpenFile;
        private System.Windows.Forms.TextBox txtBoxPlayFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tbPageRecord;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemCopy;
        private System.Windows.Forms.NumericUpDown numUpDownPriority;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.NumericUpDown numUpDownIntercomInputGain;
        private System.Windows.Forms.NumericUpDown numUpDownIntercomPriority;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbBoxIntercomPayload;
        private System.Windows.Forms.ComboBox cmbBoxIntercomInputSource;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ProgressBar prgBarRecord;
        private System.Windows.Forms.ProgressBar prgBarIntercomRecord;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ProgressBar prgBarIntercomPlay;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numUpDownRecordInputGain;
        private System.Windows.Forms.NumericUpDown numUpDownRecordPriority;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cmbBoxRecordPayload;
        private System.Windows.Forms.ComboBox cmbBoxRecordInputSource;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox chkBoxCompatible;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numUpDownServerPort;
        private System.Windows.Forms.Label lblIntercomSamplerate;
        private System.Windows.Forms.ComboBox cmbBoxIntercomSamplerate;
        private System.Windows.Forms.Label lblRecordSamplerate;
        private System.Windows.Forms.ComboBox cmbBoxRecordSamplerate;
    }
}
