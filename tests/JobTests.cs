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
    }
}
