/*
 * Wraps Unity IAP: Start registers the product IDs as non-consumables and starts initialization
 * with this object as the listener, and OnInitialized keeps the store controller. Purchase starts
 * a buy through that controller. ProcessPurchase records each delivered product in PlayerPrefs and
 * reports it through the WebController found on the WebControl object. Purchase does nothing until
 * initialization has succeeded.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class IAPManager : UnityEngine.MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Null until OnInitialized runs, which is why Purchase checks it first.
    /// </summary>
    public IStoreController m_StoreController;

    WebController webController;

    private void Start()
    {
        // Only the IDs added to this builder can later be found by products.WithID in Purchase.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
//Start of Products        
        builder.AddProduct("noadsbeerpongfree", ProductType.NonConsumable);
        builder.AddProduct("unlockallcharacters", ProductType.NonConsumable);
        builder.AddProduct("unlockalltables", ProductType.NonConsumable);
        builder.AddProduct("basketballtable", ProductType.NonConsumable);
        builder.AddProduct("bouncemastertable", ProductType.NonConsumable);
        builder.AddProduct("christmastable2", ProductType.NonConsumable);
        builder.AddProduct("christmastable", ProductType.NonConsumable);
        builder.AddProduct("firetable", ProductType.NonConsumable);
        builder.AddProduct("footballtable", ProductType.NonConsumable);
        builder.AddProduct("neontable", ProductType.NonConsumable);
        builder.AddProduct("sharktable", ProductType.NonConsumable);
        builder.AddProduct("soccertable", ProductType.NonConsumable);
        builder.AddProduct("hottable1", ProductType.NonConsumable);
        builder.AddProduct("hottable2", ProductType.NonConsumable);
        builder.AddProduct("hottable3", ProductType.NonConsumable);
        builder.AddProduct("hottable4", ProductType.NonConsumable);
        builder.AddProduct("cartable1", ProductType.NonConsumable);
        builder.AddProduct("halloweentable1", ProductType.NonConsumable);
        builder.AddProduct("halloweentable2", ProductType.NonConsumable);
        builder.AddProduct("halloweentable3", ProductType.NonConsumable);
//End         
        UnityPurchasing.Initialize(this, builder);

        // ProcessPurchase calls into this reference, so the scene must contain a WebControl object
        // with a WebController.
        webController = UnityEngine.GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
    }

    /// <summary>
    /// Takes object and converts it with as string, so a non-string argument becomes null and no
    /// product is found. An unknown ID, an unavailable product or an uninitialized store all return
    /// silently.
    /// </summary>
    public virtual void Purchase(object productID)  
    {
        if(m_StoreController != null)
        {
            var product = m_StoreController.products.WithID(productID as string);
            if(product != null && product.availableToPurchase == true)
            {
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    public virtual void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    /// <summary>
    /// Called if Unity IAP encounters an unrecoverable initialization error.
    /// </summary>
    public virtual void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Called when a purchase completes.
    ///
    /// May be called at any time after OnInitialized().
    /// </summary>
    public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)  
    {
        UnityEngine.Debug.Log("Purchased: " + e.purchasedProduct.definition.id);
        // Stores 1 under the product ID itself, e.g. key "firetable"; appending string.Empty
        // leaves the key unchanged.
        UnityEngine.PlayerPrefs.SetInt(e.purchasedProduct.definition.id + string.Empty,1);

        webController.GoogleAnalytics("Navigation", "Success Purchase - " + e.purchasedProduct.definition.id);
        // Complete tells Unity IAP the purchase is handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    public virtual void OnPurchaseFailed(UnityEngine.Purchasing.Product item, PurchaseFailureReason r)
    {
    }
}
