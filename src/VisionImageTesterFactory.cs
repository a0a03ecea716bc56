/*
 * Creates one VisionImageTester for every FOV the recipe manager lists and stores each in the
 * VisionImageTesterManager singleton. An exception while building any tester stops the loop, so
 * FOVs after it get no tester; the exception is logged rather than thrown.
 */
using Aurora.Api;
using System;

namespace VisionCommon
{
    public static class VisionImageTesterFactory
    {
        #region fields
        private static Logger _logger = new Logger(typeof(VisionImageTesterFactory).Name);
        #endregion

        #region methods
        public static void Register()
        {
            try
            {
                foreach (var fovInfo in VisionRecipeManager.GetFovInfos())
                {
                    CreateVisionImageTester(fovInfo);
                }
            }
            catch (Exception ex)
            {
                _logger.FuncE(ex.Message);
            }
        }


        private static void CreateVisionImageTester(FovInfo fovInfo)
        {
            VisionImageTesterManager.Instance.SetVisionImageTester(fovInfo, new VisionImageTester(fovInfo));
        }

        #endregion
    }
}
