// Stand-in for the payment SDK: there is no billing here, so every real-money payment reports unpaid.
using System;
using UnityEngine;

public class PaymentSdk
{
    // Only a test may set this to make payments succeed.
    public static bool TestPaymentsSucceed;

    public bool isHaveInternet = true;

    public string getHelp()
    {
        return "如遇支付或游戏问题，请在游戏内联系客服。";
    }

    public bool isCTCard()
    {
        return false;
    }

    public void Pay(string what, Action<bool> result)
    {
        Debug.Log("PaymentSdk.Pay " + what + " -> " + (TestPaymentsSucceed ? "paid" : "unpaid"));
        result(TestPaymentsSucceed);
    }
}
