/*
 * Adds a code-type string, the decoded code, a score and an offset to the common position and
 * angle; offset must be non-null because it is cloned.
 */
namespace VisionCommon
{
    public class CodeResult : BaseResult
    {
        public string CodeType { get; set; }
        public ImagePoint Offset { get; set; }
        public string Code { get; set; }
        public double Score { get; set; }

        public CodeResult(string codeType, ImagePoint position, ImagePoint offset, Angle angle, double score, string code)
            : base(position, angle)
        {
            CodeType = codeType;
            Offset = offset.Clone() as ImagePoint;
            Score = score;
            Code = code;
        }
    }
}
