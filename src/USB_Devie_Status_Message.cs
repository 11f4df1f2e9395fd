/*
 * Holds one device status report: the device time, a 16-bit hardware status bitmask and a modem
 * status byte.
 */
using System;

namespace Shadow_Certification
{
    public class USB_Devie_Status_Message
    {
        public GPS_TimeStamp_Details_Object Device_Time;
        public UInt16 Hardware_Status_Bitmask;
        public byte Modem_Current_Status;

        public USB_Devie_Status_Message()
        {
            // Device_Time gets a new object here, so it is not null right after construction.
            Device_Time = new GPS_TimeStamp_Details_Object();
            Hardware_Status_Bitmask = 0;
            Modem_Current_Status = 0;
        }
    }
}
