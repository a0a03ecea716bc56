/*
 * Checks that two fixed installed executables, called Mil and Cog here, carry an accepted file
 * version and are 64-bit. Versions come from the file version resource, and bitness from the
 * machine field of the file's PE header, read directly with a BinaryReader. The
 * CheckXVersionAndType methods combine both tests, while GetXVersion and GetXType return the raw
 * results as strings.
 */
using Aurora.Api;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace VisionCommon
{
    /// <summary>
    /// Vision Camera가 설치된 경로를 기준으로 확인하였음(Final 버전 DLL 사용)
    /// </summary>
    public static class VersionChecker
    {
        static Logger _logger = new Logger(typeof(VersionChecker).Name); 
        /// <summary>
        /// Fixed install paths shared by the version and bitness checks; a missing file makes those
        /// calls throw rather than return false.
        /// </summary>
        static string _MilFilePath = "C:\\Program Files\\Matrox Imaging\\Tools\\MILConfig.exe";

        static string _CogFilePath = "C:\\Program Files\\Cognex\\VisionPro\\bin\\Cognex.VisionPro.QuickBuild.exe";

        /// <summary>
        /// Values match the machine field of a PE/COFF file header; a value not listed here still
        /// casts into this type.
        /// </summary>
        public enum MachineType : ushort
        {
            IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
            IMAGE_FILE_MACHINE_AM33 = 0x1d3,
            IMAGE_FILE_MACHINE_AMD64 = 0x8664,
            IMAGE_FILE_MACHINE_ARM = 0x1c0,
            IMAGE_FILE_MACHINE_EBC = 0xebc,
            IMAGE_FILE_MACHINE_I386 = 0x14c,
            IMAGE_FILE_MACHINE_IA64 = 0x200,
            IMAGE_FILE_MACHINE_M32R = 0x9041,
            IMAGE_FILE_MACHINE_MIPS16 = 0x266,
            IMAGE_FILE_MACHINE_MIPSFPU = 0x366,
            IMAGE_FILE_MACHINE_MIPSFPU16 = 0x466,
            IMAGE_FILE_MACHINE_POWERPC = 0x1f0,
            IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
            IMAGE_FILE_MACHINE_R4000 = 0x166,
            IMAGE_FILE_MACHINE_SH3 = 0x1a2,
            IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
            IMAGE_FILE_MACHINE_SH4 = 0x1a6,
            IMAGE_FILE_MACHINE_SH5 = 0x1a8,
            IMAGE_FILE_MACHINE_THUMB = 0x1c2,
            IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169,
        }

        public static void Print(AssemblyName assemblyName)
        {
            _logger.I($"{assemblyName.Name} : v{assemblyName.Version}");
        }

        static string GetVersion(string filePath)
        {
            // FileVersion can be null when the file has no version resource.
            return FileVersionInfo.GetVersionInfo(filePath).FileVersion;
        }

        public static string GetMilVersion()
        {
            return GetVersion(_MilFilePath);
        }

        public static string GetCogVersion()
        {
            return GetVersion(_CogFilePath);
        }

        static MachineType GetMachineTypeFromFile(string filePath)
        {
            MachineType retValue;
            using (FileStream dllStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader dllReader = new BinaryReader(dllStream))
                {
                    // A file that does not start with the DOS header signature is reported as
                    // UNKNOWN instead of raising an exception.
                    if (dllReader.BaseStream.Length == 0 || dllReader.ReadUInt16() != 0x5A4D) // we need "MZ"
                    {
                        return MachineType.IMAGE_FILE_MACHINE_UNKNOWN;
                    }

                    // Offset 0x3C of the DOS header holds the file position of the PE header.
                    dllStream.Position = 0x3C;
                    uint coffHeaderOffset = dllReader.ReadUInt32();
                    // The 4-byte signature precedes the COFF header, whose first field is the
                    // machine type read next.
                    dllStream.Position = coffHeaderOffset + 4u; // we skip "PE\0\0"

                    retValue = (MachineType)dllReader.ReadUInt16();
                }
            }
            return retValue;
        }

        /// <summary>
        /// Maps the header value to true for the two 64-bit types listed, false with a log entry
        /// for I386, and null for anything else, including UNKNOWN.
        /// </summary>
        static bool? isMachineType64(string filePath)
        {
            MachineType type = GetMachineTypeFromFile(filePath);

            switch (type)
            {
                case MachineType.IMAGE_FILE_MACHINE_I386:
                    _logger.FuncE("Current Mil/Cog type is 32bit");
                    return false;
                case MachineType.IMAGE_FILE_MACHINE_IA64:
                case MachineType.IMAGE_FILE_MACHINE_AMD64:
                    return true;
            }

            return null;
        }


        //--------------------------------------------
        public static string GetMilType()
        {
            return GetType(_MilFilePath);
        }

        public static string GetCogType()
        {
            return GetType(_CogFilePath);
        }
        static string GetType(string path)
        {
            bool? is64Bit = isMachineType64(path);

            // The nullable result is compared explicitly, so null gives the string "null" rather
            // than falling through to "32bit".
            if (is64Bit == null)
                return "null";
            else if (is64Bit == true)
                return "64bit";

            return "32bit";
        }
        //--------------------------------------------

        static bool CheckMilVersion()
        {
            // Expects a dotted version string; with major version 10, a value with no minor part or
            // a non-numeric minor part throws.
            string sVersion = GetVersion(_MilFilePath);

            // Only the first two parts are used: "10.40.123" passes, "10.30" fails on the minor
            // part and "11.0" fails on the major part.
            string[] strArrVersion = sVersion.Split('.');

            if (strArrVersion[0] == "10" && 40 <= int.Parse(strArrVersion[1]))
                return true;

            _logger.FuncE("Current MIL Version[" + sVersion + "] is Incompatible");
            return false;
        }

        static bool CheckCogVersion()
        {
            string sVersion = GetVersion(_CogFilePath);

            string[] strArrVersion = sVersion.Split('.');

            // Same rule with major part "69" and minor part at least 3; it throws when the major
            // part matches and the minor part is missing or not a number.
            if (strArrVersion[0] == "69" && 3 <= int.Parse(strArrVersion[1]))
                return true;

            _logger.FuncE("Current COG Version[" + sVersion + "] is Incompatible");
            return false;
        }

        public static bool CheckMilVersionAndType()
        {
            // The version check runs first, so a failing version skips reading the PE header; a
            // null bitness counts as failure.
            if (CheckMilVersion())
                if (isMachineType64(_MilFilePath) == true)
                    return true;

            return false;
        }

        public static bool CheckCogVersionAndType()
        {
            if (CheckCogVersion())
                if (isMachineType64(_CogFilePath) == true)
                    return true;

            return false;
        }
    }
}
