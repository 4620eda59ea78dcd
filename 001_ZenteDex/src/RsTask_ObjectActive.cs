/*
 * Sets a GameObject active or inactive when the task runs, not when it is built, and then waits
 * one frame. The task carries zero progress weight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_ObjectActive : RsTask_Base
{
	/// <summary>
	/// 대상오브젝트의 활성 상태를 바꾼다.
	/// </summary>
	/// <param name="obj">대상 오브젝트.</param>
	/// <param name="active">설정할 활성 상태.</param>
	public RsTask_ObjectActive( GameObject obj, bool active )
	{
		m_Object = obj;
        m_Active = active;
		m_MyTaskAmount = 0;
	}

	public override IEnumerator _DoTask (RsProgressPrint print)
	{
        // Unity's null check also skips an object that has been destroyed.
        if (null != m_Object)
            m_Object.SetActive(m_Active);

		yield return null;
	}

	public override string DebugString()
	{
        return string.Format("RsTask_AlphaChange(), m_Object={0}", m_Object.name );
	}

    private GameObject m_Object;
    private bool m_Active;
}
