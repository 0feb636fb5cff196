using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Host;
using UnityEngine;
using Xunit;
using Zensator.DreamBoardGame;

namespace Tests
{
    /// <summary>
    /// One test for each thing the game offers, started as the user starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_ReadsTheStageShowsTheLobbyAndPlaysItsMusic()
        {
            // Game.Start sets FbNetDataCenter.Stage back to 0 first, so the 2 checked below can
            // only come from the stage=2 query of the start URL.
            Game.Start("http://localhost/?stage=2");

            Assert.Equal(2, FbNetDataCenter.Stage);
            Assert.True(FbRoot.Instance.Scene_Lobby.gameObject.activeSelf);
            Assert.False(Game.Board_Scene.gameObject.activeSelf);
            Assert.True(Game.Shown("Play"));
            // Game.Log holds each message logged since Game.Start cleared it, so a played sound is
            // checked as its "[Sound] Lobby" line.
            Assert.Contains("[Sound] Lobby", Game.Log);
        }

        [Fact]
        public void MatchSetup_BuildsTheStageBoardAndHud()
        {
            Game.Start();
            // Enter clicks Play, then StageSelect, then Stage2, and asserts that each click found
            // its button.
            Game.Enter(2);

            var board = Game.Board;
            Assert.Equal(2, board.Stage);
            // Board.tsv has a header row, which is skipped. Column 1 is compared with the estate
            // names and column 4 with their buy prices, in the board's estate order.
            var rows = File.ReadAllLines("Data/Board.tsv").Skip(1).Select(l => l.Split('\t')).ToArray();
            var estates = board.GetNodes().OfType<FbBoardNode_Estate>().ToArray();
            Assert.Equal(rows.Select(r => r[1]), estates.Select(e => e.NodeName));
            Assert.Equal(rows.Select(r => int.Parse(r[4])), estates.Select(e => e.DataInfo.Buy));
            // Every player is expected to start on the position of square 0.
            Assert.All(board.Players, p => Assert.Equal(board.GetNode(0).Pos, p.transform.position));
            // The 500,000 start is shown with thousands separators, and the buy, rent and build
            // tests below count down from it.
            Assert.Equal("500,000", Game.Text("P1Money"));
            // Until steps frames until the timer text reads 0:02, and fails if that takes more
            // than its 60-second default.
            Game.Until(() => Game.Text("Timer") == "0:02");
        }

        [Fact]
        public void TurnLoop_RollsMovesAndHandsTheTurnOn()
        {
            Game.Start();
            Game.Enter(1);
            // RollTo(3) from square 0 rolls (3 - 0 + 32) % 32 = 3 with the debug dice and waits
            // for the square's window to open.
            Game.RollTo(3);

            Assert.All(Game.Board.DiceManager.GetComponentsInChildren<FbDice>(), d => Assert.Equal(eDiceState.Finish, d.DiceState));
            Assert.Equal("1턴", Game.Text("Turn"));
            Assert.Contains("[Sound] Jumping", Game.Log);
            // After a wrong answer, EstateClose leaves the estate unbought, and the lines below
            // expect the other player to buy it on its own turn.
            Game.Answer(false);
            Assert.True(Commands.Click("EstateClose"));

            // The next player rolls the same debug value by itself and buys the estate.
            Game.Until(() => Game.Board.CurrentPlayer == Game.Other);
            Game.Until(() => Game.Board.GetNode(3).Owner == Game.Other);

            // The local forward reads back what was set.
            Game.Me.LocalForwardDirection = Vector3.right;
            Assert.True(Vector3.Distance(Vector3.right, Game.Me.LocalForwardDirection) < 0.001f);

            // The dice shown in front of a turned camera slot turn their face to it (no roll runs).
            Game.Board.StopAllCoroutines();
            var dice = Game.Board.DiceManager;
            var die = dice.GetComponentsInChildren<FbDice>()[0];
            var slot = new GameObject("Slot").transform;
            slot.rotation = Quaternion.Euler(30, 60, 0);
            // Both camera slots are the same transform, turned to (30, 60, 0).
            dice._forward_camera_pos = new[] { slot, slot };
            dice.StartCoroutine(dice.coroutine_animation_dice());
            Engine.Run(2.5f);
            // q and -q are the same rotation, so the absolute dot product is compared. Since it
            // equals cos(θ/2), 0.9999 allows about 1.6 degrees (cos 0.81° ≈ 0.9999).
            Assert.True(Mathf.Abs(Quaternion.Dot(Quaternion.Euler(dice.GetRotationBySide(0)), die.transform.localRotation)) > 0.9999f);
        }

