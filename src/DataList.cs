/*
 * Wraps a list of objects that callers append to and read either whole or as its last few entries.
 * Dispose clears and drops the list. After that, reads return null, and Add logs the resulting
 * exception instead of throwing.
 */
using Aurora.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VisionCommon
{
    public class DataList : IDisposable
    {
        #region Fields
        private List<object> _DataList;

        private Logger _Logger = new Logger(typeof(DataList).Name);
        #endregion

        #region Constructors
        public DataList()
        {
            this._DataList = new List<object>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the live list, so changes made by the caller also change this DataList.
        /// </summary>
        public List<object> GetDataList()
        {
            return this._DataList;
        }

        public List<object> GetDataList(int lastDataCnt)
        {
            // A count of 0, or one larger than the list, returns the live list itself; otherwise a
            // new list of the last entries is returned. For example, 10 items with lastDataCnt 3
            // skip 7 and return items 7 to 9. A negative count yields an empty list.
            if (lastDataCnt == 0 || _DataList == null || lastDataCnt > _DataList.Count)
                return this._DataList;

            return this._DataList.Skip(this._DataList.Count - lastDataCnt).Take(lastDataCnt).ToList();
        }

        public void Add(object data)
        {
            try
            {
                this._DataList.Add(data);
            }
            catch (Exception ex)
            {
                this._Logger.FuncE(ex.Message);
            }
        }

        public void Clear()
        {
            this._DataList?.Clear();
        }

        public void Dispose()
        {
            Clear();

            this._DataList = null;
        }

        #endregion
    }
}
