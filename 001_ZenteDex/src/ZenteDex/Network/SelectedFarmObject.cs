/*
 * Names a field object, the farm data chosen for it, and an offset in seconds.
 */
namespace ZenteDex.Network
{
    public class SelectedFarmObject
    {
        public long fieldObjectId;
        public int selectedFarmDataId;
        public int offsetSecond;
    }
}