        [Fact]
        public void Lobby_LogsInOnTheServerOpensTheStageAndExits()
        {
            Game.Start("http://localhost/?uuid=lobby1");
            Assert.True(Commands.Click("Play"));
            // Settle steps frames while web requests are pending, for at most 10 seconds of real
            // time. It then runs 3 more frames so the replies get handled.
            Game.Settle();

            Assert.True(NetworkManager.isLogin);
            Assert.False(NetworkManager.isGuestLogin);
            Assert.Contains("game/login lobby1", Game.Server.Received);
            Assert.Contains("game/get/prog/detail lobby1", Game.Server.Received);
            Assert.True(Commands.Click("StageSelect"));
            Assert.True(Commands.Click("Stage4"));
            Assert.Equal(4, Game.Board.Stage);

            // Pause, Close and Exit must each find an active button when clicked. The Settle after
            // Exit lets the quit request reach the server before QuitRequested and the log are
            // checked.
            Assert.True(Commands.Click("Pause"));
            Assert.True(Commands.Click("Close"));
            Assert.True(Commands.Click("Exit"));
            Game.Settle();
            Assert.True(Engine.QuitRequested);
            Assert.Contains("game/quit lobby1", Game.Server.Received);
        }

        [Fact]
        public void BuyEstate_RightAnswerHalvesThePriceAndBuys()
        {
            Game.Start();
            Game.Enter(1);
            // RollTo(1) rolls 1 from square 0.
            var node = (FbBoardNode_Estate)Game.RollTo(1);
            Game.Answer(true);

            // After a right answer the sale price is expected to be 10,000, so buying leaves
            // 500,000 - 10,000 = 490,000.
            Assert.Equal("10,000", Game.Text("SalePrice"));
            Assert.True(Commands.Click("Buy"));
            Assert.Same(Game.Me, node.Owner);
            Assert.Equal(490000, Game.Me.CurrentMoney);
            Assert.Equal("1", Game.Text("P1Estate"));
            Assert.NotNull(node.GetComponentInChildren<FbEffectLine>());
            // Exactly one player is expected to own exactly one estate.
            Assert.Equal(1, Game.Board.Players.Count(p => p.GetCapital(eBoardNodeType.Estate).Length == 1));

            // A city with no quiz opens the window without one.
            Game.Board_Scene.Window_Quiz.Open("-", eEstateWindowType.Buy);
        }

        [Fact]
        public void Rent_WrongAnswerPaysTheFullRentToTheOwner()
        {
            Game.Start();
            Game.Enter(1);
            // The owner is set only once the Dice button shows, that is, after the board is built
            // and before the local roll.
            Game.Until(() => Game.Shown("Dice"));
            Game.Board.GetNode(1).Owner = Game.Other;
            Game.RollTo(1);
            Game.Answer(false);

            // A wrong answer is expected to cost the full 5,000, which moves whole from Me
            // (495,000) to Other (505,000).
            Assert.Equal("5,000", Game.Text("PayPrice"));
            Assert.True(Commands.Click("Pay"));
            Assert.Equal(495000, Game.Me.CurrentMoney);
            Assert.Equal(505000, Game.Other.CurrentMoney);
        }

        [Fact]
        public void Build_OwnEstateBuildsAVilla()
        {
            Game.Start();
            Game.Enter(1);
            var node = (FbBoardNode_Estate)Game.RollTo(1);
            Game.Answer(false);
            // Buying after a wrong answer and then building are expected to cost 40,000 together:
            // 500,000 down to 460,000.
            Assert.True(Commands.Click("Buy"));
            // Landing again on one's own estate.
            node.PlayAction(Game.Me);

            // Calling PlayAction on an estate Me already owns is expected to open the build panel.
            Assert.True(Game.Shown("BuildPanel"));
            Assert.True(Commands.Click("Build"));
            Assert.True(node._build_villa);
            Assert.True(node._villa.gameObject.activeSelf);
            Assert.Equal(460000, Game.Me.CurrentMoney);
            Assert.Equal("1", Game.Text("P1House"));
        }

