// Prefab data of the PlayerTags account popup (Prefabs/PlayerTag/PlayerTagCanvas): the login and
// register panels with their fields and buttons, the error texts, the message line with its OK
// button (PlayerTagsUIHandler.UI_Interface), the buttons set to the handler's methods; OK also closes the
// message.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    // The prefab's call on OK that closes the message (its GameObject.SetActive(false)), as a method of a
    // component on the message, so that Instantiate points the copy's button at the copy's message.
    public class PopoutClose : MonoBehaviour
    {
        public void Close()
        {
            gameObject.SetActive(false);
        }
    }

    public static class PlayerTag
    {
        private static InputField Field(string name, Transform parent)
        {
            return Host.Build.Ui(name, parent).AddComponent<InputField>();
        }

        private static Text Error(string name, Transform parent)
        {
            Text text = Host.Build.Text(name, parent);
            text.enabled = false;
            return text;
        }

        [Prefab("Prefabs/PlayerTag/PlayerTagCanvas")]
        public static GameObject Build()
        {
            GameObject root = Host.Build.Canvas("PlayerTagCanvas");
            PlayerTagsUIHandler handler = root.AddComponent<PlayerTagsUIHandler>();
            UIInterface ui = handler.UI_Interface = new UIInterface();
            ui.PlayerTagCanvas = root.GetComponent<Canvas>();
            ui.PlayerTagCanvas.enabled = false;
            ui.background = Host.Build.Image("Background", root.transform).gameObject;
            Host.Build.Button("BtnClose", ui.background.transform, handler.DestroyPlayerTag);

            ui.loginPanel = Host.Build.Ui("LoginPanel", ui.background.transform);
            ui.login_username = Field("Username", ui.loginPanel.transform);
            ui.login_password = Field("Password", ui.loginPanel.transform);
            Host.Build.Button("BtnLogin", ui.loginPanel.transform, handler.LoginPlayerTag);
            Host.Build.Button("BtnFacebook", ui.loginPanel.transform, handler.FB_Login_2);
            Host.Build.Button("BtnLogout", ui.loginPanel.transform, handler.PlayerTagLogout);
            Host.Build.Button("BtnFacebookLogout", ui.loginPanel.transform, handler.FB_Logout);

            ui.registerPanel = Host.Build.Ui("RegisterPanel", ui.background.transform);
            ui.register_username = Field("Email", ui.registerPanel.transform);
            ui.register_password = Field("Password", ui.registerPanel.transform);
            ui.register_validate_password = Field("ValidatePassword", ui.registerPanel.transform);
            ui.usernameError = Error("UsernameError", ui.registerPanel.transform);
            ui.passwordError = Error("PasswordError", ui.registerPanel.transform);
            Host.Build.Button("BtnRegister", ui.registerPanel.transform, handler.RegisterPlayerTag);

            ui.PopoutText = Host.Build.Image("Popout", root.transform).gameObject;
            Host.Build.Text("PopoutText", ui.PopoutText.transform);
            Button ok = Host.Build.Button("Button", ui.PopoutText.transform, ui.PopoutText.AddComponent<PopoutClose>().Close);
            ok.onClick.AddListener(handler.OK_ButtonHandler);
            ui.PopoutText.SetActive(false);
            return root;
        }
    }
}
