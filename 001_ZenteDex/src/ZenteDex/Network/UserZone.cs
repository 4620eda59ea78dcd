/*
 * One zone in a field with its wall and floor skin item ids.
 */
namespace ZenteDex.Network
{
    public class UserZone
    {
        public int fieldId;
        public int zoneId;
        public int wallSkinItemId;
        public int floorSkinItemId;
    }
}
