/*
 * Platform base for local notifications: subclasses must implement Set, Remove and RemoveAll,
 * while support checks default to false and Init does nothing.
 */
using ZenteDex.GameData;
using UnityEngine;

public abstract class RsLocalNotification
{
	public abstract void Set(RsLocalNotificationData data);
	public abstract void Remove(int id);
	public abstract void RemoveAll();

	public virtual bool IsSupportedStackNotification()
	{
		return false;
	}
	public virtual bool IsSupportedInboxStyle()
	{
		return false;
	}

	public virtual void Init()
	{

	}
}
