/*
 * Android variant of Store: each purchase callback logs its own message and then calls the Store
 * base method, which routes the result to the menus or to the registered delegate. Start and
 * OnDisable do nothing.
 */
using System;

[Serializable]
public class AndroidStore : Store
{
    private void Start(){}

    private void OnDisable()
    {
    }

    public override void AttemptPurchase(string purchaseId)
    {
        UnityEngine.Debug.Log("Attempting To Purchase " + purchaseId);
        base.AttemptPurchase(purchaseId);
    }

    public override void CompletePurchase(string purchaseId)
    {
        UnityEngine.Debug.Log("Completed Purchase " + purchaseId);
        base.CompletePurchase(purchaseId);
    }

    public override void CancelPurchase()
    {
        UnityEngine.Debug.Log("Cancelled!");
        base.CancelPurchase();
    }

    public override void Restore()
    {
        UnityEngine.Debug.Log("Restored Purchases");
        base.Restore();
    }

    /// <summary>
    /// Unlike the other overrides, Error adds no log of its own, because Store.Error already logs
    /// it.
    /// </summary>
    public override void Error(string e)
    {
        base.Error(e);
    }
}
