using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zensator;
using Zensator.DreamBoardGame;

namespace Host
{
    /// <summary>
    /// Builds the game's scene in code, as the Unity editor would hold it: objects, components,
    /// inspector fields, button bindings and blank art and sound.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Distance between neighbouring node centres. With eight per side, the half width is 1.5 *
        /// 8 / 2 = 6, so the corners sit at (±6, 0, ±6).
        /// </summary>
        private const float Spacing = 1.5f;
        private const int NodesPerSide = 8;

        private static SoundPlayer _soundPlayer;
        private static Shader _shader;

        /// <summary>
        /// Order matters: BuildRoot must run before BuildLobby and BuildBoardScene, because it sets
        /// _soundPlayer and every button binds its ButtonSound. _shader must be set before the
        /// first Mat call, which is AlphaMat inside BuildRoot.
        /// </summary>
        public static void Build()
        {
            _shader = Shader.Find("Standard");
            Engine.RegisterResource("Shaders/GradientShader", new Shader { name = "GradientShader" });

            // Every root is inactive while it is built, so nothing wakes before all fields are set.
            var root = Root("FbRoot");
            var camera = BuildCamera();
            var eventSystem = Root("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var starData = Root("StarDataManager");
            starData.AddComponent<StarDataManager>();
            var prefabs = Root("Prefabs");

            // fbRoot.Manager exists only after BuildRoot, so the scene fields are assigned
            // afterwards.
            var fbRoot = BuildRoot(root, prefabs, camera.GetComponent<FbCamera>());
            fbRoot.Manager.Scene_Lobby = BuildLobby();
            fbRoot.Manager.Scene_BoardGame = BuildBoardScene(prefabs);

            // Activation runs Awake on the children, and every field is already set by then. The
            // lobby and board scene roots are left inactive here.
            root.SetActive(true);
            camera.SetActive(true);
            eventSystem.SetActive(true);
            starData.SetActive(true);
        }

        #region Root, camera

        private static FbRoot BuildRoot(GameObject root, GameObject prefabs, FbCamera camera)
        {
            var fbRoot = root.AddComponent<FbRoot>();

            var sceneManager = Child(root, "SceneManager").AddComponent<JSceneManager>();

            var soundObject = Child(root, "SoundManager");
            var sound = soundObject.AddComponent<JSoundManager>();
            sound.BGMSource = Child(soundObject, "BGM").AddComponent<AudioSource>();
            sound.EffectSource = Child(soundObject, "Effect").AddComponent<AudioSource>();
            // The order of these names is the order of Clips, so each clip's index follows this
            // list.
            string[] clips = { "Lobby", "Game", "Jumping", "Flying", "Coin", "Correct", "Wrong", "Dice", "Button" };
            sound.Clips = new AudioClip[clips.Length];
            for (int i = 0; i < clips.Length; i++)
            {
                sound.Clips[i] = new AudioClip { name = clips[i] };
            }
            // Every button made after this point gets _soundPlayer.ButtonSound bound to it, so it
            // must be set before any AddButton call.
            _soundPlayer = soundObject.AddComponent<SoundPlayer>();

            fbRoot.Manager.SceneManager = sceneManager;
            fbRoot.Manager.SoundManager = sound;

            var setting = fbRoot.GameSetting;
            setting.AlphaMat = Mat("AlphaMat");
            setting.EffectBuild = Child(prefabs, "EffectBuild");
            // Read from Data next to the executable. A missing file makes File.ReadAllText throw
            // and Build fail.
            setting._database_quiz = new[] { Table("Quiz.tsv", "Quiz") };
            // Six tables, Board1 to Board6, all read from the same Board.tsv. They line up with
            // stages 1 to 6 here, in BuildBoardScene and in the lobby.
            setting._database_board = new TextAsset[6];
            for (int i = 0; i < 6; i++)
            {
                setting._database_board[i] = Table("Board.tsv", "Board" + (i + 1));
            }
            setting._prefab_effect = BuildEffectLine(prefabs);
            setting._camera = camera;
            return fbRoot;
        }

        private static TextAsset Table(string file, string name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Data", file);
            return new TextAsset(File.ReadAllText(path)) { name = name };
        }

        private static FbEffectLine BuildEffectLine(GameObject prefabs)
        {
            var go = Child(prefabs, "EffectLine");
            var line = go.AddComponent<FbEffectLine>();
            line._sprite = new SpriteRenderer[4];
            line._mask = new SpriteMask[4];
            line._glowing = new SpriteRenderer[4];
            for (int i = 0; i < 4; i++)
            {
                var sprite = Child(go, "Sprite" + i).AddComponent<SpriteRenderer>();
                sprite.sprite = Sprite("Line");
                line._sprite[i] = sprite;

                var mask = Child(go, "Mask" + i);
                mask.transform.localPosition = new Vector3(-0.62f, 0, 0);
                // A zero X scale lets the mask start out covering nothing.
                mask.transform.localScale = new Vector3(0, 0.146082f, 0.146082f);
                line._mask[i] = mask.AddComponent<SpriteMask>();
                line._mask[i].sprite = Sprite("Mask");

                var glow = Child(go, "Glowing" + i);
                glow.transform.localPosition = new Vector3(-0.62f, 0, 0);
                line._glowing[i] = glow.AddComponent<SpriteRenderer>();
                line._glowing[i].sprite = Sprite("Glow");
                // Alpha 0 keeps the glow invisible until it is faded in.
                line._glowing[i].color = new Color(1, 1, 1, 0);
            }
            return line;
        }

        private static GameObject BuildCamera()
        {
            var go = Root("Main Camera");
            go.tag = "MainCamera";
            // The camera looks straight down from y = 20. An orthographic size of 8 shows 16 units
            // of height, which holds the ±6 node ring.
            go.transform.position = new Vector3(0, 20, 0);
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            var camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 8;
            go.AddComponent<FbCamera>();

            // Background2D's inspector values: the defaults its Reset gives, filling the view.
            var background = go.AddComponent<ZALRELIO.Background2D>();
            var gradient = new Gradient();
            gradient.SetKeys(
                new[] { new GradientColorKey(new Color(0.55f, 0.8f, 1f), 0), new GradientColorKey(Color.white, 1) },
                new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(0, 1) });
            // SetField throws MissingFieldException if Background2D no longer has a field by this
            // name.
            SetField(background, "_depthBackground", 1f);
            SetField(background, "_verticalAlignment", 0.5f);
            SetField(background, "_horizontalAlignment", 0.5f);
            SetField(background, "_colorPicture", Color.white);
            SetField(background, "_gradientColor", gradient);
            SetField(background, "_intensityGradient", 0.5f);
            SetField(background, "_proportion", ZALRELIO.Background2D.ProportionModeEnum.Camera);
            SetField(background, "_scaleMode", ZALRELIO.Background2D.ScaleModeEnum.Filling);
            return go;
        }

