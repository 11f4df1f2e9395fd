/*
 * Exercises the engine pieces with no serial line: command framing in Commands_Builder, firmware
 * ZIP parsing into DFU packets, the Commands_Manager queue and its reply handling, and the
 * byte-list helpers in Global_Functions. Commands_Manager keeps static state, so each test that
 * uses it calls Init first. The assembly-wide attribute turns off parallel runs so the serial
 * tests never touch that state at the same time. Queue_And_Send and Reply take a command through
 * add, take next, mark sent, then feed the device's answer.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shadow_Certification.Tests
{
    /// <summary>The engine's rules as the window joins them, without the line.</summary>
    public class Engine_Tests
    {
        /// <summary>
        /// The one client name every queue call here targets, so the tests read Devices_Commands[0]
        /// as its queue.
        /// </summary>
        private static readonly List<string> Serial_Clients_List = new List<string>() { "Serial" };

        /// <summary>
        /// Each expected string has the same frame: "$SRV", the client name or IMEI, the command
        /// code, the reference number, any arguments, then '*', two hex checksum digits and CRLF.
        /// </summary>
        [Fact]
        public void Commands_Builder_Frames_Header_Checksum_And_Escapes()
        {
            // "SRVSerial,10,7" sums to 0x4B.
            Assert.Equal("$SRVSerial,10,7*4B\r\n", Commands_Builder.Get_Read_Version_Command("Serial", 7));
            // '$' and '*' are doubled, 0x10 is doubled and CR becomes 10 01; the sum is taken before escaping.
            string Command = Commands_Builder.Get_Send_AT_Command_To_Modem_Command("Serial", 3, "A$*\u0010\r");
            // The checksum 20 here is over the unescaped text, so the escapes change only the
            // bytes on the line.
            Assert.Equal("$SRVSerial,20,3,A$$**\u0010\u0010\u0010\u0001*20\r\n", Command);
            // An IMEI without a letter or digit goes as the broadcast FFFFFF.
            Assert.StartsWith("$SRVFFFFFF,12,1*", Commands_Builder.Get_Prefrom_Reset_To_Device_Command("--", 1));
            // Firmware bytes above 0x7F stay the same char codes: the sum takes them as the bytes they are.
            Assert.Equal("$SRVSerial,13,1,\u0080\u00E9\u00FF*DC\r\n", Commands_Builder.Get_Send_Firmware_Packet_Command("Serial", 1, new byte[] { 0x80, 0xE9, 0xFF }));
        }

        /// <summary>
        /// Firmware_Zip.Make takes the TYP text (null leaves the TYP out) and, as a second
        /// argument, whether the BIN is included.
        /// </summary>
        [Fact]
        public void Firmware_Parser_Orders_Splits_And_Checksums_The_Packets()
        {
            DFU_Manager_Object DFU_Manager = new DFU_Manager_Object();
            byte Hardware_Type = 0;
            // With hardware validation on, the TYP text "13" comes back as Hardware_Type 13 and a
            // validation packet leads the list.
            Assert.True(BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_Zip.Make("13"), true, ref DFU_Manager, ref Hardware_Type));
            Assert.Equal(13, Hardware_Type);

            List<DFU_Packet_Object> Packets = DFU_Manager.Commands_List;
            Assert.Equal(new[] { DFU_Packet_Type_Enum.HARDWARE_VALIDATION_PACKET_TYPE, DFU_Packet_Type_Enum.DAT_DATA_PACKET_TYPE,
                DFU_Packet_Type_Enum.BIN_DATA_PACKET_TYPE, DFU_Packet_Type_Enum.BIN_DATA_PACKET_TYPE, DFU_Packet_Type_Enum.BIN_DATA_PACKET_TYPE,
                DFU_Packet_Type_Enum.IMAGE_DETAILS_PACKET_TYPE, DFU_Packet_Type_Enum.START_DFU_PROCESS_PACKET_TYPE }, Packets.Select(P => P.Packet_Type).ToArray());
            // The BIN is split into 250-byte packets from 0x40300: 0x40300 + 250 = 0x403FA and
            // 0x403FA + 250 = 0x404F4. The 600 bytes give 250, 250 and 100. The 14-byte DAT sits
            // at 0x40100 and the image details at 0x40000.
            Assert.Equal(new uint[] { 0, 0x40100, 0x40300, 0x403FA, 0x404F4, 0x40000, 0 }, Packets.Select(P => P.Packet_Address).ToArray());
            // Image details carry 20 bytes, one 10-byte entry each for the DAT and the BIN.
            Assert.Equal(new[] { 1, 14, 250, 250, 100, 20, 1 }, Packets.Select(P => P.Packet_Data_List.Count).ToArray());
            // CRCs of the validation, DAT and three BIN packets; the image details packet is left
            // out of this list and checked byte by byte below.
            Assert.Equal(new ushort[] { 0x0534, 0x088B, 0x02BC, 0x1FC7, 0x1024 }, Packets.Take(5).Select(P => P.Packet_CRC).ToArray());
            // The start packet's CRC is checked on its own because index 5 sits between it and the
            // first five.
            Assert.Equal(0x05B5, Packets[6].Packet_CRC);
            // Image details: the DAT entry (size 14, CRC 088B) then the BIN entry (size 600, CRC 088D).
            Assert.Equal(new byte[] { 0, 4, 1, 0, 0, 0, 0, 14, 0x08, 0x8B, 0, 4, 3, 0, 0, 0, 0x02, 0x58, 0x08, 0x8D }, Packets[5].Packet_Data_List);
            // The frame body: type, address, data length, CRC, data.
            Assert.Equal(new byte[] { 3, 0, 4, 0x03, 0xFA, 0, 250, 0x1F, 0xC7 }, Packets[3].Get_Firmware_Packet_Array().Take(9).ToArray());

            // Without hardware validation there is no validation packet.
            Assert.True(BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_Zip.Make(null), false, ref DFU_Manager, ref Hardware_Type));
            // The same manager is parsed into again; its head being the DAT packet shows the
            // earlier validation packet does not stay at the front.
            Assert.Equal(DFU_Packet_Type_Enum.DAT_DATA_PACKET_TYPE, DFU_Manager.Commands_List[0].Packet_Type);
        }

        [Fact]
        public void Firmware_Parser_Refuses_A_ZIP_Without_Its_TYP_Or_Its_BIN()
        {
            DFU_Manager_Object DFU_Manager = new DFU_Manager_Object();
            byte Hardware_Type = 0;
            // Hardware validation is on but the ZIP has no TYP, so parsing fails.
            Assert.False(BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_Zip.Make(null), true, ref DFU_Manager, ref Hardware_Type));
            // The TYP is there but the BIN is not.
            Assert.False(BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_Zip.Make("13", false), true, ref DFU_Manager, ref Hardware_Type));
            // After both failures the manager holds no usable data.
            Assert.False(DFU_Manager.Have_Valid_Data);
        }

        /// <summary>Queues one message and marks it sent, as the serial manager does.</summary>
        private static Command_To_Send_To_Device_Object Queue_And_Send(Messages_Types_Enum Message_Type, object Val1 = null, object Val2 = null)
        {
            Assert.True(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Message_Type, Val1, Val2));
            Command_To_Send_To_Device_Object Command = Commands_Manager.Get_Next_Command_To_Send("Serial");
            // Puts the command in the state it has after a real write, which is the state a device
            // reply is matched against.
            Commands_Manager.Try_To_Update_Command_Status_After_Finish_To_Send_it("Serial", Command.Command_Reference_Number, Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response);
            return Command;
        }

        /// <summary>
        /// Returns the reference number the manager matched the ACK to, or 0 when no waiting
        /// command takes it.
        /// </summary>
        private static uint Reply(Command_To_Send_To_Device_Object Command, byte Result)
        {
            return Commands_Manager.Try_To_Update_Command_Status_When_ACK_Messsage_Recieved("Serial",
                new Device_ACK_Message() { Original_Message_Refernce_Number = Command.Command_Reference_Number, ACK_Result = Result });
        }

        [Fact]
        public void Version_Reply_Completes_The_Waiting_Version_Command()
        {
            Commands_Manager.Init();
            Command_To_Send_To_Device_Object Command = Queue_And_Send(Messages_Types_Enum.DEVICE_VERSION_MESSAGE);
            Devie_Version_Message Version = new Devie_Version_Message() { Software_Version = "3.2", Hardware_Version = "1.0", Device_MAC_Address = "AB", Device_Hardware_Type = 13 };

            // The version reply finds the waiting version command and returns its reference
            // number.
            Assert.Equal(Command.Command_Reference_Number, Commands_Manager.Try_To_Update_Command_Status_When_Version_Messsage_Recieved("Serial", Version));
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status);
            // Response_Data joins the version fields as SV, HV, MAC and HT.
            Assert.Equal("SV:3.2, HV:1.0, MAC:AB, HT:13", Command.Response_Data);
            // Nothing waits any more: a second reply is not taken.
            Assert.Equal(0u, Commands_Manager.Try_To_Update_Command_Status_When_Version_Messsage_Recieved("Serial", Version));
        }

        [Fact]
        public void Generic_Reply_Acknowledges_Result_1_And_Refuses_Any_Other()
        {
            Commands_Manager.Init();
            Command_To_Send_To_Device_Object Modem_On = Queue_And_Send(Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE);
            // Result 1 is the acknowledge.
            Assert.Equal(Modem_On.Command_Reference_Number, Reply(Modem_On, 1));
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Modem_On.Command_Status);
            Assert.Equal("Command is acknowledged", Modem_On.Response_Data);
            // A late repeat of the reply is ignored.
            Assert.Equal(0u, Reply(Modem_On, 4));

            // 20 is passed as the power value; result 4 below turns it into an NCK.
            Command_To_Send_To_Device_Object TX_Power = Queue_And_Send(Messages_Types_Enum.SET_BLUETOOTH_TX_POWER_MESSAGE, 20);
            Reply(TX_Power, 4);
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK, TX_Power.Command_Status);
            Assert.Equal("One of the parameters is invalid", TX_Power.Response_Data);
        }

        [Fact]
        public void Firmware_NCK_Cancels_The_Remaining_Packets()
        {
            Commands_Manager.Init();
            // First firmware packet, queued with true as its second value, as Queue_Firmware in
            // the serial tests does.
            Command_To_Send_To_Device_Object First = Queue_And_Send(Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE, new byte[] { 5, 0, 0, 0, 0, 0, 1, 0, 0, 9 }, true);
            Assert.True(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE, new byte[] { 4 }, true));
            Assert.True(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Messages_Types_Enum.DEVICE_VERSION_MESSAGE));
            // A DFU error result on the first packet makes it an NCK and cancels the firmware
            // packets queued after it.
            Reply(First, (byte)Save_DFU_Packet_Result_Enum.DFU_ERROR_UNMATCH_HARDWARE_TYPE);

            // The GUI list keeps every command in queue order, finished ones included.
            List<Command_To_Send_To_Device_Object> Commands = Commands_Manager.Get_Device_All_Commands_To_Show_In_GUI("Serial");
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK, Commands[0].Command_Status);
            Assert.Equal("Stop DFU Process When Get NCK", Commands[1].Response_Data);
            // Only firmware packets are cancelled: the version command still waits.
            Assert.Equal(Commands_Types_Enum.Read_Device_Version_Command, Commands_Manager.Get_Next_Command_To_Send("Serial").Command_Type);
        }

        [Fact]
        public void Command_With_No_Reply_Awaited_Is_Acknowledged_When_Written_And_Progress_Counts_It()
        {
            Commands_Manager.Init();
            Assert.True(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Messages_Types_Enum.DO_RESET_TO_DEVICE_MESSAGE));
            // Three more commands make four in the queue, so one finished is 25 %.
            for (int i = 0; i < 3; i++) Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE);
            Command_To_Send_To_Device_Object Reset = Commands_Manager.Get_Next_Command_To_Send("Serial");
            // A reset is queued as needing no reply.
            Assert.False(Reset.Is_Need_To_Wait_For_Command_Response);

            // The no-retries update acknowledges the command at once and stamps its sending time.
            Commands_Manager.Try_To_Update_Command_Status_After_Finish_To_Send_it_With_No_Retries("Serial", Reset.Command_Reference_Number);
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Reset.Command_Status);
            Assert.NotNull(Reset.Sending_Time);

            Device_Commands_List Serial_Commands = Commands_Manager.Devices_Commands[0];
            // 1 of 4 finished gives 25.
            Assert.Equal(25, Serial_Commands.Get_Progress_Percentage_As_Int());
            // The text form uses the "0.0" format plus " %", built here with the same culture so
            // the decimal separator matches.
            Assert.Equal((25.0f).ToString("0.0") + " %", Serial_Commands.Get_Progress_Percentage());
            // An unknown message type queues nothing and reports failure.
            Assert.False(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Messages_Types_Enum.ACK_MESSAGE));
        }

        [Fact]
        public void Fixed_Data_List_Skips_The_Five_Header_Bytes()
        {
            // Five header bytes, then the ASCII fields "2,17,4" and CRLF.
            List<byte> Frame = new List<byte>() { 0xFF, 0x00, 0x30, 0x03, 0x63 };
            Frame.AddRange(System.Text.Encoding.ASCII.GetBytes("2,17,4\r\n"));
            // Fields are split on commas after the header, with the line ending dropped.
            Assert.Equal(new[] { "2", "17", "4" }, Global_Functions.Get_Fixed_Data_List(Frame, false));
            // True drops the first field.
            Assert.Equal(new[] { "17", "4" }, Global_Functions.Get_Fixed_Data_List(Frame, true));
            // A frame of only the header gives null, not an empty list.
            Assert.Null(Global_Functions.Get_Fixed_Data_List(Frame.GetRange(0, 5), false));
        }

        [Fact]
        public void Big_Endian_Reads_Advance_Only_When_The_Bytes_Are_There()
        {
            // Nine bytes, read big-endian.
            List<byte> Data = new List<byte>() { 0x80, 0x01, 0x02, 0x03, 0x84, 0x05, 0x06, 0x07, 0x09 };
            int Position = 0;
            // Eight bytes become one value and Position moves to 8.
            Assert.Equal(0x8001020384050607UL, Global_Functions.Get_Long_Long_Value_From_List(Data, ref Position));
            Assert.Equal(8, Position);
            // Only one byte is left, so the 4-byte read returns 0 and leaves Position where it
            // was.
            Assert.Equal(0u, Global_Functions.Get_Long_Value_From_List(Data, ref Position));
            // The 2-byte read fails the same way.
            Assert.Equal(0, Global_Functions.Get_Word_Value_From_List(Data, ref Position));
            Assert.Equal(8, Position);
            // The single byte read still fits and takes 0x09.
            Assert.Equal(9, Global_Functions.Get_Byte_Value_From_List(Data, ref Position));
            Position = 3;
            // From 3 the four bytes 03 84 05 06 are read and Position becomes 7.
            Assert.Equal(0x03840506u, Global_Functions.Get_Long_Value_From_List(Data, ref Position));
            // That leaves 07 09, exactly two bytes.
            Assert.Equal(0x0709, Global_Functions.Get_Word_Value_From_List(Data, ref Position));
        }

        [Fact]
        public void Only_Waiting_And_Sent_Commands_Are_Unfinished()
        {
            // A freshly built command starts in a state that counts as unfinished.
            Command_To_Send_To_Device_Object Command = new Command_To_Send_To_Device_Object("Serial", 1, "$", null, Commands_Types_Enum.Reset_Command, 0, 1500, true);
            Assert.False(Global_Functions.Is_Finish_To_Process_Command(Command));
            Command.Command_Status = Command_To_Send_Status_Enum.Command_Sent_Wait_For_Response;
            Assert.False(Global_Functions.Is_Finish_To_Process_Command(Command));
            Command.Command_Status = Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK;
            Assert.True(Global_Functions.Is_Finish_To_Process_Command(Command));
            // Null counts as finished.
            Assert.True(Global_Functions.Is_Finish_To_Process_Command(null));
        }
    }
}
