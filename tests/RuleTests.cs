/*
 * Drives whole games through the Host helpers and checks the board rules by their effect on money,
 * nodes, windows and turn order. Most tests call Play for a fresh game, then force rolls or call
 * node actions directly and assert what follows. Commands.Click and Tap return whether the named
 * control could be used, so a false result shows that a control was refused. Several tests call
 * Play a second time to start again from the opening balances.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator.DreamBoardGame;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths the game rests on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Starts the game, enters with 1 and blocks until the dice control is shown, so each test
        /// begins once a roll can be made.
        /// </summary>
        private static void Play()
        {
            Game.Start();
            Game.Enter(1);
            Game.Until(() => Game.Shown("Dice"));
        }

        [Fact]
        public void Lobby_GuestWithAStageInTheAddressEntersItDirectly()
        {
            // The stage in the query string turns Play into a guest login that goes straight to
            // stage 3. The request count is taken before the click and compared after Settle,
            // which shows that entering sent nothing to the server.
            Game.Start("http://localhost/?stage=3");
            int sent = Game.Server.Received.Count;
            Assert.True(Commands.Click("Play"));

            Assert.True(NetworkManager.isGuestLogin);
            Assert.Equal(3, Game.Board.Stage);
            Game.Settle();
            Assert.Equal(sent, Game.Server.Received.Count);
        }

        [Fact]
        public void Salary_OnPassingStartOnFootButNotOnAFlightAhead()
        {
            Play();
            // A roll of 33 ends on node 1 after passing start on foot, so the balance is 500,000
            // plus one 30,000 salary.
            Game.Roll(33);
            Game.Until(() => Game.Me.CurrentNode.NodeIndex == 1 && Game.WindowOpen());
            Assert.Equal(530000, Game.Me.CurrentMoney);

            Play();
            // In the second game, node 24 raises an event; its OK lets the player tap node 26 as
            // the flight target, and that flight ahead pays no salary, so money stays at 500,000.
            Game.RollTo(24);
            Assert.True(Commands.Click("EventOK"));
            Assert.True(Commands.Tap("4_26"));
            Game.Until(() => Game.Me.CurrentNode.NodeIndex == 26 && Game.WindowOpen());
            Assert.Equal(500000, Game.Me.CurrentMoney);
        }

        [Fact]
        public void Double_GivesTheSamePlayerAnotherRoll()
        {
            Play();
            // A double of 2 lands on a quiz. After a wrong answer and closing the estate window,
            // the double notice shows and the dice come back to the same player.
            Game.Roll(2, true);
            Game.Until(() => Game.Board_Scene.Window_Quiz.gameObject.activeSelf);
            Game.Answer(false);
            Assert.True(Commands.Click("EstateClose"));

            Game.Until(() => Game.Shown("Double"));
            Game.Until(() => Game.Shown("Dice"));
            Assert.Same(Game.Me, Game.Board.CurrentPlayer);
        }

        [Fact]
        public void Rent_GrowsWithBuildingsAndHalvesAfterARightAnswer()
        {
            Play();
            // Node 1 is handed to the other player with the villa and building already up, so the
            // rent reflects both.
            var node = (FbBoardNode_Estate)Game.Board.GetNode(1);
            node.Owner = Game.Other;
            node._build_villa = node._build_building = true;
            Game.RollTo(1);
            Game.Answer(true);

            // After the right answer the shown rent is 7,500, which moves from one player's
            // 500,000 to the other's.
            Assert.Equal("7,500", Game.Text("PayPrice"));
            Assert.True(Commands.Click("Pay"));
            Assert.Equal(492500, Game.Me.CurrentMoney);
            Assert.Equal(507500, Game.Other.CurrentMoney);
        }

        [Fact]
        public void OtherPlayers_PayTheOwnerGoOutOrBuildByThemselves()
        {
            Play();
            var players = Game.Board.Players;
            var node = (FbBoardNode_Estate)Game.Board.GetNode(1);
            node.Owner = players[3];
            // Leaving the other player with little money lets the automatic turns that follow put
            // them out of the game.
            Game.Other.PayMoney(496000);
            Game.RollTo(1);
            Game.Answer(false);
            Assert.True(Commands.Click("Pay"));

            // The first one out takes the last place's sprite.
            Game.Until(() => Game.Other.IsGameOver);
            Assert.Equal("Rank4", Engine.AllObjects.First(go => go.name == "P2Rank").GetComponent<Image>().sprite.name);
            // The remaining automatic turns are waited on until node 1 has a villa, and only then
            // are the two balances checked.
            Game.Until(() => node._build_villa);
            Assert.Equal(495000, players[2].CurrentMoney);
            Assert.Equal(490000, players[3].CurrentMoney);
        }

        [Fact]
        public void Build_GoesVillaBuildingHotelAndNeedsTheMoney()
        {
            Play();
            // Buying node 1 and then paying 470,000 leaves too little for a villa, so Build is
            // refused.
            var node = (FbBoardNode_Estate)Game.RollTo(1);
            Game.Answer(false);
            Assert.True(Commands.Click("Buy"));
            Game.Me.PayMoney(470000);

            node.PlayAction(Game.Me);
            Assert.False(Commands.Click("Build"));
            Assert.True(Commands.Click("EstateClose"));
            // With 60,000 more, each PlayAction offers the next level in order (villa, building,
            // hotel), and the build icon names that level before each click.
            Game.Me.AddMoney(60000);
            var icons = new[] { "Villa", "Building", "Hotel" };
            for (int i = 0; i < 3; i++)
            {
                node.PlayAction(Game.Me);
                Assert.Equal(icons[i], Game.Board_Scene.Window_RealEstate.Setting._build_img.sprite.name);
                Assert.True(Commands.Click("Build"));
                // After build i the first i+1 flags are set; for example, i = 1 gives true, true,
                // false.
                Assert.Equal(new[] { i >= 0, i >= 1, i >= 2 }, new[] { node._build_villa, node._build_building, node._build_hotel });
            }

            // A visit after the hotel shows the complete panel with no build panel, 10,000 is
            // left, and the player's house count reads 3.
            node.PlayAction(Game.Me);
            Assert.True(Game.Shown("CompletePanel"));
            Assert.False(Game.Shown("BuildPanel"));
            Assert.Equal(10000, Game.Me.CurrentMoney);
            Assert.Equal("3", Game.Text("P1House"));
        }

        [Fact]
        public void Chance_EachCardsEffect()
        {
            Play();
            var chance = (FbBoardNode_Chance)Game.Board.GetNode(4);
            var me = Game.Me;
            var setting = Game.Board.Setting;
            // The balances are cumulative: card 0 takes 10,000, card 1 adds 20,000, card 2 adds
            // 10,000, card 3 takes 10,000 and card 4 adds 10,000.
            int[] money = { 490000, 510000, 520000, 510000, 520000 };
            for (int card = 0; card < 5; card++)
            {
                chance.PlayChance(me, card);
                Assert.Equal(money[card], me.CurrentMoney);
            }
            // After the five cards every other player is 10,000 up and the savings pot is still
            // empty.
            Assert.All(Game.Board.Players.Skip(1), p => Assert.Equal(510000, p.CurrentMoney));
            Assert.Equal(0, setting._current_save_money);
            Assert.False(me.CheckHipath());
            // Card 5 gives the hipath, which is checked both before and after the card.
            chance.PlayChance(me, 5);
            Assert.True(me.CheckHipath());
            // Card 6 raises the salary (30,000) by 10,000, card 7 cuts it by 10,000, never below 0.
            foreach (var (card, salary) in new[] { (6, 40000), (7, 30000) })
            {
                chance.PlayChance(me, card);
                int before = me.CurrentMoney;
                me.GetSalaly();
                Assert.Equal(before + salary, me.CurrentMoney);
            }
            // A cut of 100,000 against a 30,000 salary leaves the next salary paying nothing, so
            // the balance does not move.
            int unchanged = me.CurrentMoney;
            me.CutSalaly(100000);
            me.GetSalaly();
            Assert.Equal(unchanged, me.CurrentMoney);

            // Another player's card applies at once, with no window: with this seed the card is 1.
            UnityEngine.Random.InitState(1);
            chance.PlayAction(Game.Other);
            Assert.False(Game.Board_Scene.Window_Chance.gameObject.activeSelf);
            Assert.Equal(530000, Game.Other.CurrentMoney);
        }

        [Fact]
        public void Savings_PotPaysOutAtTheThreshold()
        {
            Play();
            // Each visit to node 16 moves 10,000 into the pot, so three visits leave 30,000 in the
            // pot and 470,000 with the player.
            var saving = Game.Board.GetNode(16);
            for (int visit = 0; visit < 3; visit++)
            {
                saving.PlayAction(Game.Me);
            }
            Assert.Equal(30000, Game.Board.Setting._current_save_money);
            Assert.Equal(470000, Game.Me.CurrentMoney);

            // The fourth visit pays the pot out, brings the player back to 500,000 and resets both
            // the amount and the count.
            saving.PlayAction(Game.Me);
            Assert.Equal(500000, Game.Me.CurrentMoney);
            Assert.Equal(0, Game.Board.Setting._current_save_money);
            Assert.Equal(0, Game.Board.Setting._current_save_count);
            Assert.Equal("쌓인 금액 : 30000만원", Game.Text("ReceptInfo"));
        }

        [Fact]
        public void Vacation_WithoutADoubleThePlayerWaits()
        {
            Play();
            // A double lands there; the vacation roll is no double, so no double notice follows.
            Game.Roll(8, true);
            Game.Until(() => Game.Shown("VacationInfo"));
            // Clearing the debug double and seeding with 0 fixes the dice for the vacation roll.
            Game.Board.DiceManager._debug_double = false;
            UnityEngine.Random.InitState(0);
            Assert.True(Commands.Click("VacationOK"));
            Game.Until(() => Game.Board.CurrentPlayer != Game.Me);
            // One more frame gives a double notice the chance to appear if one had been queued.
            Engine.Step();
            Assert.False(Game.Shown("Double"));
            Assert.Equal(3, Game.Me._turn_lock);

            // Up to 120 waits cover the other players' turns, until the player is back on node 8
            // with the remaining-turn text.
            Game.Until(() => Game.Shown("VacationInfo"), 120);
            Assert.Equal("남은 턴 2/3", Game.Text("VacationInfo"));
            Assert.Equal(8, Game.Me.CurrentNode.NodeIndex);
        }

        [Fact]
        public void GameEnd_ThirtyTurnsTheLocalPlayerOutOrThreeOut()
        {
            Play();
            var board = Game.Board;
            // A fresh game is not over. Reaching turn 30 ends it, and so does having three other
            // players out, while two out does not.
            Assert.False(board.CheckGameEnd());
            board._turn = 30;
            Assert.True(board.CheckGameEnd());
            board._turn = 0;
            board.Players[1].GameOver();
            board.Players[2].GameOver();
            Assert.False(board.CheckGameEnd());
            board.Players[3].GameOver();
            Assert.True(board.CheckGameEnd());

            Play();
            // In a new game, the local player going out alone also ends it.
            Game.Me.GameOver();
            Assert.True(Game.Board.CheckGameEnd());
        }

        [Fact]
        public void Result_WinNeedsTheMostMoneyAndStarsFollowTheRank()
        {
            Play();
            var result = Game.Board_Scene.Window_Result;
            // With the other player 1,000 ahead the result is a loss, and two of the three stars
            // are lit.
            Game.Other.AddMoney(1000);
            result.Open();
            Assert.True(Game.Shown("Lose"));
            Assert.Equal(new[] { true, true, false }, result.Setting._stars.Select(s => s.activeSelf));

            // Even holding the most money, a player who is out still loses.
            Game.Me.AddMoney(2000);
            Game.Me.GameOver();
            result.Open();
            Assert.True(Game.Shown("Lose"));
            Assert.Equal(1, StarDataManager.CheckStarCount(3));
        }

        [Fact]
        public void Inventory_RefusesAnItemWhenTheSlotsAreFull()
        {
            Play();
            var window = Game.Board_Scene.Window_BoardGame;
            // Three items fill the slots, a fourth is refused, and it is accepted once a slot is
            // freed.
            Assert.True(window.AddItem(eItemType.Hipath));
            Assert.True(window.AddItem((eItemType)2));
            Assert.True(window.AddItem((eItemType)3));
            Assert.False(window.AddItem((eItemType)4));
            Assert.True(window.RemoveItem((eItemType)2));
            Assert.True(window.AddItem((eItemType)4));
        }
    }
}
