/*
 * Declares the enums that the rest of the program shares: the byte 0 codes of serial messages, the
 * unit's result byte in a generic reply, the outcomes of saving a DFU packet, and the GUI state
 * options.
 */
using System;
namespace Shadow_Certification
{
    //*********************************Non-Public User Interface*******************************************
    public enum Save_DFU_Packet_Result_Enum
    {
        /// <summary>
        /// As the first member with no explicit value, this is 0, so a default-initialized result
        /// of this enum reads as success.
        /// </summary>
        SUCCSESS_SAVE_PACKET,
        DFU_ERROR_MESSAGE_LENGTH_TO_SHORT,
        DFU_ERROR_UNKNOWN_PACKET_TYPE,
        DFU_ERROR_INVALID_PACKET_TYPE,
        DFU_ERROR_INVALID_PACKET_ADDRESS,
        DFU_ERROR_INVALID_PACKET_LENGTH,
        DFU_ERROR_INVALID_PACKET_CRC,
        DFU_ERROR_ON_WRITING_PACKET_TO_EXTERNAL_MEMORY,
        DFU_ERROR_ON_IMAGE_VALIDATION,
        /// <summary>
        /// Implicit values count up by one from 0, so this member is 9, and inserting a member
        /// above it renumbers every later one.
        /// </summary>
        DFU_ERROR_UNMATCH_HARDWARE_TYPE
    }

    //The Following Values Define The Message Byte Values (Byte 0)
    public enum Messages_Types_Enum
    {
        //**** Communication Messages ***
        ACK_MESSAGE = 0x02,

        //**** Device General Info Messages ***
        DEVICE_VERSION_MESSAGE = 0x0A,

        //**** Upgrade Firmware Messages ***
        DO_RESET_TO_DEVICE_MESSAGE = 0x0C,
        /// <summary>
        /// Explicit values keep each byte fixed whatever the member order; for example, casting
        /// this member to byte gives 0x0D, which is 13.
        /// </summary>
        FIRMWARE_PACKET_MESSAGE = 0x0D,

        //**** Device Control Messages ***
        SEND_COMMAND_TO_MODEM_IN_DEBUG_MODE_MESSAGE = 0x14,
        TURN_ON_THE_MODEM_MESSAGE = 0x15,
        TURN_OFF_THE_MODEM_MESSAGE = 0x16,

        //**** Modulation Tests Messages  ***
        SET_BLUETOOTH_TX_POWER_MESSAGE = 0x1E,
        /// <summary>
        /// The Bluetooth test codes run without gaps from 0x1E to 0x26, and each start code is
        /// followed by its stop code.
        /// </summary>
        START_BLUETOOTH_ADVERTISING_MESSAGE = 0x1F,
        STOP_BLUETOOTH_ADVERTISING_MESSAGE = 0x20,
        START_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE = 0x21,
        STOP_BLUETOOTH_TONE_CW_TEST_MODE_MESSAGE = 0x22,
        START_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE = 0x23,
        STOP_BLUETOOTH_TRANSSMITER_TEST_MODE_MESSAGE = 0x24,
        START_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE = 0x25,
        STOP_BLUETOOTH_RECIEVER_TEST_MODE_MESSAGE = 0x26

    }

    //The Unit's Result Byte In A Generic Reply (2,<ref>,<result>)
    public enum Command_Response_Status_List_Enum
    {
        /// <summary>
        /// Only 0x01 is named, but casting any other result byte to this enum still succeeds in C#,
        /// giving an unnamed value.
        /// </summary>
        Success = 0x01
    }
    //*****************************************************************************************************

    //*********************************Non-Public User Interface*******************************************
    public enum Set_GUI_Options_Enum
    {
        /// <summary>
        /// Values start at 1, so this enum's default of 0 matches neither option.
        /// </summary>
        Set_GUI_While_Serial_Server_Is_Active = 0x01,
        Set_GUI_While_Serial_Server_Is_Not_Active = 0x02,
    }

    //*****************************************************************************************************
}
