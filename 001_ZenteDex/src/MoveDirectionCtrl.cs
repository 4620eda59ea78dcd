/*
 * Holds four arrow object references set in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class MoveDirectionCtrl : MonoBehaviour
{
	public GameObject arrow_0;

	public GameObject arrow_1;

	public GameObject arrow_2;

	public GameObject arrow_3;
}
