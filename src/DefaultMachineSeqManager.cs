/*
 * Sequence manager that, at construction, gives every subsystem of every unit listed by
 * VisionRecipeManager a DefaultSeqAdapter, which has no action or decision nodes registered.
 */
namespace VisionCommon
{
    class DefaultMachineSeqManager : MachineSeqManager
    {
        public DefaultMachineSeqManager()
        {
            SetAdapters(); //초기 Default 값 Set
        }

        private void SetAdapters()
        {
            foreach (eUnitId unitId in VisionRecipeManager.GetUnitIds())
            {
                foreach (SubSysInfo subSysInfo in VisionRecipeManager.GetSubSysInfos(unitId))
                {
                    SetAdapter(subSysInfo, new DefaultSeqAdapter());
                }
            }
        }
    }
}
