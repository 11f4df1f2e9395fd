/*
 * Frames, sends and parses serial messages delimited by 0x3C and 0x3E, with 0x10 escapes and a
 * one-byte additive checksum. Send methods build frames through Insert_Byte_Into_Array and record
 * the sent frame's CRC and length. Receive methods feed each byte through
 * Process_Communication_Data_Byte, which rebuilds the unescaped body in Incoming_Data_Buffer. At
 * each completed frame its CRC is compared with the sent one to detect the line echoing our
 * output, and once an echo is seen, that many bytes after each later send are dropped. All state
 * is static, and Start_Enet3_Manager must run before receiving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;

namespace Shadow_Certification
{
    class Enet3_Manager
    {

        #region Fields & Properties

        /// <summary>
        /// Unescaped body of the frame being received. After a valid frame it holds the body
        /// without its checksum until the next reset or start marker.
        /// </summary>
        public static List<byte> Incoming_Data_Buffer;
        /// <summary>
        /// True from a start marker until the frame is reset. While it is false, every byte except
        /// 0x3C is discarded.
        /// </summary>
        public static bool Is_Recieving_Data;
        public static bool Is_Expecting_For_Pad_Byte;
        /// <summary>
        /// While true, Process_Enet_Manager still reads and CRCs incoming bytes but does not parse
        /// them, so those bytes are consumed from the port. Get_Enet_Messages ignores this flag.
        /// </summary>
        public static bool Process_Version_Upgrade_Protocol;

        /// <summary>
        /// Uppercase two-digit hex of the last frame sent and of the frame being received.
        /// Reset_Communication clears both, so the sent text is also lost whenever an incoming
        /// frame starts.
        /// </summary>
        public static string Last_Data_Sent_Str;
        public static string Last_Data_Recieved_Str;

        public static int LED_RX_ON_TIMER;
        public static int LED_TX_ON_TIMER;

        /// <summary>
        /// Bytes of the last sent frame still expected back as echo. They are only consumed while
        /// HasEcho is true.
        /// </summary>
        private static int Total_Bytes_Sent;

        /// <summary>
        /// Both values are computed with Calculate_CRC, so an echoed frame yields the same value as
        /// the frame that was sent. Zero means there is nothing to compare.
        /// </summary>
        private static ushort Last_Message_Sent_CRC;
        private static ushort Current_In_Message_CRC;

        private static string Last_Used_Serial_Port;
        /// <summary>
        /// Null until the first complete frame on this port. It then becomes true if that frame was
        /// our own echo and false otherwise, and stays that way until the port name changes.
        /// </summary>
        private static bool? HasEcho;

        #endregion

        #region Process Methods
        #region Start Enet Manager
        /// <summary>
        /// Must run before receiving, because Reset_Communication, which the parser calls, would
        /// throw on a null buffer. It keeps the existing buffer object if there is one.
        /// Total_Bytes_Sent is not touched here, but setting Last_Used_Serial_Port to empty makes
        /// the next port check zero it.
        /// </summary>
        public static void Start_Enet3_Manager()
        {
            if (Incoming_Data_Buffer == null)
            {
                Incoming_Data_Buffer = new List<byte>();
            }
            else
            {
                Incoming_Data_Buffer.Clear();
            }
            Is_Recieving_Data = false;
            Is_Expecting_For_Pad_Byte = false;
            Process_Version_Upgrade_Protocol = false;

            LED_RX_ON_TIMER = 0;
            LED_TX_ON_TIMER = 0;

            Last_Message_Sent_CRC = 0;
            Current_In_Message_CRC = 0;

            Last_Used_Serial_Port = string.Empty;
            HasEcho = null;

            Last_Data_Sent_Str = "";
            Last_Data_Recieved_Str = "";
        }
        #endregion
        #region Process Enet Manager
        /// <summary>Proccess the incoming bytes of the port connection. Messages are not parsed while the version upgrade protocol is active.</summary>
        /// <param name="Port_Connection">The port connection.</param>
        /// <returns><b>True</b> if new message need to process. <b>False</b> otherwise.</returns>
        public static bool Process_Enet_Manager(SerialPort Port_Connection)
        {
            //check if the current port has changed
            if (Port_Connection != null)
            {
                // Runs before any read, so echo tracking starts fresh when the caller switches
                // ports.
                Check_If_PortConnection_Has_Changed(Port_Connection.PortName);
            }

            try
            {
                if (Port_Connection != null && Port_Connection.IsOpen && Port_Connection.BytesToRead > 0)
                {
                    while (Port_Connection.BytesToRead > 0)
                    {
                        byte[] temp_Byte_Array = new byte[1];
                        // Reads one byte at a time so the method can return as soon as a frame
                        // completes, leaving later bytes in the port for the next call.
                        Port_Connection.Read(temp_Byte_Array, 0, 1);

                        //should we cancel the received byte
                        if (Check_If_Need_To_Cancel_Echo_Bytes())
                        {
                            //no operation
                        }
                        else
                        {
                            Current_In_Message_CRC = Calculate_CRC(Current_In_Message_CRC, temp_Byte_Array[0]);

                            // Short-circuit order matters: the echo check runs only after a frame
                            // has passed its checksum, because that check zeroes both CRCs. On
                            // success the body is left in Incoming_Data_Buffer for the caller, and
                            // the next 0x3C clears it.
                            if (!Process_Version_Upgrade_Protocol && Process_Communication_Data_Byte(temp_Byte_Array[0], Port_Connection) && Check_If_New_Valid_Message_Recieved())
                            {
                                LED_RX_ON_TIMER = 5;
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return false;
        }
        #endregion
        #region Get Enet Messages
        /// <summary>
        /// Reads everything available at once and collects every complete frame in arrival order.
        /// It returns null rather than an empty list when no frame completed.
        /// </summary>
        public static List<ENET_Message_Object> Get_Enet_Messages(SerialPort Port_Connection)
        {
            List<ENET_Message_Object> Messages_List = new List<ENET_Message_Object>();

            //check if the current port has changed
            if (Port_Connection != null)
            {
                Check_If_PortConnection_Has_Changed(Port_Connection.PortName);
            }

            try
            {
                if (Port_Connection != null && Port_Connection.IsOpen && Port_Connection.BytesToRead > 0)
                {
                    int BytesCount = Port_Connection.BytesToRead;
                    byte[] temp_Byte_Array = new byte[BytesCount];
                    Port_Connection.Read(temp_Byte_Array, 0, BytesCount);
                    for (int i = 0; i < BytesCount; i++)
                    {
                        //should we cancel the received byte
                        if (Check_If_Need_To_Cancel_Echo_Bytes())
                        {
                            //no operation
                        }
                        else
                        {
                            Current_In_Message_CRC = Calculate_CRC(Current_In_Message_CRC, temp_Byte_Array[i]);

                            if (Process_Communication_Data_Byte(temp_Byte_Array[i], Port_Connection))
                            {
                                if (Check_If_New_Valid_Message_Recieved())
                                {
                                    // Built from the body and its hex text before
                                    // Reset_Communication runs below.
                                    Messages_List.Add(new ENET_Message_Object(Incoming_Data_Buffer, Last_Data_Recieved_Str));
                                    LED_RX_ON_TIMER = 5;
                                }

                                // Runs after every completed frame, echoed or not, so bytes after
                                // the end marker start from a clean state instead of being
                                // appended to the old body.
                                Reset_Communication();
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            if (Messages_List != null && Messages_List.Count > 0)
            {
                return Messages_List;
            }
            return null;
        }

        #endregion
        #endregion

        #region Private Methods
        #region Process_Communication_Data_Byte
        /// <summary>
        /// Receive state machine for one byte. It returns true only at an end marker closing a body
        /// of at least three bytes whose last byte equals the byte-wide sum of the others; a body
        /// starting with 0xFF leaves that first byte out of the sum. Example: the body 00 30 03 63
        /// 41 D7 sums to 0x00+0x30+0x03+0x63+0x41 = 0xD7, so it is valid.
        /// </summary>
        private static bool Process_Communication_Data_Byte(byte RcvdByte, SerialPort Port_Connection)
        {
            byte Check_Sum = 0;

            // Appended before any check. A start marker below replaces the whole string with 3C.
            Last_Data_Recieved_Str += RcvdByte.ToString("X2");

            //start of packet byte not yet found
            if (RcvdByte == 0x3C) //start of packet received
            {
                // A start marker always restarts the frame, even mid-frame, and discards any
                // partial body.
                Reset_Communication();
                Is_Recieving_Data = true;

                Last_Data_Recieved_Str = "3C";
            }
            else if (Is_Recieving_Data == true && RcvdByte == 0x3E) //end of packet
            {
                //verify size at least header & check sum
                if (Incoming_Data_Buffer.Count > 2)
                {
                    //caculate CS
                    if (Incoming_Data_Buffer[0] == 0xFF)
                    {
                        for (int i = 1; i < Incoming_Data_Buffer.Count - 1; i++)
                        {
                            Check_Sum += Incoming_Data_Buffer[i];
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Incoming_Data_Buffer.Count - 1; i++)
                        {
                            Check_Sum += Incoming_Data_Buffer[i];
                        }
                    }

                    if (Check_Sum == Incoming_Data_Buffer[Incoming_Data_Buffer.Count - 1])
                    {
                        #region Valid Command
                        Incoming_Data_Buffer.RemoveAt(Incoming_Data_Buffer.Count - 1); //remove check sum and return

                        return true;

                        #endregion
                    }
                    else
                    {
                        //received wrong Check Sum
                        Reset_Communication();
                    }
                }
                else
                {
                    Reset_Communication();
                }
            }
            else if (Is_Recieving_Data) //data recieved
            {
                // 0x10 followed by 01 decodes to 0x3C, by 02 to 0x3E and by 10 to 0x10. Any other
                // follower abandons the frame.
                if (Is_Expecting_For_Pad_Byte)
                {
                    Is_Expecting_For_Pad_Byte = false;

                    if (RcvdByte == 1)
                    {
                        Incoming_Data_Buffer.Add(0x3C);
                    }
                    else if (RcvdByte == 2)
                    {
                        Incoming_Data_Buffer.Add(0x3E);
                    }
                    else if (RcvdByte == 0x10)
                    {
                        Incoming_Data_Buffer.Add(0x10);
                    }
                    else
                    {
                        //Invalid Next Byte After Pad Byte 0x10 - Wrong Data Format           
                        Reset_Communication();
                    }
                }
                else
                {
                    if (RcvdByte == 0x10) //PadByte found
                    {
                        Is_Expecting_For_Pad_Byte = true;
                    }
                    else
                    {
                        Incoming_Data_Buffer.Add(RcvdByte);
                    }
                }
            }
            else //the byte does not match the protocol
            {
                Reset_Communication();
            }

            return false;
        }
        #endregion

        #region Send_Enet3_Command
        /// <summary>
        /// Frames and sends a text command. Each character goes out as one byte, and a character
        /// above 0xFF makes the call fail before anything is written. Body bytes are 00, then a
        /// two-byte header chosen by Is_Zaltazo, then 63, then the data. The checksum is the
        /// byte-wide sum of the unescaped body. Body bytes and the checksum are escaped, while the
        /// start and end markers are not.
        /// </summary>
        public static bool Send_Enet3_Command(SerialPort Port_Connection, string Data, bool Is_Zaltazo)
        {
            try
            {
                List<byte> data = new List<byte>();
                byte[] data_Arry = null;
                byte Checksum = 0;
                //Start of Packet Byte - No Padding Needed
                Insert_Byte_Into_Array(ref data, ref Checksum, 0x3C, false, false);
                Insert_Byte_Into_Array(ref data, ref Checksum, 0x00, true, true);
                if (Is_Zaltazo)
                {
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x2C, true, true);
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0xF2, true, true);
                }
                else
                {
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x30, true, true);
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x03, true, true);
                }
                Insert_Byte_Into_Array(ref data, ref Checksum, 0x63, true, true);

                for (int i = 0; i < Data.Length; i++)
                {
                    try
                    {
                        Insert_Byte_Into_Array(ref data, ref Checksum, Convert.ToByte(Data[i]), true, true);
                    }
                    catch
                    {
                        return false;
                    }
                }

                // The checksum byte is escaped but not added to itself. Example: Data A without
                // Is_Zaltazo gives the body 00 30 03 63 41, the checksum 0xD7 and the frame 3C 00
                // 30 03 63 41 D7 3E.
                Insert_Byte_Into_Array(ref data, ref Checksum, Checksum, true, false);
                //End of Packet Tag - No Padding
                Insert_Byte_Into_Array(ref data, ref Checksum, 0x3E, false, false);

                data_Arry = data.ToArray();

                // Recorded before Write, so the echo skip count and the comparison CRC are in
                // place before any echoed byte can be read.
                Update_Last_Message_Sent_CRC(data_Arry);

                Port_Connection.Write(data_Arry, 0, data_Arry.Length);
                LED_TX_ON_TIMER = 5;
                return true;
            }
            catch
            {

            }
            return false;
        }
        #endregion
        #region Send_Enet3_Binary_Command
        /// <summary>
        /// Same framing as Send_Enet3_Command, except that Message_Type is the second header byte
        /// for both header choices and the payload is raw bytes. A null or empty Data_Array sends
        /// nothing and returns false.
        /// </summary>
        public static bool Send_Enet3_Binary_Command(SerialPort Port_Connection, byte[] Data_Array, bool Is_Zaltazo, byte Message_Type)
        {
            try
            {
                if (Data_Array != null && Data_Array.Length > 0)
                {
                    List<byte> data = new List<byte>();
                    byte[] data_Array = null;
                    byte Checksum = 0;
                    //Start of Packet Byte - No Padding Needed
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x3C, false, false);
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x00, true, true);
                    if (Is_Zaltazo)
                    {
                        Insert_Byte_Into_Array(ref data, ref Checksum, 0x2C, true, true);
                        Insert_Byte_Into_Array(ref data, ref Checksum, Message_Type, true, true);
                    }
                    else
                    {
                        Insert_Byte_Into_Array(ref data, ref Checksum, 0x30, true, true);
                        Insert_Byte_Into_Array(ref data, ref Checksum, Message_Type, true, true);
                    }
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x63, true, true);

                    for (int i = 0; i < Data_Array.Length; i++)
                    {
                        try
                        {
                            Insert_Byte_Into_Array(ref data, ref Checksum, Data_Array[i], true, true);
                        }
                        catch
                        {
                            return false;
                        }
                    }

                    Insert_Byte_Into_Array(ref data, ref Checksum, Checksum, true, false);
                    //End of Packet Tag - No Padding
                    Insert_Byte_Into_Array(ref data, ref Checksum, 0x3E, false, false);

                    data_Array = data.ToArray();

                    Update_Last_Message_Sent_CRC(data_Array);

                    Port_Connection.Write(data_Array, 0, data_Array.Length);
                    LED_TX_ON_TIMER = 5;
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }

        #region Private Methods
        /// <summary>
        /// Adds the unescaped value to the checksum, then appends it. When Pad_If_Need_To is set,
        /// 0x3C, 0x3E and 0x10 are written as 10 01, 10 02 and 10 10. Example: 0x3E adds 0x3E to
        /// the checksum but writes 10 02.
        /// </summary>
        private static void Insert_Byte_Into_Array(ref List<byte> Data_List, ref byte Check_Sum, byte Data_Byte, bool Pad_If_Need_To, bool Add_To_CheckSum)
        {
            if (Add_To_CheckSum)
            {
                Check_Sum += Data_Byte;
            }

            if (Pad_If_Need_To)
            {
                if (Data_Byte == 0x3C)
                {
                    Data_List.Add(0x10);
                    Data_List.Add(0x01);
                }
                else if (Data_Byte == 0x3E)
                {
                    Data_List.Add(0x10);
                    Data_List.Add(0x02);
                }
                else if (Data_Byte == 0x10)
                {
                    Data_List.Add(0x10);
                    Data_List.Add(0x10);
                }
                else
                {
                    Data_List.Add(Data_Byte);
                }
            }
            else
            {
                Data_List.Add(Data_Byte);
            }
        }

        #endregion
        #endregion

        #region Send Ack/Nack Message
        /// <summary>
        /// Fixed five-byte frames with no escaping. On receipt both parse as valid: for FF FF FF
        /// only the middle byte is summed and it matches the last, and 00 00 00 sums to 0. Their
        /// CRC is recorded like any other send, so an echo of them is filtered.
        /// </summary>
        public static bool Send_Ack_Or_Nck(SerialPort Port_Connection, bool ACK)
        {
            try
            {
                byte[] Ack_Messages;
                if (ACK)
                {
                    //ACK 3C FF FF FF 3E
                    Ack_Messages = new byte[] { 0x3C, 0xFF, 0xFF, 0xFF, 0x3E };
                }
                else
                {
                    //NAK 3C 00*3 3E
                    Ack_Messages = new byte[] { 0x3C, 0x00, 0x00, 0x00, 0x3E };
                }

                Update_Last_Message_Sent_CRC(Ack_Messages);
                Port_Connection.Write(Ack_Messages, 0, Ack_Messages.Length);
                LED_TX_ON_TIMER = 5;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Reset Communication
        /// <summary>
        /// Clears receive state only. The CRCs, the echo byte count and HasEcho are left alone, so
        /// a reset mid-frame does not disturb echo tracking.
        /// </summary>
        public static void Reset_Communication()
        {
            Incoming_Data_Buffer.Clear();
            Is_Recieving_Data = false;
            Is_Expecting_For_Pad_Byte = false;

            Last_Data_Recieved_Str = "";
            Last_Data_Sent_Str = "";
        }

        #endregion
        #region Check_If_New_Valid_Messages_Recieved
        /// <summary>
        /// Called right after a frame completes. If its CRC equals that of the last frame sent and
        /// is non-zero, it is our own echo: it is rejected, and it marks the line as echoing if
        /// that was still unknown, with nothing left to drop of that echo. Both CRCs are zeroed
        /// either way, so a later identical frame is taken as a real message.
        /// </summary>
        private static bool Check_If_New_Valid_Message_Recieved()
        {
            if ((Current_In_Message_CRC == Last_Message_Sent_CRC) && (Current_In_Message_CRC != 0))
            {
                Reset_Communication();

                Last_Message_Sent_CRC = 0;
                Current_In_Message_CRC = 0;


                //We found our echo
                if (HasEcho == null)
                {
                    HasEcho = true;
                    // This echo went through the parser, so no byte of it is still owed.
                    Total_Bytes_Sent = 0;
                }
                return false;
            }
            else
            {
                Last_Message_Sent_CRC = 0;
                Current_In_Message_CRC = 0;

                if (HasEcho == null)
                {
                    HasEcho = false;
                }

                return true;
            }
        }

        #endregion
        #region Check_If_PortConnection_Has_Changed
        /// <summary>
        /// A different port name may mean a different line, so echo detection starts over: HasEcho
        /// returns to unknown and no bytes are owed.
        /// </summary>
        private static void Check_If_PortConnection_Has_Changed(string Current_Port_Name)
        {
            if (Current_Port_Name != Last_Used_Serial_Port)
            {
                Total_Bytes_Sent = 0;
                Last_Used_Serial_Port = Current_Port_Name;
                HasEcho = null;
            }
        }

        #endregion
        #region Check_If_Need_To_Cancel_Echo_Bytes
        /// <summary>
        /// Called for each received byte before the CRC and the parser. While the line is known to
        /// echo, each call swallows one byte until the last sent frame's length is used up.
        /// Example: after a 7-byte send, the next 7 received bytes are dropped.
        /// </summary>
        private static bool Check_If_Need_To_Cancel_Echo_Bytes()
        {
            if (HasEcho == true && Total_Bytes_Sent > 0)
            {
                Total_Bytes_Sent--;
                return true;
            }
            return false;
        }

        #endregion
        #region Update_Last_Message_Sent_CRC
        /// <summary>
        /// Zeroes both CRCs, then computes the CRC and hex text over the whole frame including its
        /// markers, and sets the echo skip count to the frame's length.
        /// </summary>
        private static void Update_Last_Message_Sent_CRC(byte[] Data_To_Send_Array)
        {
            Last_Message_Sent_CRC = 0;
            Current_In_Message_CRC = 0;
            Last_Data_Sent_Str = "";

            Total_Bytes_Sent = Data_To_Send_Array.Length;

            if (Data_To_Send_Array != null && Data_To_Send_Array.Length > 0)
            {
                for (int i = 0; i < Data_To_Send_Array.Length; i++)
                {
                    Last_Message_Sent_CRC = Calculate_CRC(Last_Message_Sent_CRC, Data_To_Send_Array[i]);
                    Last_Data_Sent_Str += Data_To_Send_Array[i].ToString("X2");
                }
            }
        }
        /// <summary>
        /// Shifts the CRC right once per bit of Value, low bit first, and XORs 0x1021 when the low
        /// bit of CRC XOR Value is set. A 0x3C byte restarts from 0, so the running CRC covers only
        /// the current frame from its start marker. Example: the byte 0x3C alone gives 0x0285.
        /// </summary>
        private static ushort Calculate_CRC(ushort Old_CRC, byte Value)
        {
            if (Value == 0x3C)
                Old_CRC = 0;

            for (int i = 0; i < 8; i++)
            {
                if (((Old_CRC ^ Value) & 1) > 0)
                    Old_CRC = (ushort)((Old_CRC >> 1) ^ 0x1021);
                else
                    Old_CRC = (ushort)(Old_CRC >> 1);
                Value = (byte)(Value >> 1);
            }

            return Old_CRC;
        }
        #endregion

        #endregion
    }
}