        [Fact]
        public void Chance_TheCardShownAppliesOnOk()
        {
            Game.Start();
            Game.Enter(1);
            // Roll calls Random.InitState(0) before clicking Dice, so the chance card drawn after
            // the move is the same on every run.
            Game.RollTo(4);
            // With this seed the card drawn is 5: a hipath.
            var cards = Game.Board_Scene.Window_Chance._subwindows;
            Assert.Single(cards, c => c.activeSelf);
            Assert.True(cards[5].activeSelf);
            // The hipath is expected only after ChanceOK, not while the card is merely shown.
            Assert.False(Game.Me.CheckHipath());

            Assert.True(Commands.Click("ChanceOK"));
            Assert.True(Game.Me.CheckHipath());
            Assert.False(Game.Board_Scene.Window_Chance.gameObject.activeSelf);
        }

        [Fact]
        public void Vacation_LocksThreeTurnsAndADoubleFrees()
        {
            Game.Start();
            Game.Enter(1);
            Game.RollTo(8);

            // Square 8 is expected to set a 3-turn lock and show it as 3/3.
            Assert.Equal(3, Game.Me._turn_lock);
            Assert.Equal("남은 턴 3/3", Game.Text("VacationInfo"));
            // _use_debug_dice is still on from Roll, so setting _debug_double now makes the next
            // roll a double, and the lock is expected to drop to 0.
            Game.Board.DiceManager._debug_double = true;
            Assert.True(Commands.Click("VacationOK"));
            Game.Until(() => Game.Me._turn_lock == 0);
        }

        [Fact]
        public void Travel_FliesToTheTappedSquarePastStart()
        {
            Game.Start();
            Game.Enter(1);
            Game.RollTo(24);
            Assert.True(Game.Shown("TravelBody"));
            Assert.True(Commands.Click("EventOK"));

            // The two taps target named board objects. The flight is expected to end on square 5,
            // which means going past square 0 on the 32-square loop that RollTo's modulo assumes.
            Assert.True(Commands.Tap("4_24"));
            Assert.True(Commands.Tap("1_05"));
            Game.Until(() => Game.Me.CurrentNode.NodeIndex == 5 && Game.Board_Scene.Window_Quiz.gameObject.activeSelf);
            // The expected 530,000 is 500,000 + 30,000, which the test expects once the player
            // arrives at square 5 past start.
            Assert.Equal(530000, Game.Me.CurrentMoney);
        }

        [Fact]
        public void Savings_DepositsIntoThePot()
        {
            Game.Start();
            Game.Enter(1);
            Game.RollTo(16);

            // Square 16 is expected to move 10,000 from Me into the board's savings pot. The info
            // text shows the pot as a plain number without separators.
            Assert.Equal(10000, Game.Board.Setting._current_save_money);
            Assert.Equal(490000, Game.Me.CurrentMoney);
            Assert.Equal("쌓인 금액 : 10000만원", Game.Text("SavingInfo"));
        }

        [Fact]
        public void Result_AfterThirtyTurnsShowsTheWinAndSendsTheStars()
        {
            Game.Start("http://localhost/?uuid=result1");
            // Play and Settle first finish the login for uuid result1, and only then is the stage
            // chosen by hand.
            Assert.True(Commands.Click("Play"));
            Game.Settle();
            Assert.True(Commands.Click("StageSelect"));
            Assert.True(Commands.Click("Stage1"));
            Game.RollTo(2);
            // The turn counter is set to 30 before the answer, and closing the estate window is
            // then expected to bring up the result window.
            Game.Board._turn = 30;
            Game.Answer(true);
            Assert.True(Commands.Click("EstateClose"));
            Game.Until(() => Game.Shown("Window_Result"));
            Game.Settle();

            Assert.True(Game.Shown("Win"));
            Assert.Equal("500,000", Game.Text("Gold"));
            // The one right answer is expected as a count of 1, next to the untouched 500,000
            // gold, since nothing was bought.
            Assert.Equal("1", Game.Text("Correct"));
            Assert.True(Game.Shown("Star3"));
            // The second Settle lets the stage-clear and save requests reach the server.
            Assert.Contains("game/stage/clear result1", Game.Server.Received);
            Assert.Contains("game/prog/detail/save result1", Game.Server.Received);
        }

