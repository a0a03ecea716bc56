/*
 * Moves recipe data between versions 0.1 and 0.2. An upgrade renames the UnitName property of each
 * unit recipe to UnitName_02, and a downgrade renames it back. The result is 0 on success and
 * -1000000 when any step throws.
 */
using Aurora.Api;

using Newtonsoft.Json.Linq;

namespace VisionCommon
{
    class RecipeUpdater_01_02 : Updater
    {
        const string KEY_LOW_VERSION = "UnitName";
        const string KEY_HIGH_VERSION = "UnitName_02";

        public RecipeUpdater_01_02() : base("RecipeUpdater_01_02", 0.1, 0.2)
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

        private int RenameKey(string keyFrom, string keyTo, JToken machineToken, string funcName)
        {
            _logger.FuncI(string.Empty, funcName);

            // Matching properties are gathered first and changed afterward, because adding and
            // removing properties of an object while enumerating it would break the enumeration.
            var tokenList = new System.Collections.Generic.List<JToken>();
            try
            {

                var unitRecipes = RecipeUpdaterUtil.GetUnitRecipes(machineToken);
                foreach (var unitRecipe in unitRecipes)
                {
                    foreach (var jtoken in unitRecipe)
                    {
                        if (RecipeUpdaterUtil.KeyEquals(jtoken, keyFrom))
                        {
                            tokenList.Add(jtoken);
                        }
                    }
                }

                foreach (var jtoken in tokenList)
                {
                    var keyToken = jtoken.Parent.SelectToken(keyFrom);
                    if (keyToken != null)
                    {
                        var value = keyToken.Value<string>();
                        // The new property goes just before the old one, so the key keeps its
                        // place. If keyTo already exists in that object, Json.NET rejects the
                        // duplicate and the catch returns -1000000, while units renamed earlier
                        // stay renamed.
                        jtoken.AddBeforeSelf(new JProperty(keyTo, value));
                        jtoken.Remove();
                    }
                }
            }
            catch (System.Exception e)
            {
                _logger.E(e.Message, funcName);
                return -1000000;
            }


            return 0;
        }
    }

}
