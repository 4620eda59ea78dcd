/*
 * Holds six int counters for deco points, tile coverage and bonus rate; the rate is an int, not a
 * fraction.
 */
namespace ZenteDex.Network
{
    public class DecoInfo
    {
        public int usedDecoPoint;
        public int totalTileCount;
        public int filledTileCount;
        public int decoBonusRate;
        public int maxDecoPoint;
        public int currentDecoPoint;
    }
}
