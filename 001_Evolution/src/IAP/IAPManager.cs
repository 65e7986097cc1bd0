/*
 * Puts the platform app stores behind one singleton component: StoreKit on iPhone and Google
 * in-app billing on Android, while the methods that branch on platform do nothing or return null
 * or false anywhere else. Awake registers the single instance and adds the platform's store
 * manager; OnEnable subscribes private handlers to that store's static events, and OnDisable
 * removes them. Callers first request product data, which fills a cached product list and raises
 * ProductListReceivedFromServer; the title, price, description and Android ownership lookups read
 * those caches. Store results come back through the events, are mapped to game identifiers, and
 * are re-raised as ProductSuccessfullyPurchased, ProductPurchaseFailed or
 * ProductPurchaseCancelled.
 */
using System;
using System.Collections.Generic;
using Evolution.IAP;
using UnityEngine;

namespace Evolution.IAP
{
    public sealed class IAPManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets only the one matching the running platform; on any other platform both stay
        /// null.
        /// </summary>
        private StoreKitManager _theStoreKitManager;
        private GoogleIABManager _theIABManager;

        /// <summary>
        /// These backing delegates hold the handlers added through the explicit event accessors
        /// below, so the store callbacks can null-check them and invoke them directly.
        /// </summary>
        private ProductSuccessfullyPurchasedEventHandler _productSuccessfullyPurchased;
        private ProductPurchaseFailedEventHandler _productPurchaseFailed;
        private ProductPurchaseCancelledEventHandler _productPurchaseCancelled;
        private ProductListReceivedFromServerEventHandler _productListReceivedFromServer;

        /// <summary>
        /// Holds the purchases from the last successful Google inventory query. On Android,
        /// isProductAlreadyPurchased reads only this list, so it stays null until a
        /// requestAllProductData query succeeds.
        /// </summary>
        private List<GooglePurchase> _savedTransactions;

        public event ProductSuccessfullyPurchasedEventHandler ProductSuccessfullyPurchased
        {
            add { this._productSuccessfullyPurchased += value; }
            remove { this._productSuccessfullyPurchased -= value; }
        }

        public event ProductPurchaseFailedEventHandler ProductPurchaseFailed
        {
            add { this._productPurchaseFailed += value; }
            remove { this._productPurchaseFailed -= value; }
        }

        public event ProductPurchaseCancelledEventHandler ProductPurchaseCancelled
        {
            add { this._productPurchaseCancelled += value; }
            remove { this._productPurchaseCancelled -= value; }
        }

        public event ProductListReceivedFromServerEventHandler ProductListReceivedFromServer
        {
            add { this._productListReceivedFromServer += value; }
            remove { this._productListReceivedFromServer -= value; }
        }

        /// <summary>
        /// Assigned only in Awake, so it is null until the first IAPManager has woken.
        /// </summary>
        private static IAPManager instance;

        public static IAPManager Instance
        {
            get { return IAPManager.instance; }
            private set { IAPManager.instance = value; }
        }

        /// <summary>
        /// Controls most of the diagnostic logging, but the Google billing handlers, the product
        /// lookups and the Android ownership check log whether or not it is set.
        /// </summary>
        public bool UseLogging { get; set; }

        /// <summary>
        /// The iOS product details from the last product list response. Each response replaces the
        /// whole list, and it is null until the first one arrives.
        /// </summary>
        private List<StoreKitProduct> _Products { get; set; }

        /// <summary>
        /// The Google SKU details from the last successful inventory query. Each query replaces the
        /// whole list, and it is null until the first one succeeds.
        /// </summary>
        private List<GoogleSkuInfo> _IABProducts { get; set; }

        public IAPManager()
        {
           UseLogging = true;
        }



