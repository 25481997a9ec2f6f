/*
 * Handles store purchases of three unlockable packages through the IAP wrapper. Init runs the
 * store setup once per DataManager lifetime, and the billing events decide whether purchases may
 * be tried. A successful purchase or restore maps a product identifier to its position in
 * iosProductIds. That index is recorded as bought in DataManager and the matching lock package is
 * unlocked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InAppManager : MonoBehaviour {
    public string androidPublicKey;
    private DataManager dataManager;
    public LockPackageDesactivation[] lockPackages;
    private static Action<List<IAPProduct>> productListCallback;
    
    private bool canMakePayments = true;
    /// <summary>
    /// Positions 0, 1 and 2 here line up with DataManager product ids and with lockPackages
    /// entries.
    /// </summary>
    public string[] iosProductIds = new string[] {"com.melvedor.mescoloriagesfables.pack2", "com.melvedor.mescoloriagesfables.pack3", "com.melvedor.mescoloriagesfables.pack4"};
    public string[] androidSkus = new string[] {""};
    public string[] nokiaSkus = new string[] {""};
    
    public void purchaseProduct(string identifier) {
        // Purchases are skipped without notice once billing is reported as unsupported.
        if (!canMakePayments) {
            return;
        }
        IAP.purchaseNonconsumableProduct(identifier, delegate(bool didSucceed) {
            Debug.Log("purchasing product " + identifier + " result: " + didSucceed);
            if (didSucceed) {
                // Each known identifier is checked in turn; a success for any other identifier
                // changes nothing.
                if (identifier == iosProductIds[0]) {
                    dataManager.setBoughtProductStateByID(0, true);
                    lockPackages[0].Unlock();
                }
                if (identifier == iosProductIds[1]) {
                    dataManager.setBoughtProductStateByID(1, true);
                    lockPackages[1].Unlock();
                }
                if (identifier == iosProductIds[2]) {
                    dataManager.setBoughtProductStateByID(2, true);
                    lockPackages[2].Unlock();
                }
            }
        });
    }

    void Awake () {
        Init();
    }
    
    public void Init () {
        dataManager = DataManager.GetInstance();
        // inAppInit lives on the persistent DataManager, so only the first Init in a run
        // subscribes to events and calls IAP.init. DataManager's instance must already exist.
        if (!dataManager.inAppInit) {
            dataManager.inAppInit = true;
        } else {
            return;
        }
        GoogleIABManager.billingSupportedEvent += billingSupported;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupported;
        
        IAP.init(androidPublicKey);
    }
    
    private void billingSupported() {
        canMakePayments = true;
        
        // Both id lists are sent; the callback only logs.
        IAP.requestProductData(iosProductIds, androidSkus, delegate(List<IAPProduct> productList) {
            Debug.Log("Product list received");
        });

    }
    
    
    private void billingNotSupported(string s) {
        canMakePayments = false;
    }

    public void RestoreInAppPurchases () {
        IAP.restoreCompletedTransactions(delegate(string identifier) {
            // The identifier's array position is its product index; one not found gives -1 and is
            // skipped.
            int index = Array.IndexOf(iosProductIds, identifier);
            if (index >= 0) {
                dataManager.setBoughtProductStateByID(index, true);
                lockPackages[index].Unlock();
            }
        });
    }
    
    
    void openIABbillingSupportedEvent() {
    }

    void openIABbillingNotSupportedEvent(string s) {

    }

    void openIABqueryInventorySucceededEvent(OnePF.Inventory i) {
        canMakePayments = true;
    }


    void openIABqueryInventoryFailedEvent(string s) {
        canMakePayments = false;
    }

    void openIABpurchaseSucceededEvent(OnePF.Purchase p) {
        // Unlocks by sending Unlock to a GameObject found by name, not through lockPackages.
        if (p.Sku == iosProductIds[0]) {
            dataManager.setBoughtProductStateByID(0, true);
            GameObject.Find("LockPackage2").SendMessage("Unlock");
        }

        if (p.Sku == iosProductIds[1]) {
            dataManager.setBoughtProductStateByID(1, true);
            GameObject.Find("LockPackage3").SendMessage("Unlock");
        }

        if (p.Sku == iosProductIds[2]) {
            dataManager.setBoughtProductStateByID(2, true);
            GameObject.Find("LockPackage4").SendMessage("Unlock");
        }
    }

    void openIABpurchaseFailedEvent(string s) {
    }

    void openIABconsumePurchaseSucceededEvent(OnePF.Purchase p) {

    }
    void openIABconsumePurchaseFailedEvent(string s) {
    }
}
