/*
 * Pairs a field object's client-side key with its unique key.
 */
namespace ZenteDex.Network
{
    public class RsPacketFieldObjectKeyPair
    {
        public long FieldObject_ClientKey;
        public long FieldObject_UniqueKey;
    }
}