        #endregion

        #region Lobby

        private static FbScene_Lobby BuildLobby()
        {
            var sceneObject = Root("DbScene_Lobby");
            var scene = sceneObject.AddComponent<FbScene_Lobby>();

            var windowObject = Child(sceneObject, "Window_Lobby", false);
            var window = windowObject.AddComponent<FbWindow_Lobby>();
            scene.Setting.WindowRoot = windowObject;

            // Rects are in a 1280 x 720 screen space, the size of the pause dim. Exit reaches 1140
            // + 120 = 1260.
            MakeButton(windowObject, "Play", new Rect(540, 300, 200, 80), window.OnClick_Play);
            MakeButton(windowObject, "GameInfo", new Rect(20, 640, 120, 60), window.OnClick_GameInfo);
            MakeButton(windowObject, "Rank", new Rect(160, 640, 120, 60), window.OnClick_Rank);
            MakeButton(windowObject, "Exit", new Rect(1140, 640, 120, 60), window.OnClick_Exit);

            var lobby = Child(windowObject, "Lobby", false);
            MakeButton(lobby, "StageSelect", new Rect(540, 180, 200, 80), window.OnClick_StageSelectPopup);

            // Each stage button holds its three stars; the popup's StarActiveManager lights them.
            var popup = Child(windowObject, "PopupStageSelect", false);
            // LevelStars is not allocated here, so it must already hold 18 slots. Star j of stage
            // s goes at (s - 1) * 3 + (j - 1); for example, stage 2 star 1 is at 3.
            var starManager = popup.AddComponent<StarActiveManager>();
            for (int i = 0; i < 6; i++)
            {
                // A copy per pass: every closure would otherwise capture the single loop variable
                // i and see its final value, 6.
                int stage = i + 1;
                // A 3 x 2 grid: x is 240, 520 or 800, and y is 400 for stages 1 to 3 and 180 for
                // stages 4 to 6.
                var rect = new Rect(240 + (i % 3) * 280, 400 - (i / 3) * 220, 240, 120);
                var button = MakeButton(popup, "Stage" + stage, rect, () => window.OnClick_StageSelect(stage));
                for (int j = 0; j < 3; j++)
                {
                    starManager.LevelStars[i * 3 + j] = Label(button.gameObject, $"Stage{stage}Star{j + 1}", "★").gameObject;
                }
            }

            window.Setting.Lobby = lobby;
            window.Setting.PopupStageSelect = popup;
            window.Setting.PopupStageEnterance = Child(windowObject, "PopupStageEnterance", false);
            return scene;
        }

