/*
 * MonoBehaviour whose Start and Update are empty, adding no runtime behavior.
 */
using UnityEngine;

public class CDShopEditBottom : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
