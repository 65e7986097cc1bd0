/*
 * A collectible item. A mouse release or a raycast hit attempts a pickup, which only happens while
 * the RaycastListener is active. A pickup adds score and inventory and then destroys the item.
 * Awake turns on the outline and makes the box collider a trigger.
 */
using System;
using UnityEngine;

namespace Evolution.IndianHunter.World
{
    [AddComponentMenu("! EVO !/Items/Pickup-Item")]

    public class PickupItem : MonoBehaviour, IRaycastReceiver
    {
        public Int32 Points = 0;

        private void Pickup()
        {

            // While the listener is inactive, clicks and raycasts do nothing.
            if (RaycastListener.Instance.Active)
            {
                var player = EvoApplication.PlayerCharacter as Character.Player.PlayerCharacter;
                // The item only scores, goes to the inventory and is destroyed within 3.5 units of
                // the player.
                if (Vector3.Distance(transform.position, player.transform.position) < 3.5f)
                {
                    // A Points value of zero skips scoring, but the item is still collected.
                    if (Points != 0)
                    {
                        StateManager.LevelStates.MiscPoints += Points;
                    }
                    player.PlayFeedbackSound(Character.Player.PlayerCharacter.FeedbackSound.ItemPickedUp);
                    // Adds one to the count of the slot that CreateSlot returns for this object's
                    // ItemTypeInfo, so that component must be present.
                    player.Inventory.CreateSlot(ItemLibrary.GetItem(gameObject.GetComponent<ItemTypeInfo>().ItemType), false).Count += 1;
                    Destroy(gameObject);
                }
            }
        }

        void OnMouseUp()
        {
            Pickup();
        }


        void IRaycastReceiver.ProcessRaycastHit(RaycastHit hit)
        {
            // The raycast path and the mouse path share the same range and listener checks.
            Pickup();
        }

        private void ActivateTriggerOnCollider()
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if (boxCollider != null)
                boxCollider.isTrigger = true;
        }

        void Awake()
        {
            var outliner = gameObject.GetComponentInChildren<global::PickupOutlineItemRenderer>();
            if (outliner != null)
            {
                outliner.ActivateOutlineMaterial();
            }
            ActivateTriggerOnCollider();
        }
    }
}
