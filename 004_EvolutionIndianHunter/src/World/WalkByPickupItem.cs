/*
 * Item picked up by walking into it: on the first entry of a PlayerCharacter it adds Points to the
 * level's TrackPoints, plays a pickup sound for spear, tomahawk and arrow items, adds one of its
 * item type to the player's inventory and destroys itself.
 */
using UnityEngine;
using Evolution;
using Evolution.Common;

using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.World
{
    [RequireComponent(typeof(ItemTypeInfo))]
    [AddComponentMenu("! EVO !/Items/WalkbyPickup-Item")]
    public class WalkByPickupItem : MonoBehaviour
    {
        public int Points = 0;

        /// <summary>
        /// Destroy takes effect at the end of the frame, so this flag stops a second trigger entry
        /// before then from picking the item up again.
        /// </summary>
        private bool _PickedUp = false;

        private void Pickup()
        {
            // "Score"                            
            
            if (Points != 0)
            {               
                StateManager.LevelStates.TrackPoints += Points;	            
            }

            PlayerCharacter player = EvoApplication.PlayerCharacter as PlayerCharacter;

            if( this.gameObject.GetComponent<ItemTypeInfo>().ItemType == (IH_ItemType.WEAPON_Spear_0) ||
                this.gameObject.GetComponent<ItemTypeInfo>().ItemType == (IH_ItemType.WEAPON_Tomahawk) ||
                this.gameObject.GetComponent<ItemTypeInfo>().ItemType == (IH_ItemType.WEAPON_Arrow) )
            {                
                player.PlayFeedbackSound(PlayerCharacter.FeedbackSound.ItemPickedUp);
            }
			player.Inventory.CreateSlot( ItemLibrary.GetItem( this.gameObject.GetComponent<ItemTypeInfo>().ItemType ), false ).Count += 1;
			Destroy(this.gameObject);
        }


        private void OnTriggerEnter(Collider other)
        {
            if (!_PickedUp && other.collider.GetComponent<PlayerCharacter>() != null)
            {
                Pickup();
                _PickedUp = true;            
            }                
        }
    }
}
