/*
 * Serializable description of one loadable asset: its type, the location AssetLoader reads it
 * from, and its path there. For Resources, AssetLoader strips the path's extension. Values are set
 * through serialization and are read-only in code.
 */
using UnityEngine;
using System;

namespace Data
{
    [Serializable]
    public class Asset : AData
    {
        #region Serialized Fields

        [SerializeField] private EAssetType _type;
        [SerializeField] private EAssetLocation _location;
        [SerializeField] private string _path = string.Empty;

        #endregion

        #region Public Properties

        public string Path
        {
            get
            {
                return _path;
            }
        }

        public EAssetType Type
        {
            get
            {
                return _type;
            }
        }

        public EAssetLocation Location
        {
            get
            {
                return _location;
            }
        }

        #endregion
    }
}
