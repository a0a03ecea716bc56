/*
 * Pattern helpers: one builds a display label for a pattern, and the other matches each measured
 * point to its closest reference point within a tolerance. Failures in the matcher are logged
 * through a logger named after the class.
 */
using System.Collections.Generic;
using System.Security.Policy;

namespace VisionCommon
{
    public static class PatternUtil
    {
        
        /// <summary>
        /// The prefix depends only on the global UseCamPattern setting, giving for example
        /// "[CP]_&lt;id&gt;_&lt;type&gt;_&lt;description&gt;"; the same pattern gets a different
        /// label when that setting changes.
        /// </summary>
        public static string GetPatternDescription(PatternInfo patternInfo)
        {
            string source = "";
            if (VisionSettingManager.VisionSetting.UseCamPattern)
            {
                source = "[CP]";
            }
            else
            {
                source = "[FP]";
            }

            return $"{source}_{patternInfo.GetPatternId()}_{patternInfo.PatternType}_{patternInfo.Description}";
        }


        private static Aurora.Api.Logger _logger = new Aurora.Api.Logger(typeof(PatternUtil).Name);
        /// <summary>
        /// 가장 가까운 점들을 측정결과와 기준값 매칭하여 인덱스를 반환. 간소화
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="measurePoints"></param>
        /// <param name="referencePoints"></param>
        /// <param name="distanceTolerance"></param>
        /// <returns></returns>
        public static List<int> GetNearestPointIndex<T>(List<T> measurePoints, List<T> referencePoints, double distanceTolerance) where T : DoublePoint
        {
            // On null or empty input this list is returned empty after logging. Otherwise it ends
            // with exactly one entry per measure point.
            List<int> nearestMeasureIdx = new List<int>();
            // 점이 하나도 없는 경우 처리
            if (measurePoints == null || measurePoints.Count == 0)
            {
                _logger.FuncE("measurePoints : null or empty", nameof(GetNearestPointIndex));
                return nearestMeasureIdx;
            }
            if (referencePoints == null || referencePoints.Count == 0)
            {
                _logger.FuncE("referencePoints : null or empty", nameof(GetNearestPointIndex));
                return nearestMeasureIdx;
            }

            // Every pairwise distance is computed up front, costing measure × reference calls to
            // MathUtil.CalculateDistance.
            double[,] distances = new double[measurePoints.Count, referencePoints.Count];

            // 2D 배열에 측정 데이터와 기준 데이터 거리 미리 기록
            // [measurePoints.Count x referencePoints.Count] : 20x X points
            // distances[0,0~X] : measure[0] - reference[0~X]
            // ~~~~~~~~~~~~~~~
            // distances[19,0~X] : measure[19] - reference[0~X]
            // ~~~~~~~~~~~~~~~
            for (int i = 0; i < measurePoints.Count; i++)
            {
                for (int j = 0; j < referencePoints.Count; j++)
                {
                    distances[i, j] = MathUtil.CalculateDistance(measurePoints[i], referencePoints[j]);
                }
            }

            // Each measure point is matched on its own, so several measure points may receive the
            // same reference index.
            for (int i = 0; i < measurePoints.Count; i++)
            {
                int nearestPointIndex = -1;
                double nearestDistance = double.MaxValue;

                for (int j = 0; j < referencePoints.Count; j++)
                {
                    double distance = distances[i, j];
                    // A reference counts only when within tolerance, and strict < keeps the first
                    // of equal distances. For example, distances {5, 1, 1} with tolerance 2 pick
                    // index 1.
                    if (distance<=distanceTolerance && distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearestPointIndex = j;
                    }
                }
                // -1 marks a measure point with no reference inside the tolerance.
                nearestMeasureIdx.Add(nearestPointIndex);
            }
            
            return nearestMeasureIdx;
        }
    }
}
