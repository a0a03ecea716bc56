/*
 * Lazily created single instance holding the IIpEnvironment. The first Instance read installs a
 * DefaultIpEnvironment, which callers can later replace through the setter.
 */
namespace VisionCommon
{
    public class IpAdapter
    {
        private static IpAdapter instance;

        public static IpAdapter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IpAdapter();
                    instance.IpEnvironment = new DefaultIpEnvironment();
                }
                return instance;
            }
        }

        public IIpEnvironment IpEnvironment { get; set; }
    }
}
