/*
 * Position manager that registers a DefaultPositionAdapter for each subsystem of every unit in
 * VisionRecipeManager at construction, so GetPosition returns a default-constructed Position for
 * any such subsystem rather than null.
 */
namespace VisionCommon
{
    public class DefaultSubSysPositionManager : PositionManager<SubSysInfo>
    {
        public DefaultSubSysPositionManager()
        {
            SetAdapters(); //초기 Default 값 Set
        }

        private void SetAdapters()
        {
            foreach (eUnitId unitId in VisionRecipeManager.GetUnitIds())
            {
                foreach (SubSysInfo subSysInfo in VisionRecipeManager.GetSubSysInfos(unitId))
                {
                    SetAdapter(subSysInfo, new DefaultPositionAdapter());
                }
            }
        }
    }
}
