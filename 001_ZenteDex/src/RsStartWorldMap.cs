/*
 * World map scene entry that adds nothing to RsStartBase's Awake registration.
 */
using UnityEngine;

public class RsStartWorldMap : RsStartBase
{
}
