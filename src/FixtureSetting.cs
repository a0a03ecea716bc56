/*
 * Stores whether a fixture is used, how many fixture points it has and two pattern ids. It also
 * builds the index of a fixture pattern from the current pattern's index.
 */
using System;

namespace VisionCommon
{
    public class FixtureSetting : ICloneable
    {
        public eFixturePoints FixturePoints = eFixturePoints.One;
        public bool Enabled { get; set; }
        public int Pattern1 { get; set; }
        public int Pattern2 { get; set; }

        public object Clone()
        {
            return new FixtureSetting()
            {
                Enabled = this.Enabled,
                FixturePoints = this.FixturePoints,
                Pattern1 = this.Pattern1,
                Pattern2 = this.Pattern2
            };
        }

        public static PatternIndex GetFixturePatternIndex(PatternIndex curPatternIndex, int fixturePatternId)
        {
            // The clone keeps unit, sub-system, FOV and sub id of the current index; only
            // PatternId is replaced by the fixture pattern's id.
            PatternIndex patternIndex = curPatternIndex.Clone() as PatternIndex;
            patternIndex.PatternId = fixturePatternId;
            return patternIndex;
        }
    }
}
