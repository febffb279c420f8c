/*
 * Keeps the in-game leaderboard and the player's own score line up to date from a list of
 * ScoreInfo entries. UpdateScoreList sorts by score, fills the fixed rank rows and hides the spare
 * ones. It records the player's score and rank in ScoreManager. While the Game screen is open, it
 * also steps the camera's orthographic size by score through SetCameraSize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

namespace SecretIO
{
    /// <summary>
    /// One unit's score entry. Its id also indexes Values.instance.colors to give the row color.
    /// </summary>
    public class ScoreInfo
    {
        public string name;
        public int score;
        public int id;

        public ScoreInfo(int id, string name, int score)
        {
            this.id = id;
            this.name = name;
            this.score = score;
        }
    }

    public class ScoreUIController : MonoBehaviour
    {
        public RankListItem[] ranks;
        public Text capturedBlocksText;
        public Text playerRank;

        private float currentSize;

        private void Start()
        {
            currentSize = Values.instance.MinimumCameraSize;
        }

        public void UpdateScoreList(List<ScoreInfo> scoreList)
        {
            // Sorts the caller's list in place, highest score first. List.Sort is not stable, so
            // equal scores can swap order between calls.
            scoreList.Sort((a, b) => b.score.CompareTo(a.score));

            var playerId = Values.instance.playerId;

            // Rows past the end of the list are hidden; with 3 entries and 5 rows, rows 3 and 4
            // are hidden.
            if (scoreList.Count < ranks.Length)
            {
                for (int i = scoreList.Count; i < ranks.Length; i++)
                {
                    ranks[i].HideItem();
                }
            }
            

            bool playerScoreFound = false;

            for (int i = 0; i < scoreList.Count; i++)
            {
                // Entries past the last row still count toward the player's rank.
                if (i < ranks.Length)
                    ranks[i].ShowItem(scoreList[i].name, scoreList[i].score, Values.instance.colors[scoreList[i].id]);

                if (scoreList[i].id == playerId)
                {
                    capturedBlocksText.text = scoreList[i].score + string.Empty;
                    playerRank.text = (i + 1) + string.Empty;
                    ScoreManager.instance.LastScore = scoreList[i].score;
                    ScoreManager.instance.LastRank = i + 1;

                    if (UIScreenController.instance.CurrentScreenType == UIScreenType.Game)
                        SetCameraSize(scoreList[i].score);

                    playerScoreFound = true;
                }
                    
            }

            // When the player's id is absent, both texts show 0 while ScoreManager keeps its
            // earlier values.
            if (!playerScoreFound)
            {
                capturedBlocksText.text = "0";
                playerRank.text = "0";
            }


        }

        /// <summary>
        /// The first threshold at or above the score picks the step. For example, min 10, max 20
        /// and 5 thresholds give a step of 2, so the third match gives 14. Above every threshold
        /// the size is the maximum.
        /// </summary>
        private void SetCameraSize(int score)
        {
            float size = Values.instance.MaximumCameraSize;

            float[] sizes = Values.instance.CameraResizeValues;
            // With no thresholds the loop never runs and the size stays at the maximum.
            float resizeStep = (Values.instance.MaximumCameraSize - Values.instance.MinimumCameraSize) / sizes.Length;

            for (int i = 0; i < sizes.Length; i++)
            {
                if (score <= sizes[i])
                {
                    size = Values.instance.MinimumCameraSize + resizeStep * i;
                    break;
                }

            }

            // currentSize starts at the minimum in Start. A tween starts only when the target
            // changes, so repeated updates at one size do not restart it. ZoomSpeed is passed as
            // the tween's duration.
            if (size != currentSize)
            {
                currentSize = size;
                DOTween.To(() => Camera.main.orthographicSize, x => Camera.main.orthographicSize = x, currentSize, Values.instance.ZoomSpeed);
            }
        }

    }
}
