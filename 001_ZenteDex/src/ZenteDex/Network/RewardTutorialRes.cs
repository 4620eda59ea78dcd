/*
 * Response to the tutorial reward request; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class RewardTutorialRes : Res_Valrinor
    {
    }
}
