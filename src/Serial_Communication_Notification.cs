/*
 * Carries one serial-link notice: its text, whether it reports an error, and whether the link
 * should be disconnected. The constructor sets all three fields.
 */
namespace Shadow_Certification
{
    public class Serial_Communication_Notification
    {
        public bool Is_Error_Notification;
        public bool Is_Need_To_Prefrom_Disconnection;
        public string Message;
        public Serial_Communication_Notification(bool _Is_Error_Notification, bool _Is_Need_To_Prefrom_Disconnection, string _Message)
        {
            Is_Error_Notification = _Is_Error_Notification;
            Is_Need_To_Prefrom_Disconnection = _Is_Need_To_Prefrom_Disconnection;
            Message = _Message;
        }
    }

}
