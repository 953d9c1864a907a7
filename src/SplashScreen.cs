/*
 * Drives the splash scene. Start runs the registered start-up action, plays the opening theme and
 * sends an app-load analytics event, and Update fills the loading bar over three seconds.
 * EndSplashWithDelay loads the Game scene with activation held back and schedules LoadScene on the
 * UnityClock with a delay of 3 to allow activation. It also resets the static start-up action and
 * the auto-transition flag. The state is static, so SetStartUpAction must be called before Start
 * for the action to run.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LorviRa;
using LorviRa.Foundation.Unity;

public class SplashScreen : MonoBehaviour
{
    [SerializeField] private Image loadingBar;

    private float timer = 0.0f;
    private float maxLoadingBarWidth = 350.0f;
    private float totalTime = 3.0f;
    private static Action onStartAction = () => { };
    private static bool shouldAutoTransitToGame = true;
    private static AsyncOperation sceneLoadingOperation = null;

    private void Start()
    {
        // The full bar width is read from the layout, replacing the 350 initializer.
        this.maxLoadingBarWidth = loadingBar.rectTransform.rect.width;
        this.loadingBar.rectTransform.SetAnchordWidth(0.0f);
        onStartAction();

        var gameSoundService = ServiceLocator.Find<GameSoundService>();
        gameSoundService.PlayOpeningTheme();

        AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.AppLoad, null, null, null);
    }

    private void Update()
    {
        this.timer += Time.deltaTime;

        if (timer < totalTime)
            loadingBar.rectTransform.SetAnchordWidth(timer / totalTime * maxLoadingBarWidth);
    }

    public static void SetStartUpAction(Action onStartAction)
    {
        SplashScreen.onStartAction = onStartAction;
    }

    public static void DisableAutoTransitionToGameScene()
    {
        shouldAutoTransitToGame = false;
    }

    public static void EndSplashWithDelay()
    {
        sceneLoadingOperation = SceneManager.LoadSceneAsync("Game");
        sceneLoadingOperation.allowSceneActivation = false;
        ServiceLocator.Find<UnityClock>().Schedule(3, LoadScene);
        onStartAction = () => { };
        shouldAutoTransitToGame = true;
    }

    private static void LoadScene()
    {
        sceneLoadingOperation.allowSceneActivation = true;
    }

}
