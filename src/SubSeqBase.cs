/*
 * A shared base for vision sub-sequences. Derived classes supply Builder to produce a
 * SequenceBuilder for a sequence name. They also reuse helpers that look up recipes through
 * VisionRecipeManager, write logs and show toasts, wait for the grab delay, and compute light
 * values for retries. The light-retry state (_CurLightRetryCnt and _OriginalLightInfo) lives in
 * each instance, and SetLightRetry clears it. The two value helpers take the count as an argument
 * rather than reading the field.
 */
using Aurora;
using Aurora.Api;
using Aurora.View;
using System.Threading;

namespace VisionCommon
{
    public abstract class SubSeqBase
    {
        /// <summary>
        /// Milliseconds that ApplyGrabDelay sleeps when no subsystem recipe is found.
        /// </summary>
        private const int DEFAULT_GRAB_DELAY = 50;

        protected Logger _VisionLog = new Logger(typeof(SubSeqBase).Name, VisionKeys.LogKey);

        public abstract SequenceBuilder Builder(string seqName);

        protected LightInfo _OriginalLightInfo;
        protected int _CurLightRetryCnt;

        #region Public 
        /// <summary>
        /// GrabDelay가 없을 경우, DefaultGrabDelay를 기본으로 설정.
        /// </summary>
        /// <param name="subSysInfo"> 모션 딜레이 정보를 알기 위한 Info </param>
        public void ApplyGrabDelay(SubSysInfo subSysInfo)
        {
            // Thread.Sleep blocks the calling thread. A found recipe's GrabDelay is used as it
            // stands, so a zero value means no wait rather than the default.
            var subSysRecipe = VisionRecipeManager.GetSubSysRecipe(subSysInfo);

            if (subSysRecipe != null)
            {
                Thread.Sleep(subSysRecipe.ProcRecipe.GrabDelay);
            }
            else
            {
                Thread.Sleep(DEFAULT_GRAB_DELAY);
            }
        }

        public void PrintErrorLogAndShowErrorToast(Logger logger, string errMsg)
        {
            logger.E(errMsg, nameof(PrintErrorLogAndShowErrorToast));
            MessageUtil.ShowErrorToast(errMsg);
        }

        public void PrintLogAndShowToast(Logger logger, string msg)
        {
            logger.I(msg, nameof(PrintLogAndShowToast));
            MessageUtil.ShowToast(msg);
        }
        #endregion

        #region Protected Method
        protected bool IsFixedLineIntersections(AlignInfo alignInfo)
        {
            var alignRecipe = VisionRecipeManager.GetAlignRecipe(alignInfo);
            // True only when the align recipe's FOV type is C2_F4_MV or C4_F4 and
            // FixedLineIntersections is set. Any other FOV type gives false whatever that flag
            // holds.
            if (alignRecipe.ProcParams.ProcFovType == eProcFovType.C2_F4_MV
                || alignRecipe.ProcParams.ProcFovType == eProcFovType.C4_F4)
            {
                if(alignRecipe.ProcParams.FixedLineIntersections) return true;
            }
            return false;
        }

        protected PatternInfo GetPatternInfo(AlignInfo alignInfo, FovInfo fovInfo, ProcPatternInfo procPatternInfo)
        {
            var fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);
            var alignRecipe = VisionRecipeManager.GetAlignRecipe(alignInfo);

            var patternAgent = PatternAgentManager.GetAgent(fovInfo);
            // Always asks for the main pattern index of the given pattern id within this FOV, then
            // overwrites the returned object's name with the process pattern's name.
            var patternIndex = new PatternIndex(fovInfo, fovRecipe.FovName, procPatternInfo.PatternId, PatternConstants.MAIN_PATTERN_INDEX);
            var patternInfo = patternAgent.GetPatternInfo(patternIndex);
            patternInfo.PatternName = procPatternInfo.PatternName;

            return patternInfo;
        }

        protected void PrintVisionLog(AlignResult alignResult)
        {
            _VisionLog.I($"AlignCnt : {alignResult.AlignCnt}", nameof(PrintVisionLog));
            _VisionLog.I($"dX : {alignResult.Delta.X:F4}, dY : {alignResult.Delta.Y:F4}, dT : {alignResult.Delta.T.Degree:F4}", nameof(PrintVisionLog));
            _VisionLog.I($"Status : {alignResult.Status}", nameof(PrintVisionLog));
            _VisionLog.I($"Algorithm : {alignResult.AlignAlgorithm}", nameof(PrintVisionLog));
        }
        #endregion

        #region LightRetry Method
        protected void SetLightRetry()
        {
            // Resets the counter to 0 and drops any saved original light setting.
            _CurLightRetryCnt = 0;
            _OriginalLightInfo = null;
        }

        protected bool IsLightRetryStepMode(eLightRetryMode mode)
        {
            return (mode == eLightRetryMode.Step_OneWay || mode == eLightRetryMode.Step_Swing);
        }

        protected double GetLightRetryValueStepMode(int curLightRetryCnt, double curLightValue, LightRetryParams lightRetryParams)
        {
            double lightValue = 0;

            // One-way adds the step once per call whatever the count, so feeding the result back
            // climbs linearly. For example, 100 with step 10 gives 110, then 120.
            if (lightRetryParams.LightRetryMode == eLightRetryMode.Step_OneWay)
            {
                lightValue = curLightValue + lightRetryParams.LightRetryStep;
            }
            else
            {
                // Swing alternates direction and grows each time: with step 10 and start 100,
                // count 1 gives 90, and count 2 from there gives 110.
                int multiply = (curLightRetryCnt % 2 == 0) ? 1 : -1;
                lightValue = curLightValue + lightRetryParams.LightRetryStep * curLightRetryCnt * multiply;
            }

            // Results below zero are clamped to 0, so a large step or swing bottoms out at 0 and
            // never goes negative.
            return (lightValue >= 0) ? lightValue : 0;
        }

        protected double GetLightRetryValueRatioMode(int curLightRetryCnt, double curLightValue, double originLightValue, LightRetryParams lightRetryParams)
        {
            double lightValue = 0;

            if (lightRetryParams.LightRetryMode == eLightRetryMode.Ratio_OneWay)
            {
                // Ratio mode scales the original value, not the current one, so each one-way call
                // adds the same amount. A zero ratio leaves the value unchanged.
                lightValue = curLightValue + ((lightRetryParams.LightRetryRatio == 0) ? 0 : originLightValue * (lightRetryParams.LightRetryRatio / 100));
            }
            else
            {
                int multiply = (curLightRetryCnt % 2 == 0) ? 1 : -1;
                // Swing uses the same sign rule as step swing: odd counts subtract and even counts
                // add, and the change grows in proportion to the count.
                lightValue = curLightValue + ((lightRetryParams.LightRetryRatio == 0) ? 0 : originLightValue * (lightRetryParams.LightRetryRatio / 100 * curLightRetryCnt * multiply));
            }

            return (lightValue >= 0) ? lightValue : 0;
        }
        #endregion
    }
}
