// Stands in for the app store (Unity IAP, UnityEngine.Purchasing): there is no store to pay, so
// every purchase fails as unpaid, unless a test's own call set TestPaysNextPurchase. Nothing else
// (the host, a setting) may set it.
namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// <summary>
        /// Set only by tests: the next purchase is paid, then purchases are unpaid again.
        /// </summary>
        public static bool TestPaysNextPurchase;

        /// <summary>
        /// Returns whether the product was paid for.
        /// </summary>
        public static bool Purchase(string productId)
        {
            bool paid = TestPaysNextPurchase;
            TestPaysNextPurchase = false;
            Debug.Log("Store: " + productId + (paid ? " paid" : " not paid"));
            return paid;
        }
    }
}
