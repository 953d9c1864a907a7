/*
 * Keeps the state of the current PvP match: the allowed power-ups and premium ingredients, the
 * recipe order sequence, match settings, ready flags and both sides' picks. Init resets everything
 * through Clear and then stores the allowed items. InitMatchSequence later builds the recipe queue
 * and settings from the sequence response, and InitOpponentSelectedItems stores the opponent's
 * picks. IsBothReady combines the two ready flags.
 */
using System.Collections.Generic;
using LorviRa.Game.Gameplay;
using Network;
using UnityEngine;

namespace LorviRa.Game.PvP
{
  public class PvpMatchData
  {
    public string PvpMatchId;

    public bool isBurningActive = false;
    public float matchDuration = 0;
    public int maxActiveSlot = 0;
    public int matchCount;
    public string menuId;
    public string menuRegion;
    public int winCount;
    public bool isUserReady = false;
    public bool isOpponentReady = false;
    public bool isOpponentLeft = false;
    public int[] availablePowerUps;
    public int[] availablePremiumIngredients;

    public HashSet<RecipeConfig> recipes = new HashSet<RecipeConfig>();
    public Queue<OrderingSequenceStep> sequence = new Queue<OrderingSequenceStep>();

    public List<int> selectedPowerUps = new List<int>();
    public List<int> selectedPremiumIngredients = new List<int>();
    public List<int> opponentSelectedPowerUps = new List<int>();
    public List<int> opponentSelectedPremiumIngredients = new List<int>();

    public void Init(HttpInitMatchEvent data)
    {
      Clear();
      availablePowerUps = data.validPowerUps;
      availablePremiumIngredients = data.validPremiumIngredients;
      isUserReady = false;
      isOpponentReady = false;
      isOpponentLeft = false;
    }

    public void InitMatchSequence(HttpMatchSequenceEvent data)
    {
      var recipeCollection = ServiceLocator.Find<RecipeDatabase>();

      recipes.Clear();
      sequence.Clear();
      // Each entry is a pair: index 0 is the recipe id looked up in RecipeDatabase, and index 1 is
      // passed as the second argument of OrderingSequenceStep. Unknown ids are logged and skipped,
      // so the queue can be shorter than the input.
      foreach (var data2 in data.sequence)
      {
        var recipe = recipeCollection.Find(data2[0]);
        if (recipe == null)
        {
          Debug.LogErrorFormat("Could not find recipe with id {0}", data2[0]);
          continue;
        }

        sequence.Enqueue(new OrderingSequenceStep(recipe, data2[1]));
        // recipes is a set, so a recipe used in several steps is stored once while the queue keeps
        // every step in order.
        recipes.Add(recipe);
      }

      menuRegion = data.region;
      matchDuration = data.duration;
      maxActiveSlot = data.maxSlot;
      isBurningActive = data.isBurningActive;
    }

    public void InitOpponentSelectedItems(RealTimeMatchMadeEvent data)
    {
      // The event's lists are assigned by reference and replace the lists created here, so a later
      // Clear empties whatever lists these fields then refer to.
      opponentSelectedPowerUps = data.powerUps;
      opponentSelectedPremiumIngredients = data.premiumIngredients;
    }

    public bool IsBothReady()
    {
      return isUserReady && isOpponentReady;
    }

    public void Clear()
    {
      // Clear leaves availablePowerUps and availablePremiumIngredients untouched; Init overwrites
      // them right after calling it.
      PvpMatchId = string.Empty;
      recipes.Clear();
      sequence.Clear();
      isBurningActive = false;
      matchDuration = 0;
      maxActiveSlot = 0;
      matchCount = 0;
      menuId = string.Empty;
      menuRegion = string.Empty;
      winCount = 0;
      isUserReady = false;
      isOpponentReady = false;
      isOpponentLeft = false;
      selectedPowerUps.Clear();
      selectedPremiumIngredients.Clear();
      opponentSelectedPowerUps.Clear();
      opponentSelectedPremiumIngredients.Clear();
    }
  }
}
