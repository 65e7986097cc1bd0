/*
 * Protobuf record of throw and hit counters for one weapon, with the hit total and the
 * throw-to-hit ratio derived on each read.
 */
using ProtoBuf;

namespace Evolution.Data
{
    [ProtoContract]
    public class WeaponSavedData
    {
        [ProtoMember(1, IsRequired = true)]
        public int WeaponID;

        [ProtoMember(2, IsRequired = true)]
        public int ThrowCount;

        [ProtoMember(3, IsRequired = true)]
        public int HitCountHead;

        [ProtoMember(4, IsRequired = true)]
        public int HitCountStomach;

        [ProtoMember(5, IsRequired = true)]
        public int HitCountRemain;



        public int HitCount
        {
            get
            {
                return HitCountHead + HitCountRemain + HitCountStomach;
            }
        }

        public float ThrowHitRatio
        {
            get
            {
                // Avoids dividing by zero; otherwise ThrowCount is divided by the hit total, so 10
                // throws and 4 hits give 2.5.
                if (HitCount == 0)
                    return 0f;

                return (float)ThrowCount / HitCount;
            }
        }
    }
}
