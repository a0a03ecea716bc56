/*
 * Lazily created single instance that holds an ICalManager; CalManager stays null until some
 * caller assigns it.
 */
namespace VisionCommon
{
    public class CalAdapter
    {
        private static CalAdapter instance;

        public ICalManager CalManager { set; get; }
        
        public static CalAdapter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CalAdapter();
                }
                return instance;
            }
        }
    }
}
