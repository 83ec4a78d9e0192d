// Stand-in for the game's SDK wrapper (billing, analytics, channel sign-in): nothing is paid or sent.
using System.Collections.Generic;
using UnityEngine;

public enum CustomEventStatDEType
{
    ClickLoginReward,
}

public class SDKController
{
    private static SDKController _instance;

    public bool bEnableUserSDK = true;
    public bool bEnableYiJieSDK = false;
    public List<string> analyticsEvents = new List<string>();     // "Method:arg,arg"
    public List<string> payRequests = new List<string>();         // "Method:arg,arg"
    private bool _bNextPaid = false;

    static SDKController()
    {
        EngineHost.Cleared += delegate { _instance = null; };
    }

    public static SDKController GetSingleton()
    {
        if (_instance == null)
            _instance = new SDKController();
        return _instance;
    }

    // only a test's own call lets the next payment succeed
    public void MarkNextPaymentPaid()
    {
        _bNextPaid = true;
    }

    public void OnSDKPay(string strCost, string strGoodName, string strGoodId, string strPayLife, System.Action callback)
    {
        Pay(callback, "OnSDKPay", strCost, strGoodName, strGoodId, strPayLife);
    }

    public void OnYiJiePay(string strGoodId, System.Action callback)
    {
        Pay(callback, "OnYiJiePay", strGoodId);
    }

    // unpaid unless marked: the callback is not called
    private void Pay(System.Action callback, string strMethod, params object[] args)
    {
        payRequests.Add(strMethod + ":" + string.Join(",", args));
        if (!_bNextPaid)
            return;
        _bNextPaid = false;
        if (callback != null)
            callback();
    }

    public void CustomEventStatDE(CustomEventStatDEType type, string strLabel) { Record("CustomEventStatDE", type, strLabel); }
    public void GainDiamondDataEye(string strReason, int nGain, int nTotal) { Record("GainDiamondDataEye", strReason, nGain, nTotal); }
    public void DCConfigGetValue() { Record("DCConfigGetValue"); }
    public void DCConfigGetGameMode() { Record("DCConfigGetGameMode"); }

    private void Record(string strMethod, params object[] args)
    {
        analyticsEvents.Add(strMethod + ":" + string.Join(",", args));
    }

    public void OnGameQuit() { Application.Quit(); }
    public void OnYiJieExitWithUI() { Application.Quit(); }
}
