/*
 * Keeps the calibrated center point of each fitted line, stored per subsystem, view and line
 * direction. Combines the H and V points of four views into four lines, and their intersections
 * give four corner points in material coordinates. GetFixedMeasurePoints returns those corners.
 * DrawFixedLinesAndIntersects computes them again on the UI thread, maps each to pixels in its own
 * view, draws a cross and coordinate text, then clears the subsystem's points. Both directions for
 * all four views must therefore be set before either call, and set again after each draw.
 */
using Aurora.Api;
using Aurora.Api.DataType;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace VisionCommon
{
    public class LineFittingManager
    {
        static readonly Logger _Logger = new Logger(typeof(LineFittingManager).Name);
        private static readonly object LockThis = new object();

        /// <summary>
        /// Nested by subsystem, then view, then line direction; reads and writes are guarded by
        /// LockThis.
        /// </summary>
        private static Dictionary<SubSysInfo, Dictionary<FovInfo, Dictionary<eLineDirection, StaticPoint>>> _LineCenterPoints = new Dictionary<SubSysInfo, Dictionary<FovInfo, Dictionary<eLineDirection, StaticPoint>>>();

        /// <summary>
        /// Creates any missing dictionary level on the way down, then overwrites an earlier point
        /// for the same direction. The subsystem key is derived from the view, so callers pass only
        /// the view.
        /// </summary>
        public static void SetLineCenterPoint(FovInfo fovInfo, eLineDirection lineType, StaticPoint calibratedPoint)
        {
            lock (LockThis)
            {
                var subSysInfo = fovInfo.ToSubSysInfo();

                if (!_LineCenterPoints.ContainsKey(subSysInfo))
                    _LineCenterPoints.Add(subSysInfo, new Dictionary<FovInfo, Dictionary<eLineDirection, StaticPoint>>());

                if (!_LineCenterPoints[subSysInfo].ContainsKey(fovInfo))
                    _LineCenterPoints[subSysInfo].Add(fovInfo, new Dictionary<eLineDirection, StaticPoint>());

                if (!_LineCenterPoints[subSysInfo][fovInfo].ContainsKey(lineType))
                    _LineCenterPoints[subSysInfo][fovInfo].Add(lineType, null);

                // A clone is stored, so later changes to the caller's point do not alter the
                // store; a null point throws here.
                _LineCenterPoints[subSysInfo][fovInfo][lineType] = calibratedPoint.Clone() as StaticPoint;
            }
        }

        /// <summary>
        /// This reads under the lock and returns null, with a log entry, when any of the three
        /// levels is missing.
        /// </summary>
        public static StaticPoint GetLineCenterPoint(FovInfo fovInfo, eLineDirection lineType)
        {
            lock (LockThis)
            {
                var subSysInfo = fovInfo.ToSubSysInfo();

                if (_LineCenterPoints.ContainsKey(subSysInfo))
                {
                    if (_LineCenterPoints[subSysInfo].ContainsKey(fovInfo))
                    {
                        if (_LineCenterPoints[subSysInfo][fovInfo].ContainsKey(lineType))
                        {
                            // Returns the stored instance itself, not a copy, so changing it
                            // changes the stored point.
                            return _LineCenterPoints[subSysInfo][fovInfo][lineType];
                        }
                        else
                        {
                            _Logger.FuncE($"_LineCenterPoints of [{fovInfo}] of [{subSysInfo}] contains not key [lineType : {lineType}]", "GetLineCenterPoint");
                        }
                    }
                    else
                    {
                        _Logger.FuncE($"_LineCenterPoints of [{subSysInfo}] contains not key [fovInfo : {fovInfo}]", "GetLineCenterPoint");
                    }
                }
                else
                {
                    _Logger.FuncE($"_LineCenterPoints contains not key [subSysInfo : {subSysInfo}]", "GetLineCenterPoint");
                }

                return null;
            }
        }

        /// <summary>
        /// This throws if the subsystem was never stored.
        /// </summary>
        public static void ClearLineCenterPoints(SubSysInfo subSysInfo)
        {
            lock (LockThis)
            {
                // Empties the views of the subsystem but keeps the subsystem key, so a second
                // clear does not throw and later sets reuse the entry.
                _LineCenterPoints[subSysInfo].Clear();
            }
        }

        /// <summary>
        /// Returns the corners in the order left-top, right-top, left-bottom, right-bottom, or null
        /// after logging if anything fails.
        /// </summary>
        public static List<DoublePoint> GetFixedMeasurePoints(SubSysInfo subSysInfo)
        {
            // 1. Pattern으로 Line - 대기 4개
            try
            {
                // A missing point comes back as null. Reading its X below then throws, and the
                // catch turns that into a null return.
                var fovUp1CenterHPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov1), eLineDirection.H);
                var fovUp1CenterVPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov1), eLineDirection.V);

                var fovUp2CenterHPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov2), eLineDirection.H);
                var fovUp2CenterVPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov2), eLineDirection.V);

                var fovDn1CenterHPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov3), eLineDirection.H);
                var fovDn1CenterVPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov3), eLineDirection.V);

                var fovDn2CenterHPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov4), eLineDirection.H);
                var fovDn2CenterVPos = LineFittingManager.GetLineCenterPoint(VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov4), eLineDirection.V);

                // 좌측 수평선1
                LineEquation equationLeftH = new LineEquation(fovUp2CenterHPos.X, fovUp2CenterHPos.Y, fovUp1CenterHPos.X, fovUp1CenterHPos.Y);
                // 중간 수직선
                LineEquation equationCenterV = new LineEquation(fovUp1CenterVPos.X, fovUp1CenterVPos.Y, fovDn1CenterVPos.X, fovDn1CenterVPos.Y);
                // 우측 수직선
                LineEquation equationRightV = new LineEquation(fovDn2CenterVPos.X, fovDn2CenterVPos.Y, fovUp2CenterVPos.X, fovUp2CenterVPos.Y);
                // 하단 수평선1
                LineEquation equationDownH = new LineEquation(fovDn1CenterHPos.X, fovDn1CenterHPos.Y, fovDn2CenterHPos.X, fovDn2CenterHPos.Y);

                // Each corner pairs one H line with one V line: left H with center V, right V with
                // left H, center V with down H, and down H with right V.
                StaticPoint intersectLt = NativePattern.GetIntersectionPoint<StaticPoint>(equationLeftH, equationCenterV);
                StaticPoint intersectRt = NativePattern.GetIntersectionPoint<StaticPoint>(equationRightV, equationLeftH);

                StaticPoint intersectLb = NativePattern.GetIntersectionPoint<StaticPoint>(equationCenterV, equationDownH);
                StaticPoint intersectRb = NativePattern.GetIntersectionPoint<StaticPoint>(equationDownH, equationRightV);

                return new List<DoublePoint>(new DoublePoint[] { intersectLt, intersectRt, intersectLb, intersectRb });
            }
            catch (Exception err)
            {
                _Logger.FuncE(err.Message, "GetFixedMeasurePoints");
            }
            return null;
        }

        /// <summary>
        /// Returns before anything is drawn, so when it returns the crosses may not be shown yet
        /// and the stored points may not be cleared yet.
        /// </summary>
        public static void DrawFixedLinesAndIntersects(SubSysInfo subSysInfo, eDisplayType displayType)
        {
            try
            {
                // The drawing runs on the UI thread through the dispatcher, after this try has
                // ended, so it catches and logs its own exceptions.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The four views are taken in the fixed order Fov1 to Fov4, matching the
                        // corner order used below.
                        var fovUp1 = VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov1);
                        var fovUp2 = VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov2);
                        var fovDn1 = VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov3);
                        var fovDn2 = VisionRecipeManager.GetFovInfo(subSysInfo, eFovId.Fov4);

                        var fovUp1Recipe = VisionRecipeManager.GetFovRecipe(fovUp1);
                        var fovUp2Recipe = VisionRecipeManager.GetFovRecipe(fovUp2);
                        var fovDn1Recipe = VisionRecipeManager.GetFovRecipe(fovDn1);
                        var fovDn2Recipe = VisionRecipeManager.GetFovRecipe(fovDn2);

                        // The as-cast gives null for a device config of another type, and reading
                        // ImageSize from it then throws into the inner catch.
                        CamConfig camUp1Config = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovUp1Recipe.CamRecipe.CamId.ToString()) as CamConfig;
                        CamConfig camUp2Config = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovUp2Recipe.CamRecipe.CamId.ToString()) as CamConfig;
                        CamConfig camDn1Config = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovDn1Recipe.CamRecipe.CamId.ToString()) as CamConfig;
                        CamConfig camDn2Config = VisionEnv.AuroraEnv.DeviceManager.GetDeviceConfig(fovDn2Recipe.CamRecipe.CamId.ToString()) as CamConfig;

                        var displayUp1 = CameraDisplayManager.GetDisplay(fovUp1, displayType);
                        var displayUp2 = CameraDisplayManager.GetDisplay(fovUp2, displayType);
                        var displayDn1 = CameraDisplayManager.GetDisplay(fovDn1, displayType);
                        var displayDn2 = CameraDisplayManager.GetDisplay(fovDn2, displayType);

                        var fovUp1CenterHPos = LineFittingManager.GetLineCenterPoint(fovUp1, eLineDirection.H);
                        var fovUp1CenterVPos = LineFittingManager.GetLineCenterPoint(fovUp1, eLineDirection.V);

                        var fovUp2CenterHPos = LineFittingManager.GetLineCenterPoint(fovUp2, eLineDirection.H);
                        var fovUp2CenterVPos = LineFittingManager.GetLineCenterPoint(fovUp2, eLineDirection.V);

                        var fovDn1CenterHPos = LineFittingManager.GetLineCenterPoint(fovDn1, eLineDirection.H);
                        var fovDn1CenterVPos = LineFittingManager.GetLineCenterPoint(fovDn1, eLineDirection.V);

                        var fovDn2CenterHPos = LineFittingManager.GetLineCenterPoint(fovDn2, eLineDirection.H);
                        var fovDn2CenterVPos = LineFittingManager.GetLineCenterPoint(fovDn2, eLineDirection.V);

                        GetPixelPos(fovUp1, fovUp1CenterHPos, camUp1Config.ImageSize);
                        GetPixelPos(fovUp1, fovUp1CenterVPos, camUp1Config.ImageSize);

                        GetPixelPos(fovUp2, fovUp2CenterHPos, camUp1Config.ImageSize);
                        GetPixelPos(fovUp2, fovUp2CenterVPos, camUp1Config.ImageSize);

                        GetPixelPos(fovDn1, fovDn1CenterHPos, camUp1Config.ImageSize);
                        GetPixelPos(fovDn1, fovDn1CenterVPos, camUp1Config.ImageSize);

                        GetPixelPos(fovDn2, fovDn2CenterHPos, camUp1Config.ImageSize);
                        GetPixelPos(fovDn2, fovDn2CenterVPos, camUp1Config.ImageSize);

                        // 1. Pattern으로 Line - 대기 4개
                        // 좌측 수평선1
                        LineEquation equationLeftH = new LineEquation(fovUp2CenterHPos.X, fovUp2CenterHPos.Y, fovUp1CenterHPos.X, fovUp1CenterHPos.Y);
                        // 중간 수직선
                        LineEquation equationCenterV = new LineEquation(fovUp1CenterVPos.X, fovUp1CenterVPos.Y, fovDn1CenterVPos.X, fovDn1CenterVPos.Y);
                        // 우측 수직선
                        LineEquation equationRightV = new LineEquation(fovDn2CenterVPos.X, fovDn2CenterVPos.Y, fovUp2CenterVPos.X, fovUp2CenterVPos.Y);
                        // 하단 수평선1
                        LineEquation equationDownH = new LineEquation(fovDn1CenterHPos.X, fovDn1CenterHPos.Y, fovDn2CenterHPos.X, fovDn2CenterHPos.Y);

                        StaticPoint intersectLt = NativePattern.GetIntersectionPoint<StaticPoint>(equationLeftH, equationCenterV);
                        StaticPoint intersectRt = NativePattern.GetIntersectionPoint<StaticPoint>(equationRightV, equationLeftH);

                        StaticPoint intersectLb = NativePattern.GetIntersectionPoint<StaticPoint>(equationCenterV, equationDownH);
                        StaticPoint intersectRb = NativePattern.GetIntersectionPoint<StaticPoint>(equationDownH, equationRightV);

                        // Each corner is mapped into its own view and camera image size: left-top
                        // into Fov1, right-top into Fov2, left-bottom into Fov3, right-bottom into
                        // Fov4.
                        ImagePoint pixelPointLt = GetPixelPos(fovUp1, intersectLt, camUp1Config.ImageSize);
                        ImagePoint pixelPointRt = GetPixelPos(fovUp2, intersectRt, camUp2Config.ImageSize);

                        ImagePoint pixelPointLb = GetPixelPos(fovDn1, intersectLb, camDn1Config.ImageSize);
                        ImagePoint pixelPointRb = GetPixelPos(fovDn2, intersectRb, camDn2Config.ImageSize);

                        // 화면에 표시
                        displayUp1.AddCross(new Cross(pixelPointLt), eColor.Magenta);
                        displayUp2.AddCross(new Cross(pixelPointRt), eColor.Magenta);

                        displayDn1.AddCross(new Cross(pixelPointLb), eColor.Magenta);
                        displayDn2.AddCross(new Cross(pixelPointRb), eColor.Magenta);

                        // 좌표값 표시
                        int offsetY = -150;

                        var textListLt = new List<string>();                                                                        
                        textListLt.Add($"I({pixelPointLt.X:0.0}, {pixelPointLt.Y:0.0})");
                        // The material line uses ConvertMaterialPosition below, so it follows the
                        // current coordinate-unit setting.
                        textListLt.Add(ConvertMaterialPosition(intersectLt));                                                                                    
                        var positionLt = new ImagePoint(pixelPointLt.X, pixelPointLt.Y + offsetY);                                 
                        displayUp1.AddTextList(eColor.Magenta, positionLt, textListLt);


                        var textListRt = new List<string>();
                        textListRt.Add($"I({pixelPointRt.X:0.0}, {pixelPointRt.Y:0.0})");
                        textListRt.Add(ConvertMaterialPosition(intersectRt));                   
                        var positionRt = new ImagePoint(pixelPointRt.X, pixelPointRt.Y + offsetY);                                   
                        displayUp2.AddTextList(eColor.Magenta, positionRt, textListRt);


                        var textListLb = new List<string>();
                        textListLb.Add($"I({pixelPointLb.X:0.0}, {pixelPointLb.Y:0.0})");
                        textListLb.Add(ConvertMaterialPosition(intersectLb));                    
                        var positionLb = new ImagePoint(pixelPointLb.X, pixelPointLb.Y + offsetY);                                  
                        displayDn1.AddTextList(eColor.Magenta, positionLb, textListLb);


                        var textListRb = new List<string>();
                        textListRb.Add($"I({pixelPointRb.X:0.0}, {pixelPointRb.Y:0.0})");
                        textListRb.Add(ConvertMaterialPosition(intersectRb));                
                        var positionRb = new ImagePoint(pixelPointRb.X, pixelPointRb.Y + offsetY);                                  
                        displayDn2.AddTextList(eColor.Magenta, positionRb, textListRb);

                        // The points are cleared only after all four corners are drawn. If
                        // anything throws first, they stay stored and a later call sees them
                        // again.
                        LineFittingManager.ClearLineCenterPoints(subSysInfo);
                    }
                    catch (Exception err)
                    {
                        _Logger.FuncE(err.Message, "DrawFixedLinesAndIntersects");
                    }
                }));
            }
            catch (Exception err)
            {
                _Logger.FuncE(err.Message, "DrawFixedLinesAndIntersects");
            }
        }

        /// <summary>
        /// The calibration manager does the transform; only X and Y are copied into a new point.
        /// </summary>
        private static ImagePoint GetPixelPos(FovInfo fovInfo, StaticPoint staticPoint, Aurora.Api.DataType.ImageSize imageSize)
        {
            ImagePoint imagePoint = CalAdapter.Instance.CalManager.TransformToImagePoint(fovInfo, staticPoint, imageSize);
            return new ImagePoint(imagePoint.X, imagePoint.Y);
        }

        /// <summary>
        /// The intersection is read as millimeters. With the micrometer setting it is converted and
        /// shown with one decimal; otherwise it is shown with two decimals.
        /// </summary>
        public static string ConvertMaterialPosition(StaticPoint intersect)
        {
            if (VisionSettingManager.VisionSetting.CoordUnit == eCoordUnit.UM)
            {
                return $"S({MathUtil.ConvertUnitMilliToMicro(intersect.X):0.0}, {MathUtil.ConvertUnitMilliToMicro(intersect.Y):0.0})";
            }
            else
            {
                return $"S({intersect.X:0.00}, {intersect.Y:0.00})";
            }
        }

        /// <summary>
        /// Clips the line two ways, across the full image width (x = 0 to Width) and across the
        /// full height (y = 0 to Height), and returns the shorter segment. Example: y = x (A = 1, B
        /// = -1, C = 0) in a 1000 by 500 image gives (0,0)-(1000,1000) and (0,0)-(500,500), so the
        /// second segment is returned.
        /// </summary>
        private static Line<ImagePoint> GetMinLengthLine(LineEquation lineEquation, Aurora.Api.DataType.ImageSize imageSize)
        {
            var horizontalLine = new Line<ImagePoint>(new ImagePoint(0, lineEquation.GetY(0)), new ImagePoint(imageSize.Width, lineEquation.GetY(imageSize.Width)));
            var verticalLine = new Line<ImagePoint>(new ImagePoint(lineEquation.GetX(0), 0), new ImagePoint(lineEquation.GetX(imageSize.Height), imageSize.Height));

            if (horizontalLine.Length < verticalLine.Length)
                return horizontalLine;
            return verticalLine;
        }
    }
}
