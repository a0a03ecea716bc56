/*
 * Resolves the active vision recipe definition and offers static lookups on top of it for units,
 * sub-systems, FOVs, aligns, inspections, cameras, calibration and patterns. Every lookup first
 * calls GetVisionRecipeDef, which picks its source from VisionSetting.RecipeModelType on each
 * call, so a change of active model or ingredient takes effect on the next call without any reset.
 * Overloads that take an info object unpack its ids before delegating to the id-based overload,
 * and return null for a null object. Many id-based lookups catch any exception, log it through the
 * shared _Logger and return null, an empty string or 0, while others let exceptions reach the
 * caller.
 */
using Aurora.Api;
using Aurora.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VisionCommon
{
    public static class VisionRecipeManager
    {
        /// <summary>
        /// Shared by every method here; each caught exception is logged through it with the
        /// exception message and the name of the method that caught it.
        /// </summary>
        private static Logger _Logger = new Logger("VisionRecipeManager");

        #region [Model & Recipe]

        /// <summary>
        /// Each Create method returns a new, empty definition of one of the three types that
        /// GetVisionRecipeDef can return.
        /// </summary>
        public static VisionRecipeDef CreateVisionRecipeDef()
        {
            return new VisionRecipeDef();
        }

        public static VisionModelDef CreateVisionModelDef()
        {
            return new VisionModelDef();
        }

        public static VisionIngredientDef CreateVisionIngredientDef()
        {
            return new VisionIngredientDef();
        }

        /// <summary>
        /// Chooses the source from RecipeModelType. AuroraModel uses the activated model's item
        /// under VisionRecipeKey, AuroraIngredient uses the activated item of the VisionRecipeKey
        /// ingredient, and any other value uses the RecipeManager entry under that key. Nothing is
        /// cached. Each branch uses an as cast, so a stored item of another type gives null, and
        /// callers then hit a NullReferenceException, which the wrapped lookups catch and log.
        /// </summary>
        public static VisionDef GetVisionRecipeDef()
        {
            VisionSetting visionSetting = VisionSettingManager.VisionSetting;
            if(visionSetting.RecipeModelType == eRecipeModelType.AuroraModel)
            {
                string modelName = VisionEnv.AuroraEnv.RecipeManager.ActivatedModelName();

                // A null or empty activated name returns an empty VisionModelDef, not null.
                if(modelName != null && modelName != string.Empty)
                { 
                    return VisionEnv.AuroraEnv.ModelManager.ModelItem(modelName, VisionKeys.VisionRecipeKey) as VisionModelDef;
                }
                else
                { 
                    return new VisionModelDef();
                }
            }                
            else if(visionSetting.RecipeModelType == eRecipeModelType.AuroraIngredient)
            {
                var ingredient = VisionEnv.AuroraEnv.IngredientsManager.Ingredient(VisionKeys.VisionRecipeKey);
                var ingredientName = ingredient.ActivatedItemName();
                // Only null is treated as having no active item here, so an empty name is still
                // passed to IngredientItem, unlike the null-or-empty test in the model branch.
                if(ingredientName != null)
                    return ingredient.IngredientItem(ingredientName) as VisionIngredientDef;
                else
                    return new VisionIngredientDef();
            }            

            // Reached for any RecipeModelType other than AuroraModel and AuroraIngredient.
            return VisionEnv.AuroraEnv.RecipeManager[VisionKeys.VisionRecipeKey] as VisionRecipeDef;
        }

        /// <summary>
        /// The wrapped lookups share one shape: any exception, including one caused by a null
        /// definition, is logged with the method name and turned into null, so callers must check
        /// the result for null.
        /// </summary>
        public static ObservableCollection<UnitRecipe> GetUnitRecipes()
        {
            try
            {
                return GetVisionRecipeDef().GetUnitRecipes();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitRecipes");
                return null;
            }
        }

        public static UnitRecipe GetUnitRecipe(UnitInfo unitInfo)
        {
            if(unitInfo != null)
                return GetUnitRecipe(unitInfo.UnitId);

            return null;
        }

        public static UnitRecipe GetUnitRecipe(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetUnitRecipe(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitRecipe");
                return null;
            }
        }

        public static List<UnitInfo> GetUnitInfos()
        {
            try
            {
                return GetVisionRecipeDef().GetUnitInfos();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitInfos");
                return null;
            }
        }

        public static UnitInfo GetUnitInfo(UnitInfo unitInfo)
        {
            try
            {
                if(unitInfo != null)
                    return GetUnitInfo(unitInfo.UnitId);

                return null;
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitInfo");
                return null;
            }
        }

        public static UnitInfo GetUnitInfo(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetUnitInfo(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitInfo");
                return null;
            }
        }

        public static List<eUnitId> GetUnitIds()
        {
            try
            {
                return GetVisionRecipeDef().GetUnitIds();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitIds");
                return null;
            }
        }

        /// <summary>
        /// A failed lookup returns string.Empty rather than null, so the result can be used as text
        /// without a null check.
        /// </summary>
        public static string GetUnitName(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetUnitName(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetUnitName");
                return string.Empty;
            }
        }

        public static SubSysRecipe GetSubSysRecipe(SubSysInfo subSysInfo)
        {
            if(subSysInfo != null)
                return GetSubSysRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);

            return null;
        }

        public static SubSysRecipe GetSubSysRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysRecipe(unitId, subSysId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysRecipe");
                return null;
            }
        }        

        /// <summary>
        /// A failed lookup returns 0, the same value a unit with no sub-systems would give.
        /// </summary>
        public static int GetSubSysCount(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysCount(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysCount");
                return 0;
            }
        }

        /// <summary>
        /// unitInfo is dereferenced inside the try, so a null unitInfo is logged as an error and
        /// yields null, while other info overloads return null for a null argument without logging.
        /// </summary>
        public static List<SubSysInfo> GetSubSysInfos(UnitInfo unitInfo)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysInfos(unitInfo.UnitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysInfos");
                return null;
            }
        }

        public static List<SubSysInfo> GetSubSysInfos(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysInfos(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysInfos");
                return null;
            }
        }

        public static List<SubSysInfo> GetSubSysInfos()
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysInfos();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysInfos");
                return null;
            }
        }

        public static SubSysInfo GetSubSysInfo(SubSysInfo subSysInfo)
        {
            try
            {
                if(subSysInfo != null)
                    return GetVisionRecipeDef().GetSubSysInfo(subSysInfo.UnitId, subSysInfo.SubSysId);

                return null;
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysInfo");
                return null;
            }
        }

        public static SubSysInfo GetSubSysInfo(eUnitId unitId, eSubSysId subSysId)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysInfo(unitId, subSysId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysInfo");
                return null;
            }
        }

        public static List<string> GetSubSysNames(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetSubSysNames(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetSubSysNames");
                return null;
            }
        }

        /// <summary>
        /// The list is handed to the definition as is, with no null check here; anything the
        /// definition throws is logged and becomes null.
        /// </summary>
        public static List<FovRecipe> GetFovRecipes(List<FovInfo> fovinfos)
        {
            try
            {
                return GetVisionRecipeDef().GetFovRecipes(fovinfos);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovRecipes");
                return null;
            }
        }

        public static FovRecipe GetFovRecipe(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetFovRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static FovRecipe GetFovRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            try
            {
                return GetVisionRecipeDef().GetFovRecipe(unitId, subSysId, fovId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovRecipe");
                return null;
            }
        }

        /// <summary>
        /// These GetFovInfos overloads query the same definition for all FOVs, FOVs by camera, by
        /// unit, or by unit and sub-system; each returns null when the lookup throws.
        /// </summary>
        public static List<FovInfo> GetFovInfos(eCamId camId)
        {
            try
            {
                return GetVisionRecipeDef().GetFovInfos(camId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovInfos");
                return null;
            }
        }

        public static List<FovInfo> GetFovInfos()
        {
            try
            {
                return GetVisionRecipeDef().GetFovInfos();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovInfos");
                return null;
            }
        }

        public static List<FovInfo> GetFovInfos(eUnitId unitId)
        {
            try
            {
                return GetVisionRecipeDef().GetFovInfos(unitId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovInfos");
                return null;
            }
        }

        public static List<FovInfo> GetFovInfos(SubSysInfo subSysInfo)
        {
            if(subSysInfo != null)
                return GetFovInfos(subSysInfo.UnitId, subSysInfo.SubSysId);

            return null;
        }

        public static List<FovInfo> GetFovInfos(eUnitId unitId, eSubSysId subSysId)
        {
            try
            {
                return GetVisionRecipeDef().GetFovInfos(unitId, subSysId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovInfos");
                return null;
            }
        }

        public static FovInfo GetFovInfo(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetFovInfo(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        public static FovInfo GetFovInfo(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetFovInfo(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static FovInfo GetFovInfo(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            try
            {
                return GetVisionRecipeDef().GetFovInfo(unitId, subSysId, fovId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetFovInfo");
                return null;
            }
        }

        /// <summary>
        /// -1 marks a null subSysInfo, so it stays distinct from a real count of 0.
        /// </summary>
        public static int GetFovCnt(SubSysInfo subSysInfo)
        {
            if(subSysInfo != null)
                return GetFovCnt(subSysInfo.UnitId, subSysInfo.SubSysId);

            return -1;
        }

        /// <summary>
        /// There is no try/catch here, so a null definition or a failing lookup throws to the
        /// caller, unlike GetSubSysCount.
        /// </summary>
        public static int GetFovCnt(eUnitId unitId, eSubSysId subSysId)
        {
            return GetVisionRecipeDef().GetFovCnt(unitId, subSysId);
        }

        /// <summary>
        /// Builds every FOV pair that can be formed from the given ids. The caller's list is sorted
        /// in place, so its order changes after the call. An empty list throws from Min. A single
        /// id returns an empty list, because the outer loop only runs while iPos is below Max.
        /// Duplicate ids give the same pairs as a single copy, because every test uses Contains.
        /// </summary>
        public static List<eFovIdPair> GetFovIdPairs(List<eFovId> fovIds)
        {
            fovIds.Sort();

            List<eFovIdPair> fovIdPairs = new List<eFovIdPair>();
            List<eFovId> pairFovIds = new List<eFovId>();

            // Walks each present id and pairs it with the next present ids in sorted order.
            // Example: ids {Fov1, Fov2, Fov3} yield Fov1_2, Fov1_3 and Fov2_3.
            for(eFovId iPos = fovIds.Min(); iPos < fovIds.Max(); iPos++)
            {
                // iPos steps through every enum value from Min up to Max, and values not in the
                // list are skipped.
                if(fovIds.Contains(iPos))
                {
                    // Each start id begins a fresh candidate list, and because jPos starts at
                    // iPos, the first entry is iPos itself.
                    pairFovIds.Clear();

                    for(eFovId jPos = iPos; jPos <= fovIds.Max(); jPos++)
                    {
                        if(fovIds.Contains(jPos) && !pairFovIds.Contains(jPos))
                        {
                            pairFovIds.Add(jPos);

                            // A pair is emitted once the candidate list holds two ids. Removing
                            // the second id leaves only iPos, so the next present id can pair with
                            // it. Example {Fov1, Fov2, Fov4}: from Fov1, Fov2 gives Fov1_2 and is
                            // removed, then Fov4 gives Fov1_4; from Fov2, Fov4 gives Fov2_4. A
                            // pair that matches no branch is not added and its second id stays in
                            // the list.
                            if(pairFovIds.Count == 2)
                            {
                                if(pairFovIds.Contains(eFovId.Fov1) && pairFovIds.Contains(eFovId.Fov2))
                                {
                                    fovIdPairs.Add(eFovIdPair.Fov1_2);
                                    pairFovIds.Remove(eFovId.Fov2);
                                }
                                else if(pairFovIds.Contains(eFovId.Fov1) && pairFovIds.Contains(eFovId.Fov3))
                                {
                                    fovIdPairs.Add(eFovIdPair.Fov1_3);
                                    pairFovIds.Remove(eFovId.Fov3);
                                }
                                else if(pairFovIds.Contains(eFovId.Fov1) && pairFovIds.Contains(eFovId.Fov4))
                                {
                                    // The second id is not removed after a pair ending in Fov4, so
                                    // the list stays at two entries and any later id would make it
                                    // three long and add no pair.
                                    fovIdPairs.Add(eFovIdPair.Fov1_4);
                                }
                                else if(pairFovIds.Contains(eFovId.Fov2) && pairFovIds.Contains(eFovId.Fov3))
                                {
                                    fovIdPairs.Add(eFovIdPair.Fov2_3);
                                    pairFovIds.Remove(eFovId.Fov3);
                                }
                                else if(pairFovIds.Contains(eFovId.Fov2) && pairFovIds.Contains(eFovId.Fov4))
                                {
                                    fovIdPairs.Add(eFovIdPair.Fov2_4);
                                }
                                else if(pairFovIds.Contains(eFovId.Fov3) && pairFovIds.Contains(eFovId.Fov4))
                                {
                                    fovIdPairs.Add(eFovIdPair.Fov3_4);
                                }
                            }
                        }
                    }
                }
            }

            return fovIdPairs;
        }

        /// <summary>
        /// Returns the FovUiPos of the first MainUiRecipe whose MainDisplayType equals displayType,
        /// or RC_00 when none matches or the list is empty. fovRecipe is not null-checked, so a
        /// null recipe throws here.
        /// </summary>
        public static eFovUiPos GetFovUiPos(FovRecipe fovRecipe, eDisplayType displayType)
        {
            eFovUiPos fovUiPos = eFovUiPos.RC_00;

            foreach(var mainUiRecipe in fovRecipe.MainUiRecipes)
            {
                if(mainUiRecipe.MainDisplayType == displayType)
                {
                    fovUiPos = mainUiRecipe.FovUiPos;
                    break;
                }
            }

            return fovUiPos;
        }

        /// <summary>
        /// Starts from Fov1, or the first entry if Fov1 is missing, and keeps the entry with the
        /// highest FovId. If fovInfos is null, the foreach throws.
        /// </summary>
        public static FovInfo GetLastFovInfo(SubSysInfo subSysInfo)
        {
            List<FovInfo> fovInfos = GetFovInfos(subSysInfo);
            FovInfo maxFovInfo = GetFovInfo(subSysInfo, eFovId.Fov1);

            foreach(var fovInfo in fovInfos)
            {
                if(maxFovInfo == null || maxFovInfo.FovId < fovInfo.FovId)
                {
                    maxFovInfo = fovInfo;
                }
            }

            return maxFovInfo;
        }

        /// <summary>
        /// alignInfo is converted with ToSubSysInfo before any check, so a null alignInfo throws
        /// here.
        /// </summary>
        public static FovInfo GetLastFovInfo(AlignInfo alignInfo)
        {
            return GetLastFovInfo(alignInfo.ToSubSysInfo());
        }

        /// <summary>
        /// Gathers the FOV recipe of every FOV in the active definition and passes them to the list
        /// overload. A FOV whose recipe is missing or whose lookup fails comes back null and is
        /// skipped. If GetFovInfos fails it returns null, and the foreach then throws, uncaught
        /// here.
        /// </summary>
        public static List<eCamId> GetCamIds()
        {
            List<FovRecipe> fovRecipes = new List<FovRecipe>();
            List<FovInfo> fovInfos = VisionRecipeManager.GetFovInfos();

            foreach(var fovInfo in fovInfos)
            {
                FovRecipe fovRecipe = VisionRecipeManager.GetFovRecipe(fovInfo);

                if(fovRecipe != null)
                    fovRecipes.Add(fovRecipe);
            }

            return GetCamIds(fovRecipes);
        }

        /// <summary>
        /// There is no try/catch here, so a null definition or a failing lookup reaches the caller.
        /// </summary>
        public static List<eCamId> GetCamIds(List<FovRecipe> fovRecipes)
        {
            return GetVisionRecipeDef().GetCamIds(fovRecipes);
        }

        public static AlignRecipe GetAlignRecipe(AlignInfo alignInfo)
        {
            if(alignInfo != null)
                return GetAlignRecipe(alignInfo.UnitId, alignInfo.SubSysId, alignInfo.AlignId);

            return null;
        }

        public static AlignRecipe GetAlignRecipe(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            try
            {
                return GetVisionRecipeDef().GetAlignRecipe(unitId, subSysId, alignId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAlignRecipe");
                return null;
            }
        }

        public static List<AlignInfo> GetAlignInfos()
        {
            try
            {
                return GetVisionRecipeDef().GetAlignInfos();
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAlignInfos");
                return null;
            }
        }

        public static List<AlignInfo> GetAlignInfos(SubSysInfo subSysInfo)
        {
            try
            {
                if(subSysInfo != null)
                    return GetVisionRecipeDef().GetAlignInfos(subSysInfo.UnitId, subSysInfo.SubSysId);

                return null;
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAlignInfos");
                return null;
            }
        }

        public static List<AlignInfo> GetAlignInfos(eUnitId unitId, eSubSysId subSysId)
        {
            try
            {
                return GetVisionRecipeDef().GetAlignInfos(unitId, subSysId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAlignInfos");
                return null;
            }
        }

        public static AlignInfo GetAlignInfo(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            try
            {
                return GetVisionRecipeDef().GetAlignInfo(unitId, subSysId, alignId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAlignInfo");
                return null;
            }
        }

        /// <summary>
        /// Calls the definition directly instead of going through GetAlignRecipe, so exceptions are
        /// not caught or logged here; a missing align recipe gives null.
        /// </summary>
        public static AlignOffset GetAlignOffset(eUnitId unitId, eSubSysId subSysId, eAlignId alignId)
        {
            AlignRecipe alignRecipe = VisionRecipeManager.GetVisionRecipeDef().GetAlignRecipe(unitId, subSysId, alignId);

            if(alignRecipe != null)
                return alignRecipe.AlignOffset;

            return null;
        }

        public static InspRecipe GetInspRecipe(SubSysInfo subSysInfo)
        {
            if(subSysInfo != null)
                return GetInspRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);

            return null;
        }

        public static InspRecipe GetInspRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            try
            {
                return GetVisionRecipeDef().GetInspRecipe(unitId, subSysId);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetInspRecipe");
                return null;
            }
        }

        /// <summary>
        /// subSysInfo is passed on without a null check here; anything the definition throws is
        /// logged and becomes null.
        /// </summary>
        public static AttachInspRecipe GetAttachInspRecipe(SubSysInfo subSysInfo)
        {
            try
            {
                return GetVisionRecipeDef().GetAttachInspRecipe(subSysInfo);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAttachInspRecipe");
                return null;
            }
        }

        public static AttachInspParam GetAttachInspParam(FovInfo fovInfo)
        {
            try
            {
                return GetVisionRecipeDef().GetAttachInspParam(fovInfo);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetAttachInspParam");
                return null;
            }
        }

        /// <summary>
        /// string.Format writes a null argument as an empty string, so "Sub1" with a null fovName
        /// gives "Sub1_".
        /// </summary>
        public static string GetDisplayName(string subSysName, string fovName)
        {
            try
            {
                // Example: "Sub1" and "Fov2" give "Sub1_Fov2".
                return string.Format("{0}_{1}", subSysName, fovName);
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetDisplayName");
                return null;
            }
        }

        /// <summary>
        /// Static switches shared by every caller in the process; each starts false until it is
        /// set.
        /// </summary>
        public static bool CalibrationEnabled { get; set; } = false;
        public static bool CenterTuningEnabled { get; set; } = false;
        public static bool AutoFocusEnabled { get; set; } = false;
        public static bool VisionRepeatEnabled { get; set; } = false;
        public static bool AttachInspEnabled { get; set; } = false;

        public static CamRecipe GetCamRecipe(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetCamRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static CamRecipe GetCamRecipe(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetCamRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        /// <summary>
        /// This lookup and the direct pattern, calibration, FOV calibration and reference point
        /// lookups below have no try/catch, so exceptions reach the caller; only the null checks in
        /// their info overloads return null.
        /// </summary>
        public static CamRecipe GetCamRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            return GetVisionRecipeDef().GetCamRecipe(unitId, subSysId, fovId);
        }

        public static PatternRecipe GetPatternRecipe(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetPatternRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        public static PatternRecipe GetPatternRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            return GetVisionRecipeDef().GetPatternRecipe(unitId, subSysId, fovId);
        }

        /// <summary>
        /// Builds a PatternIndex from the FOV, the FOV recipe's FovName and the process pattern's
        /// id, asks the FOV's pattern agent for that pattern, then replaces the returned
        /// PatternName with procPatternInfo's name. fovInfo, the FOV recipe, the agent and the
        /// returned info are not null-checked, so a missing one throws to the caller.
        /// </summary>
        public static PatternInfo GetPatternInfo(FovInfo fovInfo, ProcPatternInfo procPatternInfo, AlignInfo alignInfo)
        {
            FovRecipe fovRecipe = GetFovRecipe(fovInfo);
            PatternAgentBase patternAgent = PatternAgentManager.GetAgent(fovInfo);
            PatternIndex index = new PatternIndex(fovInfo, fovRecipe.FovName, procPatternInfo.PatternId);
            PatternInfo patternInfo = patternAgent.GetPatternInfo(index);
            patternInfo.PatternName = procPatternInfo.PatternName;
            return patternInfo;
        }

        public static CalRecipe GetCalRecipe(SubSysInfo subSysInfo)
        {
            if(subSysInfo != null)
                return GetCalRecipe(subSysInfo.UnitId, subSysInfo.SubSysId);

            return null;
        }

        public static CalRecipe GetCalRecipe(eUnitId unitId, eSubSysId subSysId)
        {
            return GetVisionRecipeDef().GetCalRecipe(unitId, subSysId);
        }

        /// <summary>
        /// Null when subSysInfo is null or the sub-system has no calibration recipe.
        /// </summary>
        public static StaticPoint GetThetaOrigin(SubSysInfo subSysInfo)
        {
            CalRecipe calRecipe = GetCalRecipe(subSysInfo);

            if(calRecipe != null)
                return calRecipe.ThetaOrigin;

            return null;
        }

        public static CalFovRecipe GetCalFovRecipe(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetCalFovRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static CalFovRecipe GetCalFovRecipe(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetCalFovRecipe(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        public static CalFovRecipe GetCalFovRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            return GetVisionRecipeDef().GetCalFovRecipe(unitId, subSysId, fovId);
        }

        public static StaticPoint GetFovPoint(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetFovPoint(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static StaticPoint GetFovPoint(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetFovPoint(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        /// <summary>
        /// The FOV point is the calibration recipe's FovCenter plus its FovCenterOffset. The result
        /// is null when no calibration recipe exists, or when the as cast finds that the sum is not
        /// a StaticPoint.
        /// </summary>
        public static StaticPoint GetFovPoint(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            var calRecipe = GetCalFovRecipe(unitId, subSysId, fovId);            

            if(calRecipe != null)
                return (calRecipe.FovCenter + calRecipe.FovCenterOffset) as StaticPoint;

            return null;
        }

        public static RefPointRecipe GetRefPointRecipe(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetRefPointRecipe(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        public static RefPointRecipe GetRefPointRecipe(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            return GetVisionRecipeDef().GetRefPointRecipe(unitId, subSysId, fovId);
        }

        public static StaticPoint GetRefPoint(SubSysInfo subSysInfo, eFovId fovId)
        {
            if(subSysInfo != null)
                return GetRefPoint(subSysInfo.UnitId, subSysInfo.SubSysId, fovId);

            return null;
        }

        public static StaticPoint GetRefPoint(FovInfo fovInfo)
        {
            if(fovInfo != null)
                return GetRefPoint(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId);

            return null;
        }

        /// <summary>
        /// The reference point is the FOV point from GetFovPoint plus the RefPointRecipe Offset, so
        /// it moves with FovCenter, FovCenterOffset and Offset alike. Without a RefPointRecipe the
        /// result is null and GetFovPoint is not called.
        /// </summary>
        public static StaticPoint GetRefPoint(eUnitId unitId, eSubSysId subSysId, eFovId fovId)
        {
            var refRecipe = GetVisionRecipeDef().GetRefPointRecipe(unitId, subSysId, fovId);

            if(refRecipe != null)
            {
                var fovPoint = GetFovPoint(unitId, subSysId, fovId);

                return (fovPoint + refRecipe.Offset) as StaticPoint;
            }
            return null;
        }

        public static ProcPatternInfo GetProcPatternInfo(SubSysInfo subSysInfo, eFovId fovId, string procId, eProcPatternId procPatternId)
        {
            if(subSysInfo != null)
                return GetProcPatternInfo(subSysInfo.UnitId, subSysInfo.SubSysId, fovId, procId, procPatternId);

            return null;
        }

        /// <summary>
        /// The int is cast to eProcPatternId with no range check, since C# allows any int in that
        /// cast; an id with no matching entry simply ends in the not-found path.
        /// </summary>
        public static ProcPatternInfo GetProcPatternInfo(SubSysInfo subSysInfo, eFovId fovId, string procId, int procPatternId)
        {
            if(subSysInfo != null)
                return GetProcPatternInfo(subSysInfo.UnitId, subSysInfo.SubSysId, fovId, procId, (eProcPatternId)procPatternId);

            return null;
        }

        public static ProcPatternInfo GetProcPatternInfo(eUnitId unitId, eSubSysId subSysId, eFovId fovId, string procId, int procPatternId)
        {
            return GetProcPatternInfo(unitId, subSysId, fovId, procId, (eProcPatternId)procPatternId);
        }

        public static ProcPatternInfo GetProcPatternInfo(FovInfo fovInfo, string procId, eProcPatternId procPatternId)
        {
            if(fovInfo != null)
                return GetProcPatternInfo(fovInfo.UnitId, fovInfo.SubSysId, fovInfo.FovId, procId, procPatternId);

            return null;
        }

        /// <summary>
        /// Returns Clone of the first ProcPatternInfo whose ProcPatternId and ProcId both match. If
        /// ProcPatternInfos is null, Where throws ArgumentNullException, which reaches the general
        /// catch and is only logged. Every failure returns null.
        /// </summary>
        public static ProcPatternInfo GetProcPatternInfo(eUnitId unitId, eSubSysId subSysId, eFovId fovId, string procId, eProcPatternId procPatternId)
        {
            try
            {
                return GetPatternRecipe(unitId, subSysId, fovId).ProcPatternInfos.Where((p) => p.ProcPatternId.Equals(procPatternId) && p.ProcId.Equals(procId)).FirstOrDefault().Clone();
            }
            catch(NullReferenceException ex)
            {
                // Reached when no entry matches, because FirstOrDefault then gives null and Clone
                // throws; a null pattern recipe or definition ends here too. The toast names the
                // sub-system, FOV and pattern id, and the error is also logged.
                MessageUtil.ShowErrorToast(string.Format("[{0}][{1}][{2}] Not Found in ProcPatternInfos.", subSysId, fovId, procPatternId), null);
                _Logger.FuncE(ex.Message, "GetProcPatternInfo");
            }
            catch(Exception ex)
            {
                _Logger.FuncE(ex.Message, "GetProcPatternInfo");
            }

            return null;
        }

        #endregion

        #region [Control Director Recipe]

        /// <summary>
        /// The director lookups pass subSysInfo straight to the definition with no null check or
        /// try/catch, so exceptions reach the caller.
        /// </summary>
        public static DirectorRecipe GetTeachingDirectorRecipe(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetTeachingDirectorRecipe(subSysInfo);
        }

        public static DirectorRecipe GetAlignDirectorRecipe(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetAlignDirectorRecipe(subSysInfo);
        }

        #endregion

        #region [Utility Recipe]        

        /// <summary>
        /// Each method in this region forwards to the current definition with no try/catch, so a
        /// null definition or a failing lookup throws to the caller instead of returning a default.
        /// </summary>
        public static LightRetryParams GetLightRetryParams(SubSysInfo subSysInfo, eAlignId alignId)
        {
            return GetVisionRecipeDef().GetLightRetryParams(subSysInfo, alignId);
        }

        public static bool IsLightRetryEnaled(SubSysInfo subSysInfo, eAlignId alignId)
        {
            return GetVisionRecipeDef().IsLightRetryEnaled(subSysInfo, alignId);
        }

        public static bool IsForceOkEnaled(SubSysInfo subSysInfo, eAlignId alignId)
        {
            return GetVisionRecipeDef().IsForceOkEnaled(subSysInfo, alignId);
        }

        public static CoordConvRecipe GetCoordConvRecipe(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetCoordConvRecipe(subSysInfo);
        }

        public static eSubSysType GetSubSysType(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetSubSysType(subSysInfo); 
        }

        public static bool ContainsAlignSystem(UnitInfo unitInfo)
        {
            return GetVisionRecipeDef().ContainsAlignSystem(unitInfo);
        }

        public static bool ContainsInspSystem(UnitInfo unitInfo)
        {
            return GetVisionRecipeDef().ContainsInspSystem(unitInfo);
        }

        public static bool ContainsReviewSystem(UnitInfo unitInfo)
        {
            return GetVisionRecipeDef().ContainsReviewSystem(unitInfo);
        }

        public static CalSetupRecipe GetCalSetupRecipe(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetCalSetupRecipe(subSysInfo);
        }

        public static CenterTuningRecipe GetCenterTuningRecipe(SubSysInfo subSysInfo)
        {
            return GetVisionRecipeDef().GetCenterTuningRecipe(subSysInfo);
        }

        public static AutoFocusRecipe GetAutoFocusRecipe(FovInfo fovInfo)
        {
            return GetVisionRecipeDef().GetAutoFocusRecipe(fovInfo);
        }

        public static VisionRepeatRecipe GetVisionRepeatRecipe(FovInfo fovInfo)
        {
            return GetVisionRecipeDef().GetVisionRepeatRecipe(fovInfo);
        }
        #endregion
    }
}
