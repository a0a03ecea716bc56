/*
 * Stands apart from BaseResult and holds an origin, an offset and a rotation, each starting as a
 * fresh object.
 */
namespace VisionCommon
{
    public class FixtureResult
    {
        public ImagePoint Origin { get; set; } = new ImagePoint();
        public ImagePoint Offset { get; set; } = new ImagePoint();
        public Angle Rotation { get; set; } = new Angle();

        public override string ToString()
        {
            return $"Origin : {Origin}, Offset : {Offset}, Rotation : {Rotation}";
        }
    }
}
