/*
 * Base classes for scene objects. InteractiveObject only requires a Team. Destroyable adds
 * optional life points that are clamped to a per-type LifeLimit and raise Destroyed when they
 * reach zero. Start seeds the life points from LifeLimit, so a type whose limit is null is never
 * destroyable.
 */
using System;
using Evolution;
using UnityEngine;

namespace Evolution
{
    public abstract class InteractiveObject : MonoBehaviour
    {
        #region Fields

        #endregion

        #region Properties

        public abstract Team Team { get; }
        #endregion
    }

    public abstract class Destroyable : InteractiveObject
    {
        #region Fields

        /// <summary>
        /// null value = not destroyable
        /// </summary>
        private Nullable<Single> _LifePoints;

        /// <summary>
        /// Backing delegate for the Destroyed event, whose add and remove accessors simply combine
        /// into it.
        /// </summary>
        private DestroyedHandler _Destroyed;

        #endregion

        #region Properties

        /// <summary>
        /// null value = not destroyable
        /// </summary>
        public abstract Nullable<Single> LifeLimit { get; }

        /// <summary>
        /// null value = not destroyable
        /// </summary>
        public virtual Nullable<Single> LifePoints
        {
            get
            {
                return _LifePoints;
            }
            set
            {
                // Setting null, or setting any value while LifeLimit is null, clears the points
                // and makes the object non-destroyable.
                if( value != null && LifeLimit != null )
                {
                    // Example: with LifeLimit 50, setting 80 stores 50 and setting -5 stores 0,
                    // which raises Destroyed.
                    _LifePoints = Mathf.Clamp( value.Value , 0f , LifeLimit.Value );

                    // Destroyed fires on every set that lands on zero, including repeated sets
                    // while the object is already dead.
                    if( _LifePoints == 0f )
                    {
                        // The local copy keeps the handler list that was checked for null, even if
                        // a handler is removed before the call.
                        DestroyedHandler h = _Destroyed;

                        if( h != null )
                        {
                            h( this );
                        }
                    }
                }
                else
                {
                    _LifePoints = null;
                }
            }
        }

        public Boolean IsDead
        {
            get
            {
                // A null value never equals 0, so a non-destroyable object is never reported dead.
                return _LifePoints == 0f;
            }
        }

        public Boolean IsDestroyable
        {
            get
            {
                return _LifePoints.HasValue;
            }
        }

        public event DestroyedHandler Destroyed
        {
            add
            {
                _Destroyed += value;
            }
            remove
            {
                _Destroyed -= value;
            }
        }

        #endregion

        protected virtual void Start()
        {
            // Writes the field directly, skipping the clamp and the Destroyed event. Derived
            // overrides must call the base to get initial life points.
            _LifePoints = LifeLimit;
        }
    }
}
