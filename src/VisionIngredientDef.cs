/*
 * Gives the shared recipe tree the ingredient-item interface, adding no members.
 */
namespace VisionCommon
{
    public class VisionIngredientDef : VisionDef, Aurora.Api.IIngredientItem
    {

    }
}
