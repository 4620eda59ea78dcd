using ZenteDex.GameContext;

/// <summary>
/// 퀘스트 컷신 창: 컷신 단계의 NPC들과 감정 표시(CDQuestCutScene)를 보여준다.
/// </summary>
[ContextLink(typeof(CDQuestCutScene))]
public class RsUIWindowQuestCutScene : RsUIWindow
{
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDQuestCutScene.Get);
    }

    public void OnButton_Close()
    {
        CloseWindow();
    }
}
