/*
 * Declares what an Android in-app store provider must offer. Callers subscribe to its events to
 * learn whether the store opened, purchases succeeded, restores worked and inapps initialized.
 * They call its methods to set up, buy, query prices, unlock or consume items, restore purchases
 * and show an app's store page.
 */
using System;
using UnityEngine;

public interface IAndroidStoreKitProvider
{
    event Action<String> StoreFailToOpenEvent;
    event Action<String> StoreIsOpenEvent;
    event Action<String> StoreWasClosedEvent;
    event Action<String, Boolean> PurchaseSucesfullEvent;
    event Action<String> PurchaseFailEvent;
    event Action RestoreInappsSuccessfullEvent;
    event Action RestoreInappsFailEvent;
    event Action FalseBackFromBackgroundEvent;
    event Action InitInappsSuccessfullEvent;
    event Action InitInappsFailEvent;

    /// <summary>
    /// These events let subscribers block and re-allow touch input; the implementation decides when
    /// they fire.
    /// </summary>
    event Action DisableAllTouchesEvent;
    event Action EnableAllTouchesEvent;
    
    void Initialize(Transform parent, String[] ids);
    void InitInapps(string[] keys);
    void BuyInapp(String key);
    void BuyInapp(String key, String type, string offerName);
    void BuyInapp(String key, Boolean isConsumable);
    
    String GetInappCurrency(String key);
    /// <summary>
    /// The currency symbol comes back through the out parameter, alongside the returned price
    /// string.
    /// </summary>
    String GetInappPrice(String key, Boolean getFormattedPrice, out String priceSymbol);
    String GetInappPriceWithoutSpecialCharacters(String key);
    
    void UnlockInapp(String key);
    void ConsumeIAP(String key);
    void DisableInappUnlocking(String key);
    Boolean IsInappBought(String key);
    Boolean IsInappInited(String key);
    void RestoreInapps();
    
    void DisplayAppInStore(String appId);
    void DisplayAppInStore(String appId, String banner);
    void DisplayAppInStore(String appId, String campaignId, String affiliateId);
}
