using System.Collections.Generic;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
    public class Node
	{



        #region Private and Protected Fields
        protected AnimalExtension body;
        /// <summary>
        /// The character the tree is running on.
        /// </summary>
        protected NpcCharacter character;

        /// <summary>
        /// The blackboard for the character.
        /// </summary>
        protected InternalBlackboard internalBlackboard;

        /// <summary>
        /// The board for ai that will be shared with all animals of the same identifier.
        /// </summary>
        protected GroupBlackboard groupBlackboard;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the character.
        /// </summary>
        /// <value>The character.</value>
        public virtual NpcCharacter Character
        {
            get
            {
                return character;
            }
            set
            {
                character = value;
                // The value must not be null. The body is looked up once here, so the animal
                // component has to be on the character before this assignment. The character is
                // not passed down to the children.
                this.body = character.GetComponent<AnimalExtension>();
            }
        }

        /// <summary>
        /// Gets or sets the internal blackboard.
        /// </summary>
        /// <value>The blackboard.</value>
        public InternalBlackboard InternalBlackboard
        {
            get
            {
                return internalBlackboard;
            }
            set
            {
                internalBlackboard = value;

                // Assigning a board walks down every descendant, so children added after this
                // assignment never receive it. Build the tree before setting the boards.
                foreach (Node n in this.children)
                    n.InternalBlackboard = value;
            }
        }
        public string GroupBoardIdentifier {
            get {
                // This only works once Character is set on this node and the character has an
                // animal component.
                return body.GroupIdentifier;
             }
        }
        /// <summary>
        /// Gets or sets the crowd blackboard.
        /// </summary>
        /// <value>The crowd blackboard.</value>
        public GroupBlackboard GroupBlackboard
        {
            get
            {
                return groupBlackboard;
            }
            set
            {
                groupBlackboard = value;

                foreach (Node n in this.children)
                    n.GroupBlackboard = value;
            }
        }


        /// <summary>
        /// The children of this node.
        /// </summary>
        public virtual List<Node> children { get; set; }

        /// <summary>
        /// The parent node of this node.
        /// </summary>
        protected virtual Node parent { get; set; }

        /// <summary>
        /// The node's current state.
        /// </summary>
        public virtual NodeState State { get; set; }


        #endregion

        protected bool DebugOutput = false;
		public string name = "";

		public Node()
		{
			this.children = new List<Node>();
		}

		/// <summary>
		/// With no arguments, the parameterless constructor is chosen, which leaves the name empty
		/// rather than "Node".
		/// </summary>
		public Node(string name = null)
		{
            this.children = new List<Node>();
            if (name == null)
                this.name = "Node";
            else
                this.name = name;
		}

		/// <summary>
		/// Runs the node once per tick. A node without behaviour of its own reports its State.
		/// </summary>
		public virtual NodeState Execute()
		{
			return State;
		}

		/// <summary>
		/// Base stop method for cleanup and node removal. Should only be called by a parent node.
		/// </summary>
		public virtual void Stop()
		{
			//Base logic just stops all of its children.
			foreach(Node n in children)
			{
				// Stops children depth-first in list order. Overrides should call the base method
				// to keep this.
				n.Stop();
			}
		}

		public void AddChild(Node n)
		{
            if (n == null) Debug.Log("OMQ");
			this.children.Add(n);
		}
	}
}
