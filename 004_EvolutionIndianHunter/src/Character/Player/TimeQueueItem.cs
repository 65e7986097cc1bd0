/*
 * Pairs a float value with a float time and prints both as "Value:… Time:…".
 */
using UnityEngine;



namespace Evolution.IndianHunter.Character.Player
{
    internal class TimeQueueItem
    {
        public float Time;
        public float Value;
        
        public override string ToString()
        {
            return string.Format("Value:{0} Time:{1}", Value, Time);
        }
    }
}
