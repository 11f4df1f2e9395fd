/*
 * Runs one background worker that drives a serial port through the Enet3_Manager framing. Every
 * cycle it reads the pending frames and routes each to a debug, version, firmware-ACK or plain-ACK
 * parser. It then advances a three-state send machine that pulls commands from Commands_Manager
 * under the "Serial" channel. The port, the in-flight command and the status flag are static and
 * shared. Connect starts the worker and the status flag stops it. Traffic in both directions is
 * queued under a lock for Get_Server_Row_Data, and errors surface through
 * On_Communication_Notification.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Shadow_Certification
{
    public static class Serial_Communication_Manager
    {
        #region Private Members

        /// <summary>
        /// Retry counting starts at 1 after the first send and is tested with "&gt;", so a command
        /// is transmitted up to four times. The counts go 1, 2, 3, then 4 exceeds 3 and the command
        /// is abandoned.
        /// </summary>
        private const int MAX_RETRIES_TO_SEND_MESSAGE = 3;
        /// <summary>
        /// This is used only as the pause between attempts to reopen the port. The reply timeout
        /// comes from each command's own Maximal_Time_To_Wait_For_Command_Response.
        /// </summary>
        private const int MAX_TIMEOUT_TO_WAIT_FOR_MESSAGE_RESPONE = 100; // 100 mSec

        /// <summary>
        /// Holds the command in flight with its send state, send timestamp and retry count. A
        /// matched reply, a finished send or a failed send calls Reset on it.
        /// </summary>
        private static Send_Commands_Manager_Object Serial_Commands_Manager;
        private static SerialPort Serial_Port;
        private static Serial_Communication_Status Serial_Communication_Status;
        /// <summary>
        /// Both the worker, which enqueues, and Get_Server_Row_Data, which dequeues, lock on this
        /// queue object.
        /// </summary>
        private static Queue<Server_Row_Data_Object> Server_RowData_Queue;
        private static System.Threading.Thread Main_Process_Thread;
        private static bool Is_Work_With_USB_Interface;
        /// <summary>
        /// Counts reopen attempts during one outage. It is zeroed on every cycle that finds the
        /// port open.
        /// </summary>
        private static int Total_Retries_To_Reconnect_To_COMM;
        #endregion

        #region Events/Types

        /// <summary>
        /// Raised from the worker thread, so handlers that touch UI controls must marshal to the UI
        /// thread.
        /// </summary>
        public delegate void Serial_Communication_Manager_Notifications_Handler(Serial_Communication_Notification Error);
        public static event Serial_Communication_Manager_Notifications_Handler On_Communication_Notification;

        public delegate void Serial_Debug_Trace_Notifications_Handler(USB_Message  Data);
        public static event Serial_Debug_Trace_Notifications_Handler On_Debug_Trace_Notification;

        #endregion

        #region Init Method

        /// <summary>
        /// Must run before Connect, Disconnect or Get_Server_Row_Data, because those use the port,
        /// queue and command manager created here. Connect overwrites the 57600 baud rate set here.
        /// </summary>
        public static void Init()
        {
            Enet3_Manager.Start_Enet3_Manager();

            Serial_Port = new SerialPort();
            Serial_Commands_Manager = new Send_Commands_Manager_Object();
            Server_RowData_Queue = new Queue<Server_Row_Data_Object>();

            Serial_Communication_Status = Serial_Communication_Status.Communication_Not_Active;
            Main_Process_Thread = null;

            Serial_Port.BaudRate = 57600;
            Total_Retries_To_Reconnect_To_COMM = 0;
            Is_Work_With_USB_Interface = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true once the port is open and a new worker is running. Any exception tears the
        /// session down and returns false.
        /// </summary>
        public static bool Connect(string Comm_Name,bool _Is_Work_With_USB_Interface)
        {
            try
            {
                // Stops the worker of a session that is still running while its port is still open,
                // so it can neither see the port closed and tear down the new connection nor run
                // beside the new worker.
                Serial_Communication_Status = Serial_Communication_Status.Communication_Not_Active;
                if (Main_Process_Thread != null)
                {
                    // Join has no timeout. It waits until the old worker sees the status cleared
                    // above and leaves its loop.
                    Main_Process_Thread.Join();
                }

                if (Serial_Port.IsOpen == true)
                {
                        Serial_Port.Close();

                }

                // The USB interface runs at 115200 baud and the other interface at 57600.
                if (_Is_Work_With_USB_Interface == true)
                {
                    Serial_Port.BaudRate = 115200;
                }
                else
                {
                    Serial_Port.BaudRate = 57600;
                }

                Is_Work_With_USB_Interface = _Is_Work_With_USB_Interface;

                Total_Retries_To_Reconnect_To_COMM = 0;
                Serial_Port.PortName = Comm_Name;
                // A 500 ms timeout bounds each read or write, so a silent device cannot block the
                // worker indefinitely.
                Serial_Port.ReadTimeout = 500;
                Serial_Port.WriteTimeout = 500;

                Serial_Port.Open();

                // Drops raw traffic left over from the previous session.
                Server_RowData_Queue.Clear();
                Main_Process_Thread = new Thread(Process);

                // The status must be Active before Start. The worker's loop checks it first and
                // would otherwise exit at once.
                Serial_Communication_Status = Serial_Communication_Status.Communication_Active;
                Main_Process_Thread.Start();

                return true;

            }
            catch
            {
                Prefrom_Disconnect_Operations();

            }

            return false;
        }

        public static void Disconnect()
        {
            try
            {
               
                Prefrom_Disconnect_Operations();
            }
            catch
            {
            } 
        }


        #endregion

        #region Main Process Thread

        /// <summary>
        /// Loops while the status is Active. Each pass reads, then sends, then sleeps 10 ms. When
        /// the port is found closed, USB mode tries to reopen it, while the other mode ends the
        /// loop and reports the disconnection.
        /// </summary>
        static private void Process()
        {
            string Last_Error = "";

            while (Serial_Communication_Status == Serial_Communication_Status.Communication_Active)
            {
                try
                {
                    if (Serial_Port.IsOpen == true)
                    {
                        Process_Multiple_Messages_Reading();
                        Process_Messages_Sending();

                        // Resetting here makes the ten-attempt limit apply to each outage
                        // separately rather than across the whole session.
                        Total_Retries_To_Reconnect_To_COMM = 0;
                    }
                    else
                    {
                        if (Is_Work_With_USB_Interface == true)
                        {
                            // The post-increment compares the old value, so attempts run while the
                            // counter is 0 through 9, which is ten tries. On the eleventh check
                            // the counter reads 10 and the worker gives up.
                            if (Total_Retries_To_Reconnect_To_COMM++ < 10)
                            {
                                try
                                {
                                    Serial_Port.Open();
                                    if (Serial_Port.IsOpen == false)
                                    {
                                        // The pause gives the device time to come back before the
                                        // next attempt.
                                        Thread.Sleep(MAX_TIMEOUT_TO_WAIT_FOR_MESSAGE_RESPONE);

                                    }
                                    
                                }
                                catch
                                {
                                    Thread.Sleep(MAX_TIMEOUT_TO_WAIT_FOR_MESSAGE_RESPONE); // Waiting to give time to process
                                }
                            }
                            else
                            {
                                Last_Error = "Application Is Disconnected From Device(Serial)";
                                break;
                            }
                        }
                        else
                        {
                            Last_Error = "Application Is Disconnected From Device(Serial)";
                            break;
                        }
                    }
                                      
                }
                catch (Exception Exc)
                {
                    // The notification asks for disconnection. When a handler is subscribed, this
                    // clears the Active status, which ends the loop.
                    Process_New_Notification(true, true, Exc.Message);
                }

                Thread.Sleep(10);
            }

            // This is empty when the loop ended because the status changed, so only a break
            // reports the disconnection.
            if (Last_Error != "")
            {
                Process_New_Notification(true, true, Last_Error);
            }
        }
        #endregion

        #region Message Processing Methods

        /// <summary>
        /// Logs every frame to the raw queue first. Debug frames are handled before anything else.
        /// Other frames are matched as replies only while a command is in flight, using the parser
        /// chosen by that command's type. An exception abandons the rest of the batch.
        /// </summary>
        private static void Process_Multiple_Messages_Reading()
        {
            try
            {
                List<ENET_Message_Object> Messages_List = Enet3_Manager.Get_Enet_Messages(Serial_Port);
                if (Messages_List != null)
                {
                    if (Messages_List.Count > 0)
                    {
                        for (int j = 0; j < Messages_List.Count; j++)
                        {
                            Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Messages_List[j].Message_As_String,true));

                            // Short-circuit order matters. The debug handler removes the 4-byte
                            // header only when it accepts a frame, so the reply parsers always see
                            // unmodified buffers.
                            if ((Try_To_Process_USB_Debug_Messages(Messages_List[j].Incoming_Data_Buffer) == false) &&
                                (Serial_Commands_Manager.Send_Command_State != Send_Command_State_Enum.Not_Sending_Command))
                            {
                                bool Is_Command_Response_Recieved = false;

                                if (Serial_Commands_Manager.Command_To_Send.Command_Type == Commands_Types_Enum.Read_Device_Version_Command)
                                {
                                    Is_Command_Response_Recieved = Try_To_Process_Version_Response(Messages_List[j].Incoming_Data_Buffer);
                                }
                                else if (Serial_Commands_Manager.Command_To_Send.Command_Type == Commands_Types_Enum.Send_Firmware_Packet_Command)
                                {
                                    Is_Command_Response_Recieved = Try_To_Process_Firmware_Packet_Response(Messages_List[j].Incoming_Data_Buffer);
                                }
                                else
                                {
                                    Is_Command_Response_Recieved = Try_To_Process_Regular_ACK_Or_NCK_Response(Messages_List[j].Incoming_Data_Buffer);
                                }

                                // A frame that does not match leaves the command waiting until its
                                // timeout triggers a resend.
                                if (Is_Command_Response_Recieved == true)
                                {
                                    Serial_Commands_Manager.Reset();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Advances the send machine by exactly one state per worker cycle.
        /// </summary>
        private static void Process_Messages_Sending()
        {
            try
            {
                switch (Serial_Commands_Manager.Send_Command_State)
                {
                    case Send_Command_State_Enum.Not_Sending_Command:
                        {
                            Process_Searching_For_Next_Command_To_Send_State();

                        }
                        break;

                    case Send_Command_State_Enum.Send_Command_To_Client:
                        {
                            Process_Send_Command_To_Client_State();
                        }
                        break;

                    case Send_Command_State_Enum.Waiting_For_Command_ACK:
                        {
                            Process_Waiting_For_Command_ACK_State();

                        }
                        break;
                }
            }
            catch (Exception Exc)
            {
                Process_New_Notification(true, true, Exc.Message);
            }
        }

        /// <summary>
        /// A newly taken command starts with zero retries and is sent in this same cycle rather
        /// than on the next one.
        /// </summary>
        private static void Process_Searching_For_Next_Command_To_Send_State()
        {
            try
            {
                Command_To_Send_To_Device_Object Command_To_Send = Commands_Manager.Get_Next_Command_To_Send("Serial");
                if (Command_To_Send != null)
                {
                    Serial_Commands_Manager.Send_Command_State = Send_Command_State_Enum.Send_Command_To_Client;
                    Serial_Commands_Manager.Command_To_Send = Command_To_Send;
                    Serial_Commands_Manager.Total_Retries_To_Send_Command = 0;
                    Process_Send_Command_To_Client_State();
                   
                }
            }
            catch (Exception Exc)
            {
                Process_New_Notification(true, true, Exc.Message);
            }
        }

        /// <summary>
        /// A command that needs no reply is reported as finished and cleared right away. Otherwise
        /// the state moves to waiting, the send time is stamped and the retry count grows. A failed
        /// send returns the machine to Not_Sending_Command.
        /// </summary>
        private static void Process_Send_Command_To_Client_State()
        {
            try
            {
                if (Serial_Commands_Manager.Command_To_Send != null)
                {
                    if (Try_To_Send_Current_Command_To_Serial_Comm() == true)
                    {
                        if (Serial_Commands_Manager.Command_To_Send.Is_Need_To_Wait_For_Command_Response == false)
                        {
                            Commands_Manager.Try_To_Update_Command_Status_After_Finish_To_Send_it_With_No_Retries("Serial", Serial_Commands_Manager.Command_To_Send.Command_Reference_Number);
                            Serial_Commands_Manager.Reset();
                        }
                        else
                        {
                            Serial_Commands_Manager.Send_Command_State = Send_Command_State_Enum.Waiting_For_Command_ACK;
                            Serial_Commands_Manager.Command_Sent_TimeStamp = DateTime.Now;
                            // Counting happens on every transmission, including the first. This is
                            // what makes the limit check in the waiting state allow four sends.
                            Serial_Commands_Manager.Total_Retries_To_Send_Command++;

                            Commands_Manager.Try_To_Update_Command_Status_After_Finish_To_Send_it("Serial", Serial_Commands_Manager.Command_To_Send.Command_Reference_Number, Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response);
                        }
                    }
                    else
                    {
                        Serial_Commands_Manager.Reset();
                    }
                }
            }
            catch (Exception Exc)
            {
                Process_New_Notification(true, true, Exc.Message);
            }
        }

        /// <summary>
        /// Once the command's own wait time in milliseconds has passed, the command is either
        /// re-sent on the next cycle or, when the retries are used up, reported as NCK and dropped.
        /// Example: with a 200 ms wait, a device that never replies is sent the command four times
        /// over roughly 800 ms before the failure notice.
        /// </summary>
        private static void Process_Waiting_For_Command_ACK_State()
        {
            try
            {
                if (DateTime.Now.Subtract(Serial_Commands_Manager.Command_Sent_TimeStamp).TotalMilliseconds >= Serial_Commands_Manager.Command_To_Send.Maximal_Time_To_Wait_For_Command_Response)
                {
                    if (Serial_Commands_Manager.Total_Retries_To_Send_Command > MAX_RETRIES_TO_SEND_MESSAGE)
                    {
                        Commands_Manager.Try_To_Update_Command_Status_After_Finish_To_Send_it("Serial", Serial_Commands_Manager.Command_To_Send.Command_Reference_Number, Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK);
                        // The notification does not request disconnection, so the worker goes on
                        // to the next command.
                        Process_New_Notification(true, false, "Finish All Retries To Send Command");
                        Serial_Commands_Manager.Reset();
                    }
                    else
                    {
                        Serial_Commands_Manager.Send_Command_State = Send_Command_State_Enum.Send_Command_To_Client;
                    }
                }
            }
            catch (Exception Exc)
            {
                Process_New_Notification(true, true, Exc.Message);
            }
        }

        /// <summary>
        /// Firmware packets go out as binary frames and every other command as a string frame.
        /// Missing or empty data returns false without sending anything. Each frame sent is copied
        /// to the raw queue from Last_Data_Sent_Str.
        /// </summary>
        private static bool Try_To_Send_Current_Command_To_Serial_Comm()
        {
            bool Is_Send_Succeeded = false;

            try
            {
                if (Serial_Commands_Manager.Command_To_Send != null)
                {
                    if (Serial_Commands_Manager.Command_To_Send.Command_Type == Commands_Types_Enum.Send_Firmware_Packet_Command)
                    {
                        if ((Serial_Commands_Manager.Command_To_Send.Binary_Command_Data != null) &&
                            (Serial_Commands_Manager.Command_To_Send.Binary_Command_Data.Length > 0))
                        {
                            Is_Send_Succeeded = Enet3_Manager.Send_Enet3_Binary_Command(Serial_Port,Serial_Commands_Manager.Command_To_Send.Binary_Command_Data, false, 85);
                            Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));

                        }
                    }
                    else
                    {
                        if ((Serial_Commands_Manager.Command_To_Send.String_Command_Data != null) &&
                            (Serial_Commands_Manager.Command_To_Send.String_Command_Data != ""))
                        {
                            Is_Send_Succeeded = Enet3_Manager.Send_Enet3_Command(Serial_Port,Serial_Commands_Manager.Command_To_Send.String_Command_Data,false);
                            Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));

                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                Process_New_Notification(true, true, Exc.Message);
            }

            return Is_Send_Succeeded;
        }


       
       

        #region Devices Response Messages Type Handling

        /// <summary>
        /// Accepts a frame whose first field is "10" and which has at least seven fields. It
        /// acknowledges the frame and then builds the version record. Example: the fields
        /// "10","2","5","1","0",mac,"7" give software "2.5", hardware "1.0" and hardware type 7.
        /// </summary>
        private static bool Try_To_Process_Version_Response(List<byte> Incoming_Data_Buffer)
        {
            try
            {
                List<string> Fixed_Data_List = Global_Functions.Get_Fixed_Data_List(Incoming_Data_Buffer, false);
                if ((Fixed_Data_List != null) &&
                    (Fixed_Data_List.Count >= 7) &&
                    (Fixed_Data_List[0] == "10"))
                {
                    Enet3_Manager.Send_Ack_Or_Nck(Serial_Port, true);
                    Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));

                    Devie_Version_Message Devie_Version_Message_Object = new Devie_Version_Message();
                    Devie_Version_Message_Object.Software_Version = Fixed_Data_List[1] + "." + Fixed_Data_List[2];
                    Devie_Version_Message_Object.Hardware_Version = Fixed_Data_List[3] + "." + Fixed_Data_List[4];
                    Devie_Version_Message_Object.Device_MAC_Address = Fixed_Data_List[5];
                    // Convert.ToByte throws for values outside 0 to 255 or for non-numeric text.
                    // The catch then makes this method return false.
                    Devie_Version_Message_Object.Device_Hardware_Type = Convert.ToByte(Fixed_Data_List[6]);

                    Commands_Manager.Try_To_Update_Command_Status_When_Version_Messsage_Recieved("Serial", Devie_Version_Message_Object);

                    Process_New_Debug_Trace_Notification(1, 0, Devie_Version_Message_Object);
                    return true;
                }
            }
            catch
            { 
            }

            return false;
        }


        /// <summary>
        /// Accepts a frame whose first field is "2" and which has at least three fields. The result
        /// byte comes from field 2, and the reference number is taken from the command in flight
        /// rather than from the frame.
        /// </summary>
        private static bool Try_To_Process_Regular_ACK_Or_NCK_Response(List<byte> Incoming_Data_Buffer)
        {
            try
            {
                List<string> Fixed_Data_List = Global_Functions.Get_Fixed_Data_List(Incoming_Data_Buffer, false);

                if ((Fixed_Data_List != null) &&
                    (Fixed_Data_List.Count >= 3) &&
                    (Fixed_Data_List[0] == "2"))
                {
                    Enet3_Manager.Send_Ack_Or_Nck(Serial_Port, true);
                    Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));

                    Device_ACK_Message Device_ACK_Message_Object = new Device_ACK_Message();
                    Device_ACK_Message_Object.Original_Message_Refernce_Number = Serial_Commands_Manager.Command_To_Send.Command_Reference_Number;
                    Device_ACK_Message_Object.ACK_Result = Convert.ToByte(Fixed_Data_List[2]);

                    Commands_Manager.Try_To_Update_Command_Status_When_ACK_Messsage_Recieved("Serial", Device_ACK_Message_Object);
                    return true;
                }
            }
            catch 
            { 
            }

            return false;
        }

        #endregion

        #region USB Debug Messages Methods

        /// <summary>
        /// Matches frames longer than 4 bytes that begin with 0x25 0x26. Byte 2 is the message type
        /// and byte 3 the sub-type. The frame is acknowledged and consumed whatever its type.
        /// </summary>
        private static bool Try_To_Process_USB_Debug_Messages(List<byte> Incoming_Data_Buffer)
        {
            try
            {
                if ((Incoming_Data_Buffer.Count > 4) &&
                    (Incoming_Data_Buffer[0] == 0x25) && (Incoming_Data_Buffer[1] == 0x26))
                {
                    Enet3_Manager.Send_Ack_Or_Nck(Serial_Port, true);
                    Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));

                    byte Message_Type = Incoming_Data_Buffer[2];
                    byte Sub_Message_Type = Incoming_Data_Buffer[3];

                    // Strips the header in place, so the caller's buffer loses these 4 bytes. The
                    // parsers below read from offset 0.
                    Incoming_Data_Buffer.RemoveRange(0, 4);

                    if (Message_Type == (int)USB_Messages_Types_Enum.UART_MESSAGE)
                    {
                        Try_To_Process_USB_Device_Status_Messages(Incoming_Data_Buffer, Message_Type, Sub_Message_Type);
                    }
                    else if (Message_Type == (int)USB_Messages_Types_Enum.MODEM_AT_COMMAND_MESSAGE)
                    {
                        Process_New_Debug_Trace_Notification(Message_Type, Sub_Message_Type,Encoding.Default.GetString(Incoming_Data_Buffer.ToArray()));
                    }

                    return true;
                }
            }
            catch
            { 
            }

            return false;
        }

        private static void Try_To_Process_USB_Device_Status_Messages(List<byte> Incoming_Data_Buffer,byte Message_Type, byte Sub_Message_Type)
        {
            try
            {
                // The layout needs 10 bytes: two 2-byte words for the bitmask and year, then six
                // single bytes for month, day, hour, minute, seconds and modem status.
                if ((Incoming_Data_Buffer != null) && (Incoming_Data_Buffer.Count >= 10))
                {
                    // Each Get_ call reads at this index and advances it through the ref
                    // parameter, so the field order must match the byte order of the payload.
                    int Current_Buffer_Position_Index = 0;

                    USB_Devie_Status_Message USB_Devie_Status_Message_Object = new USB_Devie_Status_Message();

                    USB_Devie_Status_Message_Object.Hardware_Status_Bitmask = Global_Functions.Get_Word_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Year = Global_Functions.Get_Word_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Month = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Day = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Hour = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Minute = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Device_Time.Seconds = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);
                    USB_Devie_Status_Message_Object.Modem_Current_Status = Global_Functions.Get_Byte_Value_From_List(Incoming_Data_Buffer, ref Current_Buffer_Position_Index);

                    Process_New_Debug_Trace_Notification(Message_Type,Sub_Message_Type,USB_Devie_Status_Message_Object);
                }
            }
            catch
            { 
            }
        }

        #endregion
        #region Firmware Packet Response Handling

        /// <summary>
        /// Checks the raw frame rather than parsed fields. It needs at least 7 bytes, with byte 5
        /// equal to the ACK message type and the result in byte 6.
        /// </summary>
        private static bool Try_To_Process_Firmware_Packet_Response(List<byte> Incoming_Data_Buffer)
        {
            try
            {
                if ((Incoming_Data_Buffer != null) &&
                    (Incoming_Data_Buffer.Count >= 7) &&
                    (Incoming_Data_Buffer[5] == (byte)Messages_Types_Enum.ACK_MESSAGE))
                {
                    Device_ACK_Message Device_ACK_Message_Object = new Device_ACK_Message();

                    Enet3_Manager.Send_Ack_Or_Nck(Serial_Port, true);
                    Update_RowData_Recieved_From_Client(new Server_Row_Data_Object(Enet3_Manager.Last_Data_Sent_Str, false));


                    Device_ACK_Message_Object.Original_Message_Refernce_Number = Serial_Commands_Manager.Command_To_Send.Command_Reference_Number;
                    Device_ACK_Message_Object.ACK_Result = Incoming_Data_Buffer[6];

                    Commands_Manager.Try_To_Update_Command_Status_When_ACK_Messsage_Recieved("Serial", Device_ACK_Message_Object);

                    return true;
                }
            }
            catch 
            { 
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Removes the first "$SLU" and the three characters starting at the first "*". Example:
        /// "$SLUabc*1F" becomes "abc*1F" and then "abc". Without "$SLU" the first Remove throws and
        /// the text comes back unchanged. Without "*" the result keeps the first removal.
        /// </summary>
        private static string Get_Fixed_Logger_Message(string Original_Message)
        {
            try
            {
                Original_Message = Original_Message.Remove(Original_Message.IndexOf("$SLU"), 4);
                Original_Message = Original_Message.Remove(Original_Message.IndexOf("*"), 3);

            }
            catch
            { 
            }

            return Original_Message;
        }


        #endregion

        #region Helper Methods

        /// <summary>
        /// Waits up to 1 ms for the worker before aborting it. The field is cleared even if those
        /// calls throw.
        /// </summary>
        private static void Kill_Processing_Thread()
        {
            try
            {
                if (Main_Process_Thread != null)
                {
                    Main_Process_Thread.Join(1);
                    Main_Process_Thread.Abort();
                }
            }
            catch
            {
            }

            Main_Process_Thread = null;
        }


        /// <summary>
        /// The status is cleared first so the worker loop stops at its next check, and the worker
        /// is stopped last. If Close throws, the steps after it are skipped.
        /// </summary>
        private static void Prefrom_Disconnect_Operations()
        {
            try
            {
                Serial_Communication_Status = Serial_Communication_Status.Communication_Not_Active;
                Serial_Port.Close();
                Serial_Commands_Manager.Reset();
                lock (Server_RowData_Queue)
                {
                    Server_RowData_Queue.Clear();
                }

                Kill_Processing_Thread();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Null entries are ignored. The lock is the same one Get_Server_Row_Data takes.
        /// </summary>
        private static void Update_RowData_Recieved_From_Client(Server_Row_Data_Object RowData_Object)
        {
            try
            {
                if (RowData_Object != null)
                {
                    lock (Server_RowData_Queue)
                    {
                        Server_RowData_Queue.Enqueue(RowData_Object);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns up to Max_Messages_To_Get entries in arrival order. A zero or negative limit or
        /// an empty queue gives an empty list, never null.
        /// </summary>
        public static List<Server_Row_Data_Object> Get_Server_Row_Data(int Max_Messages_To_Get)
        {
            List<Server_Row_Data_Object> Server_RowData_Objects_List = new List<Server_Row_Data_Object>();

            lock (Server_RowData_Queue)
            {
                while ((Server_RowData_Queue.Count > 0) && (Max_Messages_To_Get > 0))
                {
                    Max_Messages_To_Get--;

                    try
                    {
                        Server_RowData_Objects_List.Add(Server_RowData_Queue.Dequeue());

                    }
                    catch
                    { 
                    }
                }
            }

            return Server_RowData_Objects_List;
        }

        /// <summary>
        /// The handler runs before any disconnection. When nothing is subscribed, the error is
        /// neither reported nor acted on and the worker keeps running.
        /// </summary>
        private static void Process_New_Notification(bool Is_Error_Notification, bool Is_Need_To_Prefrom_Disconnection, string Message)
        {
            if (On_Communication_Notification != null)
            {
                On_Communication_Notification(new Serial_Communication_Notification(Is_Error_Notification, Is_Need_To_Prefrom_Disconnection, Message));

                if (Is_Need_To_Prefrom_Disconnection == true)
                {
                    Prefrom_Disconnect_Operations();
                }
            }

        }


        /// <summary>
        /// This does nothing when no handler is subscribed.
        /// </summary>
        private static void Process_New_Debug_Trace_Notification(byte Message_Type,byte Sub_Message_Type,object Message_Details)
        {
            if (On_Debug_Trace_Notification != null)
            {
                On_Debug_Trace_Notification(new USB_Message(Message_Type,Sub_Message_Type,Message_Details));
            }
        }

        #endregion

    }
}
