/*
 * Unity component exposing the ApplyColliderHeight flag; Start and Update are empty.
 */
using UnityEngine;

public class FMEffectExtraParams : MonoBehaviour {

    public bool ApplyColliderHeight;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
