/*
 * Holds the game's tuning values as a scene singleton. Area, unit, camera, color, rate popup and
 * player settings are set in the inspector and read through read-only properties. The controller
 * type and the player id are runtime state written by other classes, and the player name lives in
 * PlayerPrefs. Start builds gamma-space copies of the palette and loads a list of names from a
 * Resources text asset. The rate dialog strings are fixed in code and exposed only through
 * getters.
 */
using UnityEngine;

namespace SecretIO
{
    public class Values : MonoBehaviour
    {
        public bool debugEnabled;

        /// <summary>
        /// Set by the first Awake; later copies destroy their own GameObject.
        /// </summary>
        public static Values instance = null;

        [Header("Area Settings")]
        [SerializeField]
        private int areaSize;
        [SerializeField]
        private Color borderColor;


        [SerializeField]
        private int baseSize;
        [SerializeField]
        private float gridSize;

        [Header("Unit Settings")]
        [SerializeField]
        private float playerSpeed;
        [SerializeField]
        private int maxPlayerSize;
        [SerializeField]
        private int minSpawnDist;
        [SerializeField]
        private Transform playerPrefab;
        [SerializeField]
        private Transform aiPrefab;
        [SerializeField]
        private Transform emptyUnitPrefab;

        [Header("Camera Settings")]
        [SerializeField]
        private float minimumCameraSize;
        [SerializeField]
        private float maximumCameraSize;
        [SerializeField]
        private float[] cameraResizeValues;
        [SerializeField]
        private float zoomSpeed;

        /// <summary>
        /// Not serialized. SettingsScreen sets it from PlayerPrefs at start and whenever a control
        /// toggle turns on.
        /// </summary>
        private ControllerType controllerType;

        [Header("Color Settings")]
        public Color[] colors;
        [HideInInspector]
        public Color[] gammaColors;

        [HideInInspector]
        public string[] names;

        [Header("Wanna Rate Popup Settings")]
        public RatePopupValues rate;

        [Header("Later Rate Settings")]
        public RatePopupValues laterRate;

        [Header("Player Settings")]
        [HideInInspector]
        public int playerId = -1;
        /// <summary>
        /// Read from PlayerPrefs on every get, with a default when nothing is saved. The setter
        /// saves immediately.
        /// </summary>
        [HideInInspector]
        public string PlayerName
        {
            get
            {
                return PlayerPrefs.GetString("PlayerName", "landix.io");
            }
            set
            {
                PlayerPrefs.SetString("PlayerName", value);
            }
        }

        string wannaRateTitle = "Do you enjoy Landix.io?";
        string wannaRateMessage = "We are happy to see you play Landix.io. How do you feel about the game?";
        string wannaRateOkButton = "I LOVE IT! :)";
        string wannaRateNoButton = "NOT GOOD";
        string rateTitle = "Would you rate and review?";
        string rateMessage = "You can help us by giving an honest review to show others that you love Landix.io! Thanks for your support!";
        string rateButton = "Yes, of course!";
        string rateLaterButton = "Later";
        string rateNoButton = "No, thanks";
        string didntLikeTitle = "We will make it better!";
        string didntLikeMessage = "Sorry that you don't enjoy Landix.io that much! This is our promise to make Landix.io better! We truly believe that you'll love upcoming updates!";
        string didntLikeOkButton = "OK";

        void Awake()
        {
            if (instance == null)
                instance = this;
            else
                Destroy(gameObject);

            // Copies the inspector flag into GamePhoDebug, which MainMenuController logs through.
            GamePhoDebug.enabled = debugEnabled;
        }

        /// <summary>
        /// Rounds down to an even number for non-negative sizes: 11 gives 10, and 10 stays 10.
        /// </summary>
        public int AreaSize { get { return areaSize - areaSize % 2; } }
        public Color BorderColor { get { return borderColor; } }

        public int BaseSize { get { return baseSize; } }
        public float GridSize { get { return gridSize; } }

        

        public float PlayerSpeed { get { return playerSpeed; } }
        public int MaxPlayerSize { get { return maxPlayerSize; } }
        public int MinSpawnDist { get { return minSpawnDist; } }
        public Transform PlayerPrefab { get { return playerPrefab; } }
        public Transform AiPrefab { get { return aiPrefab; } }
        public Transform EmptyUnitPrefab { get { return emptyUnitPrefab; } }

        public float MinimumCameraSize { get { return minimumCameraSize; } }
        public float MaximumCameraSize { get { return maximumCameraSize; } }
        /// <summary>
        /// Thresholds for ScoreUIController.SetCameraSize. The array itself is returned, so callers
        /// share it.
        /// </summary>
        public float[] CameraResizeValues { get { return cameraResizeValues; } }
        public float ZoomSpeed { get { return zoomSpeed; } }

        public ControllerType ControllerType { get { return controllerType; } set { controllerType = value; } }


        

        public string WannaRateTitle { get { return wannaRateTitle; } }
        public string WannaRateMessage { get { return wannaRateMessage; } }
        public string WannaRateOkButton { get { return wannaRateOkButton; } }
        public string WannaRateNoButton { get { return wannaRateNoButton; } }

        public string RateTitle { get { return rateTitle; } }
        public string RateMessage { get { return rateMessage; } }
        public string RateButton { get { return rateButton; } }
        public string RateLaterButton { get { return rateLaterButton; } }
        public string RateNoButton { get { return rateNoButton; } }

        public string DidntLikeTitle { get { return didntLikeTitle; } }
        public string DidntLikeMessage { get { return didntLikeMessage; } }
        public string DidntLikeOkButton { get { return didntLikeOkButton; } }

        void Start()
        {
            // gammaColors holds gamma-space copies of the palette, with the same indices as colors.
            gammaColors = new Color[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                gammaColors[i] = colors[i].gamma;

                ReadNames();
            }
        }

        /// <summary>
        /// Splits on '\n' only, so a file with CRLF line endings leaves '\r' at the end of each
        /// name, and a final newline adds an empty last entry. Resources.Load returns null when the
        /// asset is missing, which makes textFile.text throw.
        /// </summary>
        private void ReadNames()
        {
            var textFile = Resources.Load("name-list") as TextAsset;
            names = textFile.text.Split('\n');
        }
    }

    /// <summary>
    /// Thresholds for one rate popup stage. MainMenuController needs a game longer than MinGameTime
    /// seconds, a highscore above MinScore, and at least AfterSession sessions since
    /// RatePopup.RateSessionCount.
    /// </summary>
    [System.Serializable]
    public class RatePopupValues
    {
        [SerializeField]
        private int afterSession;
        [SerializeField]
        private int minScore;
        [SerializeField]
        private int minGameTime;

        public int AfterSession { get { return afterSession; } }
        public int MinScore { get { return minScore; } }
        public int MinGameTime { get { return minGameTime; } }
    }


}
