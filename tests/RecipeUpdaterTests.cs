/*
 * Tests RecipeUpdater.Run, which migrates stored vision recipe JSON to RECIPE_VERSION_CURRENT.
 * Each older version steps down one pair at a time, for example 0.3→0.2→0.1, and each step renames
 * only its own keys. SaveOldRecipe writes a current file through the store and then rewrites its
 * version and key names as text. The tests cover which files Run finds, which it leaves alone, and
 * the one timestamped backup it writes before changing a file.
 */
using System;
using System.IO;
using Aurora;
using Aurora.Api;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VisionCommon.Tests
{
    public class RecipeUpdaterTests
    {
        /// <summary>
        /// Saves a one-unit recipe through the host's store (recipe mode: recipe `name`; model
        /// mode: model `name`), then gives the file the version and key names of an older
        /// software (no Version at all when version is null). Returns the file's path.
        /// </summary>
        static string SaveOldRecipe(AuroraEnvironment env, string name, string version, bool unitKey02, bool subSysKey03)
        {
            var recipe = TestEnv.BuildRecipe(VisionRecipeManager.CreateVisionRecipeDef(), 1);
            recipe.UnitRecipes[0].UnitName = "Stage";
            recipe.UnitRecipes[0].SubSysRecipes[0].SubSysName = "Left";
            string path;
            // The store used follows the mode that TestEnv.Create put into the settings.
            if (VisionSettingManager.VisionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                env.RecipeManager.ActivateModel(name);
                env.ModelManager.SetModelItem(name, VisionKeys.VisionRecipeKey, recipe);
                path = ModelManager.GetItemPath(name, VisionKeys.VisionRecipeKey);
            }
            else
            {
                env.RecipeManager.ActivateRecipe(name);
                env.RecipeManager[VisionKeys.VisionRecipeKey] = recipe;
                path = RecipeManager.GetItemPath(name, VisionKeys.VisionRecipeKey);
            }
            RecipeFileManager.SaveVisionRecipe();

            // This relies on the saved JSON holding the exact text "Version": 0.1, (the current
            // version). A null version drops the key entirely.
            string text = File.ReadAllText(path).Replace("\"Version\": 0.1,", version == null ? "" : "\"Version\": " + version + ",");
            // UnitName_02 is the 0.2-era key and SubSysName_03 the 0.3-era key, so each is undone
            // by a different step.
            if (unitKey02) text = text.Replace("\"UnitName\"", "\"UnitName_02\"");
            if (subSysKey03) text = text.Replace("\"SubSysName\"", "\"SubSysName_03\"");
            File.WriteAllText(path, text);
            return path;
        }

        static JToken Unit(string path) => JObject.Parse(File.ReadAllText(path))["UnitRecipes"][0];

        /// <summary>
        /// Backups sit next to the file and match VisionRecipe_*.json. The recipe file
        /// VisionRecipe.json has no underscore, so it never matches.
        /// </summary>
        static string[] Backups(string path) => Directory.GetFiles(Path.GetDirectoryName(path), "VisionRecipe_*.json");

        [Fact]
        public void RunBringsStoredRecipeToSoftwareVersion()
        {
            var env = TestEnv.Create();
            SaveOldRecipe(env, "R03", "0.3", true, true);

            // Run returns 0 here. From 0.3, the 0.3→0.2 step restores SubSysName and the 0.2→0.1
            // step restores UnitName, as the reload through a fresh store shows.
            Assert.Equal(0, RecipeUpdater.Run(eRecipeModelType.AuroraRecipe));

            var store = new RecipeManager();
            store.RegisterItem(VisionKeys.VisionRecipeKey, typeof(VisionRecipeDef));
            store.ActivateRecipe("R03");
            var loaded = (VisionRecipeDef)store[VisionKeys.VisionRecipeKey];
            Assert.Equal(VisionDef.RECIPE_VERSION_CURRENT, loaded.Version);
            Assert.Equal("Stage", loaded.UnitRecipes[0].UnitName);
            Assert.Equal("Left", loaded.UnitRecipes[0].SubSysRecipes[0].SubSysName);
        }

        [Fact]
        public void RunTakesListedRecipesOrModelFolders()
        {
            var env = TestEnv.Create();
            string listed = SaveOldRecipe(env, "R02", "0.2", true, false);
            // A folder under the recipe root that the store does not list is not touched: its copy
            // keeps UnitName_02 while the listed file is updated.
            string unlisted = Path.Combine(RecipeManager.RecipeRootPath, "Unlisted", "VisionRecipe.json");
            Directory.CreateDirectory(Path.GetDirectoryName(unlisted));
            File.Copy(listed, unlisted);
            RecipeUpdater.Run(eRecipeModelType.AuroraRecipe);
            Assert.Equal("Stage", (string)Unit(listed)["UnitName"]);
            Assert.Equal("Stage", (string)Unit(unlisted)["UnitName_02"]);

            env = TestEnv.Create(eRecipeModelType.AuroraModel);
            string model = SaveOldRecipe(env, "M02", "0.2", true, false);
            // In model mode the files in the model folders are migrated, both the version and the
            // renamed key.
            RecipeUpdater.Run(eRecipeModelType.AuroraModel);
            Assert.Equal(VisionDef.RECIPE_VERSION_CURRENT, (double)JObject.Parse(File.ReadAllText(model))["Version"]);
            Assert.Equal("Stage", (string)Unit(model)["UnitName"]);
        }

        [Fact]
        public void FileWithNoVersionOrCurrentVersionIsLeftAsItIs()
        {
            var env = TestEnv.Create();
            // Neither a file with no Version key nor one already at the current version is
            // rewritten or backed up; both stay byte-identical.
            string noVersion = SaveOldRecipe(env, "RNone", null, true, false);
            string current = SaveOldRecipe(env, "R01", "0.1", true, false);
            string noVersionText = File.ReadAllText(noVersion), currentText = File.ReadAllText(current);

            RecipeUpdater.Run(eRecipeModelType.AuroraRecipe);

            Assert.Equal(noVersionText, File.ReadAllText(noVersion));
            Assert.Equal(currentText, File.ReadAllText(current));
            Assert.Empty(Backups(noVersion));
            Assert.Empty(Backups(current));
        }

        [Fact]
        public void EachStepRenamesOnlyTheKeysOfItsOwnVersionPair()
        {
            var env = TestEnv.Create();
            // At 0.2 only the 0.2 -> 0.1 step runs, so SubSysName_03 is not the 02_03 updater's to rename.
            string v02 = SaveOldRecipe(env, "R02", "0.2", true, true);
            // From 0.4 the steps are 0.4 -> 0.3 (no updater), 0.3 -> 0.2 and 0.2 -> 0.1.
            string v04 = SaveOldRecipe(env, "R04", "0.4", true, true);

            RecipeUpdater.Run(eRecipeModelType.AuroraRecipe);

            // At 0.2 only UnitName_02 is renamed. SubSysName_03 stays, and no SubSysName key
            // appears.
            Assert.Equal("Stage", (string)Unit(v02)["UnitName"]);
            Assert.Equal("Left", (string)Unit(v02)["SubSysRecipes"][0]["SubSysName_03"]);
            Assert.Null(Unit(v02)["SubSysRecipes"][0]["SubSysName"]);

            Assert.Equal(VisionDef.RECIPE_VERSION_CURRENT, (double)JObject.Parse(File.ReadAllText(v04))["Version"]);
            Assert.Equal("Stage", (string)Unit(v04)["UnitName"]);
            Assert.Equal("Left", (string)Unit(v04)["SubSysRecipes"][0]["SubSysName"]);
        }

        [Fact]
        public void BackupHoldsTheFileAsItWasBeforeTheUpdate()
        {
            var env = TestEnv.Create();
            string path = SaveOldRecipe(env, "R03", "0.3", true, true);
            var before = JToken.Parse(File.ReadAllText(path));

            RecipeUpdater.Run(eRecipeModelType.AuroraRecipe);
            // The second run finds the current version, so it neither rewrites the file nor adds a
            // second backup.
            RecipeUpdater.Run(eRecipeModelType.AuroraRecipe);

            string backup = Assert.Single(Backups(path));
            // Backup name: VisionRecipe_, an 8-digit date, a 6-digit time, then v and the version
            // the file had before the update.
            Assert.Matches(@"VisionRecipe_\d{8}_\d{6}_v0\.3\.json$", backup);
            // The backup matches the pre-update JSON and was written no later than the updated
            // file.
            Assert.True(JToken.DeepEquals(before, JToken.Parse(File.ReadAllText(backup))));
            Assert.True(File.GetLastWriteTimeUtc(backup) <= File.GetLastWriteTimeUtc(path));
            Assert.Equal("Stage", (string)Unit(path)["UnitName"]);
        }
    }
}
