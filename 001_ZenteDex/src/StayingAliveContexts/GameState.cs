/*
 * States a game screen can be in, from menu to game over.
 */
namespace StayingAliveContexts
{
    public enum GameState
    {
        MainMenu,
        Settings,
        Game,
        Paused,
        GameOver
    }
}
