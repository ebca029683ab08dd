// Scene data of the GiftMe (promo code) screen: the title banner with Back, the text-code and QR-code
// choices, the code prompt (input field and redeem button) and the redeemed-items panel, found by
// GiftMeView, and GiftMeController that starts the screen.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class GiftMe
    {
        [Scene("GiftMe")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();

            Transform main = Host.Build.Canvas("GiftMeMainUi").transform;
            Transform banner = Host.Build.Ui("TitleBanner", main).transform;
            Host.Build.Text("TitleBannerTxtTitle", banner);
            Host.Build.Text("TitleBannerTxtBack", banner);
            Host.Build.Button("TitleBannerBtnBack", banner);

            Host.Build.Button("TextCodeButton", Host.Build.Ui("TextCodeUi", main).transform);
            Host.Build.Button("QRCodeButton", Host.Build.Ui("QRCodeUi", main).transform);
            Transform prompt = Host.Build.Ui("TextCodePromptUi", main).transform;
            Host.Build.Ui("TextCodePromptTextField", prompt).AddComponent<InputField>();
            Host.Build.Button("TextCodePromptInput", prompt);
            Host.Build.Ui("QRCodePromptUi", main);
            Transform content = Host.Build.Ui("RedeemItemContent", Host.Build.Ui("RedeemItemUi", main).transform).transform;
            Host.Build.Text("ItemText", content);
            Host.Build.Ui("ItemObject", content);

            Host.Build.Object("GiftMeController").AddComponent<GiftMeController>();
        }
    }
}
