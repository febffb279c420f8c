/*
 * Lets the player pick Swipe, left D-pad or right D-pad control. The choice is saved in
 * PlayerPrefs as the enum name and mirrored into Values.instance.ControllerType. Start restores
 * the saved choice and ticks its toggle before adding listeners, and each listener reacts only
 * when its toggle turns on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SecretIO
{
    public class SettingsScreen : MonoBehaviour
    {
        public static SettingsScreen instance = null;

        ControllerType CurrentController
        {
            // Defaults to Swipe when nothing is saved. Enum.Parse throws if the saved text names
            // no ControllerType member.
            get { return (ControllerType)Enum.Parse(typeof(ControllerType), PlayerPrefs.GetString("ControllerType", "Swipe")); }
            set {
                Values.instance.ControllerType = value;

                PlayerPrefs.SetString("ControllerType", value.ToString());
            }
        }

        public ToggleGroup controllerTypeToggleGroup;
        public Toggle swipeToggle;
        public Toggle dpadLeftToggle;
        public Toggle dpadRightToggle;
        private void Awake()
        {
            // A second instance destroys its own GameObject and leaves instance unchanged.
            if (instance == null)
                instance = this;
            else
                Destroy(gameObject);
        }


        private void Start()
        {
            var currentController = CurrentController;

            Values.instance.ControllerType = currentController;

            if(currentController == ControllerType.DPadLeft)
            {
                dpadLeftToggle.isOn = true;
            }else if(currentController == ControllerType.DPadRight)
            {
                dpadRightToggle.isOn = true;
            } else if(currentController == ControllerType.Swipe)
            {
                swipeToggle.isOn = true;
            }


            // Listeners are added after the initial isOn set, so restoring the saved choice does
            // not write it back. A toggle switching off inside the group is ignored.
            dpadLeftToggle.onValueChanged.AddListener(isOn =>
            {
                if(isOn)
                    CurrentController = ControllerType.DPadLeft;
            });

            dpadRightToggle.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                    CurrentController = ControllerType.DPadRight;
            });

            swipeToggle.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                    CurrentController = ControllerType.Swipe;
            });
        }
    }
}
