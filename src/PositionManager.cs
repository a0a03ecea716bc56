/*
 * Lock-guarded map from a key to the IPositionAdapter that resolves named positions for it.
 * SetAdapter keeps the first adapter per key, and the class has no removal, so registrations are
 * fixed once made. GetPosition returns null when no adapter exists for the key.
 */
using Aurora.Api.Devices;
using System.Collections.Generic;

namespace VisionCommon
{
    public class PositionManager<T>
    {
        private object _lock = new object();
        private Dictionary<T, IPositionAdapter> _adapters = new Dictionary<T, IPositionAdapter>();

        public void SetAdapter(T info, IPositionAdapter positionAdapter)
        {
            lock (_lock)
            {
                if (_adapters.ContainsKey(info) == false)
                {
                    _adapters.Add(info, positionAdapter);
                }
            }
        }

        public IPositionAdapter GetAdapter(T info)
        {
            lock (_lock)
            {
                if (_adapters.ContainsKey(info) == true)
                {
                    return _adapters[info];
                }
            }

            return null;
        }

        public Position GetPosition(T info, ePositionType positionType)
        {
            lock (_lock)
            {
                // Re-entering the same lock in GetAdapter is allowed because C# locks are
                // re-entrant.
                IPositionAdapter positionAdapter = GetAdapter(info);

                if (positionAdapter == null)
                {
                    return null;
                }

                return positionAdapter.GetPosition(positionType);
            }
        }
    }
}
