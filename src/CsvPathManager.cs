/*
 * Builds folder paths and file names for CSV output. A directory is the configured root plus
 * "Csv", followed by a list of folder names. That list holds the unit name, the sub-system name
 * for sub-system and align lists, and a folder of two-digit year and month. GetDirPath joins such
 * a list onto the root, and the GetFileName methods prefix a file name with the date, or with the
 * date and time. Every method logs exceptions and returns an empty string or null instead of
 * throwing.
 */
using Aurora.Api;
using System;
using System.Collections.Generic;
using System.IO;

namespace VisionCommon
{
    public class CsvPathManager
    {
        private static Logger _Logger = new Logger("CsvPathManager");

        //Singleton
        private static readonly object _Lock = new object();

        public static CsvPathManager _Instance;
        /// <summary>
        /// The instance is created on the first read; the lock stops two threads racing on that
        /// first read from making two instances.
        /// </summary>
        public static CsvPathManager Instance
        {
            get
            {
                lock (_Lock)
                {
                    if (_Instance == null)
                        _Instance = new CsvPathManager();

                    return _Instance;
                }
            }
        }

        private CsvPathManager()
        {

        }

        /// <summary>
        /// Unlike the other methods, this one is static, and it creates the Csv folder if it is
        /// absent. Any failure is logged and gives an empty string.
        /// </summary>
        public static string GetRootDirPath()
        {
            try
            {
                var rootDirPath = Path.Combine(VisionSettingManager.VisionSetting.RootDirPath, "Csv");

                if (!Directory.Exists(rootDirPath))
                    Directory.CreateDirectory(rootDirPath);

                return rootDirPath;
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// A unit-level list with no sub-system folder: the unit name, then the current month
        /// folder in "yyMM" form.
        /// </summary>
        public List<string> GetUnitDirNames(SubSysInfo subSysInfo)
        {
            try
            {
                return new List<string>
                {
                    VisionRecipeManager.GetUnitName(subSysInfo.UnitId),
                    DateTime.Now.ToString("yyMM")
                };
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        public List<string> GetSubDirNames(SubSysInfo subSysInfo)
        {
            try
            {
                return new List<string>
                {
                    VisionRecipeManager.GetUnitName(subSysInfo.UnitId),
                    subSysInfo.SubSysName,
                    DateTime.Now.ToString("yyMM")
                };
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Works like the other overload but takes the month folder from dateTime, so the folder
        /// for any given time can be built, not only the current one.
        /// </summary>
        public List<string> GetSubDirNames(SubSysInfo subSysInfo, DateTime dateTime)
        {
            try
            {
                return new List<string>
                {
                    VisionRecipeManager.GetUnitName(subSysInfo.UnitId),
                    subSysInfo.SubSysName,
                    dateTime.ToString("yyMM")
                };
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Built from an AlignInfo's unit ID and sub-system name, with the same three-folder shape
        /// as GetSubDirNames.
        /// </summary>
        public List<string> GetAlignDirNames(AlignInfo alignInfo)
        {
            try
            {
                return new List<string>
                {
                    VisionRecipeManager.GetUnitName(alignInfo.UnitId),
                    alignInfo.SubSysName,
                    DateTime.Now.ToString("yyMM")
                };
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        public List<string> GetAlignDirNames(AlignInfo alignInfo, DateTime dateTime)
        {
            try
            {
                return new List<string>
                {
                    VisionRecipeManager.GetUnitName(alignInfo.UnitId),
                    alignInfo.SubSysName,
                    dateTime.ToString("yyMM")
                };
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Only the root is created on disk; the sub-folders are joined as text and not created
        /// here. If the root lookup failed, Path.Combine with the empty root leaves a relative path
        /// of the names alone. A null list or null name is logged and gives an empty string.
        /// </summary>
        public string GetDirPath(List<string> subDirNames)
        {
            try
            {
                var dirPath = GetRootDirPath();
                foreach (var subDirName in subDirNames)
                {
                    dirPath = Path.Combine(dirPath, subDirName);
                }

                return dirPath;
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return string.Empty;
        }

        public string GetFileNameWithDateTime(string fileName)
        {
            try
            {
                // DateTime.Now is read once, so both parts name the same moment. Example result:
                // "240615_093012_name".
                var now = DateTime.Now;
                var datePart = now.ToString("yyMMdd");
                var timePart = now.ToString("HHmmss");

                return datePart + "_" + timePart + "_" + fileName;
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// The prefix is date only, in "yyMMdd_" form, taken from the current time.
        /// </summary>
        public string GetFileNameWithDate(string fileName)
        {
            try
            {
                var datePart = DateTime.Now.ToString("yyMMdd");

                return datePart + "_" + fileName;
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the given dateTime, so the name matches the month folder built from the same value.
        /// </summary>
        public string GetFileNameWithDate(string fileName, DateTime dateTime)
        {
            try
            {
                var datePart = dateTime.ToString("yyMMdd");

                return datePart + "_" + fileName;
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return string.Empty;
        }

    }
}
