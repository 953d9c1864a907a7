/*
 * Shows the cooking progress of one item in a convertor and, after it finishes, an optional burn
 * countdown. Setup stores the parameters, resets both bars and starts converting. The time manager
 * then calls UpdateTime each tick of the secondary channel, which moves from the converting phase
 * to the burning phase and stops when the burn bar fills. With instant convert enabled, the widget
 * briefly enlarges and becomes clickable, and a click runs the callback given to Setup.
 */
using System.Collections;
using LorviRa;
using LorviRa.Foundation.Base.TimeManagement;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class ConvertorTimerPresenter : Base, Updatable
{
    [SerializeField] private Image convertTimerImage;
    
    public Image foodImage;
    public Sprite burningSprite;

    private System.Action callbackFunc;

    private bool converting;
    private float convertTimer;
    private float convertTime;
    private bool isBurningEnabled;

    private bool burning;
    private float burnTimer;
    private float burnTime;
    [SerializeField] private Image burnTimerImage;

    private bool isInstantConvertEnabled;

    private Vector2 initPosition = Vector2.zero;

    private ConvertorPresenter convertorPresenter;
    private FoodConfig cookingFood;

    /// <summary>
    /// Registration happens here and removal in OnDestroy, so UpdateTime is called even before
    /// Setup. The null check on convertorPresenter covers that gap.
    /// </summary>
    private void Awake()
    {
        ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.secondaryTimeChannel);
    }

    public ConvertorTimerPresenter Setup(ConvertorPresenter convertorPresenter, FoodConfig cookingFood, float convertingTime, float burningTime, bool overCookEnabled, bool instantConvertEnabled, System.Action callback)
    {
        this.convertorPresenter = convertorPresenter;
        this.cookingFood = cookingFood;
        this.convertTime = convertingTime;
        this.burnTime = burningTime;
        this.isBurningEnabled = overCookEnabled;
        this.isInstantConvertEnabled = instantConvertEnabled;
        this.callbackFunc = callback;

        // The current position is kept so that the enlarged instant-convert pose can be undone
        // later by StartInstantConvert or OnClick.
        initPosition = rectTransform.anchoredPosition;

        Reset();
        StartConverting();

        return this;
    }

    private void OnDestroy()
    {
        ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
    }

    /// <summary>
    /// Hides and empties both bars, clears both phases and disables the button, so each Setup call
    /// starts from zero.
    /// </summary>
    private void Reset()
    {
        convertTimerImage.gameObject.SetActive(false);
        burnTimerImage.gameObject.SetActive(false);
        convertTimerImage.fillAmount = 0f;
        burnTimerImage.fillAmount = 0f;

        converting = false;
        convertTimer = 0f;

        burning = false;
        burnTimer = 0f;

        GetComponent<Button>().interactable = false;
    }

    private void StartConverting()
    {
        convertTimerImage.gameObject.SetActive(true);

        // The coroutine runs alongside the normal timer. Because converting is still set below,
        // the bar keeps progressing during the half second the button is clickable.
        if (isInstantConvertEnabled)
        {
            StartCoroutine(StartInstantConvert());
        }

        converting = true;

        if (foodImage != null)
        {
            foodImage.sprite = cookingFood.image;
        }
    }

    /// <summary>
    /// Ends the converting phase. A widget tagged Serve stops here with no burning. When burning is
    /// off, the widget is deactivated; otherwise the burn bar and the burning sprite are shown.
    /// </summary>
    private void StartBurning()
    {
        converting = false;
        if (tag == "Serve")
        {
            return;
        }

        if (!isBurningEnabled)
        {
            gameObject.SetActive(false);
            return;
        }

        burnTimerImage.gameObject.SetActive(true);

        burning = true;

        if (foodImage != null)
        {
            foodImage.sprite = burningSprite;
        }
    }

    private IEnumerator StartInstantConvert()
    {
        GetComponent<Button>().interactable = true;
        rectTransform.Scale(2.0f, 2.0f, 2.0f);
        rectTransform.anchoredPosition = Vector2.zero;

        yield return new WaitForSeconds(0.5f);

        GetComponent<Button>().interactable = false;
        rectTransform.localScale = Vector3.one;
        rectTransform.anchoredPosition = initPosition;

    }

    /// <summary>
    /// Moves the timer to its end, so the next UpdateTime call sees convertTimer &gt;= convertTime
    /// and switches to StartBurning.
    /// </summary>
    public void InstantConvert()
    {
        convertTimer = convertTime;
    }

    public void OnClick()
    {
        rectTransform.localScale = Vector3.one;
        rectTransform.anchoredPosition = initPosition;


        GetComponent<Button>().interactable = false;

        callbackFunc();
    }

    public void UpdateTime(float dt)
    {
        if (convertorPresenter == null)
        {
            return;
        }

        if (converting)
        {
            convertTimerImage.fillAmount = Mathf.Clamp01(convertorPresenter.convertTime/convertTime);
            
            convertTimer += dt;
            // With convertTime 5 and dt 0.1 the threshold is reached after about 50 ticks.
            // StartBurning clears converting, so this branch fires only once.
            if (convertTimer >= convertTime)
            {
                StartBurning();
            }
        }

        if (burning)
        {
            burnTimer += dt;
            // The fill grows from 0 to 1 over burnTime: 1.5 s into a 3 s burn gives 0.5. Once it
            // is full, burning stops and the bar stays full.
            burnTimerImage.fillAmount =  Mathf.Clamp01(burnTimer / burnTime);
            if (burnTimer >= burnTime)
            {
                burning = false;
            }
        }
    }
}
