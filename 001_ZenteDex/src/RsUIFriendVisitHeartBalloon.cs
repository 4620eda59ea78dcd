/*
 * Field balloon type that adds nothing to RsUIFieldBalloon.
 */
using UnityEngine;

public class RsUIFriendVisitHeartBalloon : RsUIFieldBalloon 
{
}
