/*
 * Drives the main menu. On each screen change it refreshes the score texts, and it times each game
 * from entering the Game screen to returning to the menu. On that return it picks at most one
 * follow-up: a first rate popup, a reminder rate popup or an interstitial ad. It also shows a
 * sliding alert until the Settings screen is first opened, and keeps the shown flag in
 * PlayerPrefs. Start fills the name field from saved values and wires the play button to save the
 * name and create the player base.
 */
using DG.Tweening;
using SecretIO;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public string highscoreDefaultText;
    public string lastScoreDefaultText;
    public string rankDefaultText;

    public Text highscoreText;
    public Text lastScoreText;
    public Text rankText;
    public InputField nameInput;
    public Button playButton;

    float gameStart;

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0. The default 0 makes it false on the first run.
    /// </summary>
    public bool NewControllerAlertShowed
    {
        get { return PlayerPrefs.GetInt("NewControllerAlertShowed", 0) == 1; }
        set { PlayerPrefs.SetInt("NewControllerAlertShowed", value ? 1 : 0); }
    }

    public Transform newControllerAlert;

    protected virtual void OnEnable()
    {
        UIScreenController.OnScreenChanged += Handle_OnScreenChange;
    }

    protected virtual void OnDisable()
    {
        UIScreenController.OnScreenChanged -= Handle_OnScreenChange;
    }

    public virtual void Handle_OnScreenChange(UIScreenType current, UIScreenType previous)
    {
        if (current == UIScreenType.MainMenu)
        {
            highscoreText.text = highscoreDefaultText + " " + ScoreManager.instance.Highscore + "!";
            lastScoreText.text = lastScoreDefaultText + " " + ScoreManager.instance.LastScore + "!";

            // A LastRank of 0 or less empties the rank line instead of showing it.
            if (ScoreManager.instance.LastRank > 0)
                rankText.text = rankDefaultText + " " + ScoreManager.instance.LastRank + "!";
            else
                rankText.text = string.Empty;
        }
        else if (current == UIScreenType.Game)
            gameStart = Time.realtimeSinceStartup;


        if (previous == UIScreenType.Game && current == UIScreenType.MainMenu)
        {
            // Measured from the gameStart stamped when the Game screen opened.
            float gameLength = Time.realtimeSinceStartup - gameStart;


            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Game Lenght", gameLength);

            GamePhoDebug.Log("gameLength : " + gameLength);
            GamePhoDebug.Log("session diff : " + ( UIScreenController.instance.SessionCount - RatePopup.RateSessionCount));

            // The three branches are exclusive, so one return to the menu gives at most one popup
            // or ad. Session gap example: SessionCount 5 and RateSessionCount 2 give 3, which
            // passes an AfterSession of 3. Score and game time must be strictly above their
            // thresholds.
            if (RatePopup.RateStatus == RatePopup.RatePopupStatus.NotShown &&
                gameLength > Values.instance.rate.MinGameTime &&
                ScoreManager.instance.Highscore > Values.instance.rate.MinScore &&
                UIScreenController.instance.SessionCount - RatePopup.RateSessionCount >= Values.instance.rate.AfterSession
            )
            {
                RatePopup.ShowPopup();
            }
            else if (RatePopup.RateStatus == RatePopup.RatePopupStatus.Remind &&
                gameLength > Values.instance.laterRate.MinGameTime &&
                ScoreManager.instance.Highscore > Values.instance.laterRate.MinScore &&
                UIScreenController.instance.SessionCount - RatePopup.RateSessionCount >= Values.instance.laterRate.AfterSession &&
                !RatePopup.RemindDate.Equals(System.DateTime.Now.ToString("M/d/yyyy"))
            )
            {
                // Reached only in the Remind state. It is skipped when RemindDate holds today's
                // date in M/d/yyyy form.
                RatePopup.ShowPopup();
            }
            else if (gameLength > 15)
            {
                // Reached only when neither popup applies and the game lasted more than 15
                // seconds.
                AdManager.instance.ShowInterstitialAd();
            }
        }

        // Runs only on the first visit to Settings. DOKill stops the endless slide started in
        // Start before the alert is hidden.
        if (!NewControllerAlertShowed && current == UIScreenType.Settings)
        {
            NewControllerAlertShowed = true;
            newControllerAlert.DOKill();
            newControllerAlert.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        nameInput.text = Values.instance.PlayerName;

        // Pulses the play button up to scale 1.1 and back, 0.5 seconds each way, forever.
        playButton.transform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        playButton.onClick.AddListener(() => {
            Values.instance.PlayerName = nameInput.text;
            GridManager.instance.CreatePlayerBase(nameInput.text); 
        }) ;

        if (!NewControllerAlertShowed)
        {
            newControllerAlert.gameObject.SetActive(true);
            // Slides the alert to local x 775 and back forever, until the first Settings visit
            // kills the tween.
            newControllerAlert.DOLocalMoveX(775f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
        }
    }
}
