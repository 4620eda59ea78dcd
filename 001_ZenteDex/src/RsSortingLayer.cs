/*
 * Holds sorting layer names as public static strings, which other code can read or reassign.
 */
using UnityEngine;

public static class RsSortingLayer
{
    public static string Default = "Default";
    public static string Background = "Background";
    public static string Field = "Field";
	public static string Balloon = "Balloon";
	public static string UI = "UI";
}
