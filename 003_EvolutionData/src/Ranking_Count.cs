/*
 * Protobuf message counting occurrences for one combination of weapon, level and animal IDs;
 * CompareID tells whether an entry belongs to a given combination.
 */
using ProtoBuf;

namespace Evolution.Data
{
    [ProtoContract]
    public class Ranking_Count
    {
        [ProtoMember(1, IsRequired = true)]
        public int WeaponID;

        [ProtoMember(2, IsRequired = true)]
        public int LevelID;

        [ProtoMember(3, IsRequired = true)]
        public int AnimalID;

        [ProtoMember(4, IsRequired = true)]
        public int Count;

        /// <summary>
        /// True only when all three IDs equal the arguments; any single mismatch gives false.
        /// </summary>
        public bool CompareID(int w, int l, int a)
        {
            return (WeaponID == w) && (LevelID == l) && (AnimalID == a);
        }

        public override string ToString()
        {
            return
                "WeaponID: " + WeaponID.ToString() +
                " LevelID: " + LevelID.ToString() +
                " AnimalID: " + AnimalID.ToString() +
                " Count: " + Count;
        }
    }
}
