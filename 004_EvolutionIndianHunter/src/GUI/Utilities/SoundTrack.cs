/*
 * Stores a sound track's name and volume, with the volume starting at 1 and never going below
 * zero.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Utilities
{
    public class SoundTrack
    {
        private string _Name;
        public string Name
        {
            get => _Name;
            set => _Name = value;
        }
        public float Volume
        {
            get
            {
                return _Volume;
            }
            set 
            {
                // Clamps only from below: -0.5 stores 0, while 2 stays 2.
                _Volume = Mathf.Max( 0.0f, value );
            }
        }
        private float _Volume = 1f;
    }
}
