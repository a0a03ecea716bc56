/*
 * Identifies a pattern by camera, pattern number and sub-pattern number, and turns that triple
 * into string ids, prefixes and relative directory paths. The ToString form is the single key:
 * GetFullId returns it and Equals compares it. The prefix helpers return its leading parts, so
 * callers can use StartsWith to match every pattern of one camera or every sub-pattern of one
 * pattern.
 */
using System;
using System.IO;

namespace VisionCommon
{
    public class CamPatternIndex : PatternIndex, ICloneable
    {
        public eCamId CamId { get; set; } = eCamId.CAM1;

        public CamPatternIndex(eCamId camId, int patternId, int patternSubId = 0)
        {
            CamId = camId;
            PatternId = patternId;
            PatternSubId = patternSubId;
        }

        public override string GetFullId()
        {
            return ToString();
        }

        /// <summary>
        /// Camera id value 2 (CAM3), pattern 5, sub 3 gives "2_5_3"; used as the full id and for equality.
        /// </summary>
        public override string ToString()
        {
            return $"{(int)CamId}_{PatternId}_{PatternSubId}";
        }

        public string GetPrefix()
        {
            return GetPrefix(CamId);
        }

        public static string GetPrefix(eCamId camId)
        {
            // For camera value 1 this gives "1_". The trailing underscore stops it from also
            // matching an id that begins "12_".
            return $"{(int)camId}_";
        }

        public string GetPatternIdPrefix()
        {
            return GetPatternIdPrefix(CamId, PatternId);
        }

        public static string GetPatternIdPrefix(eCamId camId, int patternId)
        {
            return $"{(int)camId}_{patternId}_";
        }

        public override string GetSubPatternDirectoryPath()
        {
            // Camera value 0, pattern 7, sub 1 gives the relative path 0/7/1 joined with the
            // platform separator; GetPatternDirectoryPath stops at 0/7.
            return Path.Combine(((int)CamId).ToString(), PatternId.ToString(), PatternSubId.ToString());
        }

        public string GetPatternDirectoryPath()
        {
            return Path.Combine(((int)CamId).ToString(), PatternId.ToString());
        }

        public override object Clone()
        {
            return new CamPatternIndex(CamId, PatternId, PatternSubId);
        }

        public override bool Equals(object obj)
        {
            // Comparing exact types means an instance of a derived class is never equal to a plain
            // CamPatternIndex, even with the same ids.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            else
            {
                return Equals(obj as CamPatternIndex);
            }
        }

        public bool Equals(CamPatternIndex patternIndex)
        {
            if (patternIndex == null)
            {
                return false;
            }
            if (System.Object.ReferenceEquals(this, patternIndex))
            {
                return true;
            }

            return ToString() == patternIndex.ToString();
        }

        public override int GetHashCode()
        {
            // Equal strings mean equal camera, pattern and sub values, so XOR of those parts keeps
            // the hash consistent with the string-based Equals.
            return CamId.GetHashCode() ^ PatternId.GetHashCode() ^ PatternSubId.GetHashCode();
        }
    }
}
