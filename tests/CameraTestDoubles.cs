using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using Aurora.Api;
using Aurora.Api.DataType;

namespace VisionCommon.Tests
{
    /// <summary>
    /// The caller's parts for the camera, pattern and sub-sequence tests: a camera driver, a
    /// display and an image-processing environment, each answering from its input.
    /// </summary>
    public class TestCamera : CameraBase
    {
        /// <summary>
        /// Holds the last value passed to SetExposure and starts at 0. It is not kept within the 0
        /// to 1000 range that GetMinExposure and GetMaxExposure report.
        /// </summary>
        private double _exposure;

        public TestCamera(string deviceId, CamConfig camConfig) : base(deviceId)
        {
            LOG = new Logger(deviceId);
            // The tests rely on later edits to the config they passed in reaching the camera, for
            // example the rotation-change test that edits ratio and rotation after construction.
            CamConfig = camConfig;
        }

        /// <summary>
        /// Calls the protected check directly. Per CameraTests, each call publishes
        /// UPDATE_GRAB_IMAGE_BUFFER only when the ratio or rotation has changed since the previous
        /// call.
        /// </summary>
        public void CheckRotationChanged() => CheckImageBufferRotationChanged();
        /// <summary>
        /// Writes the base's protected flying buffer and index. A non-null array turns flying on
        /// and null turns it off, so IsFlyingRunning follows the array passed here.
        /// </summary>
        public void SetFlying(object[] images, int idx) { _ProcImages = images; _FlyingIdx = idx; _IsFlyingRunning = images != null; }

        public override bool IsConnected() => true;
        public override object CloneImageBuffer() => null;
        public override ICameraDisplay GetDisplay() => null;
        public override void SetDisplay(ICameraDisplay d) { }
        public override object GetImageFromDisplay(ICameraDisplay d) => null;
        public override int GetGain() => 0;
        public override int SetGain(int g) => 0;
        public override double GetExposure() => _exposure;
        public override double GetMinExposure() => 0;
        public override double GetMaxExposure() => 1000;
        public override int SetExposure(double ms) { _exposure = ms; return 0; }
        /// <summary>
        /// Writes into CamConfig, so a later GetCropRoi sees the new rotation through whichever
        /// IIpEnvironment is installed.
        /// </summary>
        public override int ResetFlipAndRotation(FlipAndRotation f) { CamConfig.FlipAndRotation = f; return 0; }
        public override ImageSize GetImageSize() => CamConfig.ImageSize;
        public override int GetGrabImageFromBuffer(ICameraDisplay d, ref object i) => GrabSync(d, ref i);
        /// <summary>
        /// Returns the device id as the image, so a test can tell which camera produced a grab.
        /// GetGrabImageFromBuffer goes through this same path.
        /// </summary>
        public override int GrabSync(ICameraDisplay d, ref object i) { i = DeviceId; return 0; }
        /// <summary>
        /// Only toggles the base live flag through LiveOn and LiveOff. The display is not used, so
        /// tests pass null.
        /// </summary>
        public override void StartLive(ICameraDisplay d) => LiveOn();
        public override void StopLive() => LiveOff();
        public override int VerifyChildImage(ICameraDisplay d, ref object i) => 0;
        public override int StartFlying(FovInfo f, object param = null) => 0;
        public override int StopFlying(object param = null) => 0;
    }

    public class TestDisplay : ICameraDisplay
    {
        /// <summary>
        /// Entries are kept in call order, for example "Fit 2000x1000", then "Clear ALL", then
        /// "Set".
        /// </summary>
        public List<string> Calls { get; } = new List<string>();
        public object Image { get; private set; }

        /// <summary>
        /// GetDisplayFovInfo returns this unchanged, so it stays null until a test assigns it.
        /// </summary>
        public FovInfo FovInfo;
        public FovInfo GetDisplayFovInfo() => FovInfo;
        public int FitImage(ImageSize imageSize) { Calls.Add($"Fit {imageSize.Width}x{imageSize.Height}"); return 0; }
        public int ClearMeasureGraphics(eGraphicToClear graphicToClear) { Calls.Add($"Clear {graphicToClear}"); return 0; }
        /// <summary>
        /// Keeps the last image set, so a test can compare it with the image the caller got back.
        /// </summary>
        public int SetImage(object image) { Image = image; Calls.Add("Set"); return 0; }
        public int AddCross(Cross cross, eColor color) => 0;
        public int AddTextList(eColor color, ImagePoint position, List<string> textList) => 0;
    }

    /// <summary>
    /// An "image" is the file's text; a crop appends the ROI. A 90/270 rotation makes the height the
    /// longer side; a flip or rotation other than None counts as enabled.
    /// </summary>
    public class TestIpEnvironment : IIpEnvironment
    {
        /// <summary>
        /// The config is ignored. File.ReadAllText throws FileNotFoundException for a missing path.
        /// </summary>
        public object LoadImage(string filePath, CamConfig camConfig) => File.ReadAllText(filePath);
        /// <summary>
        /// For example, image "A" and a ROI centred at (1000,500) with size 1000x800 give
        /// "A|1000,500 1000x800", so a test can read the crop off the string.
        /// </summary>
        public object CropImage(object image, ROI r) => $"{image}|{r.CenterX},{r.CenterY} {r.Width}x{r.Height}";
        public bool IsFlipEnabled(CamConfig c) => c.FlipAndRotation.ImageFlip != eImageFlip.None;
        public bool IsRotationEnabled(CamConfig c) => c.FlipAndRotation.ImageRotation != eImageRotation.None;
        public bool IsHeightLongerThanWidth(CamConfig c) =>
            c.FlipAndRotation.ImageRotation == eImageRotation.Rotate90 || c.FlipAndRotation.ImageRotation == eImageRotation.Rotate270;

        /// <summary>
        /// Members the tests do not model throw NotSupportedException, so library code that reaches
        /// one makes the test fail instead of getting a made-up value.
        /// </summary>
        public void ClearImage(object i) => throw new NotSupportedException();
        public int FreeImage(object i) => throw new NotSupportedException();
        public int SaveImage(string path, object i) => throw new NotSupportedException();
        public object LoadImage(string path) => throw new NotSupportedException();
        public ImageSize GetImageSize(object i) => throw new NotSupportedException();
        public ImagePoint GetImageCenter(object i) => throw new NotSupportedException();
        public bool ImageSizeEquals(ImageSize a, ImageSize b) => throw new NotSupportedException();
        public int GetSharpnessWithCropRoi(object i, Rect r) => throw new NotSupportedException();
        public int GetSharpnessWithCropRoi(object i, ROI r) => throw new NotSupportedException();
        public int SaveScreenShot(string path, List<FovInfo> f, eDisplayType t, object i = null) => throw new NotSupportedException();
    }

    public static class StaticState
    {
        /// <summary>
        /// Console.Out is process-wide, so for the duration of the action every Console write lands
        /// in the StringWriter.
        /// </summary>
        public static string CaptureConsole(Action action)
        {
            var original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            // The finally block puts the original writer back even when the action throws, so
            // later tests still write to the real console.
            try { action(); }
            finally { Console.SetOut(original); }
            return writer.ToString();
        }

        /// <summary>
        /// Sets a private static field of a library type, to start a test from a clean registry.
        /// </summary>
        public static void Set(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }
}
