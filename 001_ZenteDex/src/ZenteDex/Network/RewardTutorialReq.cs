/*
 * Request claiming a tutorial reward for a tutorialId and tutorialStep.
 */
namespace ZenteDex.Network
{
    public class RewardTutorialReq : Req_Valrinor
    {
        public int tutorialId;
        public int tutorialStep;
        public override string Url { get { return "myhome_game://v1/tutorial/reward"; } }
    }
}
