namespace VisionCommon
{
    /// <summary>
    /// Processing timing. GrabDelay defaults to 50, and the code does not show its unit.
    /// </summary>
    public class ProcRecipe
    {
        public int GrabDelay { get; set; } = 50;

        public ProcRecipe Clone()
        {
            return new ProcRecipe()
            {
                GrabDelay = GrabDelay
            };
        }
    }
}
