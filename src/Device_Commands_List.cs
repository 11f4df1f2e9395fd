/*
 * Keeps the command queue of one device (Device_IMEI). Commands are added to Commands_List and
 * marked as sent. When an ACK, NACK or version response arrives, the matching command is found by
 * reference number or by type and moved to History_Commands_List.
 * Do_Operations_While_Finish_To_Process_Command is the single place that completes a command: it
 * stamps the response, updates the success or error counter and moves the object between the
 * lists. Have_Change_In_Command_Status is raised on every change for outside readers, and progress
 * is reported as the share of commands already in history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shadow_Certification
{
    public class Device_Commands_List
    {
        public string Device_IMEI;
        /// <summary>
        /// Pending commands, in the order they were added; an entry leaves this list only when it
        /// is completed and moved to History_Commands_List.
        /// </summary>
        public List<Command_To_Send_To_Device_Object> Commands_List; // כל מנה היא מנה אחת שצריכה לרוץ
        /// <summary>
        /// Completed commands, appended in completion order, whether they ended with ACK or NACK.
        /// </summary>
        public List<Command_To_Send_To_Device_Object> History_Commands_List;
        public int Total_Commands_Succsessfully_Sent; // how many request was sent and we get ACK
        public int Total_Commands_Sent_Have_Error; // how many request was sent and we get NACK or some error accured
        public int Commands_Set_Position_In_GUI;
        /// <summary>
        /// Set to true by adds, status updates and completions; within this class only Reset clears
        /// it.
        /// </summary>
        public bool Have_Change_In_Command_Status;
        public bool Is_Doing_Version_Update;
        /// <summary>
        /// Typed as object so that null can mean no command has been sent yet; Get_Time_Stamp
        /// formats it only when it holds a DateTime.
        /// </summary>
        public object Last_Command_Sending_Time; // last command sending time (according to the time that we send
        // the ack to the sw that the mcu is finished to send the command)
        public object Last_Command_Response_Time;// last command response time (according to the time that we recieved the response

        public Device_Commands_List(string _Device_IMEI)
        {
            Device_IMEI = _Device_IMEI;
            Commands_List = new List<Command_To_Send_To_Device_Object>();
            History_Commands_List = new List<Command_To_Send_To_Device_Object>();
            // Reset must run after both lists exist, because it clears them and sets every counter
            // and flag to its start value, including Commands_Set_Position_In_GUI to -1.
            Reset();
        }

        public void Add_New_Command_To_Send(Command_To_Send_To_Device_Object Cmd)
        {
            // A null command is ignored and does not raise the change flag.
            if (Cmd != null)
            {
                Commands_List.Add(Cmd);
                Have_Change_In_Command_Status = true;
            }
        }

        public UInt16 Get_Total_Waiting_Messages_To_Send_To_Client()
        {
            // Counts every pending entry, including commands already sent and still waiting for a
            // response.
            return (UInt16)Commands_List.Count;
        }

        public List<Command_To_Send_To_Device_Object> Get_All_Device_Commands()
        {
            // Builds a new list with history first and pending after, so changing this list does
            // not touch this object's lists, though the command objects themselves are shared.
            List<Command_To_Send_To_Device_Object> Result = new List<Command_To_Send_To_Device_Object>();
            Result.AddRange(History_Commands_List);
            Result.AddRange(Commands_List);
            return Result;
        }

        public int Get_Progress_Percentage_As_Int()
        {
            // Example: 1 pending of 3 in total gives 1/3*100 = 33.33 remaining, 100 - 33.33 =
            // 66.67, and the int cast truncates that to 66.
            int Total_Commands = Commands_List.Count + History_Commands_List.Count;
            int Remain_To_Success_Command = Commands_List.Count;
            float Percentage_Val = 0.0f;

            // An empty queue with no history reports 0 rather than 100.
            if (Total_Commands == 0)
                return 0;

            if (Remain_To_Success_Command == 0)
                return 100;

            Percentage_Val = (((float)Remain_To_Success_Command / (float)Total_Commands) * 100);
            Percentage_Val = 100.00f - Percentage_Val;

            return (int)(Percentage_Val);
        }

        public string Get_Progress_Percentage()
        {
            // Same arithmetic as Get_Progress_Percentage_As_Int, but formatted to one decimal, so
            // 1 pending of 3 gives "66.7 %", and an empty object returns text instead of a number.
            int Total_Commands = Commands_List.Count + History_Commands_List.Count;
            int Remain_To_Success_Command = Commands_List.Count;
            float Percentage_Val = 0.0f;

            if (Total_Commands == 0)
                return "No Commands To Send";

            if (Remain_To_Success_Command == 0)
                return "100.0 %";

            Percentage_Val = (((float)Remain_To_Success_Command / (float)Total_Commands) * 100);
            Percentage_Val = 100.00f - Percentage_Val;

            return Percentage_Val.ToString("0.0") + " %";
        }

        public string Get_Last_Sending_Time()
        {
            return Get_Time_Stamp(Last_Command_Sending_Time);
        }
        
        public string Get_Last_Response_Time()
        {
            return Get_Time_Stamp(Last_Command_Response_Time);
        }

        public string Get_Time_Stamp(object Val)
        {
            // Formats as YYYY/MM/DD hh:mm:ss:mmm, with a colon before the three-digit
            // milliseconds; null, or a value that is not a boxed DateTime (the cast throws and is
            // caught), gives an empty string.
            try {
                if (Val != null)
                {
                    DateTime Last_Res = (DateTime)Val;
                    return string.Format("{0}/{1}/{2} {3}:{4}:{5}:{6}", Last_Res.Year.ToString("0000"), Last_Res.Month.ToString("00"), Last_Res.Day.ToString("00"), Last_Res.Hour.ToString("00"), Last_Res.Minute.ToString("00"), Last_Res.Second.ToString("00"), Last_Res.Millisecond.ToString("000"));
                }
            }
            catch { }
            return "";
        }

        public Command_To_Send_To_Device_Object Get_Next_Command_To_Send()
        {
            // Returns the first pending entry, in list order, that
            // Global_Functions.Is_Finish_To_Process_Command does not report as finished, or null
            // when there is none.
            for (int i = 0; i < Commands_List.Count; i++)
            {
                if (!Global_Functions.Is_Finish_To_Process_Command(Commands_List[i]))
                {
                    return Commands_List[i];
                }
            }
            return null;
        }

        private int Get_Command_Position_According_To_Command_Refernce_Number(UInt32 Command_Ref_Number)
        {
            // Linear search: with duplicate reference numbers only the first match is found, and
            // -1 means not found.
            for (int i = 0; i < Commands_List.Count; i++)
            {
                if (Commands_List[i].Command_Reference_Number == Command_Ref_Number)
                {
                    return i;
                }
            }
            return -1;
        }

        public void Update_Command_Status_After_Finish_To_Send_it(UInt32 Command_Ref_Number, Command_To_Send_Status_Enum Status)
        {
            // Remember - this status will change to Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK
            // when we get and read the response message for this specific command request message
            // ! we set this status just after send the message !
            int Index = Get_Command_Position_According_To_Command_Refernce_Number(Command_Ref_Number);
            // An unknown reference number leaves everything unchanged; a found command stays in
            // Commands_List, and only its status and sending time change.
            if (Index >= 0 && Commands_List.Count > 0)
            {
                Have_Change_In_Command_Status = true;
                Last_Command_Sending_Time = DateTime.Now; // remember the last command sending time
                Commands_List[Index].Command_Status = Status;
                Commands_List[Index].Sending_Time = DateTime.Now;
            }
        }

        /// <summary>
        /// For commands that get no response: records the sending time and at once completes the
        /// command as ACK, which moves it to history and counts it as a success.
        /// </summary>
        public void Update_Command_Status_After_Finish_To_Send_it_With_No_Retries(UInt32 Command_Ref_Number)
        {
            int Index = Get_Command_Position_According_To_Command_Refernce_Number(Command_Ref_Number);
            if (Index >= 0 && Commands_List.Count > 0)
            {
                Commands_List[Index].Sending_Time = DateTime.Now;
                Last_Command_Sending_Time = DateTime.Now; // remember the last command sending time
                Do_Operations_While_Finish_To_Process_Command(Index, "Command is acknowledged", Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK);
            }
        }

        public void Finish_To_Process_Command_According_To_Command_Refernce_Number(UInt32 Command_Ref_Number, string Command_Data, Command_To_Send_Status_Enum Status)
        {
            // Index -1 from an unknown reference number is rejected by the range check in
            // Do_Operations_While_Finish_To_Process_Command, so nothing happens.
            int Index = Get_Command_Position_According_To_Command_Refernce_Number(Command_Ref_Number);
            Do_Operations_While_Finish_To_Process_Command(Index, Command_Data, Status);
        }

        public UInt32 Process_Version_Message_Recieved(Devie_Version_Message Message_Recieved)
        {
            if (Message_Recieved != null && Commands_List.Count > 0)
            {
                // Matches by type and state, not by reference number: the first
                // Read_Device_Version_Command waiting for a response takes the message, which is
                // stored as its ToString() text.
                for (int i = 0; i < Commands_List.Count; i++)
                {
                    if (Commands_List[i].Command_Status == Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response && Commands_List[i].Command_Type == Commands_Types_Enum.Read_Device_Version_Command)
                    {
                        UInt32 Cmd_Refernce_Number = Commands_List[i].Command_Reference_Number;
                        Do_Operations_While_Finish_To_Process_Command(i, Message_Recieved.ToString(), Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK);
                        return Cmd_Refernce_Number;
                    }
                }
            }
            // 0 is returned when the message is null or no command matched.
            return 0;
        }

        public UInt32 Process_ACK_Message_Recieved(Device_ACK_Message Message_Recieved)
        {
            try 
            {
                if (Message_Recieved != null)
                {
                    // The ACK names its request through Original_Message_Refernce_Number; if that
                    // command is not waiting for a response, the ACK is left unprocessed and 0 is
                    // returned.
                    int Position = Get_Command_Position_According_To_Command_Refernce_Number(Message_Recieved.Original_Message_Refernce_Number);
                    if (Position >= 0 && Commands_List.Count > 0 && Commands_List[Position].Command_Status == Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response)
                    {
                        bool Result = false;
                        // Read before processing, because processing removes the command from
                        // Commands_List and Position then no longer points at it.
                        UInt32 cmd_Refernce_Number = Commands_List[Position].Command_Reference_Number;

                        // Firmware packet ACKs carry a save result code and go through their own
                        // handler; every other command type is checked against the generic success
                        // code.
                        if (Commands_List[Position].Command_Type == Commands_Types_Enum.Send_Firmware_Packet_Command)
                        {
                            Result = Process_Save_Firmware_Packet_ACK(Message_Recieved, Position);
                        }
                        else
                        {
                            Result = Process_Regular_ACK(Message_Recieved, Position);
                        }

                        if (Result)
                        {
                            return cmd_Refernce_Number;
                        }                           
                    }
                }
            }
            catch { }
            return 0;
        }

        private bool Process_Save_Firmware_Packet_ACK(Device_ACK_Message Message_Recieved, int Command_Position)
        {
            try
            {
                if (Message_Recieved != null)
                {
                    byte Res = Message_Recieved.ACK_Result;
                    // The description is looked up once, so the same text becomes Response_Data in
                    // both branches.
                    string Desc = Global_Functions.Get_Save_DFU_Packet_Response_Command_Status_Description((Save_DFU_Packet_Result_Enum)Res);
                    // Any result other than SUCCSESS_SAVE_PACKET fails this packet and cancels every remaining
                    // firmware packet. Returns true for a NACK as well, because the ACK was
                    // consumed.
                    switch (Res)
                    {
                        case (Byte)Save_DFU_Packet_Result_Enum.SUCCSESS_SAVE_PACKET:
                             Do_Operations_While_Finish_To_Process_Command(Command_Position, Desc, Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK);
                            break;

                        default:
                             Do_Operations_While_Finish_To_Process_Command(Command_Position, Desc, Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK);
                             Reset_All_DFU_Commands_When_Get_NCK();
                            break;
                    }
                    return true;
                }
            }
            catch { }
            return false;
        }

        private bool Process_Regular_ACK(Device_ACK_Message Message_Recieved, int Command_Position)
        {
            try
            {
                if (Message_Recieved != null)
                {
                    // Only the Success code counts as ACK; any other byte completes the command as
                    // NCK, and the code's description becomes Response_Data in both cases.
                    if (Message_Recieved.ACK_Result == (Byte)Command_Response_Status_List_Enum.Success)
                    {
                        Do_Operations_While_Finish_To_Process_Command(Command_Position, Global_Functions.Get_Response_Command_Status_Description(Message_Recieved.ACK_Result), Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK);
                    }
                    else 
                    {
                        Do_Operations_While_Finish_To_Process_Command(Command_Position, Global_Functions.Get_Response_Command_Status_Description(Message_Recieved.ACK_Result), Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK);
                    }
                    return true;
                }
            }
            catch { }
            return false;
        }

        private void Reset_All_DFU_Commands_When_Get_NCK()
        {
            // Completes every pending firmware packet as NCK, and each one adds one to
            // Total_Commands_Sent_Have_Error.
            for (int i = 0; i < Commands_List.Count; i++)
            {
                if (Commands_List[i].Command_Type == Commands_Types_Enum.Send_Firmware_Packet_Command)
                {
                    Do_Operations_While_Finish_To_Process_Command(i, "Stop DFU Process When Get NCK", Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK);
                    // Completing item i removes it and shifts the next item into i, so i steps
                    // back. With packets at 0 and 1, i goes 0, -1, 0, and the second packet is
                    // processed instead of being skipped.
                    i--;
                }
            }
        }

        private void Do_Operations_While_Finish_To_Process_Command(int Command_Position, string Command_Data, Command_To_Send_Status_Enum Status)
        {
            try
            {
                // The range check turns a -1 or stale index into a no-op.
                if (Commands_List.Count > 0 && Command_Position >= 0 && Command_Position < Commands_List.Count)
                {
                    Have_Change_In_Command_Status = true;
                    Last_Command_Response_Time = DateTime.Now; // remember the last command response time
                    Commands_List[Command_Position].Command_Status = Status;
                    Commands_List[Command_Position].Response_Time = DateTime.Now;
                    Commands_List[Command_Position].Response_Data = Command_Data;
                    // Finish_To_Send_And_Get_ACK counts as a success; any other status passed in
                    // counts as an error.
                    if (Status == Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK)
                    {
                        Total_Commands_Succsessfully_Sent++;
                    }
                    else
                    {
                        Total_Commands_Sent_Have_Error++;
                    }
                    // The same object is appended to history before RemoveAt; the removal must
                    // come last because this line still reads the item at Command_Position.
                    History_Commands_List.Add(Commands_List[Command_Position]);
                    Commands_List.RemoveAt(Command_Position);
                }
            }
            catch { }
        }

        public void Reset()
        {
            // Both lists are emptied, so commands pending at this moment are dropped without
            // entering history or the counters.
            Commands_List.Clear();
            History_Commands_List.Clear();
            Total_Commands_Succsessfully_Sent = 0;
            Total_Commands_Sent_Have_Error = 0;
            Commands_Set_Position_In_GUI = -1;
            Is_Doing_Version_Update = false;
            Have_Change_In_Command_Status = false;
            Last_Command_Sending_Time = null;
            Last_Command_Response_Time = null;
        }
    }
}