        [Fact]
        public void PauseAndRestart_StopTimeAndRebuildTheBoard()
        {
            Game.Start();
            Game.Enter(1);
            Assert.True(Commands.Click("Pause"));
            // Pause sets the time scale to 0, and the pause menu's Reset button sets it back to 1.
            Assert.Equal(0, Time.timeScale);
            Assert.True(Commands.Click("Reset"));
            Assert.Equal(1, Time.timeScale);

            var board = Game.Board;
            // ChangeState forces the result state, so the Restart and ResultClose buttons can be
            // clicked without playing a whole match.
            board.ChangeState(FbBoardGame.eBoardGameState.Result);
            Assert.True(Commands.Click("Restart"));
            // Restart is expected to replace the board object, not reuse it.
            Assert.NotSame(board, Game.Board);
            Game.Board.ChangeState(FbBoardGame.eBoardGameState.Result);
            Assert.True(Commands.Click("ResultClose"));
            Assert.True(FbRoot.Instance.Scene_Lobby.gameObject.activeSelf);
            // Closing the result returns to the lobby and clears the stage back to 0.
            Assert.Equal(0, FbNetDataCenter.Stage);
        }

        [Fact]
        public void Inventory_OneSlotAnItemAndTheSelectionToggles()
        {
            Game.Start();
            Game.Enter(1);
            var window = Game.Board_Scene.Window_BoardGame;

            // The second add and the second remove of the same item are expected to fail.
            Assert.True(window.AddItem(eItemType.Hipath));
            Assert.False(window.AddItem(eItemType.Hipath));
            Assert.True(window.RemoveItem(eItemType.Hipath));
            Assert.False(window.RemoveItem(eItemType.Hipath));
            // Clicking Slot1 twice selects and then clears the static
            // FbListItem_InventorySlot.Selected. Game.Start resets it, so no test sees another
            // test's selection.
            Assert.True(Commands.Click("Slot1"));
            Assert.NotNull(FbListItem_InventorySlot.Selected);
            Assert.True(Commands.Click("Slot1"));
            Assert.Null(FbListItem_InventorySlot.Selected);
        }

        [Fact]
        public void MessageBox_ShowsTheTextAndOkCallsBack()
        {
            Game.Start();
            var pressed = new System.Collections.Generic.List<Zensator.eMessageBoxButton>();
            // The callback is the list's Add method, so each button press is recorded in order.
            Game.Board_Scene.ShowMessageBox(Zensator.eMessageBoxType.None, "hello", pressed.Add);

            Assert.Equal("hello", Game.Text("MessageText"));
            Assert.True(Commands.Click("OK"));
            // OK is expected to call back exactly once, with OK, and to hide the box.
            Assert.Equal(new[] { Zensator.eMessageBoxButton.OK }, pressed);
            Assert.False(Game.Shown("MessageBox"));
            // The error message reuses the same MessageText, and CloseMessageBox hides the box
            // without any button press.
            Game.Board_Scene.ShowErrorMessage("error");
            Assert.Equal("error", Game.Text("MessageText"));
            Game.Board_Scene.CloseMessageBox();
            Assert.False(Game.Shown("MessageBox"));
        }

        [Fact]
        public void GameSpeed_PauseStopsTimeAndResumesAtTheLastSpeed()
        {
            Game.Start();
            // Pausing at speed 2 and resuming is expected to give back 2, not 1.
            Game.Board_Scene.SetTimeScale(2);
            Game.Board_Scene.Pause(true);

            Assert.Equal(0, Time.timeScale);
            Game.Board_Scene.Pause(false);
            Assert.Equal(2, Time.timeScale);
        }

