/*
 * Sets the achievement's value to the number of unlocked equipment items of the configured type.
 * It leaves out the configuration's default weapon for the weapon type, or its default outfit for
 * any other type. Example: three unlocked weapons including the default one give a value of 2.
 */
using UnityEngine;
using System;

namespace Data
{
    public class AchievementEquipment : Achievement
    {
        #region Serialized Fields

        [SerializeField, Header("Type")]
        private EEquipmentType _type = EEquipmentType.Weapon;

        #endregion

        #region Public Properties

        public EEquipmentType Type
        {
            get
            {
                return _type;
            }
        }

        #endregion

        #region Achievement Methods

        public override void Setup()
        {
            base.Setup();

            Equipment[] items = DataStorage.Equipment.GetArray(_type, true);
            int defaultItemId = (_type == EEquipmentType.Weapon) ? DataStorage.Configuration.DefaultWeaponId : DataStorage.Configuration.DefaultOutfitId;

            uint count = 0;
            for (int i = 0; i < items.Length; i++)
            {
                Equipment equipment = items[i];
                if(equipment.IsUnlocked && equipment.Id != defaultItemId)
                {
                    count++;
                }
            }

            this.SetValue(count);
        }

        #endregion
    }
}
