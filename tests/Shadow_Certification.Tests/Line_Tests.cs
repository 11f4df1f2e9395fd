/*
 * Runs each job end to end over serial ports opened through Serial_Communication_Manager. A unit
 * answers on /tmp/ttyAPP0, and /tmp/ttyAPP1 answers only when a test writes to its far end,
 * /tmp/ttyDEV1. The constructor resets both static managers and subscribes to their events, and
 * Dispose disconnects and unsubscribes, so each test starts with an empty queue and a free port.
 * Tests queue commands with Send, poll Wait_For_Commands until nothing is left to send, then poll
 * Wait_For_Trace for decoded frames the manager reported.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Xunit;

namespace Shadow_Certification.Tests
{
    /// <summary>
    /// Each job over a real serial line opened by Serial_Communication_Manager, with commands queued
    /// as the window queues them.
    /// </summary>
    public class Line_Tests : IClassFixture<Line_Fixture>, IDisposable
    {
        private static readonly List<string> Serial_Clients_List = new List<string>() { "Serial" };
        /// <summary>
        /// Filled by the trace event and read by the tests, both under a lock on the list, since
        /// events can arrive while a test is scanning.
        /// </summary>
        private readonly List<USB_Message> Traces = new List<USB_Message>();
        private readonly List<Serial_Communication_Notification> Notifications = new List<Serial_Communication_Notification>();

        public Line_Tests(Line_Fixture Fixture)
        {
            // Both managers are reset before subscribing, so no earlier test's commands or
            // handlers remain.
            Commands_Manager.Init();
            Serial_Communication_Manager.Init();
            Serial_Communication_Manager.On_Communication_Notification += On_Notification;
            Serial_Communication_Manager.On_Debug_Trace_Notification += On_Trace;
        }

        public void Dispose()
        {
            // Closes the port so the next test's Connect finds the line free.
            Serial_Communication_Manager.Disconnect();
            Serial_Communication_Manager.On_Communication_Notification -= On_Notification;
            Serial_Communication_Manager.On_Debug_Trace_Notification -= On_Trace;
        }

        private void On_Notification(Serial_Communication_Notification Notification) { lock (Notifications) Notifications.Add(Notification); }
        private void On_Trace(USB_Message Trace) { lock (Traces) Traces.Add(Trace); }

        private static void Send(Messages_Types_Enum Message_Type, object Val1 = null, object Val2 = null)
        {
            Assert.True(Commands_Manager.Add_Message_To_Send_To_All_Clients(Serial_Clients_List, Message_Type, Val1, Val2));
        }

        /// <summary>Waits until no command is pending and gives the finished ones in order.</summary>
        private static List<Command_To_Send_To_Device_Object> Wait_For_Commands(int Timeout_Milliseconds = 10000)
        {
            // Checks every 50 ms until nothing is left to send or the timeout passes.
            for (int Waited = 0; Waited < Timeout_Milliseconds && Commands_Manager.Get_Next_Command_To_Send("Serial") != null; Waited += 50) Thread.Sleep(50);
            // Fails the test if a command is still pending after the wait.
            Assert.Null(Commands_Manager.Get_Next_Command_To_Send("Serial"));
            // Returns every command the client has had, finished ones included, so later batches
            // must skip earlier ones.
            return Commands_Manager.Get_Device_All_Commands_To_Show_In_GUI("Serial");
        }

        private T Wait_For_Trace<T>(Func<T, bool> Match, int Timeout_Milliseconds = 3000) where T : class
        {
            // Uses <= so there is one last look at the full timeout.
            for (int Waited = 0; Waited <= Timeout_Milliseconds; Waited += 50)
            {
                lock (Traces)
                {
                    // Scans every trace gathered so far, not only new ones, so a frame that came
                    // before the call still matches; the as cast skips traces of other detail
                    // types.
                    T Found = Traces.Select(Trace => Trace.Message_Details as T).FirstOrDefault(Details => Details != null && Match(Details));
                    if (Found != null) return Found;
                }
                Thread.Sleep(50);
            }
            throw new Xunit.Sdk.XunitException("No " + typeof(T).Name + " trace came");
        }

        [Fact]
        public void Read_Version_Shows_The_Units_Version()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            Send(Messages_Types_Enum.DEVICE_VERSION_MESSAGE);

            Command_To_Send_To_Device_Object Command = Wait_For_Commands().Single();
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status);
            // The first version frame the manager decoded.
            Devie_Version_Message Version = Wait_For_Trace<Devie_Version_Message>(Trace => true);
            Assert.Equal("SV:3.2, HV:1.0, MAC:C0:FF:EE:00:00:01, HT:13", Version.ToString());
            Assert.Equal("GCC96E1", Global_Functions.Get_Hardware_Type_Description(Version.Device_Hardware_Type));
            // The command's response text is the version's own text form.
            Assert.Equal(Version.ToString(), Command.Response_Data);
        }

        [Fact]
        public void Reset_Is_Acknowledged_Without_A_Reply()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            Send(Messages_Types_Enum.DO_RESET_TO_DEVICE_MESSAGE);

            // A short wait is enough because a reset is acknowledged when written.
            Command_To_Send_To_Device_Object Command = Wait_For_Commands(1000).Single();
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status);
            Assert.Equal("Command is acknowledged", Command.Response_Data);
        }

        [Fact]
        public void Modem_On_Then_AT_Command_Brings_The_Modems_Text()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            Send(Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE);
            Send(Messages_Types_Enum.SEND_COMMAND_TO_MODEM_IN_DEBUG_MODE_MESSAGE, "ATI");
            Send(Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE);

            Assert.All(Wait_For_Commands(), Command => Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status));
            // The modem's answer comes as a trace whose details are plain text.
            string Modem_Text = Wait_For_Trace<string>(Text => true);
            Assert.Equal("ATI\r\nOK\r\n", Modem_Text);
            // That text trace is tagged as a modem AT command message.
            Assert.Equal((byte)USB_Messages_Types_Enum.MODEM_AT_COMMAND_MESSAGE, Traces.First(Trace => Trace.Message_Details is string).Message_Type);
        }

        [Fact]
        public void Bluetooth_Test_Runs_Shows_In_The_Status_Frame_And_An_Invalid_Power_Is_Refused()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            Send(Messages_Types_Enum.START_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE, 39);
            // The unit refuses this power, so the second command ends in an NCK.
            Send(Messages_Types_Enum.SET_BLUETOOTH_TX_POWER_MESSAGE, 20);
            List<Command_To_Send_To_Device_Object> Commands = Wait_For_Commands();
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Commands[0].Command_Status);
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK, Commands[1].Command_Status);
            Assert.Equal("One of the parameters is invalid", Commands[1].Response_Data);

            // The unit's status frame, every 5 seconds: tone CW is bit 1, and its clock is now.
            USB_Devie_Status_Message Status = Wait_For_Trace<USB_Devie_Status_Message>(Frame => (Frame.Hardware_Status_Bitmask & 0x02) != 0, 6000);
            // Only year and month are compared, so the unit's clock needs to be only roughly in
            // step with the host's.
            Assert.Equal(DateTime.Now.Year, Status.Device_Time.Year);
            Assert.Equal(DateTime.Now.Month, Status.Device_Time.Month);

            Send(Messages_Types_Enum.STOP_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE);
            // The stop command is the last one in the list.
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Wait_For_Commands().Last().Command_Status);
        }

        private static void Queue_Firmware(string Hardware_Type_Text)
        {
            DFU_Manager_Object DFU_Manager = new DFU_Manager_Object();
            byte Hardware_Type = 0;
            // Parses the test ZIP with hardware validation on; the text becomes the TYP the unit
            // checks.
            Assert.True(BLE_FirmWare_Parser.Try_To_Parse_ZIP_File(Firmware_Zip.Make(Hardware_Type_Text), true, ref DFU_Manager, ref Hardware_Type));
            foreach (DFU_Packet_Object Packet in DFU_Manager.Commands_List)
            {
                // Queues each packet's frame body in parser order, with true as the second value.
                Send(Messages_Types_Enum.FIRMWARE_PACKET_MESSAGE, Packet.Get_Firmware_Packet_Array(), true);
            }
        }

        [Fact]
        public void Firmware_Upgrade_Sends_Every_Packet_And_A_Wrong_Hardware_Type_Cancels_The_Rest()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            Queue_Firmware("13");
            List<Command_To_Send_To_Device_Object> Commands = Wait_For_Commands();
            Assert.Equal(7, Commands.Count);
            Assert.All(Commands, Command => Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status));
            // All 7 finished gives 100.
            Assert.Equal(100, Commands_Manager.Devices_Commands[0].Get_Progress_Percentage_As_Int());

            // The unit reports hardware type 13, so a ZIP marked 5 is refused.
            Queue_Firmware("5");
            // The list still holds the first 7 commands, so they are skipped.
            Commands = Wait_For_Commands().Skip(7).ToList();
            Assert.Equal(7, Commands.Count);
            Assert.StartsWith("DFU ERROR UNMATCH HARDWARE", (string)Commands[0].Response_Data);
            Assert.All(Commands.Skip(1), Command => Assert.Equal("Stop DFU Process When Get NCK", Command.Response_Data));
            // Cancelled packets never went out, so they have no sending time.
            Assert.All(Commands.Skip(1), Command => Assert.Null(Command.Sending_Time));
        }

        [Fact]
        public void Command_With_No_Answer_Is_Sent_Four_Times_Then_Refused()
        {
            // Nothing answers on this port in this test.
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP1", false));
            Send(Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE);

            Command_To_Send_To_Device_Object Command = Wait_For_Commands(10000).Single();
            Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_NCK, Command.Command_Status);
            // Rows not received are the writes: the first send plus three retries.
            Assert.Equal(4, Serial_Communication_Manager.Get_Server_Row_Data(100).Count(Row_Data => !Row_Data.Is_Data_Recieved));
            Serial_Communication_Notification Notification = Notifications.Single();
            Assert.Equal("Finish All Retries To Send Command", Notification.Message);
            // Running out of retries is reported once and does not ask for a disconnect.
            Assert.False(Notification.Is_Need_To_Prefrom_Disconnection);
        }

        [Fact]
        public void On_A_Line_That_Echoes_The_Reply_After_The_First_Echo_Is_Taken()
        {
            // The test holds the far end of the link; the read timeout makes a missing frame fail
            // the test instead of hanging it.
            using (SerialPort Unit_End = new SerialPort("/tmp/ttyDEV1", 57600) { ReadTimeout = 3000 })
            {
                Unit_End.Open();
                // Drops bytes left from earlier tests so the first byte read belongs to this
                // frame.
                Unit_End.DiscardInBuffer();
                Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP1", false));
                Send(Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE);

                // The line gives the frame back as it went, then the unit acknowledges reference 1 ("2,1,1").
                List<byte> Frame = new List<byte>();
                while (Frame.Count == 0 || Frame[Frame.Count - 1] != 0x3E) Frame.Add((byte)Unit_End.ReadByte());
                Frame.AddRange(new byte[] { 0x3C, 0xFF, 0x00, 0x30, 0x03, 0x63, 0x32, 0x2C, 0x31, 0x2C, 0x31, 0x82, 0x3E });
                // Echo and reply go in one write, so the manager must skip its own echo and take
                // the reply after it.
                Unit_End.Write(Frame.ToArray(), 0, Frame.Count);

                Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Wait_For_Commands().Single().Command_Status);
            }
        }

        [Fact]
        public void Connect_While_Connected_Leaves_One_Worker_On_The_New_Port()
        {
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP1", false));
            // The second Connect moves to the answering port while still connected.
            Assert.True(Serial_Communication_Manager.Connect("/tmp/ttyAPP0", false));
            // Eight commands, alternating on and off.
            for (int i = 0; i < 4; i++)
            {
                Send(Messages_Types_Enum.TURN_ON_THE_MODEM_MESSAGE);
                Send(Messages_Types_Enum.TURN_OFF_THE_MODEM_MESSAGE);
            }

            Assert.All(Wait_For_Commands(), Command => Assert.Equal(Command_To_Send_Status_Enum.Finish_To_Send_And_Get_ACK, Command.Command_Status));
            // Each command went out once: a second worker would have sent some twice.
            Assert.Equal(8, Serial_Communication_Manager.Get_Server_Row_Data(100).Count(Row_Data => !Row_Data.Is_Data_Recieved && Row_Data.Message_Data.StartsWith("3C0030")));
            // No notification means no command ran out of retries.
            Assert.Empty(Notifications);
        }

        [Fact]
        public void Connect_To_A_Port_That_Does_Not_Exist_Fails()
        {
            // A port that cannot be opened gives false.
            Assert.False(Serial_Communication_Manager.Connect("/tmp/ttyNONE9", false));
        }
    }
}
