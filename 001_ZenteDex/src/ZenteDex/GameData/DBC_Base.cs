namespace ZenteDex.GameData
{
	/// <summary>
	/// Base of the table row classes; each DBC_* class holds its own table's caches.
	/// </summary>
	public abstract class DBC_Base
	{
	}
}
