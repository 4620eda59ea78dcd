/*
 * A zone id with its skin type and skin item id.
 */
namespace ZenteDex.Network
{
    public class ZoneSkinInfo
    {
        public int zoneId;
        public GameData.Type_ItemPlaceSkinType type;
        public int skinItemId;
    }
}
