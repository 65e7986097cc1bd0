/*
 * Hit zones as an enum, with All at 0 ahead of Head, Stomach and Rest.
 */
namespace Evolution.IndianHunter.Types
{
    public enum HitZones
    {
        All,
        Head,
        Stomach,
        Rest
    }
}
