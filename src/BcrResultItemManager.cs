/*
 * Builds one flat barcode row from a pattern result. The position comes from the first result, and
 * the code comes from that same first entry read as a CodeResult. When nothing usable is found, it
 * falls back to a NotFound row that carries only the timestamp.
 */
using Aurora.Api;
using Aurora.Api.DataType;
using System;

namespace VisionCommon
{
    public class BcrResultItem
    {
        public string Time { get; set; }
        public string Code { get; set; }

        public double IX { get; set; }
        public double IY { get; set; }

        public double SX { get; set; }
        public double SY { get; set; }

        public string Status { get; set; }
    }

    public class BcrResultItemManager : ItemManagerBase
    {
        static readonly Logger _Logger = new Logger("BcrResultItemManager");

        private static readonly object _Lock = new object();

        public static BcrResultItem GetBcrResultItem(SubSysInfo subSysInfo, PatternResult patternResult)
        {
            string time = ItemManagerBase.GetTimeStamp(subSysInfo, patternResult);

            try
            {
                // Only one caller at a time reads a pattern result through this method.
                lock (_Lock)
                {
                    // These stay zero when Results is empty; in that case neither loop runs and
                    // the NotFound row below is returned.
                    double imagePosX = 0;
                    double imagePosY = 0;
                    double realPosX = 0;
                    double realPosY = 0;

                    foreach (BaseResult baseResult in patternResult.Results)
                    {
                        imagePosX = baseResult.ImagePosition.X;
                        imagePosY = baseResult.ImagePosition.Y;
                        realPosX = baseResult.MaterialPosition.X;
                        realPosY = baseResult.MaterialPosition.Y;
                        break;
                    }

                    // The typed foreach casts each element to CodeResult and returns on the first
                    // one. If the first element is of another type, the cast throws, is logged,
                    // and the NotFound row is returned.
                    foreach (CodeResult codeResult in patternResult.Results)
                    {
                        // Only SX and SY pass through the unit converter; IX and IY are copied as
                        // they are.
                        return new BcrResultItem() { Time = time, Code = codeResult.Code, IX = imagePosX, IY = imagePosY, SX = CoordUnitValueConverter.GetCoordUnitValue(realPosX), SY = CoordUnitValueConverter.GetCoordUnitValue(realPosY), Status = patternResult.Status.ToString() };
                    }
                }
            }
            catch (Exception err)
            {
                _Logger.FuncE(err.Message, "GetBcrResultItem");
            }

            return new BcrResultItem() { Time = time, Status = eFoundStatus.NotFound.ToString() };
        }
    }
}
