/*
 * Checks how the CSV path manager builds folder and file names, how the tact-time checker logs to
 * the console, and how the JSON manager saves and reads files. A fixed timestamp keeps the month
 * folder and name prefixes in the asserts constant, while the unit-folder test uses the current
 * month because it takes no date. The JSON tests write into ApplicationExt.DataPath and also probe
 * a path whose parent folder does not exist.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Aurora;
using Aurora.Api;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VisionCommon.Tests
{
    public class CsvAndLogTests
    {
        /// <summary>
        /// The fixed timestamp makes the yyMM folder and the yyMMdd file prefix in the asserts
        /// predictable.
        /// </summary>
        static readonly DateTime Day = new DateTime(2024, 6, 15, 9, 30, 12);

        [Fact]
        public void CsvFolderIsRootCsvUnitSubSysMonth()
        {
            // Creates the recipe whose unit name supplies the unit folder.
            ActiveRecipe.Create(1);
            string root = Path.Combine(ApplicationExt.DataPath, "root");
            VisionSettingManager.VisionSetting.RootDirPath = root;
            // The unit folder is the unit's name in the recipe, not the name carried by the info.
            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "other"), eSubSysId.SubSys1, "S1");

            string dir = CsvPathManager.Instance.GetDirPath(CsvPathManager.Instance.GetSubDirNames(subSys, Day));

            Assert.Equal(Path.Combine(root, "Csv", "U1", "S1", "2406"), dir);
            // GetDirPath creates the Csv root but not the month folder below it.
            Assert.True(Directory.Exists(Path.Combine(root, "Csv")));
            Assert.False(Directory.Exists(dir));
            Assert.Equal("240615_Align.csv", CsvPathManager.Instance.GetFileNameWithDate("Align.csv", Day));
        }

        [Fact]
        public void CsvNamesForUnitAlignAndNow()
        {
            ActiveRecipe.Create(1);
            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U1"), eSubSysId.SubSys1, "S1");
            var align = new AlignInfo(subSys, eAlignId.Align1, "A1");

            // With no date passed, the month folder comes from DateTime.Now formatted as yyMM.
            Assert.Equal(new[] { "U1", DateTime.Now.ToString("yyMM") }, CsvPathManager.Instance.GetUnitDirNames(subSys).ToArray());
            Assert.Equal(new[] { "U1", "S1", "2406" }, CsvPathManager.Instance.GetAlignDirNames(align, Day).ToArray());
            // The prefix is a six-digit date and a six-digit time, each followed by an underscore.
            Assert.Matches(new Regex(@"^\d{6}_\d{6}_a\.csv$"), CsvPathManager.Instance.GetFileNameWithDateTime("a.csv"));
            // Null names give an empty string instead of an exception.
            Assert.Equal(string.Empty, CsvPathManager.Instance.GetDirPath(null));
        }

        [Fact]
        public void TactTimeLogsStartAndEndOnlyForAStartedStep()
        {
            string log = StaticState.CaptureConsole(() =>
            {
                // Stopping Grab without starting it logs nothing. Matched Start and Stop pairs log
                // START and then END with elapsed milliseconds. Total, given without a name, logs
                // no name bracket.
                var checker = new TactTimeChecker("Cam1");
                checker.Stop(TactTimeType.Grab, "Snap");
                checker.Start(TactTimeType.Find, "Run");
                checker.Stop(TactTimeType.Find, "Run");
                checker.Start(TactTimeType.Total);
                checker.Stop(TactTimeType.Total);
            });

            Assert.DoesNotContain("[Grab]", log);
            Assert.Contains("[TactTimeChecker[Cam1]] D [Find][Run] ----- START -----", log);
            Assert.Matches(new Regex(@"\[Find\]\[Run\] ------ END ------ \[\d+ ms\]"), log);
            Assert.Matches(new Regex(@"D \[Total\] ------ END ------ \[\d+ ms\]"), log);
        }

        [Fact]
        public void JsonSavedFileReadsBackByPath()
        {
            TestEnv.Create();
            string path = Path.Combine(ApplicationExt.DataPath, "a.json");
            var token = JToken.Parse("{\"Version\": 0.3, \"Unit\": {\"Name\": \"U1\"}}");

            // 0 means success. The file is written indented by two spaces, which the next assert
            // checks.
            Assert.Equal(0, JsonManager.SaveToFile(token, path));

            Assert.StartsWith("{" + Environment.NewLine + "  \"Version\"", File.ReadAllText(path));
            Assert.Equal("U1", JsonManager.GetValue<string>(JsonManager.ParseFromFile(path), "Unit.Name"));
            // GetValue accepts either a parsed token or a path, and walks dotted keys. A missing
            // key gives default(T), which is 0 for int.
            Assert.Equal(0.3, JsonManager.GetValue<double>(path, "Version"));
            Assert.Equal(0, JsonManager.GetValue<int>(path, "Missing"));
        }

        [Fact]
        public void JsonMissingFilesGiveNullDefaultsAndErrorCode()
        {
            TestEnv.Create();
            string missing = Path.Combine(ApplicationExt.DataPath, "no", "b.json");

            // When the parent folder is missing, parsing gives null, GetValue gives null, and
            // SaveToFile returns -1000000 without creating the folder.
            Assert.Null(JsonManager.ParseFromFile(missing));
            Assert.Null(JsonManager.GetValue<string>(missing, "Version"));
            Assert.Equal(-1000000, JsonManager.SaveToFile(new JObject(), missing));
        }
    }
}
