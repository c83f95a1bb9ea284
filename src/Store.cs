/*
 * Base store that routes purchase outcomes. CompletePurchase sends two fixed IDs to the splash and
 * 1-player menus and every other ID to one optional StoreDelegate set through SetDelegate; cancel,
 * restore and error events also go to that delegate. Awake looks up three objects by name, so they
 * must be active in the scene when a Store is created.
 */
using System;

[Serializable]
public class Store : UnityEngine.MonoBehaviour
{
    private DownloadPurchaser downloadPurchaser;
    private MenuSplash menuSplash;
    private Menu1Player menu1Player;
    private StoreDelegate callBack;

    public virtual void Awake()
    {
        downloadPurchaser = UnityEngine.GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
        menuSplash = UnityEngine.GameObject.Find("Splash").GetComponent(typeof(MenuSplash)) as MenuSplash;
        menu1Player = UnityEngine.GameObject.Find("1Player").GetComponent(typeof(Menu1Player)) as Menu1Player;
    }

    public virtual void AttemptPurchase(string purchaseId)
    {
        UnityEngine.Debug.Log("Attempting To Purchase" + purchaseId);
    }

    public virtual void CompletePurchase(string purchaseId)
    {
        UnityEngine.Debug.Log("Purchased!");
        // The comparison is exact and case-sensitive, so only "noAdsBeerPongFree" and
        // "unlockAllCharacters" reach the menus. With no delegate set, other IDs are only logged.
        if(purchaseId == "noAdsBeerPongFree")
            menuSplash.PurchaseCompleted(purchaseId);
        else if(purchaseId == "unlockAllCharacters")
            menu1Player.PurchaseCompleted(purchaseId);
        else if(callBack != null)
            callBack.PurchaseCompleted(purchaseId);
    }

    public virtual void CancelPurchase()
    {
        UnityEngine.Debug.Log("Cancelled!");
        if(callBack != null)
            callBack.PurchaseCancelled();
    }

    public virtual void Restore()
    {
        UnityEngine.Debug.Log("Restoring...");
        if(callBack != null)
            callBack.RestoredPurchases();
    }

    public virtual void Error(string error)
    {
        UnityEngine.Debug.Log("Error:" + error);
        if(callBack != null)
            callBack.Error(error);
    }

    public virtual void SetDelegate(StoreDelegate del)
    {
        // Replaces any earlier delegate, so only one receives the callbacks.
        callBack = del;
    }
}
