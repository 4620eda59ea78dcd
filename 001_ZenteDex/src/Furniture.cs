using UnityEngine;
using System;

/// <summary>
/// 가구를 구성하는 파츠들에 대한 클래스
/// </summary>
[System.Serializable]
public class Furniture 
{

}
