using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Zensator.DreamBoardGame;

namespace Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, started as the user starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_ReadsTheStageShowsTheLobbyAndPlaysItsMusic()
        {
            Game.Start("http://localhost/?stage=2");

            Assert.Equal(2, FbNetDataCenter.Stage);
            Assert.True(FbRoot.Instance.Scene_Lobby.gameObject.activeSelf);
            Assert.False(Game.Board_Scene.gameObject.activeSelf);
            Assert.True(Game.Shown("Play"));
            Assert.Contains("[Sound] Lobby", Game.Log);
        }

        [Fact]
        public void MatchSetup_BuildsTheStageBoardAndHud()
        {
            Game.Start();
            Game.Enter(2);

            var board = Game.Board;
            Assert.Equal(2, board.Stage);
            var rows = File.ReadAllLines("Data/Board.tsv").Skip(1).Select(l => l.Split('\t')).ToArray();
            var estates = board.GetNodes().OfType<FbBoardNode_Estate>().ToArray();
            Assert.Equal(rows.Select(r => r[1]), estates.Select(e => e.NodeName));
            Assert.Equal(rows.Select(r => int.Parse(r[4])), estates.Select(e => e.DataInfo.Buy));
            Assert.All(board.Players, p => Assert.Equal(board.GetNode(0).Pos, p.transform.position));
            Assert.Equal("500,000", Game.Text("P1Money"));
            Assert.Equal(new Vector3(0, 20, 0), FbRoot.Instance.GameSetting._camera.transform.position);
            Game.Until(() => Game.Text("Timer") == "0:02");
        }

        [Fact]
        public void TurnLoop_RollsMovesAndHandsTheTurnOn()
        {
            Game.Start();
            Game.Enter(1);
            Game.RollTo(3);

            Assert.All(Game.Board.DiceManager.GetComponentsInChildren<FbDice>(), d => Assert.Equal(eDiceState.Finish, d.DiceState));
            Assert.Equal("1턴", Game.Text("Turn"));
            Assert.Contains("[Sound] Jumping", Game.Log);
            Game.Answer(false);
            Assert.True(Commands.Click("EstateClose"));

            // The next player rolls the same debug value by itself and buys the estate.
            Game.Until(() => Game.Board.CurrentPlayer == Game.Other);
            Game.Until(() => Game.Board.GetNode(3).Owner == Game.Other);
        }
    }
}
