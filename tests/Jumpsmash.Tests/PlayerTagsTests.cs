/*
 * Exercises the PlayerTags account flow against a test backend: registration and its validation
 * messages, login and logout through the menu popup, Facebook login with a test user, logins
 * remembered at the next start, and payout of gold stored on the account. Account creates accounts
 * directly through PlayerTagsHandler before the game starts, so tests can then log in through the
 * UI. LogIn and MenuTransition wrap the UI steps and their waits. Driver.Setup(DataPath) followed
 * by StartToMenu stands for a fresh start on the same saved data.
 */
using System;
using System.Collections;
using Host;
using IFacebook;
using PlayerTags;
using RenmeNo.DataManager;
using RenmeNo.SettingsManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jumpsmash.Tests
{
    public class PlayerTagsTests : GameTest
    {
        private const string Popup = "~PlayerTagCanvas/";
        private const string Login = Popup + "Background/LoginPanel/";
        private const string Register = Popup + "Background/RegisterPanel/";

        /// <summary>
        /// Every test needs the backend, the staging setting, and no Facebook test user, so
        /// Facebook login fails unless a test sets one.
        /// </summary>
        public PlayerTagsTests()
        {
            Assert.NotNull(TestBackend.Server);
            Settings.StagingBuild = true;
            FB.SetTestUser(null, null);
        }

        private static string NewEmail()
        {
            // Eight hex characters from a new GUID give each test its own unregistered address.
            return "p" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
        }

        private static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            // A missing object or a disabled Text gives null, so tests can assert that an error or
            // message is absent.
            return go == null || !go.GetComponent<Text>().enabled ? null : go.GetComponent<Text>().text;
        }

        private static string Message()
        {
            return Text(Popup + "Popout/PopoutText");
        }

        // An account on the service, with JS Gold waiting in its "cash" column when given.
        private static void Account(string email, string password, string cash = null)
        {
            PlayerTagsHandler handler = new PlayerTagsHandler();
            string answer = null;
            // Both callbacks store into answer, which is read right after the call, so the reply
            // must have arrived by then.
            handler.Register(email, password, "123456", a => answer = a, a => answer = a);
            Assert.Equal("good", answer);
            if (cash == null) return;
            // The account is logged in so that its save data can be written: a JSON object whose
            // cash field holds the amount as a string.
            handler.LoginManager(email, password, a => answer = a, a => answer = a);
            SaveDataRequest save = new SaveDataRequest();
            save.SetData("{\"cash\":\"" + cash + "\"}");
            Assert.Equal("1", TestBackend.Call(save.Send)["status"]);
            // The account is logged out again, so the game's own login starts fresh.
            handler.LogoutManager(a => answer = a, a => answer = a);
        }

        private void LogIn(string email, string password)
        {
            Driver.Click("PlayerTagsCanvas/BtnPlayerTags");
            Driver.Type(Login + "Username", email);
            Driver.Type(Login + "Password", password);
            Driver.Click(Login + "BtnLogin");
            // The 3.1 second wait lets the reply arrive and the popup show.
            Driver.Wait(3.1f);
        }

        // The menu's first transition (leaving the start page): its PlayerTags / Facebook auto-login (MainMenuManager).
        private static void MenuTransition()
        {
            Driver.Wait(1f);
            Driver.Click("StartPage/BtnStart");
            Driver.Wait(5f);
        }

        [Fact]
        public void RegisterRefusesMismatchedPasswordsAndBadEmailThenRegistersAndLogsIn()
        {
            StartToMenu();
            string email = NewEmail();
            Driver.Click("PlayerTagsCanvas/BtnPlayerTags");
            Driver.Type(Register + "Email", email);
            Driver.Type(Register + "Password", "secret1");
            Driver.Type(Register + "ValidatePassword", "secret2");
            Driver.Click(Register + "BtnRegister");
            Driver.Wait(3.1f);
            // A password mismatch shows the field error without the popup.
            Assert.Equal("Passwords do not match", Text(Register + "PasswordError"));
            Assert.Null(Message());

            Driver.Type(Register + "Email", "not-an-email");
            Driver.Type(Register + "ValidatePassword", "secret1");
            Driver.Click(Register + "BtnRegister");
            Driver.Wait(3.1f);
            Assert.Equal("Email is invalid", Text(Register + "UsernameError"));
            // Once the passwords match, their error is cleared even though the email error shows.
            Assert.Null(Text(Register + "PasswordError"));

            Driver.Type(Register + "Email", email);
            Driver.Click(Register + "BtnRegister");
            Driver.Wait(3.1f);
            Assert.Equal("Registration Successful", Message());
            Driver.Click(Popup + "Popout/Button");
            Driver.Wait(3.1f);
            // After registration, OK leads straight to a login with the new account.
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            Driver.Click(Popup + "Popout/Button");
            Driver.Frames(1);
            Assert.Null(GameObject.Find("~PlayerTagCanvas"));
            Assert.Equal(email, Text("PlayerTagsCanvas/BtnPlayerTags/TxtAccount"));
            // LoginStatus is 1 for a PlayerTags login; the Facebook test expects 2.
            Assert.Equal(1, PlayerDataManager.Instance.LoginStatus);
        }

        [Theory]
        [InlineData("12345", "Password must have at least 6 characters")]
        [InlineData("123456", "")]
        public void PasswordsNeedSixCharacters(string password, string error)
        {
            string message;
            // ValidatePassword returns true only when no error is given: five characters are
            // refused and six pass with an empty message.
            Assert.Equal(error.Length == 0, new PlayerTagsHandler().ValidatePassword(password, password, out message));
            Assert.Equal(error, message);
        }

        [Fact]
        public void WrongPasswordShowsTheErrorThenLoginIsRememberedForTheNextStart()
        {
            string email = NewEmail();
            Account(email, "secret|1");
            StartToMenu();
            LogIn(email, "wrong12");
            Assert.Equal("wrong username or password", Message());
            Driver.Click(Popup + "Background/BtnClose");
            LogIn(email, "secret|1");
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            Driver.Click(Popup + "Popout/Button");

            // After a restart, the login runs at the menu transition without showing the login
            // panel.
            Driver.Setup(DataPath);
            StartToMenu();
            MenuTransition();
            Assert.Null(GameObject.Find(Popup + "Background"));
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            Driver.Click(Popup + "Popout/Button");
            Assert.Equal(email, Text("PlayerTagsCanvas/BtnPlayerTags/TxtAccount"));
        }

        [Fact]
        public void OkClosesTheErrorSoThePlayerCanLogInAgain()
        {
            string email = NewEmail();
            Account(email, "secret1");
            StartToMenu();
            LogIn(email, "wrong12");
            Driver.Click(Popup + "Popout/Button");
            Assert.Null(Message());
            Driver.Type(Login + "Password", "secret1");
            Driver.Click(Login + "BtnLogin");
            Driver.Wait(3.1f);
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
        }

        [Fact]
        public void LogoutForgetsTheAccount()
        {
            string email = NewEmail();
            Account(email, "secret1");
            StartToMenu();
            LogIn(email, "secret1");
            Driver.Click(Popup + "Popout/Button");

            Driver.Click("PlayerTagsCanvas/BtnPlayerTags");
            Driver.Click(Login + "BtnLogout");
            Assert.Equal("Logout Successful", Message());
            Driver.Click(Popup + "Popout/Button");
            Assert.Equal("PlayerTags Login", Text("PlayerTagsCanvas/BtnPlayerTags/TxtAccount"));
            Assert.Equal(0, PlayerDataManager.Instance.LoginStatus);
            // Logging out also turns off the automatic login for later starts.
            Assert.False(PlayerDataManager.Instance.IsAutoLogin);
        }

        [Fact]
        public void FacebookLoginOnlyWithTheTestUserAndAgainAtTheNextStart()
        {
            StartToMenu();
            Driver.Click("PlayerTagsCanvas/BtnPlayerTags");
            Driver.Click(Login + "BtnFacebook");
            // With no test user set, the Facebook login fails and the status stays 0.
            Assert.Equal("Facebook login failed", Message());
            Assert.Equal(0, PlayerDataManager.Instance.LoginStatus);

            FB.SetTestUser("fb" + Guid.NewGuid().ToString("N").Substring(0, 8), "fan@example.com");
            Driver.Click(Login + "BtnFacebook");
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            Driver.Click(Popup + "Popout/Button");
            Assert.Equal("fan@example.com", Text("PlayerTagsCanvas/BtnPlayerTags/TxtAccount"));
            Assert.Equal(2, PlayerDataManager.Instance.LoginStatus);

            // Even after the Facebook logout and a restart, the menu transition logs in again.
            FB.Logout();
            Driver.Setup(DataPath);
            StartToMenu();
            MenuTransition();
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            // The test user is cleared so it does not leak into other tests.
            FB.SetTestUser(null, null);
        }

        [Fact]
        public void LoginPaysTheAccountsWaitingGoldOnce()
        {
            string email = NewEmail();
            Account(email, "secret1", "120");
            StartToMenu();
            int gold = PlayerDataManager.Instance.JSGold;
            LogIn(email, "secret1");
            // The first login pays the 120 stored on the account and names it in the message.
            Assert.Equal("PLAYERTAGS Login Successful! You have received 120 JS Gold", Message());
            Assert.Equal(gold + 120, PlayerDataManager.Instance.JSGold);

            Driver.Click(Popup + "Popout/Button");
            Driver.Setup(DataPath);
            StartToMenu();
            MenuTransition();
            Assert.Equal("PLAYERTAGS Login Successful!", Message());
            // The second login shows the plain message, and the gold does not grow again.
            Assert.Equal(gold + 120, PlayerDataManager.Instance.JSGold);
        }
    }
}
