// Scene data of the tournament (scene 9): the calendar with its four days and three events, the
// match information, competitor and ranking screens, the JS+ shop panel, and their UI controller.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Tournament
    {
        /// <summary>
        /// Returns the GameObject, not its UISystem; the UIController list at the end of Build
        /// fetches each UISystem again with GetComponent, so every panel passed there must come
        /// from this helper.
        /// </summary>
        private static GameObject Panel(string name, Transform parent)
        {
            GameObject panel = Host.Build.Ui(name, parent);
            panel.AddComponent<UISystem>();
            return panel;
        }

        // A Button that sends its TournamentButton value to the view, as the scene's onClick does.
        private static Button Pressing(string name, Transform parent, TournamentView view, TournamentButton value)
        {
            // The lambda captures view and value and casts the enum to int only when the button is
            // clicked, so ButtonPressed receives the underlying number of the TournamentButton
            // member.
            return Host.Build.Button(name, parent, () => view.ButtonPressed((int)value));
        }

        [Scene("Tournament")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            Host.Build.Object("PlayerAvatar").AddComponent<PlayerAvatarController>();

            GameObject canvas = Host.Build.Canvas("TournamentCanvas");
            // GraphicRaycaster is the component the Unity EventSystem uses to find which UI
            // graphic under this canvas a pointer hit, so the buttons built below rely on it for
            // their clicks.
            canvas.AddComponent<GraphicRaycaster>();
            GameObject script = Host.Build.Object("Tournament Script", canvas.transform);
            // TournamentView, TournamentManager, TournamentModel and TournamentEventLogo all sit
            // on this one object; only the view and the model are kept, to be filled in below.
            TournamentView view = script.AddComponent<TournamentView>();
            script.AddComponent<TournamentManager>();
            TournamentModel model = script.AddComponent<TournamentModel>();
            script.AddComponent<TournamentEventLogo>();
            view.tournamentCanvas = canvas.GetComponent<Canvas>();
            view.backBtn = Host.Build.Button("BtnBack", canvas.transform);
            Host.Build.Text("TxtBack", view.backBtn.transform);
            view.nextBtn = Host.Build.Button("BtnNext", canvas.transform);
            // nextText keeps the text's GameObject, not the Text component as title does.
            view.nextText = Host.Build.Text("TxtNext", view.nextBtn.transform).gameObject;
            view.title = Host.Build.Text("Title", canvas.transform);

            // The calendar: the date, four day buttons, the notice for days to come and three events.
            GameObject list = Panel("TournamentList", canvas.transform);
            view.date = Host.Build.Text("Date", list.transform);
            Button[] days = new Button[4];
            // Each day sends TournamentButton.FIRST_DAY + i, which relies on the four day members
            // following one another in the enum: Day3 (i = 2) sends FIRST_DAY + 2.
            for (int i = 0; i < 4; i++)
            {
                days[i] = Pressing("Day" + (i + 1), list.transform, view, TournamentButton.FIRST_DAY + i);
                // This child named Date belongs to the day button and is a separate object from
                // view.date, the calendar's own Date text.
                Host.Build.Text("Date", days[i].transform);
                Host.Build.Image("WorldCup", days[i].transform);
                Host.Build.Image("Select", days[i].transform);
            }
            view.firstDay = days[0];
            view.secondDay = days[1];
            view.thirdDay = days[2];
            view.fourthDay = days[3];
            view.mainBlocker = Host.Build.Image("MainBlocker", list.transform).gameObject;
            view.notice = Host.Build.Image("Notice", list.transform).gameObject;
            view.noticeTxt = Host.Build.Text("NoticeTxt", view.notice.transform);
            view.worldCupComplete = Host.Build.Image("WorldCupComplete", list.transform).gameObject;
            for (int i = 0; i < 3; i++)
            {
                // As with the days, FIRST_EVENT + i needs the three event members to be
                // consecutive: Event1 sends FIRST_EVENT, Event3 sends FIRST_EVENT + 2.
                Button item = Pressing("Event" + (i + 1), list.transform, view, TournamentButton.FIRST_EVENT + i);
                foreach (string text in new[] { "Reward", "Country", "Cost" }) Host.Build.Text(text, item.transform);
                Host.Build.Image("TournamentLogo", item.transform);
                Host.Build.Image("Highlighted", item.transform);
                Host.Build.Image("Blocker", item.transform).gameObject.SetActive(false);
                // view.eventInfo must already hold at least three entries, because each event
                // writes its TournamentEventButton by index 0 to 2.
                view.eventInfo[i] = item.gameObject.AddComponent<TournamentEventButton>();
            }

            // The match information: player, opponent and stadium, the avatar picture, competitors and play.
            GameObject info = Panel("Information", canvas.transform);
            view.playerInfo = Host.Build.Ui("PlayerInfo", info.transform).AddComponent<TournamentMatchInfo>();
            view.opponentInfo = Host.Build.Ui("OpponentInfo", info.transform).AddComponent<TournamentMatchInfo>();
            view.stadiumInfo = Host.Build.Ui("StadiumInfo", info.transform).AddComponent<TournamentMatchInfo>();
            // Only the avatar image is kept; its AvatarFrame parent is not stored on the view.
            view.imgAvatar = Host.Build.Image("ImgAvatar", Host.Build.Ui("AvatarFrame", info.transform).transform).gameObject;
            view.txtMatchPoint = Host.Build.Text("TxtMatchPoint", info.transform);
            // The competitors button itself is not stored; the view keeps only its Text child.
            view.txtBtnCompetitors = Host.Build.Text("Text", Pressing("BtnCompetitors", info.transform, view, TournamentButton.TO_SHOW_COMPETITOR).transform);
            // Play sends TO_JS_SHOP to the view, and this button is not stored either.
            Pressing("BtnPlay", info.transform, view, TournamentButton.TO_JS_SHOP);

            GameObject competitor = Panel("Competitor", canvas.transform);
            view.competitorTitle = Host.Build.Text("CompetitorTitle", competitor.transform);
            view.competitorList = (RectTransform)Host.Build.Ui("CompetitorList", competitor.transform).transform;
            // Resources.Load gives null when no prefab exists at this path, and then .transform
            // throws; the cast also needs the prefab's root to carry a RectTransform, so it must
            // be a UI object.
            view.competitorPanelPrefab = (RectTransform)Resources.Load<GameObject>("Prefabs/Ui/Tournament/CompetitorPanel").transform;

            GameObject ranking = Panel("Ranking", canvas.transform);
            GameObject rankingBase = Host.Build.Ui("RankingBase", ranking.transform);
            GameObject rankingTitle = Host.Build.Ui("RankingTitle", rankingBase.transform);
            foreach (string text in new[] { "RankTxt", "PlayerTxt", "PointTxt" }) Host.Build.Text(text, rankingTitle.transform);
            view.rankingList = (RectTransform)Host.Build.Ui("RankingList", rankingBase.transform).transform;
            // Same rules as the competitor prefab: it must exist under Resources at this path and
            // have a RectTransform root.
            view.rankingListPrefab = (RectTransform)Resources.Load<GameObject>("Prefabs/Ui/Tournament/RankingRow").transform;

            // The model gets the four panel objects themselves, while the controller below refers
            // to their UISystem components.
            model.tournamentListUI = list;
            model.informationUI = info;
            model.competitorUI = competitor;
            model.rankingUI = ranking;

            UIController controller = Host.Build.Object("UIController").AddComponent<UIController>();
            // Assigning a new list replaces whatever allUI held; each entry pairs a name with one
            // panel's UISystem, all four sliding with easeOutQuad.
            controller.allUI = new List<TempUISystem>
            {
                new TempUISystem("Tournament List", list.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad),
                new TempUISystem("Tournament Info", info.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad),
                new TempUISystem("Tournament Competitor", competitor.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad),
                new TempUISystem("Ranking", ranking.GetComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad)
            };
            // This runs after allUI is assigned, so anything the shop adds to the controller's
            // list is not lost to that assignment.
            Host.Prefabs.JSPlusShop.Add(canvas.transform, controller);
        }
    }
}
