namespace VisionCommon
{
    /// <summary>
    /// Processing timing. GrabDelay is in milliseconds and defaults to 50.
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
