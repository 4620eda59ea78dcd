using UnityEngine;
using System.Xml.Serialization;
using ZenteDexSDK.AWS;
using ZenteDexSDK.Dto;
using SimpleCrypt;
using ZenteDexSDK;
using ZenteDex.GameContext;
using ZenteDex.Net;


/// <summary>
/// Component that holds room presets; it has no members yet.
/// </summary>
public class RoomPresetManager : MonoBehaviour
{
}
