/*
 * Level definition asset: index, type, a localized name, the convertors and ingredients on show,
 * premium ingredients, rewards for one, two and three stars, a VIP client with bonus gold, new
 * recipes, per-star conditions and available power-ups. The nested serializable types keep
 * inspector data and turn it into gameplay objects. StageStarConfig bundles an ordering flow, a
 * WinCondition and ClosingConditions for one star tier; WinCondition builds a coin or delivery
 * condition, and ClosingCondition creates a checker by reflection from a stored type name.
 */
using LorviRa.Data.Configuration;
using LorviRa.Utiltiy.Base;
using LorviRa.Game.Gameplay;
using DalreTor.HexaWord.Utility;
using TelreTro;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Level")]
public class LevelConfig : ScriptableObject
{

	[HideInInspector]
	public static int idCounter = 1;

	[InspectorButton(100, "Generate Id", "GenerateId")]
	public int id;
	[RalbeRio.ShapeRunner.Utility.Button("Set Ingredients and Convertors ", "AddIngredientsAndConvertors")]
	public string addIngredientsAndConvertors;

	public int levelIndex;

	public Type type = Type.Normal;
	[PersianPreview()]
	public string displayName = string.Empty;
	public string displayName_en = string.Empty;
	public string DisplayName
	{
		get { return LocalizationService.IsEnglish ? displayName_en : displayName; }
	}

	public List<ConvertorConfig> visibleConvertors = new List<ConvertorConfig>();
	public List<FoodConfig> visibleIngredients = new List<FoodConfig>();
	public List<FoodConfig> premiumIngredients = new List<FoodConfig>();

	/// <summary>
	/// The three Reward fields below pair with one, two and three stars.
	/// </summary>
	[Space]
	[Header("---- Times")]
	
	[Header("---- Rewards")]
	[Header("- 1")]
	public Reward unoStarReward;
	[Header("- 2")]
	public Reward dueStarReward;
	[Header("- 3")]
	public Reward treStarReward;
	
	public VipClientConfig vipClient;
	public int vipFoodBonusGold;

	[Space]
	[Header("---- Orders")]
	public List<RecipeConfig> newRecipes = new List<RecipeConfig>();

	/// <summary>
	/// Sized three, one entry per star; as structs the entries start with null list and flow
	/// references and a ByCoins WinCondition of amount 0.
	/// </summary>
	[Space]
	[Header("---- Conditions")]
	public StageStarConfig[] starConfigs = new StageStarConfig[3];
	public List<ConditionConfig> unoStarConditions = new List<ConditionConfig>();
	public List<ConditionConfig> dueStarConditions = new List<ConditionConfig>();
	public List<ConditionConfig> treStarConditions = new List<ConditionConfig>();

	[Space]
	[Header("----- PowerUps")]
	public List<PowerUpConfig> availablePowerUps = new List<PowerUpConfig>();

	[Serializable]
	public enum Type
	{
		Normal = 1,
		Side = 2,
		VIP = 3
	}

	[Serializable]
	public class Reward
	{
		public int coinReward;
		public int gemReward;
		public int xpReward;
		
		public MegaRecipeConfig megaRecipeReward;
		
		public List<MegaIngredientData> megaIngredientsReward;
		public List<GrantableItemInfo> otherRewards;
	}

	[Serializable]
	public class Order
	{

		public RecipeConfig recipe;
		public int number;

		/// <summary>
		/// Copies both fields; the recipe reference is shared, not duplicated.
		/// </summary>
		public Order(Order order)
		{
			this.recipe = order.recipe;
			this.number = order.number;
		}

		public Order(RecipeConfig orderRecipe, int orderNumber)
		{
			this.recipe = orderRecipe;
			this.number = orderNumber;
		}

	}

	#region Win Condition & Stars
	[Serializable]
	public struct ClosingCondition
	{
		[DalreTor.HexaWord.Utility.Type(typeof(ClosingConditionChecker))]
		public string type;
		public float value;

		/// <summary>
		/// Type.GetType returns null for an unknown name, and a null type matches neither check, so
		/// it ends in the exception. Int-capped checkers receive value cast to int, which
		/// truncates, e.g. 2.9 becomes 2; float-capped ones get it unchanged. The type needs a
		/// public constructor taking that single argument, or Activator.CreateInstance throws.
		/// </summary>
		public ClosingConditionChecker ConvertToChecker()
		{
			var cheakerType = System.Type.GetType(type);
			if (typeof(BasicCappedClosingConditionChecker<int>).IsAssignableFrom(cheakerType))
				return (ClosingConditionChecker)Activator.CreateInstance(cheakerType, (int)value);
			else if (typeof(BasicCappedClosingConditionChecker<float>).IsAssignableFrom(cheakerType))
				return (ClosingConditionChecker)Activator.CreateInstance(cheakerType, value);
			else
				throw new Exception(string.Format("Type {0} is not supported yet.", type));
		}
	}

	[Serializable]
	public struct WinCondition
	{
		public enum Type
		{
			ByCoins,
			ByDeliveries
		}
		public Type type;
		public int amount;
		/// <summary>
		/// ByCoins and ByDeliveries build CoinWinCondition and DeliveryWinCondition from amount;
		/// any other value, such as a cast out of range, throws.
		/// </summary>
		public LorviRa.Game.Gameplay.WinCondition ConvertToGameplayCondition()
		{
			switch (type)
			{
				case Type.ByCoins:
					return new CoinWinCondition(amount);
				case Type.ByDeliveries:
					return new DeliveryWinCondition(amount);
				default:
					throw new Exception(string.Format("Type {0} is not supported yet.", this.type));
			}
		}
	}

	[Serializable]
	public struct StageStarConfig
	{
		public LevelOrderingFlowConfig orderingFlow;
		public WinCondition winCondition;
		public List<ClosingCondition> closingConditions;
	}

	#endregion
}
