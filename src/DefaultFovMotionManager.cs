/*
 * Motion manager that registers a DefaultMotion for each FovInfo from VisionRecipeManager at
 * construction; SetMotion keeps existing entries, so replacing one needs ClearMotion first.
 */
namespace VisionCommon
{
    public class DefaultFovMotionManager : MotionManager<FovInfo>
    {
        public DefaultFovMotionManager()
        {
            SetMotions(); //초기 Default 값 Set
        }

        private void SetMotions()
        {
            foreach (FovInfo fovInfo in VisionRecipeManager.GetFovInfos())
            {
                SetMotion(fovInfo, new DefaultMotion());
            }
        }
    }
}
