/*
 * Data holders for talking to a device: parsed replies (version, acknowledgement, GPS time),
 * firmware-update packets and their queue, raw traffic text, and commands with their send state.
 * DFU_Packet_Object holds the only real logic: it serializes a packet as a 9-byte big-endian
 * header followed by its data, optionally padded with 0xFF. The two manager objects keep mutable
 * progress state, and Reset returns it to the values it has at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shadow_Certification
{
    public class GPS_TimeStamp_Details_Object
    {
        public ushort Year;
        public byte Month;
        public byte Day;
        public byte Hour;
        public byte Minute;
        public byte Seconds;
        public GPS_TimeStamp_Details_Object()
        {
            Year = 0;
            Month = 0;
            Day = 0;
            Hour = 0;
            Minute = 0;
            Seconds = 0;
        }
    }

    /// <summary>
    /// ToString prints the hardware type as its raw number, so type 5 shows "HT:5" rather than the
    /// text from Get_Hardware_Type_Description.
    /// </summary>
    public class Devie_Version_Message
    {
        public string Software_Version;
        public string Hardware_Version;
        public string Device_MAC_Address;
        public byte Device_Hardware_Type;
        public Devie_Version_Message()
        {
            Software_Version = "";
            Hardware_Version = "";
            Device_MAC_Address = "";
            Device_Hardware_Type = 0;
        }
        public override string ToString()
        {
            return string.Format("SV:{0}, HV:{1}, MAC:{2}, HT:{3}", Software_Version, Hardware_Version, Device_MAC_Address, Device_Hardware_Type);
        }
    }

    public class Device_ACK_Message
    {
        public uint Original_Message_Refernce_Number;
        public byte ACK_Result;
        public ushort Save_Parameter_ID;
        public Device_ACK_Message()
        {
            Original_Message_Refernce_Number = 0;
            ACK_Result = 0;
            Save_Parameter_ID = 0;
        }
    }
    
    public class DFU_Packet_Object
    {
        public DFU_Packet_Type_Enum Packet_Type;
        public UInt16 Packet_CRC;
        public UInt32 Packet_Address;
        public List<byte> Packet_Data_List;
        public DFU_Packet_Object()
        {
            Packet_Type = DFU_Packet_Type_Enum.UNKNOWN_PACKET_TYPE;
            Packet_CRC = 0;
            Packet_Address = 0;
            Packet_Data_List = new List<byte>();
        }
        /// <summary>
        /// Stores a copy of the data list, so later changes to the caller's list do not reach the
        /// packet. A null list makes the List constructor throw.
        /// </summary>
        public DFU_Packet_Object(DFU_Packet_Type_Enum _Packet_Type, UInt16 _Packet_CRC, UInt32 _Packet_Address, List<byte> _Packet_Data_List)
        {
            Packet_Type = _Packet_Type;
            Packet_CRC = _Packet_CRC;
            Packet_Address = _Packet_Address;
            Packet_Data_List = new List<byte>(_Packet_Data_List);
        }
        /// <summary>
        /// The header has type (1 byte), address (4), data length (2) and CRC (2), each most
        /// significant byte first, followed by the data. For example, address 0x08004000, three
        /// data bytes and CRC 0xABCD give type, 08 00 40 00, 00 03, AB CD and then the three bytes:
        /// 12 in total.
        /// </summary>
        public byte[] Get_Firmware_Packet_Array()
        {
            // Convert.ToUInt16 throws OverflowException above 65535 data bytes, so the length
            // field cannot wrap. Convert.ToByte on the packet type likewise throws if the enum
            // value does not fit in a byte.
            ushort Data_Length = Convert.ToUInt16(Packet_Data_List.Count);
            List<byte> Packet_Data = new List<byte>()
            {
                //Packet Type
                Convert.ToByte(Packet_Type),
                //Packet Address
                (byte)(Packet_Address >> 24 & 0xFF),(byte)(Packet_Address >> 16 & 0xFF),(byte)(Packet_Address >> 8 & 0xFF),(byte)(Packet_Address & 0xFF),
                //Packet Data Length
                (byte)(Data_Length >> 8 & 0xFF),(byte)(Data_Length & 0xFF),
                //Packet CRC
                (byte)(Packet_CRC >> 8 & 0xFF),(byte)(Packet_CRC & 0xFF),
            };
            Packet_Data.AddRange(Packet_Data_List);
            return Packet_Data.ToArray();
        }
        /// <summary>
        /// Builds the same bytes as Get_Firmware_Packet_Array, then appends 0xFF until Packet_Size
        /// is reached. A 12-byte packet with size 16 gets four 0xFF bytes.
        /// </summary>
        public byte[] Get_Firmware_Packet_Array_Padd_To_Size(int Packet_Size)
        {
            ushort Data_Length = Convert.ToUInt16( Packet_Data_List.Count);
            List<byte> Packet_Data = new List<byte>();
            Packet_Data.Add(Convert.ToByte(Packet_Type));
            Packet_Data.Add((byte)(Packet_Address >> 24 & 0xFF));
            Packet_Data.Add((byte)(Packet_Address >> 16 & 0xFF));
            Packet_Data.Add((byte)(Packet_Address >> 8 & 0xFF));
            Packet_Data.Add((byte)(Packet_Address & 0xFF));
            Packet_Data.Add((byte)(Data_Length >> 8 & 0xFF));
            Packet_Data.Add((byte)(Data_Length & 0xFF));
            Packet_Data.Add((byte)(Packet_CRC >> 8 & 0xFF));
            Packet_Data.Add((byte)(Packet_CRC & 0xFF));
            Packet_Data.AddRange(Packet_Data_List);
            // A packet already longer than Packet_Size is returned whole, not cut short.
            while (Packet_Data.Count < Packet_Size)
            {
                Packet_Data.Add(0xFF);
            }
            return Packet_Data.ToArray();
        }
        /// <summary>
        /// Gives the padded packet as uppercase hex, two characters per byte with no separators.
        /// The overflow cases above are caught here and produce "".
        /// </summary>
        public string Get_Firmware_Packet_Array_Padd_To_Size_As_String(int Packet_Size)
        {
            try
            {
                byte[] Ret_Val = Get_Firmware_Packet_Array_Padd_To_Size(Packet_Size);
                string Val = "";
                if (Ret_Val != null && Ret_Val.Length > 0)
                {
                    for (int i = 0; i < Ret_Val.Length; i++)
                    {
                        Val += Ret_Val[i].ToString("X2");
                    }
                    return Val;
                }
            }
            catch { }
            return "";
        }
    }
    
    public class Server_Row_Data_Object
    {
        public string Message_Data;
        public bool Is_Data_Recieved;
        public Server_Row_Data_Object(string _Message_Data, bool _Is_Data_Recieved)
        {
            Message_Data = _Message_Data;
            Is_Data_Recieved = _Is_Data_Recieved;
        }
    }

    public class Send_Commands_Manager_Object
    {
        public Send_Command_State_Enum Send_Command_State;
        public DateTime Command_Sent_TimeStamp;
        public Command_To_Send_To_Device_Object Command_To_Send;
        public int Total_Retries_To_Send_Command;
        public Send_Commands_Manager_Object()
        {
            Reset();
        }
        /// <summary>
        /// The constructor calls Reset too, so new and reset managers start the same: idle, no
        /// command, zero retries, with the timestamp at the current local time.
        /// </summary>
        public void Reset()
        {
            Send_Command_State = Send_Command_State_Enum.Not_Sending_Command;
            Command_Sent_TimeStamp = DateTime.Now;
            Command_To_Send = null;
            Total_Retries_To_Send_Command = 0;
        }
    }

    public class DFU_Manager_Object
    {
        public bool Have_Valid_Data;
        public int Send_Commands_Current_Position;
        public List<DFU_Packet_Object> Commands_List;
        public DFU_Manager_Object()
        {
            Have_Valid_Data = false;
            Send_Commands_Current_Position = 0;
            Commands_List = new List<DFU_Packet_Object>();
        }
        /// <summary>
        /// Clear empties the existing list instead of replacing it, so any other holder of this
        /// Commands_List reference sees it emptied.
        /// </summary>
        public void Reset()
        {
            Have_Valid_Data = false;
            Send_Commands_Current_Position = 0;
            Commands_List.Clear();
        }
    }

    /// <summary>
    /// A new command always starts as Waiting_For_Send, so Is_Finish_To_Process_Command reports it
    /// as unfinished until its status changes.
    /// </summary>
    public class Command_To_Send_To_Device_Object
    {
        public string Device_IMEI;
        public uint Command_Reference_Number;
        public ushort Command_Parameter_ID;
        public string String_Command_Data;
        public byte[] Binary_Command_Data;
        public Command_To_Send_Status_Enum Command_Status;
        public Commands_Types_Enum Command_Type;
        public bool Is_Need_To_Wait_For_Command_Response;
        /// <summary>
        /// These are object-typed and null until set, so readers must cast them and check for null.
        /// </summary>
        public object Sending_Time; 
        public object  Response_Time;
        public object Response_Data;
        public int Maximal_Time_To_Wait_For_Command_Response;
        public Command_To_Send_To_Device_Object(string _Device_IMEI,uint _Command_Reference_Number,string _String_Command_Data,byte[] _Binary_Command_Data,Commands_Types_Enum _Command_Type,ushort _Command_Parameter_ID,int _Maximal_Time_To_Wait_For_Command_Response, bool _Is_Need_To_Wait_For_Command_Response)
        {
            Device_IMEI = _Device_IMEI;
            Command_Reference_Number = _Command_Reference_Number;
            String_Command_Data = _String_Command_Data;
            Binary_Command_Data = _Binary_Command_Data;
            Command_Type = _Command_Type;
            Command_Parameter_ID = _Command_Parameter_ID;
            Is_Need_To_Wait_For_Command_Response = _Is_Need_To_Wait_For_Command_Response;
            Command_Status = Command_To_Send_Status_Enum.Waiting_For_Send;
            Sending_Time = null;
            Response_Time = null;
            Response_Data = null;
            Maximal_Time_To_Wait_For_Command_Response = _Maximal_Time_To_Wait_For_Command_Response;
        }

    }
}
