// The store's can bundles and Premium, through the host. Only these tests approve or own a purchase.
using UnityEngine;
using Xunit;
using static Play;

public class StoreTests
{
    [Fact]
    public void BuyButtonIsDimmedUntilTheStoreAnswers()
    {
        var play = Run();
        // With no product list, the continue screen's buy button is drawn at alpha 0.6, and
        // tapping it must not open the buy panel.
        StoreSettingsController.Instance.products = null;
        NotificationCenter.Post(NotificationType.PlayerDead);
        play.Do("wait 3");
        var panel = Find<ContinuePanel>();
        Assert.Equal(0.6f, panel.btnBuy.GetComponent<tk2dSprite>().color.a);
        Assert.DoesNotContain("BuyPanel", play.Do("tap btnBuy", "wait 1", "look"));
    }

    [Fact]
    public void BuyScreenSellsCanBundles()
    {
        var play = MainMenu();
        // Tier quantities run from +50 for tier1 to +1500 for tier5, and tier3 costs $4.99.
        string seen = play.Do("tap btnStore", "wait 1", "look");
        Assert.Contains("BuyPanel/tier1/txtQuantity: +50", seen);
        Assert.Contains("BuyPanel/tier5/txtQuantity: +1500", seen);
        Assert.Contains("BuyPanel/tier3/txtCost: $4.99", seen);
        // The purchasing panel is checked half a second after the tap. One second later it must be
        // gone.
        Assert.Contains("PurchasingPanel/mainText: PURCHASING IN PROGRESS", play.Do("tap tier2", "wait 0.5", "look"));
        seen = play.Do("wait 1", "look");
        Assert.DoesNotContain("PurchasingPanel", seen);
        // Purchases are not approved yet, so the store logs a failure, the buy panel stays and no
        // cans are added.
        Assert.Contains("StoreKit: purchase of tier2 failed", seen);
        Assert.Contains("BuyPanel/tier2/txtQuantity: +120", seen);
        Assert.Equal(0, FoodCanController.Instance.CanCount);

        // Once approvals are on, tier2 adds exactly its listed 120 cans and logs the purchase with
        // its tier. The buy panel stays open.
        StoreKitBinding.ApprovePurchasesForTest(true);
        seen = play.Do("tap tier2", "wait 2", "look");
        Assert.Equal(120, FoodCanController.Instance.CanCount);
        Assert.Contains("Flurry: logEvent InApp Purchase {type=tier2}", seen);
        Assert.Contains("Fiksu: purchase", seen);
        Assert.Contains("BuyPanel/tier2", seen);
        // Closing a buy panel opened from the menu returns to the main menu.
        Assert.Contains("buttons: btnPlay", play.Do("tap btnClose", "wait 1", "look"));
        NoFault(play.Output);
    }

    [Fact]
    public void BuyScreenFromContinueReturnsThere()
    {
        var play = Run();
        NotificationCenter.Post(NotificationType.PlayerDead);
        // After opening the store from the continue screen, buying tier1 and closing, the continue
        // panel must show the 50 cans.
        play.Do("wait 3", "tap btnBuy", "wait 1");
        StoreKitBinding.ApprovePurchasesForTest(true);
        string seen = play.Do("tap tier1", "wait 2", "tap btnClose", "wait 1", "look");
        Assert.Contains("ContinuePanel/txtCanFoodCounter: 50", seen);
        // Only the text from "buttons:" onward is searched, so a btnContinue mentioned earlier in
        // the look would not pass the check.
        Assert.Contains("btnContinue", seen.Substring(seen.IndexOf("buttons:")));
    }

    [Fact]
    public void PremiumIsBoughtOrRestored()
    {
        var play = MainMenu();
        string seen = play.Do("tap btnPremium", "wait 1", "look");
        Assert.Contains("StorePanel/btnBuy/label: BUY $1.99", seen);
        // Without approval the premium purchase fails. The panel keeps its three buttons and no
        // premium key is saved.
        seen = play.Do("tap btnBuy", "wait 2", "look");
        Assert.Contains("buttons: btnClose, btnBuy, btnRestorePremium", seen);
        Assert.False(PlayerPrefs.HasKey(GameSettings.PREMIUM_KEY));

        // Restoring with nothing owned still logs success, but the restore button remains and the
        // menu still offers btnPremium.
        seen = play.Do("tap btnRestorePremium", "wait 2", "look");
        Assert.Contains("Restore Transactions Success", seen);
        Assert.Contains("btnRestorePremium", seen);
        Assert.Contains("btnPremium", play.Do("tap btnClose", "wait 1", "look"));

        // Once premium is marked as owned, restore saves the premium key. btnPremium then no
        // longer sits between btnRate and btnFacebook in the menu.
        StoreKitBinding.MarkOwnedForTest(SKUs.spirefall_premium.ToString());
        seen = play.Do("tap btnPremium", "wait 1", "tap btnRestorePremium", "wait 2", "look");
        Assert.True(PlayerPrefs.HasKey(GameSettings.PREMIUM_KEY));
        Assert.Contains("buttons: btnPlay, btnScore, btnRate, btnFacebook", seen);

        // A new main menu with approvals on covers the direct purchase path, which logs a Premium
        // event and gives the same menu.
        play = MainMenu();
        StoreKitBinding.ApprovePurchasesForTest(true);
        seen = play.Do("tap btnPremium", "wait 1", "tap btnBuy", "wait 2", "look");
        Assert.Contains("Flurry: logEvent Premium", seen);
        Assert.Contains("buttons: btnPlay, btnScore, btnRate, btnFacebook", seen);
        NoFault(play.Output);
    }
}
