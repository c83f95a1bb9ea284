/// <summary>
/// Callbacks for reporting purchase completion, cancellation, restores and errors.
/// </summary>
public interface StoreDelegate { 
	void PurchaseCompleted (string purchaseId);
	
	void PurchaseCancelled ();
	
	void RestoredPurchases ();
	
	void Error (string error);
}
