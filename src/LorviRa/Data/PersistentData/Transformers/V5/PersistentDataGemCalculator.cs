/*
 * Migration step that estimates how many gems to reward a player from their old saved profile.
 * Transform loads the stored profile and combines three estimates. The first is net coins earned,
 * converted at 80 coins per gem. The second is net salts, counted from mega ingredients found and
 * mega recipes cooked, minus the salts that stages already rewarded, at 2 gems per salt. The third
 * is a 7-gem deduction per player level. The tables built in the constructor supply the per-item,
 * per-recipe and per-stage values, and the result is stored under RewardedGems only when it
 * reaches 25.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TelreTro;
using LorviRa.Foundation.Base.PersistentData;
using LorviRa.Foundation.Base.PersistentDataTransformation;

namespace LorviRa.Data.PersistentData.Transformers.V5
{
	public class PersistentDataGemCalculator : PersistentDataTransformer
	{
		/// <summary>
		/// Transform sets this before calling any helper, and every helper reads from it, so the
		/// helpers are valid only after it has loaded.
		/// </summary>
		private Profile.ProfileVer3 profile;

		/// <summary>
		/// Coin value per convertor id, indexed by the convertor's level; levels past the end of a
		/// list use its last entry.
		/// </summary>
		private Dictionary<int, List<int>> itemsUpgradeCoins = new Dictionary<int, List<int>>();
		/// <summary>
		/// Coin value for each owned set item id; ids that are not listed count as 0.
		/// </summary>
		private Dictionary<int, int> itemSetCoins = new Dictionary<int, int>();

		/// <summary>
		/// Salts credited for each cooked mega recipe id.
		/// </summary>
		private Dictionary<int, int> megaRecipeSalts = new Dictionary<int, int>();
		/// <summary>
		/// Stage ids that use the higher per-star coin amounts in CalculateStagesGold.
		/// </summary>
		private HashSet<int> vipLevels = new HashSet<int>();
		/// <summary>
		/// Salts per stage id, with one entry per star; RewardedSaltsOf sums the first
		/// starLevelPassed entries.
		/// </summary>
		private Dictionary<int, List<int>> stagesRewardedSalts = new Dictionary<int, List<int>>();

		public PersistentDataGemCalculator()
		{
			itemsUpgradeCoins.Add(801, new List<int> { 0, 500, 1000, 5000, 10000, 25000, 25000, 25000 });
			itemsUpgradeCoins.Add(701, new List<int> { 0, 0, 2500, 7500, 15000, 25000, 50000, 100000 });
			itemsUpgradeCoins.Add(401, new List<int> { 0, 1000, 2500, 7500, 15000, 25000, 50000, 100000 });
			itemsUpgradeCoins.Add(501, new List<int> { 0, 500, 1000, 5000, 10000, 25000, 25000, 25000 });
			itemsUpgradeCoins.Add(201, new List<int> { 0, 500, 1000, 5000, 10000, 25000, 25000, 25000 });
			itemsUpgradeCoins.Add(301, new List<int> { 0, 1000, 2500, 7500, 15000, 25000, 50000, 100000 });
			itemsUpgradeCoins.Add(601, new List<int> { 0, 1000, 2500, 7500, 15000, 25000, 25000, 25000 });
			itemsUpgradeCoins.Add(101, new List<int> { 0, 1000, 2500, 7500 });
			itemsUpgradeCoins.Add(901, new List<int> { 0 });

			megaRecipeSalts.Add(500026, 1);
			megaRecipeSalts.Add(500027, 5);
			megaRecipeSalts.Add(500029, 15);
			megaRecipeSalts.Add(500031, 28);
			megaRecipeSalts.Add(500030, 35);
			megaRecipeSalts.Add(500028, 9);

			vipLevels.Add(2007);
			vipLevels.Add(2014);
			vipLevels.Add(2021);
			vipLevels.Add(2026);
			vipLevels.Add(2032);
			vipLevels.Add(2038);

			stagesRewardedSalts.Add(2004, new List<int> { 0, 2, 0 });
			stagesRewardedSalts.Add(2005, new List<int> { 0, 1, 1 });
			stagesRewardedSalts.Add(2007, new List<int> { 0, 1, 0 });
			stagesRewardedSalts.Add(2008, new List<int> { 1, 0, 0 });
			stagesRewardedSalts.Add(2009, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2010, new List<int> { 0, 1, 0 });
			stagesRewardedSalts.Add(2011, new List<int> { 1, 0, 1 });
			stagesRewardedSalts.Add(2012, new List<int> { 1, 0, 0 });
			stagesRewardedSalts.Add(2013, new List<int> { 1, 1, 0 });
			stagesRewardedSalts.Add(2014, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2015, new List<int> { 1, 0, 1 });
			stagesRewardedSalts.Add(2016, new List<int> { 1, 0, 1 });
			stagesRewardedSalts.Add(2017, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2018, new List<int> { 0, 1, 0 });
			stagesRewardedSalts.Add(2019, new List<int> { 1, 1, 0 });
			stagesRewardedSalts.Add(2020, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2021, new List<int> { 0, 2, 1 });
			stagesRewardedSalts.Add(2022, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2023, new List<int> { 1, 1, 2 });
			stagesRewardedSalts.Add(2024, new List<int> { 0, 1, 2 });
			stagesRewardedSalts.Add(2025, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2026, new List<int> { 2, 2, 2 });
			stagesRewardedSalts.Add(2027, new List<int> { 1, 2, 1 });
			stagesRewardedSalts.Add(2028, new List<int> { 1, 1, 2 });
			stagesRewardedSalts.Add(2029, new List<int> { 0, 1, 2 });
			stagesRewardedSalts.Add(2030, new List<int> { 1, 2, 1 });
			stagesRewardedSalts.Add(2031, new List<int> { 2, 2, 2 });
			stagesRewardedSalts.Add(2032, new List<int> { 2, 3, 3 });
			stagesRewardedSalts.Add(2033, new List<int> { 1, 2, 2 });
			stagesRewardedSalts.Add(2034, new List<int> { 0, 2, 2 });
			stagesRewardedSalts.Add(2035, new List<int> { 1, 2, 2 });
			stagesRewardedSalts.Add(2036, new List<int> { 1, 2, 2 });
			stagesRewardedSalts.Add(2037, new List<int> { 1, 1, 1 });
			stagesRewardedSalts.Add(2038, new List<int> { 2, 2, 2 });

			itemSetCoins.Add(90102, 15300);
			itemSetCoins.Add(20102, 5100);
			itemSetCoins.Add(50102, 5100);
			itemSetCoins.Add(30102, 20500);
			itemSetCoins.Add(40102, 12300);
			itemSetCoins.Add(70102, 8200);
			itemSetCoins.Add(80102, 10200);
			itemSetCoins.Add(90101, 6100);
			itemSetCoins.Add(20101, 2000);
			itemSetCoins.Add(50101, 2000);
			itemSetCoins.Add(30101, 8200);
			itemSetCoins.Add(40101, 4900);
			itemSetCoins.Add(70101, 3200);
			itemSetCoins.Add(80101, 4100);
			itemSetCoins.Add(90103, 30750);
			itemSetCoins.Add(20103, 10250);
			itemSetCoins.Add(50103, 10250);
			itemSetCoins.Add(30103, 41000);
			itemSetCoins.Add(40103, 24600);
			itemSetCoins.Add(70103, 16400);
			itemSetCoins.Add(80103, 20500);
		}

		public void Transform()
		{
			string profileSaveData = PlayerPrefsEx.GetString("profile", string.Empty);
			profile = JsonUtility.FromJson<Profile.ProfileVer3>(profileSaveData);

			// Negative coin or salt estimates are floored at 0 so they cannot pull the total down;
			// the level deduction is not floored.
			int coinsGems = Math.Max(0, ConvertGainedCoinsToGems());
			int saltsGems = Math.Max(0, CalculateSaltGems());
			int playerLevelGems = CalculatePlayerLevelGem();

			// Example: 20 coin gems, 6 salt gems, 50 owned gems and level 5 (28 gems) give
			// 20+6+50-28-10 = 38, which falls inside the 0 to 700 clamp.
			int totalRewardedGems = coinsGems + saltsGems + profile.totalGem - playerLevelGems - 10;
			totalRewardedGems = Mathf.Clamp(totalRewardedGems, 0, 700);

			PlayerPrefsEx.SetString("ShowOldUserIntroduction", string.Empty);
			// The previous value is removed first, so a total below 25 leaves no RewardedGems key
			// behind.
			PlayerPrefsEx.DeleteKey("RewardedGems");
			if (totalRewardedGems >= 25)
			{
				PlayerPrefsEx.SetInt("RewardedGems", totalRewardedGems);
			}
			// Writes the PlayerPrefs changes to disk now instead of waiting for the application to
			// quit.
			PlayerPrefs.Save();
		}

		private int ConvertGainedCoinsToGems()
		{
			// Coins held, minus 2000, plus coins spent on items, minus coins earned from stages,
			// then divided by 80 with truncation. Example: 6000 held, 3500 spent and 4000 earned
			// give (6000-2000+3500-4000)/80 = 43.
			return (profile.totalCoin - 2000 + CalculateItemsSpentCoins() - CalculateStagesGold()) / 80;
		}

		private int CalculateItemsSpentCoins()
		{
			int spentCoins = 0;

			// item upgrade
			foreach (var item in profile.currentConvertors)
			{
				// Each current convertor is priced from the upgrade table at its level.
				spentCoins += ItemUpgradeCoin(item);
			}

			// Sets
			foreach (var item in profile.ownedConvertorItems)
			{
				// Each owned set item is priced from itemSetCoins.
				spentCoins += ItemCoin(item);
			}

			return spentCoins;
		}

		private int ItemUpgradeCoin(Profile.ProfileVer2.ConvertorProgressData item)
		{
			if (!itemsUpgradeCoins.ContainsKey(item.id))
				return 0;

			List<int> costs = itemsUpgradeCoins[item.id];
			if (costs == null)
				return 0;

			// Levels at or past the end of the list take its last value; for example, id 101 at
			// level 6 yields 7500.
			if (item.level >= costs.Count)
			{
				return costs.Last();
			}

			return costs[item.level];
		}

		private int ItemCoin(int item)
		{
			if (itemSetCoins.ContainsKey(item))
			{
				return itemSetCoins[item];
			}
			return 0;
		}

		private int CalculateStagesGold()
		{
			int stageGolds = 0;

			// Only the first region is counted. Each played stage adds coins per passed star, with
			// VIP stages paying more; for example, a non-VIP stage with the first two stars passed
			// adds 450+600 = 1050.
			foreach (var progress in profile.regionProgressDatas[0].levelProgressDatas)
			{
				if (!progress.isPlayed)
					continue;

				if (IsVIP(progress))
				{
					if (progress.isUnoStarPassed)
						stageGolds += 1000;
					if (progress.isDueStarPassed)
						stageGolds += 1200;
					if (progress.isTreStarPassed)
						stageGolds += 1500;
				}
				else
				{
					if (progress.isUnoStarPassed)
						stageGolds += 450;
					if (progress.isDueStarPassed)
						stageGolds += 600;
					if (progress.isTreStarPassed)
						stageGolds += 800;
				}
			}

			return stageGolds;
		}

		private int CalculateSaltGems()
		{
			// Like the stage totals, only the first region's mega recipes are counted.
			var megaRecipes = profile.regionProgressDatas[0].megaRecipeProgressDatas;

			int cookedReceipesSalts = 0;
			foreach (var item in megaRecipes)
			{
				if (item.isCooked)
				{
					cookedReceipesSalts += SaltsFor(item);
				}
			}

			int rewardedSalts = 0;
			foreach (var progress in profile.regionProgressDatas[0].levelProgressDatas)
			{
				if (progress.isPlayed)
				{
					rewardedSalts += RewardedSaltsOf(progress);
				}
			}

			// Example: 10 mega ingredients found, recipe 500027 cooked (5 salts) and stage 2004
			// passed with 2 stars (0+2 salts) give (10+5-2)*2 = 26.
			return (
					((profile.megaIngredientsProgressDatas[0].numberFound)
					 + cookedReceipesSalts
					 - rewardedSalts) * 2
				);
		}

		private int CalculatePlayerLevelGem()
		{
			// Level 1 deducts nothing, and each further level deducts 7; for example, level 4
			// gives 21.
			return (profile.level - 1) * 7;
		}

		private int RewardedSaltsOf(Profile.ProfileVer1.LevelProgressData progress)
		{
			if (!stagesRewardedSalts.ContainsKey(progress.id))
				return 0;

			int rewardedSalts = 0;
			List<int> rewardes = stagesRewardedSalts[progress.id];
			if (rewardes == null)
				return rewardedSalts;

			// The loop stops at the list length or at starLevelPassed, whichever comes first; for
			// example, stage 2021 at 2 stars gives 0+2 = 2, and a star level of 0 or less adds
			// nothing.
			for (int i = 0; i < rewardes.Count && i <= progress.starLevelPassed - 1; i++)
			{
				rewardedSalts += rewardes[i];
			}

			return rewardedSalts;
		}

		private int SaltsFor(Profile.ProfileVer1.MegaRecipeProgressData m)
		{
			// Recipe ids that are not listed contribute no salts.
			if (megaRecipeSalts.ContainsKey(m.id))
				return megaRecipeSalts[m.id];
			return 0;
		}

		private bool IsVIP(Profile.ProfileVer1.LevelProgressData progress)
		{
			return vipLevels.Contains(progress.id);
		}
	}
}
