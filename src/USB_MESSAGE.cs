/*
 * Carries one message as a type byte, a sub-type byte and a details object of any type, all set by
 * the constructor.
 */
namespace Shadow_Certification
{
    public class USB_Message
    {
        public byte Message_Type;
        public byte Sub_Message_Type;
        /// <summary>
        /// Declared as object, so reading it needs a cast to the payload's actual type.
        /// </summary>
        public object Message_Details;

        public USB_Message(byte _Message_Type, byte _Sub_Message_Type, object _Message_Details)
        {
            Message_Type = _Message_Type;
            Sub_Message_Type = _Sub_Message_Type;
            Message_Details = _Message_Details;
        }
    }
}
