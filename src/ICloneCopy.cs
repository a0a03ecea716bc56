using System;

namespace VisionCommon
{
    /// <summary>
    /// A typed clone plus a copy into an existing instance.
    /// </summary>
    public interface ICloneCopy<T> : ICloneable
    {
        new T Clone();
        void CopyTo(T target);
    }
}
