/*
 * Builds text commands for a device, each framed as "$", body, "*", two hex checksum digits and
 * CRLF. Every public method asks Get_Command_Header for the body prefix: "SRV", the IMEI or a
 * broadcast placeholder, a two-digit message type and the reference number, with a trailing comma
 * when a payload follows. The method appends its payload, if any, and hands the body to
 * Get_Result_Command. That method takes an additive checksum over the raw body and then escapes
 * control and framing bytes. Any exception or empty body makes a builder return "" instead of
 * throwing.
 */
using System;
using System.Collections.Generic;

namespace Shadow_Certification
{
    public static class Commands_Builder
    {
        public static String Get_Read_Version_Command(String Device_IMEI,UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.DEVICE_VERSION_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Prefrom_Reset_To_Device_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.DO_RESET_TO_DEVICE_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Appends each data byte as the char with the same code (0–255), so the escaping step
        /// later turns it back into the same byte values; null or empty data returns "".
        /// </summary>
        public static String Get_Send_Firmware_Packet_Command(String Device_IMEI, UInt32 Command_Reference_Number, Byte[] Data)
        {
            try
            {
                String Result   =   "";
                if (Data != null && Data.Length > 0)
                {
                    Result      =   Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE, true);
                    for (Int32 i = 0; i < Data.Length; i++)
                    {
                        Result += Convert.ToChar(Data[i]).ToString ();
                    }
                    return Get_Result_Command(Result);
                }
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// The AT text is appended as-is after the header's trailing comma; any CR, LF or "$" in it
        /// is escaped by Get_Result_Command, not here.
        /// </summary>
        public static String Get_Send_AT_Command_To_Modem_Command(String Device_IMEI, UInt32 Command_Reference_Number,String AT_Command)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.SEND_COMMAND_TO_MODEM_IN_DEBUG_MODE_MESSAGE, true) + AT_Command);
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Turn_On_The_Modem_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Turn_Off_The_Modem_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// The power is written as decimal text, so -4 becomes "-4" after the header's comma.
        /// </summary>
        public static String Get_Set_Bluetooth_TX_Power_Command(String Device_IMEI, UInt32 Command_Reference_Number,Int32 TX_Power)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.SET_BLUETOOTH_TX_POWER_MESSAGE, true) + TX_Power.ToString ());
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Channel_ID is appended as decimal text; the same pattern is used by the tone,
        /// transmitter and receiver test start commands below.
        /// </summary>
        public static String Get_Start_Bluetooth_Advertising_Command(String Device_IMEI, UInt32 Command_Reference_Number, Int32 Channel_ID)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.START_BLUETOOTH_ADVERTISING_MESSAGE, true) + Channel_ID.ToString());
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Stop_Bluetooth_Advertising_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.STOP_BLUETOOTH_ADVERTISING_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Start_Bluetooth_Tone_CW_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number, Int32 Channel_ID)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.START_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE, true) + Channel_ID.ToString());
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Stop_Bluetooth_Tone_CW_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.STOP_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Start_Bluetooth_Transsmiter_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number, Int32 Channel_ID)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.START_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE, true) + Channel_ID.ToString());
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Stop_Bluetooth_Transsmiter_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.STOP_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Start_Bluetooth_Reciever_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number, Int32 Channel_ID)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.START_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE, true) + Channel_ID.ToString());
            }
            catch
            {
            }
            return "";
        }
        public static String Get_Stop_Bluetooth_Reciever_Test_Command(String Device_IMEI, UInt32 Command_Reference_Number)
        {
            try
            {
                return Get_Result_Command(Get_Command_Header(Device_IMEI, Command_Reference_Number, (Byte)Messages_Types_Enum.STOP_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE, false));
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// For IMEI "123", type 5 and reference 7, this gives "SRV123,05,7", or "SRV123,05,7," when
        /// Command_Have_Data is true so that a payload can follow.
        /// </summary>
        private static String Get_Command_Header(String Device_IMEI,UInt32 Command_Reference_Number,Byte Messsage_Type,Boolean Command_Have_Data)
        {
            String  Result  =   "";
            Result          +=  "SRV";                                             // Add SRV Text
            Result          +=  Get_Fixed_Device_IMEI_For_Command(Device_IMEI);    // Add Device IMEI
            // The "00" format pads to at least two digits, so 5 becomes "05" while 123 stays
            // "123".
            Result          +=  Messsage_Type.ToString("00") + ",";                // Set Message Type
            Result          +=  Command_Reference_Number.ToString();               // Set Command Reference Number
            if (Command_Have_Data == true)
            {
                Result      +=  ",";                                               // Check if Command have Data
            }
            return Result;
        }
        /// <summary>
        /// The checksum is taken from the unescaped body, so escaping never changes it; "X2" writes
        /// it as two uppercase hex digits. For example, "SRV123,05,7" becomes "$SRV123,05,7*" plus
        /// the checksum and CRLF.
        /// </summary>
        private static String Get_Result_Command(String Command_Data)
        {
            try
            {
                if (Command_Data != null && Command_Data != "")
                {
                    Byte    Message_Check_Sum   =   Get_Message_CheckSum(Command_Data);
                    String  Fixed_Message       =   Get_Fixed_Message_After_Byte_Replace(Command_Data);
                    return "$" + Fixed_Message + "*" + Message_Check_Sum.ToString("X2") + "\r\n";
                }
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Adds the character codes into one byte, wrapping modulo 256: "SRV" is 0x53 + 0x52 + 0x56
        /// = 0xFB. A character above 0xFF makes Convert.ToByte throw, and the sum gathered up to
        /// that point is returned.
        /// </summary>
        private static Byte Get_Message_CheckSum(String Original_Message)
        {
            Byte    Result_Check_Sum    =   0x00;
            try
            {
                for (Int32 i = 0; i < Original_Message.Length; i++)
                {
                    Result_Check_Sum    +=  Convert.ToByte(Original_Message[i]);
                }
            }
            catch
            {
            }
            return Result_Check_Sum;
        }
        /// <summary>
        /// Any string that passes the digit check is used unchanged, including any non-alphanumeric
        /// characters it also contains.
        /// </summary>
        private static String Get_Fixed_Device_IMEI_For_Command(String Device_IMEI)
        {
            if (Is_IMEI_Contains_Valid_Digits(Device_IMEI) == true)
            {
                return Device_IMEI + ",";
            }
            else
            {
                return "FFFFFF,";      // If IMEI Contains Invalid Digits , Send Broadcast Empty IMEI
            }
        }
        /// <summary>
        /// Returns true as soon as one character is an ASCII letter or digit, so "12-34" passes and
        /// "---" does not; null or "" returns false.
        /// </summary>
        private static Boolean Is_IMEI_Contains_Valid_Digits(String Device_IMEI)
        {
            if (Device_IMEI != null && Device_IMEI != "")
            {
                for (Int32 i = 0; i < Device_IMEI.Length; i++)
                {
                    try
                    {
                        if (
                               ((Device_IMEI[i] >= '0') && (Device_IMEI[i] <= '9'))
                               ||
                               ((Device_IMEI[i] >= 'a') && (Device_IMEI[i] <= 'z'))
                               ||
                               ((Device_IMEI[i] >= 'A') && (Device_IMEI[i] <= 'Z'))
                           )
                        {
                            return true;
                        }
                    }
                    catch 
                    {
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses 0x10 as an escape prefix for CR, LF, NUL, 0x11, 0x13 and 0x10 itself, mapping them
        /// to 10 01, 10 02, 10 03, 10 04, 10 05 and 10 10. "$" and "*" are doubled so they cannot
        /// be read as the frame start or checksum marker. For example, "A\r" becomes 41 10 01. A
        /// character above 0xFF throws and the whole result becomes "".
        /// </summary>
        private static String Get_Fixed_Message_After_Byte_Replace(String Original_Message)
        {
            if (Original_Message != null && Original_Message != "")
            {
                try
                {
                    List<Byte>  Result_List =   new List<Byte> ();
                    for (Int32 i = 0; i < Original_Message.Length; i++)
                    {
                        Byte Current_Value      =   Convert.ToByte(Original_Message[i]);
                             if (Current_Value == 0x0D) { Result_List.Add(0x10); Result_List.Add(0x01); } 
                        else if (Current_Value == 0x0A) { Result_List.Add(0x10); Result_List.Add(0x02); }
                        else if (Current_Value == 0x00) { Result_List.Add(0x10); Result_List.Add(0x03); }
                        else if (Current_Value == 0x11) { Result_List.Add(0x10); Result_List.Add(0x04); }
                        else if (Current_Value == 0x13) { Result_List.Add(0x10); Result_List.Add(0x05); }
                        else if (Current_Value == 0x10) { Result_List.Add(0x10); Result_List.Add(0x10); }
                        else if (Current_Value == 0x24) { Result_List.Add(0x24); Result_List.Add(0x24); }
                        else if (Current_Value == 0x2A) { Result_List.Add(0x2A); Result_List.Add(0x2A); }
                        else
                        {
                            Result_List.Add(Current_Value);
                        }
                    }
                    // The list always grows by at least one byte per input character, so it is
                    // non-empty whenever the input was.
                    if (Result_List.Count > 0)
                    {
                        // Latin-1 (code page 28591) gives each byte the char with the same code,
                        // so bytes above 0x7F are written out as the same byte values.
                        return System.Text.Encoding.GetEncoding(28591).GetString(Result_List.ToArray());
                    }
                }
                catch
                {
                }
            }
            return "";
        }
    }
}
