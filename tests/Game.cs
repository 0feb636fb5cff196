using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator.DreamBoardGame;
using Zensator.Network;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does (its scene, its frame loop, its typed commands) and reads
    /// what the game shows.
    /// </summary>
    public static class Game
    {
        private static GameServer.Server _server;
        private static int _port;
        private static readonly List<string> _log = new List<string>();

        static Game()
        {
            Application.logMessageReceived += (condition, stackTrace, type) =>
            {
                lock (_log)
                {
                    _log.Add(condition);
                }
            };
        }

        public static GameServer.Server Server
        {
            get
            {
                if (_server == null)
                {
                    _port = FreePort();
                    _server = new GameServer.Server();
                    _server.Start(_port);
                }
                return _server;
            }
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static string[] Log
        {
            get
            {
                lock (_log)
                {
                    return _log.ToArray();
                }
            }
        }

        public static void Start(string url = "http://localhost/")
        {
            Engine.Reset();
            lock (_log)
            {
                _log.Clear();
            }
            FbNetDataCenter.Stage = 0;
            NetworkManager.uuid = null;
            NetworkManager.isLogin = false;
            NetworkManager.isGuestLogin = false;
            FbListItem_InventorySlot.Selected = null;
            UnityEngine.Random.InitState(7);
            Application.absoluteURL = url;
            _ = Server;
            JWebBase.BaseUrl = $"http://127.0.0.1:{_port}/api";
            Scene.Build();
            Engine.Step();
        }

        public static FbScene_BoardGame Board_Scene => FbRoot.Instance.Scene_BoardGame;
        public static FbBoardGame Board => Board_Scene.CurrentBoardGame;
        public static FbPlayer Me => Board.MyPlayer;
        public static FbPlayer Other => Board.Players[1];

        public static void Enter(int stage)
        {
            Assert.True(Commands.Click("Play"));
            Assert.True(Commands.Click("StageSelect"));
            Assert.True(Commands.Click("Stage" + stage));
        }

        public static void Until(Func<bool> done, float seconds = 60)
        {
            Assert.True(Engine.RunUntil(done, seconds));
        }

        /// <summary>
        /// Web answers take real time while frames run as fast as they can: waits for them.
        /// </summary>
        public static void Settle()
        {
            var clock = Stopwatch.StartNew();
            while (Engine.PendingWebRequests > 0 && clock.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(5);
                Engine.Step();
            }
            Engine.Step(3);
        }

        /// <summary>
        /// On the local turn: the dice fall as the game's debug fields say, then the Dice button.
        /// </summary>
        public static void Roll(int value, bool isDouble = false)
        {
            Until(() => Shown("Dice"));
            Board.DiceManager._use_debug_dice = true;
            Board.DiceManager._debug_dice_value = value;
            Board.DiceManager._debug_double = isDouble;
            // With this seed the two dice show 3 and 5: no double unless asked for.
            UnityEngine.Random.InitState(0);
            Assert.True(Commands.Click("Dice"));
        }

        /// <summary>
        /// Rolls from the local player's square to that one and waits until its window opens.
        /// </summary>
        public static FbBoardNode RollTo(int index)
        {
            Roll((index - Me.CurrentNode.NodeIndex + 32) % 32);
            Until(() => Me.CurrentNode.NodeIndex == index && WindowOpen());
            return Board.GetNode(index);
        }

        public static bool WindowOpen()
        {
            var s = Board_Scene;
            return s.Window_Quiz.gameObject.activeSelf || s.Window_RealEstate.gameObject.activeSelf || s.Window_Vacation.gameObject.activeSelf
                || s.Window_Event.gameObject.activeSelf || s.Window_Chance.gameObject.activeSelf;
        }

        public static bool Shown(string name)
        {
            return Engine.AllObjects.Any(go => go.name == name && go.activeInHierarchy);
        }

        public static string Text(string name)
        {
            return Engine.AllObjects.Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<Text>()).Last(t => t != null).text;
        }

        /// <summary>
        /// Picks the right or a wrong option of the quiz on screen, found in the quiz table.
        /// </summary>
        public static void Answer(bool right)
        {
            var shown = Text("Quiz");
            var row = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Quiz.tsv")).Skip(1)
                .Select(l => l.Split('\t')).First(r => r[0].Replace(r[1], "<color=red>" + r[1] + "</color>") == shown);
            bool ox = row[5].Length == 0;
            int count = ox ? 2 : 4;
            int pick = Enumerable.Range(1, count).First(i => row[2].Contains(i.ToString()) == right);
            Assert.True(Commands.Click(ox ? (pick == 1 ? "O" : "X") : "Option" + pick));
            Assert.True(Commands.Click(right ? "Right" : "Wrong"));
            Engine.Step();
        }
    }
}