        #endregion

        #region Board scene

        private static FbScene_BoardGame BuildBoardScene(GameObject prefabs)
        {
            var sceneObject = Root("DbScene_BoardGame");
            var scene = sceneObject.AddComponent<FbScene_BoardGame>();
            var setting = scene.Setting;

            var prefabRoot = Child(sceneObject, "BoardGamePrefabRoot");
            // Each of the six stage boards is built inactive under the prefab root. BoardGameRoot
            // is a separate, empty parent.
            for (int stage = 1; stage <= 6; stage++)
            {
                BuildBoardTemplate(prefabRoot, stage);
            }
            setting.BoardGamePrefabRoot = prefabRoot;
            setting.BoardGameRoot = Child(sceneObject, "BoardGameRoot").transform;

            setting.Window_BoardGame = BuildWindowBoardGame(sceneObject, scene, prefabs);
            setting.Window_Quiz = BuildWindowQuiz(sceneObject);
            setting.Window_RealEstate = BuildWindowRealEstate(sceneObject);
            setting.Window_Vacation = BuildWindowVacation(sceneObject);
            setting.Window_Event = BuildWindowEvent(sceneObject);
            setting.Window_Chance = BuildWindowChance(sceneObject);
            setting.Window_Result = BuildWindowResult(sceneObject);
            BuildTurnUI(sceneObject);

            setting.RankImgs = new Sprite[4];
            for (int i = 0; i < 4; i++)
            {
                setting.RankImgs[i] = Sprite("Rank" + (i + 1));
            }

            var marker = Child(prefabs, "Marker");
            Child(marker, "MarkerSprite").AddComponent<SpriteRenderer>().sprite = Sprite("Marker");
            scene._prefab_marker = marker;
            return scene;
        }

        private static FbWindow_BoardGame BuildWindowBoardGame(GameObject parent, FbScene_BoardGame scene, GameObject prefabs)
        {
            var go = Child(parent, "Window_BoardGame", false);
            var window = go.AddComponent<FbWindow_BoardGame>();
            var baseSetting = window.BaseSetting;

            baseSetting.Turn = Label(go, "Turn", "");
            baseSetting.TimerIcon = Child(go, "TimerIcon");
            baseSetting.TimerIcon.AddComponent<Image>().sprite = Sprite("Timer");
            baseSetting.TimerGage = Label(go, "Timer", "0:00");
            baseSetting._btn_dice = MakeButton(go, "Dice", new Rect(580, 320, 120, 80), window.OnClick_RollDice).gameObject;

            var effectText = Child(prefabs, "EffectText");
            effectText.AddComponent<Text>();
            baseSetting._prefab_effect_text = effectText;

            var infoRoot = Child(go, "PlayerInfo");
            for (int i = 0; i < 4; i++)
            {
                BuildPlayerInfo(infoRoot, i + 1);
            }
            baseSetting._root_playerinfo = infoRoot;

            var inventory = Child(go, "Inventory");
            for (int i = 0; i < 3; i++)
            {
                BuildSlot(inventory, i + 1);
            }

            var pauseButton = Child(go, "Pause");

            // The pause popup, over everything, with the dim background its Panel switches along.
            var dim = Child(go, "PauseDim", false);
            // Full-screen rect covering 0..1280 by 0..720.
            dim.AddComponent<Image>().screenRect = new Rect(0, 0, 1280, 720);
            var pause = Child(go, "PopupPause", false);
            SetField(pause.AddComponent<BrataVex.Panel>(), "otherPanels", new[] { dim });
            MakeButton(pause, "Close", new Rect(500, 300, 120, 60), window.OnClick_Close);
            MakeButton(pause, "Reset", new Rect(660, 300, 120, 60), window.OnClick_Reset);
            window._Popup_Pause = pause;

            // Listeners run in order: the popup shows first, then the scene pauses, then the click
            // sound plays.
            AddButton(pauseButton, new Rect(1180, 640, 80, 60), () => pause.SetActive(true), () => scene.Pause(true));
            return window;
        }

