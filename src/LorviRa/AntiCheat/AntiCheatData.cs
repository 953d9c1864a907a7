/*
 * Tracks level, XP, coins, gems and energy in two independent hidden copies, one stored through
 * KitchenManagerUtility's encoding and one as a SecretInt. SetData takes a value's name, what the
 * caller believes it is now, and what it becomes. CheckValues compares that belief with every
 * stored reading and, on any mismatch, propagates a CheatEvent through the EventManager service.
 * Both copies are then overwritten with the new value either way. CheatEvent writes the compared
 * readings into analytics parameters as one underscore-joined string.
 */
using LorviRa.Overlay.Analytics;
using UnityEngine;

namespace LorviRa.AntiCheat
{
    public class AntiCheatData
    {
        /// <summary>
        /// These backing fields hold the encoded form and must only be written through the matching
        /// properties below, so that reads decode correctly.
        /// </summary>
        private int _simpleLevel;
        private int _simpleTotalXp;
        private int _simpleTotalCoins;
        private int _simpleTotalGems;
        private int _simpleEnergy;

        /// <summary>
        /// SecretInt copies that mirror the simple ones. Their starting values match the
        /// constructor's, so both stores agree before the first check.
        /// </summary>
        private SecretInt secretLevel = 1;
        private SecretInt secretTotalXp = 0;
        private SecretInt secretTotalCoins = 0;
        private SecretInt secretTotalGems = 0;
        private SecretInt secretEnergy = 10;

        /// <summary>
        /// The int backing fields start as raw 0, which was never passed through EncryptValue.
        /// Writing through the setters stores the encoded starting values, so the first SetData
        /// compares against 1, 0 or 10.
        /// </summary>
        public AntiCheatData()
        {
            // set secret values without check and raising events
            secretLevel = 1;
            secretTotalXp = 0;
            secretTotalCoins = 0;
            secretTotalGems = 0;
            secretEnergy = 10;

            // set simple values needed to recheck new value
            this.SimpleLevel = 1;
            this.SimpleTotalXp = 0;
            this.SimpleTotalCoins = 0;
            this.SimpleTotalGems = 0;
            this.SimpleEnergy = 10;
        }

        private int SimpleLevel
        {
            get => KitchenManagerUtility.DecryptValue(_simpleLevel);
            set => _simpleLevel = KitchenManagerUtility.EncryptValue(value);
        }

        private int SimpleTotalXp
        {
            get => KitchenManagerUtility.DecryptValue(_simpleTotalXp);
            set => _simpleTotalXp = KitchenManagerUtility.EncryptValue(value);
        }

        private int SimpleTotalCoins
        {
            get => KitchenManagerUtility.DecryptValue(_simpleTotalCoins);
            set => _simpleTotalCoins = KitchenManagerUtility.EncryptValue(value);
        }

        private int SimpleTotalGems
        {
            get => KitchenManagerUtility.DecryptValue(_simpleTotalGems);
            set => _simpleTotalGems = KitchenManagerUtility.EncryptValue(value);
        }

        private int SimpleEnergy
        {
            get => KitchenManagerUtility.DecryptValue(_simpleEnergy);
            set => _simpleEnergy = KitchenManagerUtility.EncryptValue(value);
        }

        /// <summary>
        /// Names are matched case-sensitively against LEVEL, XP, COIN, GEM and ENERGY, and any
        /// other name is ignored with no check and no update. Example: SetData("COIN", 100, 150)
        /// checks both coin copies against 100, then stores 150 in each.
        /// </summary>
        public void SetData(string dataName, int currentValue, int newValue)
        {
            switch (dataName)
            {
                case "LEVEL":
                    ProcessLevelValue(dataName, currentValue, newValue);
                    break;
                case "XP":
                    ProcessXpValue(dataName, currentValue, newValue);
                    break;
                case "COIN":
                    ProcessCoinValue(dataName, currentValue, newValue);
                    break;
                case "GEM":
                    ProcessGemValue(dataName, currentValue, newValue);
                    break;
                case "ENERGY":
                    ProcessEnergyValue(dataName, currentValue, newValue);
                    break;
            }
        }

