/*
 * Declares a MonoBehaviour component with no fields, methods or callbacks.
 */
using UnityEngine;
using System.Xml.Serialization;
using ZenteDex.GameContext;


public class RoomPresetManager : MonoBehaviour
{
}
