/*
 * Queues outgoing device commands per device and routes device replies back to the matching queue.
 * Each Add_..._Message method finds or creates the Device_Commands_List for an IMEI, takes the
 * next reference number, and asks Commands_Builder for the command text. It appends a
 * Command_To_Send_To_Device_Object to that device's list only when the text is non-empty.
 * Add_Message_To_Send_To_All_Clients fans one message type out to many IMEIs through those
 * methods, while the receive and query methods look a device up without creating it and delegate
 * to its list. Init must run first, because the shared list and counter start unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shadow_Certification
{
    /// <summary>
    /// All state is static and shared by every caller. Devices_Commands holds one entry per
    /// distinct IMEI. Entries are appended on first use and nothing in this class removes them, so
    /// a position returned by Get_Specific_Device_Commands stays valid for the rest of a call.
    /// </summary>
    public static class Commands_Manager
    {
        #region Fields & Properties

        /// <summary>
        /// Next reference number to hand out. After Init it stays between 1 and 999999999 and wraps
        /// back to 1.
        /// </summary>
        private static uint Command_Refernce_Number;
        /// <summary>
        /// Entries are matched by Device_IMEI with case-sensitive string equality. It is null until
        /// Init runs.
        /// </summary>
        public static List<Device_Commands_List> Devices_Commands;

        #endregion
        #region Inits Methods
        #region Init

        /// <summary>
        /// Resets numbering to 1 and discards every queued command for every device, so calling it
        /// again while commands are pending loses them. Until it is called, every Add method
        /// returns false and Is_Have_Change_In_Any_Command_Status throws.
        /// </summary>
        public static void Init()
        {
            Command_Refernce_Number = 1;
            Devices_Commands = new List<Device_Commands_List>();
        }

        #endregion
        #endregion

        #region Add Command To Send
        /// <summary>
        /// Queues the same message type for each IMEI in Clients_List, casting Val1 and Val2 as the
        /// type needs. FIRMWARE_PACKET_MESSAGE takes a byte[] and a bool, the modem debug message
        /// takes a string, and TX power and the Bluetooth start messages take a boxed int; the
        /// other types ignore the values. Returns true only if the list is non-empty and every
        /// client was queued. A failure for one client does not stop the loop, so the other clients
        /// stay queued even when false is returned.
        /// </summary>
        public static bool Add_Message_To_Send_To_All_Clients(List<string> Clients_List, Messages_Types_Enum Message_Type, object Val1 = null, object Val2 = null, object Val3 = null, object Val4 = null)
        {
            // Only whether this stays zero matters. A client whose cast throws is counted twice:
            // once in the catch and once because Is_OK stays false.
            int Errors_Count = 0;
            try
            {
                if (Clients_List != null && Clients_List.Count > 0)
                {
                    for (int i = 0; i < Clients_List.Count; i++)
                    {
                        bool Is_OK = false;
                        // Per-client guard. An InvalidCastException from a wrong value type, or a
                        // NullReferenceException from unboxing a null into bool or int, is caught
                        // here so the loop moves on to the next client.
                        try
                        {
                            switch (Message_Type)
                            {
                                #region Read_Version

                                case Messages_Types_Enum.DEVICE_VERSION_MESSAGE:
                                    Is_OK = Add_Read_Version_Message(Clients_List[i]);
                                    break;

                                #endregion
                                #region Do Reset

                                case Messages_Types_Enum.DO_RESET_TO_DEVICE_MESSAGE:
                                    Is_OK = Add_Prefrom_Reset_To_Device_Message(Clients_List[i]);
                                    break;

                                #endregion
                                #region Send Firmware Packet

                                case Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE:
                                    // A null Val1 passes this cast, but Val2 must be a boxed bool.
                                    // The (int)Val1 casts below need exactly a boxed int, so a
                                    // boxed long or short throws InvalidCastException.
                                    Is_OK = Add_Send_Firmware_Packet_Message(Clients_List[i], (byte[])Val1, (bool)Val2);
                                    break;

                                #endregion

                                #region Send Modem Command To Modem

                                case Messages_Types_Enum.SEND_COMMAND_TO_MODEM_IN_DEBUG_MODE_MESSAGE:
                                    Is_OK = Add_Send_AT_Command_To_Modem_Message(Clients_List[i], (string)Val1);
                                    break;

                                #endregion

                                #region Turn On Modem
                                case Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE:
                                    Is_OK = Add_Turn_On_The_Modem_Message(Clients_List[i]);
                                    break;
                                #endregion
                                #region Turn Off Modem
                                case Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE:
                                    Is_OK = Add_Turn_Off_The_Modem_Message(Clients_List[i]);
                                    break;
                                #endregion

                                #region Set_Bluetooth_TX_Power
                                case Messages_Types_Enum.SET_BLUETOOTH_TX_POWER_MESSAGE:
                                    Is_OK = Add_Set_Bluetooth_TX_Power_Message(Clients_List[i], (int)Val1);
                                    break;
                                #endregion
                                #region Start_Bluetooth_Advertising
                                case Messages_Types_Enum.START_BLUETOOTH_ADVERTISING_MESSAGE:
                                    Is_OK = Add_Start_Bluetooth_Advertising_Message(Clients_List[i], (int)Val1);
                                    break;
                                #endregion
                                #region Stop_Bluetooth_Advertising
                                case Messages_Types_Enum.STOP_BLUETOOTH_ADVERTISING_MESSAGE:
                                    Is_OK = Add_Stop_Bluetooth_Advertising_Message(Clients_List[i]);
                                    break;
                                #endregion
                                #region Start_Bluetooth_Tone_CW_Test_Mode
                                case Messages_Types_Enum.START_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Start_Bluetooth_Tone_CW_Test_Message(Clients_List[i], (int)Val1);
                                    break;
                                #endregion
                                #region Stop_Bluetooth_Tone_CW_Test_Mode
                                case Messages_Types_Enum.STOP_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Stop_Bluetooth_Tone_CW_Test_Message(Clients_List[i]);
                                    break;
                                #endregion
                                #region Start_Bluetooth_Transsmiter_Test_Mode
                                case Messages_Types_Enum.START_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Start_Bluetooth_Transsmiter_Test_Message(Clients_List[i], (int)Val1);
                                    break;
                                #endregion
                                #region Stop_Bluetooth_Transsmiter_Test_Mode
                                case Messages_Types_Enum.STOP_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Stop_Bluetooth_Transsmiter_Test_Message(Clients_List[i]);
                                    break;
                                #endregion
                                #region Start_Bluetooth_Reciever_Test_Mode
                                case Messages_Types_Enum.START_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Start_Bluetooth_Reciever_Test_Message(Clients_List[i], (int)Val1);
                                    break;
                                #endregion
                                #region Stop_Bluetooth_Reciever_Test_Mode
                                case Messages_Types_Enum.STOP_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE:
                                    Is_OK = Add_Stop_Bluetooth_Reciever_Test_Message(Clients_List[i]);
                                    break;
                                #endregion

                                // An unlisted message type leaves Is_OK false, so it counts as an
                                // error and makes the result false even though nothing was queued.
                                default:
                                    break;
                            }
                        }
                        catch
                        {
                            Errors_Count++;
                        }

                        if (!Is_OK)
                        {
                            Errors_Count++;
                        }
                    }

                    // Example: with three clients where the second one's Add call returns false,
                    // Errors_Count ends at 1 and the result is false, while clients one and three
                    // remain queued.
                    if (Errors_Count == 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            // Also reached for a null or empty Clients_List, in which case nothing is queued.
            return false;
        }
        /// <summary>
        /// Every Add_..._Message method below follows this pattern: find or create the device's
        /// list, take a reference number, build the text, and queue only a non-empty result. The
        /// number is taken before the build, so an empty build or an exception leaves a gap in
        /// numbering. A device entry created on first use stays even when nothing is queued. Any
        /// exception is swallowed and reported as false.
        /// </summary>
        public static bool Add_Read_Version_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    // true: a device not seen before gets its own empty list appended here, so
                    // this index is never -1.
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Read_Version_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        // The numeric argument after the type is 1500 for most commands here, 3000
                        // for modem AT commands and 10000 for firmware packets. The last bool is
                        // fixed true for every type except reset, which passes false, and firmware
                        // packets, where the caller supplies it.
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Read_Device_Version_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Prefrom_Reset_To_Device_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Prefrom_Reset_To_Device_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        // Reset is the only command queued with the last argument fixed to false.
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Reset_Command, 0, 1500, false));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        /// <summary>
        /// Command_Data goes both to the builder and into the queued object.
        /// </summary>
        public static bool Add_Send_Firmware_Packet_Message(string Device_IMEI, byte[] Command_Data, bool Need_To_Wait_For_Command_Response)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Send_Firmware_Packet_Command(Device_IMEI, Command_Ref_Number, Command_Data);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, Command_Data, Commands_Types_Enum.Send_Firmware_Packet_Command, 0, 10000, Need_To_Wait_For_Command_Response));
                        // Set only after the packet is queued, so a failed build leaves the flag
                        // as it was. Nothing in this class clears it.
                        Devices_Commands[Device_Pos].Is_Doing_Version_Update = true;
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Send_AT_Command_To_Modem_Message(string Device_IMEI, string AT_Command)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    // AT_Command reaches the builder unchanged, with no validation here. Only a
                    // non-empty built string is queued.
                    string Command_Str = Commands_Builder.Get_Send_AT_Command_To_Modem_Command(Device_IMEI, Command_Ref_Number, AT_Command);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Send_AT_Command_To_Modem_Command, 0, 3000, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Turn_On_The_Modem_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Turn_On_The_Modem_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Turn_On_Modem_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Turn_Off_The_Modem_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Turn_Off_The_Modem_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Turn_Off_Modem_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }

        #region Add Bluetooth Command
        public static bool Add_Set_Bluetooth_TX_Power_Message(string Device_IMEI, int TX_Power)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    // TX_Power is forwarded unchanged, with no range check in this class.
                    string Command_Str = Commands_Builder.Get_Set_Bluetooth_TX_Power_Command(Device_IMEI, Command_Ref_Number, TX_Power);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Set_Bluetooth_TX_Power_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }

        #region Advertising
        /// <summary>
        /// Channel_ID is forwarded unchanged. The advertising, CW tone, transmitter and receiver
        /// start methods all share this shape, and each has a matching Stop_ method that takes only
        /// the IMEI.
        /// </summary>
        public static bool Add_Start_Bluetooth_Advertising_Message(string Device_IMEI, int Channel_ID)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Start_Bluetooth_Advertising_Command(Device_IMEI, Command_Ref_Number, Channel_ID);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Start_Bluetooth_Advertising_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Stop_Bluetooth_Advertising_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Stop_Bluetooth_Advertising_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        // Recorded under the general Stop_Bluetooth_Test_Command type, while each
                        // of the other Stop_ methods uses a type of its own.
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Stop_Bluetooth_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        #endregion
        #region CW
        public static bool Add_Start_Bluetooth_Tone_CW_Test_Message(string Device_IMEI, int Channel_ID)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Start_Bluetooth_Tone_CW_Test_Command(Device_IMEI, Command_Ref_Number, Channel_ID);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Start_Bluetooth_Tone_CW_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Stop_Bluetooth_Tone_CW_Test_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Stop_Bluetooth_Tone_CW_Test_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Stop_Bluetooth_Tone_CW_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        #endregion
        #region Transsmiter
        public static bool Add_Start_Bluetooth_Transsmiter_Test_Message(string Device_IMEI, int Channel_ID)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Start_Bluetooth_Transsmiter_Test_Command(Device_IMEI, Command_Ref_Number, Channel_ID);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Start_Bluetooth_Transsmiter_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Stop_Bluetooth_Transsmiter_Test_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Stop_Bluetooth_Transsmiter_Test_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Stop_Bluetooth_Transsmiter_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        #endregion
        #region Reciever
        public static bool Add_Start_Bluetooth_Reciever_Test_Message(string Device_IMEI, int Channel_ID)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Start_Bluetooth_Reciever_Test_Command(Device_IMEI, Command_Ref_Number, Channel_ID);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Start_Bluetooth_Reciever_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        public static bool Add_Stop_Bluetooth_Reciever_Test_Message(string Device_IMEI)
        {
            if (Devices_Commands != null)
            {
                try
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, true);

                    uint Command_Ref_Number = Get_Next_Refernce_Number();
                    string Command_Str = Commands_Builder.Get_Stop_Bluetooth_Reciever_Test_Command(Device_IMEI, Command_Ref_Number);
                    if (Command_Str != null && Command_Str != "")
                    {
                        Devices_Commands[Device_Pos].Add_New_Command_To_Send(new Command_To_Send_To_Device_Object(Device_IMEI, Command_Ref_Number, Command_Str, null, Commands_Types_Enum.Stop_Bluetooth_Reciever_Test_Command, 0, 1500, true));
                        return true;
                    }
                }
                catch
                {

                }
            }
            return false;
        }
        #endregion
        #endregion

        #endregion

        #region Recieve Message
        /// <summary>
        /// A null message, an unknown IMEI or any exception all return 0, so 0 means no command
        /// type was obtained from a device list.
        /// </summary>
        public static uint Try_To_Update_Command_Status_When_ACK_Messsage_Recieved(string Device_IMEI, Device_ACK_Message Message_Recieved)
        {
            uint Command_Type = 0;
            try
            {
                if (Message_Recieved != null)
                {
                    // false: a reply from an unknown IMEI must not create an empty device list, so
                    // -1 is possible and is bounds-checked below.
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                    if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                    {
                        Command_Type = Devices_Commands[Device_Pos].Process_ACK_Message_Recieved(Message_Recieved);
                    }
                }
            }
            catch
            {

            }
            return Command_Type;
        }
        /// <summary>
        /// Same lookup and 0 fallback as the ACK path, but it delegates to
        /// Process_Version_Message_Recieved.
        /// </summary>
        public static uint Try_To_Update_Command_Status_When_Version_Messsage_Recieved(string Device_IMEI, Devie_Version_Message Message_Recieved)
        {
            uint Command_Type = 0;
            try
            {
                if (Message_Recieved != null)
                {
                    int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                    if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                    {
                        Command_Type = Devices_Commands[Device_Pos].Process_Version_Message_Recieved(Message_Recieved);
                    }
                }
            }
            catch
            {

            }
            return Command_Type;
        }
        /// <summary>
        /// Passes the send outcome for one reference number to the device's list. An unknown IMEI
        /// is ignored, and no entry is created for it.
        /// </summary>
        public static void Try_To_Update_Command_Status_After_Finish_To_Send_it(string Device_IMEI, uint Command_Ref_Number, Command_To_Send_Status_Enum Status)
        {
            try
            {
                int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                {
                    Devices_Commands[Device_Pos].Update_Command_Status_After_Finish_To_Send_it(Command_Ref_Number, Status);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same lookup as above. The device list decides what no retries means for that reference
        /// number.
        /// </summary>
        public static void Try_To_Update_Command_Status_After_Finish_To_Send_it_With_No_Retries(string Device_IMEI, uint Command_Ref_Number)
        {
            try
            {
                int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                {
                    Devices_Commands[Device_Pos].Update_Command_Status_After_Finish_To_Send_it_With_No_Retries(Command_Ref_Number);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns at the first device whose flag is set and only reads the flags, leaving them as
        /// they are. It has no try block, so it throws if Init has not run.
        /// </summary>
        public static bool Is_Have_Change_In_Any_Command_Status()
        {
            for (int i = 0; i < Devices_Commands.Count; i++)
            {
                if (Devices_Commands[i].Have_Change_In_Command_Status)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Get Commands Methods

        /// <summary>
        /// Returns 0 both for an unknown device and on an exception, which is the same value as a
        /// known device with nothing waiting.
        /// </summary>
        public static ushort Get_Total_Waiting_Messages_To_Send_To_Client(string Device_IMEI)
        {
            try
            {
                int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                {
                    return Devices_Commands[Device_Pos].Get_Total_Waiting_Messages_To_Send_To_Client();
                }
            }
            catch
            {

            }
            return 0;
        }
        /// <summary>
        /// Returns the device list's result unchanged. It returns null when the IMEI is unknown or
        /// an exception occurs.
        /// </summary>
        public static Command_To_Send_To_Device_Object Get_Next_Command_To_Send(string Device_IMEI)
        {
            try
            {
                int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                {
                    return Devices_Commands[Device_Pos].Get_Next_Command_To_Send();
                }
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Returns null for an unknown IMEI rather than an empty list, so callers must handle null.
        /// </summary>
        public static List<Command_To_Send_To_Device_Object> Get_Device_All_Commands_To_Show_In_GUI(string Device_IMEI)
        {
            try
            {
                int Device_Pos = Get_Specific_Device_Commands(Device_IMEI, false);
                if (Device_Pos >= 0 && Device_Pos < Devices_Commands.Count)
                {
                    return Devices_Commands[Device_Pos].Get_All_Device_Commands();
                }
            }
            catch
            {

            }
            return null;
        }

        #endregion

        #region Private Methods
        #region Get_Next_Refernce_Number
        /// <summary>
        /// Returns the current value and then advances the counter. Example: with the counter at
        /// 999999999 the call returns 999999999, the increment reaches 1000000000, which exceeds
        /// the maximum and resets to 1, so the next call returns 1. After Init, 0 is never issued,
        /// but before Init the field is 0 and the first number issued is 0.
        /// </summary>
        public static uint Get_Next_Refernce_Number()
        {
            uint Return_Value = Command_Refernce_Number;
            //static max refenece number, used to create Command_Refernce_Number 
            uint MAX_REFRENCE_NUMBER = 999999999;
            if (++Command_Refernce_Number > MAX_REFRENCE_NUMBER)
            {
                Command_Refernce_Number = 1;
            }
            return Return_Value;
        }

        #endregion
        #region Get_Specific_Device_Commands
        /// <summary>
        /// Linear search using ordinal, case-sensitive string equality, so IMEIs that differ only
        /// in case or whitespace get separate lists. Returns the matching index. If none matches
        /// and Add_If_Not_Exist is set, it appends a new list and returns Count - 1; otherwise it
        /// returns -1, which every non-adding caller in this file checks before indexing.
        /// </summary>
        private static int Get_Specific_Device_Commands(string Device_IMEI, bool Add_If_Not_Exist)
        {
            for (int i = 0; i < Devices_Commands.Count; i++)
            {
                if (Devices_Commands[i].Device_IMEI == Device_IMEI)
                {
                    return i;
                }
            }

            if (Add_If_Not_Exist)
            {
                Devices_Commands.Add(new Device_Commands_List(Device_IMEI));
                return Devices_Commands.Count - 1;
            }

            return -1;
        }
        #endregion

        #endregion
    }
}
