/*
 * Holds the fields shared by the result types that derive from it: a pixel position, a material
 * position and an angle. It also provides deep-copy and text-formatting helpers.
 */
using Aurora.Api.DataType;

namespace VisionCommon
{
    public class BaseResult
    {
        public ImagePoint ImagePosition = new ImagePoint();
        public StaticPoint MaterialPosition = new StaticPoint();
        public Angle Angle = new Angle();

        public BaseResult()
        {

        }

        /// <summary>
        /// Position and angle are cloned, so later changes to the caller's objects do not reach
        /// this result. MaterialPosition keeps its fresh default point until it is assigned.
        /// </summary>
        public BaseResult(ImagePoint position, Angle angle)
        {
            ImagePosition = position.Clone() as ImagePoint;
            Angle = angle.Clone() as Angle;
        }

        public override string ToString()
        {
            return $"{ImagePosition}, {MaterialPosition}, {Angle}";
        }

        /// <summary>
        /// MaterialPosition is read as millimeters. With the micrometer setting it is converted and
        /// shown with one decimal; otherwise it is shown as stored, with two decimals.
        /// </summary>
        public string ConvertMaterialPosition()
        {
            if (VisionSettingManager.VisionSetting.CoordUnit == eCoordUnit.UM)
            {
                return $"S({MathUtil.ConvertUnitMilliToMicro(MaterialPosition.X):0.0}, {MathUtil.ConvertUnitMilliToMicro(MaterialPosition.Y):0.0})";
            }
            else
            {
                return $"S({MaterialPosition.X:0.00}, {MaterialPosition.Y:0.00})";
            }
        }

        /// <summary>
        /// Always builds a plain BaseResult, so calling this on a derived result drops the derived
        /// fields.
        /// </summary>
        public BaseResult Clone()
        {
            return new BaseResult()
            {
                ImagePosition = this.ImagePosition.Clone() as ImagePoint,
                MaterialPosition = this.MaterialPosition.Clone() as StaticPoint,
                Angle = this.Angle.Clone() as Angle
            };
        }
    }
}
