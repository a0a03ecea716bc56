using System;
using System.Collections.Generic;
using System.Drawing;

namespace VisionCommon
{
    /// <summary>
    /// One pattern of the vision engine, as PatternAgentBase drives it.
    /// </summary>
    public interface IPatternFinder : IDisposable
    {
        ROI GetFindROI();
        int SetFindROI(ROI findRoi);
        IRunParam GetRunParam();
        int SetRunParam(IRunParam runParam);
        PatternResult GetNotFoundPatternResult();
        int Save();
        int Remove();
        Bitmap GetThumbnail();
    }

    public interface IPatternTrain
    {
        int Train(ITrainParam trainParam);
        ITrainParam GetTrainParam();
    }

    /// <summary>
    /// A pattern built from the results of its member patterns.
    /// </summary>
    public interface IPatternBlock
    {
        IEnumerable<int> GetPatternBlockIds();
        PatternResult Find(List<PatternResult> patternResults);
        Bitmap GetThumbnail(List<ROI> findRois);
    }

    public interface ITrainParam
    {
    }

    public interface IRunParam
    {
    }
}
