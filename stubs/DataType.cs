// Stand-in for the host framework's data types (Aurora.Api.DataType).
namespace Aurora.Api.DataType
{
    public class ImageSize
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Channel { get; set; }
        public int BitDepth { get; set; }
    }

    /// <summary>
    /// Something that knows whether it has unsaved changes.
    /// </summary>
    public interface IDirtyChecker
    {
        bool IsDirty();
        void SetDirty();
        void CleanDirty();
    }
}
