/*
 * Builds one level pin on the map from a LevelData. It picks the Normal or VIP visual set, shows
 * the earned stars or done mark and a reward icon, and keeps the tap callback. After a win,
 * State_Map calls InitializeNewStateAnimation to shrink the newest mark and reward to zero and get
 * the coin reward. It then calls ShowNewStateAnimation to grow them back with effects. Both calls
 * rely on pinObject and rewardObject, which Setup fills, so Setup must run first.
 */
using DG.Tweening;
using TelreTro;
using System;
using UnityEngine;
using LorviRa;

public class SelectLevelItem : Base
{
    /// <summary>
    /// One visual variant of the pin. Setup picks levelNormal or levelVIP by the level's type and
    /// touches only that variant's objects.
    /// </summary>
    [Serializable]
    public class SelectLevelItemStruct
    {
        public GameObject content;
        public GameObject firstStar;
        public GameObject secondStar;
        public GameObject thirdStar;
        public GameObject doneMark;
        public LocalText label;
    }

    public SelectLevelItemStruct levelNormal;
    public SelectLevelItemStruct levelVIP;

    [Space(10f)]
    public RectTransform coinReward;
    public RectTransform saltReward;
    public RectTransform megaRecipeReward;

    [Header("Animation")]
    public Animation pinAnimation;
    public GameObject lightEffect;
    public GameObject starEffect;

    /// <summary>
    /// Set by SetupReward only while stars remain. It stays null for fully starred pins, and
    /// ShowNewStateAnimation then skips the reward step.
    /// </summary>
    private RectTransform rewardObject;
    /// <summary>
    /// The highest achievement shown: the done mark, else the second star, else the first star.
    /// </summary>
    private RectTransform pinObject;

    public LevelData data;
    private Action<SelectLevelItem> callbackFunc;

    public SelectLevelItem Setup(LevelData level, Action<SelectLevelItem> callback)
    {
        data = level;
        callbackFunc = callback;

        SelectLevelItemStruct item = null;
        if (level.levelRef.type == LevelConfig.Type.Normal)
        {
            item = levelNormal;
        }
        else if (level.levelRef.type == LevelConfig.Type.VIP)
        {
            item = levelVIP;
        }

        // Locked pins keep all content hidden and store only the data and the callback.
        if (data.isUnlocked)
        {
            SetupAnimation();

            item.label.SetText(data.levelRef.levelIndex.ToString());
            item.label.gameObject.SetActive(true);

            // With all three stars only the done mark shows, and no reward icon is set up.
            if (data.isTreStarPassed)
            {
                item.doneMark.SetActive(true);
                pinObject = item.doneMark.GetRectTransform();
            }
            else
            {
                if (data.isUnoStarPassed)
                {
                    item.firstStar.SetActive(true);
                    pinObject = item.firstStar.GetRectTransform();
                }
                // Checked after the first star, so a pin with both stars ends with the second star
                // as pinObject.
                if (data.isDueStarPassed)
                {
                    item.secondStar.SetActive(true);
                    pinObject = item.secondStar.GetRectTransform();
                }
                SetupReward();
            }

            item.content.SetActive(true);
        }

        return this;
    }

    private void SetupAnimation()
    {
        // The idle pin animation plays on unlocked pins with no star yet, except on the final
        // level.
        if (data.isUnoStarPassed == false && !KitchenManager.IsFinalLevel(data))
        {
            pinAnimation.Play();
        }
    }

    private void SetupReward()
    {
        // Reward icon priority is the mega recipe, then any mega ingredient, else coins.
        if (data.levelConfig.reward.megaRecipeReward != null)
        {
            megaRecipeReward.gameObject.SetActive(true);
            rewardObject = megaRecipeReward;
        }
        else if (data.levelConfig.reward.megaIngredientsReward.Count > 0)
        {
            saltReward.gameObject.SetActive(true);
            rewardObject = saltReward;
        }
        else
        {
            coinReward.gameObject.SetActive(true);
            rewardObject = coinReward;
        }
    }

    public int InitializeNewStateAnimation()
    {
        // Requires Setup to have set pinObject, which a pin with no star passed leaves unset;
        // rewardObject is skipped when a fully starred pin leaves it unset.
        if (rewardObject != null)
        {
            rewardObject.Scale(Vector3.zero);
        }
        pinObject.Scale(Vector3.zero);

        // Returns the coin reward of the highest tier passed. State_Map turns it into one flying
        // coin per 100.
        if (data.isTreStarPassed)
        {
            return data.levelRef.treStarReward.coinReward;
        }
        else if (data.isDueStarPassed)
        {
            return data.levelRef.dueStarReward.coinReward;
        }
        else
        {
            return data.levelRef.unoStarReward.coinReward;
        }
    }

    public void ShowNewStateAnimation(Action callback)
    {
        Sequence seq = DOTween.Sequence();
        // The sequence is paused while steps are appended and played at the end. The reward grows
        // over 0.5s, then the star effect spawns; the pin grows over 0.5s; the whole item returns
        // to scale 1 over 0.2s; then the light effect spawns and the callback runs.
        seq.Pause();

        if (rewardObject != null)
        {
            seq.Append(rewardObject.DOScale(1f, 0.5f));
            seq.AppendCallback(() => {
                Instantiate(starEffect, rewardObject, false).SetActive(true);
            });
        }
        seq.Append(pinObject.DOScale(1f, 0.5f));
        seq.Append(rectTransform.DOScale(1f, 0.2f));
        seq.AppendCallback(() => {
            Instantiate(lightEffect, rectTransform, false).SetActive(true);
        });
        seq.Play().OnComplete(callback.Invoke);
    }

    public void OnClick()
    {
        // Fully starred and locked pins only log a localized message and stop here. The callback,
        // tutorial check and analytics run only for playable pins.
        if (data.isTreStarPassed || data.isUnlocked == false)
        {
            if (data.isTreStarPassed)
            {
                ServiceLocator.Find<LorviRa.Foundation.Base.Logging.InGameMessageLogger>().Log(LocalizationService.Get(111300));
            }
            else if (data.isUnlocked == false)
            {
                ServiceLocator.Find<LorviRa.Foundation.Base.Logging.InGameMessageLogger>().Log(LocalizationService.Get(111306));
            }

            return;
        }

        callbackFunc(this);
        Tutorial.Check(Tutorial.ConditionType.Tap, data.levelRef, gameManager.TutorialSequenceNumber);
        AnalyticsManager.SendMainMenuEventAdjust(LorviRa.AnalyticsEventType.MapStage);
    }

}
