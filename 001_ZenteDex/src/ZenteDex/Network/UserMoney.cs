/*
 * Four balances; gold is a long and the others are ints.
 */
namespace ZenteDex.Network
{
    public class UserMoney
    {
        public long gold;
        public int heart;
        public int cashFree;
        public int cashPay;
    }
}
