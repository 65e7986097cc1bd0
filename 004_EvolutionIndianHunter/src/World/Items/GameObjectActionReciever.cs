/*
 * Shows or hides the particle systems and renderers under this object when the named action on the
 * "PARTICLES" action channel starts or stops. Awake hides the hierarchy and subscribes the
 * handler, and OnDestroy removes it.
 */
using UnityEngine;
using Evolution.IndianHunter;
using System;

namespace Evolution.IndianHunter.World.Items
{
    [AddComponentMenu("! EVO !/Items/GameObjectActionReciever")]
    public class GameObjectActionReciever : MonoBehaviour
    {
        public string ActionName;

        public bool DeactivateChildrenOnLoad = true;
        private float _fadingTime = 3.0f;

        private void Awake( )
        {
            // Each pass hides the whole hierarchy. With no children the loop never runs, so
            // nothing is hidden at load.
            for ( Int32 i = 0; i < transform.childCount; ++i )
                SetVisualComponents( transform , false );

            EvoApplication.ActionChannels["PARTICLES"].Add( HandleActionData );
        }

        private void OnDestroy( )
        {
            EvoApplication.ActionChannels["PARTICLES"].Remove( HandleActionData );
        }

        private void HandleActionData( ActionData data )
        {
            // Only the action whose name equals ActionName switches visuals; other states than
            // Started and Stopped change nothing.
            if ( data.Name == ActionName )
            {
                if( data.State == ActionState.Started )
                {
                    SetVisualComponents(transform,true);
                }
                else if( data.State == ActionState.Stopped )
                {
                    SetVisualComponents(transform,false);
                }
            }
        }

        /// <summary>
        /// Depth-first: all children are handled before the transform itself. On each node a
        /// ParticleSystem takes precedence and is played or stopped. Only nodes without one have
        /// their Renderer enabled or disabled. A node carrying both keeps its renderer state
        /// unchanged.
        /// </summary>
        private void SetVisualComponents( Transform iterTransform , bool enabled )
        {
            if ( iterTransform.childCount > 0 )
                for ( Int32 i = 0; i < iterTransform.childCount; ++i )
                    SetVisualComponents( iterTransform.transform.GetChild( i ) , enabled );

            if ( iterTransform.GetComponent<ParticleSystem>() != null )
            {
                if ( enabled )
                    iterTransform.GetComponent<ParticleSystem>().Play();
                else
                    iterTransform.GetComponent<ParticleSystem>().Stop();
            }
            else if ( iterTransform.GetComponent<Renderer>() != null )
            {
                iterTransform.GetComponent<Renderer>().enabled = enabled;
            }
        }
    }
}
