/*
 * Center panel of the result screen, comparing the user (left) with the opponent (right) in each
 * score category and then revealing rows one per second. Init writes all values and colors while
 * hiding every text and reward object. FixedUpdate advances a step counter that UpdateStep uses to
 * scale in each row in turn, ending with the reward objects. The winner's chef icon is shown at
 * once.
 */
using System.Collections.Generic;
using DG.Tweening;
using LorviRa.Game.PvP;
using Network;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
  public class PvpResultCenterObject : MonoBehaviour
  {
    public List<Text> deliveredDishes;
    public List<Text> premiumIngredient;
    public List<Text> combo;
    public List<Text> tip;
    public List<Text> total;

    public Text rewardCoin;
    public Text rewardChef;
    public GameObject rewardCoinObject;
    public GameObject rewardChefObject;
    public GameObject chefObjectLeft;
    public GameObject chefObjectRight;

    public GameObject rewardTextObject;

    public Color redColor = Color.red;
    public Color greenColor = Color.green;

    /// <summary>
    /// Seconds gathered since the last step; a step fires once this reaches timePeriod.
    /// </summary>
    private float timeCounter;
    private const float timePeriod = 1f;

    /// <summary>
    /// Next reveal step, 0 to 4; at 5 the reveal stops.
    /// </summary>
    private int currentStep = 0;

    public void Init(HttpPvpResultEvent data, string winType)
    {
      var profileManager = ServiceLocator.Find<PvpProfileManager>();
      var changes = data.changes;
      var userId = profileManager.GetUserProfileData().UserId;
      var opponentUserId = profileManager.GetOpponentProfileData().UserId;
      // Both ids must be present in the result changes; otherwise an error is logged and the texts
      // keep their values, though rows are still hidden and revealed.
      if (changes.ContainsKey(userId) && changes.ContainsKey(opponentUserId))
      {
        var userResult = changes[userId];
        var opponentResult = changes[opponentUserId];

        SetValue(deliveredDishes, userResult.scoreBase, opponentResult.scoreBase);
        SetValue(premiumIngredient, userResult.scorePremiumIngredient, opponentResult.scorePremiumIngredient);
        // Combo is shown as 0 to 0, and no reveal step covers it, so its texts stay hidden after
        // SetValue.
        SetValue(combo, 0, 0);
        SetValue(tip, userResult.scoreTips, opponentResult.scoreTips);
        SetValue(total, userResult.GetTotalScore(), opponentResult.GetTotalScore());

        rewardCoin.SetText(userResult.coinReward.ToString());
        // The chef-hat change is index 0 of walletChange; a positive value gets a "+" prefix, so 3
        // shows "+3", while -2 shows "-2" unchanged.
        var rewardChefText = userResult.walletChange[0].ToString();
        if (userResult.walletChange[0] > 0)
        {
          rewardChefText = "+" + rewardChefText;
        }
        else if (userResult.coinReward <= 0)
        {
          rewardTextObject.SetActive(false);
        }

        rewardChef.SetText(rewardChefText);
      }
      else
      {
        Debug.LogError("Wrong result data: " + changes);
      }

      rewardCoinObject.SetActive(false);
      rewardChefObject.SetActive(false);
      chefObjectLeft.SetActive(false);
      chefObjectRight.SetActive(false);

      UpdateChefIcons(winType);
    }

    private void SetValue(List<Text> textList, int leftValue, int rightValue)
    {
      textList[0].SetText(leftValue.ToString());
      textList[1].SetText(rightValue.ToString());

      // The higher value turns green and the lower red; on a tie the colors are left as they were.
      if (leftValue < rightValue) 
      {
        textList[0].color = redColor;
        textList[1].color = greenColor;
      }
      else if (leftValue > rightValue)
      {
        textList[0].color = greenColor;
        textList[1].color = redColor;
      }
      
      // Texts start hidden so that UpdateStep can scale them in.
      textList[0].gameObject.SetActive(false);
      textList[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Time builds up in fixedDeltaTime steps; each step fires about one second after the previous
    /// one, the first included, so all five finish after about five seconds.
    /// </summary>
    public void FixedUpdate()
    {
      if (currentStep < 5)
      {
        if (timeCounter >= timePeriod)
        {
          UpdateStep(currentStep);
          currentStep++;
          timeCounter = 0;
        }
        else
        {
          timeCounter += Time.fixedDeltaTime;
        }
      }
    }

    private void UpdateStep(int step)
    {
      var list = new List<GameObject>();
      
      if (step == 0)
      {
        list.Add(deliveredDishes[0].gameObject);
        list.Add(deliveredDishes[1].gameObject);
      }
      else if (step == 1)
      {
        list.Add(premiumIngredient[0].gameObject);
        list.Add(premiumIngredient[1].gameObject);
      }
      else if (step == 2)
      {
        list.Add(tip[0].gameObject);
        list.Add(tip[1].gameObject);
      }
      else if (step == 3)
      {
        list.Add(total[0].gameObject);
        list.Add(total[1].gameObject);
      }
      else if (step == 4)
      {
        list.Add(rewardCoinObject);
        list.Add(rewardChefObject);
      }

      if (list.Count > 0)
      {
        foreach (var element in list)
        {
          // Each element gets its own paused sequence that scales it from 0 up to its current
          // scale in 0.35 s; the object is activated before the sequence plays.
          var mySequence = DOTween.Sequence().Pause();
          mySequence.Append(element.GetRectTransform().DOScale(0f, 0.35f).From());
          element.SetActive(true);
          mySequence.Play();
        }
      }
    }

    private void UpdateChefIcons(string winType)
    {
      // winType "2" shows the left chef and "3" the right one; any other value shows neither.
      if (winType == "2")
      {
        chefObjectLeft.SetActive(true);
      }
      else if (winType == "3")
      {
        chefObjectRight.SetActive(true);
      }
    }
  }
}
