// Scene data of the splash (StartScene): the splash animation with its events and the skip button.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class StartScene
    {
        // The clip's states: company logo, partner, disclaimer, sponsor; the skip button is enabled
        // a moment after each one starts; the last event ends the splash.
        private static AnimationClip SplashClip()
        {
            AnimationClip clip = new AnimationClip { length = 9.5f };
            float[] states = { 0f, 1.3f, 3.3f, 6.3f };
            for (int state = 0; state < states.Length; state++)
            {
                if (state > 0) clip.AddEvent(new AnimationEvent { time = states[state], functionName = "ChangeState", intParameter = state });
                clip.AddEvent(new AnimationEvent { time = states[state] + 0.3f, functionName = "ActiveButtonClick", intParameter = 1 });
            }
            clip.AddEvent(new AnimationEvent { time = 9.5f, functionName = "EndAnimation" });
            return clip;
        }

        [Scene("StartScene")]
        public static void Build()
        {
            Host.Build.UiCamera();

            GameObject splash = Host.Build.Canvas("SplashScreen");
            Animation animation = splash.AddComponent<Animation>();
            animation.AddClip(SplashClip(), "SplashScreen");
            SplashScreenController controller = splash.AddComponent<SplashScreenController>();
            controller.btnSkip = Host.Build.Button("btnSkip", splash.transform, controller.OnScreenTouched);
            controller.btnSkip.interactable = false;
        }
    }
}
