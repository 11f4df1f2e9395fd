/*
 * Enumerations that drive the serial command exchange and label the fields it parses.
 * Send_Command_State_Enum is the step that Serial_Communication_Manager's sending state machine
 * advances through. Command_To_Send_Status_Enum values are reported to Commands_Manager as a
 * command is sent and answered. USB_Messages_Types_Enum values are matched against the type byte
 * of incoming debug frames. Commands_Types_Enum decides how a command is transmitted and which
 * parser is used for its reply.
 */
namespace Shadow_Certification
{
    #region Communication Mechanizem Enums


    /// <summary>
    /// The sender moves from Not_Sending_Command to Send_Command_To_Client when it takes a command,
    /// then to Waiting_For_Command_ACK after a send that expects a reply. It moves back to
    /// Send_Command_To_Client when the reply wait times out.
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
    /// These are compared with byte 2 of a frame that starts with 0x25 0x26. Type 2 goes to the
    /// device status parser and type 4 is decoded as text. Any other type is acknowledged and then
    /// dropped.
    /// </summary>
    public enum USB_Messages_Types_Enum
    {
        UART_MESSAGE = 2,
        MODEM_AT_COMMAND_MESSAGE = 4
    }


    #endregion

    /// <summary>
    /// The manager reports Command_Sent_Wait_For_Response after each send that waits for a reply,
    /// and Finish_To_Send_And_Get_NCK once the retries run out.
    /// </summary>
    public enum Command_To_Send_Status_Enum
    {
        Waiting_For_Send = 0,
        Command_Sent_Wait_For_Response,
        Finish_To_Send_And_Get_ACK,
        Finish_To_Send_And_Get_NCK
    }

    public enum Commands_Types_Enum
    {
        Read_Device_Version_Command = 1,
        Reset_Command,
        Send_Firmware_Packet_Command,
        Send_AT_Command_To_Modem_Command,
        Turn_On_Modem_Command,
        Turn_Off_Modem_Command,
        Stop_Bluetooth_Test_Command,
        Start_Bluetooth_Advertising_Command,
        Start_Bluetooth_Test_Mode_Command,
        Set_Bluetooth_TX_Power_Command,	
        Start_Bluetooth_Tone_CW_Test_Command,
        Stop_Bluetooth_Tone_CW_Test_Command,
        Start_Bluetooth_Transsmiter_Test_Command,
        Stop_Bluetooth_Transsmiter_Test_Command,
        Start_Bluetooth_Reciever_Test_Command,
        Stop_Bluetooth_Reciever_Test_Command
    }

    public enum DFU_Packet_Type_Enum
    {
        UNKNOWN_PACKET_TYPE = 0,
        IMAGE_DETAILS_PACKET_TYPE = 1,
        DAT_DATA_PACKET_TYPE = 2,
        BIN_DATA_PACKET_TYPE = 3,
        START_DFU_PROCESS_PACKET_TYPE = 4,
        HARDWARE_VALIDATION_PACKET_TYPE = 5
    }

    public enum Hardware_Types_Enum
    {
        HT__UNKNOWN  = 0,
        HT__HARDWARE_TPMNOR_2E1,
        HT__HARDWARE_TPMNOR_2E2,
        HT__HARDWARE_TPMNOR_2E3,
        HT__HARDWARE_TPMAST_2E3,
        HT__HARDWARE_GCC91E1,
        HT__HARDWARE_GCCTPM1E1,
        HT__HARDWARE_GTNC1E2,
        HT__HARDWARE_GTUTPMN1E1,
        HT__HARDWARE_GTUTPMN2E1,
        HT__HARDWARE_GCIGTPM1E1,
        HT__HARDWARE_GSDO1E1,
        /// <summary>
        /// Counting from 0, the member before this one is 11, so value 12 has no name. The members
        /// after it continue 14, 15 and so on.
        /// </summary>
        HT__HARDWARE_GCC96E1=0x0D,
        HT__HARDWARE_GSDSB5E1,
        HT__HARDWARE_GSDTPM5E1,
        HT__HARDWARE_TPMNOR_5E1,
        HT__HARDWARE_GSTUBETPM5E5,
        HT__HARDWARE_GSDSB7E3,
        HT__HARDWARE_GSDTPM7E3,
        HT__HARDWARE_GSTUBETPM5E6,
        HT__HARDWARE_GSTUBEME1E1,
        HT__HARDWARE_GSTUBEEG800,
        HT__HARDWARE_GSDSB7E4,
        HT__HARDWARE_GCEL1E4
    }
}
