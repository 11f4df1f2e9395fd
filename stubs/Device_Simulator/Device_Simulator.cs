// Stand-in for the tracking unit (not part of the program). The unit is not on these machines, so
// this console program, run under Mono on the device end of a pseudo-terminal pair, answers the
// program's frames the way the unit's line protocol does (../../../shared/DESIGN.md). Every reply
// is worked out from what it receives and its own state: version from its settings, generic
// replies with the command's own reference number, parameter and checksum checks, firmware packets
// checked for length, CRC and hardware type, the modem's state, and a status frame every 5 seconds.
// Usage: mono Device_Simulator.exe <port> [hardware type, default 13]
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Device_Simulator
{
    public static class Device_Simulator
    {
        private const string Software_Version = "3,2";
        private const string Hardware_Version = "1,0";
        private const string Device_MAC_Address = "C0:FF:EE:00:00:01";

        private static SerialPort Port;
        private static byte Hardware_Type = 13;
        private static bool Is_Modem_On;
        private static ushort Running_Tests_Bitmask;   // bits 0..3: advertising, tone CW, transmitter, receiver

        public static void Main(string[] Args)
        {
            if (Args.Length < 1)
            {
                Console.WriteLine("Usage: mono Device_Simulator.exe <port> [hardware type]");
                return;
            }
            if (Args.Length > 1)
            {
                Hardware_Type = byte.Parse(Args[1]);
            }

            Port = new SerialPort(Args[0], 57600);
            Port.ReadTimeout = 200;
            Port.Open();
            Console.WriteLine("Device simulator on {0}, hardware type {1}", Args[0], Hardware_Type);

            new Thread(Send_Status_Frames) { IsBackground = true }.Start();

            List<byte> Body = new List<byte>();
            bool In_Frame = false, After_Pad_Byte = false;
            byte[] Buffer = new byte[256];
            while (true)
            {
                int Count;
                try { Count = Port.Read(Buffer, 0, Buffer.Length); }
                catch (TimeoutException) { continue; }

                for (int i = 0; i < Count; i++)
                {
                    byte Value = Buffer[i];
                    if (Value == 0x3C) { Body.Clear(); In_Frame = true; After_Pad_Byte = false; }
                    else if (!In_Frame) { }
                    else if (Value == 0x3E) { In_Frame = false; Process_Frame(new List<byte>(Body)); }
                    else if (After_Pad_Byte) { After_Pad_Byte = false; Body.Add(Value == 1 ? (byte)0x3C : Value == 2 ? (byte)0x3E : Value); }
                    else if (Value == 0x10) { After_Pad_Byte = true; }
                    else { Body.Add(Value); }
                }
            }
        }

        /// <summary>Body (with its checksum byte last) of one frame from the program.</summary>
        private static void Process_Frame(List<byte> Body)
        {
            // The program's acknowledgements of our replies: 3C FF FF FF 3E / 3C 00 00 00 3E.
            if (Body.Count == 3 && (Body.TrueForAll(b => b == 0xFF) || Body.TrueForAll(b => b == 0x00)))
            {
                return;
            }
            byte Sum = 0;
            for (int i = 0; i < Body.Count - 1; i++) Sum += Body[i];
            if (Body.Count < 5 || Sum != Body[Body.Count - 1])
            {
                Console.WriteLine("<- bad frame " + BitConverter.ToString(Body.ToArray()));
                return;
            }
            Body.RemoveAt(Body.Count - 1);
            byte Frame_Type = Body[2];
            List<byte> Data = Body.GetRange(4, Body.Count - 4);
            if (Frame_Type == 0x03) Process_Text_Command(Data);
            else if (Frame_Type == 0x55) Process_Firmware_Packet(Data);
            else Console.WriteLine("<- unknown frame type " + Frame_Type);
        }

        /// <summary>$ + escaped SRV&lt;imei&gt;,&lt;type&gt;,&lt;ref&gt;[,&lt;data&gt;] + * + sum + CR LF.</summary>
        private static void Process_Text_Command(List<byte> Data)
        {
            List<byte> Text = new List<byte>();
            int Position = 1;   // after '$'
            while (Position < Data.Count)
            {
                byte Value = Data[Position++];
                if (Value == 0x10 && Position < Data.Count)
                {
                    byte Code = Data[Position++];
                    Text.Add(Code == 1 ? (byte)0x0D : Code == 2 ? (byte)0x0A : Code == 3 ? (byte)0x00 : Code == 4 ? (byte)0x11 : Code == 5 ? (byte)0x13 : Code);
                }
                else if ((Value == 0x24 || Value == 0x2A) && Position < Data.Count && Data[Position] == Value) { Text.Add(Value); Position++; }
                else if (Value == 0x2A) break;
                else Text.Add(Value);
            }
            string Sum_Text = Encoding.ASCII.GetString(Data.ToArray(), Position, Math.Min(2, Data.Count - Position));
            byte Sum = 0;
            foreach (byte Value in Text) Sum += Value;

            string Command = Encoding.GetEncoding(28591).GetString(Text.ToArray());
            string[] Fields = Command.Split(new char[] { ',' }, 4);
            Console.WriteLine("<- " + Command);
            if (Fields.Length < 3)
            {
                return;
            }
            string Reference = Fields[2];
            string Value_Field = Fields.Length > 3 ? Fields[3] : null;
            int Result;
            if (Sum_Text != Sum.ToString("X2"))
            {
                Result = 0x06;
            }
            else
            {
                switch (Fields[1])
                {
                    case "10":
                        Send_Text_Reply(string.Format("10,{0},{1},{2},{3}", Software_Version, Hardware_Version, Device_MAC_Address, Hardware_Type));
                        return;
                    case "12":
                        Is_Modem_On = false;
                        Running_Tests_Bitmask = 0;
                        Console.WriteLine("   reset: no reply, back to power-on state");
                        return;
                    case "21": Is_Modem_On = true; Result = 0x01; break;
                    case "22": Is_Modem_On = false; Result = 0x01; break;
                    case "20":
                        Result = Is_Modem_On ? 0x01 : 0x12;
                        Send_Text_Reply("2," + Reference + "," + Result);
                        if (Is_Modem_On)
                        {
                            Send_Frame(Debug_Frame(4, Encoding.ASCII.GetBytes(Value_Field + "\r\nOK\r\n")));
                        }
                        return;
                    case "30": Result = Check_Value(Value_Field, -40, 8); break;
                    case "31": case "33": case "35": case "37":
                        Result = Check_Value(Value_Field, 0, 39);
                        if (Result == 0x01) Running_Tests_Bitmask |= (ushort)(1 << ((int.Parse(Fields[1]) - 31) / 2));
                        break;
                    case "32": case "34": case "36": case "38":
                        Running_Tests_Bitmask &= (ushort)~(1 << ((int.Parse(Fields[1]) - 32) / 2));
                        Result = 0x01;
                        break;
                    default: Result = 0x02; break;
                }
            }
            Send_Text_Reply("2," + Reference + "," + Result);
        }

        private static int Check_Value(string Value_Field, int Minimum, int Maximum)
        {
            int Value;
            if (string.IsNullOrEmpty(Value_Field)) return 0x03;
            if (!int.TryParse(Value_Field, out Value) || Value < Minimum || Value > Maximum) return 0x04;
            return 0x01;
        }

        /// <summary>Type (1), address (4), data length (2), CRC (2), data; answered 02 &lt;result&gt;.</summary>
        private static void Process_Firmware_Packet(List<byte> Packet)
        {
            byte Result = 0;
            if (Packet.Count < 9) Result = 1;
            else if (((Packet[5] << 8) | Packet[6]) != Packet.Count - 9) Result = 5;
            else if (((Packet[7] << 8) | Packet[8]) != Get_CRC(Packet.GetRange(9, Packet.Count - 9))) Result = 6;
            else if (Packet[0] < 1 || Packet[0] > 5) Result = 2;
            else if (Packet[0] == 5 && (Packet.Count != 10 || Packet[9] != Hardware_Type)) Result = 9;
            Console.WriteLine("<- firmware packet type {0}, {1} bytes: result {2}", Packet.Count > 0 ? Packet[0] : 0, Packet.Count, Result);
            Send_Reply(new byte[] { 0x02, Result });
        }

        /// <summary>CRC over the packet data: seed FFFF, bits LSB first, 0x1021.</summary>
        private static ushort Get_CRC(List<byte> Data)
        {
            ushort CRC = 0xFFFF;
            foreach (byte Data_Byte in Data)
            {
                byte Value = Data_Byte;
                for (int i = 0; i < 8; i++, Value >>= 1)
                {
                    CRC = ((CRC ^ Value) & 1) != 0 ? (ushort)((CRC >> 1) ^ 0x1021) : (ushort)(CRC >> 1);
                }
            }
            return CRC;
        }

        private static void Send_Status_Frames()
        {
            while (true)
            {
                Thread.Sleep(5000);
                DateTime Now = DateTime.Now;
                Send_Frame(Debug_Frame(2, new byte[] {
                    (byte)(Running_Tests_Bitmask >> 8), (byte)Running_Tests_Bitmask, (byte)(Now.Year >> 8), (byte)Now.Year,
                    (byte)Now.Month, (byte)Now.Day, (byte)Now.Hour, (byte)Now.Minute, (byte)Now.Second, (byte)(Is_Modem_On ? 1 : 0) }));
            }
        }

        private static List<byte> Debug_Frame(byte Type, byte[] Payload)
        {
            List<byte> Body = new List<byte>() { 0x25, 0x26, Type, 0x00 };
            Body.AddRange(Payload);
            return Body;
        }

        private static void Send_Text_Reply(string Text)
        {
            Console.WriteLine("-> " + Text);
            Send_Reply(Encoding.ASCII.GetBytes(Text));
        }

        /// <summary>Replies go as FF 00 30 03 63 + data; the leading FF is left out of the sum.</summary>
        private static void Send_Reply(byte[] Data)
        {
            List<byte> Body = new List<byte>() { 0xFF, 0x00, 0x30, 0x03, 0x63 };
            Body.AddRange(Data);
            Send_Frame(Body);
        }

        private static void Send_Frame(List<byte> Body)
        {
            byte Sum = 0;
            for (int i = Body[0] == 0xFF ? 1 : 0; i < Body.Count; i++) Sum += Body[i];
            List<byte> Frame = new List<byte>() { 0x3C };
            Body.Add(Sum);
            foreach (byte Value in Body)
            {
                if (Value == 0x3C) { Frame.Add(0x10); Frame.Add(0x01); }
                else if (Value == 0x3E) { Frame.Add(0x10); Frame.Add(0x02); }
                else if (Value == 0x10) { Frame.Add(0x10); Frame.Add(0x10); }
                else Frame.Add(Value);
            }
            Frame.Add(0x3E);
            lock (Port)
            {
                Port.Write(Frame.ToArray(), 0, Frame.Count);
            }
        }
    }
}
