/*
 * Sets up the store on its own GameObject: Awake attaches an AndroidStore, sets hasStore, and
 * starts the purchaser found on the DownloadPurchaser object. Adding the component runs
 * Store.Awake at once, so the DownloadPurchaser, Splash and 1Player objects must already exist.
 */
using System;

[Serializable]
public class StoreController : UnityEngine.MonoBehaviour
{
    private bool hasStore;
    private string[] productIdentifiers;
    private bool canMakePayments;
    private DownloadPurchaser downloadPurchaser;

    public StoreController()
    {
        // Twenty IDs in mixed case, spelled the same way as the IDs Store.CompletePurchase
        // compares against.
        productIdentifiers = new string[]{
            "basketballTable", 
            "bounceMasterTable",
            "christmasTable2",
            "christmasTable",
            "fireTable",
            "footballTable",
            "neonTable",
            "sharkTable",
            "soccerTable",
            "noAdsBeerPongFree",
            "hotTable1",
            "hotTable2",
            "hotTable3",
            "hotTable4",
            "carTable1",
            "halloweenTable1",
            "halloweenTable2",
            "halloweenTable3",
            "unlockAllCharacters",
            "unlockAllTables"
        };
    }

    public virtual void Awake()
    {
        gameObject.AddComponent(typeof(AndroidStore));
        hasStore = true;

        downloadPurchaser = UnityEngine.GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
        downloadPurchaser.startPurchaser();
    }

    /// <summary>
    /// False until Awake has run.
    /// </summary>
    public virtual bool HasStore()
    {
        return hasStore;
    }
}
