// Stand-in for the AdsManager of the ad, billing, analytics and consent services, which are not
// rebuilt: each call logs one line naming it, and a purchase is answered unpaid.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public event Action<bool, string> OnItemPurchased;

    void Awake()
    {
        // Kept across scenes; the copy in a reloaded scene gives way to it.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PurchaseProduct(string sku)
    {
        Log("PurchaseProduct", sku);
        AnswerPurchase(false, sku);
    }

    // Only a test's own call answers paid.
    internal void AnswerPurchase(bool paid, string sku)
    {
        if (OnItemPurchased != null)
            OnItemPurchased(paid, sku);
    }

    public void SetConsent(bool consent) { Log("SetConsent", consent); }
    public void IPPermissionResult(bool allowed) { Log("IPPermissionResult", allowed); }
    public void ShowConsentPopup() { Log("ShowConsentPopup", ""); }
    public void ShowBanner() { Log("ShowBanner", ""); }
    public void HideBanner() { Log("HideBanner", ""); }
    public void OnGamePause() { Log("OnGamePause", ""); }
    public void OnExitScreen() { Log("OnExitScreen", ""); }
    public void SetEvent(string eventName) { Log("SetEvent", eventName); }
    public void SetCanvas(GameObject canvas) { Log("SetCanvas", canvas.name); }

    static void Log(string call, object argument)
    {
        Debug.Log(("AdsManager." + call + " " + argument).TrimEnd());
    }
}
