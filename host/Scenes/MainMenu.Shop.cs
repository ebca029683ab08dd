// Scene data of the main menu's premium shop: the shop page (PremiumShopView) with its title banner, the
// Player / Racquet / Clothes / Pants / Shoes tabs, each tab's page with its item list, and the all-players offer.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static partial class MainMenu
    {
        /// <summary>
        /// Builds the shop on its own canvas with a PremiumShopManager and a separate UIController.
        /// The view is added only after the five pages exist, because the offer buttons need its
        /// methods as click handlers and the manager needs the view.
        /// </summary>
        public static void Shop()
        {
            GameObject shop = Host.Build.Canvas("PremiumShop");
            PremiumShopManager manager = shop.AddComponent<PremiumShopManager>();
            Host.Build.Object("ShopUiController", shop.transform).AddComponent<UIController>();
            GameObject ui = Host.Build.Ui("ShopUi", shop.transform);

            Transform banner = Host.Build.Ui("TitleBanner", ui.transform).transform;
            Host.Build.Text("TxtBack", banner);
            Host.Build.Text("TxtTitle", banner);
            Host.Build.Button("BtnBack", banner, manager.OnDeactivePremiumShopUi);

            Transform bar = Host.Build.Ui("SubMenu_Bar", ui.transform).transform;
            Host.Build.Image("Glow_Bar_Img", bar);
            Transform tabs = Host.Build.Ui("SubMenu_Btn", bar).transform;
            string[] tabNames = { "Player_Btn", "Racquet_Btn", "Clothes_Btn", "Pants_Btn", "Shoes_Btn" };
            // Tab i sends i + 1 to OnMenuButtonCliked, so Player_Btn sends 1 and Shoes_Btn sends
            // 5. Tab i sits at x = i * 200, which spreads the tabs from 0 to 800.
            for (int i = 0; i < tabNames.Length; i++)
            {
                // A for loop shares one variable across all iterations. Copying it here gives each
                // listener its own number; without the copy every tab would send the final value.
                int type = i + 1;
                Host.Build.Text(tabNames[i], tabs).transform.localPosition = new Vector3(i * 200f, 0f, 0f);
                // The Button goes on the text object that was just built, looked up under the tab
                // row by its name.
                tabs.Find(tabNames[i]).gameObject.AddComponent<Button>().onClick.AddListener(() => manager.OnMenuButtonCliked(type));
            }

            // Page names are not the tab names (Racket, Pant, Shoe). Each page is named
            // "Base-<page>-bg". The Player page holds a Player-Box-List; the other four hold an
            // Item-Box-List. Each list wraps a Scroll-List.
            foreach (string page in new[] { "Player", "Racket", "Clothes", "Pant", "Shoe" })
            {
                Transform bg = Host.Build.Ui("Base-" + page + "-bg", ui.transform).transform;
                Host.Build.Text("TxtDescription", bg);
                Host.Build.Ui("Scroll-List", Host.Build.Ui(page == "Player" ? "Player-Box-List" : "Item-Box-List", bg).transform);
            }
            // This lookup uses the name the loop above built, so it must run after that loop.
            Transform offer = Host.Build.Ui("Player-Offer", ui.transform.Find("Base-Player-bg")).transform;
            PremiumShopView view = ui.AddComponent<PremiumShopView>();
            Host.Build.Text("Text", Host.Build.Button("BtnPurchase", offer, view.OnPurchaseoffer).transform);
            Host.Build.Button("BtnCancel", offer, view.OnCancelOffer);
            // shopView is a non-public instance field, set by reflection. If PremiumShopManager
            // has no field of that name, GetField returns null and the call throws.
            typeof(PremiumShopManager).GetField("shopView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, view);
        }
    }
}
