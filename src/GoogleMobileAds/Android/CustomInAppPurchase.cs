/*
 * Wraps an Android Java purchase object so shared ad code can read its product ID and report how
 * it was resolved, forwarding each member as a Java method call.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    internal class CustomInAppPurchase : ICustomInAppPurchase
    {
        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        public string ProductId
        {
            get
            {
                return purchase.Call<string>("getProductId");
            }
        }

        public void RecordResolution(PurchaseResolutionType resolution)
        {
            // The enum crosses to Java as its int value.
            purchase.Call("recordResolution", (int) resolution);
        }
    }
}
