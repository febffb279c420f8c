/*
 * Holds the last score and rank of the session and keeps the highscore in PlayerPrefs, raising it
 * whenever a higher last score is set.
 */
using UnityEngine;

namespace SecretIO
{
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager instance = null;

        private int lastScore;
        private int lastRank;

        void Awake()
        {
            instance = this;
        }

        public int Highscore { get { return PlayerPrefs.GetInt("Highscore", 0); } }

        /// <summary>
        /// A last score above the highscore becomes the new highscore.
        /// </summary>
        public int LastScore
        {
            get { return lastScore; }
            set
            {
                lastScore = value;
                // An equal score leaves the stored highscore as it is; a missing key reads 0.
                if (value > Highscore)
                    PlayerPrefs.SetInt("Highscore", value);
            }
        }

        public int LastRank { get { return lastRank; } set { lastRank = value; } }
    }
}
