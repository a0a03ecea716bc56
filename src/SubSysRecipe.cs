/*
 * Top-level recipe for one subsystem, holding its FOV and align recipe lists plus its inspection,
 * coordinate, director, process, calibration, setup and layout parts. Collection-change handlers
 * number the FOV and align entries by position. An added entry takes the next id, and a removal
 * renumbers the remaining entries from zero. Clone copies every part through its Clone method and
 * attaches the handlers to the copy's new collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Aurora.View;

namespace VisionCommon
{
    public class SubSysRecipe : ICloneCopy<SubSysRecipe>
    {
        public eSubSysId SubSysId { get; set; }
        public string SubSysName { get; set; }
        public eSubSysType SubSysType { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<FovRecipe> FovRecipes { get; set; } = new System.Collections.ObjectModel.ObservableCollection<FovRecipe>();
        public System.Collections.ObjectModel.ObservableCollection<AlignRecipe> AlignRecipes { get; set; } = new System.Collections.ObjectModel.ObservableCollection<AlignRecipe>();
        public InspRecipe InspRecipe { get; set; } = new InspRecipe();
        public CoordConvRecipe CoordConvRecipe { get; set; } = new CoordConvRecipe();
        public DirectorRecipe TeachingDirectorRecipe { get; set; } = new DirectorRecipe();
        public DirectorRecipe AlignDirectorRecipe { get; set; } = new DirectorRecipe();
        public ProcRecipe ProcRecipe { get; set; } = new ProcRecipe();
        public CalRecipe CalRecipe { get; set; } = new CalRecipe();
        public SubSysSetupRecipe SubSysSetupRecipe { get; set; } = new SubSysSetupRecipe();
        public LayoutRecipe LayoutRecipe { get; set; } = new LayoutRecipe();

        /// <summary>
        /// Every FovRecipe and AlignRecipe added afterwards gets its id from the handlers below.
        /// CopyTo attaches them to the new collections it assigns.
        /// </summary>
        public SubSysRecipe()
        {
            FovRecipes.CollectionChanged += FovRecipes_CollectionChanged;
            AlignRecipes.CollectionChanged += AlignRecipes_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove are handled; replace, move and reset events leave the ids as they
        /// are.
        /// </summary>
        private void FovRecipes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                System.Collections.ObjectModel.ObservableCollection<FovRecipe> collection = sender as System.Collections.ObjectModel.ObservableCollection<FovRecipe>;
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    // Only the first of NewItems is numbered; ObservableCollection raises a
                    // separate Add event for each inserted item.
                    FovRecipe addedItem = e.NewItems[0] as FovRecipe;

                    if (collection == null || collection.Count == 0)
                    {
                        return;
                    }

                    // A fifth entry shows an error toast and is given FovId None, but it stays in
                    // the list; the handler does not remove it.
                    if (collection.Count > 4)
                    {            
                        MessageUtil.ShowErrorToast("The maximum count of FovRecipes cannot exceed 4.");                        
                        addedItem.FovId = eFovId.None;
                        return;
                    }

                    // The id follows the list position: adding the third entry makes Count 3,
                    // which gives (eFovId)2. An empty name then takes the id's text.
                    addedItem.FovId = (eFovId)(collection.Count - 1);

                    if (string.IsNullOrEmpty(addedItem.FovName))
                    {
                        addedItem.FovName = addedItem.FovId.ToString();
                    }
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    // The remaining entries are numbered 0, 1, 2 and so on in their current order,
                    // and entries beyond the fourth keep their ids. Names that are empty or
                    // contain "Fov" are reset to the new id's text, so generated names follow the
                    // id while custom names without "Fov" are kept.
                    int idx = 0;
                    foreach (FovRecipe fovRecipe in collection)
                    {
                        if (idx == 4) break;

                        fovRecipe.FovId = (eFovId)idx++;
                        if (string.IsNullOrEmpty(fovRecipe.FovName) || fovRecipe.FovName.Contains("Fov"))
                        {
                            fovRecipe.FovName = fovRecipe.FovId.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Works like the FOV handler, but for align recipes: the limit is five, and generated
        /// names are recognized by containing "Align".
        /// </summary>
        private void AlignRecipes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                System.Collections.ObjectModel.ObservableCollection<AlignRecipe> collection = sender as System.Collections.ObjectModel.ObservableCollection<AlignRecipe>;
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    AlignRecipe addedItem = e.NewItems[0] as AlignRecipe;

                    if (collection == null || collection.Count == 0)
                    {
                        return;
                    }

                    // A sixth entry shows an error toast and is given AlignId None, but it stays
                    // in the list.
                    if (collection.Count > 5)
                    {
                        MessageUtil.ShowErrorToast("The maximum count of AlignRecipes cannot exceed 5.");
                        addedItem.AlignId = eAlignId.None;
                        return;
                    }

                    // Adding the second entry makes Count 2, which gives (eAlignId)1.
                    addedItem.AlignId = (eAlignId)(collection.Count - 1);

                    if (string.IsNullOrEmpty(addedItem.AlignName))
                    {
                        addedItem.AlignName = addedItem.AlignId.ToString();
                    }
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    // The remaining entries are renumbered from zero in list order, and the ones
                    // past the fifth keep their ids.
                    int idx = 0;
                    foreach (AlignRecipe alignRecipe in collection)
                    {
                        if (idx == 5) break;

                        alignRecipe.AlignId = (eAlignId)idx++;
                        if (string.IsNullOrEmpty(alignRecipe.AlignName) || alignRecipe.AlignName.Contains("Align"))
                        {
                            alignRecipe.AlignName = alignRecipe.AlignId.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public SubSysRecipe Clone()
        {
            return (this as System.ICloneable).Clone() as SubSysRecipe;
        }

        object System.ICloneable.Clone()
        {
            // The constructor attaches the handlers to collections that CopyTo then replaces,
            // which is why CopyTo attaches them again.
            SubSysRecipe recipe = new SubSysRecipe();
            this.CopyTo(recipe);
            return recipe;
        }

        public void CopyTo(SubSysRecipe target)
        {
            target.SubSysId = this.SubSysId;
            target.SubSysName = this.SubSysName;
            target.SubSysType = this.SubSysType;
            // The ObservableCollection constructor that takes a list raises no CollectionChanged,
            // so cloned entries keep their ids and names. The handler is attached only afterwards,
            // to catch later edits.
            var fovRecipes = this.FovRecipes.Select(x => x.Clone()).ToList();
            target.FovRecipes = new System.Collections.ObjectModel.ObservableCollection<FovRecipe>(fovRecipes);
            target.FovRecipes.CollectionChanged += target.FovRecipes_CollectionChanged;
            var alignRecipes = this.AlignRecipes.Select(x => x.Clone()).ToList();
            target.AlignRecipes = new System.Collections.ObjectModel.ObservableCollection<AlignRecipe>(alignRecipes);
            target.AlignRecipes.CollectionChanged += target.AlignRecipes_CollectionChanged;
            // These parts are cloned without null checks, so each must be non-null.
            target.InspRecipe = this.InspRecipe.Clone();
            target.CoordConvRecipe = this.CoordConvRecipe.Clone();
            target.TeachingDirectorRecipe = this.TeachingDirectorRecipe.Clone();
            target.AlignDirectorRecipe = this.AlignDirectorRecipe.Clone();
            target.ProcRecipe = this.ProcRecipe.Clone();
            target.CalRecipe = this.CalRecipe.Clone();
            target.SubSysSetupRecipe = this.SubSysSetupRecipe.Clone();
            target.LayoutRecipe = this.LayoutRecipe.Clone();
        }
    }
}
