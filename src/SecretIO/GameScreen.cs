/*
 * Shows the control overlay that matches Values.instance.ControllerType while the Game screen is
 * open: one D-pad side with its canvas, or the swipe manager. Leaving Game switches all of them
 * off.
 */
using SecretIO;
using UnityEngine;
using UnityEngine.UI;

namespace SecretIO
{
    public class GameScreen : MonoBehaviour
    {
        public GameObject dpadCanvas;
        public GameObject dpadLeft;
        public GameObject dpadRight;
        public SwipeManager swipeManager;

        private void OnEnable()
        {
            UIScreenController.OnScreenChanged += Handle_OnScreenChange;
        }

        private void OnDisable()
        {
            UIScreenController.OnScreenChanged -= Handle_OnScreenChange;
        }

        public void Handle_OnScreenChange(UIScreenType current, UIScreenType previous)
        {
            if (current == UIScreenType.Game)
            {
                ControllerType controllerType = Values.instance.ControllerType;

                // Entering Game only switches objects on. They are switched off in the else
                // branch, when Game is the screen being left.
                if (controllerType == ControllerType.DPadLeft)
                {
                    dpadCanvas.SetActive(true);
                    dpadLeft.SetActive(true);
                }
                else if (controllerType == ControllerType.DPadRight)
                {
                    dpadCanvas.SetActive(true);
                    dpadRight.SetActive(true);
                }

                // Enabled only for Swipe, so the D-pad modes do not also take swipes.
                swipeManager.enabled = controllerType == ControllerType.Swipe; 
            }    
            else if (previous == UIScreenType.Game)
            {
                dpadCanvas.SetActive(false);
                dpadLeft.SetActive(false);
                dpadRight.SetActive(false);
                swipeManager.enabled = false;
            }
        }
    }
}
