/*
 * Holds one global wind state in statics that weapons read through GetWindStrength and
 * GetWindDirection. Awake fills it from random values or from the inspector fields, UpdateWind
 * re-applies the fields, and OnDestroy zeroes it so a later scene starts without wind.
 */
using UnityEngine;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.World
{
    public class WindObject : MonoBehaviour
    {
        public bool RandomWind = true;
        public float WindStrength = 0;
        
        public int WindDirection = 0;

        private static float _WindAngle = 0f;
        private static float _WindAngleRad = 0f;

        
		private static float _WindStrength = 0;
        public static float _MaxWindStrength = 3f;
        public static float _MinWindStrength = .5f;

        void Awake()
        {
            // Levels 1 to 3 only zero the instance field and leave the statics unchanged, which is
            // 0 after a previous OnDestroy.
            if(StateManager.LevelStates.Level.LevelID == LevelID.Level_01 || StateManager.LevelStates.Level.LevelID == LevelID.Level_02 || StateManager.LevelStates.Level.LevelID == LevelID.Level_03)
            {
				Debug.Log ("Deactivating wind in Level 1-3");
                WindStrength = 0f;
            }
            else
            {
                if (RandomWind)
                {
                    // Random.value is in [0, 1], so after the clamp the strength ends up between
                    // 0.5 and 1.
                    _WindStrength = Mathf.Clamp(UnityEngine.Random.value, _MinWindStrength, _MaxWindStrength);
                    WindStrength = _WindStrength;
                    // Rounding value times 3 gives 0 to 3, so the angle is 0, 90, 180 or 270.
                    _WindAngle = Mathf.Round(UnityEngine.Random.value * 3f) * 90f;
					WindDirection = (int)_WindAngle%360;
                }
                else
                {
					_WindStrength = WindStrength;
					if(_WindStrength < _MinWindStrength){
						_WindStrength = _MinWindStrength;
					}
					if(_WindStrength > _MaxWindStrength){
						_WindStrength = _MaxWindStrength;
					}
					
					_WindAngle = WindDirection;
					// The C# % keeps the sign, so a WindDirection of -90 stays -90.
					_WindAngle %= 360;
                }

                _WindAngleRad = Mathf.Deg2Rad * _WindAngle;
            }
        }

        void Start()
        {

            
        }
		
		//ensure that the statis variables are reseted at the end
		void OnDestroy(){
			_WindStrength = 0;
			_WindAngle= 0;
            _WindAngleRad= 0;
		}

        /// <summary>
        /// Update statics off Wind
        /// </summary>
        public void UpdateWind()
        {
			_WindStrength = WindStrength;
			if(_WindStrength < _MinWindStrength){
				_WindStrength = _MinWindStrength;
			}
			if(_WindStrength > _MaxWindStrength){
				_WindStrength = _MaxWindStrength;
            }
            _WindAngle = WindDirection;
            _WindAngle %= 360;
            _WindAngleRad = Mathf.Deg2Rad * _WindAngle;
        }

        /// <summary>
        /// Radians of the object's yaw minus the wind angle; for example, yaw 180 and wind 90 give
        /// pi/2.
        /// </summary>
        public static float GetWindDirection(float objectRotation)
        {
            return Mathf.Deg2Rad * (objectRotation - _WindAngle);
        }
		
		public static float GetWindDirection()
        {
            return _WindAngle;
        }

        public static float GetWindDirectionRads()
        {
            return _WindAngleRad;
        }

        public static float GetWindStrength()
        {
            return _WindStrength;
        }
    }
}
