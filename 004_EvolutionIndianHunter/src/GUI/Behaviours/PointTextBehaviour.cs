/*
 * Listens for earned points and spawns a floating text prefab showing the signed amount scaled by
 * the chosen difficulty.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class PointTextBehaviour : MonoBehaviour
    {
        public GameObject textPrefab;

        /// <summary>
        /// The prefab is placed at these values as a position, with its z set to 0.
        /// </summary>
        public float textX = 0.5f;
        public float textY = 0.6f;

        private void Awake()
        {
            StateManager.LevelStates.PointsEarned += HandlePointsEarned;
        }

        private void HandlePointsEarned(int points)
        {
            Debug.Log("Points");

            string output = "+";

            // The sign is taken off so it is printed once: -40 with factor 1.5 shows "- 60"; the
            // int cast truncates, so 7 × 1.5 shows 10.
            if (points < 0)
            {
                points *= -1;
                output = "-";
            }

            GameObject pointsObj = (GameObject)Instantiate(textPrefab, new Vector3(textX, textY, 0), Quaternion.identity);

            if (pointsObj.GetComponent<GUIText>() != null)
            {
                pointsObj.GetComponent<GUIText>().text = output + " " + (int)(points*Difficulty.Chosen.HighScoreFactor);
            }
        }
    }
}