        /// <summary>
        /// A second IAPManager throws here before it can overwrite Instance, and it never reaches
        /// DontDestroyOnLoad, so the first instance stays registered.
        /// </summary>
        private void Awake()
        {
            GoogleIAB.enableLogging(true);

            if (IAPManager.Instance != null)
            {
                throw new InvalidOperationException("IAPManager is a singletone-class");
            }

            IAPManager.Instance = this;

            // The store manager component has to exist on this GameObject before OnEnable
            // subscribes to its platform's static events.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                _theStoreKitManager = (StoreKitManager) gameObject.AddComponent("StoreKitManager");
            else if (Application.platform == RuntimePlatform.Android)
                _theIABManager = gameObject.AddComponent<GoogleIABManager>();
            
            // Keeps this GameObject, and with it the added store manager, alive across scene
            // loads, so purchase callbacks still find their handlers after a scene change.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// The static store events keep a reference to each subscribed handler, so every line added
        /// here has a matching removal in OnDisable; without it, a disabled manager would still
        /// receive callbacks.
        /// </summary>
        private void OnEnable()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Listen to all store-related events
                StoreKitManager.productPurchaseAwaitingConfirmationEvent += productPurchaseAwaitingConfirmationEvent;
                StoreKitManager.purchaseSuccessfulEvent += purchaseSuccessful;
                StoreKitManager.purchaseCancelledEvent += purchaseCancelled;
                StoreKitManager.purchaseFailedEvent += purchaseFailed;
                StoreKitManager.receiptValidationFailedEvent += receiptValidationFailed;
                StoreKitManager.receiptValidationRawResponseReceivedEvent += receiptValidationRawResponseReceived;
                StoreKitManager.receiptValidationSuccessfulEvent += receiptValidationSuccessful;
                StoreKitManager.productListReceivedEvent += productListReceived;
                StoreKitManager.productListRequestFailedEvent += productListRequestFailed;
                StoreKitManager.restoreTransactionsFailedEvent += restoreTransactionsFailed;
                StoreKitManager.restoreTransactionsFinishedEvent += restoreTransactionsFinished;
                StoreKitManager.paymentQueueUpdatedDownloadsEvent += paymentQueueUpdatedDownloadsEvent;
            }
            else if (isAndroidPlattform())
            {
                Debug.Log("IAPManager ");

                // Listen to all store-related events
                GoogleIAB.init(
                    "YOUR_GOOGLE_PLAY_LICENSE_KEY");
                GoogleIABManager.purchaseSucceededEvent += GoogleIabManagerOnPurchaseSucceededEvent;
                GoogleIABManager.purchaseFailedEvent += GoogleIabManagerOnPurchaseFailedEvent;
                GoogleIABManager.queryInventorySucceededEvent += GoogleIabManagerOnQueryInventorySucceededEvent;
                GoogleIABManager.queryInventoryFailedEvent += GoogleIabManagerOnQueryInventoryFailedEvent;
                GoogleIABManager.billingNotSupportedEvent += GoogleIabManagerOnBillingNotSupportedEvent;
                GoogleIABManager.billingSupportedEvent += GoogleIabManagerOnBillingSupportedEvent;
            }
        }

        private bool isAndroidPlattform()
        {
            return Application.platform == RuntimePlatform.Android; 
        }

        private void OnDisable()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Remove all event handlers
                StoreKitManager.productPurchaseAwaitingConfirmationEvent -= productPurchaseAwaitingConfirmationEvent;
                StoreKitManager.purchaseSuccessfulEvent -= purchaseSuccessful;
                StoreKitManager.purchaseCancelledEvent -= purchaseCancelled;
                StoreKitManager.purchaseFailedEvent -= purchaseFailed;
                StoreKitManager.receiptValidationFailedEvent -= receiptValidationFailed;
                StoreKitManager.receiptValidationRawResponseReceivedEvent -= receiptValidationRawResponseReceived;
                StoreKitManager.receiptValidationSuccessfulEvent -= receiptValidationSuccessful;
                StoreKitManager.productListReceivedEvent -= productListReceived;
                StoreKitManager.productListRequestFailedEvent -= productListRequestFailed;
                StoreKitManager.restoreTransactionsFailedEvent -= restoreTransactionsFailed;
                StoreKitManager.restoreTransactionsFinishedEvent -= restoreTransactionsFinished;
                StoreKitManager.paymentQueueUpdatedDownloadsEvent -= paymentQueueUpdatedDownloadsEvent;
            }
            else if (isAndroidPlattform())
            {
                // Remove all event handlers
                GoogleIABManager.purchaseSucceededEvent -= GoogleIabManagerOnPurchaseSucceededEvent;
                GoogleIABManager.purchaseFailedEvent -= GoogleIabManagerOnPurchaseFailedEvent;
                GoogleIABManager.queryInventorySucceededEvent -= GoogleIabManagerOnQueryInventorySucceededEvent;
                GoogleIABManager.queryInventoryFailedEvent -= GoogleIabManagerOnQueryInventoryFailedEvent;
                GoogleIABManager.billingNotSupportedEvent -= GoogleIabManagerOnBillingNotSupportedEvent;
                GoogleIABManager.billingSupportedEvent -= GoogleIabManagerOnBillingSupportedEvent;
            }
        }

        #region EventHandling Product/Price Listing

        /// <summary>
        /// The cached list is replaced before listeners are notified, so
        /// ProductListReceivedFromServer handlers can immediately read titles, prices and
        /// descriptions through the getters.
        /// </summary>
        private void productListReceived(List<StoreKitProduct> productList)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: total productsReceived: " + productList.Count);

                foreach (var theProduct in productList)
                {
                    Debug.Log(theProduct + "\n");
                }
            }

            _Products = productList;

            // Raising an event field with no subscribers would throw NullReferenceException, hence
            // the null check before every invocation in this class.
            if (_productListReceivedFromServer != null)
            {
                _productListReceivedFromServer();
            }
        }


        /// <summary>
        /// A failed request only logs; the previous product list and the listeners are left
        /// untouched, so earlier product data stays in use.
        /// </summary>
        private void productListRequestFailed(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: productListRequestFailed: " + error);
            }
        }

        #endregion

        #region EventHandling Purchasing/Restoring

        /// <summary>
        /// The three receipt validation handlers only log and raise no events to listeners.
        /// </summary>
        private void receiptValidationSuccessful()
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: receipt validation successful");
            }
        }

        private void receiptValidationFailed(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: receipt validation failed with error: " + error);
            }
        }

        private void receiptValidationRawResponseReceived(string response)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: receipt validation raw response: " + response);
            }
        }

        /// <summary>
        /// The error text is passed unchanged to ProductPurchaseFailed, the same event the Google
        /// failure handler raises, so listeners handle both platforms the same way.
        /// </summary>
        private void purchaseFailed(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: purchase failed with error: " + error);
            }

            if (_productPurchaseFailed != null)
            {
                _productPurchaseFailed(error);
            }
        }

        /// <summary>
        /// Only the StoreKit path raises ProductPurchaseCancelled; no Google handler here raises
        /// it.
        /// </summary>
        private void purchaseCancelled(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: purchase cancelled with error: " + error);
            }

            if (_productPurchaseCancelled != null)
            {
                _productPurchaseCancelled(error);
            }
        }

        /// <summary>
        /// Only logs, so a transaction awaiting confirmation does not reach listeners until
        /// purchaseSuccessful fires for it.
        /// </summary>
        private void productPurchaseAwaitingConfirmationEvent(StoreKitTransaction transaction)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: productPurchaseAwaitingConfirmationEvent: " + transaction);
            }
        }


        /// <summary>
        /// Hands the transaction to the shared translator, which maps the store product id back to
        /// a game identifier and raises the success event.
        /// </summary>
        private void purchaseSuccessful(StoreKitTransaction transaction)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: purchased product: " + transaction);
            }

            _handlePurchasedProductIdentifier(transaction);
        }

        private void restoreTransactionsFailed(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: restoreTransactionsFailed: " + error);
            }
        }

        /// <summary>
        /// Replays every saved StoreKit transaction as a successful purchase. With two saved
        /// transactions, ProductSuccessfullyPurchased fires twice, so listeners have to cope with
        /// products they already granted.
        /// </summary>
        private void restoreTransactionsFinished()
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: restoreTransactionsFinished");
            }

            List<StoreKitTransaction> transactions = StoreKitBinding.getAllSavedTransactions();
            foreach (var transaction in transactions)
            {
                _handlePurchasedProductIdentifier(transaction);
            }
        }

        private void paymentQueueUpdatedDownloadsEvent(List<StoreKitDownload> downloads)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: paymentQueueUpdatedDownloadsEvent: ");
                foreach (var download in downloads)
                {
                    Debug.Log(download);
                }
            }
        }

        /// <summary>
        /// Maps the game identifier to its store string id, then returns the first cached StoreKit
        /// product with that id, or null if no list has arrived yet or nothing matches.
        /// </summary>
        private StoreKitProduct _GetProduct(Evolution.IndianHunter.Types.IAPIdentifier iapIdentifier)
        {
            var productIdentifier = IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier);

            Debug.Log("IAPManager: GetProduct: " + productIdentifier);

            if (_Products != null)
            {
                return _Products.Find(theProduct => theProduct.productIdentifier == productIdentifier);
            }
            else return null;
        }

        /// <summary>
        /// Same lookup as _GetProduct, but against the cached Google SKUs, matching on productId.
        /// </summary>
        private GoogleSkuInfo _GetIABProduct(Evolution.IndianHunter.Types.IAPIdentifier iapIdentifier)
        {
            var productIdentifier = IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier);

            Debug.Log("IAPManager: GetProduct: " + productIdentifier);

            if (_IABProducts != null)
            {
                return _IABProducts.Find(theProduct => theProduct.productId == productIdentifier);
            }
            else return null;
        }

        #region Google Billing handling

        void GoogleIabManagerOnBillingSupportedEvent()
        {
            Debug.Log("Billing  Supported on this Dev/APK");
        }

        void GoogleIabManagerOnBillingNotSupportedEvent(string s)
        {
            Debug.Log("Billing Not Supported on this Dev/APK");
        }

        void GoogleIabManagerOnQueryInventoryFailedEvent(string s)
        {
            Debug.Log("GoogleIabManagerOnQueryInventoryFailedEvent: " + s);
        }

        /// <summary>
        /// A single Google inventory answer delivers both past purchases and SKU details. Both
        /// caches are replaced before listeners are told, and the logged count is the number of
        /// purchases, not SKUs.
        /// </summary>
        void GoogleIabManagerOnQueryInventorySucceededEvent(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
        {
            _savedTransactions = googlePurchases;

            if (UseLogging)
            {
                Debug.Log("IAPManager: total productsReceived: " + googlePurchases.Count);

                foreach (var theProduct in _savedTransactions)
                {
                    Debug.Log(theProduct.ToString());
                }
            }

            _IABProducts = googleSkuInfos;

            if (_productListReceivedFromServer != null)
            {
                _productListReceivedFromServer();
            }
        }

        /// <summary>
        /// Mirrors the StoreKit failure handler, so listeners see one ProductPurchaseFailed event
        /// on either platform.
        /// </summary>
        void GoogleIabManagerOnPurchaseFailedEvent(string error)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: purchase failed with error: " + error);
            }

            if (_productPurchaseFailed != null)
            {
                _productPurchaseFailed(error);
            }
        }

        /// <summary>
        /// Routes through the Google overload of the translator below.
        /// </summary>
        void GoogleIabManagerOnPurchaseSucceededEvent(GooglePurchase googlePurchase)
        {
            if (UseLogging)
            {
                Debug.Log("IAPManager: purchased product: " + googlePurchase);
            }

            _handlePurchasedProductIdentifier(googlePurchase);
        }

        #endregion

        /// <summary>
        /// A null transaction is dropped silently. Otherwise the product key becomes a game
        /// identifier and is raised together with the transaction's own quantity.
        /// </summary>
        private void _handlePurchasedProductIdentifier(StoreKitTransaction transaction)
        {
            if (transaction != null)
            {
                var product = IAPIdentifierDataMapper.identifierFromProductKey(transaction.productIdentifier);

                if (_productSuccessfullyPurchased != null)
                {
                    _productSuccessfullyPurchased(product, transaction.quantity);
                }
            }
        }

        /// <summary>
        /// The Google overload always reports a quantity of 1 to listeners.
        /// </summary>
        private void _handlePurchasedProductIdentifier(GooglePurchase transaction)
        {
            if (transaction != null)
            {
                var product = IAPIdentifierDataMapper.identifierFromProductKey(transaction.productId);

                if (_productSuccessfullyPurchased != null)
                {
                    _productSuccessfullyPurchased(product, 1);
                }
            }
        }

        #endregion

        #region data related methods (public)

        /// <summary>
        /// Only starts the fetch; the results arrive later through productListReceived or the
        /// inventory query handler, which fill the caches the getters read.
        /// </summary>
        public void requestAllProductData()
        {
            var productIdentifiers = IAPIdentifierDataMapper.allProductAvailableIdentifier();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                StoreKitBinding.requestProductData(productIdentifiers);
            else if (isAndroidPlattform())
                GoogleIAB.queryInventory(productIdentifiers);
            else{}
        }



        /// <summary>
        /// Only starts the purchase; the outcome comes later through the success, failure or cancel
        /// events, not as a return value.
        /// </summary>
        public void purchaseProduct(Evolution.IndianHunter.Types.IAPIdentifier iapIdentifier, int quantity)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                StoreKitBinding.purchaseProduct(IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier), 1);
            else if (isAndroidPlattform())
                GoogleIAB.purchaseProduct(IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier));
        }

        /// <summary>
        /// Reads the cache filled by requestAllProductData. It returns null before that data
        /// arrives, for an identifier with no cached product, and on other platforms.
        /// </summary>
        public string GetProductDescription(Evolution.IndianHunter.Types.IAPIdentifier identifier)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var productData = _GetProduct(identifier);
                if (productData != null)
                {
                    return productData.description;
                }
            }
            else if (isAndroidPlattform())
            {
                var productData = _GetIABProduct(identifier);
                if (productData != null)
                {
                    return productData.description;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the store's display price text: formattedPrice from StoreKit or price from the
        /// Google SKU. Like the other getters, it returns null when nothing is cached.
        /// </summary>
        public string GetProductPrize(Evolution.IndianHunter.Types.IAPIdentifier identifier)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var productData = _GetProduct(identifier);
                if (productData != null)
                {
                    return productData.formattedPrice;
                }
            }
            else if (isAndroidPlattform())
            {
                var productData = _GetIABProduct(identifier);
                if (productData != null)
                {
                    return productData.price;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same cache lookup and null cases as GetProductDescription.
        /// </summary>
        public string GetProductTitle(Evolution.IndianHunter.Types.IAPIdentifier identifier)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var productData = _GetProduct(identifier);
                if (productData != null)
                {
                    return productData.title;
                }
            }
            else if (isAndroidPlattform())
            {
                var productData = _GetIABProduct(identifier);
                if (productData != null)
                {
                    return productData.title;
                }
            }

            return null;
        }

        /// <summary>
        /// On iPhone it asks StoreKitBinding for the saved transactions on every call. On Android
        /// it checks only the cached inventory query purchases, so it returns false until a query
        /// has succeeded. For example, once a query returns a purchase whose productId equals the
        /// mapped id, Find matches and the method returns true.
        /// </summary>
        public bool isProductAlreadyPurchased(Evolution.IndianHunter.Types.IAPIdentifier iapIdentifier)
        {
            var purchased = false;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var savedTransactions = StoreKitBinding.getAllSavedTransactions();

                var productIdentifier = IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier);
                if (savedTransactions != null && savedTransactions.Count > 0)
                {
                    var storedProduct = savedTransactions.Find(theStoreKitTransaction => theStoreKitTransaction.productIdentifier == productIdentifier);
                    if (storedProduct != null)
                    {
                        purchased = true;
                    }
                }
            }
            else if (isAndroidPlattform())
            {
                Debug.Log("IAPIdentifier to Check: " + iapIdentifier);

                var savedTransactions = _savedTransactions;

                var productIdentifier = IAPIdentifierDataMapper.stringIdentifierFromIAPIdentifier(iapIdentifier);

                Debug.Log("IAPManager: CheckingProduct: " + productIdentifier);

                if (savedTransactions != null && savedTransactions.Count > 0)
                {
                    var storedProduct = savedTransactions.Find(theStoreKitTransaction => theStoreKitTransaction.productId == productIdentifier);
                    if (storedProduct != null)
                    {
                        Debug.Log("Found matching transaction" + productIdentifier);

                        purchased = true;
                    }
                    else
                    {
                        Debug.Log("Found no matching transaction for: " + productIdentifier);
                    }
                }
                else
                {
                    Debug.Log("IAPManager: No Transactions where found");
                }
            }

            return purchased;
        }

        /// <summary>
        /// Restored purchases arrive later through restoreTransactionsFinished, which re-raises
        /// each one as a successful purchase. The product data refresh refills the caches the
        /// getters read.
        /// </summary>
        public void restoreAllCompletedTransactions()
        {
            StoreKitBinding.restoreCompletedTransactions();
            this.requestAllProductData();
        }

        #endregion
    }
}
