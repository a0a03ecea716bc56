/*
 * Position manager that registers a DefaultPositionAdapter for every FovInfo VisionRecipeManager
 * reports at construction; SetAdapter keeps the first entry per key, so these defaults stay in
 * place.
 */
namespace VisionCommon
{
    public class DefaultFovIPositionAdapterManager : PositionManager<FovInfo>
    {
        public DefaultFovIPositionAdapterManager()
        {
            SetAdapters(); //초기 Default 값 Set
        }

        private void SetAdapters()
        {
            foreach (FovInfo fovInfo in VisionRecipeManager.GetFovInfos())
            {
                SetAdapter(fovInfo, new DefaultPositionAdapter());
            }
        }
    }
}
