// Scene data of the locker room: the room's props, look points and camera paths, the cameras (the
// locker camera, the fade camera and the door/curtain cinematic), the player's character model with
// its three body sizes, and the UI: header, main panel, CustoMe, overall stat, training and game shop
// panels with the LockerRoomView references and the buttons' listeners.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the locker room's objects and wires them: props, look points, camera paths, cameras,
    /// the character, and a canvas of panels that each register with a UIController under a name.
    /// LockerRoomManager receives the cameras and cinematic objects as direct field assignments.
    /// The view and panel scripts get their UI fields through Put, which uses reflection to make
    /// one UI object per field name. Put must fill a parent field before a later call places
    /// children under that field's transform, and every name passed must be a public field of the
    /// given component. Button listeners are hooked to the manager and panel scripts only after
    /// those fields exist.
    /// </summary>
    public static class LockerRoom
    {
        /// <summary>
        /// Resting camera position: the end of Entering_Room_New and Returning_Shop, and the start
        /// of the other five paths.
        /// </summary>
        private static readonly Vector3 DefaultCam = new Vector3(-2.117321f, 2.132584f, 4.026587f);
        /// <summary>
        /// End point of the Entering_Customization path.
        /// </summary>
        private static readonly Vector3 CustomizationCam = new Vector3(0.4973994f, 1.787106f, 2.816527f);
        /// <summary>
        /// Where the locker camera starts; also the start of Entering_Room_New and the end of
        /// Exiting_LockerRoom.
        /// </summary>
        private static readonly Vector3 Door = new Vector3(-2.4f, 2.1f, 8f);

        [Scene("LockerRoom")]
        public static void Build()
        {
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            Room();
            GameObject lockerCam = Host.Build.Object("LockerCamera");
            lockerCam.AddComponent<Camera>();
            lockerCam.transform.position = Door;
            GameObject fadeCam = Host.Build.Object("FadeCamera");
            fadeCam.AddComponent<Camera>();
            fadeCam.AddComponent<Fading>();
            GameObject uiCam = Host.Build.Object("UICamera");
            uiCam.AddComponent<Camera>();
            // Tagged "UICamera"; none of the cameras built here is tagged MainCamera.
            uiCam.tag = "UICamera";

            // The cinematic: the door opens, the camera walks in, the curtain; it ends sceneLength s after it starts.
            GameObject cinematic = Host.Build.Object("Cinematic");
            cinematic.AddComponent<Animator>();
            LockerRoomCinematicManager cinematicManager = cinematic.AddComponent<LockerRoomCinematicManager>();
            GameObject cinematicCam = Host.Build.Object("CinematicCamera", cinematic.transform);
            cinematicCam.AddComponent<Camera>();
            // The cinematic's Fading sits on its own camera, apart from the Fading on FadeCamera.
            cinematicManager.fadingScript = cinematicCam.AddComponent<Fading>();
            cinematicManager.fadingScript.sceneLength = 8f;

            Character();

            GameObject canvas = Host.Build.Canvas("LockerRoomCanvas");
            GameObject controller = Host.Build.Object("LockerRoomController");
            // Manager and view share the LockerRoomController object; the manager gets the cameras
            // and cinematic below as fields.
            LockerRoomManager manager = controller.AddComponent<LockerRoomManager>();
            LockerRoomView view = controller.AddComponent<LockerRoomView>();
            manager.lockerCam = lockerCam;
            manager.fadeCam = fadeCam;
            manager.uiCam = uiCam;
            manager.cinematic = cinematic;
            manager.lockerRoomCinematicManager = cinematicManager;

            // Created before the first Panel call, since Panel adds each panel to ui.allUI.
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();
            Transform header = Panel(ui, "Header", "Header", canvas.transform);
            // Put creates the title text and both buttons first, so the two calls below can place
            // each button's text under its transform.
            Put(view, header, "title_Scene_txt", "title_OK_btn", "title_back_btn");
            Put(view, view.title_OK_btn.transform, "title_OK_btn_txt");
            Put(view, view.title_back_btn.transform, "title_back_btn_txt");
            view.title_OK_btn_txt.text = "OK";
            view.title_back_btn_txt.text = "Back";
            view.title_OK_btn.onClick.AddListener(manager.OnOKButtonClick);
            // Back passes 5 to OnBackButtonClick, while the four menu buttons below pass 1 to 4.
            view.title_back_btn.onClick.AddListener(() => manager.OnBackButtonClick(5));

            Transform main = Panel(ui, "MainPanel", "MainPanel", canvas.transform);
            string[] menus = { "CustoMeBtn", "OverallStatBtn", "TrainingBtn", "GameShopBtn" };
            for (int i = 0; i < menus.Length; i++)
            {
                // A per-iteration copy, so CustoMeBtn passes 1, OverallStatBtn 2, TrainingBtn 3
                // and GameShopBtn 4; capturing the loop variable would give all four the same
                // value after the loop.
                int p = i + 1;
                // The label drops "Btn" from the name, e.g. "OverallStatBtn" shows "OverallStat".
                Host.Build.Text("Text", Host.Build.Button(menus[i], main, () => manager.OnBackButtonClick(p)).transform, menus[i].Replace("Btn", ""));
            }

            Customization(ui, canvas.transform);
            OverallStat(ui, view, canvas.transform);
            Training(ui, view, canvas.transform);
            GameShop(ui, view, canvas.transform);
        }

        // The room: door, curtain, trophies, the points the camera looks at and its paths between them.
        private static void Room()
        {
            Host.Build.Object("PropsManager").AddComponent<PropsManager>();
            Host.Build.Object("door_1").transform.position = new Vector3(-2.4f, 1f, 6.5f);
            Host.Build.Object("curtain_2").transform.position = new Vector3(1.6f, 1f, 2.5f);
            // Four trophies in a row at x −3.6, y 1.4, and z 0.5, 1.0, 1.5 and 2.0.
            for (int i = 1; i <= 4; i++) Host.Build.Object("JS15_trophy_" + i).transform.position = new Vector3(-3.6f, 1.4f, 0.5f * i);

            // EnterLook_Point and TV_Point share one position.
            Point("EnterLook_Point", 0.2f, 1f, 0.7f);
            Point("TV_Point", 0.2f, 1f, 0.7f);
            Point("Customization_Point", 2.478f, 1.2f, 2.028f);
            Point("Shop_Point", -1.62f, 1f, -0.5f);
            Point("Achievement_Point", -3.6f, 1.4f, 1.2f);
            Point("Training_Point", 2.03f, 1f, -2.751f);
            Point("ExitLook_Point", -2.5f, 2f, 10f);
            // The three focus points share Customization_Point's x and z, which is also where the
            // character stands, at heights 1.6, 0.8 and 0.1 for head, pants and shoes.
            Point("HeadFocusPoint", 2.478f, 1.6f, 2.028f);
            Point("PantFocusPoint", 2.478f, 0.8f, 2.028f);
            Point("ShoeFocusPoint", 2.478f, 0.1f, 2.028f);

            GameObject paths = Host.Build.Object("PathManager");
            paths.AddComponent<PathManager>();
            // Each path has three nodes; Returning_Shop is Entering_Shop reversed, and
            // Exiting_LockerRoom is Entering_Room_New reversed.
            Path(paths, "Entering_Room_New", Door, new Vector3(-2.3f, 2.1f, 6f), DefaultCam);
            Path(paths, "Entering_Customization", DefaultCam, new Vector3(-0.8f, 2f, 3.5f), CustomizationCam);
            Path(paths, "Entering_Shop", DefaultCam, new Vector3(-1.5f, 2f, 2.5f), new Vector3(0.2f, 1.7f, -0.2f));
            Path(paths, "Returning_Shop", new Vector3(0.2f, 1.7f, -0.2f), new Vector3(-1.5f, 2f, 2.5f), DefaultCam);
            Path(paths, "Entering_Achievement", DefaultCam, new Vector3(-1.2f, 1.9f, 2.5f), new Vector3(-0.5f, 1.8f, 1f));
            Path(paths, "Entering_Training", DefaultCam, new Vector3(0f, 1.8f, 1.5f), new Vector3(1f, 1.6f, -0.5f));
            Path(paths, "Exiting_LockerRoom", DefaultCam, new Vector3(-2.3f, 2.1f, 6f), Door);
        }

        private static void Point(string name, float x, float y, float z)
        {
            Host.Build.Object(name).transform.position = new Vector3(x, y, z);
        }

        private static void Path(GameObject holder, string name, params Vector3[] nodes)
        {
            // Every call adds another iTweenPath to the same PathManager object, so the seven
            // paths are told apart only by pathName.
            iTweenPath path = holder.AddComponent<iTweenPath>();
            path.pathName = name;
            // Appends to the component's existing nodes list, in the order given.
            path.nodes.AddRange(nodes);
        }

        // The player's model: three body sizes, each with its hairs, heads, skin, clothes and racquet.
        private static void Character()
        {
            GameObject character = Host.Build.Object("Character_Player");
            // Placed at the customization point's x and z, just under the floor at y −0.006, and
            // turned 304.18° about y.
            character.transform.position = new Vector3(2.478f, -0.006f, 2.028f);
            character.transform.eulerAngles = new Vector3(0f, 304.1792f, 0f);
            // All three bodies are built in full with the same geo_G/mesh_G/body_G hierarchy, and
            // none is switched off here.
            foreach (string size in new[] { "Player_Slim", "Player_Medium", "Player_Large" })
            {
                GameObject body = Host.Build.Object(size, character.transform);
                body.AddComponent<Animator>();
                Transform mesh = Host.Build.Object("body_G", Host.Build.Object("mesh_G", Host.Build.Object("geo_G", body.transform).transform).transform).transform;
                Transform hairs = Host.Build.Object("hair_G", mesh).transform;
                Transform heads = Host.Build.Object("head_G", mesh).transform;
                // Four hairs and four heads per body; each head_i holds a mesh object named
                // "head".
                for (int i = 1; i <= 4; i++)
                {
                    Host.Build.Object("hair_" + i, hairs).AddComponent<MeshRenderer>();
                    Host.Build.Object("head", Host.Build.Object("head_" + i, heads).transform).AddComponent<MeshRenderer>();
                }
                Parts(mesh, "hand_G", "L_hand_1", "R_hand_1");
                Parts(mesh, "leg_G", "L_leg_1", "R_leg_1");
                Parts(mesh, "clothes_G", "jersey_5");
                Parts(mesh, "pants_G", "pant_1");
                Parts(mesh, "shoes_G", "shoe_1");
                // The racquet sits under the body object itself, not under body_G.
                Host.Build.Object("Racquet_Player", body.transform).AddComponent<MeshRenderer>();
            }
        }

        /// <summary>
        /// Makes a group under body_G, with one MeshRenderer object per part name in it.
        /// </summary>
        private static void Parts(Transform mesh, string group, params string[] parts)
        {
            Transform g = Host.Build.Object(group, mesh).transform;
            foreach (string part in parts) Host.Build.Object(part, g).AddComponent<MeshRenderer>();
        }

        // A UI panel that the scene's UIController moves in and out under its name; it starts out of view.
        private static Transform Panel(UIController ui, string objectName, string uiName, Transform parent, bool active = false)
        {
            // objectName and uiName may differ, as with TrainingBoard registered as "Training
            // Board"; only Customization passes active as true.
            GameObject panel = Host.Build.Ui(objectName, parent);
            ui.allUI.Add(new TempUISystem(uiName, panel.AddComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            panel.SetActive(active);
            return panel.transform;
        }

        // UI objects under a parent for the named fields of a component, each named after its field and of its type.
        private static void Put(Component holder, Transform parent, params string[] fields)
        {
            foreach (string name in fields)
            {
                // GetField(name) finds only public fields; a name with no such field gives null,
                // and field.FieldType then throws after the UI object has already been made.
                System.Reflection.FieldInfo field = holder.GetType().GetField(name);
                GameObject go = Host.Build.Ui(name, parent);
                Type type = field.FieldType;
                // GameObject fields get the object, RectTransform fields its transform, and any
                // other type a new component of that type; e.g. title_OK_btn, a Button field, gets
                // a Button added to its object.
                field.SetValue(holder, type == typeof(GameObject) ? go : type == typeof(RectTransform) ? go.transform : (object)go.AddComponent(type));
            }
        }

        // CustoMe: the part buttons (each with its highlight), left/right, randomize, the four colours,
        // the name field and its button, the flag and the drag area that turns the avatar.
        private static void Customization(UIController ui, Transform canvas)
        {
            // The only panel built active.
            Transform panel = Panel(ui, "Customization_Panel", "Customization", canvas, true);
            CustomizationCharacter custom = panel.gameObject.AddComponent<CustomizationCharacter>();
            string[] parts = { "NationalityBtn", "HairBtn", "HeadBtn", "BodyBtn" };
            for (int i = 0; i < parts.Length; i++)
            {
                // Part buttons pass 1 to 4 in array order: NationalityBtn 1, HairBtn 2, HeadBtn 3,
                // BodyBtn 4.
                int b = i + 1;
                Host.Build.Image("Highlight", Host.Build.Button(parts[i], panel, () => custom.ButtonPressed(b)).transform);
            }
            Host.Build.Button("LeftBtn", panel, () => custom.ButtonPressed((int)CustomizationButton.LEFT));
            Host.Build.Button("RightBtn", panel, () => custom.ButtonPressed((int)CustomizationButton.RIGHT));
            // The randomize text is created under the button and stored in the
            // CustomizationCharacter's txtRandomize field.
            Put(custom, Host.Build.Button("RandomizeBtn", panel, () => custom.ButtonPressed((int)CustomizationButton.RANDOMIZE)).transform, "txtRandomize");
            custom.colors = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // The colour buttons pass COLOR1 + 0 to COLOR1 + 3, so the next three codes after
                // COLOR1 are the other colours; each colour button starts hidden.
                int b = (int)CustomizationButton.COLOR1 + i;
                custom.colors[i] = Host.Build.Button("Color" + (i + 1), panel, () => custom.ButtonPressed(b)).gameObject;
                Host.Build.Image("Hightlight", custom.colors[i].transform);
                custom.colors[i].SetActive(false);
            }
            Put(custom, panel, "txtNameTitle", "txtNationalityTitle", "txtHairTitle", "txtHeadTitle", "txtBodyTitle",
                "selectedName", "flagImage", "inputNameField", "editBtn", "nameValidation");
            // inputNameField must already be set by the Put above, since its transform is the
            // parent here.
            Put(custom, custom.inputNameField.transform, "inputNameTxt");
            // The input field shows its text through inputNameTxt, and every edit calls
            // OnValueChange.
            custom.inputNameField.textComponent = custom.inputNameTxt;
            custom.inputNameField.onValueChange.AddListener(custom.OnValueChange);
            custom.editBtn.onClick.AddListener(() => custom.ButtonPressed((int)CustomizationButton.NAME));
            // The error text goes under nameValidation before that object is hidden.
            Put(custom, custom.nameValidation.transform, "txtNameError");
            custom.nameValidation.SetActive(false);
            Host.Build.Image("RotateArea", panel).gameObject.AddComponent<CustomizationControl>();
        }

        // Overall stat: three tabs (player stat, tournament, multiplayer), each a plain object switched on and off.
        private static void OverallStat(UIController ui, LockerRoomView view, Transform canvas)
        {
            // The OverallStatManager sits on a plain holder, with the registered panel as its
            // child, so the panel starts inactive while the holder and its manager stay active.
            GameObject holder = Host.Build.Ui("OverallStat_Panel", canvas);
            OverallStatManager stat = holder.AddComponent<OverallStatManager>();
            Transform panel = Panel(ui, "OverallStat", "OverallStat", holder.transform);
            Put(view, panel, "os_glowBar", "playerstat_btn", "tournament_btn", "multiplayer_btn",
                "os_playerstat_panel", "os_tournament_panel", "os_multiplayer_panel");
            Button[] tabs = { view.playerstat_btn, view.tournament_btn, view.multiplayer_btn };
            string[] names = { "playerstat", "tournament", "multiplayer" };
            // Tabs pass 1 to 3 to OnTabClick, and each tab gets <name>_txt and <name>_anim under
            // it, e.g. playerstat_txt.
            for (int i = 0; i < 3; i++)
            {
                int t = i + 1;
                tabs[i].onClick.AddListener(() => stat.OnTabClick(t));
                Put(view, tabs[i].transform, names[i] + "_txt", names[i] + "_anim");
            }
            Put(view, view.os_playerstat_panel.transform, "a_offense_stat_img", "a_defense_stat_img", "a_accuracy_stat_img",
                "a_offense_value_txt", "a_defense_value_txt", "a_accuracy_value_txt",
                "os_playtime_txt", "os_smashspeed_txt", "os_smashattempt_txt", "os_netshot_txt", "os_rallycount_txt");
            Put(view, view.os_tournament_panel.transform, "os_open_played_txt", "os_open_win_txt", "os_open_lose_txt",
                "os_grand_played_txt", "os_grand_win_txt", "os_grand_lose_txt",
                "os_master_played_txt", "os_master_win_txt", "os_master_lose_txt", "os_rank_txt");
            Put(view, view.os_multiplayer_panel.transform, "os_mp_played_txt", "os_mp_win_txt", "os_mp_lose_txt", "os_mp_winrate_txt", "os_mp_ranking_txt");
            // All three tab panels start inactive, after their texts and images have been placed
            // under them.
            view.os_playerstat_panel.SetActive(false);
            view.os_tournament_panel.SetActive(false);
            view.os_multiplayer_panel.SetActive(false);
        }

        // Training: the board (pick offense, defense or accuracy), the wheel (the timer and finish-now) and the popup.
        private static void Training(UIController ui, LockerRoomView view, Transform canvas)
        {
            GameObject holder = Host.Build.Ui("Training_Panel", canvas);
            TrainingManager training = holder.AddComponent<TrainingManager>();
            // The registered names contain spaces ("Training Board", "Training Wheel", "Training
            // Popup"), unlike the object names.
            Transform board = Panel(ui, "TrainingBoard", "Training Board", holder.transform);
            Put(view, board, "offense_train_btn", "defense_train_btn", "accuracy_train_btn",
                "offense_value_img", "defense_value_img", "accuracy_value_img", "offense_value_txt", "defense_value_txt", "accuracy_value_txt");
            Button[] trains = { view.offense_train_btn, view.defense_train_btn, view.accuracy_train_btn };
            string[] names = { "offense", "defense", "accuracy" };
            for (int i = 0; i < 3; i++)
            {
                int t = i + 1;
                // Offense passes 1, defense 2 and accuracy 3 to OnTrainButtonClick.
                trains[i].onClick.AddListener(() => training.OnTrainButtonClick(t));
                Put(view, trains[i].transform, names[i] + "_train_txt", names[i] + "_train_btn_anim", names[i] + "_coin_txt");
            }
            Transform wheel = Panel(ui, "TrainingWheel", "Training Wheel", holder.transform);
            Put(view, wheel, "indication_header_txt", "indication_sub_txt", "timer_img");
            Host.Build.Text("Text", Host.Build.Button("FinishBtn", wheel, training.OnFinishButtonClick).transform, "Finish now");
            // The popup panel is registered but gets no children here.
            Panel(ui, "TrainingPopup", "Training Popup", holder.transform);
        }

        // Game shop: four tabs, the item list (one page per item, swiped), the item's name, page and stats,
        // buy / equip buttons, previous / next, and the drag area that turns the character.
        private static void GameShop(UIController ui, LockerRoomView view, Transform canvas)
        {
            GameObject holder = Host.Build.Ui("GameShop_Panel", canvas);
            GameShopManager shop = holder.AddComponent<GameShopManager>();
            Transform panel = Panel(ui, "GameShop", "GameShop", holder.transform);
            Put(view, panel, "gs_glowBar", "racquet_btn", "clothes_btn", "pants_btn", "shoes_btn");
            Button[] tabs = { view.racquet_btn, view.clothes_btn, view.pants_btn, view.shoes_btn };
            string[] names = { "racquet", "clothes", "pants", "shoes" };
            GameObject list = Host.Build.Image("ItemList", panel).gameObject;
            // The item list's PointerClickHandler is kept in the view as scrollRectHandler.
            view.scrollRectHandler = list.AddComponent<PointerClickHandler>();
            for (int i = 0; i < 4; i++)
            {
                int t = i + 1;
                tabs[i].onClick.AddListener(() => shop.OnTabClick(t));
                Put(view, tabs[i].transform, names[i] + "_txt", names[i] + "_anim");
                // Each tab's page rect, e.g. racquet_rect, is placed under ItemList.
                Put(view, list.transform, names[i] + "_rect");
            }
            // Sets all four rects to 300 × 300, which needs the Put calls above to have filled
            // them as RectTransform fields.
            foreach (RectTransform rect in new[] { view.racquet_rect, view.clothes_rect, view.pants_rect, view.shoes_rect }) rect.sizeDelta = new Vector2(300f, 300f);
            Put(view, panel, "page_txt", "item_txt", "offense_item_txt", "defense_item_txt", "accuracy_item_txt",
                "offense_wheel_base_img", "defense_wheel_base_img", "accuracy_wheel_base_img",
                "offense_wheel_plus_img", "defense_wheel_plus_img", "accuracy_wheel_plus_img",
                "offense_wheel_minus_img", "defense_wheel_minus_img", "accuracy_wheel_minus_img",
                "offense_wheel_value_txt", "defense_wheel_value_txt", "accuracy_wheel_value_txt",
                "purchase_btn", "unable_purchase_btn", "equip_btn", "equipped_btn", "back_item_btn", "next_item_btn");
            // The price text and both currency objects are placed under purchase_btn.
            Put(view, view.purchase_btn.transform, "purchase_coins_txt", "jsCoin", "jsGold");
            view.purchase_btn.onClick.AddListener(shop.OnPurchaseButtonClick);
            view.equip_btn.onClick.AddListener(shop.OnEquipButtonClick);
            view.back_item_btn.onClick.AddListener(shop.OnPreviousButtonClick);
            view.next_item_btn.onClick.AddListener(shop.OnNextButtonClick);
            // GameShopControl on RotateArea gets the GameShopManager in its customizationCharacter
            // field.
            Host.Build.Image("RotateArea", panel).gameObject.AddComponent<GameShopControl>().customizationCharacter = shop;
        }
    }
}
