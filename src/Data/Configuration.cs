/*
 * Holds game-wide tuning values edited in the Unity Inspector. These cover starting currency and
 * equipment, store products, energy, revive prices, scoring points, item drops, daily and map
 * chest rewards, gifts, rating prompts, lane layout, audio defaults and reward videos. Other code
 * reads it through DataStorage.Configuration, as the equipment achievement does for the default
 * weapon and outfit ids. Every value is a serialized private field exposed by a read-only
 * property, and a few lookup methods resolve products, revive prices, gifts and base stats with
 * bounds handling. The Header attributes only group the fields in the Inspector.
 */
using System;

using UnityEngine;
using Random = UnityEngine.Random;

namespace Data
{
    /// <summary>
    /// Serializable so Unity saves its private SerializeField fields with the object that contains
    /// it.
    /// </summary>
    [Serializable]
    public class Configuration
    {
        #region Serialized Fields

        /// <summary>
        /// Field initialisers give defaults only for new data. Serialized values override them when
        /// the configuration is loaded, so editing a default here leaves existing saved
        /// configurations unchanged.
        /// </summary>
        [SerializeField, Header("Splash")] private float _splashWaitTime = 2.0f;
        [SerializeField, Header("Player")] private Price _defaultStartCurrency = new Price();
        /// <summary>
        /// Marked obsolete, as is its property, so reading SoftCurrencyName from other code raises
        /// a compiler warning.
        /// </summary>
        [SerializeField, Obsolete()] private string _softCurrencyName = string.Empty;
        [SerializeField] private int _defaultPlayerLevel = 1;
        /// <summary>
        /// Together with _defaultOutfitId, this item is left out of the unlocked-equipment count in
        /// AchievementEquipment.
        /// </summary>
        [SerializeField] private int _defaultWeaponId;
        [SerializeField] private int _defaultOutfitId;

        /// <summary>
        /// New data starts with four slots. TryGetProductAmount and GetProductIds walk every slot
        /// in order.
        /// </summary>
        [SerializeField, Header("IAP")] private ProductContent[] _productDescriptions = new ProductContent[4];

        /// <summary>
        /// Obsolete like _softCurrencyName, so EnergyName warns its callers the same way.
        /// </summary>
        [SerializeField, Obsolete(), Header("Energy")] private string _energyName = string.Empty;
        [SerializeField] private Price _energyPrice = new Price();
        [SerializeField] private int _energyRegenerationTime = 300;
        [SerializeField] private int _defaultEnergyCount = 5;
        [SerializeField] private int _defaultMaximumEnergyCount = 5;
        [SerializeField] private int _energyFreeCount = 1;

        [SerializeField, Header("Notifications")] private int _worldNotificationId = -1;
        [SerializeField] private int _levelNotificationId = -1;

        [SerializeField, Header("Shopkeeper")] private int _worldShopkeeperId = -1;
        [SerializeField] private int _levelShopkeeperId = -1;

        [SerializeField, Header("Revive")] private int _rewardVideoLimit = -1;
        /// <summary>
        /// Read through GetRevivePrice, which clamps the tier into this array; new data starts with
        /// five slots.
        /// </summary>
        [SerializeField] private Price[] _revivePrices = new Price[5];

        [SerializeField, Header("World")] private int _maxStars = 3;
        [SerializeField] private int _defaultEnvironmentId = 0;

        /// <summary>
        /// GetBaseStatValue indexes its values by the numeric value of EUnitStat.
        /// </summary>
        [SerializeField, Header("Unit")] private BaseStats _unitBaseStats = new BaseStats();

        [Header("Points")]
        [SerializeField] private int _pointIncreasePerExtraKill = 25;
        [SerializeField] private int _pointPowerKill = 200;
        [SerializeField] private int _pointExplosionKill = 200;
        [SerializeField] private int _pointBerzerkerKill = 200;
        [SerializeField] private int _pointTrapKill = 200;
        [SerializeField] private int _pointLongshot = 150;
        [SerializeField] private int _pointCloseEncounter = 150;
        [SerializeField] private int _pointPrecisionShot = 100;
        [SerializeField] private int _pointBash = 10;

        [Header("Points Multiplier")]
        [SerializeField] private int _pointMultiKillCount = 3;
        [SerializeField] private int _pointMultiKillPoints = 100;
        [SerializeField] private int _pointMonsterKillCount = 6;
        [SerializeField] private int _pointMonsterKillPoints = 250;
        [SerializeField] private int _pointUltraKillCount = 8;
        [SerializeField] private int _pointUltraKillPoints = 500;

