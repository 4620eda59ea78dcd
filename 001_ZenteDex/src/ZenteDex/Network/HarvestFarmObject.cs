/*
 * Names a field object to harvest, with an int offset in seconds.
 */
namespace ZenteDex.Network
{
    public class HarvestFarmObject
    {
        public long fieldObjectId;
        public int offsetSecond;
    }
}
