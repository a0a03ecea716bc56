/*
 * Base class for recipe updaters, each tied to one pair of versions. Update first checks that the
 * given pair matches in either order. It then calls Upgrade when the machine version is the lower
 * one and Downgrade when it is higher.
 */
using Newtonsoft.Json.Linq;
using System;

namespace VisionCommon
{
    abstract class Updater
    {
        protected Aurora.Api.Logger _logger;
        protected double _machineVersion;
        protected double _swVersion;
        protected abstract int Upgrade(JToken machineToken);
        protected abstract int Downgrade(JToken machineToken);
        public Updater(string logTag, double machineVersion, double swVersion)
        {
            _logger = new Aurora.Api.Logger(logTag);
            _machineVersion = machineVersion;
            _swVersion = swVersion;
        }

        /// <summary>
        /// Returns -11000 for an unsupported pair and -1000000 when neither version is lower;
        /// otherwise it returns the subclass result. For an updater built with 0.1 and 0.2,
        /// Update(token, 0.2, 0.1) passes the reversed check and calls Downgrade.
        /// </summary>
        public int Update(JToken machineToken, double machineVersion, double swVersion)
        {
            if (!IsSupportVersion(machineVersion, swVersion))
            {
                return -11000;
            }

            if (machineVersion < swVersion)
            {
                return Upgrade(machineToken);
            }
            else if (swVersion < machineVersion)
            {
                return Downgrade(machineToken);
            }

            return -1000000;
        }

        public bool IsSupportVersion(double machineVersion, double swVersion)
        {
            // Both versions go through MathUtil.Equals with 0.01 instead of ==, since doubles such
            // as 0.1 and 0.2 are not stored exactly.
            if (MathUtil.Equals(_machineVersion, machineVersion, 0.01) && MathUtil.Equals(_swVersion, swVersion, 0.01))
            {
                return true;
            }
            else if(MathUtil.Equals(_machineVersion, swVersion, 0.01) && MathUtil.Equals(_swVersion, machineVersion, 0.01))
            {
                return true;
            }

            return false;
        }
    }

}
