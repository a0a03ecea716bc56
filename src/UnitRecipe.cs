/*
 * Holds one unit's id, name and ordered list of subsystem recipes, and keeps each subsystem's id
 * equal to its position in that list. A CollectionChanged handler numbers an added item and
 * renumbers the rest after a removal. CopyTo clones every item into a fresh collection and
 * attaches the same handler to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace VisionCommon
{
    public class UnitRecipe : ICloneCopy<UnitRecipe>, ICloneable
    {
        public eUnitId UnitId { get; set; }

        public string UnitName { get; set; }

        public ObservableCollection<SubSysRecipe> SubSysRecipes { get; set; } = new ObservableCollection<SubSysRecipe>();

        public UnitRecipe()
        {
            // The handler is attached to the collection created here; CopyTo attaches it to the
            // collection it puts in.
            SubSysRecipes.CollectionChanged += SubSysRecipes_CollectionChanged;
        }

        /// <summary>
        /// SubSysRecipe가 변동될 때 ID, Name 매칭.
        /// </summary>
        private void SubSysRecipes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                ObservableCollection<SubSysRecipe> subSysRecipes = sender as ObservableCollection<SubSysRecipe>;

                // Replace, Move and Reset change no ids, and any exception thrown while numbering
                // is swallowed below.
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Only the first new item is read; ObservableCollection.Add raises one event
                    // per item. The added item takes the last index: a third item gives Count 3
                    // minus 1, id 2. An empty name becomes the id's enum name.
                    SubSysRecipe subSysRecipe = e.NewItems[0] as SubSysRecipe;

                    if (subSysRecipes == null || subSysRecipes.Count == 0)
                        return;

                    subSysRecipe.SubSysId = (eSubSysId)(subSysRecipes.Count - 1);
                    if (string.IsNullOrEmpty(subSysRecipe.SubSysName))
                        subSysRecipe.SubSysName = subSysRecipe.SubSysId.ToString();
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    int index = 0;
                    // Renumbers from 0 in list order, so removing the first of three items turns
                    // ids 1 and 2 into 0 and 1. It stops at eSubSysId.Max. Names that are empty or
                    // contain "SubSys" follow the new id, while other names stay.
                    foreach (SubSysRecipe subSysRecipe in subSysRecipes)
                    {
                        if (index == (int)eSubSysId.Max) break;
                        subSysRecipe.SubSysId = (eSubSysId)(index++);
                        if (string.IsNullOrEmpty(subSysRecipe.SubSysName) || subSysRecipe.SubSysName.Contains("SubSys"))
                            subSysRecipe.SubSysName = subSysRecipe.SubSysId.ToString();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        public UnitRecipe Clone()
        {
            return (this as ICloneable).Clone() as UnitRecipe;
        }

        #region [ICloneable]
        object ICloneable.Clone()
        {
            UnitRecipe target = new UnitRecipe();
            this.CopyTo(target);
            return target;
        }
        #endregion [/ICloneable]

        public void CopyTo(UnitRecipe target)
        {
            target.UnitId = this.UnitId;
            target.UnitName = this.UnitName;
            // The new collection is built from clones of each item and gets the numbering handler,
            // so a cloned recipe still renumbers on add or remove.
            target.SubSysRecipes = new ObservableCollection<SubSysRecipe>(SubSysRecipes.Select(x => x.Clone()).ToList());
            // The collection constructor raises no CollectionChanged for the items it is given, so
            // the clones keep their ids and names.
            target.SubSysRecipes.CollectionChanged += target.SubSysRecipes_CollectionChanged;
        }
    }
}
