/*
 * Holds a caliper measurement between two points. The first point lives in the inherited fields
 * and the second in its own image and material fields, with a parallel _VI pair. The pixel width
 * is given at construction. The millimeter width is derived later by SetWidthMm from the material
 * points, so those must be filled in before that call.
 */
namespace VisionCommon
{
    public class CaliperResult : BaseResult
    {
        public ImagePoint ImagePositionSecond { get; set; }
        public ImagePoint ImagePositionSecond_VI { get; set; }
        /// <summary>
        /// Both second material points start as fresh default points, so SetWidthMm never reads
        /// null even before they are assigned.
        /// </summary>
        public StaticPoint MaterialPositionSecond { get; set; } = new StaticPoint();
        public StaticPoint MaterialPositionSecond_VI { get; set; } = new StaticPoint();

        public LineEquation LineEquationFirst { get; set; }
        public LineEquation LineEquationSecond { get; set; }

        public PatternResult PatternResultFirst { get; set; }
        public PatternResult PatternResultSecond { get; set; }

        // 측정 픽셀 값
        public double WidthPx { get; set; }

        // 측정 밀리미터 값
        public double WidthMm { get; private set; }

        // 밀리미터 값을 셋팅 해주는 함수
        public void SetWidthMm(ePatternType patternType)
        {
            // Only ePatternType.Caliper measures to the plain second point; every other pattern
            // type measures to the _VI point.
            if (patternType == ePatternType.Caliper)
                WidthMm = MathUtil.CalculateDistance(this.MaterialPosition, this.MaterialPositionSecond);
            else
                WidthMm = MathUtil.CalculateDistance(this.MaterialPosition, this.MaterialPositionSecond_VI);
        }

        public CaliperResult()
        {
        }

        /// <summary>
        /// Only position1 is cloned, by the base constructor. The other points, line equations and
        /// pattern results are kept by reference, and the material points keep their defaults.
        /// </summary>
        public CaliperResult(ImagePoint position1, ImagePoint position2, ImagePoint position2_VI, 
            LineEquation lineEquation1, LineEquation lineEquation2,
            PatternResult patternResult1, PatternResult patternResult2, 
            double widthPx)
            : base(position1, new Angle())
        {
            ImagePositionSecond = position2;
            ImagePositionSecond_VI = position2_VI;

            LineEquationFirst = lineEquation1;
            LineEquationSecond = lineEquation2;

            PatternResultFirst = patternResult1;
            PatternResultSecond = patternResult2;
            WidthPx = widthPx;
        }

        /// <summary>
        /// ImagePositionSecond, ImagePositionSecond_VI and both line equations must be set, since
        /// each is cloned directly. The two pattern results are shared with the copy rather than
        /// copied.
        /// </summary>
        public CaliperResult Clone()
        {
            return new CaliperResult()
            {
                ImagePosition = this.ImagePosition.Clone() as ImagePoint,
                ImagePositionSecond = this.ImagePositionSecond.Clone() as ImagePoint,

                MaterialPosition = this.MaterialPosition.Clone() as StaticPoint,
                MaterialPositionSecond = this.MaterialPositionSecond.Clone() as StaticPoint,

                ImagePositionSecond_VI = this.ImagePositionSecond_VI.Clone() as ImagePoint,
                MaterialPositionSecond_VI = this.MaterialPositionSecond_VI.Clone() as StaticPoint,

                LineEquationFirst = this.LineEquationFirst.Clone() as LineEquation,
                LineEquationSecond = this.LineEquationSecond.Clone() as LineEquation,

                PatternResultFirst = this.PatternResultFirst,
                PatternResultSecond = this.PatternResultSecond,

                WidthPx = this.WidthPx,
                WidthMm = this.WidthMm
            };
        }
    }
}
