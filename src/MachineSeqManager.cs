/*
 * Registry of one sequence adapter per subsystem, guarded by a lock. SetAdapter keeps the first
 * adapter registered for a subsystem and silently ignores later ones. GetAdapter returns the
 * registered adapter, or the caller's default, which is null unless one is passed.
 */
using System.Collections.Generic;

namespace VisionCommon
{
    public class MachineSeqManager
    {
        private object _lock = new object();

        private Dictionary<SubSysInfo, SeqAdapter> _actionAdapters = new Dictionary<SubSysInfo, SeqAdapter>();

        public MachineSeqManager() { }

        public void SetAdapter(SubSysInfo subSysInfo, SeqAdapter adapter)
        {
            lock(_lock)
            {
                if (_actionAdapters.ContainsKey(subSysInfo) == false)
                {
                    _actionAdapters.Add(subSysInfo, adapter);
                }
            }
        }

        public SeqAdapter GetAdapter(SubSysInfo subSysInfo, SeqAdapter defaultAdapter = null)
        {
            lock (_lock)
            {
                if (_actionAdapters.ContainsKey(subSysInfo) == true)
                {
                    return _actionAdapters[subSysInfo];
                }
            }

            return defaultAdapter;
        }
    }
}
