/*
 * Moves recipe data between versions 0.2 and 0.3. An upgrade renames SubSysName to SubSysName_03
 * in every subsystem recipe, and a downgrade renames it back. It walks one level deeper than the
 * unit rename, through GetSubSysRecipes.
 */
using Aurora.Api;

using Newtonsoft.Json.Linq;

namespace VisionCommon
{
    class RecipeUpdater_02_03 : Updater
    {
        const string KEY_LOW_VERSION = "SubSysName";
        const string KEY_HIGH_VERSION = "SubSysName_03";

        public RecipeUpdater_02_03() : base("RecipeUpdater_02_03", 0.2, 0.3)
        {
        }

        protected override int Upgrade(JToken machineToken)
        {
            return RenameKey(KEY_LOW_VERSION, KEY_HIGH_VERSION, machineToken, "Upgrade");
        }
        protected override int Downgrade(JToken machineToken)
        {
            return RenameKey(KEY_HIGH_VERSION, KEY_LOW_VERSION, machineToken, "Downgrade");
        }

        /// <summary>
        /// Renames the keyFrom property to keyTo in every subsystem recipe, keeping the same
        /// position among the object's properties.
        /// </summary>
        private int RenameKey(string keyFrom, string keyTo, JToken machineToken, string funcName)
        {
            _logger.FuncI(string.Empty, funcName);

            var tokenList = new System.Collections.Generic.List<JToken>();
            try
            {

                // Only direct properties of each subsystem object are tested, so a SubSysName
                // nested inside FOV or align recipes is left unchanged.
                var subSysRecipes = RecipeUpdaterUtil.GetSubSysRecipes(machineToken);
                foreach (var subSysRecipe in subSysRecipes)
                {
                    foreach (var jtoken in subSysRecipe)
                    {
                        if (RecipeUpdaterUtil.KeyEquals(jtoken, keyFrom))
                        {
                            tokenList.Add(jtoken);
                        }
                    }
                }

                // Renaming is done in a second pass, so no object is altered while its properties
                // are being enumerated.
                foreach (var jtoken in tokenList)
                {
                    var keyToken = jtoken.Parent.SelectToken(keyFrom);
                    if (keyToken != null)
                    {
                        // Value<string> converts the old value, so a numeric value ends up stored
                        // as a string under keyTo.
                        var value = keyToken.Value<string>();
                        jtoken.AddBeforeSelf(new JProperty(keyTo, value));
                        jtoken.Remove();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any failure ends here, including keyTo already being present. Subsystems renamed
                // before the failure keep the new name.
                _logger.E(e.Message, funcName);
                return -1000000;
            }

            return 0;
        }
    }

}
