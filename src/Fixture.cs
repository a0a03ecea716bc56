/*
 * Maps a region of interest into fixture coordinates. The center is shifted by the fixture offset
 * and then rotated about the fixture origin, and the region's angle gains the fixture rotation.
 */
using System;

namespace VisionCommon
{
    public class Fixture
    {
        public static ROI GetFixtureROI(ePatternType patternType, ROI roi, FixtureResult fixtureResult, bool isCounerClockwise = true)
        {
            ImagePoint translatedCenter = (roi.Center + fixtureResult.Offset) as ImagePoint;
            Angle rotation;
            // With the default true, the rotation applied to the center is the negated fixture
            // rotation. The angle added to the region further down is not negated in either case.
            if (isCounerClockwise)
            {
                rotation = -fixtureResult.Rotation;
            }
            else
            {
                rotation = fixtureResult.Rotation;
            }

            ImagePoint center = MathUtil.Rotate(translatedCenter, rotation, fixtureResult.Origin) as ImagePoint;

            Angle roiAngle;
            // With zero fixture rotation the region keeps its own angle.
            if (fixtureResult.Rotation.Degree == 0.0)
            {
                roiAngle = Angle.CreateWithDegree(roi.Angle.Degree);
            }
            else
            {
                roiAngle = roi.Angle + fixtureResult.Rotation;
            }

            // The result always carries Roi0 and Cyan and keeps the input width and height.
            return new ROI(center, roi.Width, roi.Height, roiAngle, eRoiIdx.Roi0, eColor.Cyan);
        }

        [Obsolete]
        public static bool IsRotatableROI(ePatternType patternType)
        {
            switch (patternType)
            {
                case ePatternType.LineFinder:
                case ePatternType.EdgeFinder:
                case ePatternType.Caliper:
                    return true;
            }

            return false;
        }
    }
}
