/*
 * Checks the character base class through a minimal subclass driven by the test engine's frames.
 * Walker feeds a settable forward motion into the base class and moves itself by the resulting
 * total, so the tests can read back movement state, speed and position. One test steps the motion
 * down from full through partial to none. The other throws a ring item from the sheet with the
 * shoot coroutine. Both destroy what they made and run one more frame, because the engine's state
 * is static and is shared with the next test.
 */
using System.Linq;
using Evolution;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Components;
using Evolution.IndianHunter.World.Weapons;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CharacterTests
    {
        /// <summary>
        /// A character moved forward by a fixed motion, the way the player and the animals are
        /// moved by theirs.
        /// </summary>
        private class Walker : CharacterBase
        {
            /// <summary>
            /// Read by GetMotion on every frame; the test changes it between batches of frames.
            /// </summary>
            public float Movement;

            public override Team Team { get { return Teams.Player; } }

            protected override CharacterInfo CharacterSettings { get { return MiscLibrary.DefaultCharacterSettings; } }

            protected override void GetMotion(out float movement, out Vector3 targetDirection, out bool jumping)
            {
                movement = Movement;
                targetDirection = Vector3.forward;
                jumping = false;
            }

            /// <summary>
            /// Scales the total by the frame time, so the distance covered depends on how many
            /// frames run.
            /// </summary>
            protected override void Move(Vector3 total) { Avoidance.JumpMove(total * Time.deltaTime); }

            protected override void CreateAnimationController() { }
        }

        [Fact]
        public void CharacterSpeedsUpToRunAndSlowsDownToIdle()
        {
            var walker = new GameObject("Walker").AddComponent<Walker>();
            walker.Movement = 1f;
            // The speed ramps up over these 30 frames, so the position is checked against a range
            // rather than a fixed value.
            for (int i = 0; i < 30; i++) Engine.Frame();
            Assert.Equal(MovementState.Run, walker.MovementState);
            Assert.True(walker.IsMoving);
            Assert.InRange(walker.transform.position.z, 2f, 5.5f);

            // A partial motion of 0.4 should settle into Walk rather than Run.
            walker.Movement = 0.4f;
            for (int i = 0; i < 30; i++) Engine.Frame();
            Assert.Equal(MovementState.Walk, walker.MovementState);

            walker.Movement = 0f;
            for (int i = 0; i < 30; i++) Engine.Frame();
            Assert.Equal(MovementState.Idle, walker.MovementState);
            Assert.Equal(0f, walker.MovementSpeed);
            Object.Destroy(walker.gameObject);
            // One frame lets the destroy take effect before the next test.
            Engine.Frame();
        }

        [Fact]
        public void ShootThrowsTheWeaponInHandAndReturnsToTheStateBefore()
        {
            Resources.RegisterPrefab("Prefabs/IH_Weidenring", () =>
            {
                var ring = new GameObject("IH_Weidenring");
                // Without gravity, the ring's velocity after one frame still shows only the throw.
                ring.AddComponent<Rigidbody>().useGravity = false;
                ring.AddComponent<Weidenring>();
                return ring;
            });
            var walker = new GameObject("Thrower").AddComponent<Walker>();
            walker.Sheet.AttachItem(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_01_WEIDENRING));
            int hits = 0;
            walker.PlayerHit += () => hits++;

            walker.State = CharacterState.CombatShoot;
            walker.StartCoroutine(walker.Shoot());
            Engine.Frame();

            Rigidbody thrown = Object.FindObjectsOfType<Weidenring>().Single().rigidbody;
            Assert.True(thrown.velocity.z > 5f);
            // The thrown item leaves its slot; no item goes back to the sheet.
            Assert.All(walker.Sheet, slot => Assert.Null(slot.Item));
            Assert.Equal(CharacterState.Normal, walker.State);

            // Wound raises PlayerHit once, which shows that handlers subscribed on the character
            // are invoked.
            walker.Wound();
            Assert.Equal(1, hits);
            Object.Destroy(walker.gameObject);
            Object.Destroy(thrown.gameObject);
            Engine.Frame();
        }
    }
}
