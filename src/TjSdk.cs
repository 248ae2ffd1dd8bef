/*
 * Receives payment results as strings. "0" is reported to ShopMgr as success and "1" as failure.
 */
using UnityEngine;

public class TjSdk : MonoSingleton<TjSdk>
{

    /// <summary>
    /// 支付成功
    /// </summary>
    public void OnPayResult(string result)
    {
        // Any other string is ignored, and no callback is made.
        if ("0" == result)
        {
            //支付成功
            ShopMgr.PayCallBack((int)CallBackManager.PayResult.成功);
            Debug.Log("TJSDK  支付成功");
        }
        else if ("1" == result)
        {
            //支付失败
            Debug.Log("TJSDK  支付失败");
            ShopMgr.PayCallBack((int)CallBackManager.PayResult.失败);
        }
    }
}
