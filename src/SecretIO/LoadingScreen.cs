/*
 * Shows a loading message for about two seconds after leaving the main menu. If the Game screen
 * has not opened by then, it resets the grid and shows a new message. One second later it creates
 * the player base again under the saved name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SecretIO
{
    public class LoadingScreen : MonoBehaviour
    {
        private float openTime;

        bool isStopped = false;

        public Text text;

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
            if (current == UIScreenType.Loading && previous == UIScreenType.MainMenu)
            {
                Debug.Log("start coroutine");

                text.text = "Locating your base...";

                openTime = Time.realtimeSinceStartup;
                // Cleared on each new start and set when Game opens, so a running coroutine then
                // skips the reset.
                isStopped = false;

                StartCoroutine(WaitAndRegenerateGame());
            }
            else if (current == UIScreenType.Game)
                isStopped = true;
        }

        IEnumerator WaitAndRegenerateGame()
        {
            // Polls once per frame against real time, so the time scale does not stretch this
            // two-second wait.
            while (Time.realtimeSinceStartup - openTime < 2f)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!isStopped)
            {
                GridManager.instance.ResetGame();

                text.text = "Map is full. Joining new lobby..";

                // WaitForSeconds uses scaled time, unlike the real-time wait above.
                yield return new WaitForSeconds(1);
                GridManager.instance.CreatePlayerBase(Values.instance.PlayerName);
            }
        }


    }
}
