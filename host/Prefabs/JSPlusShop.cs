// Scene data of the JS+ shop (the tournament's and the exhibition's pre-match shop of supershot and
// energy-drink charges): the "JSPlus" panel (JSShopView; its item buttons, select marks and animators are the
// view's placeholders), its two buy buttons, "JSShopManager", and the panel's "JSPlusPanel" entry in the
// scene's UIController.
// The builder of a scene that holds the shop calls Add.
using UnityEngine;

namespace Host.Prefabs
{
    public static class JSPlusShop
    {
        public static JSShopManager Add(Transform canvas, UIController ui)
        {
            GameObject panel = Host.Build.Ui("JSPlus", canvas);
            UISystem system = panel.AddComponent<UISystem>();
            JSShopView view = panel.AddComponent<JSShopView>();
            JSShopManager manager = Host.Build.Object("JSShopManager", canvas).AddComponent<JSShopManager>();
            view.SupershotBuyBtn = Host.Build.Button("SupershotBuyBtn", panel.transform, manager.OnSupershotBuyBtnClick);
            view.EnergyBuyBtn = Host.Build.Button("EnergyBuyBtn", panel.transform, manager.OnEnergyBuyBtnClick);
            ui.allUI.Add(new TempUISystem("JSPlusPanel", system, TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            return manager;
        }
    }
}
