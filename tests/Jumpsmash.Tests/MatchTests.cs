using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Jumpsmash.Tests
{
    public class MatchTests : GameTest
    {
        private readonly ITestOutputHelper output;
        public MatchTests(ITestOutputHelper output) { this.output = output; }

        // DataManager as the exhibition selection leaves it, then the match scene.
        private void StartMatch(int player = 1, int ai = 2, int winningScore = 21)
        {
            DataManager data = DataManager.Instance;
            data.OnSaveSelectedGameType(GameType.SINGLE);
            data.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = player, playerType = PlayerType.PLAYER });
            data.OnSaveSelectedCharacter(new SelectedCharacter { id = ai, playerType = PlayerType.AI });
            data.StadiumID = 1;
            data.OnSaveSelectedWinningScore(winningScore);
            Engine.LoadScene("InGameScene");
        }

        [Fact]
        public void Explore()
        {
            StartMatch();
            var mgr = UnityEngine.Object.FindObjectOfType<InformationBoxManager>();
            for (int i = 0; i < 1200 && !GameObject.Find("InformationBoard/InfoButton").GetComponent<UISystem>().isActive; i++) { Engine.Step(); if (i % 3000 == 0) output.WriteLine(Time.time + " tween=" + LeanTween.isTweening(mgr.gameObject) + " pos=" + mgr.transform.position + " cb=" + (GameObject.Find("UIController").GetComponent<UIController>().OnCompleteTransition != null) + string.Join(",", typeof(InformationBoxManager).GetFields(System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).Where(f => f.FieldType.IsValueType).Select(f => f.Name + "=" + f.GetValue(mgr)))); }
            output.WriteLine("button at " + Time.time);
            Driver.Click("InformationBoard/InfoButton");
            var g = GameObject.Find("GameController").GetComponent<SingleGameplayController>();
            var ball = GameObject.Find("Ball").GetComponent<Ball>();
            string last = "";
            for (int f = 0; f < 60 * 90; f++)
            {
                Engine.Step();
                bool mine = g.GetCurrentHitter() == PlayerType.PLAYER && g.GetIsGameRunning() && GameObject.Find("InputController").GetComponent<InputController>().GetEnableSwipe() && GameObject.Find("InputController").GetComponent<InputController>().GetIsPlayerInputEnabled();
                if (mine && (g.GetIsServing() || (ball.transform.position.z < -0.5f && ball.CurrentMovementType != Ball.MovementType.None)))
                {
                    output.WriteLine("t=" + Time.time.ToString("F2") + " swipe serving=" + g.GetIsServing() + " ball=" + ball.transform.position);
                    Driver.Swipe(new Vector2(640, 150), new Vector2(700, 450));
                }
                string now = g.GetCurrentHitter() + " " + ball.CurrentMovementType + " " + string.Join(" ", Driver.Screen().Where(l => l.Contains("Score1") || l.Contains("Scored")).Select(l => l.Substring(l.LastIndexOf(':'))));
                if (now != last) { output.WriteLine("t=" + Time.time.ToString("F2") + " " + now + " ball=" + ball.transform.position + " P=" + GameObject.Find("Player")?.transform.position + " O=" + GameObject.Find("Opponent")?.transform.position); last = now; }
                if (Engine.Errors.Count > 0) break;
            }
            foreach (var e in Engine.Errors.Take(3)) output.WriteLine(e.ToString());
        }
    }
}
