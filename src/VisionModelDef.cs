/*
 * Gives the shared recipe tree the model-item interface, adding no members.
 */
namespace VisionCommon
{
    public class VisionModelDef : VisionDef, Aurora.Api.IModelItem
    {

    }
}
