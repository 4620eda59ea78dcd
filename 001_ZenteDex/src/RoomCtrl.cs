/*
 * Holds the room's floor, background and wall references and reports how many walls are assigned.
 */
using UnityEngine;

public class RoomCtrl : MonoBehaviour
{
	public Transform RoomFloorTransform;

	public GameObject floor;

	public GameObject backGround;

	public GameObject[] Walls;

	public int GetWallCount()
	{
		return this.Walls.Length;
	}
}
