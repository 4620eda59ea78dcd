/*
 * Tutorial speech window that shows an NPC model beside a comment label and binds the CDTutorial
 * context when shown. SetNPCObject spawns the given NPC in the handler, and SetOffsetY moves the
 * window vertically.
 */
using UnityEngine;

using ZenteDex.GameContext;

[ContextLink(typeof(CDTutorial))]
public class RsUIWindowTutorialComment : RsUIWindow
{
    public RsObjectHandler NPC_Handler;
    public UIRect NPC_Rect;

    public UILabel Label_Comment;

    public float offset_Y;


    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDTutorial.Get);
    }

    public void SetNPCObject(int npcId)
    {
        if (NPC_Handler != null)
        {
            // Clips the spawned model to NPC_Rect.
            NPC_Handler.ClippingRectSecond = NPC_Rect;
        }

        NPC_Handler.DisplayType = RsObjectHandler.eDisplay.Npc;
        NPC_Handler.DisplayNpcID = npcId;
        NPC_Handler.SpawnObject();
    }


    public void SetOffsetY(float y)
    {
        offset_Y = y;
        Vector3 vec = transform.localPosition;
        vec.y = offset_Y;
        // z is set to 500 on every call, whatever it was before.
        vec.z = 500f;
        transform.localPosition = vec;
    }
    public void Close()
    {
        CloseWindow();
    }
}
