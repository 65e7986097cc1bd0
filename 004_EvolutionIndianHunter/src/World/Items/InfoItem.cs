/*
 * Shows a floating info box above an item and awards points when the box is clicked or hit by a
 * raycast. Awake builds the box from a shared prefab under an InfoContainer child and attaches an
 * InfoItemCollider that calls back NotifyHit. Update fades the box in or out with SmoothDamp,
 * depending on the player's distance and the Active flag.
 */
namespace Evolution.IndianHunter.World.Items {
	using System;
	using UnityEngine;
	using Evolution.Components.Character;

	[RequireComponent(typeof (ItemTypeInfo))]
	[AddComponentMenu("! EVO !/Items/Info-Item")]
	public class InfoItem : MonoBehaviour {
		private const Single SMOOTH_TIME = .3f;

		public Single BoxYOffset = 2.2f;
		public Single BoxZOffset = 0.5f;
		public Single Scale = 1f;
		public Single FadeOutDistance = 14f;
		/// <summary>
		/// FadeInDistance is below FadeOutDistance. Between them (13 to 14 by default) the target
		/// alpha keeps its last value, so the box does not flicker at the boundary.
		/// </summary>
		public Single FadeInDistance = 13f;
		public Boolean Active = true;
		public Int32 Points = 50;
		
		private Single _CurrentAlpha = 0f;
		private Single _CurrentSpeed = 0f;
		private Single _TargetAlpha = 0f;
		
		private GameObject _InfoItem;
		private GameObject _InfoItemContainer;
		private MeshRenderer _MeshRenderer;
		private GameObject InfoPrefab;
		private Collider _Collider;

		void Awake() {
			if (StateManager.IsUpgradeAvailable(Types.IAPIdentifier.UpgradeLearningBoxScoring)) {
				// The learning box scoring upgrade replaces any inspector value with 100 points.
				this.Points = 100;
			}

			this.InfoPrefab = IHData.Instance.InfoPrefab;
			
			this._InfoItem = (GameObject)Instantiate(this.InfoPrefab);
			this._Collider = this._InfoItem.collider;
			this._MeshRenderer = this._InfoItem.GetComponentInChildren<MeshRenderer>();
			
			this._InfoItem.gameObject.AddComponent<InfoItemCollider>().InfoItem = this;
			
			this._InfoItemContainer = new GameObject("InfoContainer");
			this._InfoItemContainer.transform.parent = this.transform;
			this._InfoItem.transform.parent = this._InfoItemContainer.transform;
			
			this._InfoItemContainer.transform.localPosition = new Vector3();
			this._InfoItem.transform.localPosition = new Vector3();
		}
		
		void Update() {
			Single distance = Vector3.Distance(this.transform.position, StateManager.CurrentPlayerCharacter.transform.position);

			if (this.Active) {
				if (distance > this.FadeOutDistance) {
					this._TargetAlpha = 0f;
				}
				else if (distance < this.FadeInDistance) {
					this._TargetAlpha = 1f;
				}
			}
			else {
				this._TargetAlpha = 0f;
			}
			
			this._CurrentAlpha = Mathf.SmoothDamp(this._CurrentAlpha, this._TargetAlpha, ref this._CurrentSpeed, SMOOTH_TIME);
			// The assignment sits inside the condition. The box is deactivated as soon as alpha
			// reaches zero, and the colour and position updates are then skipped.
			if ((this._InfoItem.active = this._CurrentAlpha > 0f)) {
				if (this._MeshRenderer != null) {
					this._MeshRenderer.material.color = new Color(1f, 1f, 1f, this._CurrentAlpha);
				}
				
				Vector3 direction = Camera.mainCamera.transform.position - this.transform.position;
				
				direction.x = direction.z = 0;
				this._InfoItem.transform.localPosition = new Vector3(0, this.BoxYOffset, this.BoxZOffset);
			}
		}

		internal void NotifyHit() {
			// Hits count only while the raycast listener is active. Item types unknown to
			// ItemLibrary register nothing.
			if (RaycastListener.Instance.Active) {
				var itemType = this.GetComponent<ItemTypeInfo>().ItemType;
				var itemInfo = ItemLibrary.GetItem(itemType);
				if (itemInfo != null) {
					StateManager.RegisterInfoItem(itemInfo, this.Points);		
				}
			}
		}
	}
}
