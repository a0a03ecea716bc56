/*
 * Marks the vision definition type as a recipe item, adding no members.
 */
using Aurora.Api;

namespace VisionCommon
{
    public class VisionRecipeDef : VisionDef, IRecipeItem
    {
    }
}
