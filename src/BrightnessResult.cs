/*
 * Adds integer minimum, maximum and average brightness to the common result, always with a default
 * angle.
 */
using System.Linq;

namespace VisionCommon
{
    public class BrightnessResult : BaseResult
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public int Avg { get; set; }

        public BrightnessResult()
        {
        }

        public BrightnessResult(ImagePoint position, int min, int max, int avg)
            : base(position, new Angle())
        {
            Min = min;
            Max = max;
            Avg = avg;
        }

        /// <summary>
        /// Hides BaseResult.Clone rather than overriding it. A call through a BaseResult reference
        /// therefore returns a plain BaseResult without Min, Max or Avg.
        /// </summary>
        public BrightnessResult Clone()
        {
            return new BrightnessResult()
            {
                ImagePosition = this.ImagePosition.Clone() as ImagePoint,
                MaterialPosition = this.MaterialPosition.Clone() as StaticPoint,
                Angle = this.Angle.Clone() as Angle,
                Min = this.Min,
                Max = this.Max,
                Avg = this.Avg
            };
        }
    }
}
