namespace Shadow_Certification
{
    #region Communication Mechanizem Enums


    /// <summary>
    /// Order of the command state machine: idle, then send, then wait for ACK; a timeout returns to
    /// send.
    /// </summary>
    public enum Send_Command_State_Enum
    {
        Not_Sending_Command = 0,
        Send_Command_To_Client,
        Waiting_For_Command_ACK
    }


    public enum Serial_Communication_Status
    {
        Communication_Not_Active = 0,
        Communication_Active,
        Try_To_Handle_File
    }

    #endregion

    #region Serial Messages Enums


    /// <summary>
    /// Values compared with the type byte at offset 2 of 0x25 0x26 debug frames.
    /// </summary>
    public enum USB_Messages_Types_Enum
    {
        UART_MESSAGE = 2,
        MODEM_AT_COMMAND_MESSAGE = 4
    }


    #endregion

}
