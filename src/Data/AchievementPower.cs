/*
 * Counts power kills or power activations of one element toward an achievement during play. When a
 * game loads, it subscribes to all five per-element kill or activation counters in the session
 * statistics, and it unsubscribes from the same set on unload. Each handler passes only when both
 * the type and the element match, so just one counter feeds the value. Counter reports are turned
 * into increases through previousValue before being added to the achievement's current value.
 */
using UnityEngine;

namespace Data
{
    public class AchievementPower : AchievementIngame
    {
        #region Serialized Fields

        [Header("Power")]
        [SerializeField] protected EElementType _elementType;
        /// <summary>
        /// Selects whether the kill or the activation counters are subscribed. It must not change
        /// between load and unload, or the unsubscription misses the handlers that were added.
        /// </summary>
        [SerializeField] protected EType _type = EType.Kill;

        #endregion

        #region Private Fields

        /// <summary>
        /// Reset to zero on every game load, then the last reported value, so each change adds
        /// only what was added since.
        /// </summary>
        private int previousValue;

        #endregion

        #region Public Properties

        public EElementType ElementType
        {
            get
            {
                return _elementType;
            }
        }

        public EType Type
        {
            get
            {
                return _type;
            }
        }

        #endregion

        #region Achievement Methods

        protected override void GameLoaded()
        {
            base.GameLoaded();

            // Reset before the null check, so every session starts counting from zero, even one
            // without a game instance.
            previousValue = 0;

            // Without a game instance nothing is subscribed, and the value stays unchanged for
            // this session.
            if(Game.Instance == null)
            {
                return;
            }

            GameSessionStatistics statistics = Game.Instance.Statistics;
            if(this._type == EType.Activation)
            {
                // Every element's counter is subscribed, not only the one for ElementType; the
                // handlers do the filtering.
                statistics.PowerDeathActivations.onValueChanged += OnPowerDeathActivationChanged;
                statistics.PowerFireActivations.onValueChanged += OnPowerFireActivationChanged;
                statistics.PowerIceActivations.onValueChanged += OnPowerIceActivationChanged;
                statistics.PowerLightningActivations.onValueChanged += OnPowerLightningActivationChanged;
                statistics.PowerNatureActivations.onValueChanged += OnPowerNatureActivationChanged;
            }
            else if(this._type == EType.Kill)
            {
                statistics.PowerDeathKills.onValueChanged += OnPowerDeathKillChanged;
                statistics.PowerFireKills.onValueChanged += OnPowerFireKillChanged;
                statistics.PowerIceKills.onValueChanged += OnPowerIceKillChanged;
                statistics.PowerLightningKills.onValueChanged += OnPowerLightningKillChanged;
                statistics.PowerNatureKills.onValueChanged += OnPowerNatureKillChanged;
            }
        }

        protected override void GameUnloaded()
        {
            // Base unload runs first, then the handlers are removed if a game and its statistics
            // still exist.
            base.GameUnloaded();

            if(Game.Instance == null)
            {
                return;
            }

            GameSessionStatistics statistics = Game.Instance.Statistics;
            if(statistics != null)
            {
                // Mirrors the subscription in GameLoaded, so the same five handlers are removed.
                if(this._type == EType.Activation)
                {
                    statistics.PowerDeathActivations.onValueChanged -= OnPowerDeathActivationChanged;
                    statistics.PowerFireActivations.onValueChanged -= OnPowerFireActivationChanged;
                    statistics.PowerIceActivations.onValueChanged -= OnPowerIceActivationChanged;
                    statistics.PowerLightningActivations.onValueChanged -= OnPowerLightningActivationChanged;
                    statistics.PowerNatureActivations.onValueChanged -= OnPowerNatureActivationChanged;
                }
                else if(this._type == EType.Kill)
                {
                    statistics.PowerDeathKills.onValueChanged -= OnPowerDeathKillChanged;
                    statistics.PowerFireKills.onValueChanged -= OnPowerFireKillChanged;
                    statistics.PowerIceKills.onValueChanged -= OnPowerIceKillChanged;
                    statistics.PowerLightningKills.onValueChanged -= OnPowerLightningKillChanged;
                    statistics.PowerNatureKills.onValueChanged -= OnPowerNatureKillChanged;
                }
            }
        }

        #endregion

        #region Action Event Handlers

        /// <summary>
        /// The type check repeats the choice made at subscription; the element check is what picks
        /// this counter.
        /// </summary>
        private void OnPowerNatureActivationChanged(int value)
        {
            if(Type == EType.Activation && ElementType == EElementType.Nature)
            {
                AddValue(value);
            }
        }

        private void OnPowerLightningActivationChanged(int value)
        {
            if(Type == EType.Activation && ElementType == EElementType.Lightning)
            {           
                AddValue(value);
            }
        }

        private void OnPowerIceActivationChanged(int value)
        {
            if(Type == EType.Activation && ElementType == EElementType.Ice)
            {
                AddValue(value);
            }
        }

        private void OnPowerFireActivationChanged(int value)
        {
            if(Type == EType.Activation && ElementType == EElementType.Fire)
            {
                AddValue(value);
            }
        }

        private void OnPowerDeathActivationChanged(int value)
        {
            if(Type == EType.Activation && ElementType == EElementType.Death)
            {
                AddValue(value);
            }
        }

        /// <summary>
        /// Kill handlers work the same way as the activation handlers above, against the kill
        /// counters.
        /// </summary>
        private void OnPowerNatureKillChanged(int value)
        {
            if(Type == EType.Kill && ElementType == EElementType.Nature)
            {
                AddValue(value);
            }
        }

        private void OnPowerLightningKillChanged(int value)
        {
            if(Type == EType.Kill && ElementType == EElementType.Lightning)
            {           
                AddValue(value);
            }
        }

        private void OnPowerIceKillChanged(int value)
        {
            if(Type == EType.Kill && ElementType == EElementType.Ice)
            {
                AddValue(value);
            }
        }

        private void OnPowerFireKillChanged(int value)
        {
            if(Type == EType.Kill && ElementType == EElementType.Fire)
            {
                AddValue(value);
            }
        }

        private void OnPowerDeathKillChanged(int value)
        {
            if(Type == EType.Kill && ElementType == EElementType.Death)
            {
                AddValue(value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The difference is cast to uint, so a value below previousValue wraps to a very large
        /// number instead of being skipped. Example: value 3 after 1 adds 2.
        /// </summary>
        private void AddValue(int value)
        {
            uint newValue = (uint)(value - this.previousValue);
            this.previousValue = value;
            // A report equal to the previous one adds nothing. Example: after a load, reports of 2
            // and then 5 add 2 and then 3, a total increase of 5.
            if(newValue > 0)
            {
                // The achievement value grows by the increase, not by the counter's total.
                this.SetValue(this.CurrentValue + newValue);
            }
        }

        #endregion

        #region Nested Types

        public enum EType : byte
        {
            /// <summary>
            /// Kill is 0, the value an unset enum field takes; _type is also initialised to it.
            /// </summary>
            Kill = 0,
            Activation = 1
        }

        #endregion
    }
}
