/*
 * Declares a serializable class that has no fields or methods.
 */
using UnityEngine;
using ZenteDex.GameContext;
using System;

[Serializable()]
public class PresetData
{
}
