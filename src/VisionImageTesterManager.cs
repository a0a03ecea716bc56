/*
 * Supplies one shared VisionImageTesterManager through a lazily created Instance; the rest of its
 * behaviour comes from VisionImageTesterManagerBase.
 */
namespace VisionCommon
{
    public class VisionImageTesterManager : VisionImageTesterManagerBase
    {
        #region fields
        private static readonly object _Lock = new object();
        private static VisionImageTesterManager _instance = null;

        #endregion

        #region properties
        public static VisionImageTesterManager Instance
        {
            get
            {
                // The lock stops threads racing on the first read from creating two instances.
                lock (_Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new VisionImageTesterManager();
                    }
                    return _instance;
                }
            }
        }

        #endregion

        #region constructors
        /// <summary>
        /// The constructor is public, so new also creates instances separate from the one Instance
        /// returns.
        /// </summary>
        public VisionImageTesterManager()
        {
            
        }

        #endregion
    }
}
