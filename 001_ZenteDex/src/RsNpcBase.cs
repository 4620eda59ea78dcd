using UnityEngine;

/// <summary>
/// NPC 데이터(AI 그룹 등) 컴포넌트의 기초 클래스. NPC 오브젝트에 AddComponent로 붙는다 (RsNPCManager).
/// </summary>
public class RsNpcBase : MonoBehaviour
{
}
