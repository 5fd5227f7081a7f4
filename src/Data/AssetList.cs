/*
 * Serializable list of Asset records, searched by id or read by position.
 */
using UnityEngine;
using System;

namespace Data
{
    [Serializable]
    public class AssetList
    {
        #region Serialized Fields

        [SerializeField] private Asset[] assets = new Asset[0];

        #endregion

        #region Public Properties

        public int Count
        {
            get
            {
                return assets.Length;
            }
        }

        #endregion

        #region Public Methods

        public Asset Get(int id)
        {
            for (int i = 0; i < assets.Length; i++)
            {
                Asset asset = assets[i];
                // The scan stops at the first larger id, so the array must be sorted by ascending
                // id. Example: with ids 1, 3 and 7, a search for id 4 stops at 7 and returns null.
                if(asset.Id == id)
                {
                    return asset;
                }
                else if(asset.Id > id)
                {
                    break;
                }
            }

            return null;
        }

        public Asset GetAt(int index)
        {
            // Out-of-range positions, negative ones included, return null instead of throwing.
            return (index > -1 && index < assets.Length) ? assets[index] : null;
        }

        #endregion
    }
}
