/*
 * Motion manager that, at construction, registers a DefaultMotion for each subsystem of every unit
 * VisionRecipeManager lists; these moves report success without moving anything until ClearMotion
 * and SetMotion replace them.
 */
namespace VisionCommon
{
    public class DefaultSubSysMotionManager : MotionManager<SubSysInfo>
    {
        public DefaultSubSysMotionManager()
        {
            SetMotions(); //초기 Default 값 Set
        }

        private void SetMotions()
        {
            foreach(eUnitId unitId in VisionRecipeManager.GetUnitIds())
            {
                foreach (SubSysInfo subSysInfo in VisionRecipeManager.GetSubSysInfos(unitId))
                {
                    SetMotion(subSysInfo, new DefaultMotion());
                }
            }
        }
    }
}