        private void ProcessLevelValue(string dataName, int currentValue, int newValue)
        {
            // The check must come before the writes, since it compares against the values stored
            // by the previous call.
            CheckValues(dataName, currentValue, newValue, SimpleLevel, secretLevel);
            SimpleLevel = newValue;
            secretLevel.SetValue(newValue);
        }

        private void ProcessXpValue(string dataName, int currentValue, int newValue)
        {
            CheckValues(dataName, currentValue, newValue, SimpleTotalXp, secretTotalXp);
            SimpleTotalXp = newValue;
            secretTotalXp.SetValue(newValue);
        }

        private void ProcessCoinValue(string dataName, int currentValue, int newValue)
        {
            CheckValues(dataName, currentValue, newValue, SimpleTotalCoins, secretTotalCoins);
            SimpleTotalCoins = newValue;
            secretTotalCoins.SetValue(newValue);
        }

        private void ProcessGemValue(string dataName, int currentValue, int newValue)
        {
            CheckValues(dataName, currentValue, newValue, SimpleTotalGems, secretTotalGems);
            SimpleTotalGems = newValue;
            secretTotalGems.SetValue(newValue);
        }

        private void ProcessEnergyValue(string dataName, int currentValue, int newValue)
        {
            CheckValues(dataName, currentValue, newValue, SimpleEnergy, secretEnergy);
            SimpleEnergy = newValue;
            secretEnergy.SetValue(newValue);
        }

        /// <summary>
        /// simpleValue arrives already decoded by the property getter.
        /// </summary>
        private void CheckValues(string dataName, int currentValue, int newValue, int simpleValue, SecretInt secretIntValue)
        {
            // GetValue repairs this copy when its halves disagree, so the raw halves are read
            // first and the event carries them.
            var secretStraightValue = secretIntValue.GetStraightValue();
            var secretInverseValue = secretIntValue.GetInverseValue();
            var secretValue = secretIntValue.GetValue();
            // All four readings must equal the caller's current value. Example: if stored coins
            // are 100 and the caller says 100, no event is sent. If the caller says 120, or the
            // SecretInt halves read 100 and 500, an event is sent.
            if (simpleValue != currentValue || secretValue != currentValue || secretStraightValue != currentValue ||
                secretInverseValue != currentValue)
            {
                // The event is sent with a null sender, and ServiceLocator.Find throws if no
                // EventManager is registered.
                ServiceLocator.Find<EventManager>().Propagate(new CheatEvent(dataName, currentValue, newValue,
                    secretValue,
                    secretStraightValue, secretInverseValue, simpleValue), null);
            }
        }
    }

    /// <summary>
    /// Carries the checked value's name and every reading taken at the mismatch. The field called
    /// simpleEncryptedValue receives the decoded simple reading.
    /// </summary>
    internal class CheatEvent : GameEvent
    {
        public readonly string cheatedDataName;
        public readonly int currentValue;
        public readonly int newValue;
        public readonly int secretValue;
        public readonly int secretStraightValue;
        public readonly int secretInverseValue;
        public readonly int simpleEncryptedValue;

        public CheatEvent(string cheatedDataName, int currentValue, int newValue, int secretValue,
            int secretStraightValue, int secretInverseValue, int simpleEncryptedValue)
        {
            this.cheatedDataName = cheatedDataName;
            this.newValue = newValue;
            this.currentValue = currentValue;
            this.secretValue = secretValue;
            this.secretStraightValue = secretStraightValue;
            this.secretInverseValue = secretInverseValue;
            this.simpleEncryptedValue = simpleEncryptedValue;
        }

        public void AddParameters(System.Collections.Generic.Dictionary<string, object> params_)
        {
            var separator = "_";
            // The order is current, new, secret, straight, inverse, simple. Example: 100, 150,
            // 100, 100, 500, 100 gives 100_150_100_100_500_100.
            string activitySource = currentValue + separator + newValue + separator + secretValue + separator +
                                    secretStraightValue + separator +
                                    secretInverseValue + separator + simpleEncryptedValue;

            params_.SetParam(AnalyticsManager.Param.type, "cheat");
            params_.SetParam(AnalyticsManager.Param.details, cheatedDataName);
            params_.SetParam("activity_source", activitySource);
        }
    }
}
