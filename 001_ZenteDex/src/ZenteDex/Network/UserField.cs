/*
 * Holds only the id of one of a player's fields.
 */
namespace ZenteDex.Network
{
    public class UserField
    {
        public int fieldId;
    }
}
