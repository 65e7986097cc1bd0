using System.Collections.Generic;

namespace Evolution 
{ 	
	/// <summary>
	/// A group of characters and how it stands to other teams; a relation never set is Neutral.
	/// </summary>
	public class Team
	{
		private Dictionary<Team, TeamRelationship> _Relationships = new Dictionary<Team, TeamRelationship>();

		public string Name { get; private set; }

		public TeamRelationship this[Team other]
		{
			get
			{
				TeamRelationship relationship;
				return other != null && _Relationships.TryGetValue(other, out relationship) ? relationship : TeamRelationship.Neutral;
			}
			set { _Relationships[other] = value; }
		}

		public Team(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
