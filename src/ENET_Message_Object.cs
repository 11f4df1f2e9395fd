using System.Collections.Generic;

namespace Shadow_Certification
{
    /// <summary>
    /// One complete frame taken off the line: its body bytes (checksum removed) and its hex trace.
    /// </summary>
    public class ENET_Message_Object
    {
        public List<byte> Incoming_Data_Buffer;
        public string Message_As_String;

        public ENET_Message_Object(List<byte> _Incoming_Data_Buffer, string _Message_As_String)
        {
            // A copy: the caller clears its buffer right after.
            Incoming_Data_Buffer = new List<byte>(_Incoming_Data_Buffer);
            Message_As_String = _Message_As_String;
        }
    }
}
