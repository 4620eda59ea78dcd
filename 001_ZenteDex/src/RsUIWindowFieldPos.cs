/*
 * Keeps a UI window over a point in the 3D field. It stores either a fixed field position or a
 * transform plus an offset. UpdateTransform converts that point to UI space through RsCamera
 * before showing and on every UI update, keeping the window's own z.
 */
using UnityEngine;

public class RsUIWindowFieldPos : RsUIWindow
{
    private enum eSetKind
    {
        None = 0,
        WorldPos,
        Trans
    }

    /// <summary>
    /// None leaves the window where it is; the kind is reset to None after hiding.
    /// </summary>
    private eSetKind SetKind = eSetKind.None;
    private Transform TargetTrans = null;
    private Vector3 FieldWorldPos = Vector3.zero;

	#region Override

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnStartUI()
    {
        base.OnStartUI();
    }
 
    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        UpdateTransform();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        SetKind = eSetKind.None;
        TargetTrans = null;
    }

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

        UpdateTransform();
	}

	#endregion

    #region Functions

    public void SetPosByFieldPos(Vector3 fieldWorldPos)
    {
        SetKind = eSetKind.WorldPos;
        TargetTrans = null;
        FieldWorldPos = fieldWorldPos;

        UpdateTransform();
    }

    public void SetPosByFieldTrans(Transform trans, Vector3 addPos)
    {
        if (trans != null)
        {
            SetKind = eSetKind.Trans;
        }
        else
        {
            SetKind = eSetKind.WorldPos;
        }

        TargetTrans = trans;
        // With a transform, this is an offset added to its position; for example, a transform at
        // (10,0,5) and an offset of (0,2,0) convert (10,2,5). With a null transform, it is used as
        // the absolute field position.
        FieldWorldPos = addPos;

        UpdateTransform();
    }
    
    public void UpdateTransform()
    {
        Vector3 uiWorldPos = transform.position;

        if (SetKind == eSetKind.WorldPos)
        {
            uiWorldPos = RsCamera.FieldPos_To_UIPos(FieldWorldPos, true);
        }
        else if (SetKind == eSetKind.Trans)
        {
            uiWorldPos = RsCamera.FieldPos_To_UIPos(TargetTrans.position + FieldWorldPos, true);
        }

        uiWorldPos.z = transform.position.z;
        transform.position = uiWorldPos;
    }

    #endregion
}
