/*
 * Shows one screen panel at a time and announces each change, with the new and previous type,
 * through OnScreenChanged. The first instance claims the static instance and counts a launch in
 * PlayerPrefs, and any later copy destroys its own object. Start opens the main menu.
 */
using UnityEngine;

namespace SecretIO
{
    public class UIScreenController : MonoBehaviour
    {
        public static UIScreenController instance = null;

        public delegate void ScreenChangeEvent(UIScreenType current, UIScreenType previous);
        public static event ScreenChangeEvent OnScreenChanged;

        /// <summary>
        /// One panel for each UIScreenType, in the order of its values.
        /// </summary>
        public GameObject[] screens;

        private UIScreenType currentScreenType;

        public UIScreenType CurrentScreenType { get { return currentScreenType; } }

        /// <summary>
        /// The number of launches, counted once in Awake.
        /// </summary>
        public int SessionCount
        {
            get { return PlayerPrefs.GetInt("SessionCount", 0); }
            set { PlayerPrefs.SetInt("SessionCount", value); }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Only the surviving instance counts a launch, so a duplicate adds nothing.
                SessionCount++;
            }
            else
                Destroy(gameObject);
        }

        void Start()
        {
            ChangeScreen(UIScreenType.MainMenu);
        }

        public void ChangeScreen(UIScreenType screenType)
        {
            // currentScreenType starts as MainMenu, the enum's default, so the first change from
            // Start reports MainMenu as the previous screen too.
            var previous = currentScreenType;
            currentScreenType = screenType;

            // This relies on screens being ordered as the UIScreenType values.
            for (int i = 0; i < screens.Length; i++)
                screens[i].SetActive(i == (int)screenType);

            if (OnScreenChanged != null)
                OnScreenChanged.Invoke(screenType, previous);
        }
    }
}
