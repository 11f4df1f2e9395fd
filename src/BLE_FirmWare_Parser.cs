/*
 * Converts a firmware update ZIP into an ordered list of DFU packets stored in a
 * DFU_Manager_Object. Try_To_Parse_ZIP_File extracts the archive into a scratch folder that is
 * wiped on each call and reads the first .bin and .dat files into memory. With hardware validation
 * on, it also reads a .TYP file. It then has the helper methods append packets to
 * Result_Object.Commands_List in a fixed order: the optional hardware check, DAT chunks, BIN
 * chunks, the image details record and the start command. Every packet carries a 16-bit CRC from
 * Calculate_CRC, and helpers report failure by returning false, null, "" or 0 instead of throwing.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Shadow_Certification
{
    class BLE_FirmWare_Parser
    {
        /// <summary>
        /// Flash addresses stamped into packets: image details at 0x40000, DAT chunks from 0x40100
        /// and BIN chunks from 0x40300, which leaves 0x200 (512) bytes between the DAT and BIN
        /// start addresses.
        /// </summary>
        private const UInt32 DFU_IMAGE_DETAILS_START_ADDRESS_IN_FLASH   =   0x00040000;
        private const UInt32 DFU_DAT_FILE_START_ADDRESS_IN_FLASH        =   0x00040100;
        private const UInt32 DFU_BIN_FILE_START_ADDRESS_IN_FLASH        =   0x00040300;
        /// <summary>
        /// Payload cap per data packet; for example, a 600-byte BIN gives packets of 250, 250 and
        /// 100 bytes at 0x40300, 0x403FA and 0x404F4.
        /// </summary>
        private const UInt32 MAXIMAL_PACKET_DATA_SIZE                   =   250;
        /// <summary>
        /// Holds the message of the last exception caught by Try_To_Parse_ZIP_File; the helper
        /// methods swallow their own exceptions and never set it.
        /// </summary>
        static String LastErr = "";
        /// <summary>
        /// Returns true only when every packet was built, and then sets Have_Valid_Data. It returns
        /// false without touching Result_Object when Result_Object is null or the ZIP path does not
        /// exist. When validation is on, Result_Hardware_Type receives the parsed .TYP value even
        /// when that value is 0 and the call fails.
        /// </summary>
        public static Boolean Try_To_Parse_ZIP_File(String ZIP_File_Name_And_Path,Boolean Prefrom_Upgrade_With_Hardware_Validation,ref DFU_Manager_Object Result_Object,ref byte Result_Hardware_Type)
        {
            // Runs before any input check, so even a call that fails at once deletes and recreates
            // the shared scratch folder; if that fails, the path is "" and ExtractToDirectory
            // throws into the catch below.
            String   Temporary_Directory_Full_Path   =   Get_Temporary_Directory();
            String   BIN_File_Full_Path             =   "";
            String   DAT_File_Full_Path             =   "";
            Byte     Hardware_Type_Value            =   0x00;
            try
            {
                if (Result_Object != null && System.IO.File.Exists(ZIP_File_Name_And_Path) == true)
                {
                    ZipFile.ExtractToDirectory(ZIP_File_Name_And_Path, Temporary_Directory_Full_Path);

                    // Reset happens only after extraction succeeds, so a missing or corrupt ZIP
                    // leaves the earlier packet list in place.
                    Result_Object.Reset();

                    // When several files match a pattern, only the first one returned by
                    // Directory.GetFiles is used; no match gives "", which File.Exists rejects.
                    BIN_File_Full_Path  =   Get_File_Name_And_Path(Temporary_Directory_Full_Path, "*.bin");
                    DAT_File_Full_Path  =   Get_File_Name_And_Path(Temporary_Directory_Full_Path, "*.dat");

                    if (System.IO.File.Exists(BIN_File_Full_Path) == true && System.IO.File.Exists(DAT_File_Full_Path) == true)
                    {
                        // Both files are loaded fully into memory before the scratch folder is
                        // deleted further down.
                        Byte[]      DAT_File_Data   =   Read_File_Data(DAT_File_Full_Path);
                        Byte[]      BIN_File_Data   =   Read_File_Data(BIN_File_Full_Path);

                        if (Prefrom_Upgrade_With_Hardware_Validation == true)
                        {
                            // A missing, empty, non-numeric or out-of-range .TYP file yields 0,
                            // which the next check treats as failure.
                            Hardware_Type_Value             =   Get_Hardware_Type(Get_File_Name_And_Path(Temporary_Directory_Full_Path, "*.TYP"));
                            Result_Hardware_Type            =   Hardware_Type_Value;

                            if (Hardware_Type_Value > 0x00)
                            {
                                // Added right after Reset, so the hardware validation packet is
                                // the first entry in Commands_List.
                                Try_To_Update_Hardware_Validation_Packet(Hardware_Type_Value, ref Result_Object);
                            }
                            else
                            {
                                Directory.Delete(Temporary_Directory_Full_Path, true);
                                return false;
                            }
                        }

                        // Safe to delete here because the DAT and BIN contents are already held in
                        // the byte arrays.
                        Directory.Delete(Temporary_Directory_Full_Path, true);

                        // The && chain builds packets in wire order and stops at the first
                        // failure; packets added before that failure stay in Commands_List, but
                        // Have_Valid_Data is not set. An empty DAT or BIN file fails here.
                        if (Try_To_Update_Regular_Data_Packets(ref Result_Object, DAT_File_Data, DFU_DAT_FILE_START_ADDRESS_IN_FLASH, DFU_Packet_Type_Enum.DAT_DATA_PACKET_TYPE) == true &&
                            Try_To_Update_Regular_Data_Packets(ref Result_Object, BIN_File_Data, DFU_BIN_FILE_START_ADDRESS_IN_FLASH, DFU_Packet_Type_Enum.BIN_DATA_PACKET_TYPE) == true &&
                            Try_To_Update_Image_Details_Packet(ref Result_Object, DAT_File_Data, BIN_File_Data) == true &&
                            Try_To_Update_Start_DFU_Process_Packet(ref Result_Object) == true)
                        {
                            Result_Object.Have_Valid_Data   =   true;
                            return true;
                        } 
                    } 
                }
            }
            catch (Exception ex)
            {
                LastErr = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Builds a one-byte payload holding the hardware type, addressed at 0, with its CRC taken
        /// over that single byte.
        /// </summary>
        private static Boolean Try_To_Update_Hardware_Validation_Packet(Byte Hardware_Type,ref DFU_Manager_Object Result_Object)
        {
            try
            {
                List<Byte>  Packet_Data_List    =   new List<Byte>();
                Packet_Data_List.Add(Hardware_Type);
                Result_Object.Commands_List.Add(new DFU_Packet_Object(DFU_Packet_Type_Enum.HARDWARE_VALIDATION_PACKET_TYPE, Get_Data_List_CRC(Packet_Data_List), 0x00000000, Packet_Data_List));
                return true;
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// Builds the closing packet: a single 0x01 payload byte at address 0.
        /// </summary>
        private static Boolean Try_To_Update_Start_DFU_Process_Packet(ref DFU_Manager_Object Result_Object)
        {
            try
            {
                List<Byte>  Packet_Data_List    =   new List<Byte>();
                Packet_Data_List.Add(0x01);
                Result_Object.Commands_List.Add(new DFU_Packet_Object(DFU_Packet_Type_Enum.START_DFU_PROCESS_PACKET_TYPE, Get_Data_List_CRC(Packet_Data_List), 0x00000000, Packet_Data_List));
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Splits Data_Array into consecutive packets of at most MAXIMAL_PACKET_DATA_SIZE bytes,
        /// advancing the address by each packet's length; a null or empty array returns false and
        /// adds nothing.
        /// </summary>
        private static Boolean Try_To_Update_Regular_Data_Packets(ref DFU_Manager_Object Result_Object, Byte[] Data_Array, UInt32 Data_Start_Address, DFU_Packet_Type_Enum Packet_Type)
        {
            try
            {
                if (Data_Array != null && Data_Array.Length > 0)
                {
                    UInt32  Current_Start_Address   =   Data_Start_Address;
                    List<Byte>  Packet_Data_List    =   new List<Byte>();

                    for (Int32 i = 0; i < Data_Array.Length; i++)
                    {
                        Packet_Data_List.Add(Data_Array[i]);

                        // The chunk is flushed as soon as it reaches 250 bytes, so every packet
                        // except possibly the last is exactly full.
                        if (Packet_Data_List.Count >= MAXIMAL_PACKET_DATA_SIZE)
                        {
                            Result_Object.Commands_List.Add(new DFU_Packet_Object(Packet_Type, Get_Data_List_CRC(Packet_Data_List), Current_Start_Address, Packet_Data_List));
                            // The next chunk's address follows directly after the bytes just
                            // queued.
                            Current_Start_Address   +=   Convert.ToUInt32(Packet_Data_List.Count);
                            Packet_Data_List.Clear();
                        }
                    }

                    // Emits the remainder; when the length is an exact multiple of 250 the list is
                    // already empty and no extra packet is added.
                    if (Packet_Data_List.Count > 0)
                    {
                        Result_Object.Commands_List.Add(new DFU_Packet_Object(Packet_Type, Get_Data_List_CRC(Packet_Data_List), Current_Start_Address, Packet_Data_List));
                    }

                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Builds a 20-byte payload of two 10-byte records, first for the DAT file and then for the
        /// BIN file. Each record holds the bytes 0, 4, a type byte (1 for DAT, 3 for BIN) and 0,
        /// then the file size in four bytes and the file's CRC in two bytes, both high byte first.
        /// For example, a 141-byte DAT gives size bytes 00 00 00 8D.
        /// </summary>
        private static Boolean Try_To_Update_Image_Details_Packet(ref DFU_Manager_Object Result_Object, Byte[] DAT_File_Data_Array,Byte[] BIN_File_Data_Array)
        {
            try
            {
                if (DAT_File_Data_Array != null && DAT_File_Data_Array.Length > 0 && BIN_File_Data_Array != null && BIN_File_Data_Array.Length > 0)
                {
                    UInt32                      DAT_File_Size           =   Convert.ToUInt32(DAT_File_Data_Array.Length);
                    UInt32                      BIN_File_Size           =   Convert.ToUInt32(BIN_File_Data_Array.Length);
                    UInt16                      DAT_File_CRC            =   Get_Buffer_CRC(DAT_File_Data_Array);
                    UInt16                      BIN_File_CRC            =   Get_Buffer_CRC(BIN_File_Data_Array);
                    DFU_Packet_Object           Image_Details_Packet    =   new DFU_Packet_Object();

                    Image_Details_Packet.Packet_Type        =   DFU_Packet_Type_Enum.IMAGE_DETAILS_PACKET_TYPE;
                    Image_Details_Packet.Packet_Address     =   DFU_IMAGE_DETAILS_START_ADDRESS_IN_FLASH;

                  /// Start Writing Init Packet Details /// –    B0, Data_length –     Len, Data –  Type, Type, DataLen, DataLen, Data, Data, Data,Data, CRC,CRC ///

                    Image_Details_Packet.Packet_Data_List.Add(0);
                    Image_Details_Packet.Packet_Data_List.Add(4);
                    Image_Details_Packet.Packet_Data_List.Add(1);     
                    Image_Details_Packet.Packet_Data_List.Add(0);
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_Size >> 24) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_Size >> 16) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_Size >>  8) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_Size >>  0) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_CRC   >>  8) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((DAT_File_CRC   >>  0) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add(0);
                    Image_Details_Packet.Packet_Data_List.Add(4);
                    Image_Details_Packet.Packet_Data_List.Add(3);  
                    Image_Details_Packet.Packet_Data_List.Add(0);
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_Size >> 24) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_Size >> 16) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_Size >>  8) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_Size >>  0) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_CRC   >>  8) & 0xFF));
                    Image_Details_Packet.Packet_Data_List.Add((Byte)((BIN_File_CRC   >>  0) & 0xFF));

                    // This packet CRC covers the 20 payload bytes and is separate from the
                    // whole-file CRCs embedded inside them.
                    Image_Details_Packet.Packet_CRC        =   Get_Data_List_CRC(Image_Details_Packet.Packet_Data_List);

                    Result_Object.Commands_List.Add(Image_Details_Packet);

                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Returns the whole file as a byte array, or null if opening or reading throws; a null
        /// result makes the packet builders return false.
        /// </summary>
        private static Byte[] Read_File_Data(String Path)
        {
            try
            {
                FileStream  Open_Result     =   new FileStream(Path, FileMode.Open);
                Int32       File_Length     =   Convert.ToInt32(Open_Result.Length);
                Byte[]      Result_Array    =   new Byte[File_Length];
                Open_Result.Read(Result_Array, 0, File_Length);
                Open_Result.Close();
                return Result_Array;
            }   
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Reads the .TYP file as text, trims whitespace and parses it as a decimal byte, so
        /// "12\r\n" gives 12. A missing file, an empty file, non-digits or a value above 255 all
        /// give 0.
        /// </summary>
        private static Byte Get_Hardware_Type(String Hardware_File_Name_And_Path)
        {
            try
            {
                if (System.IO.File.Exists(Hardware_File_Name_And_Path) == true)
                {
                    String  HW_Type_Value_String    =   "";

                    StreamReader    HW_Type_File_OP     =   new StreamReader(Hardware_File_Name_And_Path);

                    HW_Type_File_OP.BaseStream.Position   =   0;
                    HW_Type_Value_String  =   HW_Type_File_OP.ReadToEnd();
                    HW_Type_File_OP.Close();

                    HW_Type_Value_String  =   HW_Type_Value_String.Trim();

                    if (HW_Type_Value_String != null && HW_Type_Value_String != "")
                    {
                        return Convert.ToByte(HW_Type_Value_String);
                    }
                }
            }
            catch
            {
            }
            return 0x00;
        }
        /// <summary>
        /// Uses the fixed folder Result_ZIP_Files under the system temp path and clears it first,
        /// so leftovers from an earlier extraction cannot collide. On failure it shows the
        /// exception text in a message box and returns "".
        /// </summary>
        private static String Get_Temporary_Directory()
        {
            try
            {
                String Result_Path =    Path.Combine(Path.GetTempPath(),"Result_ZIP_Files");

                if (Directory.Exists(Result_Path) == true)
                {
                    System.IO.Directory.Delete(Result_Path,true);
                }

                Directory.CreateDirectory(Result_Path);

                return Result_Path;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return "";
        }
        /// <summary>
        /// Returns the first file in path matching filter, or "" when nothing matches or the
        /// directory cannot be listed.
        /// </summary>
        private static String Get_File_Name_And_Path(String path,string filter)
        {
            try
            {
                string[] Result_File_Name_Array =   Directory.GetFiles(path,filter);

                if (Result_File_Name_Array != null && Result_File_Name_Array.Length > 0)
                {
                    return Result_File_Name_Array[0];
                }
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Folds every byte of the list through Calculate_CRC, starting from 0xFFFF; a null or
        /// empty list returns 0xFFFF unchanged.
        /// </summary>
        private static UInt16 Get_Data_List_CRC(List<Byte> Data_Array)
        {
            UInt16  Result_CRC  =   0xFFFF;

            try
            {
                if (Data_Array != null && Data_Array.Count > 0)
                {
                    for (Int32 i = 0; i < Data_Array.Count; i++)
                    {
                        Result_CRC = Calculate_CRC(Result_CRC, Data_Array[i]);
                    }
                }
            }
            catch 
            {
            }
            return Result_CRC;
        }
        /// <summary>
        /// Same fold as Get_Data_List_CRC, but over an array; used for the whole-file CRCs in the
        /// image details record.
        /// </summary>
        private static UInt16 Get_Buffer_CRC(Byte[] Data_Array)
        {
            UInt16  Result_CRC  =   0xFFFF;

            try
            {
                if (Data_Array != null && Data_Array.Length > 0)
                {
                    for (Int32 i = 0; i < Data_Array.Length; i++)
                    {
                        Result_CRC = Calculate_CRC(Result_CRC, Data_Array[i]);
                    }
                }
            }
            catch
            {
            }
            return Result_CRC;
        }
        /// <summary>
        /// Feeds the byte in least-significant bit first, eight steps. Each step shifts the CRC
        /// right, and XORs in 0x1021 when the low bits of CRC and value differ. For example, from
        /// 0xFFFF with value 0x00, the first step gives 0x7FFF ^ 0x1021 = 0x6FDE.
        /// </summary>
        static UInt16 Calculate_CRC(UInt16 Old_CRC, Byte Value)
        {
            for (Int32 i = 0; i < 8; i++)
            {
                if (((Old_CRC ^ Value) & 1) > 0)
                {
                    Old_CRC = (UInt16)((Old_CRC >> 1) ^ 0x1021);
                }
                else
                {
                    Old_CRC = (UInt16)((Old_CRC >> 1));
                }
                Value   >>= 1;
            }
            return Old_CRC;
        }
    }
}
