/// <summary>
/// Network reach: Disconnected (zero, the default), Wifi or Data.
/// </summary>
public enum eNetworkConnection
{
    Disconnected,
    Wifi,
    Data,
}
