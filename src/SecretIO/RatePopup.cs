/*
 * Runs the rating prompt as a chain of dialogs in one panel. ShowPopup records the launch count
 * and opens the first dialog, whose answers lead to the rate dialog or the didn't-like dialog.
 * Every dialog reuses the same three buttons, hiding each one that has no action and replacing its
 * listeners. The final answer is saved to PlayerPrefs as RateStatus, along with a remind date when
 * the player chooses later. The texts come from Values, and Awake must have set instance before
 * ShowPopup is called.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SecretIO
{
    /// <summary>
    /// The rating dialogs, shown in one panel; each answer closes the panel or replaces the dialog.
    /// Buttons hold their label Text as child 0.
    /// </summary>
    public class RatePopup : MonoBehaviour
    {
        public enum RatePopupStatus { NotShown, Remind, Rated, Never }

        public static RatePopup instance = null;

        public GameObject panel;
        public Text titleText;
        public Text messageText;
        public Button okButton;
        public Button laterButton;
        public Button noButton;
        public string storeUrl;

        public static RatePopupStatus RateStatus
        {
            // The status is stored as an int; a missing key reads 0, which is NotShown.
            get { return (RatePopupStatus)PlayerPrefs.GetInt("RateStatus", 0); }
            set { PlayerPrefs.SetInt("RateStatus", (int)value); }
        }

        public static int RateSessionCount
        {
            get { return PlayerPrefs.GetInt("RateSessionCount", 0); }
            set { PlayerPrefs.SetInt("RateSessionCount", value); }
        }

        public static string RemindDate
        {
            get { return PlayerPrefs.GetString("RemindDate", string.Empty); }
            set { PlayerPrefs.SetString("RemindDate", value); }
        }

        void Awake()
        {
            instance = this;
        }

        public static void ShowPopup()
        {
            // Stores the current launch count from UIScreenController.
            RateSessionCount = UIScreenController.instance.SessionCount;
            instance.ShowWannaRate();
        }

        void ShowWannaRate()
        {
            var values = Values.instance;
            ShowDialog(values.WannaRateTitle, values.WannaRateMessage,
                values.WannaRateOkButton, ShowRate,
                null, null,
                values.WannaRateNoButton, ShowDidntLike);
        }

        void ShowRate()
        {
            var values = Values.instance;
            ShowDialog(values.RateTitle, values.RateMessage,
                values.RateButton, () =>
                {
                    Application.OpenURL(storeUrl);
                    Close(RatePopupStatus.Rated);
                },
                values.RateLaterButton, () =>
                {
                    // In this custom format the slashes become the current culture's date
                    // separator, and month and day have no leading zeros.
                    RemindDate = System.DateTime.Now.ToString("M/d/yyyy");
                    Close(RatePopupStatus.Remind);
                },
                values.RateNoButton, () => Close(RatePopupStatus.Never));
        }

        void ShowDidntLike()
        {
            var values = Values.instance;
            ShowDialog(values.DidntLikeTitle, values.DidntLikeMessage,
                values.DidntLikeOkButton, () => Close(RatePopupStatus.Never),
                null, null,
                null, null);
        }

        void ShowDialog(string title, string message, string ok, UnityAction onOk, string later, UnityAction onLater, string no, UnityAction onNo)
        {
            panel.SetActive(true);
            titleText.text = title;
            messageText.text = message;
            SetButton(okButton, ok, onOk);
            SetButton(laterButton, later, onLater);
            SetButton(noButton, no, onNo);
        }

        void SetButton(Button button, string label, UnityAction onClick)
        {
            // A null action hides the button; its label is still set, even to null.
            button.gameObject.SetActive(onClick != null);
            button.transform.GetChild(0).GetComponent<Text>().text = label;
            // Clearing the listeners first keeps the previous dialog's action from firing along
            // with the new one.
            button.onClick.RemoveAllListeners();
            if (onClick != null)
                button.onClick.AddListener(onClick);
        }

        void Close(RatePopupStatus status)
        {
            // The status is saved before the panel hides.
            RateStatus = status;
            panel.SetActive(false);
        }
    }
}
