/*
 * Holds the fields of one local notification passed to Set.
 */
using UnityEngine;

public class RsLocalNotificationData
{
    public int index;
    public int group;
    public string title;
    public string message;
    public string ticker;
    public int delaySeconds;
}
