/// <summary>
/// Network kinds, with None as zero and each other value naming one link.
/// </summary>
public enum eRsNetworkKind
{
    None,
    Client,
    Server1,
    Http,
    Valrinor,
}
