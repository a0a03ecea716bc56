/*
 * Holds a recipe tree of unit recipes, where each unit owns subsystem recipes that in turn hold
 * FOV, align, inspection, calibration and setup recipes, and answers lookups into that tree. Most
 * lookups first pass a chain of IsValidId checks, then search by id with FirstOrDefault. A miss
 * yields null, an empty string, 0, None or an empty list. Info objects (UnitInfo, SubSysInfo,
 * FovInfo, AlignInfo) are built fresh from ids and names on each call and are sorted by id. The
 * collection-changed handler keeps each unit's UnitId equal to its position, which the count-based
 * validity checks depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents;
using Aurora;
using Aurora.Api;
using System.Collections.Specialized;

namespace VisionCommon
{
    public abstract class VisionDef
    {
        /// <summary>
        /// Both version constants are 0.1, so a new definition starts at the initial recipe
        /// version.
        /// </summary>
        public const double RECIPE_VERSION_CURRENT = 0.1;
        public const double RECIPE_VERSION_INITIAL = 0.1;

        private Logger _logger = new Logger(typeof(VisionDef).Name);

        /// <summary>
        /// The ReadOnly attribute from System.ComponentModel only tells property grids to block
        /// editing; code can still set Version.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public double Version { get; set; } = RECIPE_VERSION_CURRENT;

        /// <summary>
        /// The constructor hooks the renumbering handler onto the collection created here. A
        /// collection assigned later through this setter carries no handler, so its UnitIds are not
        /// renumbered.
        /// </summary>
        public ObservableCollection<UnitRecipe> UnitRecipes { get; set; } = new ObservableCollection<UnitRecipe>();

        public VisionDef()
        {
            UnitRecipes.CollectionChanged += UnitRecipes_CollectionChanged;
        }

        private void UnitRecipes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any exception during renumbering is caught and dropped. The collection change itself
            // still completes, and the ids stay as far as the handler got.
            try
            {
                var unitRecipes = sender as ObservableCollection<UnitRecipe>;

                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Only the first new item is handled, so an add of several items at once
                    // assigns an id to just one of them.
                    var newUnitRecipe = e.NewItems[0] as UnitRecipe;

                    if (unitRecipes == null || unitRecipes.Count == 0)
                        return;

                    // The new recipe takes the last position's index as its id, which matches a
                    // plain Add at the end. For example, adding a third recipe gives Count 3 and
                    // UnitId 2.
                    var newId = unitRecipes.Count - 1;
                    newUnitRecipe.UnitId = (eUnitId)newId;

                    // A blank name is filled from the enum name of the new id.
                    if (String.IsNullOrEmpty(newUnitRecipe.UnitName))
                        newUnitRecipe.UnitName = newUnitRecipe.UnitId.ToString();
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // After a removal, every remaining recipe is renumbered from 0 in collection
                    // order. For example, removing the first of three turns the former ids 1 and 2
                    // into 0 and 1. Names that are blank or contain Unit are treated as defaults
                    // and reset to the new id's enum name; other names are kept.
                    int i = 0;
                    foreach (var unitRecipe in unitRecipes)
                    {
                        // Numbering stops once it reaches the numeric value of eUnitId.Max, so any
                        // recipes past that point keep their old ids.
                        if (i == (int)eUnitId.Max)
                            break;

                        unitRecipe.UnitId = (eUnitId)i++;

                        if (String.IsNullOrEmpty(unitRecipe.UnitName) || unitRecipe.UnitName.Contains("Unit"))
                            unitRecipe.UnitName = unitRecipe.UnitId.ToString();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        #region Vision Recipe Getter
        public List<UnitInfo> GetUnitInfos()
        {
            // Builds fresh UnitInfo objects and sorts them by id, so the result does not depend on
            // the collection's order.
            return UnitRecipes.Select(unitRecipe => new UnitInfo(unitRecipe.UnitId, unitRecipe.UnitName)).OrderBy(unitInfo => unitInfo.UnitId).ToList();
        }

        public UnitInfo GetUnitInfo(eUnitId unitId)
        {
            // No validity check is made here: an unknown id still yields a UnitInfo, with an empty
            // name.
            return new UnitInfo(unitId, GetUnitName(unitId));
        }

        public List<eUnitId> GetUnitIds()
        {
            return UnitRecipes.Select(unitRecipe => unitRecipe.UnitId).OrderBy(unitId => unitId).ToList();
        }

        public string GetUnitName(eUnitId unitId)
        {
            // Returns String.Empty both for an invalid id and for a valid id with no matching
            // recipe.
            if (IsValidId(unitId))
            {
                var unitRecipe = GetUnitRecipe(unitId);
                if (unitRecipe != null)
                    return unitRecipe.UnitName;
            }

            return String.Empty;
        }

        public ObservableCollection<UnitRecipe> GetUnitRecipes()
        {
            // Returns the live collection itself, so adds and removes made through it trigger the
            // renumbering handler.
            return UnitRecipes;
        }

        public UnitRecipe GetUnitRecipe(eUnitId unitId)
        {
            // Searches by UnitId without a validity check and returns the first match or null.
            // Duplicate ids resolve to the earliest recipe.
            return UnitRecipes.Where(x => x.UnitId == unitId).FirstOrDefault();
        }

        public SubSysRecipe GetSubSysRecipe(SubSysInfo subSysInfo)
        {
            return GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
        }

        public SubSysRecipe GetSubSysRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            // Validation runs first, so an id that is None or at or beyond the subsystem count
            // returns null without a search. For example, with 2 subsystem recipes only ids with
            // numeric value 0 or 1 are searched.
            if (IsValidId(unitId, subSysId))
            {
                var unitRecipe = GetUnitRecipe(unitId);
                if (unitRecipe != null)
                    return unitRecipe.SubSysRecipes.Where(x => x.SubSysId == subSysId).FirstOrDefault();
            }

            return null;
        }

        public List<FovRecipe> GetFovRecipes(List<FovInfo> fovInfos)
        {
            List<FovRecipe> fovRecipes = new List<FovRecipe>();

            foreach (FovInfo fovInfo in fovInfos)
            {
                // One entry is added per input, in input order. A failed lookup adds null rather
                // than being skipped, so the result lines up index for index with fovInfos.
                fovRecipes.Add(GetFovRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId));
            }

            return fovRecipes;
        }

        public FovRecipe GetFovRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            // The three-level check calls GetSubSysRecipe inside GetFovCnt, and the lookup below
            // calls it again, so the same subsystem search runs twice.
            if (IsValidId(unitId, subSysId, fovId))
            {
                var subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                    return subSysRecipe.FovRecipes.Where(x => x.FovId == fovId).FirstOrDefault();
            }

            return null;
        }

        public AlignRecipe GetAlignRecipe(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            if (IsValidId(unitId, subSysId, alignId))
            {
                var subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                    return subSysRecipe.AlignRecipes.Where(x => x.AlignId == alignId).FirstOrDefault();
            }

            return null;
        }

        public InspRecipe GetInspRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            // Returns the subsystem's single inspection recipe rather than searching a list.
            if (IsValidId(unitId, subSysId))
            {
                var subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                    return subSysRecipe.InspRecipe;
            }

            return null;
        }

        public AttachInspRecipe GetAttachInspRecipe(SubSysInfo subSysInfo)
        {
            if (IsValidId(subSysInfo.UnitId, subSysInfo.SubSysId))
            {
                var inspRecipe = GetInspRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
                // Null when the subsystem has no inspection recipe, or when that recipe has no
                // attach recipe.
                if (inspRecipe?.AttachInspRecipe != null)
                    return inspRecipe.AttachInspRecipe;
            }

            return null;
        }

        public AttachInspParam GetAttachInspParam(FovInfo fovInfo)
        {
            if (IsValidId(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId))
            {
                var inspRecipe = GetInspRecipe(fovInfo.UnitId, fovInfo.SubSysId);
                if (inspRecipe?.AttachInspRecipe?.AttachInspParams != null)
                    return inspRecipe.AttachInspRecipe.AttachInspParams[(int)fovInfo.FovId];
            }

            return null;
        }

        #region IsValidId Checker 
        /// <summary>
        /// The IsValidId overloads nest: each checks the level above first, then requires its own
        /// id to be non-None and numerically below the count of recipes at its level. For a FOV
        /// this means unit below UnitRecipes.Count, subsystem below that unit's subsystem count,
        /// and FOV below that subsystem's FOV count. Ids are therefore treated as running densely
        /// from 0.
        /// </summary>
        private bool IsValidId(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            return IsValidId(unitId, subSysId) && (fovId != eFovId.None && (int)fovId < GetFovCnt(unitId, subSysId));
        }

        private bool IsValidId(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            return IsValidId(unitId, subSysId) && (alignId != eAlignId.None && (int)alignId < GetAlignCnt(unitId, subSysId));
        }

        private bool IsValidId(eUnitId unitId, eSubSysId subSysId)
        {
            return IsValidId(unitId) && (subSysId != eSubSysId.None && (int)subSysId < GetSubSysCount(unitId));
        }

        private bool IsValidId(eUnitId unitId)
        {
            return eUnitId.None != unitId && (int)unitId < UnitRecipes.Count;
        }
        #endregion

        /// <summary>
        /// Counts the subsystem recipes of a valid, found unit and returns 0 otherwise. A 0 in turn
        /// makes every subsystem id of that unit invalid.
        /// </summary>
        public int GetSubSysCount(eUnitId unitId)
        {
            if (IsValidId(unitId))
            {
                UnitRecipe unitRecipe = GetUnitRecipe(unitId);
                if (unitRecipe != null)
                    return unitRecipe.SubSysRecipes.Count;
            }

            return 0;
        }

        public List<SubSysInfo> GetSubSysInfos(UnitInfo unitInfo)
        {
            return GetSubSysInfos(unitInfo.UnitId);
        }

        public List<SubSysInfo> GetSubSysInfos(eUnitId unitId)
        {
            List<SubSysInfo> subSysInfos = new List<SubSysInfo>();

            if (IsValidId(unitId))
            {
                UnitRecipe unitRecipe = GetUnitRecipe(unitId);
                if (unitRecipe != null)
                {
                    // Each info is rebuilt through GetSubSysInfo, which repeats the validity check
                    // for every subsystem.
                    foreach (SubSysRecipe subSysRecipe in unitRecipe.SubSysRecipes)
                    {
                        subSysInfos.Add(GetSubSysInfo(unitId, subSysRecipe.SubSysId));
                    }
                }
            }

            // GetSubSysInfo returns null for an id at or beyond the subsystem count, and such an
            // entry makes the OrderBy below throw.
            return subSysInfos.OrderBy(subSysInfo => subSysInfo.SubSysId).ToList();
        }

        public List<SubSysInfo> GetSubSysInfos()
        {
            // Concatenates the per-unit lists in unit-id order; within each unit the entries are
            // already sorted by subsystem id.
            List<SubSysInfo> subSysInfos = new List<SubSysInfo>();

            var unitInfos = GetUnitInfos();
            foreach (UnitInfo unitInfo in unitInfos)
            {
                var subSysInfosPerUnit = GetSubSysInfos(unitInfo);
                foreach (var subSysInfo in subSysInfosPerUnit)
                {
                    subSysInfos.Add(subSysInfo);
                }
            }

            return subSysInfos;
        }

        public SubSysInfo GetSubSysInfo(eUnitId unitId, eSubSysId subSysId)
        {
            // Builds a new UnitInfo and SubSysInfo on each call, with names looked up by id;
            // returns null for an invalid pair.
            if (IsValidId(unitId, subSysId))
            {
                return new SubSysInfo(new UnitInfo(unitId, GetUnitName(unitId)), subSysId, GetSubSysName(unitId, subSysId));
            }

            return null;
        }

        public List<string> GetSubSysNames(eUnitId unitId)
        {
            // Names come back in subsystem-id order because GetSubSysInfos sorts before the
            // select.
            return GetSubSysInfos(unitId).Select(subSysInfo => subSysInfo.SubSysName).ToList();
        }

        public string GetSubSysName(eUnitId unitId, eSubSysId subSysId)
        {
            if (IsValidId(unitId, subSysId))
            {
                UnitRecipe unitRecipe = GetUnitRecipe(unitId);
                if (unitRecipe != null)
                {
                    // A linear scan that returns the first recipe with the id, or String.Empty if
                    // none matches.
                    foreach (var subSysRecipe in unitRecipe.SubSysRecipes)
                    {
                        if (subSysRecipe.SubSysId == subSysId)
                            return subSysRecipe.SubSysName;
                    }
                }
            }

            return String.Empty;
        }

        public List<eSubSysId> GetSubSysIds(eUnitId unitId)
        {
            return GetSubSysInfos(unitId).Select(subSysInfo => subSysInfo.SubSysId).ToList();
        }

        public List<FovInfo> GetFovInfos(eCamId camId)
        {
            // Walks every FOV of every unit and keeps those whose camera recipe has the given
            // CamId. The order follows unit, then subsystem, then FOV id.
            List<FovInfo> fovInfos = new List<FovInfo>();

            var unitIds = GetUnitIds();
            foreach (eUnitId unitId in unitIds)
            {
                var fovInfosPerUnit = GetFovInfos(unitId);
                foreach (var fovInfo in fovInfosPerUnit)
                {
                    // GetCamRecipe's result is dereferenced directly, so every listed FOV is
                    // expected to have a camera recipe.
                    if (GetCamRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId).CamId.Equals(camId))
                        fovInfos.Add(fovInfo);
                }
            }

            return fovInfos;
        }

        public List<FovInfo> GetFovInfos()
        {
            List<FovInfo> fovInfos = new List<FovInfo>();

            var unitIds = GetUnitIds();
            foreach (eUnitId unitId in unitIds)
            {
                // Uses the same unit, subsystem and FOV ordering as the camera-filtered overload,
                // without the filter.
                fovInfos.AddRange(GetFovInfos(unitId));
            }

            return fovInfos;
        }

        public List<FovInfo> GetFovInfos(eUnitId unitId)
        {
            List<FovInfo> fovInfos = new List<FovInfo>();

            if (IsValidId(unitId))
            {
                var subSysInfos = GetSubSysInfos(unitId);
                if (subSysInfos != null)
                {
                    foreach (SubSysInfo subSysInfo in subSysInfos)
                    {
                        fovInfos.AddRange(GetFovInfos(unitId, subSysInfo.SubSysId));
                    }
                }
            }

            return fovInfos;
        }

        public List<FovInfo> GetFovInfos(eUnitId unitId, eSubSysId subSysId)
        {
            List<FovInfo> fovInfos = new List<FovInfo>();

            if (IsValidId(unitId, subSysId))
            {
                var subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                {
                    foreach (FovRecipe fovRecipe in subSysRecipe.FovRecipes)
                    {
                        // Each FovInfo receives its own freshly built SubSysInfo, so infos from
                        // one call share values but not instances.
                        fovInfos.Add(new FovInfo(GetSubSysInfo(unitId, subSysId), fovRecipe.FovId, fovRecipe.FovName));
                    }
                }
            }

            // Sorted by FOV id, not by the order of FovRecipes.
            return fovInfos.OrderBy(fovInfo => fovInfo.FovId).ToList();
        }

        public FovInfo GetFovInfo(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            if (IsValidId(unitId, subSysId, fovId))
            {
                return new FovInfo(GetSubSysInfo(unitId, subSysId), fovId, GetFovName(unitId, subSysId, fovId));
            }

            return null;
        }

        public string GetFovName(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            if (IsValidId(unitId, subSysId, fovId))
            {
                FovRecipe fovRecipe = GetFovRecipe(unitId, subSysId, fovId);
                if (fovRecipe != null)
                    return fovRecipe.FovName;
            }

            return String.Empty;
        }

        public int GetFovCnt(eUnitId unitId, eSubSysId subSysId)
        {
            // Has no id check of its own; GetSubSysRecipe validates and yields null, which gives
            // 0.
            SubSysRecipe subSysRecipe = GetSubSysRecipe(unitId, subSysId);
            if (subSysRecipe != null)
                return subSysRecipe.FovRecipes.Count;

            return 0;
        }

        public List<eCamId> GetCamIds(List<FovRecipe> fovRecipes) 
        {
            // Collects each FOV's camera id and removes duplicates through a hash set. The
            // resulting order is not tied to the recipe order.
            return fovRecipes.Select(fovRecipe => fovRecipe.CamRecipe.CamId).ToHashSet().ToList();
        }

        public List<AlignInfo> GetAlignInfos()
        {
            // Concatenates each unit's align infos in unit-id order.
            List<AlignInfo> alignInfos = new List<AlignInfo>();

            List<eUnitId> unitIds = GetUnitIds();
            foreach (eUnitId unitId in unitIds)
            {
                alignInfos.AddRange(GetAlignInfos(unitId));
            }

            return alignInfos;
        }

        public List<AlignInfo> GetAlignInfos(eUnitId unitId)
        {
            List<AlignInfo> alignInfos = new List<AlignInfo>();

            if (IsValidId(unitId))
            {
                List<SubSysInfo> subSysInfos = GetSubSysInfos(unitId);
                if (subSysInfos != null)
                {
                    foreach (SubSysInfo subSysInfo in subSysInfos)
                    {
                        alignInfos.AddRange(GetAlignInfos(unitId, subSysInfo.SubSysId));
                    }
                }
            }

            return alignInfos;
        }

        public List<AlignInfo> GetAlignInfos(eUnitId unitId, eSubSysId subSysId)
        {
            List<AlignInfo> alignInfos = new List<AlignInfo>();

            if (IsValidId(unitId, subSysId))
            {
                SubSysRecipe subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                {
                    foreach (AlignRecipe alignRecipe in subSysRecipe.AlignRecipes)
                    {
                        // As with FOV infos, each AlignInfo gets a new SubSysInfo, and the list is
                        // sorted by align id.
                        alignInfos.Add(new AlignInfo(GetSubSysInfo(unitId, subSysId), alignRecipe.AlignId, alignRecipe.AlignName));
                    }
                }
            }

            return alignInfos.OrderBy(alignInfo => alignInfo.AlignId).ToList();
        }

        public AlignInfo GetAlignInfo(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            if (IsValidId(unitId, subSysId, alignId))
            {
                return new AlignInfo(GetSubSysInfo(unitId, subSysId), alignId, GetAlignName(unitId, subSysId, alignId));
            }

            return null;
        }

        public string GetAlignName(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            if (IsValidId(unitId, subSysId, alignId))
            {
                AlignRecipe alignRecipe = GetAlignRecipe(unitId, subSysId, alignId);
                if (alignRecipe != null)
                    return alignRecipe.AlignName;
            }

            return String.Empty;
        }

        public int GetAlignCnt(eUnitId unitId, eSubSysId subSysId)
        {
            if (IsValidId(unitId, subSysId))
            {
                SubSysRecipe subSysRecipe = GetSubSysRecipe(unitId, subSysId);
                if (subSysRecipe != null)
                    return subSysRecipe.AlignRecipes.Count;
            }

            return 0;
        }

        public CamRecipe GetCamRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            // The camera, pattern, calibration-FOV and reference-point getters all resolve the FOV
            // recipe through the validated lookup. Each returns its sub-recipe, or null when the
            // FOV is not found.
            var fovRecipe = GetFovRecipe(unitId, subSysId, fovId);
            if (fovRecipe != null)
                return fovRecipe.CamRecipe;

            return null;
        }

        public PatternRecipe GetPatternRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            var fovRecipe = GetFovRecipe(unitId, subSysId, fovId);
            if (fovRecipe != null)
                return fovRecipe.PatternRecipe;

            return null;
        }

        public CalRecipe GetCalRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            var subSysRecipe = GetSubSysRecipe(unitId, subSysId);
            if (subSysRecipe != null)
                return subSysRecipe.CalRecipe;

            return null;
        }

        public CalFovRecipe GetCalFovRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            var fovRecipe = GetFovRecipe(unitId, subSysId, fovId);
            if (fovRecipe != null)
                return fovRecipe.CalFovRecipe;

            return null;
        }

        public RefPointRecipe GetRefPointRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            var fovRecipe = GetFovRecipe(unitId, subSysId, fovId);
            if (fovRecipe != null)
                return fovRecipe.RefPointRecipe;

            return null;
        }

        public DirectorRecipe GetTeachingDirectorRecipe(SubSysInfo subSysInfo)
        {
            var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
            {
                if (subSysRecipe.TeachingDirectorRecipe != null)
                    return subSysRecipe.TeachingDirectorRecipe;
            }

            return null;
        }

        public DirectorRecipe GetAlignDirectorRecipe(SubSysInfo subSysInfo)
        {
            var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
            {
                if (subSysRecipe.AlignDirectorRecipe != null)
                    return subSysRecipe.AlignDirectorRecipe;
            }

            return null;
        }

        public LightRetryParams GetLightRetryParams(SubSysInfo subSysInfo, eAlignId alignId)
        {
            // Null only when the align recipe is missing; a found recipe's ProcParams is read
            // without a check.
            var alignRecipe = GetAlignRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, alignId);
            if (alignRecipe != null)
                return alignRecipe.ProcParams.LightRetryParams;

            return null;
        }

        public bool IsLightRetryEnaled(SubSysInfo subSysInfo, eAlignId alignId)
        {
            var alignRecipe = GetAlignRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, alignId);
 // The null-conditional guards only a missing align recipe, which gives false. Once the recipe is
 // found, ProcParams and LightRetryParams are dereferenced directly.
 return alignRecipe?.ProcParams.LightRetryParams.LightRetryEnabled ?? false;
        }

        public bool IsForceOkEnaled(SubSysInfo subSysInfo, eAlignId alignId)
        {
            var alignRecipe = GetAlignRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, alignId);
 // False when the align recipe is missing, otherwise the recipe's ForceOkEnabled flag.
 return alignRecipe?.ProcParams.ForceOkEnabled ?? false;
        }

        public CoordConvRecipe GetCoordConvRecipe(SubSysInfo subSysInfo)
        {
            var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
                return subSysRecipe.CoordConvRecipe;

            return null;
        }

        #region UnitRecipe
        public eSubSysType GetSubSysType(SubSysInfo subSysInfo)
        {
            SubSysRecipe subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
                return subSysRecipe.SubSysType;

            // eSubSysType.None stands for a subsystem that could not be found.
            return eSubSysType.None;
        }

        public bool ContainsAlignSystem(UnitInfo unitInfo)
        {
            // Scans the unit's subsystems in id order and returns true at the first Align type.
            // The Insp and Review checks below follow the same pattern with their own type.
            var subSysInfos = GetSubSysInfos(unitInfo);
            foreach (SubSysInfo subSysInfo in subSysInfos)
            {
                var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
                if (subSysRecipe?.SubSysType == eSubSysType.Align)
                    return true;
            }

            return false;
        }

        public bool ContainsInspSystem(UnitInfo unitInfo)
        {
            var subSysInfos = GetSubSysInfos(unitInfo);
            foreach (SubSysInfo subSysInfo in subSysInfos)
            {
                var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
                if (subSysRecipe?.SubSysType == eSubSysType.Inspect)
                    return true;
            }

            return false;
        }

        public bool ContainsReviewSystem(UnitInfo unitInfo)
        {
            var subSysInfos = GetSubSysInfos(unitInfo);
            foreach (SubSysInfo subSysInfo in subSysInfos)
            {
                var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
                if (subSysRecipe?.SubSysType == eSubSysType.Review)
                    return true;
            }

            return false;
        }
        #endregion

        #region SubSysSetup
        public CalSetupRecipe GetCalSetupRecipe(SubSysInfo subSysInfo)
        {
            var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
                return subSysRecipe.SubSysSetupRecipe?.CalSetupRecipe;

            return null;
        }

        public CenterTuningRecipe GetCenterTuningRecipe(SubSysInfo subSysInfo)
        {
            var subSysRecipe = GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);
            if (subSysRecipe != null)
                return subSysRecipe.SubSysSetupRecipe?.CenterTuningRecipe;

            return null;
        }
        #endregion

        #region FovSetup
        public AutoFocusRecipe GetAutoFocusRecipe(FovInfo fovInfo)
        {
            var fovRecipe = GetFovRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);
            // Uses the same two-level null handling as the subsystem setup getters, applied to the
            // FOV's setup recipe.
            if (fovRecipe != null)
                return fovRecipe.FovSetupRecipe?.AutoFocusRecipe;

            return null;
        }

        public VisionRepeatRecipe GetVisionRepeatRecipe(FovInfo fovInfo)
        {
            var fovRecipe = GetFovRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);
            if (fovRecipe != null)
                return fovRecipe.FovSetupRecipe?.VisionRepeatRecipe;

            return null;
        }
        #endregion
        #endregion
    }
}
