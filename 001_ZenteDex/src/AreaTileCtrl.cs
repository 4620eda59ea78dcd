using UnityEngine;

/// <summary>
/// 타일을 제어하는 컴포넌트.
/// </summary>
public class AreaTileCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
