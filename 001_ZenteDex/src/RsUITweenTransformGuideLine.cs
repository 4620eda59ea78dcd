/*
 * Draws a cubic Bezier guide from four transforms (start, two controls, end) as 50 debug line
 * segments on each editor update, first filling any unassigned transform by looking up a child by
 * name.
 */
using UnityEngine;

/// <summary>
/// Editor 화면에서 베지어 곡선의 제어점을 확인 하기 위한 컴포넌트
/// </summary>
[ExecuteInEditMode]
public class RsUITweenTransformGuideLine : MonoBehaviour {
    public Transform m_Start;
    public Transform m_Control0;
    public Transform m_Control1;
    public Transform m_End;
    /// <summary>
    /// default(Color) has every channel zero, alpha included, so set a colour in the inspector.
    /// </summary>
    public Color GuideLineColor = default(Color);

    void Awake()
    {
        
    }

    void Start()
    {
        // Only fields left empty in the inspector are looked up, by child names Start, Control0,
        // Control1 and End.
        if( m_Start == null )
        {
            m_Start = RsUtil.FindChild(this.gameObject.transform, "Start", true, true);
        }

        if( m_Control0 == null )
        {
            m_Control0 = RsUtil.FindChild(this.gameObject.transform, "Control0", true, true);
        }

        if (m_Control1 == null)
        {
            m_Control1 = RsUtil.FindChild(this.gameObject.transform, "Control1", true, true);
        }

        if(m_End == null )
        {
            m_End = RsUtil.FindChild(this.gameObject.transform, "End", true, true);
        }
    }

    void Update()
    {
        // With ExecuteInEditMode, Update also runs in the editor; drawing happens only there,
        // never during play.
        if(Application.isPlaying == true)
        {
            return;
        }

        if (m_Start != null &&
            m_End != null &&
            m_Control0 != null &&
            m_Control1 != null)
        {
            // Segment i spans t = i/50 to (i+1)/50, so segment 49 ends at t = 1.0.
            for(int i = 0; i < 50;++i)
            {
                Vector3 start = RsUtil.ComputeBezier4ToVec3(m_Start.position, m_Control0.position, m_Control1.position, m_End.position, i / 50.0f);
                Vector3 end = RsUtil.ComputeBezier4ToVec3(m_Start.position, m_Control0.position, m_Control1.position, m_End.position, (i + 1) / 50.0f);
                Debug.DrawLine(start, end, GuideLineColor);
            }
        }
    }
}
