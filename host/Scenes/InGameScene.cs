// Scene data of the singles match (InGameScene): the court (floor, net, area checkers), the
// shuttlecock, the cameras, the match UI and info board, audio, effects, line judges, crowd,
// the cinematics behind the board and the game controller with its gameplay controllers.
// The parts are public so that the other match scenes (doubles, tutorial, multiplayer) can reuse them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds a singles match scene's objects by name and wires the few references between them.
    /// Build runs Match for everything a match shares, then gives one "GameController" object the
    /// singles gameplay controller, the cinematics gameplay controller and the GameController
    /// itself. Match creates the parts in a fixed order, and two of those orders are required. The
    /// UIController must exist before Ui and InfoBoard, because their Panel calls add entries to
    /// its allUI list. Court must run before Shuttlecock, because the Net it returns becomes the
    /// ball's targetNet. Controller finds the pause buttons by hierarchy path, so it works only
    /// after Ui has built InGameUi.
    /// </summary>
    public static class InGameScene
    {
        /// <summary>
        /// Layer index put on the "Court" floor object in Court; it must stay within Unity's 0–31
        /// layer range.
        /// </summary>
        public const int CourtLayer = 15;
        /// <summary>
        /// Layer index put on the "Net" root in Court; its NetMesh and NetCollider children are not
        /// given it here.
        /// </summary>
        public const int NetLayer = 8;

        [Scene("InGameScene")]
        public static void Build()
        {
            Match();
            // The singles gameplay, cinematics and GameController components share this one
            // object; GameController is added last and handed to Controller for the pause
            // listeners.
            GameObject controller = Host.Build.Object("GameController");
            controller.AddComponent<SingleGameplayController>();
            controller.AddComponent<CinematicsGameplayController>();
            Controller(controller.AddComponent<GameController>());
        }

        // Everything of a match scene but the game controller's object (the tutorial has no info board).
        public static void Match(bool infoBoard = true)
        {
            Cameras();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();
            Ui(ui);
            // With infoBoard false, no InformationBoard canvas, InformationBoxManager or
            // InfoBoardIn/InfoBoardOut entries are created.
            if (infoBoard) InfoBoard(ui);
            Net net = Court();
            Shuttlecock(net);
            Input(Host.Build.Object("InputController").AddComponent<InputController>());
            // Two AIBallController components are made: one on "Scripts" and one on its child
            // "AIBallController", which also carries AIComboController.
            GameObject scripts = Host.Build.Object("Scripts");
            scripts.AddComponent<AIBallController>();
            GameObject ballAi = Host.Build.Object("AIBallController", scripts.transform);
            ballAi.AddComponent<AIBallController>();
            ballAi.AddComponent<AIComboController>();
            GameObject audio = Host.Build.Object("InGameAudio");
            audio.AddComponent<AudienceController>();
            audio.AddComponent<InGameAudio>();
            Effects();
            Linesmen();
            Crowd();
            Cinematics();
        }

        // The pause button and the pause menu's buttons call the game controller, as the scene's listeners did.
        public static void Controller(GameController game)
        {
            // GameObject.Find needs the exact paths Ui builds; if a name or parent there changes,
            // Find returns null and GetComponent throws NullReferenceException. PauseButton and
            // the menu's BtnBack (labelled "Resume") both call PauseGame.
            GameObject.Find("InGameUi/PauseButton").GetComponent<Button>().onClick.AddListener(game.PauseGame);
            GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack").GetComponent<Button>().onClick.AddListener(game.PauseGame);
            // BtnNext is the "Main Menu" Text object with a Button added onto it in Ui, so
            // GetComponent<Button> finds that added Button.
            GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext").GetComponent<Button>().onClick.AddListener(game.OnBackToMainMenuClicked);
        }

        public static void Cameras()
        {
            GameObject game = Host.Build.Object("GameCamera");
            // Tagged MainCamera so Camera.main returns this camera rather than the close-up or UI
            // camera.
            game.tag = "MainCamera";
            game.AddComponent<Camera>();
            game.AddComponent<Vignetting>().intensity = 1f;
            // Placed 6 up and 13 back on the negative-z side of the net's plane, and pitched 20°
            // down toward the court.
            game.transform.position = new Vector3(0f, 6f, -13f);
            game.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
            // The close-up camera gets no tag, position or rotation here.
            Host.Build.Object("CloseUpCamera").AddComponent<Camera>();
            Host.Build.UiCamera();
            Host.Build.Object("CameraManager").AddComponent<CameraManager>();
        }

        // The court floor (what a tap lands on), the net, the service and in-court area checkers of
        // singles and doubles, the fall-point marker and the stadium's parent.
        public static Net Court()
        {
            Host.Build.Object("Stadium");
            GameObject floor = Host.Build.Object("Court");
            floor.layer = CourtLayer;
            BoxCollider ground = floor.AddComponent<BoxCollider>();
            // The 0.1-thick box is lowered by half its height, so its top face lies at y = 0
            // (−0.05 + 0.1 / 2 = 0); it spans 20 in x and 30 in z.
            ground.center = new Vector3(0f, -0.05f, 0f);
            ground.size = new Vector3(20f, 0.1f, 30f);

            GameObject netObject = Host.Build.Object("Net");
            netObject.layer = NetLayer;
            // With the root at y 0.75 and a 0.5-high box, the net's collider spans y 0.5 to 1.0
            // and x −3.05 to 3.05, the same half width as the doubles areas.
            netObject.transform.position = new Vector3(0f, 0.75f, 0f);
            netObject.AddComponent<BoxCollider>().size = new Vector3(6.1f, 0.5f, 0.04f);
            Net net = netObject.AddComponent<Net>();
            net.netMesh = Host.Build.Object("NetMesh", netObject.transform).transform;
            // A second box on a child, with the same width and height but 0.2 deep, five times the
            // 0.04 depth of the root's own box.
            Host.Build.Object("NetCollider", netObject.transform).AddComponent<BoxCollider>().size = new Vector3(6.1f, 0.5f, 0.2f);

            GameObject checker = Host.Build.Object("AreaChecker");
            checker.AddComponent<AreaCheckerController>();
            // Singles: half width 2.6 (5.2 across), with service boxes ending 6.7 from the net.
            // Doubles: half width 3.05 (6.1 across), with service boxes ending at 5.94.
            Areas(checker.transform, "Single", 2.6f, 6.7f);
            Areas(checker.transform, "Double", 3.05f, 5.94f);
            // The fall-point marker starts at AIData.objDefaultPosition.
            Host.Build.Object("FallPoint").transform.position = AIData.objDefaultPosition;
            return net;
        }

        // The receiver's two service courts (as seen by the server in the south) and the whole court.
        private static void Areas(Transform parent, string name, float halfWidth, float serviceEnd)
        {
            Transform group = Host.Build.Object(name, parent).transform;
            // Distance from the net to the short service line, where every service box starts.
            // Singles example: centre z = (1.98 + 6.7) / 2 = 4.34, depth 6.7 − 1.98 = 4.72, width
            // 2.6, with ServiceRight centred at x −1.3 and ServiceLeft at x 1.3. Doubles gives
            // centre z 3.96 and depth 3.96.
            float shortLine = 1.98f;
            Area(group, "ServiceRight", AreaCheckerController.AreaCheckerType.SERVICE, new Vector3(-halfWidth / 2f, 0f, (shortLine + serviceEnd) / 2f), new Vector3(halfWidth, 2f, serviceEnd - shortLine));
            Area(group, "ServiceLeft", AreaCheckerController.AreaCheckerType.SERVICE, new Vector3(halfWidth / 2f, 0f, (shortLine + serviceEnd) / 2f), new Vector3(halfWidth, 2f, serviceEnd - shortLine));
            // The in-court box, named SingleInCourt or DoubleInCourt, is centred on the group and
            // 13.4 deep, so it covers z −6.7 to 6.7 on both sides of the net. Every box here is 2
            // high and centred at y 0, spanning y −1 to 1.
            Area(group, name + "InCourt", AreaCheckerController.AreaCheckerType.INCOURT, Vector3.zero, new Vector3(halfWidth * 2f, 2f, 13.4f));
        }

        private static void Area(Transform parent, string name, AreaCheckerController.AreaCheckerType type, Vector3 center, Vector3 size)
        {
            GameObject go = Host.Build.Object(name, parent);
            // The centre goes into localPosition, so it is relative to the Single or Double group;
            // the collider keeps its own center at zero and only gets the size.
            go.transform.localPosition = center;
            go.AddComponent<BoxCollider>().size = size;
            // colliderType tells the AreaChecker whether this box is a service court (SERVICE) or
            // the whole court (INCOURT).
            go.AddComponent<AreaChecker>().colliderType = type;
        }

        // Shuttlecock/Ball/Shuttlecock: the ball's flight, its supershot, its mesh and its spiral trail.
        public static Ball Shuttlecock(Net net)
        {
            GameObject root = Host.Build.Object("Shuttlecock");
            GameObject ballObject = Host.Build.Object("Ball", root.transform);
            // The tag "Ball" is set on the Ball object only, not on the root or the mesh child.
            ballObject.tag = "Ball";
            // A sphere of radius 0.05 serves as the ball's collider.
            ballObject.AddComponent<SphereCollider>().radius = 0.05f;
            ballObject.AddComponent<BezierCurve>();
            Ball ball = ballObject.AddComponent<Ball>();
            // targetNet is the Net that Court returned.
            ball.targetNet = net;
            ballObject.AddComponent<SuperShot>();
            Host.Build.Object("Shuttlecock", ballObject.transform).AddComponent<MeshRenderer>();
            GameObject trail = Host.Build.Object("Trail", ballObject.transform);
            Host.Build.Object("Trail1", trail.transform).AddComponent<TrailRenderer>();
            Host.Build.Object("Trail2", trail.transform).AddComponent<TrailRenderer>();
            // Trail1 and Trail2 each hold a TrailRenderer, and SpiralEffect sits on their shared
            // parent Trail.
            trail.AddComponent<SpiralEffect>();
            return ball;
        }

        // The swipe reader's settings and its trail.
        public static void Input(InputController input)
        {
            // The swipe settings are written straight onto the InputController's fields; nothing
            // here checks their ranges.
            input.swipeMinDistance = 40f;
            input.swipeMaxTime = 1f;
            input.swipeMinStreshold = 0.5f;
            input.northLongRatio = 0.35f;
            input.southLongRatio = 0.35f;
            GameObject trail = Host.Build.Object("MouseFollower", input.transform);
            trail.AddComponent<TrailRenderer>();
            // The MouseFollower reference is stored before the object is switched off, so the
            // controller holds it while the trail is inactive.
            input.mouseFollowerRef = trail.AddComponent<MouseFollower>();
            trail.SetActive(false);
        }

        /// <summary>
        /// Adds one UISystem to go and registers it in ui.allUI once per name, all with the same
        /// transition type and easeOutQuad. Several names, such as an _In and an _Out entry, can
        /// share the one UISystem.
        /// </summary>
        private static UISystem Panel(UIController ui, GameObject go, TransitionType type, params string[] names)
        {
            UISystem system = go.AddComponent<UISystem>();
            foreach (string name in names) ui.allUI.Add(new TempUISystem(name, system, type, LeanTweenType.easeOutQuad));
            return system;
        }

        private static void Glowing(GameObject bar)
        {
            // Each bar gets an Animation with a clip named "SupershotGlowing" of 0.5 s; no curves
            // are set on the clip here.
            bar.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "SupershotGlowing");
        }

        // The match's canvas: supershot and stamina bars, score, guides, banners, hit rankings, pause (with its volume settings).
        public static InGameView Ui(UIController ui)
        {
            GameObject root = Host.Build.Canvas("InGameUi");

            GameObject supershot = Host.Build.Ui("Supershot", root.transform);
            // The supershot bar registers as "Left" and the energy bar below as "Right", both
            // sliding.
            Panel(ui, supershot, TransitionType.SLIDE, "Left");
            Glowing(supershot);
            Host.Build.Image("Value", supershot.transform);
            Host.Build.Text("TxtSupershotCount", Host.Build.Image("ImgSs", supershot.transform).transform);
            Host.Build.Text("TxtSupershot", supershot.transform);

            GameObject energy = Host.Build.Ui("Energy", root.transform);
            Panel(ui, energy, TransitionType.SLIDE, "Right");
            Glowing(energy);
            // Only the energy bar gets a PointerClickHandler.
            energy.AddComponent<PointerClickHandler>();
            // Four images: the value plus three reference values.
            foreach (string name in new[] { "Value", "RefValue1", "RefValue2", "RefValue3" }) Host.Build.Image(name, energy.transform);
            Host.Build.Text("TxtEnergyCount", Host.Build.Image("ImgE", energy.transform).transform);
            Host.Build.Text("TxtEnergy", energy.transform);

            foreach (string name in new[] { "SmashGuide", "SupershotGuide" })
            {
                GameObject guide = Host.Build.Ui(name, root.transform);
                Panel(ui, guide, TransitionType.FADE, name);
                Host.Build.Text("TxtDoubleSwipe", Host.Build.Image("TextBox", guide.transform).transform);
                // The cast assumes the Finger image's transform is a RectTransform; otherwise it
                // throws InvalidCastException.
                guide.AddComponent<Indication>().finger = (RectTransform)Host.Build.Image("Finger", guide.transform).transform;
            }

            GameObject score = Host.Build.Ui("ScoreDisplay", root.transform);
            Host.Build.Image("TournamentLogo", score.transform);
            foreach (string p in new[] { "Player1", "Player2" })
            {
                Host.Build.Image(p + "Flag", score.transform);
                Host.Build.Text(p + "Name", score.transform);
                // The match display shows only the first game's score for each player, starting at
                // "0"; the info board's display has three per player.
                Host.Build.Text(p + "Score1", score.transform, "0");
            }

            GameObject pause = Host.Build.Ui("PauseMenuPanel", root.transform);
            GameObject pauseMenu = Host.Build.Ui("PauseMenu", pause.transform);
            GameObject banner = Host.Build.Ui("TitleBanner", pauseMenu.transform);
            // The volume settings go under PauseMenu beside the banner, at
            // InGameUi/PauseMenuPanel/PauseMenu/Setting.
            Settings(pauseMenu.transform);
            Host.Build.Text("TxtBack", banner.transform, "Resume");
            Host.Build.Button("BtnBack", banner.transform);
            Host.Build.Text("BtnNext", banner.transform, "Main Menu").gameObject.AddComponent<Button>();
            Host.Build.Button("PauseButton", root.transform);

            Panel(ui, Host.Build.Image("NoticeBanner", root.transform).gameObject, TransitionType.SLIDE, "NoticeBanner");
            GameObject notice = Host.Build.Ui("NoticeText", root.transform);
            Panel(ui, notice, TransitionType.FADE, "NoticeText");
            foreach (string rank in new[] { "Excellent", "Good", "Poor" })
            {
                GameObject hit = Host.Build.Image("HitIndication_" + rank, root.transform).gameObject;
                // Each rank's single image is registered twice with the POP transition, e.g.
                // HitIndication_Good_In and HitIndication_Good_Out.
                Panel(ui, hit, TransitionType.POP, "HitIndication_" + rank + "_In", "HitIndication_" + rank + "_Out");
            }

            InGameView view = root.AddComponent<InGameView>();
            // The two scored texts are built under NoticeText and are the only InGameView fields
            // set here.
            view.scoredText = Host.Build.Text("ScoredText", notice.transform);
            view.scoredText2 = Host.Build.Text("ScoredText2", notice.transform);
            return view;
        }

        // The pause menu's volume settings: music, effects and audience, each with its value and arrows.
        private static void Settings(Transform pauseMenu)
        {
            GameObject setting = Host.Build.Ui("Setting", pauseMenu);
            Host.Build.Text("TxtGeneralSetting", Host.Build.Ui("SettingTitle", setting.transform).transform);
            InGameSettingView view = setting.AddComponent<InGameSettingView>();
            string[] rows = { "Setting_Music", "Setting_Effect", "Setting_Audience" };
            for (int i = 0; i < rows.Length; i++)
            {
                // Copy of the loop index for the lambdas. A for-loop variable is shared, so
                // without this copy all three rows would pass 3 once the loop ended. Row 0 is
                // music, 1 effect, 2 audience.
                int id = i;
                Transform row = Host.Build.Ui(rows[i], setting.transform).transform;
                Host.Build.Text("Title", row);
                Host.Build.Text("Toggle", row);
                Host.Build.Button("ArrowLeft", row, () => view.DecreaseChange(id));
                Host.Build.Button("ArrowRight", row, () => view.IncreaseChange(id));
            }
        }

        // The information board: pre-game (names, avatars, coin toss), post-game score, match result, earnings.
        public static InformationBoxManager InfoBoard(UIController ui)
        {
            GameObject board = Host.Build.Canvas("InformationBoard");
            // The whole board registers as InfoBoardIn and InfoBoardOut, both sliding the one
            // UISystem.
            Panel(ui, board, TransitionType.SLIDE, "InfoBoardIn", "InfoBoardOut");
            Host.Build.Text("TxtGameTitle", board.transform);
            Host.Build.Object("PlayerAvatar1", board.transform).AddComponent<PlayerAvatarController>();
            Host.Build.Object("PlayerAvatar2", board.transform).AddComponent<PlayerAvatarController>();
            Transform content = Host.Build.Ui("ContentBox", board.transform).transform;

            Transform pre = Host.Build.Ui("PreGame", content).transform;
            Host.Build.Image("GameLogo", pre);
            Host.Build.Text("GameCount", pre);
            Host.Build.Text("P1Name", pre);
            Host.Build.Text("P2Name", pre);
            Host.Build.Image("P1Avatar", pre);
            Host.Build.Image("P2Avatar", pre);
            Host.Build.Image("ImgCoin", pre).gameObject.AddComponent<Animator>();

            Transform post = Host.Build.Ui("PostGame", content).transform;
            Transform score = Host.Build.Ui("ScoreDisplay", post).transform;
            Host.Build.Image("TournamentLogo", score);
            // Three game slots on the post-game display: ImgScoreGame1 to 3, and Player1Score1 to
            // Player1Score3 (likewise for Player2).
            for (int i = 1; i <= 3; i++) Host.Build.Image("ImgScoreGame" + i, score);
            foreach (string p in new[] { "Player1", "Player2" })
            {
                Host.Build.Image(p + "Flag", score);
                Host.Build.Text(p + "Name", score);
                for (int i = 1; i <= 3; i++) Host.Build.Text(p + "Score" + i, score);
            }
            Host.Build.Text("GameEnd", post);
            Host.Build.Text("TxtWinner", post);

            Transform result = Host.Build.Ui("Result", content).transform;
            foreach (string p in new[] { "Player1", "Player2" })
            {
                Transform stat = Host.Build.Ui(p + "Stat", result).transform;
                // Names are built as Txt + player + stat, e.g. TxtPlayer1LongestRally.
                foreach (string s in new[] { "Name", "MatchPoint", "MatchDuration", "LongestRally", "SmashAttempt", "NetPlay", "SmashSpeed" }) Host.Build.Text("Txt" + p + s, stat);
            }

            Transform earned = Host.Build.Ui("Earned", content).transform;
            Host.Build.Text("TxtJSCoinAmount", earned);
            Host.Build.Text("TxtJSGoldAmount", earned);

            // The board's scroll: the trigger scrolls the page in and, the next time, out again. The board
            // arrives with its page scrolled out; the end of a scroll out calls back the view (the manager
            // then fills the next page), a scroll in is waited for by the manager itself.
            Animator animator = board.AddComponent<Animator>();
            RuntimeAnimatorController scroll = new RuntimeAnimatorController { name = "InformationBoard", defaultState = "Out" };
            scroll.states.Add(new AnimatorControllerState { name = "Out", loop = true });
            scroll.states.Add(new AnimatorControllerState { name = "ScrollIn", length = 0.4f });
            scroll.states.Add(new AnimatorControllerState { name = "In", loop = true });
            AnimatorControllerState scrollOut = new AnimatorControllerState { name = "ScrollOut", length = 0.4f };
            scrollOut.events.Add(new AnimationEvent { time = 0.4f, functionName = "OnCompleteBoardScroll" });
            scroll.states.Add(scrollOut);
            // Trace: in Out, StartTransition moves to ScrollIn, which plays its 0.4 s and at
            // exitTime 1 (one full length) goes to In. The next StartTransition moves to
            // ScrollOut, whose event at 0.4 s, its last moment, calls OnCompleteBoardScroll before
            // exitTime 1 returns it to Out. Every transition has duration 0, so states switch
            // without blending.
            scroll.transitions.Add(new AnimatorControllerTransition { from = "Out", to = "ScrollIn", parameter = "StartTransition", duration = 0f });
            scroll.transitions.Add(new AnimatorControllerTransition { from = "ScrollIn", to = "In", exitTime = 1f, duration = 0f });
            scroll.transitions.Add(new AnimatorControllerTransition { from = "In", to = "ScrollOut", parameter = "StartTransition", duration = 0f });
            scroll.transitions.Add(new AnimatorControllerTransition { from = "ScrollOut", to = "Out", exitTime = 1f, duration = 0f });
            animator.runtimeAnimatorController = scroll;

            // The view and the manager sit on the same object as the Animator, which is where
            // Unity sends the OnCompleteBoardScroll animation event.
            board.AddComponent<InformationBoxView>();
            InformationBoxManager manager = board.AddComponent<InformationBoxManager>();
            // The OK button calls the manager's OnButtonClicked and registers as "InfoButton" with
            // the POP transition.
            Button ok = Host.Build.Button("InfoButton", board.transform, manager.OnButtonClicked);
            Panel(ui, ok.gameObject, TransitionType.POP, "InfoButton");
            Host.Build.Text("TxtOk", ok.transform);
            // It starts at scale zero, so it cannot be seen until its scale changes.
            ok.transform.localScale = Vector3.zero;
            return manager;
        }

        // The effects manager with its GPU pre-loader and the flash plane.
        public static void Effects()
        {
            GameObject fx = Host.Build.Object("FXManager");
            GameObject loader = Host.Build.Object("AssetGPULoader", fx.transform);
            FXManager manager = fx.AddComponent<FXManager>();
            // The GPU loader lives on a child object, and the manager holds it through
            // assetGPULoaderScript.
            manager.assetGPULoaderScript = loader.AddComponent<AssetGPULoader>();
            // transPlane is a child of FXManager with a MeshRenderer; no mesh or material is set
            // here.
            manager.transPlane = Host.Build.Object("TransPlane", fx.transform);
            manager.transPlane.AddComponent<MeshRenderer>();
        }

        // The ten line judges around the court and their controller.
        public static void Linesmen()
        {
            Host.Build.Object("LinemanController").AddComponent<LinemanController>();
            foreach (string side in new[] { "player", "foe" })
            {
                // Two sides times five places gives ten objects such as linesman_CL_foe, each with
                // only an Animator; none is parented under LinemanController.
                foreach (string place in new[] { "L", "R", "C", "CL", "CR" }) Host.Build.Object("linesman_" + place + "_" + side).AddComponent<Animator>();
            }
        }

        public static void Crowd()
        {
            Host.Build.Object("CrowdManager").AddComponent<CrowdManager>();
            GameObject crowds = Host.Build.Object("Crowds");
            // CrowdAnimator and Animator go onto the same CrowdN object, since .gameObject leads
            // back to it; this makes Crowd1 to Crowd4.
            for (int i = 1; i <= 4; i++) Host.Build.Object("Crowd" + i, crowds.transform).AddComponent<CrowdAnimator>().gameObject.AddComponent<Animator>();
        }

        // The cinematics that play behind the info board: five camera scenes and four stadium sets.
        public static CinematicManager Cinematics()
        {
            // Built by Prefabs.Match.CinematicsObject under the name "CinematicsController"; Match
            // does not use the manager this returns.
            return Prefabs.Match.CinematicsObject("CinematicsController");
        }
    }
}
