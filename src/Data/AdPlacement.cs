/*
 * Serializable settings naming an ad placement, its ad type and a tag.
 */
using System;

namespace Data
{
    [Serializable]
    public class AdPlacement
    {
        #region Public Fields

        public EAdPlacement placement;
        public EAdType type;
        public string adTag;

        #endregion
    }
}
