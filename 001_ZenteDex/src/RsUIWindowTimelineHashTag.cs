/*
 * Declares a window that adds nothing to its RsUIWindow base.
 */
using UnityEngine;

public class RsUIWindowTimelineHashTag : RsUIWindow
{
}
