// The scene, as a Unity scene would hold it, built in code; the private serialized fields are set
// as the inspector would.
using System.Reflection;
using SecretIO;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Every object is built while Engine.Load holds the lifecycle back, so no Awake, OnEnable or
    /// Start runs while fields are wired here. The static instance fields therefore stay unset
    /// until Build returns, and only lambdas that read them at click time may use them.
    /// </summary>
    public static void Build()
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<FollowingCamera>();

        var managers = new GameObject("Managers");
        var values = managers.AddComponent<Values>();
        var screens = managers.AddComponent<UIScreenController>();
        managers.AddComponent<ScoreManager>();
        var grid = managers.AddComponent<GridManager>();
        managers.AddComponent<GridMeshManager>();
        var rate = managers.AddComponent<RatePopup>();
        var events = managers.AddComponent<UIEventManager>();
        var swipe = managers.AddComponent<SwipeManager>();

        var ui = new GameObject("UI");
        var menu = ui.AddComponent<MainMenuController>();
        var settings = ui.AddComponent<SettingsScreen>();
        var game = ui.AddComponent<GameScreen>();
        var loading = ui.AddComponent<LoadingScreen>();
        var scores = ui.AddComponent<ScoreUIController>();

        // Each panel is a child of UI, so deactivating a panel also hides its controls, whose
        // activeInHierarchy follows the parent.
        var menuPanel = Child(ui, "MainMenu");
        menu.highscoreDefaultText = "Highscore";
        menu.lastScoreDefaultText = "Last score";
        menu.rankDefaultText = "Rank";
        menu.highscoreText = Label(menuPanel, "highscoreText", "Highscore");
        menu.lastScoreText = Label(menuPanel, "lastScoreText", "Last score");
        menu.rankText = Label(menuPanel, "rankText", "Rank");
        menu.nameInput = Add<InputField>(menuPanel, "nameInput");
        menu.playButton = Add<Button>(menuPanel, "playButton");
        // The lambda reads UIScreenController.instance when the button is clicked, by which time
        // Awake has set it.
        Add<Button>(menuPanel, "settingsButton").onClick.AddListener(() => UIScreenController.instance.ChangeScreen(UIScreenType.Settings));
        menu.newControllerAlert = Label(menuPanel, "newControllerAlert", "New controls in Settings!").transform;
        menu.newControllerAlert.gameObject.SetActive(false);

        var loadingPanel = Child(ui, "Loading");
        loading.text = Label(loadingPanel, "loadingText");

        var gamePanel = Child(ui, "Game");
        grid.scoreUIController = scores;
        scores.capturedBlocksText = Label(gamePanel, "capturedBlocksText");
        scores.playerRank = Label(gamePanel, "playerRank");
        // Five rows are named rank1 to rank5, and each has labels such as rank1Text, preset to the
        // row's number.
        scores.ranks = new RankListItem[5];
        for (int i = 0; i < 5; i++)
        {
            var row = Add<RankListItem>(gamePanel, "rank" + (i + 1));
            row.rankText = Label(row.gameObject, "rank" + (i + 1) + "Text", (i + 1).ToString());
            row.nameText = Label(row.gameObject, "name" + (i + 1) + "Text");
            row.scoreText = Label(row.gameObject, "score" + (i + 1) + "Text");
            scores.ranks[i] = row;
        }
        game.swipeManager = swipe;
        game.dpadCanvas = Child(gamePanel, "dpadCanvas");
        game.dpadLeft = Add<JoystickDPad>(game.dpadCanvas, "dpadLeft").gameObject;
        game.dpadLeft.transform.position = new Vector3(200, 200);
        game.dpadRight = Add<JoystickDPad>(game.dpadCanvas, "dpadRight").gameObject;
        game.dpadRight.transform.position = new Vector3(1720, 200);
        // Buttons direction0 to direction5 report their index to UIEventManager.
        for (int i = 0; i < 6; i++)
        {
            // The copy gives each lambda its own value; capturing i directly would share the
            // single loop variable, and every button would send 6.
            int direction = i;
            Add<Button>(game.dpadCanvas, "direction" + i).onClick.AddListener(() => events.DirectionButtonClick(direction));
        }
        // The pad canvas and both pads start inactive, so their behaviours get no Awake or
        // OnEnable from Load.
        game.dpadCanvas.SetActive(false);
        game.dpadLeft.SetActive(false);
        game.dpadRight.SetActive(false);

        var settingsPanel = Child(ui, "Settings");
        settings.controllerTypeToggleGroup = Add<ToggleGroup>(settingsPanel, "controllerTypeToggleGroup");
        settings.swipeToggle = Add<Toggle>(settingsPanel, "swipeToggle");
        settings.dpadLeftToggle = Add<Toggle>(settingsPanel, "dpadLeftToggle");
        settings.dpadRightToggle = Add<Toggle>(settingsPanel, "dpadRightToggle");
        // The three controller toggles share one group.
        foreach (var toggle in new[] { settings.swipeToggle, settings.dpadLeftToggle, settings.dpadRightToggle })
            toggle.group = settings.controllerTypeToggleGroup;
        Add<Button>(settingsPanel, "backButton").onClick.AddListener(() => UIScreenController.instance.ChangeScreen(UIScreenType.MainMenu));

        // ChangeScreen activates screens[(int)type], so this order must follow UIScreenType:
        // MainMenu, Loading, Game, Settings.
        screens.screens = new[] { menuPanel, loadingPanel, gamePanel, settingsPanel };

        rate.storeUrl = "https://example.com/store/secretio";
        // The popup panel is not one of the screens, so screen changes never hide or show it;
        // RatePopup does that itself.
        rate.panel = Child(ui, "RatePopup");
        rate.titleText = Label(rate.panel, "title");
        rate.messageText = Label(rate.panel, "message");
        rate.okButton = Add<Button>(rate.panel, "okButton");
        rate.laterButton = Add<Button>(rate.panel, "laterButton");
        rate.noButton = Add<Button>(rate.panel, "noButton");
        // Each button gets one child label, okLabel, laterLabel or noLabel, which is its child 0
        // as RatePopup.SetButton expects.
        foreach (var button in new[] { rate.okButton, rate.laterButton, rate.noButton })
            Label(button.gameObject, button.gameObject.name.Replace("Button", "Label"));
        rate.panel.SetActive(false);

        // The player object serves as a prefab: it is inactive before any component is added, so
        // none of its scripts wake or update, and Instantiate returns an active copy.
        var player = new GameObject("Player");
        player.SetActive(false);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Player>().divider = 5;
        // The player's name label is a child object that holds a TextMesh.
        Add<TextMesh>(player, "Name");

        values.debugEnabled = true;
        // Set finds fields by name through reflection, so each boxed value must fit its field's
        // type: 30 goes in as an int and 0.2f as a float.
        Set(values, "areaSize", 30);
        Set(values, "baseSize", 3);
        Set(values, "gridSize", 0.2f);
        Set(values, "playerSpeed", 1f);
        Set(values, "minSpawnDist", 8);
        Set(values, "playerPrefab", player.transform);
        Set(values, "minimumCameraSize", 5f);
        Set(values, "maximumCameraSize", 10f);
        Set(values, "cameraResizeValues", new float[] { 50, 100, 200, 400 });
        Set(values, "zoomSpeed", 0.5f);
        // Red rises and green falls by 1/8 per colour: i = 0 gives (0, 1, 0.5), and i = 4 gives
        // (0.5, 0.5, 0.5).
        values.colors = new Color[8];
        for (int i = 0; i < 8; i++)
            values.colors[i] = new Color(i / 8f, 1 - i / 8f, 0.5f);
        values.rate = RateValues(1, 10, 10);
        values.laterRate = RateValues(1, 10, 10);
    }

    /// <summary>
    /// The new object registers itself with Engine before it is parented, and setting the parent
    /// through Transform adds it to the parent's children list.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        var label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // With these flags, GetField finds only fields declared on the target's own type, not
        // private fields of its base classes; a wrong name gives null and throws a
        // NullReferenceException here.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The rate thresholds are built the same way, as private fields set on a new RatePopupValues.
    /// </summary>
    static RatePopupValues RateValues(int afterSession, int minScore, int minGameTime)
    {
        var rateValues = new RatePopupValues();
        Set(rateValues, "afterSession", afterSession);
        Set(rateValues, "minScore", minScore);
        Set(rateValues, "minGameTime", minGameTime);
        return rateValues;
    }
}