        private static void BuildPlayerInfo(GameObject parent, int number)
        {
            var panel = Child(parent, "PlayerInfo" + number, false);
            var prefix = "P" + number;

            Child(Child(panel, "Rank"), prefix + "Rank").AddComponent<Image>().sprite = Sprite("Rank" + number);
            Label(Child(panel, "Money"), prefix + "Money", "0");
            Label(Child(panel, "House"), prefix + "House", "0");
            Label(Child(panel, "Estate"), prefix + "Estate", "0");
            Child(panel, "Face").AddComponent<Image>().sprite = Sprite("Face");
            Child(panel, "Sad").AddComponent<Image>().sprite = Sprite("Sad");
            Child(panel, "Finger").AddComponent<Image>().sprite = Sprite("Finger");
            Child(panel, "Gameover").AddComponent<Image>().sprite = Sprite("Gameover");
        }

        private static void BuildSlot(GameObject parent, int number)
        {
            var go = Child(parent, "Slot" + number);
            var slot = go.AddComponent<FbListItem_InventorySlot>();
            slot.ItemIcon = Child(go, "ItemIcon").AddComponent<Image>();
            slot.SelectedBox = Child(go, "SelectedBox", false);
            slot.SelectedBox.AddComponent<Image>().sprite = Sprite("SelectedBox");
            // Slot 1 sits at y 370, slot 2 at 280 and slot 3 at 190.
            AddButton(go, new Rect(1180, 460 - number * 90, 80, 80), slot.OnClick_Item);
        }

        private static FbWindow_Quiz BuildWindowQuiz(GameObject parent)
        {
            var go = Child(parent, "Window_Quiz", false);
            var window = go.AddComponent<FbWindow_Quiz>();
            var setting = window.Setting;
            var popup = window.Popup;

            var quizRoot = Child(go, "QuizRoot");
            setting._quiz = Label(quizRoot, "Quiz", "");

            var optionRoot = Child(quizRoot, "Options", false);
            setting._options = new Text[4];
            setting._btn_options = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                // No action is passed, so only the click sound is bound here.
                var button = MakeButton(optionRoot, "Option" + (i + 1), new Rect(260 + i * 200, 200, 180, 80));
                setting._btn_options[i] = button;
                setting._options[i] = Label(button.gameObject, "Option" + (i + 1) + "Text", "");
            }
            setting._option_root = optionRoot;

            var oxRoot = Child(quizRoot, "OX", false);
            setting._btn_ox = new[]
            {
                MakeButton(oxRoot, "O", new Rect(440, 200, 180, 80)),
                MakeButton(oxRoot, "X", new Rect(660, 200, 180, 80)),
            };
            setting._ox_root = oxRoot;

            var commentRoot = Child(go, "CommentRoot", false);
            popup._comment = Label(commentRoot, "Comment", "");
            var correct = Child(commentRoot, "CorrectPopup", false);
            // Each popup's button only hides that popup.
            MakeButton(correct, "Right", new Rect(560, 150, 160, 60), () => correct.SetActive(false));
            var wrong = Child(commentRoot, "WrongPopup", false);
            MakeButton(wrong, "Wrong", new Rect(560, 150, 160, 60), () => wrong.SetActive(false));

