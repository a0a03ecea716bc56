/*
 * Adds an OCR type, recognized text, score, offset, search region and found status to the common
 * position and angle.
 */
namespace VisionCommon
{
    public class OcrResult : BaseResult
    {
        public eOcrType OcrType { get; set; }
        public ImagePoint Offset { get; set; }
        public double Score { get; set; }
        public string Text { get; set; }
        public ROI FindRoi { get; set; }
        public eFoundStatus Status { get; set; }

        public OcrResult()
        {

        }

        /// <summary>
        /// Offset and findRoi are cloned, so both must be non-null. The parameterless constructor
        /// leaves them null and Status at its enum default.
        /// </summary>
        public OcrResult(eOcrType ocrType, ImagePoint position, ImagePoint offset, Angle angle, double score, string text, ROI findRoi, eFoundStatus status)
            : base(position, angle)
        {
            OcrType = ocrType;
            Offset = offset.Clone() as ImagePoint;
            Score = score;
            Text = text;
            FindRoi = findRoi.Clone() as ROI;
            Status = status;
        }
    }
}
