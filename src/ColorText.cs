/*
 * Pairs a text with a display colour; the constructor always overwrites both defaults.
 */
namespace VisionCommon
{
    public class ColorText
    {
        public eColor Color { get; set; } = eColor.Green;
        public string Text { get; set; } = string.Empty;

        public ColorText(eColor color, string text)
        {
            this.Color = color;
            this.Text = text;
        }
    }
}
