/*
 * Links the window's controls to the static Commands_Manager and Serial_Communication_Manager. On
 * load, the form initializes both managers, subscribes to their two notification events and fills
 * the port list; on close, it undoes this in reverse. Each command button turns into a message
 * type with up to two values, queued under the single "Serial" client; firmware upgrades queue one
 * message per parsed packet. Serial notifications are posted to the UI thread before they touch
 * any control. A 100 ms timer drains raw traffic rows into the log and rebuilds the command list
 * only when some device reports a status change.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Shadow_Certification
{
    /// <summary>
    /// The bench window: connects to the unit, queues every command on the "Serial" queue that
    /// Serial_Communication_Manager polls, and shows the command list, the debug frames and the
    /// raw traffic.
    /// </summary>
    public partial class Main_Form : Form
    {
        /// <summary>
        /// The single client name used for every send; it must match the "Serial" lookups in
        /// Refresh_Commands_List, or queued commands would never appear in the list view.
        /// </summary>
        private static readonly List<string> Serial_Clients_List = new List<string>() { "Serial" };
        /// <summary>
        /// Tracks the connected state; Connect_Button_Click reads it to decide between connecting
        /// and disconnecting, and only Set_GUI_Options writes it.
        /// </summary>
        private Set_GUI_Options_Enum Current_GUI_Option;

        public Main_Form()
        {
            InitializeComponent();
        }

        #region Form Events

        private void Main_Form_Load(object sender, EventArgs e)
        {
            Commands_Manager.Init();
            Serial_Communication_Manager.Init();
            // Both handlers post their work with BeginInvoke, so they work whichever thread raises
            // these events.
            Serial_Communication_Manager.On_Communication_Notification += Serial_Communication_Manager_On_Communication_Notification;
            Serial_Communication_Manager.On_Debug_Trace_Notification += Serial_Communication_Manager_On_Debug_Trace_Notification;

            Port_ComboBox.Items.AddRange(SerialPort.GetPortNames());
            Set_GUI_Options(Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Not_Active);
            GUI_Timer.Start();
        }

        private void Main_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer stops first, so no tick polls the managers while the handlers are removed
            // and the port is closed.
            GUI_Timer.Stop();
            Serial_Communication_Manager.On_Communication_Notification -= Serial_Communication_Manager_On_Communication_Notification;
            Serial_Communication_Manager.On_Debug_Trace_Notification -= Serial_Communication_Manager_On_Debug_Trace_Notification;
            Serial_Communication_Manager.Disconnect();
        }

        #endregion

        #region Connection

        private void Connect_Button_Click(object sender, EventArgs e)
        {
            // The one button toggles: while connected, it disconnects instead of opening a port.
            if (Current_GUI_Option == Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Active)
            {
                Serial_Communication_Manager.Disconnect();
                Set_GUI_Options(Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Not_Active);
                Add_Log_Line("Disconnected");
            }
            else if (Serial_Communication_Manager.Connect(Global_Functions.Get_Fixed_Port_Name(Port_ComboBox.Text), USB_Interface_CheckBox.Checked))
            {
                // The log line shows the text typed in the box, while Connect received the name
                // after Get_Fixed_Port_Name.
                Set_GUI_Options(Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Active);
                Add_Log_Line("Connected to " + Port_ComboBox.Text);
            }
            else
            {
                MessageBox.Show(this, "Can't open the port \"" + Port_ComboBox.Text + "\"", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Locking the port and interface choice while connected keeps them matching the open
        /// session, and disabling the group box stops any command from being queued while
        /// disconnected.
        /// </summary>
        private void Set_GUI_Options(Set_GUI_Options_Enum GUI_Option)
        {
            bool Is_Active = GUI_Option == Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Active;
            Current_GUI_Option = GUI_Option;
            Port_ComboBox.Enabled = !Is_Active;
            USB_Interface_CheckBox.Enabled = !Is_Active;
            Connect_Button.Text = Is_Active ? "Disconnect" : "Connect";
            Commands_GroupBox.Enabled = Is_Active;
        }

        #endregion

        #region Commands

        private void Send_Message(Messages_Types_Enum Message_Type, object Val1 = null, object Val2 = null)
        {
            // A refused message is only logged; nothing retries it.
            if (!Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Message_Type, Val1, Val2))
            {
                Add_Log_Line("Failed To Queue " + Message_Type);
            }
        }

        /// <summary>
        /// Every plain command button holds its message type in Tag. The channel goes as Val1;
        /// the commands that take no value ignore it.
        /// </summary>
        private void Command_Button_Click(object sender, EventArgs e)
        {
            // Tag must hold a boxed Messages_Types_Enum, or this unboxing cast throws; the
            // designer sets one on every button wired to this handler.
            Send_Message((Messages_Types_Enum)((Button)sender).Tag, (int)Channel_NumericUpDown.Value);
        }

        private void Send_AT_Command_Button_Click(object sender, EventArgs e)
        {
            Send_Message(Messages_Types_Enum.SEND_COMMAND_TO_MODEM_IN_DEBUG_MODE_MESSAGE, AT_Command_TextBox.Text);
        }

        private void Set_TX_Power_Button_Click(object sender, EventArgs e)
        {
            // The control limits the value to -40..20, so the int cast receives a whole number in
            // that range.
            Send_Message(Messages_Types_Enum.SET_BLUETOOTH_TX_POWER_MESSAGE, (int)TX_Power_NumericUpDown.Value);
        }

        private void Upgrade_Firmware_Button_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog Firmware_File_Dialog = new OpenFileDialog())
            {
                Firmware_File_Dialog.Filter = "Firmware ZIP (*.zip)|*.zip";
                if (Firmware_File_Dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                DFU_Manager_Object DFU_Manager = new DFU_Manager_Object();
                byte Hardware_Type = 0;
                bool Is_Parsed = BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_File_Dialog.FileName, Hardware_Validation_CheckBox.Checked, ref DFU_Manager, ref Hardware_Type);
                // The hardware line is set before the validity check, so it shows even for a
                // rejected file; with validation off, it is cleared.
                Hardware_Type_Label.Text = Hardware_Validation_CheckBox.Checked ? "Hardware Type: " + Hardware_Type + " " + Global_Functions.Get_Hardware_Type_Description(Hardware_Type) : "";
                if (!Is_Parsed)
                {
                    MessageBox.Show(this, "The firmware file \"" + Firmware_File_Dialog.FileName + "\" is not valid", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                foreach (DFU_Packet_Object Packet in DFU_Manager.Commands_List)
                {
                    // Packets are queued in Commands_List order, one message each, with the packet
                    // bytes as Val1 and true as Val2.
                    Send_Message(Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE, Packet.Get_Firmware_Packet_Array(), true);
                }
                Add_Log_Line("Firmware Upgrade: " + DFU_Manager.Commands_List.Count + " Packets Queued");
            }
        }

        #endregion

        #region Serial Notifications

        private void Serial_Communication_Manager_On_Communication_Notification(Serial_Communication_Notification Notification)
        {
            // BeginInvoke returns at once and runs the delegate later on the UI thread, so the
            // notifying side is not blocked by the log update.
            BeginInvoke((MethodInvoker)delegate
            {
                Add_Log_Line((Notification.Is_Error_Notification ? "Error: " : "") + Notification.Message);
                // Only the controls are reset here; Disconnect is not called from this path.
                if (Notification.Is_Need_To_Prefrom_Disconnection)
                {
                    Set_GUI_Options(Set_GUI_Options_Enum.Set_GUI_While_Serial_Server_Is_Not_Active);
                }
            });
        }

        private void Serial_Communication_Manager_On_Debug_Trace_Notification(USB_Message Data)
        {
            BeginInvoke((MethodInvoker)delegate { Add_Log_Line(Get_Debug_Trace_Description(Data)); });
        }

        /// <summary>
        /// Type 1 is the version reply, type 2 the unit's status frame, type 4 the modem's text.
        /// </summary>
        private static string Get_Debug_Trace_Description(USB_Message Data)
        {
            if (Data.Message_Details is Devie_Version_Message)
            {
                Devie_Version_Message Version = (Devie_Version_Message)Data.Message_Details;
                return "Version: " + Version + " (" + Global_Functions.Get_Hardware_Type_Description(Version.Device_Hardware_Type) + ")";
            }
            if (Data.Message_Details is USB_Devie_Status_Message)
            {
                USB_Devie_Status_Message Status = (USB_Devie_Status_Message)Data.Message_Details;
                // The padding formats give fixed widths: month 3 prints as "03", and a bitmask of
                // 10 prints as "0x000A".
                return string.Format("Status: {0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}, Bitmask: 0x{6:X4}, Modem Status: {7}",
                    Status.Device_Time.Year, Status.Device_Time.Month, Status.Device_Time.Day, Status.Device_Time.Hour,
                    Status.Device_Time.Minute, Status.Device_Time.Seconds, Status.Hardware_Status_Bitmask, Status.Modem_Current_Status);
            }
            // Any other detail type falls through to here and is shown through its ToString.
            return "Modem: " + Data.Message_Details;
        }

        #endregion

        #region GUI Refresh

        private void GUI_Timer_Tick(object sender, EventArgs e)
        {
            // Each row's Is_Data_Recieved flag chooses its RX or TX prefix.
            foreach (Server_Row_Data_Object Row_Data in Serial_Communication_Manager.Get_Server_Row_Data(100))
            {
                Add_Log_Line((Row_Data.Is_Data_Recieved ? "RX: " : "TX: ") + Row_Data.Message_Data);
            }

            if (Commands_Manager.Is_Have_Change_In_Any_Command_Status())
            {
                foreach (Device_Commands_List Device_Commands in Commands_Manager.Devices_Commands)
                {
                    // Flags are cleared before the refresh, so a change flagged while the list is
                    // redrawn sets a flag again and triggers a refresh on a later tick rather than
                    // being lost.
                    Device_Commands.Have_Change_In_Command_Status = false;
                }
                Refresh_Commands_List();
            }
        }

        private void Refresh_Commands_List()
        {
            // If either the "Serial" device or its command list is missing, the method returns and
            // the view keeps its old rows.
            Device_Commands_List Serial_Commands = Commands_Manager.Devices_Commands.Find(Device_Commands => Device_Commands.Device_IMEI == "Serial");
            List<Command_To_Send_To_Device_Object> Commands_List = Commands_Manager.Get_Device_All_Commands_To_Show_In_GUI("Serial");
            if (Serial_Commands == null || Commands_List == null)
            {
                return;
            }

            Commands_ListView.BeginUpdate();
            // The list is rebuilt in full each time, and BeginUpdate defers repainting until
            // EndUpdate.
            Commands_ListView.Items.Clear();
            foreach (Command_To_Send_To_Device_Object Command in Commands_List)
            {
                // Convert.ToString gives an empty string for a null Response_Data, so commands
                // without a reply show a blank cell.
                Commands_ListView.Items.Add(new ListViewItem(new string[] {
                    Command.Command_Reference_Number.ToString(), Command.Command_Type.ToString(), Command.Command_Status.ToString(),
                    Serial_Commands.Get_Time_Stamp(Command.Sending_Time), Serial_Commands.Get_Time_Stamp(Command.Response_Time), Convert.ToString(Command.Response_Data) }));
            }
            Commands_ListView.EndUpdate();
            if (Commands_ListView.Items.Count > 0)
            {
                // Scrolls to the newest command after each rebuild.
                Commands_ListView.EnsureVisible(Commands_ListView.Items.Count - 1);
            }

            // The bar keeps its default 0..100 range; a value outside it makes the assignment
            // throw.
            Progress_Bar.Value = Serial_Commands.Get_Progress_Percentage_As_Int();
            Progress_Label.Text = Serial_Commands.Get_Progress_Percentage();
            Last_Sending_Time_Label.Text = "Last Sending: " + Serial_Commands.Get_Last_Sending_Time();
            Last_Response_Time_Label.Text = "Last Response: " + Serial_Commands.Get_Last_Response_Time();
        }

        private void Add_Log_Line(string Line)
        {
            // Carriage returns and line feeds become spaces, so a modem reply such as "OK\r\n"
            // stays on one row as "OK  ".
            Log_ListBox.Items.Add(Global_Functions.Get_Current_DateTime_As_String() + "  " + Line.Replace("\r", " ").Replace("\n", " "));
            // Keeps the newest line in view.
            Log_ListBox.TopIndex = Log_ListBox.Items.Count - 1;
        }

        #endregion
    }
}
