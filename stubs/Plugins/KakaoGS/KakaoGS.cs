// Stands in for the Kakao Game Shop billing SDK. Billing is not rebuilt: the shop starts, and every
// payment answers unpaid (onPaymentFail); only a test's own call of onPaymentSuccess reports a sale.
using System;

public class KakaoGS
{
    static KakaoGS instance;
    public static KakaoGS Get { get { return instance ?? (instance = new KakaoGS()); } }

    public Action onInitSuccess, onInitFail, onPaymentFail;
    public Action<string> onPaymentSuccess;

    public void InitKakao(string clientId, string clientSecret)
    {
        if (onInitSuccess != null)
            onInitSuccess();
    }

    public void setAccessToken(string accessToken) { }

    public void startPaymentActivity(string productId, string payload, string extra, string phase)
    {
        if (onPaymentFail != null)
            onPaymentFail();
    }
}
