/*
 * Pairs a pattern with a display brush and holds its origin point and angle, plus an offset for
 * each; Clone copies the pattern and the geometry.
 */
using System.Windows.Media;

namespace VisionCommon
{
    public class TrainOriginInfo
    {
        public TrainOriginInfo(PatternInfo paternInfo, SolidColorBrush color)
        {
            this.PaternInfo = paternInfo;
            this.Color = color;
        }

        public PatternInfo PaternInfo { get; set; }

        // 기준좌표
        public ImagePoint OriginPoint { get; set; } = new ImagePoint();
        public Angle T { get; set; } = new Angle();

        // 기준좌표 오프셋
        public ImagePoint OriginOffset { get; set; } = new ImagePoint();
        public Angle TOffset { get; set; } = new Angle();

        public SolidColorBrush Color { get; set; }

        public TrainOriginInfo Clone()
        {
            // PatternInfo, points and angles are cloned, but the same SolidColorBrush instance is
            // shared with the original.
            return new TrainOriginInfo(this.PaternInfo.Clone() as PatternInfo, this.Color)
            {
                OriginPoint = this.OriginPoint.Clone() as ImagePoint,
                T = this.T.Clone() as Angle,
                OriginOffset = this.OriginOffset.Clone() as ImagePoint,
                TOffset = this.TOffset.Clone() as Angle
            };
        }
    }
}
