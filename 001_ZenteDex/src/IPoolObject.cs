/// <summary>
/// An item RsUIPool hands out and takes back; OnSpawned and OnDespawned are sent to it.
/// </summary>
public interface IPoolObject
{
    void OnSpawned();
    void OnDespawned();
}