        [SerializeField, Header("Drop")] private WaveOptionDrop _optionDrop = new WaveOptionDrop();
        [SerializeField] private float _itemDropDistance = 1.5f;
        [SerializeField] private float _itemDropDelay = 0.1f;
        [SerializeField] private float _itemDropTime = 2.0f;
        [SerializeField] private float _itemFinalDropTime = 2.0f;
        [SerializeField] private float _trapXPosition = -10f;

        [SerializeField, Header("Daily Chest")] private int _dailyChestMinutes = 24;
        [SerializeField] private int _dailyUnlockWorldId;
        [SerializeField] private int _dailyUnlockLevelId = 4;
        [SerializeField] private int _dailySoftCurrency = 123456;
        /// <summary>
        /// Serialized under this capitalised name, so renaming the field would make existing data
        /// lose its value; the property uses normal casing.
        /// </summary>
        [SerializeField] private int _DailyConsumableAmount = 1;
        [SerializeField] private float _dailyConsumableDropChance;
        [SerializeField] private DailyProduct[] _dailyContent = new DailyProduct[0];

        [SerializeField, Header("Map Chests")] private ProductContent[] _mapChestContents = new ProductContent[0];

        /// <summary>
        /// GetGift returns null for any index past the end of this array.
        /// </summary>
        [SerializeField, Header("Gifts")] private DailyProduct[] _gifts = new DailyProduct[0];
        [SerializeField] private int _secondsBetweenGiftSend;

        [Header("Rate My App")]
        [SerializeField] private bool _useRateMyApp;
        [SerializeField] private int _rateMyAppAfterWorldId;
        [SerializeField] private int _rateMyAppAfterLevelId = 4;
        [SerializeField] private bool _rateMyAppOnLevelSucces = false;
        [SerializeField] private int _rateMyAppAskTimeInMinutes = 30;

        [SerializeField, Header("Game")] private float _minimumDistanceToThrowWeapon = 2.0f;
        [SerializeField] private float _minimumDistanceSampleRemoval = 2.0f;
        [SerializeField] private float _longThrowDistance = 10.0f;
        [SerializeField] private int _laneCount = 6;
        [SerializeField] private float _laneXDistance = 1;
        [SerializeField] private float _laneYDistance = 2.2f;
        [SerializeField] private ELaneSpawnPosition _laneSpawnPosition;
        [SerializeField] private float _laneYStartPosition = 0;

        [SerializeField] private float _spawnMovementSpeed = 2;
        [SerializeField] private float _laneXLength = 10;

        [SerializeField] private float _firstLevelCoinDuration = 10;
        [SerializeField] private float _firstLevelAutoPickUpTime = 8;

        [SerializeField, Header("Flowers")] private float _flowerXPosition = -11;
        [SerializeField] private float _flowerCloseEncounter = 2;

        [SerializeField, Header("Audio")] private float _defaultSfxVolume = 1f;
        [SerializeField] private float _defaultMusicVolume = 1f;

        [SerializeField, Header("Facebook login reward")] private int _loginRewardEquipmentId;

        /// <summary>
        /// Each entry carries its own ad placement, created by RewardVideo's constructor.
        /// </summary>
        [SerializeField, Header("Reward video ads")] private RewardVideo[] _rewardVideos = new RewardVideo[0];

        #endregion

        #region Public Properties
        
        public float SplashWaitTime
        {
            get
            {
                return _splashWaitTime;
            }
        }

        public Price DefaultStartCurrency
        {
            get
            {
                return _defaultStartCurrency;
            }
        }

        /// <summary>
        /// The Obsolete attribute here is what makes callers warn; the one on the field affects
        /// only code that touches the field directly.
        /// </summary>
        [Obsolete()]
        public string SoftCurrencyName
        {
            get
            {
                return _softCurrencyName;
            }
        }

        public int DefaultPlayerLevel
        {
            get
            {
                return _defaultPlayerLevel;
            }
        }

        public int DefaultWeaponId
        {
            get
            {
                return _defaultWeaponId;
            }
        }

