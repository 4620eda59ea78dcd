/*
 * Root of the local player's client context data: user data, a HUD display built from its profile,
 * level and inventory, and friend home data. Construction and Clear both run Init.
 */
namespace ZenteDex.GameContext
{
    public class ClientData: EZData.Context
    {
        //-------------------------------------------------------------------------------------------------------------
        // 전역 loginData 에 대한 파생된 UI Display 
        //-------------------------------------------------------------------------------------------------------------
        public CDUser MyData { get; private set; }
        public CDHudDisplay MyHudDisplay { get; private set; }
        public CDFriendHome FriendData { get; private set; }
        //-------------------------------------------------------------------------------------------------------------
        // 코드인터페이스
        //-------------------------------------------------------------------------------------------------------------
        public ClientData()
        {
            Init();
        }

        public void Clear()
        {
            // Replaces all three objects with new ones; holders of the old instances keep those
            // separate objects.
            Init();
        }

        //-------------------------------------------------------------------------------------------------------------
        // 내부 함수
        //-------------------------------------------------------------------------------------------------------------
        private void Init()
        {
            // MyData comes first because the HUD display takes its Profile, LevelInfo and
            // Inventory; UpdateForce then refreshes the display once.
            MyData = new  CDUser();
            MyHudDisplay = new CDHudDisplay(MyData.Profile, MyData.LevelInfo, MyData.Inventory);
            MyHudDisplay.UpdateForce();

            FriendData = new CDFriendHome();
        }
    }
}
