/*
 * Holds Unity layer indices looked up by name once, at static initialization; an undefined layer
 * name gives -1.
 */
using UnityEngine;

public static class RsGameLayer
{
    public static int UI = LayerMask.NameToLayer("UI");
    public static int Field = LayerMask.NameToLayer("Field");
	public static int BuildObject = LayerMask.NameToLayer("BuildObject");
    public static int Character = LayerMask.NameToLayer("Character");
}
