/*
 * Checks which system events the vision recipe observables pass on in each recipe model type.
 * Route subscribes to the update, activated and item-changed streams, publishes each message, and
 * records the letters of the streams that fired for it. The subscriptions are disposed once the
 * batch is done. TestEnv.Create sets the model type, which decides which event names, parameters
 * and senders count.
 */
using System;
using System.Collections.Generic;
using Aurora;
using Aurora.Api;
using Xunit;

namespace VisionCommon.Tests
{
    public class VisionEventIdTests
    {
        /// <summary>
        /// Publishes the messages and returns, per message, which of the update (U), activated (A)
        /// and item-changed (I) streams passed it on.
        /// </summary>
        private static List<string> Route(AuroraEnvironment env, params EventMessage[] messages)
        {
            var seen = new List<string>();
            string current = null;
            // All three handlers append to the shared current string, which is reset before each
            // publish, so the result relies on the handlers running during Publish.
            using (VisionEventId.GetRecipeUpdateObservable().Subscribe(m => current += "U"))
            using (VisionEventId.GetRecipeActivatedObservable().Subscribe(m => current += "A"))
            using (VisionEventId.GetRecipeItemChangedObservable().Subscribe(m => current += "I"))
            {
                foreach (var message in messages)
                {
                    current = "";
                    env.EventPublisher.Publish(message);
                    seen.Add(current);
                }
            }
            return seen;
        }

        private static EventMessage Msg(string id, object param, string from = "Host") => new EventMessage(from, id, param);

        [Fact]
        public void RecipeModePassesOnRecipeEventsForTheVisionRecipe()
        {
            var env = TestEnv.Create();
            var seen = Route(env,
                Msg("AURORA_SYS_RECIPE_ACTIVATED", new RecipeInfo { Name = "R1" }),
                Msg("AURORA_SYS_RECIPE_ITEM_CHANGED", VisionKeys.VisionRecipeKey),
                Msg("AURORA_SYS_RECIPE_RELOADED", ""),
                Msg("AURORA_SYS_RECIPE_ITEM_CHANGED", "OtherItem"),
                Msg("AURORA_SYS_MODEL_ITEM_CHANGED", VisionKeys.VisionRecipeKey),
                Msg("AURORA_SYS_INGREDIENT_ACTIVATED", ""));
            // Activation fires update and activated, a change to the vision recipe item fires
            // update and item-changed, and a reload fires item-changed only. Another item, model
            // events and ingredient events pass nothing.
            Assert.Equal(new[] { "UA", "UI", "I", "", "", "" }, seen.ToArray());
        }

        [Fact]
        public void ModelAndIngredientModesFollowTheirOwnEventsAndParams()
        {
            var env = TestEnv.Create(eRecipeModelType.AuroraModel);
            var seen = Route(env,
                Msg("AURORA_SYS_RECIPE_ACTIVATED", new RecipeInfo()),
                Msg("AURORA_SYS_MODEL_NAME_CHANGED", ""),
                Msg("AURORA_SYS_MODEL_ITEM_CHANGED", ("OtherItem", "x"), "ModelManager"),
                Msg("AURORA_SYS_MODEL_ITEM_CHANGED", ("OtherItem", "x")),
                Msg("AURORA_SYS_MODEL_RELOADED", (VisionKeys.VisionRecipeKey, "x")),
                Msg("AURORA_SYS_MODEL_RELOADED", null),
                Msg("AURORA_SYS_RECIPE_ITEM_CHANGED", VisionKeys.VisionRecipeKey));
            // In Model mode, recipe activation and model renaming both count as activation. A
            // model item change passes only when ModelManager sends it, whatever its key. A reload
            // passes only with a tuple holding the vision recipe key. Recipe item changes are
            // ignored.
            Assert.Equal(new[] { "UA", "UA", "UI", "", "I", "", "" }, seen.ToArray());

            env = TestEnv.Create(eRecipeModelType.AuroraIngredient);
            seen = Route(env,
                Msg("AURORA_SYS_INGREDIENT_ACTIVATED", new RecipeInfo()),
                Msg("AURORA_SYS_INGREDIENT_ITEM_CHAGNED", VisionKeys.VisionRecipeKey),
                Msg("AURORA_SYS_INGREDIENT_RELOADED", ""),
                Msg("AURORA_SYS_RECIPE_ACTIVATED", new RecipeInfo()));
            // Ingredient mode behaves like recipe mode but with ingredient events, and recipe
            // activation is ignored.
            Assert.Equal(new[] { "UA", "UI", "I", "" }, seen.ToArray());
        }
    }
}
