/*
 * Lock-guarded map from a key (FovInfo or SubSysInfo, as EquipAdapter uses it) to the IMotion that
 * moves it, with move calls forwarded to that motion. Each public method takes the same lock. The
 * move methods keep holding it while the motion runs, so calls on one manager run one at a time.
 */
using Aurora.Api.Devices;
using System.Collections.Generic;

namespace VisionCommon
{
    public class MotionManager<T>
    {
        private object _lock = new object();
        private Dictionary<T, IMotion> _motions = new Dictionary<T, IMotion>();

        public void SetMotion(T info, IMotion motion)
        {
            lock(_lock)
            {
                // An existing entry is never overwritten; call ClearMotion first to replace a
                // motion.
                if (_motions.ContainsKey(info) == false)
                {
                    _motions.Add(info, motion);
                }
            }
        }

        public IMotion GetMotion(T info) //여기서 info는 FOV Info or Subsys Info
        {
            lock (_lock)
            {
                if (_motions.ContainsKey(info) == true)
                {
                    return _motions[info];
                }
            }

            return null;
        }

        public void ClearMotion(T info)
        {
            lock (_lock)
            {
                _motions.Remove(info);
            }
        }

        public void ClearMotions()
        {
            lock (_lock)
            {
                _motions.Clear();
            }
        }

        public int RelMove(T info, Position delta)
        {
            lock (_lock)
            {
                // GetMotion takes the lock again; C# locks are re-entrant for the same thread, so
                // this does not deadlock.
                IMotion motion = GetMotion(info);

                if (motion == null)
                {
                    // -2000 is returned when no motion is registered for the key; otherwise the
                    // motion's own return code passes through unchanged.
                    return -2000;
                }

                return motion.RelMove(delta);
            }
        }

        public int AbsMove(T info, Position position)
        {
            lock (_lock)
            {
                IMotion motion = GetMotion(info);

                if (motion == null)
                {
                    return -2000;
                }

                return motion.AbsMove(position);
            }
        }

        public int MovePosition(T info, ePositionType positionType)
        {
            lock (_lock)
            {
                IMotion motion = GetMotion(info);

                if (motion == null)
                {
                    return -2000;
                }

                return motion.MovePosition(positionType);
            }
        }

        public Position GetPosition(T info)
        {
            lock (_lock)
            {
                IMotion motion = GetMotion(info);

                if (motion == null)
                {
                    // A missing motion gives null here rather than an error code.
                    return null;
                }

                return motion.GetPosition();
            }
        }
    }
}
