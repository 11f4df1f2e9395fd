/*
 * Static helpers for a device protocol: they clean serial port names, split comma-separated device
 * replies into fields, turn numeric codes into display text, stamp the local time, test whether a
 * queued command has finished, and read big-endian integers from a byte list. The integer readers
 * share a cursor passed by ref, so a caller can chain them to walk one message field by field;
 * each reader moves the cursor only after its bounds check passes. Most helpers swallow exceptions
 * and return a fixed fallback (empty string, null, zero or an "Unknown" text) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Shadow_Certification
{
    public class Global_Functions
    {
      
        /// <summary>
        /// Strips trailing characters until the last one is a digit, and gives the shortened name.
        /// For example, "COM3" followed by a carriage return loses the carriage return and returns
        /// "COM3". If no digit is found, it gives "".
        /// </summary>
        public static string Get_Fixed_Port_Name(string Original_Port_Name)
        {
            if (Original_Port_Name != null && Original_Port_Name != "")
            {
                // The loop stops at index 1, so the first character is never tested. A
                // one-character name such as "5" therefore returns "", and "COMx" loses x, M and O
                // and then also returns "".
                for (int Current_Letter = Original_Port_Name.Length - 1; Current_Letter > 0; Current_Letter--)
                {
                    //Check if Current_Letter is a digit between 0 -> 9;
                    if (Original_Port_Name[Current_Letter] >= '0' && Original_Port_Name[Current_Letter] <= '9')
                    {
                        return Original_Port_Name;
                    }
                    //Not a digit between 0 -> 9, remove it and continue
                    Original_Port_Name = Original_Port_Name.Remove(Current_Letter, 1);
                }
            }
            // Reached for null or empty input, and when every character after the first has been
            // removed without finding a digit.
            return "";
        }
       
        /// <summary>
        /// Skips the five leading bytes, decodes the rest with the system default code page, trims
        /// it and splits on commas. With Is_Zaltazo the first field is dropped too. Gives null
        /// when there are five bytes or fewer, or when anything throws.
        /// </summary>
        public static List<string> Get_Fixed_Data_List(List<byte> Data_List, bool Is_Zaltazo)
        {
            try
            {
                // The five header bytes are removed from a copy, so the caller's list keeps its
                // contents. A null Data_List makes this constructor throw, which the catch turns
                // into a null result.
                List<byte> Temp_List = new List<byte>(Data_List);
                if (Temp_List.Count > 5)
                {
                    Temp_List.RemoveRange(0, 5);
                    // Trim drops whitespace at both ends, such as a trailing line break, before
                    // splitting. Split keeps empty fields, so "A,,B" gives three fields with an
                    // empty middle one.
                    var Start_Data_List_As_Collection = System.Text.Encoding.Default.GetString(Temp_List.ToArray()).Trim().Split(',');
                    List<string> Start_Data_List = new List<string>();
                    int Start_Pos = 0;
                    if (Is_Zaltazo)
                    {
                        // Skipping index 0 means a reply with a single field and Is_Zaltazo set
                        // yields an empty list, not null.
                        Start_Pos = 1;
                    }
                    if (Start_Data_List_As_Collection != null && Start_Data_List_As_Collection.Length > 0)
                    {
                        for (int i = Start_Pos; i < Start_Data_List_As_Collection.Length; i++)
                        {
                            Start_Data_List.Add(Start_Data_List_As_Collection[i]);
                        }

                        return Start_Data_List;
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Does the same work as Get_Fixed_Data_List but returns an array. It returns null in the
        /// same cases: five bytes or fewer, or an exception.
        /// </summary>
        public static string[] Get_Fixed_Data_Array(List<byte> Data_List, bool Is_Zaltazo)
        {
            try
            {
                List<byte> Temp_List = new List<byte>(Data_List);
                if (Temp_List.Count > 5)
                {
                    Temp_List.RemoveRange(0, 5);
                    var Start_Data_List_As_Collection = System.Text.Encoding.Default.GetString(Temp_List.ToArray()).Trim().Split(',');
                    List<string> Start_Data_List = new List<string>();
                    int Start_Pos = 0;
                    if (Is_Zaltazo)
                    {
                        Start_Pos = 1;
                    }
                    if (Start_Data_List_As_Collection != null && Start_Data_List_As_Collection.Length > 0)
                    {
                        for (int i = Start_Pos; i < Start_Data_List_As_Collection.Length; i++)
                        {
                            Start_Data_List.Add(Start_Data_List_As_Collection[i]);
                        }
                        return Start_Data_List.ToArray();
                    }
                }
            }
            catch { }
            return null;
        }
        public static string Get_Hardware_Type_Description(byte Hardware_Type)
        {
            try
            {
                // Casting a byte to the enum does not throw, even for values the enum does not
                // name. Any value without a case leaves the switch and gets "Unknown Hardware
                // Type".
                switch ((Hardware_Types_Enum)Hardware_Type)
                {
                    case Hardware_Types_Enum.HT__HARDWARE_TPMNOR_2E1: return "TPMNOR2E1";
                    case Hardware_Types_Enum.HT__HARDWARE_TPMNOR_2E2: return "TPMNOR2E2";
                    case Hardware_Types_Enum.HT__HARDWARE_TPMNOR_2E3: return "TPMNOR2E3";
                    case Hardware_Types_Enum.HT__HARDWARE_TPMAST_2E3: return "TPMAST2E3";
                    case Hardware_Types_Enum.HT__HARDWARE_GCC91E1: return "GCC91E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GCCTPM1E1: return "GCCTPM1E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GTNC1E2: return "GTNC1E2";
                    case Hardware_Types_Enum.HT__HARDWARE_GTUTPMN1E1: return "GTUTPMN1E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GTUTPMN2E1: return "GTUTPMN2E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GCIGTPM1E1: return "GCIGTPM1E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDO1E1: return "GSDO1E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GCC96E1: return "GCC96E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDSB5E1: return "GSDSB5E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDTPM5E1: return "GSDTPM5E1";
                    case Hardware_Types_Enum.HT__HARDWARE_TPMNOR_5E1: return "TPMNOR5E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GSTUBETPM5E5: return "GSTUBETPM5E5";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDSB7E3: return "GSDSB7E3";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDTPM7E3: return "GSDTPM7E3";
                    case Hardware_Types_Enum.HT__HARDWARE_GSTUBETPM5E6: return "GSTUBETPM5E6";
                    case Hardware_Types_Enum.HT__HARDWARE_GSTUBEME1E1: return "GSTUBEME1E1";
                    case Hardware_Types_Enum.HT__HARDWARE_GSTUBEEG800: return "GSTUBEEG800";
                    case Hardware_Types_Enum.HT__HARDWARE_GSDSB7E4: return "GSDSB7E4";
                    case Hardware_Types_Enum.HT__HARDWARE_GCEL1E4: return "GCEL1E4";
                }
            }
            catch { }
            return "Unknown Hardware Type";
        }
        public static string Get_Micro_Leg_Number_Description(int Leg_Number)
        {
            try
            {
                // Legs 0 to 79 map to five ports of 16 pins each. For example, leg 37 gives port
                // 37/16 = 2 and pin 37%16 = 5, which is "PC5". Leg 79 gives "PE15", and 80 or any
                // negative value gives "Unknown Pin #".
                if (Leg_Number >= 0 && Leg_Number < 80)
                {
                    int Micro_Port = Leg_Number / 16;
                    int Micro_Pin = Leg_Number % 16;
                    if (Micro_Port >= 0 && Micro_Port <= 4 && Micro_Pin >= 0 && Micro_Pin <= 15)
                    {
                        switch (Micro_Port)
                        {
                            case 0: return "PA" + Micro_Pin;
                            case 1: return "PB" + Micro_Pin;
                            case 2: return "PC" + Micro_Pin;
                            case 3: return "PD" + Micro_Pin;
                            case 4: return "PE" + Micro_Pin;
                        }
                    }
                }
            }
            catch { }
            return "Unknown Pin #";
        }
        public static string Get_Response_Command_Status_Description(uint Value)
        {
            try
            {
                // Known codes run from 0x01 to 0x16, plus 0x61 and 0x62. Zero and every other
                // value fall through to "Unknown Command Status".
                switch (Value)
                {
                    case 0x01: return "Command is acknowledged";
                    case 0x02: return "Unsupported command";
                    case 0x03: return "Wrong number of parameters";
                    case 0x04: return "One of the parameters is invalid";
                    case 0x05: return "Command received with the wrong unit id";
                    case 0x06: return "Command received with the wrong checksum";
                    case 0x07: return "GNSS Location not available";
                    case 0x08: return "No communication with GNSS";
                    case 0x09: return "Command too long";
                    case 0x0A: return "Storage is full";
                    case 0x0B: return "Invalid alarm command";
                    case 0x0C: return "Error while trying to communicate with alarm";
                    case 0x0D: return "Parameter was set successfully";
                    case 0x0E: return "Parameter wasn't changed";
                    case 0x0F: return "No communication with Canalog";
                    case 0x10: return "Unable to transmit server SMS (unit busy)";
                    case 0x11: return "Unable to transmit server SMS (failed)";
                    case 0x12: return "Unable to send data to external device";
                    case 0x13: return "Unable to communicate with iButton";
                    case 0x14: return "Multiple parameters updated";
                    case 0x15: return "List of allowed drivers was updated";
                    case 0x16: return "Firmware update is busy";
                    case 0x61: return "Modem firmware update complete";
                    case 0x62: return "Unit unlock is needed";
                }
            }
            catch { }

            return "Unknown Command Status";
        }
        public static string Get_Save_DFU_Packet_Response_Command_Status_Description(Save_DFU_Packet_Result_Enum Value)
        {
            try
            {
                // Most texts carry trailing spaces, and callers get them as part of the string.
                // The "Unknown DFU Status" fallback has none.
                switch (Value)
                {
                    case Save_DFU_Packet_Result_Enum.SUCCSESS_SAVE_PACKET: return "SUCCSESS SAVE PACKET                          ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_MESSAGE_LENGTH_TO_SHORT: return "DFU ERROR MESSAGE LENGTH TO SHORT             ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_UNKNOWN_PACKET_TYPE: return "DFU ERROR UNKNOWN PACKET TYPE                 ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_INVALID_PACKET_TYPE: return "DFU ERROR INVALID PACKET TYPE                 ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_INVALID_PACKET_ADDRESS: return "DFU ERROR INVALID PACKET ADDRESS              ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_INVALID_PACKET_LENGTH: return "DFU ERROR INVALID PACKET LENGTH               ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_INVALID_PACKET_CRC: return "DFU ERROR INVALID PACKET CRC                  ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_ON_WRITING_PACKET_TO_EXTERNAL_MEMORY: return "DFU ERROR ON WRITING PACKET TO EXTERNAL MEMORY";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_ON_IMAGE_VALIDATION: return "DFU ERROR ON IMAGE VALIDATION                 ";
                    case Save_DFU_Packet_Result_Enum.DFU_ERROR_UNMATCH_HARDWARE_TYPE: return "DFU ERROR UNMATCH HARDWARE VERSION            ";
                }
            }
            catch { }
            return "Unknown DFU Status";
        }
        public static string Get_Current_DateTime_As_String()
        {
            try
            {
                DateTime Now_TimeStamp = System.DateTime.Now;
                // Builds day/month/year hour:minute:second:millisecond from local time on a
                // 24-hour clock, with zero-padded fields. The milliseconds always have three
                // digits and follow a colon, not a dot.
                return string.Format("{0}/{1}/{2} {3}:{4}:{5}:{6}",
                    Now_TimeStamp.Day.ToString("00"),
                    Now_TimeStamp.Month.ToString("00"),
                    Now_TimeStamp.Year.ToString("0000"),
                    Now_TimeStamp.Hour.ToString("00"),
                    Now_TimeStamp.Minute.ToString("00"),
                    Now_TimeStamp.Second.ToString("00"),
                    Now_TimeStamp.Millisecond.ToString("000"));
            }
            catch { }
            // "NULL" is returned as literal text, not a null reference.
            return "NULL";
        }
        /// <summary>
        /// A null command counts as finished, so callers waiting on it stop. Only Waiting_For_Send and
        /// Command_Sent_Wait_For_Response mean it is still pending.
        /// </summary>
        public static bool Is_Finish_To_Process_Command(Command_To_Send_To_Device_Object CMD)
        {
            if (CMD != null)
            {
                if (CMD.Command_Status == Command_To_Send_Status_Enum.Waiting_For_Send || CMD.Command_Status == Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response)
                {
                    return false;
                }
            }
            return true;
        }
        public static UInt64 Get_Long_Long_Value_From_List(List<byte> Message_Data, ref int Start_Of_Data_Pos)
        {
            try
            {
                // Requires all eight bytes from the cursor onward. If they are not all there, 0
                // comes back and the cursor stays where it was, so a caller can only tell a true
                // zero from a short buffer by checking the cursor.
                if (Message_Data != null && (Start_Of_Data_Pos + 8 - 1) < Message_Data.Count)
                {
                    // Reads eight bytes most significant first; C# evaluates the operands left to
                    // right, so the increments read the bytes in order. Each 32-bit half is cast
                    // to uint before widening, because a byte shifted left by 24 is an int that
                    // turns negative when its top bit is set and would otherwise sign-extend into
                    // the upper half. For example, 00 00 00 01 00 00 00 02 gives
                    // 0x0000000100000002 = 4294967298.
                    return ((UInt64)(uint)(Message_Data[Start_Of_Data_Pos++] << 24 |
                                     Message_Data[Start_Of_Data_Pos++] << 16 |
                                     Message_Data[Start_Of_Data_Pos++] << 8 | Message_Data[Start_Of_Data_Pos++]) << 32) |
                           (uint)(Message_Data[Start_Of_Data_Pos++] << 24 | Message_Data[Start_Of_Data_Pos++] << 16 | Message_Data[Start_Of_Data_Pos++] << 8 | Message_Data[Start_Of_Data_Pos++]);
                }
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Reads four bytes big-endian and advances the cursor by 4 on success. For example, 12 34
        /// 56 78 gives 0x12345678. FF FF FF FF builds the int -1, which the uint cast turns into
        /// 4294967295.
        /// </summary>
        public static uint Get_Long_Value_From_List(List<byte> Message_Data, ref int Start_Of_Data_Pos)
        {
            try
            {
                if (Message_Data != null && (Start_Of_Data_Pos + 4 - 1) < Message_Data.Count)
                {
                    return (uint)(Message_Data[Start_Of_Data_Pos++] << 24 | Message_Data[Start_Of_Data_Pos++] << 16 | Message_Data[Start_Of_Data_Pos++] << 8 | Message_Data[Start_Of_Data_Pos++]);
                }
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Reads two bytes big-endian and advances the cursor by 2, so 01 02 gives 258. It returns
        /// 0 with the cursor unchanged when fewer than two bytes remain.
        /// </summary>
        public static ushort Get_Word_Value_From_List(List<byte> Message_Data, ref int Start_Of_Data_Pos)
        {
            try
            {
                if (Message_Data != null && (Start_Of_Data_Pos + 2 - 1) < Message_Data.Count)
                {
                    return (ushort)(Message_Data[Start_Of_Data_Pos++] << 8 | Message_Data[Start_Of_Data_Pos++]);
                }
            }
            catch { }
            return 0;
        }
        public static byte Get_Byte_Value_From_List(List<byte> Message_Data, ref int Start_Of_Data_Pos)
        {
            try
            {
                // This check is the same as Start_Of_Data_Pos < Count, written in the form the
                // wider readers use.
                if (Message_Data != null && (Start_Of_Data_Pos + 1) <= Message_Data.Count)
                {
                    return Message_Data[Start_Of_Data_Pos++];
                }
            }
            catch { }
            return 0;
        }
    }
}