        [Fact]
        public void Camera_DragOrbitsExceptOverUiAndResetRestores()
        {
            Game.Start();
            Game.Enter(1);
            var camera = FbRoot.Instance.GameSetting._camera.transform;
            // The start rotation is taken once the Dice button shows, after the board is in place.
            Game.Until(() => Game.Shown("Dice"));
            var start = camera.rotation;

            Commands.Drag(640, 360, 700, 360);
            Assert.Equal(start, camera.rotation);
            Commands.Drag(100, 100, 300, 100);
            Assert.NotEqual(start, camera.rotation);
            // Reset with the board's node root is expected to give back the exact start rotation.
            FbRoot.Instance.GameSetting._camera.Reset(Game.Board.Setting.BoardNodeRoot);
            Assert.Equal(start, camera.rotation);
        }

        [Fact]
        public void Background_QuadPlacedScaledAndDrifting()
        {
            Game.Start();
            var background = Camera.main.GetComponent<ZALRELIO.Background2D>();
            var quad = background.BackgroundObject.transform;
            var material = quad.GetComponent<MeshRenderer>().sharedMaterial;

            Assert.Equal("Background_0", quad.name);
            Assert.Same(Camera.main.transform, quad.parent);
            // The quad sits at the far clip plane, compared to 3 decimals. Its height is 16 and
            // its width 16 times the aspect, so it keeps the screen's proportions, for example 16
            // × 1.78 ≈ 28.4 at 16:9.
            Assert.Equal(Camera.main.farClipPlane, quad.localPosition.z, 3);
            Assert.Equal(16, quad.localScale.y, 3);
            Assert.Equal(16 * Camera.main.aspect, quad.localScale.x, 3);
            Assert.Equal(0.5f, material.GetFloat("_IntensityGradient"));
            Assert.Equal(2, material.GetFloat("_CountColors"));
            Assert.Equal(Color.white, material.GetColor("_GradientColor1"));

            background.CircleMove = true;
            background.RadiusX = 1;
            background.SpeedCircleMove = 1;
            // With radius 1 and speed 1, one second of circling is expected to move the quad off x
            // = 0.
            Engine.Run(1);
            Assert.NotEqual(0, quad.localPosition.x, 3);

            // Reset with the quad gone makes a new one.
            Object.DestroyImmediate(quad.gameObject);
            // Reset runs on a worker task limited to 10 seconds, so a hang fails the test instead
            // of blocking it.
            Assert.True(Task.Run(background.Reset).Wait(10000));
            Assert.True(background.BackgroundObject != null);
        }

        [Fact]
        public void Effects_BannersRisingMoneyPanelsGizmosAndSounds()
        {
            Game.Start();
            Game.Enter(1);
            // Waiting for MyTurn to show and then for TurnUI to hide lets the turn banner finish
            // before the money effect is checked.
            Game.Until(() => Game.Shown("MyTurn"));
            Game.Until(() => !Game.Shown("TurnUI"));

            Game.Me.AddMoney(1000);
            // The newest object whose name starts with EffectText is taken as the one AddMoney
            // made.
            var rising = Engine.AllObjects.Last(go => go.name.StartsWith("EffectText"));
            Assert.Equal("+1,000", rising.GetComponent<UnityEngine.UI.Text>().text);
            float y = rising.transform.localPosition.y;
            Engine.Run(1);
            Assert.True(rising.transform.localPosition.y > y);
            Engine.Run(1.5f);
            // The rising text is expected to be destroyed within 2.5 seconds of appearing.
            Assert.True(rising == null);
            Assert.Contains("[Sound] Coin", Game.Log);

            Assert.True(Commands.Click("Pause"));
            Assert.True(Game.Shown("PauseDim"));
            Assert.Contains("[Sound] Button", Game.Log);

            // TestLine gets four new transforms, with the third moved to (1, 1, 1). One DrawGizmos
            // pass is expected to record four red lines in Gizmos.Lines.
            var line = new GameObject("Line").AddComponent<TestLine>();
            line.Lines = Enumerable.Range(0, 4).Select(i => new GameObject("P" + i).transform).ToArray();
            line.Lines[2].position = Vector3.one;
            Engine.DrawGizmos();
            Assert.Equal(4, Gizmos.Lines.Count(l => l.color == Color.red));
        }
    }
}
