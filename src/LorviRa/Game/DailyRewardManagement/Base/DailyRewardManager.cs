/*
 * Tracks progress through a list of daily reward collections and decides when the next reward may
 * be claimed. Availability comes from the last claim time and an hour offset: the next reward
 * unlocks at that hour, on the day after the claim or on the same day if the claim came before
 * that hour. A claim applies the current reward, propagates a DailyRewardClaimedEvent through the
 * EventManager, then advances the indices, staying on the final collection once it is reached.
 * Collections must be added before any current reward is read.
 */
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.SystemUtilities;
using System;
using System.Collections.Generic;

namespace LorviRa.Game.DailyRewardManagement.Base
{
    public class DailyRewardManager : Service
    {
        private int dayAvailabilityHourOffset = 0;
        private List<DailyRewardCollection> rewardCollections = new List<DailyRewardCollection>();
        private int currentRewardCollectionIndex = 0;
        private int currentRewardIndex = 0;
        /// <summary>
        /// DateTime.MinValue means no claim has been made, so the first availability check compares
        /// against a date in year 1 and passes at once.
        /// </summary>
        private DateTime lastRewardDate = DateTime.MinValue;

        public DailyRewardManager()
        {            
            // The ConfigurationManager is looked up while this object is being built, so it must
            // already be registered with the ServiceLocator.
            ConfigurationManager configurationService = ServiceLocator.Find<ConfigurationManager>();
            configurationService.Configure(this);
        }

        public bool IsRewardAvailable()
        {
            return CurrentDateTime() >= NextRewardDateFor(lastRewardDate);
        }

        public void TryClaimCurrentDayReward()
        {
            if (IsRewardAvailable())
            {
                ClaimCurrentDayReward();
            }
        }

        public void AddRewardCollection(DailyRewardCollection rewardCollection)
        {
            rewardCollections.Add(rewardCollection);
        }

        public void SetDayAvailabilityHourOffset(int offest)
        {
            dayAvailabilityHourOffset = offest;
        }

        public DailyReward CurrentReward()
        {
            return CurrentRewardCollection().Get(currentRewardIndex);
        }

        public DailyRewardCollection CurrentRewardCollection()
        {
            return rewardCollections[currentRewardCollectionIndex];
        }

        public int CurrentRewardCollectionIndex()
        {
            return currentRewardCollectionIndex;
        }

        public int CurrentRewardIndex()
        {
            return currentRewardIndex;
        }

        public DateTime LastRewardDate()
        {
            return lastRewardDate;
        }

        public void SetLastRewardDate(DateTime date)
        {
            lastRewardDate = date;
        }

        public DateTime NextRewardDate()
        {
            return NextRewardDateFor(lastRewardDate);
        }

        /// <summary>
        /// The indices are not checked here; an out-of-range pair only throws when CurrentReward or
        /// CurrentRewardCollection next reads it.
        /// </summary>
        public void SetCurrentRewardIndexs(int collectionIndex, int rewardIndex)
        {
            currentRewardCollectionIndex = collectionIndex;
            currentRewardIndex = rewardIndex;
        }

        /// <summary>
        /// The claim time is recorded and the event is built before UpdateNextRewardData, so the
        /// event carries the indices and reward of the day just claimed rather than the next one.
        /// </summary>
        private void ClaimCurrentDayReward()
        {
            lastRewardDate = CurrentDateTime();
            CurrentReward().Apply();
            ServiceLocator.Find<EventManager>().Propagate(new DailyRewardClaimedEvent(currentRewardCollectionIndex, currentRewardIndex, CurrentReward()), this);
            UpdateNextRewardData();
        }

        private void UpdateNextRewardData()
        {
            currentRewardIndex++;
            // Once the incremented index passes the last reward of the collection, progress rolls
            // over to the next collection.
            if (CurrentRewardCollection().IsBeyondLast(currentRewardIndex))
            {
                GoToNextRewardCollection();
            }
        }

        private void GoToNextRewardCollection()
        {
            currentRewardIndex = 0;
            // Clamped at the last collection. With 3 collections, finishing collection 2 keeps
            // index 2 and restarts at reward 0, so the final collection repeats.
            currentRewardCollectionIndex = Math.Min(currentRewardCollectionIndex + 1, rewardCollections.Count - 1);
        }

        /// <summary>
        /// With offset 5, a claim at 14:00 on day D gives D+1 at 05:00. A claim at 03:00 on day D
        /// gives D at 05:00, two hours later, because that claim still falls in the previous day's
        /// window.
        /// </summary>
        private DateTime NextRewardDateFor(DateTime dateTime)
        {
            if (dateTime.Hour >= dayAvailabilityHourOffset)
            {
                return dateTime.Date.AddDays(1).AddHours(dayAvailabilityHourOffset);
            }
            else
            {
                return dateTime.Date.AddHours(dayAvailabilityHourOffset);
            }
        }

        private DateTime CurrentDateTime()
        {
            // Every time check goes through the SystemClock service, so availability follows
            // whatever that clock reports.
            return ServiceLocator.Find<SystemClock>().CurrentDate();
        }
    }
}
