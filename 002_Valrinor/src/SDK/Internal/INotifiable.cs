namespace Valrinor.SDK.Internal
{
    /// <summary>
    /// A broker that receives pushed responses (InterfaceBroker.NotifyResponse).
    /// </summary>
    internal interface INotifiable
    {
        void OnResponse(string response);
    }
}
