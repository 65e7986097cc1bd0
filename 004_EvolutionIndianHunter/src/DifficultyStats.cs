/*
 * Holds per-stage difficulty values and a static store that builds them once, keyed by stage, from
 * a "Difficulty" XML text asset under Resources, or from built-in defaults when that asset is
 * absent. The Chosen getter reads the saved stage number from PlayerPrefs on every read and looks
 * it up in Stats, so the first read of either property triggers loading. The setter caches the
 * stats, shows the stage name in a UI text block and saves the stage number. Previous and Next
 * link the stages, and in the defaults they form the cycle EASY, NORMAL, HARD, EASY.
 */
using Evolution.IndianHunter.Types;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Evolution.IndianHunter
{
    /// <summary>
    /// XmlSerializer maps each public field to an element of the same name, so the element names in
    /// the XML asset must match these field names.
    /// </summary>
    [Serializable]
    public struct DifficultyStats
    {
        public DifficultyStages Stage;
        /// <summary>
        /// Previous and Next let callers step through the stages without knowing their order.
        /// </summary>
        public DifficultyStages Previous;
        public DifficultyStages Next;
        public float SeeSense;
        public float HearSense;
        public float SmellSense;
        public float WindDeviation;
        public float HealthPoints;
        public float HighScoreFactor;
        public float MovementNoise;
        public float TimeAdjustment;

        /// <summary>
        /// Writes one "Label: value" line per field, each ending in a newline, and the labels are
        /// display text only.
        /// </summary>
        public override string ToString()
        {
            return
                "Stage: " + Stage.ToString() + "\n" +
                "Previous Stage: " + Previous.ToString() + "\n" +
                "Next Stage: " + Next.ToString() + "\n" +
                "SeeSense Value: " + SeeSense.ToString() + "\n" +
                "HearSense Value: " + HearSense.ToString() + "\n" +
                "SmellSense Value: " + SmellSense.ToString() + "\n" +
                "WindDeviation: " + WindDeviation.ToString() + "\n" +
                "HighscoreFactore: " + HighScoreFactor.ToString() + "\n" +
                "HP: " + HealthPoints.ToString() + "\n" +
                "Noise: " + MovementNoise.ToString() + "\n" +
                "Timer: " + TimeAdjustment.ToString() + "\n";
        }
    }

    public static class Difficulty
    {
        private static DifficultyStats m_chosen;

        private static string DifficultyXMLFilePath = "Difficulty";
        
        public static DifficultyStats Chosen
        {
            get
            {
                // -1 is the result when no choice has been saved, since stored stage values are
                // non-negative enum numbers.
                int currDif = PlayerPrefs.GetInt("DIFFICULTY", -1);
                
                // With no saved choice the default is IH_DIFF_NORMAL; a saved int with no matching stage
                // makes the lookup throw.
                if(currDif<0)
                    m_chosen = Stats[DifficultyStages.IH_DIFF_NORMAL];
                else
                m_chosen = Stats[(DifficultyStages)currDif];

                return m_chosen;
            }
            set
            {
                m_chosen = value;
                // The text key is the enum name, for example "IH_DIFF_HARD", so the label follows
                // the stage without extra mapping.
                TextBlock textblock = UIContext.Instance.GetComponent<TextBlock>("difficultyTextBlock", true);
                textblock.TextKey = m_chosen.Stage.ToString();
                // Save writes the stored choice to disk at once instead of waiting for the
                // application to quit.
                PlayerPrefs.SetInt("DIFFICULTY", (int)m_chosen.Stage);                PlayerPrefs.Save();
            }
        }
        private static Dictionary<DifficultyStages, DifficultyStats> m_Stats;
        public static Dictionary<DifficultyStages, DifficultyStats> Stats
        {
            get
            {
                // Loading is lazy: m_Stats stays null until the first read of Stats or Chosen.
                if (m_Stats == null)
                    LoadDifficulty();

                return m_Stats;
            }
        }

        private static void LoadDifficulty()
        {
            // For a List<DifficultyStats>, the serializer expects a root ArrayOfDifficultyStats
            // element with one DifficultyStats element per stage.
            XmlSerializer serializer = new XmlSerializer(typeof(List<DifficultyStats>));

            List<DifficultyStats> stats;

            // Without the data asset the stages come from the built-in defaults below.
            TextAsset XmlFile = (TextAsset)Resources.Load(DifficultyXMLFilePath, typeof(TextAsset)); 

            if (XmlFile != null)
                stats = (List<DifficultyStats>)serializer.Deserialize(new System.IO.MemoryStream(XmlFile.bytes));
            else
            {
            Debug.Log("No XML Found");
            stats = GetDefaultXMLFile();
            }

            m_Stats = new Dictionary<DifficultyStages, DifficultyStats>();
            foreach (DifficultyStats stat in stats)
            {
                // Add throws on a repeated Stage, so each stage may appear only once in the data,
                // and a stage missing from it makes any lookup of that stage throw.
                m_Stats.Add(stat.Stage, stat);
            }
        }

        /// <summary>
        /// NORMAL uses 1 for most values and EASY and HARD sit below and above it, except
        /// TimeAdjustment, which runs the other way (1.5, 1, 0.9).
        /// </summary>
        private static List<DifficultyStats> GetDefaultXMLFile()
        {
            List<DifficultyStats> defaultstats = new List<DifficultyStats>();

            DifficultyStats Leicht = new DifficultyStats();
            Leicht.Stage = DifficultyStages.IH_DIFF_EASY;
            // EASY points back to HARD, which closes the cycle.
            Leicht.Previous = DifficultyStages.IH_DIFF_HARD;
            Leicht.Next = DifficultyStages.IH_DIFF_NORMAL;
            Leicht.SeeSense = .5f;
            Leicht.HearSense = .5f;
            Leicht.SmellSense = .5f;
            Leicht.WindDeviation = .5f;
            Leicht.HealthPoints = .5f;
            Leicht.HighScoreFactor = .66f;
            Leicht.TimeAdjustment = 1.5f;
            Leicht.MovementNoise = .9f;
            defaultstats.Add(Leicht);

            DifficultyStats mittel = new DifficultyStats();
            mittel.Stage = DifficultyStages.IH_DIFF_NORMAL;
            mittel.Previous = DifficultyStages.IH_DIFF_EASY;
            mittel.Next = DifficultyStages.IH_DIFF_HARD;
            mittel.SeeSense = 1f;
            mittel.HearSense = 1f;
            mittel.SmellSense = 1f;
            mittel.WindDeviation = 1f;
            mittel.HealthPoints = 1f;
            mittel.HighScoreFactor = 1;
            mittel.TimeAdjustment = 1;
            // MovementNoise does not follow the 1.0 baseline: its defaults are 0.9, 1.2 and 1.5.
            mittel.MovementNoise = 1.2f;
            defaultstats.Add(mittel);

            DifficultyStats schwer = new DifficultyStats();
            schwer.Stage = DifficultyStages.IH_DIFF_HARD;
            schwer.Previous = DifficultyStages.IH_DIFF_NORMAL;
            schwer.Next = DifficultyStages.IH_DIFF_EASY;
            schwer.SeeSense = 1.5f;
            schwer.HearSense = 1.5f;
            schwer.SmellSense = 1.5f;
            schwer.WindDeviation = 1.5f;
            schwer.HealthPoints = 1.5f;
            schwer.HighScoreFactor = 1.33f;
            schwer.TimeAdjustment = 0.9f;
            schwer.MovementNoise = 1.5f;
            defaultstats.Add(schwer);

            return defaultstats;
        }
    }
}
