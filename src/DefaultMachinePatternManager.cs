/*
 * IMachinePattern with no patterns: it lists no pattern types and returns null for any pattern
 * finder or setup window request, so callers must handle null results.
 */
using System.Collections.Generic;
using System.Windows;

namespace VisionCommon
{
    public class DefaultMachinePatternManager : IMachinePattern
    {
        public List<ePatternType> GetMachinePatternTypes()
        {
            return new List<ePatternType>();
        }

        public IPatternFinder GetPattern(PatternInfo patternInfo)
        {
            return null;
        }

        public Window GetWindow(PatternAgentBase patternAgent, PatternInfo patternInfo, object cameraDisplay, FovInfo fovInfo)
        {
            return null;
        }
    }
}