            popup._quiz_root = quizRoot;
            popup._comment_root = commentRoot;
            popup._correct = correct;
            popup._wrong = wrong;
            return window;
        }

        private static FbWindow_RealEstate BuildWindowRealEstate(GameObject parent)
        {
            var go = Child(parent, "Window_RealEstate", false);
            var window = go.AddComponent<FbWindow_RealEstate>();
            var s = window.Setting;
            var closeRect = new Rect(660, 150, 160, 60);
            var okRect = new Rect(460, 150, 160, 60);

            s._villa_icon = Sprite("Villa");
            s._building_icon = Sprite("Building");
            s._hotel_icon = Sprite("Hotel");
            s._name = Label(go, "EstateName", "");
            s._img = Child(go, "EstateImage").AddComponent<Image>();

            s._buy_root = Child(go, "BuyPanel", false);
            s._buy_price = Label(s._buy_root, "BuyPrice", "");
            s._sale_price = Label(s._buy_root, "SalePrice", "");
            s._use_price = Label(s._buy_root, "UsePrice", "");
            s._btn_buy = MakeButton(s._buy_root, "Buy", okRect, window.OnClick_Buy);
            MakeButton(s._buy_root, "EstateClose", closeRect, window.OnClick_Close);

            s._pay_root = Child(go, "PayPanel", false);
            s._pay_price = Label(s._pay_root, "PayPrice", "");
            // Pay and Build are wired to OnClick_Buy, like Buy.
            MakeButton(s._pay_root, "Pay", okRect, window.OnClick_Buy);
            s._btn_hipath = MakeButton(s._pay_root, "Hipath", new Rect(460, 230, 160, 60), window.OnClick_UseHipath).gameObject;
            MakeButton(s._pay_root, "EstateClose", closeRect, window.OnClick_Close);

            s._build_root = Child(go, "BuildPanel", false);
            s._build_img = Child(s._build_root, "BuildImage").AddComponent<Image>();
            s._build_price = Label(s._build_root, "BuildPrice", "");
            s._build_pay_price = Label(s._build_root, "BuildPayPrice", "");
            s._btn_build = MakeButton(s._build_root, "Build", okRect, window.OnClick_Buy);
            MakeButton(s._build_root, "EstateClose", closeRect, window.OnClick_Close);

            s._complete_root = Child(go, "CompletePanel", false);
            Label(s._complete_root, "Complete", "완공");
            MakeButton(s._complete_root, "EstateClose", closeRect, window.OnClick_Close);
            return window;
        }

        private static FbWindow_Vacation BuildWindowVacation(GameObject parent)
        {
            var go = Child(parent, "Window_Vacation", false);
            var window = go.AddComponent<FbWindow_Vacation>();
            window.Setting._info = Label(go, "VacationInfo", "");
            MakeButton(go, "VacationOK", new Rect(560, 150, 160, 60), window.OnClick_Close);
            return window;
        }

        private static FbWindow_Event BuildWindowEvent(GameObject parent)
        {
            var go = Child(parent, "Window_Event", false);
            var window = go.AddComponent<FbWindow_Event>();
            window.Setting._title = Label(go, "EventTitle", "");

            var saving = Child(go, "SavingBody", false);
            var recept = Child(go, "ReceptBody", false);
            var travel = Child(go, "TravelBody", false);
            window.Setting._bodies = new[] { saving, recept, travel };
            // There are three bodies but only two info labels, saving and recept. The travel body
            // has no label.
            window.Setting._info = new[] { Label(saving, "SavingInfo", ""), Label(recept, "ReceptInfo", "") };
            MakeButton(go, "EventOK", new Rect(560, 150, 160, 60), window.OnClick_Close);
            return window;
        }

        private static FbWindow_Chance BuildWindowChance(GameObject parent)
        {
            var go = Child(parent, "Window_Chance", false);
            var window = go.AddComponent<FbWindow_Chance>();
            string[] cards =
            {
                "파티비 지불", "관광소득", "선거측대위원 선출", "증권투자",
                "증권환매", "연말정산 공제", "승급", "감봉",
            };
            // Chance0 to Chance7 follow the card order, and all start hidden.
            window._subwindows = new GameObject[cards.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                window._subwindows[i] = Label(go, "Chance" + i, cards[i]).gameObject;
                window._subwindows[i].SetActive(false);
            }
            MakeButton(go, "ChanceOK", new Rect(560, 150, 160, 60), window.OnClick_OK);
            return window;
        }

        private static FbWindow_Result BuildWindowResult(GameObject parent)
        {
            var go = Child(parent, "Window_Result", false);
            var window = go.AddComponent<FbWindow_Result>();
            var s = window.Setting;

            s._win = Label(go, "Win", "승리").gameObject;
            s._win.SetActive(false);
            s._lose = Label(go, "Lose", "패배").gameObject;
            s._lose.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                // _stars is not allocated here, so it must already hold three slots.
                s._stars[i] = Label(go, "Star" + (i + 1), "★").gameObject;
                s._stars[i].SetActive(false);
            }
            s._gold = Label(go, "Gold", "");
            s._building = Label(go, "Buildings", "");
            s._correct = Label(go, "Correct", "");
            MakeButton(go, "Restart", new Rect(460, 150, 160, 60), window.OnClick_Restart);
            MakeButton(go, "ResultClose", new Rect(660, 150, 160, 60), window.OnClick_Close);
            return window;
        }

        private static void BuildTurnUI(GameObject parent)
        {
            // Active: FbTurnUI hides itself in Awake once the board scene first wakes.
            var go = Child(parent, "TurnUI");
            go.AddComponent<CanvasGroup>().alpha = 0;
            var turnUI = go.AddComponent<FbTurnUI>();
            // Order is MyTurn, OtherTurn, Double.
            turnUI.Turns = new[]
            {
                Label(go, "MyTurn", "내 차례").gameObject,
                Label(go, "OtherTurn", "상대 차례").gameObject,
                Label(go, "Double", "더블!").gameObject,
            };
        }

        #endregion

        #region Board template

        private static void BuildBoardTemplate(GameObject parent, int stage)
        {
            var go = Child(parent, "BoardGame_Stage" + stage, false);
            var board = go.AddComponent<FbBoardGame>();
            var setting = board.Setting;
            setting.Stage = stage;
            setting.Salary = 30000;
            setting._save_count = 4;
            setting._save_money = 10000;

            var nodeRoot = Child(go, "BoardNodeRoot");
            // NodesPerSide * 4 = 32 nodes, indexes 0 to 31, one ring around the board.
            for (int i = 0; i < NodesPerSide * 4; i++)
            {
                BuildNode(nodeRoot, i);
            }
            setting.BoardNodeRoot = nodeRoot.transform;

            var playerRoot = Child(go, "PlayerRoot");
            Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow };
            for (int i = 0; i < 4; i++)
            {
                BuildPlayer(playerRoot, i, colors[i]);
            }
            setting.PlayerRoot = playerRoot.transform;

            var diceObject = Child(go, "DiceManager");
            setting.DiceManager = diceObject.AddComponent<FbDiceManager>();
            BuildDice(diceObject, "Dice1", new Vector3(-2, 2, 0));
            BuildDice(diceObject, "Dice2", new Vector3(2, 2, 0));

            // Top face at y = 0.
            var ground = Child(go, "Ground");
            ground.transform.localPosition = new Vector3(0, -0.5f, 0);
            ground.AddComponent<FcBoardGround>();
            // 30 x 30 extends well past the ±6 node ring.
            ground.AddComponent<BoxCollider>().size = new Vector3(30, 1, 30);
        }

        /// <summary>
        /// Square ring: Start at (+h, +h), then -Z, -X, +Z and +X, eight squares per side.
        /// </summary>
        public static Vector3 NodePosition(int index)
        {
            // With an index above 31, index / 8 is 4 or more. It lands in the default case and
            // repeats the +X side.
            float h = Spacing * NodesPerSide / 2;
            float d = Spacing * (index % NodesPerSide);
            switch (index / NodesPerSide)
            {
                // Index 0 is at (6, 0, 6) and index 7 is at (6, 0, -4.5); index 8 starts the next
                // side at (6, 0, -6).
                case 0: return new Vector3(h, 0, h - d);
                case 1: return new Vector3(h - d, 0, -h);
                case 2: return new Vector3(-h, 0, -h + d);
                default: return new Vector3(-h + d, 0, h);
            }
        }

        private static void BuildNode(GameObject parent, int index)
        {
            // The name is side number, then the two-digit index; for example, index 9 is "2_09".
            var go = Child(parent, $"{index / NodesPerSide + 1}_{index:00}");
            go.transform.localPosition = NodePosition(index);

            // The literals 8, 16 and 24 assume NodesPerSide is 8. Corners are special nodes, and
            // the middle of each side is a Chance.
            if (index == 0)
            {
                go.AddComponent<FbBoardNode_Start>();
            }
            else if (index == 8)
            {
                go.AddComponent<FbBoardNode_Vacation>();
            }
            else if (index == 16)
            {
                go.AddComponent<FbBoardNode_Saving>();
            }
            else if (index == 24)
            {
                go.AddComponent<FbBoardNode_Travel>();
            }
            else if (index % 8 == 4)
            {
                go.AddComponent<FbBoardNode_Chance>();
            }
            else
            {
                go.AddComponent<FbBoardNode_Estate>();
                string[] buildings = { "villa", "Building", "Hotel" };
                for (int i = 0; i < buildings.Length; i++)
                {
                    var building = Child(go, buildings[i]);
                    // Three buildings across the node, at x -0.4, 0 and 0.4.
                    building.transform.localPosition = new Vector3(-0.4f + i * 0.4f, 0.3f, 0);
                    building.AddComponent<MeshRenderer>().sharedMaterial = Mat(buildings[i]);
                }
            }

            // A trigger: taps hit it, the dice never land on it.
            var collider = go.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            // 1.4 is less than the 1.5 spacing, so neighbouring triggers leave a 0.1 gap and never
            // overlap.
            collider.size = new Vector3(1.4f, 0.2f, 1.4f);
        }

        private static void BuildPlayer(GameObject parent, int id, Color color)
        {
            var go = Child(parent, "Player" + (id + 1));
            var player = go.AddComponent<FbPlayer>();
            var model = Child(go, "Model");
            var animator = model.AddComponent<Animator>();
            Child(model, "Body").AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("Player" + (id + 1));

            player.Setting.Model = model;
            player.Setting.PersonalColor = color;
            player.Setting._playerID = id;
            player.animator = animator;
            // Every player starts with 500000.
            SetField(player, "_money", 500000);
        }

        private static void BuildDice(GameObject parent, string name, Vector3 position)
        {
            var go = Child(parent, name);
            go.transform.localPosition = position;
            var dice = go.AddComponent<FbDice>();
            var body = go.AddComponent<Rigidbody>();
            // Kinematic until FbDice.RollDice releases it.
            body.isKinematic = true;
            go.AddComponent<BoxCollider>().size = Vector3.one;
            dice._rigidbody = body;

            (Vector3 axis, int value)[] sides =
            {
                (Vector3.up, 1), (Vector3.down, 6), (Vector3.right, 2),
                (Vector3.left, 5), (Vector3.forward, 3), (Vector3.back, 4),
            };
            // Opposite faces sum to 7 (1/6, 2/5, 3/4), which FbDice relies on. Each trigger sits
            // on its face and is thin along that face's axis; the up side is 0.8 x 0.2 x 0.8.
            foreach (var (axis, value) in sides)
            {
                var sideObject = Child(go, "Side" + value);
                sideObject.transform.localPosition = axis * 0.5f;
                sideObject.AddComponent<FbDiceSide>().Value = value;
                var collider = sideObject.AddComponent<BoxCollider>();
                collider.isTrigger = true;
                collider.size = new Vector3(
                    axis.x != 0 ? 0.2f : 0.8f,
                    axis.y != 0 ? 0.2f : 0.8f,
                    axis.z != 0 ? 0.2f : 0.8f);
            }
        }

        #endregion

        #region Helpers

        private static GameObject Root(string name)
        {
            var go = new GameObject(name);
            // Inactive from creation, so no component added afterwards wakes until the root is
            // switched on.
            go.SetActive(false);
            return go;
        }

        private static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            // false keeps the local position, rotation and scale as set rather than preserving the
            // world pose. A child of an inactive root stays inactive in the hierarchy either way.
            go.transform.SetParent(parent.transform, false);
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        private static Text Label(GameObject parent, string name, string text)
        {
            var label = Child(parent, name).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// A button object: an Image the pointer hits, the Button with its inspector bindings and
        /// the click sound.
        /// </summary>
        private static Button MakeButton(GameObject parent, string name, Rect rect, params UnityAction[] actions)
        {
            return AddButton(Child(parent, name), rect, actions);
        }

        private static Button AddButton(GameObject go, Rect rect, params UnityAction[] actions)
        {
            var image = go.AddComponent<Image>();
            // The sprite is named after the object, so each button's art is looked up by its
            // object name.
            image.sprite = Sprite(go.name);
            image.screenRect = rect;
            var button = go.AddComponent<Button>();
            foreach (var action in actions)
            {
                button.onClick.AddPersistentListener(action);
            }
            // Added last, so the sound plays after the button's own actions.
            button.onClick.AddPersistentListener(_soundPlayer.ButtonSound);
            return button;
        }

        private static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }

        private static Material Mat(string name)
        {
            return new Material(_shader) { name = name };
        }

        /// <summary>
        /// Sets a private [SerializeField] field, as the inspector does.
        /// </summary>
        private static void SetField(object target, string field, object value)
        {
            // GetField on a derived type does not return private fields declared on a base type,
            // so each base type is searched in turn.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            // Reports the runtime type, even when the field was expected on a base type.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        #endregion
    }
}
