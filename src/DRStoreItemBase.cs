/*
 * Common shape for store-item rows: id, texture names, sprite, coin cost and item type, all
 * settable only by subclasses.
 */
using GameFramework.DataTable;
using UnityEngine;

namespace DeformedSteelSpider
{
    public abstract class DRStoreItemBase : IDataRow
    {
        public int Id
        {
            get;
            protected set;

        }
        public string TextureName
        {
            get;
            protected set;
        }
        public string MetallicTextureName
        {
            get;
            protected set;
        }
        public string SpriteName
        {
            get;
            protected set;
        }
        public int Coin
        {
            get;
            protected set;
        }
        public StoreItemType StoreItemType
        {
            get;
            protected set;
        }
        /// <summary>
        /// Does nothing here; a subclass that does not override it leaves every property at its
        /// default, such as 0 and null.
        /// </summary>
        public virtual void ParseDataRow(string dataRowText)
        {
        }
    }
}
