/*
 * Drives the game's currency top banner, energy refill, shop popups, store purchases, full-game
 * restore and promo codes through the running scenes, and checks both the player data and the text
 * on screen. Every test reaches the menu through the start-up of its base class, and most use
 * Banner to get the currency manager with the banner showing. Store products fail to buy until
 * PlatformStore.MarkPaid names the product, so those tests try once unpaid and once paid. The
 * assertions start from 15000 coins and 1000 gold, the balances the first test reads off the
 * banner.
 */
using System;
using System.Threading;
using Host;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Read from the singleton on every use rather than kept in a field, so it follows whatever
        /// instance is current when the line runs.
        /// </summary>
        private static PlayerDataManager Player
        {
            get { return PlayerDataManager.Instance; }
        }

        /// <summary>
        /// GameObject.Find returns null when nothing matches the path, so a missing label ends the
        /// test here with a NullReferenceException.
        /// </summary>
        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// Expected texts come through the language table, so the assertions hold for whichever
        /// strings are loaded.
        /// </summary>
        private static string Lang(string key)
        {
            return LanguageManager.Instance.GetText(key);
        }

        // The text of the message box on screen, if any.
        private static string Message()
        {
            // The three box kinds are tried in this order and the first one found wins; null comes
            // back when none is open, which makes an Assert.Equal against a language text fail.
            foreach (string box in new[] { "AlertPopUpBox", "ConfirmationPopUpBox", "DialogPopUpBox" })
            {
                GameObject text = GameObject.Find(box + "/Text");
                if (text != null) return text.GetComponent<Text>().text;
            }
            return null;
        }

        // The game from the start to the menu, with the top banner shown as the menu shows it.
        private CurrencySystemManager Banner()
        {
            StartToMenu();
            CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
            currency.ActivateTopBanner(true, 0f);
            Driver.Wait(1f);
            return currency;
        }

        // The saved logout time moves back, as the game's clock sees it when the player comes back later.
        private void LogoutSecondsAgo(double seconds)
        {
            // The save has to come first, so that the shifted time is already written when
            // Driver.Setup is handed DataPath.
            Player.accountData.lastLogoutTime = DateTime.Now.AddSeconds(-seconds);
            Player.SaveAccountData();
            Driver.Setup(DataPath);
        }

        [Fact]
        public void TopBannerShowsBalancesAndEnergyComesBackForTheTimeAway()
        {
            // Energy is put below the 100 cap before the logout time moves, so the refill has room
            // to show on the banner.
            Player.Energy = 50;
            LogoutSecondsAgo(2600);
            Banner();
            Assert.Equal("15000", Text("TopBanner/TxtJsCoins"));
            Assert.Equal("1000", Text("TopBanner/TxtJsGolds"));
            // 2 energy for each whole refill period of 900 s away; the next refill when the period under way is up.
            Assert.Equal("55 / 100", Text("TopBanner/TxtEnergy"));
            // 2600 s away is 800 s into the third period, so 100 s remain, shown as 01:40; the
            // pattern accepts 01:30 to 01:49 to allow for the time start-up and the waits take.
            Assert.Matches(@"^01:[34]\d$", Text("TopBanner/TxtEnergyTimer"));
        }

        [Fact]
        public void RunningRefillTimerGivesTwoEnergyWhenItsPeriodIsUpAndStartsAgain()
        {
            // Away for all but the last seconds of a refill period (the game saves the time to the second).
            LogoutSecondsAgo(898);
            CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
            Driver.Frames(1);
            currency.ActivateTopBanner(true, 0f);
            // Energy is at the 100 cap here, so spending 30 leaves 70, the value the loop below
            // watches.
            Assert.True(currency.MinusEnergy(30));
            // The sleeps let real time pass between frames: at most 300 rounds of at least 10 ms,
            // about 3 s, which covers the 2 s left in the period; the loop stops as soon as energy
            // leaves 70.
            for (int i = 0; i < 300 && Player.Energy == 70; i++)
            {
                Thread.Sleep(10);
                Driver.Frames(1);
            }
            Driver.Wait(0.5f);
            // 70 plus one refill of 2 is 72, checked both in the player data and in the manager's
            // own count.
            Assert.Equal(72, Player.Energy);
            Assert.Equal(72, currency.GetEnergy());
            // A fresh 900 s period has begun, so the label reads 15:00 or just under, 14:xx.
            Assert.Matches(@"^1[45]:\d\d$", Text("TopBanner/TxtEnergyTimer"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SpendingTakesThePriceOffOrSaysThereIsNotEnough(bool gold)
        {
            CurrencySystemManager currency = Banner();
            // The same steps run for gold and for coins; the flag picks which balance, which
            // remove call and which banner label are checked.
            Func<int> balance = () => gold ? Player.JSGold : Player.JSCoin;
            int before = balance();
            // 300 is below either starting balance, so this spend must succeed; for gold it goes
            // from 1000 to 700.
            Assert.True(gold ? currency.RemoveJSGold(300) : currency.RemoveJSCoin(300));
            Driver.Wait(1f);
            Assert.Equal(before - 300, balance());
            Assert.Equal((before - 300).ToString(), Text(gold ? "TopBanner/TxtJsGolds" : "TopBanner/TxtJsCoins"));
            Assert.Equal(Lang("purchase_successful_description"), Message());
            // The success alert is closed first, so the box that Message reads next belongs to the
            // refusal.
            Driver.Click("AlertMessage(Clone)/btn_1");

            // The full starting balance is now 300 more than is left (1000 against 700 for gold),
            // so this must be refused and leave the balance as it was.
            Assert.False(gold ? currency.RemoveJSGold(before) : currency.RemoveJSCoin(before));
            Driver.Wait(1f);
            Assert.Equal(before - 300, balance());
            Assert.Equal(Lang(gold ? "insufficient_gold" : "insufficient_coin"), Message());
        }

        [Theory]
        [InlineData(1, 5, 10)]
        [InlineData(2, 10, 20)]
        [InlineData(3, 25, 30)]
        public void EnergyPopupSellsEnergyForGold(int item, int energy, int gold)
        {
            CurrencySystemManager currency = Banner();
            // Energy goes from the 100 cap to 50 so every pack fits under the cap; item 3 then
            // ends at 75 energy and 970 gold.
            currency.MinusEnergy(50);
            Driver.Wait(1f);
            Driver.Click("TxtEnergy/BtnPlus");
            Driver.Wait(1f);
            Assert.Equal(Lang("condition_title_description"), Text("IAPBox_Energy/IAPBackground/Title_Txt"));
            Driver.Click("IAPBox_Energy/IAPBackground/Item_Btn_" + item);
            // The spaces around the amount keep 5 from matching inside 25 or 50 in the
            // confirmation text.
            Assert.Contains(" " + energy + " ", Message());
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Driver.Wait(1f);
            Assert.Equal(50 + energy, Player.Energy);
            Assert.Equal(1000 - gold, Player.JSGold);
            Assert.Equal((50 + energy) + " / 100", Text("TopBanner/TxtEnergy"));

            // Done closes the popup, and its canvas clone must be gone from the scene afterwards.
            Driver.Click("IAPBox_Energy/IAPBackground/Done_Button");
            Driver.Wait(1f);
            Assert.Null(GameObject.Find("IAPCanvas_Energy(Clone)"));
        }

        [Fact]
        public void EnergyPopupWithoutEnoughGoldGivesNoEnergy()
        {
            CurrencySystemManager currency = Banner();
            currency.MinusEnergy(50);
            // This leaves 10 gold, below the 30 that item 3 asks, so the confirmed purchase is
            // refused and energy stays at 50.
            Assert.True(currency.RemoveJSGold(990, string.Empty, false));
            Driver.Wait(1f);
            Driver.Click("TxtEnergy/BtnPlus");
            Driver.Click("IAPBox_Energy/IAPBackground/Item_Btn_3");
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Driver.Wait(1f);
            Assert.Equal(50, Player.Energy);
            Assert.Equal(10, Player.JSGold);
            Assert.Equal(Lang("insufficient_gold"), Message());
        }

        [Fact]
        public void GoldPopupListsTheCatalogueAndGivesGoldOnlyWhenTheStoreWasPaid()
        {
            Banner();
            Driver.Click("TxtJsGolds/BtnPlus");
            Driver.Wait(0.5f);
            Assert.Equal("1500 JS Gold", Text("IAPBox_Gold/IAPBackground/Item_Btn_1/Amount_Txt"));
            Assert.Equal("$3.99", Text("IAPBox_Gold/IAPBackground/Item_Btn_3/Cost_Txt"));

            // Nothing is marked paid yet, so the store reports failure and gold stays at 1000.
            Driver.Click("IAPBox_Gold/IAPBackground/Item_Btn_1");
            Driver.Wait(1f);
            Assert.Equal(Lang("purchase_failure_description"), Message());
            Assert.Equal(1000, Player.JSGold);
            Driver.Click("AlertMessage(Clone)/btn_1");

            // Once the store has been paid for this product, the same button grants 1500, taking
            // gold from 1000 to 2500.
            PlatformStore.MarkPaid("jumpsmash15.gold1");
            Driver.Click("IAPBox_Gold/IAPBackground/Item_Btn_1");
            Driver.Wait(1f);
            Assert.Equal(Lang("purchase_successful_description"), Message());
            Assert.Equal(2500, Player.JSGold);
        }

        [Fact]
        public void PremiumShopSellsCatalogueItemsAndGrantsOnlyWhatTheStoreWasPaidFor()
        {
            StartToMenu();
            // The panel is opened by calling its manager directly rather than through a menu
            // button.
            GameObject.Find("PremiumShop").GetComponent<PremiumShopManager>().OnActivePremiumShopUi();
            Driver.Wait(1.5f);
            Driver.Click("SubMenu_Btn/Racquet_Btn");
            string box = "Base-Racket-bg/Item-Box-List/Scroll-List/PremiumShopItemBox(Clone)";
            Assert.Equal("Li-Ning Turbo Racquet", Text(box + "/TxtItemName"));
            Assert.Equal("$0.99", Text(box + "/BtnBuy/Price"));

            Driver.Click(box + "/BtnBuy");
            Driver.Wait(0.5f);
            Assert.Equal(Lang("purchase_failure_description"), Message());
            // Item 130 is the racquet on sale, and an unpaid buy must not add it to the owned
            // list.
            Assert.DoesNotContain(130, Player.purchasedItemList);
            Driver.Click("AlertMessage(Clone)/btn_1");

            PlatformStore.MarkPaid("jumpsmash15.racket1");
            Driver.Click(box + "/BtnBuy");
            Driver.Wait(0.5f);
            Assert.Equal(Lang("purchase_successful_description"), Message());
            Assert.Contains(130, Player.purchasedItemList);
            // After the grant, the price label gives way to the owned text.
            Assert.Equal(Lang("product_owned"), Text(box + "/BtnBuy/Price"));
        }

        [Theory]
        [InlineData("Supershot", 1, 200)]
        [InlineData("Energy", 2, 300)]
        [InlineData("Supershot", 3, 500)]
        public void JsPlusShopSellsChargesForCoins(string kind, int count, int cost)
        {
            // The part of the tournament scene that holds the JS+ shop, which the tournament opens before a match.
            StartToMenu();
            // Scene 9 is registered with only a camera tagged UICamera, UI audio, and a canvas
            // holding the JS+ shop prefab with a UIController handed to it; the shop is then
            // opened straight away through its manager.
            Engine.RegisterScene("Tournament", 9, () =>
            {
                Build.Object("UICamera").AddComponent<Camera>().gameObject.tag = "UICamera";
                Build.Object("UIAudio").AddComponent<UIAudio>();
                GameObject canvas = Build.Canvas("Canvas");
                Host.Prefabs.JSPlusShop.Add(canvas.transform, Build.Object("UIController").AddComponent<UIController>());
            });
            Engine.LoadScene("Tournament");
            GameObject.Find("JSShopManager").GetComponent<JSShopManager>().ActivateJSPlusPanel();
            Driver.Wait(1f);
            // Button names join kind and count, such as JSPlus/SupershotBtn3, and the buy button
            // is named the same way, such as JSPlus/SupershotBuyBtn.
            Driver.Click("JSPlus/" + kind + "Btn" + count);
            Driver.Click("JSPlus/" + kind + "BuyBtn");
            // The confirmation must name the price followed by a space, for example 500 for three
            // supershots.
            Assert.Contains(cost + " ", Message());
            Driver.Click("ConfirmationMessage(Clone)/btn_1");
            Driver.Wait(1f);
            Assert.Equal(15000 - cost, Player.JSCoin);
            // Energy charges land in Player.Stamina and supershot charges in Player.Supershot;
            // coins fall from 15000 by the cost, to 14500 in the last case.
            Assert.Equal(count, kind == "Supershot" ? Player.Supershot : Player.Stamina);
            Assert.Equal(Lang("purchase_successful_description"), Message());
        }

        [Fact]
        public void FullGameStaysLockedAndRestoreFailsUnlessTheStoreWasPaid()
        {
            StartToMenu();
            // Unlocking without a paid store record must fail and leave the full game locked.
            InAppPurchaseManager.Instance.OnUnlockFullGame();
            Driver.Wait(1f);
            Assert.Equal(Lang("purchase_failure_description"), Message());
            Assert.False(Player.FullGameUnlock);
            Driver.Click("AlertMessage(Clone)/btn_1");

            // The settings screen's restore (its Start, which lays out the setting rows, does not run here).
            SettingView settings = new GameObject("Setting").AddComponent<SettingView>();
            settings.enabled = false;
            settings.RestoreInAppPurchase();
            Driver.Wait(1.5f);
            Assert.Equal(Lang("restore_failed"), Message());
            Assert.False(Player.FullGameUnlock);
            Driver.Click("AlertMessage(Clone)/btn_1");

            // Once the full-game product is marked paid, the same restore call succeeds and
            // unlocks the game.
            PlatformStore.MarkPaid("jumpsmash15.fullgame");
            settings.RestoreInAppPurchase();
            Driver.Wait(1.5f);
            Assert.Equal(Lang("restore_successful"), Message());
            Assert.True(Player.FullGameUnlock);
        }

        [Fact]
        public void PromoCodeGivesItsItemsOnceAndUnknownOrUsedCodesAreRefused()
        {
            StartToMenu();
            // Level 13 is the GiftMe scene, where codes are typed in.
            SceneManager.GetInstance().LoadLevel(13, false);
            RunUntilLoaded("GiftMe");
            Driver.Frames(1);
            // Each redeem opens the code prompt, types the code and submits it, then returns the
            // reward list if one appeared and the message box text if not.
            Func<string, string> redeem = code =>
            {
                Driver.Click("TextCodeButton");
                Driver.Type("TextCodePromptTextField", code);
                Driver.Click("TextCodePromptInput");
                Driver.Wait(1f);
                return GameObject.Find("ItemText") != null ? Text("ItemText") : Message();
            };
            // JUMPSMASH15 adds 100 coins and 50 gold, taking the balances from 15000 to 15100 and
            // from 1000 to 1050.
            Assert.Equal(Lang("mes_giftme_1") + "\n100 JS Coin\n50 JS Gold", redeem("JUMPSMASH15"));
            Assert.Equal(15100, Player.JSCoin);
            Assert.Equal(1050, Player.JSGold);
            Driver.Click("TitleBannerBtnBack");

            // The same code in lower case counts as already used, so codes are matched without
            // regard to case.
            Assert.Contains("already used", redeem("jumpsmash15"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            Driver.Click("TitleBannerBtnBack");
            Assert.Equal(Lang("mes_giftme_2"), redeem("NOSUCHCODE"));
            Driver.Click("AlertMessage(Clone)/btn_1");
            Driver.Click("TitleBannerBtnBack");
            // Coins still at 15100 show that neither refused code granted anything.
            Assert.Equal(15100, Player.JSCoin);

            // The reward text is not checked here, only that the set's items 110 and 210 end up
            // owned.
            redeem("GIFTSET");
            Assert.Contains(110, Player.purchasedItemList);
            Assert.Contains(210, Player.purchasedItemList);
        }
    }
}
