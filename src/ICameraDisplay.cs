using Aurora.Api.DataType;
using System.Collections.Generic;

namespace VisionCommon
{
    /// <summary>
    /// A camera view of the host's UI that shows an FOV's image and its graphics.
    /// </summary>
    public interface ICameraDisplay
    {
        FovInfo GetDisplayFovInfo();
        int FitImage(ImageSize imageSize);
        int ClearMeasureGraphics(eGraphicToClear graphicToClear);
        int SetImage(object image);
        int AddCross(Cross cross, eColor color);
        int AddTextList(eColor color, ImagePoint position, List<string> textList);
    }
}
