// Scene data of the credits: the scrolling credits animation with the game's title, the touch
// area that speeds the scroll while held, and the quit button back to the menu.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Credits
    {
        [Scene("Credits")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();

            GameObject canvas = Host.Build.Canvas("CreditCanvas");
            GameObject scrolling = Host.Build.Ui("CreditScrolling", canvas.transform);
            Animation animation = scrolling.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { length = 60f }, "CreditScrolling");
            CreditView view = canvas.AddComponent<CreditView>();
            view.creditAnimation = animation;
            view.gameTitle = Host.Build.Text("TxtGameTitle", scrolling.transform);

            EventTrigger hold = Host.Build.Ui("TouchArea", canvas.transform).AddComponent<EventTrigger>();
            EventTrigger.Entry down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(data => view.SpeedUpAnimation());
            EventTrigger.Entry up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            up.callback.AddListener(data => view.StopSpeedUpAnimation());
            hold.triggers.Add(down);
            hold.triggers.Add(up);
            Host.Build.Button("BtnQuit", canvas.transform, view.QuitCredit);
        }
    }
}