        public int DefaultOutfitId
        {
            get
            {
                return _defaultOutfitId;
            }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so changes made through it alter the
        /// configuration; the same holds for every array property here.
        /// </summary>
        public ProductContent[] ProductDescriptions
        {
            get
            {
                return _productDescriptions;
            }
        }

        [Obsolete()]
        public string EnergyName
        {
            get
            {
                return _energyName;
            }
        }

        public Price EnergyPrice
        {
            get
            {
                return _energyPrice;
            }
        }

        public int EnergyRegenerationTime
        {
            get
            {
                return _energyRegenerationTime;
            }
        }

        public int DefaultEnergyCount
        {
            get
            {
                return _defaultEnergyCount;
            }
        }

        public int DefaultMaximumEnergyCount
        {
            get
            {
                return _defaultMaximumEnergyCount;
            }
        }

        public int EnergyFreeCount
        {
            get
            {
                return _energyFreeCount;
            }
        }

        public int WorldNotificationId
        {
            get
            {
                return _worldNotificationId;
            }
        }

        public int LevelNotificationId
        {
            get
            {
                return _levelNotificationId;
            }
        }

        public int WorldShopkeeperId
        {
            get
            {
                return _worldShopkeeperId;
            }
        }

        public int LevelShopkeeperId
        {
            get
            {
                return _levelShopkeeperId;
            }
        }

        public int RewardVideoLimit
        {
            get
            {
                return _rewardVideoLimit;
            }
        }

        /// <summary>
        /// GetRevivePrice clamps the tier; indexing this array directly does not.
        /// </summary>
        public Price[] RevivePrices
        {
            get
            {
                return _revivePrices;
            }
        }

        public int MaxStars
        {
            get
            {
                return _maxStars;
            }
        }

        public int DefaultEnvironmentId
        {
            get
            {
                return _defaultEnvironmentId;
            }
        }

        public BaseStats UnitBaseStats
        {
            get
            {
                return _unitBaseStats;
            }
        }

        public int PointIncreasePerExtraKill
        {
            get
            {
                return _pointIncreasePerExtraKill;
            }
        }

        public int PointPowerKill
        {
            get
            {
                return _pointPowerKill;
            }
        }

        public int PointExplosionKill
        {
            get
            {
                return _pointExplosionKill;
            }
        }

        public int PointBerzerkerKill
        {
            get
            {
                return _pointBerzerkerKill;
            }
        }

        public int PointTrapKill
        {
            get
            {
                return _pointTrapKill;
            }
        }

        public int PointLongshot
        {
            get
            {
                return _pointLongshot;
            }
        }

        public int PointCloseEncounter
        {
            get
            {
                return _pointCloseEncounter;
            }
        }

        public int PointPrecisionShot
        {
            get
            {
                return _pointPrecisionShot;
            }
        }

        public int PointBash
        {
            get
            {
                return _pointBash;
            }
        }

        public int PointMultiKillCount
        {
            get
            {
                return _pointMultiKillCount;
            }
        }

        public int PointMultiKillPoints
        {
            get
            {
                return _pointMultiKillPoints;
            }
        }

        public int PointMonsterKillCount
        {
            get
            {
                return _pointMonsterKillCount;
            }
        }

        public int PointMonsterKillPoints
        {
            get
            {
                return _pointMonsterKillPoints;
            }
        }

        public int PointUltraKillCount
        {
            get
            {
                return _pointUltraKillCount;
            }
        }

        public int PointUltraKillPoints
        {
            get
            {
                return _pointUltraKillPoints;
            }
        }

        public WaveOptionDrop OptionDrop
        {
            get
            {
                return _optionDrop;
            }
        }

        public float ItemDropDistance
        {
            get
            {
                return _itemDropDistance;
            }
        }

        public float ItemDropDelay
        {
            get
            {
                return _itemDropDelay;
            }
        }

        public float ItemDropTime
        {
            get
            {
                return _itemDropTime;
            }
        }

        public float ItemFinalDropTime
        {
            get
            {
                return _itemFinalDropTime;
            }
        }

        public float TrapXPosition
        {
            get
            {
                return _trapXPosition;
            }
        }

        public int DailyChestMinutes
        {
            get
            {
                return _dailyChestMinutes;
            }
        }

        public int DailyUnlockWorldId
        {
            get
            {
                return _dailyUnlockWorldId;
            }
        }

        public int DailyUnlockLevelId
        {
            get
            {
                return _dailyUnlockLevelId;
            }
        }

        public int DailySoftCurrency
        {
            get
            {
                return _dailySoftCurrency;
            }
        }

        public int DailyConsumableAmount
        {
            get
            {
                return _DailyConsumableAmount;
            }
        }

        public float DailyConsumableDropChance
        {
            get
            {
                return _dailyConsumableDropChance;
            }
        }

        public DailyProduct[] DailyContent
        {
            get
            {
                return _dailyContent;
            }
        }

        public ProductContent[] MapChestContents
        {
            get
            {
                return _mapChestContents;
            }
        }

        public DailyProduct[] Gifts
        {
            get
            {
                return _gifts;
            }
        }

        public int SecondsBetweenGiftSend
        {
            get
            {
                return _secondsBetweenGiftSend;
            }
        }

        public bool UseRateMyApp
        {
            get
            {
                return _useRateMyApp;
            }
        }

        public int RateMyAppAfterWorldId
        {
            get
            {
                return _rateMyAppAfterWorldId;
            }
        }

        public int RateMyAppAfterLevelId
        {
            get
            {
                return _rateMyAppAfterLevelId;
            }
        }

        /// <summary>
        /// The name keeps the spelling of its field. Renaming the property alone leaves serialized
        /// data intact, but renaming the field would not.
        /// </summary>
        public bool RateMyAppOnLevelSucces
        {
            get
            {
                return _rateMyAppOnLevelSucces;
            }
        }

        public int RateMyAppAskTimeInMinutes
        {
            get
            {
                return _rateMyAppAskTimeInMinutes;
            }
        }

        public float MinimumDistanceToThrowWeapon
        {
            get
            {
                return _minimumDistanceToThrowWeapon;
            }
        }

        public float MinimumDistanceSampleRemoval
        {
            get
            {
                return _minimumDistanceSampleRemoval;
            }
        }

        public float LongThrowDistance
        {
            get
            {
                return _longThrowDistance;
            }
        }

        public int LaneCount
        {
            get
            {
                return _laneCount;
            }
        }

        public float LaneXDistance
        {
            get
            {
                return _laneXDistance;
            }
        }

        public float LaneYDistance
        {
            get
            {
                return _laneYDistance;
            }
        }

        public ELaneSpawnPosition LaneSpawnPosition
        {
            get
            {
                return _laneSpawnPosition;
            }
        }

        public float LaneYStartPosition
        {
            get
            {
                return _laneYStartPosition;
            }
        }

        public float SpawnMovementSpeed
        {
            get
            {
                return _spawnMovementSpeed;
            }
        }

        public float LaneXLength
        {
            get
            {
                return _laneXLength;
            }
        }

        public float FirstLevelCoinDuration
        {
            get
            {
                return _firstLevelCoinDuration;
            }
        }

        public float FirstLevelAutoPickUpTime
        {
            get
            {
                return _firstLevelAutoPickUpTime;
            }
        }

        public float FlowerXPosition
        {
            get
            {
                return _flowerXPosition;
            }
        }

        public float FlowerCloseEncounter
        {
            get
            {
                return _flowerCloseEncounter;
            }
        }

        public float DefaultSfxVolume
        {
            get
            {
                return _defaultSfxVolume;
            }
        }

        public float DefaultMusicVolume
        {
            get
            {
                return _defaultMusicVolume;
            }
        }

        public int LoginRewardEquipmentId
        {
            get
            {
                return _loginRewardEquipmentId;
            }
        }

        public RewardVideo[] RewardVideos
        {
            get
            {
                return _rewardVideos;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Uses the stat's numeric value as the index into the base stat values and returns 0 when
        /// the array is too short. Example: with three values, a stat numbered 4 gives 0.
        /// </summary>
        public float GetBaseStatValue(EUnitStat stat)
        {
            return (_unitBaseStats.Values.Length > (byte)stat) ? _unitBaseStats.Values[(byte)stat].Value : 0;
        }

        /// <summary>
        /// Searches linearly for the first product whose id equals id, using String.Equals, which
        /// compares ordinally and is case-sensitive. On a miss the out value is a new
        /// ProductContent and the result is false, so callers should check the return value.
        /// </summary>
        public bool TryGetProductAmount(string id, out ProductContent content)
        {
            for (int i = 0; i < _productDescriptions.Length; i++)
            {
                ProductContent contentLoop = _productDescriptions[i];
                // With duplicate ids, the earliest entry wins.
                if(contentLoop.id.Equals(id))
                {
                    content = contentLoop;
                    return true;
                }
            }

            // A fresh instance on each miss, so callers may keep or change it without affecting
            // the configuration.
            content = new ProductContent();
            return false;
        }

        /// <summary>
        /// Ids come back in the same order as the product descriptions, one per slot.
        /// </summary>
        public string[] GetProductIds()
        {
            // Sized to the product descriptions, so an empty configuration yields an empty array,
            // not null.
            string[] ids = new string[_productDescriptions.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = _productDescriptions[i].id;
            }

            return ids;
        }

        /// <summary>
        /// Clamps the tier to the valid range, so tiers past the end reuse the last price. Example:
        /// with five prices, tier 7 gives index 4 and tier -1 gives index 0. The array needs at
        /// least one price.
        /// </summary>
        public Price GetRevivePrice(int tier)
        {
            int index = Mathf.Clamp(tier, 0, _revivePrices.Length - 1);
            return _revivePrices[index];
        }

        /// <summary>
        /// The byte id cannot be negative, and ids at or past the number of gifts return null.
        /// Example: with three gifts, id 3 gives null, so callers must check the result.
        /// </summary>
        public DailyProduct GetGift(byte itemId)
        {
            return (itemId < _gifts.Length) ? _gifts[itemId] : null;
        }

        #endregion
    }
}
