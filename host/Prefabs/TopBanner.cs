// Prefab data of the top banner (Prefabs/CoinsAndGolds/TopBannerCanvas): coins, gold, energy,
// their buy buttons and the tournament logo, with the banner's UI controller.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    public static class TopBanner
    {
        [Prefab("Prefabs/CoinsAndGolds/TopBannerCanvas")]
        public static GameObject Build()
        {
            GameObject root = Host.Build.Canvas("TopBannerCanvas");
            GameObject banner = Host.Build.Ui("TopBanner", root.transform);
            banner.AddComponent<UISystem>();
            banner.AddComponent<CurrencySystemView>();
            // The three BtnPlus buttons share one name, and each sits under its own currency text.
            // So a button is found by its parent: TxtJsCoins, TxtJsGolds or TxtEnergy.
            Host.Build.Button("BtnPlus", Host.Build.Text("TxtJsCoins", banner.transform).transform);
            Host.Build.Button("BtnPlus", Host.Build.Text("TxtJsGolds", banner.transform).transform);
            Host.Build.Button("BtnPlus", Host.Build.Text("TxtEnergy", banner.transform).transform);
            Host.Build.Text("TxtEnergyTimer", banner.transform);
            GameObject logo = Host.Build.Image("TournamentTopLogo", banner.transform).gameObject;
            // The logo gets its own UISystem, separate from the banner's. Because GetComponent
            // searches only the banner object itself, the call below still returns the banner's
            // UISystem.
            logo.AddComponent<UISystem>();
            logo.AddComponent<TournamentTopLogo>();

            UIController controller = Host.Build.Object("TopBannerUIController", root.transform).AddComponent<UIController>();
            // The banner's UISystem is registered under "TopBanner" with a SLIDE transition eased
            // by easeOutQuad.
            controller.allUI.Add(new TempUISystem("TopBanner", banner.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            // The manager is added to the canvas root, while CurrencySystemView sits on the banner
            // below it.
            root.AddComponent<CurrencySystemManager>();
            return root;
        }
    }
}
