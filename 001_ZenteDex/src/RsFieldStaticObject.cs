/*
 * Subclass of RsFieldObject that adds no members of its own.
 */
using UnityEngine;

public class RsFieldStaticObject : RsFieldObject
{

}
