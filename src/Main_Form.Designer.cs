namespace Shadow_Certification
{
    partial class Main_Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.Port_Label = new System.Windows.Forms.Label();
            this.Port_ComboBox = new System.Windows.Forms.ComboBox();
            this.USB_Interface_CheckBox = new System.Windows.Forms.CheckBox();
            this.Connect_Button = new System.Windows.Forms.Button();
            this.Commands_GroupBox = new System.Windows.Forms.GroupBox();
            this.Read_Version_Button = new System.Windows.Forms.Button();
            this.Reset_Button = new System.Windows.Forms.Button();
            this.Modem_On_Button = new System.Windows.Forms.Button();
            this.Modem_Off_Button = new System.Windows.Forms.Button();
            this.AT_Command_Label = new System.Windows.Forms.Label();
            this.AT_Command_TextBox = new System.Windows.Forms.TextBox();
            this.Send_AT_Command_Button = new System.Windows.Forms.Button();
            this.TX_Power_Label = new System.Windows.Forms.Label();
            this.TX_Power_NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Set_TX_Power_Button = new System.Windows.Forms.Button();
            this.Channel_Label = new System.Windows.Forms.Label();
            this.Channel_NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Start_Advertising_Button = new System.Windows.Forms.Button();
            this.Stop_Advertising_Button = new System.Windows.Forms.Button();
            this.Start_Tone_CW_Button = new System.Windows.Forms.Button();
            this.Stop_Tone_CW_Button = new System.Windows.Forms.Button();
            this.Start_Transsmiter_Test_Button = new System.Windows.Forms.Button();
            this.Stop_Transsmiter_Test_Button = new System.Windows.Forms.Button();
            this.Start_Reciever_Test_Button = new System.Windows.Forms.Button();
            this.Stop_Reciever_Test_Button = new System.Windows.Forms.Button();
            this.Hardware_Validation_CheckBox = new System.Windows.Forms.CheckBox();
            this.Upgrade_Firmware_Button = new System.Windows.Forms.Button();
            this.Hardware_Type_Label = new System.Windows.Forms.Label();
            this.Progress_Bar = new System.Windows.Forms.ProgressBar();
            this.Progress_Label = new System.Windows.Forms.Label();
            this.Last_Sending_Time_Label = new System.Windows.Forms.Label();
            this.Last_Response_Time_Label = new System.Windows.Forms.Label();
            this.Commands_ListView = new System.Windows.Forms.ListView();
            this.Log_ListBox = new System.Windows.Forms.ListBox();
            this.Reference_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Type_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Status_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Sending_Time_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Response_Time_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Response_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.GUI_Timer = new System.Windows.Forms.Timer(this.components);
            this.Commands_GroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TX_Power_NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Channel_NumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Port_Label
            // 
            this.Port_Label.AutoSize = true;
            this.Port_Label.Location = new System.Drawing.Point(12, 15);
            this.Port_Label.Name = "Port_Label";
            this.Port_Label.Size = new System.Drawing.Size(35, 13);
            this.Port_Label.Text = "Port:";
            // 
            // Port_ComboBox
            // 
            this.Port_ComboBox.FormattingEnabled = true;
            this.Port_ComboBox.Location = new System.Drawing.Point(50, 12);
            this.Port_ComboBox.Name = "Port_ComboBox";
            this.Port_ComboBox.Size = new System.Drawing.Size(180, 21);
            // 
            // USB_Interface_CheckBox
            // 
            this.USB_Interface_CheckBox.Location = new System.Drawing.Point(245, 14);
            this.USB_Interface_CheckBox.Name = "USB_Interface_CheckBox";
            this.USB_Interface_CheckBox.Size = new System.Drawing.Size(110, 17);
            this.USB_Interface_CheckBox.Text = "USB Interface";
            this.USB_Interface_CheckBox.UseVisualStyleBackColor = true;
            // 
            // Connect_Button
            // 
            this.Connect_Button.Location = new System.Drawing.Point(365, 10);
            this.Connect_Button.Name = "Connect_Button";
            this.Connect_Button.Size = new System.Drawing.Size(100, 25);
            this.Connect_Button.Text = "Connect";
            this.Connect_Button.UseVisualStyleBackColor = true;
            this.Connect_Button.Click += new System.EventHandler(this.Connect_Button_Click);
            // 
            // Commands_GroupBox
            // 
            this.Commands_GroupBox.Controls.Add(this.Read_Version_Button);
            this.Commands_GroupBox.Controls.Add(this.Reset_Button);
            this.Commands_GroupBox.Controls.Add(this.Modem_On_Button);
            this.Commands_GroupBox.Controls.Add(this.Modem_Off_Button);
            this.Commands_GroupBox.Controls.Add(this.AT_Command_Label);
            this.Commands_GroupBox.Controls.Add(this.AT_Command_TextBox);
            this.Commands_GroupBox.Controls.Add(this.Send_AT_Command_Button);
            this.Commands_GroupBox.Controls.Add(this.TX_Power_Label);
            this.Commands_GroupBox.Controls.Add(this.TX_Power_NumericUpDown);
            this.Commands_GroupBox.Controls.Add(this.Set_TX_Power_Button);
            this.Commands_GroupBox.Controls.Add(this.Channel_Label);
            this.Commands_GroupBox.Controls.Add(this.Channel_NumericUpDown);
            this.Commands_GroupBox.Controls.Add(this.Start_Advertising_Button);
            this.Commands_GroupBox.Controls.Add(this.Stop_Advertising_Button);
            this.Commands_GroupBox.Controls.Add(this.Start_Tone_CW_Button);
            this.Commands_GroupBox.Controls.Add(this.Stop_Tone_CW_Button);
            this.Commands_GroupBox.Controls.Add(this.Start_Transsmiter_Test_Button);
            this.Commands_GroupBox.Controls.Add(this.Stop_Transsmiter_Test_Button);
            this.Commands_GroupBox.Controls.Add(this.Start_Reciever_Test_Button);
            this.Commands_GroupBox.Controls.Add(this.Stop_Reciever_Test_Button);
            this.Commands_GroupBox.Controls.Add(this.Hardware_Validation_CheckBox);
            this.Commands_GroupBox.Controls.Add(this.Upgrade_Firmware_Button);
            this.Commands_GroupBox.Controls.Add(this.Hardware_Type_Label);
            this.Commands_GroupBox.Location = new System.Drawing.Point(12, 45);
            this.Commands_GroupBox.Name = "Commands_GroupBox";
            this.Commands_GroupBox.Size = new System.Drawing.Size(896, 187);
            this.Commands_GroupBox.Text = "Commands";
            // 
            // Read_Version_Button
            // 
            this.Read_Version_Button.Location = new System.Drawing.Point(10, 22);
            this.Read_Version_Button.Name = "Read_Version_Button";
            this.Read_Version_Button.Size = new System.Drawing.Size(100, 25);
            this.Read_Version_Button.Tag = Shadow_Certification.Messages_Types_Enum.DEVICE_VERSION_MESSAGE;
            this.Read_Version_Button.Text = "Read Version";
            this.Read_Version_Button.UseVisualStyleBackColor = true;
            this.Read_Version_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Reset_Button
            // 
            this.Reset_Button.Location = new System.Drawing.Point(115, 22);
            this.Reset_Button.Name = "Reset_Button";
            this.Reset_Button.Size = new System.Drawing.Size(100, 25);
            this.Reset_Button.Tag = Shadow_Certification.Messages_Types_Enum.DO_RESET_TO_DEVICE_MESSAGE;
            this.Reset_Button.Text = "Reset";
            this.Reset_Button.UseVisualStyleBackColor = true;
            this.Reset_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Modem_On_Button
            // 
            this.Modem_On_Button.Location = new System.Drawing.Point(220, 22);
            this.Modem_On_Button.Name = "Modem_On_Button";
            this.Modem_On_Button.Size = new System.Drawing.Size(100, 25);
            this.Modem_On_Button.Tag = Shadow_Certification.Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE;
            this.Modem_On_Button.Text = "Modem On";
            this.Modem_On_Button.UseVisualStyleBackColor = true;
            this.Modem_On_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Modem_Off_Button
            // 
            this.Modem_Off_Button.Location = new System.Drawing.Point(325, 22);
            this.Modem_Off_Button.Name = "Modem_Off_Button";
            this.Modem_Off_Button.Size = new System.Drawing.Size(100, 25);
            this.Modem_Off_Button.Tag = Shadow_Certification.Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE;
            this.Modem_Off_Button.Text = "Modem Off";
            this.Modem_Off_Button.UseVisualStyleBackColor = true;
            this.Modem_Off_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // AT_Command_Label
            // 
            this.AT_Command_Label.AutoSize = true;
            this.AT_Command_Label.Location = new System.Drawing.Point(440, 28);
            this.AT_Command_Label.Name = "AT_Command_Label";
            this.AT_Command_Label.Size = new System.Drawing.Size(70, 13);
            this.AT_Command_Label.Text = "AT Command:";
            // 
            // AT_Command_TextBox
            // 
            this.AT_Command_TextBox.Location = new System.Drawing.Point(520, 24);
            this.AT_Command_TextBox.Name = "AT_Command_TextBox";
            this.AT_Command_TextBox.Size = new System.Drawing.Size(250, 20);
            this.AT_Command_TextBox.Text = "AT";
            // 
            // Send_AT_Command_Button
            // 
            this.Send_AT_Command_Button.Location = new System.Drawing.Point(780, 22);
            this.Send_AT_Command_Button.Name = "Send_AT_Command_Button";
            this.Send_AT_Command_Button.Size = new System.Drawing.Size(100, 25);
            this.Send_AT_Command_Button.Text = "Send";
            this.Send_AT_Command_Button.UseVisualStyleBackColor = true;
            this.Send_AT_Command_Button.Click += new System.EventHandler(this.Send_AT_Command_Button_Click);
            // 
            // TX_Power_Label
            // 
            this.TX_Power_Label.AutoSize = true;
            this.TX_Power_Label.Location = new System.Drawing.Point(10, 61);
            this.TX_Power_Label.Name = "TX_Power_Label";
            this.TX_Power_Label.Size = new System.Drawing.Size(85, 13);
            this.TX_Power_Label.Text = "TX Power (dBm):";
            // 
            // TX_Power_NumericUpDown
            // 
            this.TX_Power_NumericUpDown.Location = new System.Drawing.Point(115, 58);
            this.TX_Power_NumericUpDown.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.TX_Power_NumericUpDown.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.TX_Power_NumericUpDown.Name = "TX_Power_NumericUpDown";
            this.TX_Power_NumericUpDown.Size = new System.Drawing.Size(60, 20);
            // 
            // Set_TX_Power_Button
            // 
            this.Set_TX_Power_Button.Location = new System.Drawing.Point(185, 55);
            this.Set_TX_Power_Button.Name = "Set_TX_Power_Button";
            this.Set_TX_Power_Button.Size = new System.Drawing.Size(80, 25);
            this.Set_TX_Power_Button.Text = "Set";
            this.Set_TX_Power_Button.UseVisualStyleBackColor = true;
            this.Set_TX_Power_Button.Click += new System.EventHandler(this.Set_TX_Power_Button_Click);
            // 
            // Channel_Label
            // 
            this.Channel_Label.AutoSize = true;
            this.Channel_Label.Location = new System.Drawing.Point(300, 61);
            this.Channel_Label.Name = "Channel_Label";
            this.Channel_Label.Size = new System.Drawing.Size(49, 13);
            this.Channel_Label.Text = "Channel:";
            // 
            // Channel_NumericUpDown
            // 
            this.Channel_NumericUpDown.Location = new System.Drawing.Point(360, 58);
            this.Channel_NumericUpDown.Maximum = new decimal(new int[] {
            39,
            0,
            0,
            0});
            this.Channel_NumericUpDown.Name = "Channel_NumericUpDown";
            this.Channel_NumericUpDown.Size = new System.Drawing.Size(60, 20);
            // 
            // Start_Advertising_Button
            // 
            this.Start_Advertising_Button.Location = new System.Drawing.Point(10, 88);
            this.Start_Advertising_Button.Name = "Start_Advertising_Button";
            this.Start_Advertising_Button.Size = new System.Drawing.Size(140, 25);
            this.Start_Advertising_Button.Tag = Shadow_Certification.Messages_Types_Enum.START_BLUETOOTH_ADVERTISING_MESSAGE;
            this.Start_Advertising_Button.Text = "Start Advertising";
            this.Start_Advertising_Button.UseVisualStyleBackColor = true;
            this.Start_Advertising_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Stop_Advertising_Button
            // 
            this.Stop_Advertising_Button.Location = new System.Drawing.Point(155, 88);
            this.Stop_Advertising_Button.Name = "Stop_Advertising_Button";
            this.Stop_Advertising_Button.Size = new System.Drawing.Size(140, 25);
            this.Stop_Advertising_Button.Tag = Shadow_Certification.Messages_Types_Enum.STOP_BLUETOOTH_ADVERTISING_MESSAGE;
            this.Stop_Advertising_Button.Text = "Stop Advertising";
            this.Stop_Advertising_Button.UseVisualStyleBackColor = true;
            this.Stop_Advertising_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Start_Tone_CW_Button
            // 
            this.Start_Tone_CW_Button.Location = new System.Drawing.Point(300, 88);
            this.Start_Tone_CW_Button.Name = "Start_Tone_CW_Button";
            this.Start_Tone_CW_Button.Size = new System.Drawing.Size(140, 25);
            this.Start_Tone_CW_Button.Tag = Shadow_Certification.Messages_Types_Enum.START_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE;
            this.Start_Tone_CW_Button.Text = "Start Tone CW";
            this.Start_Tone_CW_Button.UseVisualStyleBackColor = true;
            this.Start_Tone_CW_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Stop_Tone_CW_Button
            // 
            this.Stop_Tone_CW_Button.Location = new System.Drawing.Point(445, 88);
            this.Stop_Tone_CW_Button.Name = "Stop_Tone_CW_Button";
            this.Stop_Tone_CW_Button.Size = new System.Drawing.Size(140, 25);
            this.Stop_Tone_CW_Button.Tag = Shadow_Certification.Messages_Types_Enum.STOP_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE;
            this.Stop_Tone_CW_Button.Text = "Stop Tone CW";
            this.Stop_Tone_CW_Button.UseVisualStyleBackColor = true;
            this.Stop_Tone_CW_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Start_Transsmiter_Test_Button
            // 
            this.Start_Transsmiter_Test_Button.Location = new System.Drawing.Point(10, 121);
            this.Start_Transsmiter_Test_Button.Name = "Start_Transsmiter_Test_Button";
            this.Start_Transsmiter_Test_Button.Size = new System.Drawing.Size(140, 25);
            this.Start_Transsmiter_Test_Button.Tag = Shadow_Certification.Messages_Types_Enum.START_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE;
            this.Start_Transsmiter_Test_Button.Text = "Start Transmitter Test";
            this.Start_Transsmiter_Test_Button.UseVisualStyleBackColor = true;
            this.Start_Transsmiter_Test_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Stop_Transsmiter_Test_Button
            // 
            this.Stop_Transsmiter_Test_Button.Location = new System.Drawing.Point(155, 121);
            this.Stop_Transsmiter_Test_Button.Name = "Stop_Transsmiter_Test_Button";
            this.Stop_Transsmiter_Test_Button.Size = new System.Drawing.Size(140, 25);
            this.Stop_Transsmiter_Test_Button.Tag = Shadow_Certification.Messages_Types_Enum.STOP_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE;
            this.Stop_Transsmiter_Test_Button.Text = "Stop Transmitter Test";
            this.Stop_Transsmiter_Test_Button.UseVisualStyleBackColor = true;
            this.Stop_Transsmiter_Test_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Start_Reciever_Test_Button
            // 
            this.Start_Reciever_Test_Button.Location = new System.Drawing.Point(300, 121);
            this.Start_Reciever_Test_Button.Name = "Start_Reciever_Test_Button";
            this.Start_Reciever_Test_Button.Size = new System.Drawing.Size(140, 25);
            this.Start_Reciever_Test_Button.Tag = Shadow_Certification.Messages_Types_Enum.START_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE;
            this.Start_Reciever_Test_Button.Text = "Start Receiver Test";
            this.Start_Reciever_Test_Button.UseVisualStyleBackColor = true;
            this.Start_Reciever_Test_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Stop_Reciever_Test_Button
            // 
            this.Stop_Reciever_Test_Button.Location = new System.Drawing.Point(445, 121);
            this.Stop_Reciever_Test_Button.Name = "Stop_Reciever_Test_Button";
            this.Stop_Reciever_Test_Button.Size = new System.Drawing.Size(140, 25);
            this.Stop_Reciever_Test_Button.Tag = Shadow_Certification.Messages_Types_Enum.STOP_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE;
            this.Stop_Reciever_Test_Button.Text = "Stop Receiver Test";
            this.Stop_Reciever_Test_Button.UseVisualStyleBackColor = true;
            this.Stop_Reciever_Test_Button.Click += new System.EventHandler(this.Command_Button_Click);
            // 
            // Hardware_Validation_CheckBox
            // 
            this.Hardware_Validation_CheckBox.Location = new System.Drawing.Point(10, 158);
            this.Hardware_Validation_CheckBox.Name = "Hardware_Validation_CheckBox";
            this.Hardware_Validation_CheckBox.Size = new System.Drawing.Size(140, 17);
            this.Hardware_Validation_CheckBox.Text = "Hardware Validation";
            this.Hardware_Validation_CheckBox.UseVisualStyleBackColor = true;
            // 
            // Upgrade_Firmware_Button
            // 
            this.Upgrade_Firmware_Button.Location = new System.Drawing.Point(155, 154);
            this.Upgrade_Firmware_Button.Name = "Upgrade_Firmware_Button";
            this.Upgrade_Firmware_Button.Size = new System.Drawing.Size(140, 25);
            this.Upgrade_Firmware_Button.Text = "Upgrade Firmware...";
            this.Upgrade_Firmware_Button.UseVisualStyleBackColor = true;
            this.Upgrade_Firmware_Button.Click += new System.EventHandler(this.Upgrade_Firmware_Button_Click);
            // 
            // Hardware_Type_Label
            // 
            this.Hardware_Type_Label.Location = new System.Drawing.Point(305, 160);
            this.Hardware_Type_Label.Name = "Hardware_Type_Label";
            this.Hardware_Type_Label.Size = new System.Drawing.Size(300, 13);
            this.Hardware_Type_Label.Text = "";
            // 
            // Progress_Bar
            // 
            this.Progress_Bar.Location = new System.Drawing.Point(12, 240);
            this.Progress_Bar.Name = "Progress_Bar";
            this.Progress_Bar.Size = new System.Drawing.Size(300, 20);
            // 
            // Progress_Label
            // 
            this.Progress_Label.Location = new System.Drawing.Point(320, 244);
            this.Progress_Label.Name = "Progress_Label";
            this.Progress_Label.Size = new System.Drawing.Size(120, 13);
            this.Progress_Label.Text = "No Commands To Send";
            // 
            // Last_Sending_Time_Label
            // 
            this.Last_Sending_Time_Label.Location = new System.Drawing.Point(450, 244);
            this.Last_Sending_Time_Label.Name = "Last_Sending_Time_Label";
            this.Last_Sending_Time_Label.Size = new System.Drawing.Size(220, 13);
            this.Last_Sending_Time_Label.Text = "Last Sending:";
            // 
            // Last_Response_Time_Label
            // 
            this.Last_Response_Time_Label.Location = new System.Drawing.Point(680, 244);
            this.Last_Response_Time_Label.Name = "Last_Response_Time_Label";
            this.Last_Response_Time_Label.Size = new System.Drawing.Size(228, 13);
            this.Last_Response_Time_Label.Text = "Last Response:";
            // 
            // Commands_ListView
            // 
            this.Commands_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Reference_ColumnHeader,
            this.Type_ColumnHeader,
            this.Status_ColumnHeader,
            this.Sending_Time_ColumnHeader,
            this.Response_Time_ColumnHeader,
            this.Response_ColumnHeader});
            this.Commands_ListView.FullRowSelect = true;
            this.Commands_ListView.GridLines = true;
            this.Commands_ListView.HideSelection = false;
            this.Commands_ListView.Location = new System.Drawing.Point(12, 268);
            this.Commands_ListView.Name = "Commands_ListView";
            this.Commands_ListView.Size = new System.Drawing.Size(896, 200);
            this.Commands_ListView.UseCompatibleStateImageBehavior = false;
            this.Commands_ListView.View = System.Windows.Forms.View.Details;
            // 
            // Log_ListBox
            // 
            this.Log_ListBox.FormattingEnabled = true;
            this.Log_ListBox.HorizontalScrollbar = true;
            this.Log_ListBox.Location = new System.Drawing.Point(12, 476);
            this.Log_ListBox.Name = "Log_ListBox";
            this.Log_ListBox.Size = new System.Drawing.Size(896, 199);
            // 
            // Reference_ColumnHeader
            // 
            this.Reference_ColumnHeader.Text = "Reference";
            this.Reference_ColumnHeader.Width = 80;
            // 
            // Type_ColumnHeader
            // 
            this.Type_ColumnHeader.Text = "Type";
            this.Type_ColumnHeader.Width = 220;
            // 
            // Status_ColumnHeader
            // 
            this.Status_ColumnHeader.Text = "Status";
            this.Status_ColumnHeader.Width = 220;
            // 
            // Sending_Time_ColumnHeader
            // 
            this.Sending_Time_ColumnHeader.Text = "Sending Time";
            this.Sending_Time_ColumnHeader.Width = 150;
            // 
            // Response_Time_ColumnHeader
            // 
            this.Response_Time_ColumnHeader.Text = "Response Time";
            this.Response_Time_ColumnHeader.Width = 150;
            // 
            // Response_ColumnHeader
            // 
            this.Response_ColumnHeader.Text = "Response";
            this.Response_ColumnHeader.Width = 250;
            // 
            // GUI_Timer
            // 
            this.GUI_Timer.Interval = 100;
            this.GUI_Timer.Tick += new System.EventHandler(this.GUI_Timer_Tick);
            // 
            // Main_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(920, 687);
            this.Controls.Add(this.Log_ListBox);
            this.Controls.Add(this.Commands_ListView);
            this.Controls.Add(this.Last_Response_Time_Label);
            this.Controls.Add(this.Last_Sending_Time_Label);
            this.Controls.Add(this.Progress_Label);
            this.Controls.Add(this.Progress_Bar);
            this.Controls.Add(this.Commands_GroupBox);
            this.Controls.Add(this.Connect_Button);
            this.Controls.Add(this.USB_Interface_CheckBox);
            this.Controls.Add(this.Port_ComboBox);
            this.Controls.Add(this.Port_Label);
            this.Name = "Main_Form";
            this.Text = "Shadow Certification";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_Form_FormClosing);
            this.Load += new System.EventHandler(this.Main_Form_Load);
            this.Commands_GroupBox.ResumeLayout(false);
            this.Commands_GroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TX_Power_NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Channel_NumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Port_Label;
        private System.Windows.Forms.ComboBox Port_ComboBox;
        private System.Windows.Forms.CheckBox USB_Interface_CheckBox;
        private System.Windows.Forms.Button Connect_Button;
        private System.Windows.Forms.GroupBox Commands_GroupBox;
        private System.Windows.Forms.Button Read_Version_Button;
        private System.Windows.Forms.Button Reset_Button;
        private System.Windows.Forms.Button Modem_On_Button;
        private System.Windows.Forms.Button Modem_Off_Button;
        private System.Windows.Forms.Label AT_Command_Label;
        private System.Windows.Forms.TextBox AT_Command_TextBox;
        private System.Windows.Forms.Button Send_AT_Command_Button;
        private System.Windows.Forms.Label TX_Power_Label;
        private System.Windows.Forms.NumericUpDown TX_Power_NumericUpDown;
        private System.Windows.Forms.Button Set_TX_Power_Button;
        private System.Windows.Forms.Label Channel_Label;
        private System.Windows.Forms.NumericUpDown Channel_NumericUpDown;
        private System.Windows.Forms.Button Start_Advertising_Button;
        private System.Windows.Forms.Button Stop_Advertising_Button;
        private System.Windows.Forms.Button Start_Tone_CW_Button;
        private System.Windows.Forms.Button Stop_Tone_CW_Button;
        private System.Windows.Forms.Button Start_Transsmiter_Test_Button;
        private System.Windows.Forms.Button Stop_Transsmiter_Test_Button;
        private System.Windows.Forms.Button Start_Reciever_Test_Button;
        private System.Windows.Forms.Button Stop_Reciever_Test_Button;
        private System.Windows.Forms.CheckBox Hardware_Validation_CheckBox;
        private System.Windows.Forms.Button Upgrade_Firmware_Button;
        private System.Windows.Forms.Label Hardware_Type_Label;
        private System.Windows.Forms.ProgressBar Progress_Bar;
        private System.Windows.Forms.Label Progress_Label;
        private System.Windows.Forms.Label Last_Sending_Time_Label;
        private System.Windows.Forms.Label Last_Response_Time_Label;
        private System.Windows.Forms.ListView Commands_ListView;
        private System.Windows.Forms.ListBox Log_ListBox;
        private System.Windows.Forms.ColumnHeader Reference_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Type_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Status_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Sending_Time_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Response_Time_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Response_ColumnHeader;
        private System.Windows.Forms.Timer GUI_Timer;
    }
}
