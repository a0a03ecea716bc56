/*
 * Keeps a table of pattern finders keyed by PatternInfo for one field of view and runs image
 * searches, training, ROI and parameter edits, and file operations through it. Each query and edit
 * calls the abstract GetPatterns afresh, so the subclass decides which dictionary is used, while
 * Dispose and the thumbnail methods work on _patterns directly. Entries form groups: a FOV prefix,
 * a pattern id and a sub id, where the sub id PatternConstants.MAIN_PATTERN_INDEX marks the main
 * entry. Find tries a group's entries in sub id order and keeps the first FoundOK result. Pattern
 * blocks combine the results of their member patterns. Save writes the PatternInfo as JSON and
 * then the finder's own data.
 */
using Aurora.Api;
using Aurora.Api.DataType;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace VisionCommon
{
    public abstract class PatternAgentBase:IDisposable
    {
        protected object _lockObj = new object();

        protected Logger _logger;
        protected FovInfo _fovInfo;
        protected eCamId _camId;

        /// <summary>
        /// Finders stored here may be null, because LoadPatterns stores whatever CreatePattern
        /// returns; lookups such as GetPattern, Save and GetThumbnail therefore check for null.
        /// </summary>
        protected Dictionary<PatternInfo, IPatternFinder> _patterns = new Dictionary<PatternInfo, IPatternFinder>();

        public PatternAgentBase(FovInfo fovInfo)
        {
            _fovInfo = fovInfo;

            CamRecipe camRecipe = VisionRecipeManager.GetCamRecipe(fovInfo);

            _camId = camRecipe.CamId;

            // When the UseCamPattern setting is on, each FOV gets its own log named "PA_" plus the
            // FOV key; otherwise the log is named by camera id, so every FOV on one camera writes
            // to one log.
            if (VisionSettingManager.VisionSetting.UseCamPattern)
            {
                _logger = new Logger("PA_" + fovInfo.GetKey());
            }
            else
            {
                _logger = new Logger(string.Format("PA_{0}", _camId));
            }

        }

        /// <summary>
        /// Called on every lookup rather than cached, so edits made through the returned dictionary
        /// are seen at once by every other method here.
        /// </summary>
        public abstract Dictionary<PatternInfo, IPatternFinder> GetPatterns();

        public List<PatternInfo> GetMainPatterns(PatternInfo patternInfo)
        {
            string fovIdxPrefix = patternInfo.GetPrefix();

            return GetMainPatterns(fovIdxPrefix);
        }

        public List<PatternInfo> GetMainPatterns(PatternInfo patternInfo, ePatternType patternType)
        {
            string fovIdxPrefix = patternInfo.GetPrefix();

            return GetMainPatterns(fovIdxPrefix, patternType);
        }

        /// <summary>
        /// Keeps only the keys that report IsMainPattern for the prefix and sorts them by their
        /// full id string, so the order is stable from one call to the next.
        /// </summary>
        public List<PatternInfo> GetMainPatterns(string fovIdxPrefix)
        {
            return GetPatterns()
                .Where(pi => pi.Key.IsMainPattern(fovIdxPrefix))
                .Select(pi => pi.Key)
                .OrderBy(pi => pi.GetFullId()).ToList();
        }

        public List<PatternInfo> GetMainPatterns(string fovIdxPrefix, ePatternType patternType)
        {
            return GetPatterns()
                .Where(pi => pi.Key.IsMainPattern(fovIdxPrefix))
                .Where(pi => pi.Key.PatternType == patternType)
                .Select(pi => pi.Key)
                .OrderBy(pi => pi.GetFullId()).ToList();
        }

        public abstract List<PatternInfo> GetMainPatterns(SubSysInfo subSysInfo, eFovId fovId);

        public abstract List<PatternInfo> GetMainPatterns(FovInfo fovInfo);

        public PatternInfo GetMainPatternInfo(PatternInfo subPatternInfo)
        {
            PatternIndex subPatternIndex = subPatternInfo.GetPatternIndex();

            return GetMainPatternInfo(subPatternIndex);
        }

        /// <summary>
        /// The index is cloned first so that the caller's sub index keeps its sub id; only the copy
        /// is switched to the main sub id. Returns null when the group has no main entry.
        /// </summary>
        public PatternInfo GetMainPatternInfo(PatternIndex subPatternIndex)
        {
            PatternIndex mainPatternIndex = subPatternIndex.Clone() as PatternIndex;

            mainPatternIndex.PatternSubId = PatternConstants.MAIN_PATTERN_INDEX;

            return GetPatternInfo(mainPatternIndex);
        }

        public bool HasSubPattern(PatternInfo patternInfo)
        {
            var subPatternInfoList = GetSubPatterns(patternInfo);

            return subPatternInfoList?.Count > 0;

        }

        public List<PatternInfo> GetSubPatterns(PatternInfo patternInfo)
        {
            string patternIdPrefix = patternInfo.GetPatternIdPrefix();

            return GetSubPatterns(patternIdPrefix);
        }

        /// <summary>
        /// The result is never null because ToList always builds a list, and it is empty when no
        /// key reports IsSubPattern for the prefix.
        /// </summary>
        public List<PatternInfo> GetSubPatterns(string patternIdPrefix)
        {
            return GetPatterns()
              .Where(pi => pi.Key.IsSubPattern(patternIdPrefix))
              .Select(pi => pi.Key)
              .OrderBy(pi => pi.GetFullId()).ToList();
        }

        /// <summary>
        /// Collects every entry in the group, meaning the same FOV prefix and the same pattern id
        /// including the main entry, ordered by sub id. Find, FindMulti and FindPatternBlock rely
        /// on this order. For example, pattern id 3 with sub ids 0, 1 and 2 is tried as 0, 1, 2.
        /// </summary>
        public List<PatternInfo> GetMainSubPatterns(PatternInfo patternInfo)
        {
            string fovIdxPrefix = patternInfo.GetPrefix();

            return GetPatterns()
              .Where(pi => pi.Key.GetFullId().StartsWith(fovIdxPrefix))
              .Where(pi => pi.Key.GetPatternId() == patternInfo.GetPatternId())
              .Select(pi => pi.Key)
              .OrderBy(pi => pi.GetPatternSubId()).ToList();
        }

        public List<PatternInfo> GetAllPatternsForFov(PatternInfo patternInfo)
        {
            string fovIdxPrefix = patternInfo.GetPrefix();

            return GetAllPatternsForFov(fovIdxPrefix);
        }

        /// <summary>
        /// Sorted by pattern id and then by sub id, so all entries of one pattern are listed next
        /// to each other.
        /// </summary>
        public List<PatternInfo> GetAllPatternsForFov(string fovIdxPrefix)
        {

            return GetPatterns()
              .Where(pi => pi.Key.GetFullId().StartsWith(fovIdxPrefix))
              .Select(pi => pi.Key)
              .OrderBy(pi => pi.GetPatternId()).ThenBy(pi => pi.GetPatternSubId()).ToList();
        }

        /// <summary>
        /// Returns the pattern ids of the fixture-type main patterns in the same FOV, leaving out
        /// the given pattern itself, which is matched by its pattern id prefix.
        /// </summary>
        public List<int> GetFixturePatternIndexListForFov(PatternInfo patternInfo)
        {
            return GetMainPatterns(patternInfo)
                .Where(pi => PatternConstants.IsFixturePatternType(pi.PatternType))
                .Where(pi => pi.GetPatternIdPrefix() != patternInfo.GetPatternIdPrefix())
                .Select(pi => pi.GetPatternId()).ToList();
        }

        public bool IsPatternExist(FovInfo fovInfo, int patternId)
        {
            PatternInfo patternInfo = GetPatternInfo(fovInfo, patternId);

            return (patternInfo != null);
        }

        public bool IsPatternExist(PatternIndex patternIndex)
        {
            PatternInfo patternInfo = GetPatternInfo(patternIndex);

            return (patternInfo != null);
        }

        /// <summary>
        /// Linear scan that compares full id strings and returns the first matching key. Any
        /// exception is logged and turned into a null result, the same result as no match.
        /// </summary>
        public PatternInfo GetPatternInfo(PatternIndex patternIndex)
        {
            try
            {
                List<KeyValuePair<PatternInfo, IPatternFinder>> matches =
                    GetPatterns().Where(pi => pi.Key.GetFullId().Equals(patternIndex.GetFullId())).ToList();

                if (matches.Count > 0)
                {
                    return matches[0].Key;
                }
            }
            catch (Exception e)
            {
                _logger.E(e.Message, "GetPatternInfo");
            }

            return null;
        }

        public abstract PatternInfo GetPatternInfo(FovInfo fovInfo, int patternId);
        public abstract string GetPatternInfoPath();
        public abstract int LoadPatterns();


        /// <summary>
        /// Returns null both when the key is absent and when the stored finder is null, so callers
        /// cannot tell these two cases apart.
        /// </summary>
        public IPatternFinder GetPattern(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                return GetPatterns()[patternInfo];
            }

            return null;
        }

        public IPatternFinder GetPattern(PatternIndex patternIndex)
        {
            var patternInfo = GetPatternInfo(patternIndex);

            if (patternInfo != null)
            {
                return GetPattern(patternInfo);
            }

            return null;
        }

        /// <summary>
        /// The old finder is disposed before the new one is built. The entry is replaced only when
        /// CreatePattern returns a finder; otherwise the method returns -14000.
        /// </summary>
        public int ReloadPattern(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                GetPatterns()[patternInfo]?.Dispose();
            }

            IPatternFinder patternFinder = CreatePattern(patternInfo);

            if (patternFinder != null)
            {
                GetPatterns()[patternInfo] = patternFinder;

                return 0;
            }

            return -14000;
        }

        /// <summary>
        /// Disposes each non-null finder and then empties the given dictionary. Always returns 0.
        /// </summary>
        public int ClearPatterns(Dictionary<PatternInfo, IPatternFinder> patterns)
        {
            foreach (var pair in patterns)
            {
                pair.Value?.Dispose();
            }

            patterns.Clear();

            return 0;
        }

        public int MovePattern(PatternInfo sourcePatternInfo, PatternInfo dstPatternInfo)
        {
            return MovePattern(sourcePatternInfo.GetPatternIndex(), dstPatternInfo.GetPatternIndex());
        }

        /// <summary>
        /// The source is removed only after the copy returns 0. Remove also returns 0 when the
        /// source does not exist, so a copy that succeeded followed by a missing source still
        /// counts as success.
        /// </summary>
        public int MovePattern(PatternIndex sourcePatternIndex, PatternIndex dstPatternIndex)
        {
            if (CopyPattern(sourcePatternIndex, dstPatternIndex) != 0)
            {
                _logger.FuncE("CopyPattern error", "MovePattern");
                return -1000000;
            }

            return Remove(sourcePatternIndex);
        }

        public int CopyPattern(PatternInfo sourcePatternInfo, PatternInfo dstPatternInfo)
        {
            return CopyPattern(sourcePatternInfo.GetPatternIndex(), dstPatternInfo.GetPatternIndex());
        }

        public abstract int CopyPattern(PatternIndex sourcePatternIndex, PatternIndex dstPatternIndex);

        /// <summary>
        /// Copies only the top-level files and no subdirectories. File.Copy does not overwrite, so
        /// a file that already exists at the destination throws. The exception is caught and the
        /// method returns -1000000, and any files copied before that point stay in place.
        /// </summary>
        public int CopyPatternFiles(string oldPatternPath, string newPatternPath)
        {

            try
            {
                if (!Directory.Exists(newPatternPath))
                {
                    Directory.CreateDirectory(newPatternPath);
                }

                string[] filePaths = Directory.GetFiles(oldPatternPath, "*", SearchOption.TopDirectoryOnly);

                for (int i = 0; i < filePaths.Length; i++)
                {
                    string srcFilePath = filePaths[i];
                    string dstFilePath = Path.Combine(newPatternPath, Path.GetFileName(srcFilePath));

                    File.Copy(srcFilePath, dstFilePath);

                    _logger.I(srcFilePath + " -> " + dstFilePath, "CopyPatternFiles");
                }
            }
            catch (Exception e)
            {
                _logger.E(e.Message, "CopyPatternFiles");
                return -1000000;
            }

            return 0;
        }

        /// <summary>
        /// Reads the PatternInfo list from files under GetPatternInfoPath and builds a finder for
        /// each one. Assigning through the indexer lets a repeated key overwrite the earlier entry.
        /// The method returns 0 even when some finders come back null.
        /// </summary>
        public int LoadPatterns(Dictionary<PatternInfo, IPatternFinder> patterns)
        {
            string patternInfoPath = GetPatternInfoPath();

            List<PatternInfo> patternInfoList = GetPatternInfoListFromFiles(patternInfoPath);

            foreach (var patternInfo in patternInfoList)
            {
                patterns[patternInfo] = CreatePattern(patternInfo);
            }

            return 0;
        }

        /// <summary>
        /// The finder is marked dirty before training. The stored finder must be both a PatternBase
        /// and an IPatternTrain, or the casts throw.
        /// </summary>
        public int Train(PatternInfo patternInfo, ITrainParam trainParam)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                ((PatternBase)GetPatterns()[patternInfo]).SetDirty();

                return ((IPatternTrain)GetPatterns()[patternInfo]).Train(trainParam);
            }

            return -14000;
        }

        /// <summary>
        /// The is check lets finders that cannot be trained return null instead of throwing.
        /// </summary>
        public ITrainParam GetTrainParam(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                if (GetPatterns()[patternInfo] is IPatternTrain)
                {
                    return (GetPatterns()[patternInfo] as IPatternTrain).GetTrainParam();
                }
            }

            return null;
        }

        public ROI GetFindROI(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                return GetPatterns()[patternInfo].GetFindROI();
            }

            return null;
        }

        /// <summary>
        /// Marks the finder dirty and returns the finder's own result code. Returns -1000000 when
        /// the key is missing.
        /// </summary>
        public int SetFindROI(PatternInfo patternInfo, ROI findRoi)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                ((PatternBase)GetPatterns()[patternInfo]).SetDirty();
                return GetPatterns()[patternInfo].SetFindROI(findRoi);
            }

            return -1000000;
        }

        public IRunParam GetRunParam(PatternInfo patternInfo)
        {
            GetPatterns();

            if (GetPatterns().ContainsKey(patternInfo))
            {
                return GetPatterns()[patternInfo].GetRunParam();
            }

            return null;
        }

        public int SetRunParam(PatternInfo patternInfo, IRunParam runParam)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                ((PatternBase)GetPatterns()[patternInfo]).SetDirty();
                return GetPatterns()[patternInfo].SetRunParam(runParam);
            }

            return -1000000;
        }

        /// <summary>
        /// Searches each activated entry of the group except the main entry, sorts the results by
        /// sub id, and puts a summary result at index 0. The summary uses a clone of the master
        /// index and has an empty Results list. It stays FoundOK unless a sub result is NotFound.
        /// For example, sub 1 FoundOK and sub 2 NotFound give [NotFound summary, sub1, sub2]. Other
        /// statuses such as ForceOK leave the summary at FoundOK.
        /// </summary>
        public List<PatternResult> FindMulti(PatternInfo masterPatternInfo, object image, ICameraDisplay cameraDisplay, FixtureResult fixtureResult = null)
        {
            List<PatternInfo> mainSubPatterns = GetMainSubPatterns(masterPatternInfo);

            List<PatternResult> subPatternResults = new List<PatternResult>();

            foreach (var subPatternInfo in mainSubPatterns)
            {
                if (subPatternInfo.IsActivated)
                {
                    if (!PatternConstants.IsMainPattern(subPatternInfo.PatternIndex))
                    {
                        // TACt : Sub Pattern Image 별 반복
                        var subPatternResult = FindPattern(subPatternInfo, image, cameraDisplay, fixtureResult);

                        subPatternResults.Add(subPatternResult);
                    }
                }
            }

            // The results are sorted again by the PatternSubId of each result, so the output order
            // follows the indexes the finders report.
            var sortedResults = subPatternResults.OrderBy(result => result.PatternIndex.PatternSubId).ToList();

            var patternResult = new PatternResult()
            {
                PatternIndex = masterPatternInfo.GetPatternIndex().Clone() as PatternIndex,
                Status = eFoundStatus.FoundOK,
                Results = new List<BaseResult>()
            };
            foreach (var result in sortedResults)
            {
                if (result.Status == eFoundStatus.NotFound)
                {
                    patternResult.Status = eFoundStatus.NotFound;
                    break;
                }
            }

            sortedResults.Insert(0, patternResult);

            return sortedResults;
        }


        /// <summary>
        /// Block types are passed to FindPatternBlock. For other types the group is tried in sub id
        /// order and the search stops at the first FoundOK result. When nothing is found, the
        /// result of the last entry tried is returned, and an empty group returns a new, default
        /// PatternResult.
        /// </summary>
        public PatternResult Find(PatternInfo patternInfo, object image, ICameraDisplay cameraDisplay, FixtureResult fixtureResult = null)
        {
            if (PatternConstants.IsPatternBlock(patternInfo.PatternType))
            {
                return FindPatternBlock(patternInfo, image, cameraDisplay, fixtureResult);
            }

            List<PatternInfo> mainSubPatterns = GetMainSubPatterns(patternInfo);

            PatternResult ret = new PatternResult();

            foreach (var subPatternInfo in mainSubPatterns)
            {
                // TACt : Sub Pattern Image 별 반복
                ret = FindPattern(subPatternInfo, image, cameraDisplay, fixtureResult);
                // Stopping here means later sub patterns are searched only when the earlier ones
                // fail.
                if (ret.Status == eFoundStatus.FoundOK)
                {
                    break;
                }
            }

            return ret;
        }

        // cameraDisplay.DisplayedFovInfo != fovInfo 때문에 fixtureResult를 파라미터로 넘김
        public abstract PatternResult FindPattern(PatternInfo patternInfo, object image, ICameraDisplay cameraDisplay, FixtureResult fixtureResult);

        public abstract void Draw(PatternInfo patternInfo, PatternResult patternResult, ICameraDisplay cameraDisplay, bool isFixturePattern = false);

        // cameraDisplay.DisplayedFovInfo != fovInfo 때문에 fixtureResult를 파라미터로 넘김
        public ROI GetFixtureROI(PatternInfo patternInfo, FixtureResult fixtureResult)
        {
            // With a fixture result, the stored find ROI is moved by the fixture result through
            // Fixture.GetFixtureROI, and both ROIs are logged. Without one, the stored ROI is used
            // unchanged.
            if (fixtureResult != null)
            {
                ROI curFindRoi = GetFindROI(patternInfo); //VisionRecipe에 저장된 FindRoi
                ROI fixtureRoi = Fixture.GetFixtureROI(patternInfo.PatternType, curFindRoi, fixtureResult, true);

                _logger.I(string.Format("curFindRoi : {0}", curFindRoi), "GetFixtureROI");
                _logger.I(string.Format("fixtureRoi : {0}", fixtureRoi), "GetFixtureROI");

                return fixtureRoi;
            }
            else
            {
                return GetFindROI(patternInfo);
            }
        }

        /// <summary>
        /// Tries each variant of the block group in sub id order and stops at the first FoundOK. A
        /// null finder gives an empty result, and an inactive variant gives the finder's not-found
        /// result. Otherwise each member id is searched with the same first-FoundOK rule. The
        /// member results go to the block's Find, and the member tact times are added up. For
        /// example, members 5 and 7 taking 12 ms and 8 ms give a TactTimeInMilliSec of 20.
        /// </summary>
        public PatternResult FindPatternBlock(PatternInfo patternInfo, object image, ICameraDisplay cameraDisplay, FixtureResult fixtureResult = null)
        {
            PatternResult ret = new PatternResult();

            List<PatternInfo> mainSubPatterns = GetMainSubPatterns(patternInfo);

            foreach (var subPatternInfo in mainSubPatterns)
            {
                // The indexer throws if a key in the group is missing from GetPatterns. The keys
                // come from the same dictionary, so they normally match.
                IPatternFinder patternFinder = GetPatterns()[subPatternInfo];

                // LoadPatterns keeps a finder that failed to load as null; that entry is not found.
                if (patternFinder == null)
                {
                    ret = new PatternResult();
                }
                else if (!subPatternInfo.IsActivated)
                {
                    _logger.I(string.Format("{0} : NOT activated", subPatternInfo), "FindPatternBlock");
                    ret = patternFinder.GetNotFoundPatternResult();
                }
                else
                {
                    IPatternBlock patternBlock = patternFinder as IPatternBlock;

                    List<PatternResult> memberResults = new List<PatternResult>();

                    double totalTactTimeInMilliSec = 0;

                    foreach (int patternId in patternBlock.GetPatternBlockIds())
                    {
                        // The member index is cloned from the block's own index, so it keeps the
                        // block's FOV and sub id and only the pattern id changes.
                        // GetMainSubPatterns then spans every variant of that member.
                        PatternIndex memberIndex = patternInfo.GetPatternIndex().Clone() as PatternIndex;

                        memberIndex.PatternId = patternId;

                        PatternInfo memberInfo = GetPatternInfo(memberIndex);

                        // A member id with no pattern has nothing to search, so it stays not found.
                        List<PatternInfo> memberPatterns = memberInfo == null ? new List<PatternInfo>() : GetMainSubPatterns(memberInfo);

                        PatternResult memberResult = new PatternResult();

                        foreach (var memberPatternInfo in memberPatterns)
                        {
                            memberResult = FindPattern(memberPatternInfo, image, cameraDisplay, fixtureResult);

                            if (memberResult.Status == eFoundStatus.FoundOK)
                            {
                                break;
                            }
                        }

                        memberResults.Add(memberResult);

                        // The block's final tact time is the total of the member searches, and it
                        // replaces whatever patternBlock.Find reported.
                        totalTactTimeInMilliSec += memberResult.TactTimeInMilliSec;
                    }

                    ret = patternBlock.Find(memberResults);

                    ret.TactTimeInMilliSec = totalTactTimeInMilliSec;
                }

                if (ret.Status == eFoundStatus.FoundOK)
                {
                    foreach (var result in ret.Results)
                    {
                        _logger.I(string.Format("{0} : {1} : {2}", subPatternInfo, ret.Status, result), "FindPatternBlock");
                    }

                    break;
                }

                _logger.I(string.Format("{0} : {1}", subPatternInfo, ret.Status), "FindPatternBlock");
            }

            // Stamps the block's own type, name and index onto whatever result was kept, including
            // the empty result returned when the group is empty.
            SetPatternParams(patternInfo, ret);

            return ret;
        }

        /// <summary>
        /// Overload that takes only an ROI; it picks the block or single-pattern search by the
        /// pattern type.
        /// </summary>
        public PatternResult Find(PatternInfo patternInfo, object image, ROI findRoi = null)
        {
            if (PatternConstants.IsPatternBlock(patternInfo.PatternType))
            {
                return FindPatternBlock(patternInfo, image, findRoi);
            }
            else
            {
                return FindPattern(patternInfo, image, findRoi);
            }
        }

        public abstract PatternResult FindPattern(PatternInfo patternInfo, object image, ROI findRoi = null);

        public abstract PatternResult FindPatternBlock(PatternInfo patternInfo, object image, ROI findRoi = null);

        /// <summary>
        /// The index is cloned so that later changes to the result do not change the PatternInfo's
        /// index.
        /// </summary>
        public void SetPatternParams(PatternInfo patternInfo, PatternResult patternResult)
        {
            patternResult.PatternType = patternInfo.PatternType;
            patternResult.PatternName = patternInfo.PatternName;
            patternResult.PatternIndex = patternInfo.GetPatternIndex().Clone() as PatternIndex;
        }

        /// <summary>
        /// Refreshes the stored key, writes the PatternInfo JSON, and then saves the finder. The
        /// JSON is written before the finder is checked for null, so a null finder still leaves an
        /// updated info file and returns -14000. A missing key also returns -14000.
        /// </summary>
        public int Save(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                // _patterns ReplaceKey
                ReplacePatternInfo(patternInfo);

                // patternInfo file
                string path = PatternConstants.GetSubPatternInfoFilePath(patternInfo);

                SavePatternInfoToFile(patternInfo, path);

                // pattern file 
                var patternFinder = GetPatterns()[patternInfo];

                if (patternFinder != null)
                {
                    return patternFinder.Save();
                }
            }

            return -14000;
        }

        // sheetid, sheetImageid Key 가 생성 되므로 ReplaceKey 수행
        public void ReplacePatternInfo(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                var patternFinder = GetPatterns()[patternInfo];
                GetPatterns().Remove(patternInfo);
                GetPatterns().Add(patternInfo, patternFinder);
            }
        }

        /// <summary>
        /// A key that already exists is rejected with -1000000 and is not overwritten. A null
        /// finder from CreatePattern returns -14000 and leaves the table unchanged.
        /// </summary>
        public int Create(PatternInfo patternInfo)
        {
            if (GetPatterns().ContainsKey(patternInfo))
            {
                _logger.I(string.Format("Already exist : {0}", patternInfo), "Create");

                return -1000000;
            }

            IPatternFinder patternFinder = CreatePattern(patternInfo);
            if (patternFinder != null)
            {
                GetPatterns()[patternInfo] = patternFinder;

                return 0;
            }

            return -14000;
        }

        public abstract IPatternFinder CreatePattern(PatternInfo patternInfo);

        /// <summary>
        /// A missing pattern is logged and counts as success (0). MovePattern depends on this after
        /// a copy.
        /// </summary>
        public int Remove(PatternIndex patternIndex)
        {
            if (!IsPatternExist(patternIndex))
            {
                _logger.I(string.Format("Pattern does NOT exist : {0}", patternIndex), "Remove");
                return 0;
            }
            return Remove(GetPatternInfo(patternIndex));
        }

        /// <summary>
        /// The finder's Remove runs first and the entry is dropped next. The pattern directory is
        /// deleted last, and only when nothing is left in it. A null or unknown PatternInfo returns
        /// -14000.
        /// </summary>
        public int Remove(PatternInfo patternInfo)
        {
            if (patternInfo != null && GetPatterns().ContainsKey(patternInfo))
            {
                // pattern file
                GetPatterns()[patternInfo].Remove();

                // patterns
                GetPatterns().Remove(patternInfo);

                // pattern dir
                DeletePatternDirectory(patternInfo);

                return 0;
            }

            return -14000;
        }

        /// <summary>
        /// A missing directory is ignored. The recursive delete runs only on a directory already
        /// found empty, so it never removes content.
        /// </summary>
        public void DeletePatternDirectory(PatternInfo patternInfo)
        {
            string patternDir = PatternConstants.GetPatternDirPath(patternInfo);

            if (!Directory.Exists(patternDir))
            {
                return;
            }

            if (IsDirectoryEmpty(patternDir))
            {
                Directory.Delete(patternDir, true);
            }
        }

        /// <summary>
        /// True only when the directory has no subdirectories and no files.
        /// </summary>
        public bool IsDirectoryEmpty(string dirPath)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);

            var directories = dirInfo?.GetDirectories();
            var files = dirInfo?.GetFiles();

            if (directories?.Length == 0)
            {
                return files?.Length == 0;
            }
            return false;
        }

        /// <summary>
        /// Creates the parent directory when needed. File.Create truncates an existing file, and
        /// the PatternInfo is written with the default JsonSerializer as JSON indented by 2 spaces.
        /// I/O and serialization exceptions reach the caller, and the method otherwise returns 0.
        /// </summary>
        public int SavePatternInfoToFile(PatternInfo patternInfo, string filePath)
        {
            string dirPath = Path.GetDirectoryName(filePath);

            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            using (FileStream fileStream = File.Create(filePath))
            {
                using (StreamWriter sw = new StreamWriter(fileStream))
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    writer.Formatting = Newtonsoft.Json.Formatting.Indented;
                    writer.Indentation = 2;

                    JsonSerializer serializer = new JsonSerializer();

                    serializer.Serialize(writer, patternInfo);
                }
            }

            return 0;
        }

        /// <summary>
        /// Clones the main index and sets only its sub id. For example, the main entry of pattern 4
        /// with subPatternId 2 gives pattern 4, sub 2, in the same FOV.
        /// </summary>
        public static PatternIndex GetSubPatternIndex(PatternInfo mainPatternInfo, int subPatternId)
        {
            PatternIndex subPatternIndex = mainPatternInfo.GetPatternIndex().Clone() as PatternIndex;

            subPatternIndex.PatternSubId = subPatternId;

            return subPatternIndex;
        }

        public abstract List<PatternInfo> GetPatternInfoListFromFiles(string curRecipePath);

        /// <summary>
        /// Block types get a composite thumbnail. A missing key or a null finder gives
        /// ThumbnailUtil's default image.
        /// </summary>
        public Bitmap GetThumbnail(PatternInfo patternInfo)
        {
            if (_patterns.ContainsKey(patternInfo))
            {
                if (PatternConstants.IsPatternBlock(patternInfo.PatternType))
                {
                    return GetPatternBlockThumbnail(patternInfo);
                }

                IPatternFinder patternFinder = _patterns[patternInfo];
                if (patternFinder != null)
                {
                    return patternFinder.GetThumbnail();
                }
            }

            return ThumbnailUtil.GetDefaultImage();

        }

        /// <summary>
        /// Resolves each member id to its PatternInfo in the same FOV and sub id as the block,
        /// collects the members' find ROIs in block id order, and lets the block draw the thumbnail
        /// from them.
        /// </summary>
        public Bitmap GetPatternBlockThumbnail(PatternInfo patternInfo)
        {
            if (_patterns.ContainsKey(patternInfo))
            {
                if (PatternConstants.IsPatternBlock(patternInfo.PatternType))
                {
                    IPatternBlock patternBlock = _patterns[patternInfo] as IPatternBlock;

                    List<ROI> memberFindRois = new List<ROI>();

                    foreach (int patternId in patternBlock.GetPatternBlockIds())
                    {
                        PatternIndex memberIndex = patternInfo.GetPatternIndex().Clone() as PatternIndex;

                        memberIndex.PatternId = patternId;

                        PatternInfo memberInfo = GetPatternInfo(memberIndex);

                        var findRoi = GetFindROI(memberInfo);

                        memberFindRois.Add(findRoi);
                    }

                    return patternBlock.GetThumbnail(memberFindRois);
                }
            }

            return ThumbnailUtil.GetDefaultImage();
        }

        public abstract int GetMilSystemId(eCamId camId);

        public abstract int GetFindNumber(PatternInfo patternInfo);

        /// <summary>
        /// Acts only on ForceOK results and uses the FOV shown on the display, not the pattern's
        /// FOV. The first result's image position is moved into calibrated space with the camera's
        /// image size. For LineIntersection, that point becomes the center of both the horizontal
        /// and the vertical line. For other types, the line direction comes from the result angle
        /// and only that direction is set. An empty result list does nothing.
        /// </summary>
        public void SetLineCenterPoint(PatternResult patternResult, PatternInfo patternInfo, ICameraDisplay cameraDisplay)
        {
            FovInfo fovInfo = cameraDisplay.GetDisplayFovInfo();
            AlignInfo alignInfo = VisionRecipeManager.GetAlignInfo(fovInfo.UnitId, fovInfo.SubSysId, eAlignId.Align1);
            AlignRecipe alignRecipe = VisionRecipeManager.GetAlignRecipe(alignInfo);

            if (patternResult.Status == eFoundStatus.ForceOK)
            {
                if (patternResult.PatternType == ePatternType.LineIntersection)
                {
                    BaseResult baseResult = patternResult.Results.ToList()[0];

                    CalAdapter.Instance.CalManager.GetCalibrator(fovInfo);
                    ImageSize imageSize = CameraAgentManager.GetCameraAgent(fovInfo).GetImageSize();

                    StaticPoint pos = CalAdapter.Instance.CalManager.TransformToCalibratedSpace(fovInfo, baseResult.ImagePosition, imageSize);

                    LineFittingManager.SetLineCenterPoint(fovInfo, eLineDirection.H, pos);
                    LineFittingManager.SetLineCenterPoint(fovInfo, eLineDirection.V, pos);
                }
                else
                {
                    List<BaseResult> baseResults = patternResult.Results.ToList();

                    if (baseResults.Count > 0)
                    {
                        BaseResult baseResult = baseResults[0];

                        eLineDirection lineDirection = Line<ImagePoint>.GetLineDirection(baseResult.Angle);

                        CalAdapter.Instance.CalManager.GetCalibrator(fovInfo);
                        ImageSize imageSize = CameraAgentManager.GetCameraAgent(fovInfo).GetImageSize();

                        StaticPoint pos = CalAdapter.Instance.CalManager.TransformToCalibratedSpace(fovInfo, baseResult.ImagePosition, imageSize);

                        LineFittingManager.SetLineCenterPoint(fovInfo, lineDirection, pos);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every finder held in _patterns and empties it.
        /// </summary>
        public void Dispose()
        {
            ClearPatterns(_patterns);
        }

        public abstract object GetTool(PatternInfo patternInfo);
        public abstract bool IsTrainPattern(PatternInfo patternInfo);
        public abstract bool IsDeletable(PatternInfo patternInfo, int patternIndex);
    }
}
