using System;
using System.Collections.Generic;

namespace Evolution.Components.Character.Quests
{
	/// <summary>
	/// The work an NPC does, in order, while the quest holding this info is active.
	/// </summary>
	[Serializable]
	public class AIQuestInfo
	{
		public IList<AIWork> Work { get; private set; }

		public AIQuestInfo(params AIWork[] work)
		{
			Work = new List<AIWork>(work);
		}
	}
}
