/*
 * Serializable settings for one reward video: which reward it grants, its cooldown and amounts,
 * and the ad placement it shows through. ToString gives a readable summary.
 */
using System;

using UnityEngine;

namespace Data
{
    [Serializable]
    public class RewardVideo
    {
        #region Public Fields

        public ERewardType rewardType;
        public int cooldownMinutes;
        public int softCurrencyReward;
        public int consumableId = -1;
        public int consumableAmount;
        public int energyAmount;

        [SerializeField] private AdPlacement adPlacement;

        #endregion

        #region Constructors

        /// <summary>
        /// Every new instance gets its own AdPlacement of the reward video type, with the default
        /// placement and an empty tag, so a freshly constructed RewardVideo has a non-null
        /// Placement.
        /// </summary>
        public RewardVideo()
        {
            adPlacement = new AdPlacement();
            adPlacement.placement = EAdPlacement.defaultPlacement;
            adPlacement.type = EAdType.RewardVideo;
            adPlacement.adTag = string.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the stored AdPlacement instance, so changes made through it change this reward
        /// video.
        /// </summary>
        public AdPlacement Placement
        {
            get
            {
                return adPlacement;
            }
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // A null or empty tag prints as Empty.
            return "RewardType: " + rewardType.ToString() + 
                   "Tag: " + ((string.IsNullOrEmpty(adPlacement.adTag)) ? "Empty" : adPlacement.adTag) + 
                   "AdPlacement: " + adPlacement.placement.ToString() + 
                   "Cooldown: " + cooldownMinutes + 
                   "SoftCurrencyReward: " + softCurrencyReward + 
                   "ConsumableId: " + consumableId +
                   "ConsumableAmount: " + consumableAmount +
                   "EnergyAmount: " + energyAmount;
        }

        #endregion
    }
}
