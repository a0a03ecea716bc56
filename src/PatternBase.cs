/*
 * Gives each pattern a dirty flag guarded by a per-instance lock: SetDirty marks it, CleanDirty
 * resets it and IsDirty reads it, each under that lock.
 */
using Aurora.Api.DataType;

namespace VisionCommon
{
    public abstract class PatternBase : IDirtyChecker
    {
        private bool _isDirty = false;
        private readonly object _lock = new object();

        public bool IsDirty()
        {
            lock (_lock)
            {
                return _isDirty;
            }
        }

        public void SetDirty()
        {
            lock (_lock)
            {
                _isDirty = true;
            }
        }

        public void CleanDirty()
        {
            lock (_lock)
            {
                _isDirty = false;
            }
        }
    }
}
