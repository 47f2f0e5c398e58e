/*
 * Asks the in-app billing store whether one product was bought and caches the answer in the
 * "Licensed" setting. A thrown billing error keeps the previously cached value instead, and the
 * connection is closed in finally on every path. Because VerifyPurchase is async void, callers
 * cannot await it, so the setting may change after they resume.
 */
using System;
using Acr.Settings;
using Plugin.InAppBilling;
using Acr.UserDialogs;
using Plugin.InAppBilling.Abstractions;
using DaltaNor.TextResources;
using System.Linq;

namespace DaltaNor.Licensing
{
    public class LicenseService
    {
        public async static void VerifyPurchase()
        {
            Boolean result = false;

            var productId = "DaltaNor.iOS.Purchase";

            var billing = CrossInAppBilling.Current;

            try
            {
                // A failed connect only shows an alert; execution still continues to the purchase
                // query.
                if (!await billing.ConnectAsync(ItemType.InAppPurchase))
                {
                    UserDialogs.Instance.Alert(TextResource.PurchasePage_AppStoreConnectErrorID, TextResource.PurchasePage_ErrorID, null);
                }
                //check purchases
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                //check for null just incase
                if (purchases?.Any(p => p.ProductId == productId) ?? false)
                {
                    result = true;
                }
                else
                {
                    UserDialogs.Instance.Alert(TextResource.PurchasePage_InvalidID, TextResource.PurchasePage_ErrorID, null);
                    result = false;
                }

            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                result = Settings.Current.Get<Boolean>("Licensed", false);

            }
            catch (Exception ex)
            {
                result = Settings.Current.Get<Boolean>("Licensed", false);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Runs after every path, so a found product stores true, a missing one stores false,
            // and an exception stores the old value.
            Settings.Current.Set<Boolean>("Licensed", result);
        }
    }
}
