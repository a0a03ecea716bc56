namespace VisionCommon
{
    /// <summary>
    /// Imported with "using static" by the pattern index and info files of the other version.
    /// </summary>
    public static class PositionalInfoUtility
    {
    }
}
