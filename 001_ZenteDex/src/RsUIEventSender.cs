/*
 * Component holding a static integer computed once from the hash of the string of its own class
 * name.
 */
using UnityEngine;

public class RsUIEventSender : MonoBehaviour
{
    public static int s_Hash = "RsUIEventSender".GetHashCode();
}
