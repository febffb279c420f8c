/*
 * One row of the rank list. ShowItem writes a name and score in an opaque color, and HideItem
 * makes the row's three texts transparent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SecretIO
{
    public class RankListItem : MonoBehaviour
    {
        public Text rankText;
        public Text nameText;
        public Text scoreText;

        public Color color;

        public void ShowItem(string name, int score, Color color)
        {
            nameText.text = name;
            scoreText.text = score + string.Empty;

            color.a = 1;

            nameText.color = color;
            scoreText.color = color;
            rankText.color = color; 
        }

        public void HideItem()
        {
            // Uses the color field, not the last color shown, with its alpha set to 0.
            color.a = 0;
            nameText.color = color;
            scoreText.color = color;
            rankText.color = color;
        }
    }
}
