/*
 * Runs one match of the board game as a small state machine. Init loads the stage's estate table
 * into the board nodes, collects the players, and enters Ready, which resets players and camera
 * and then switches to IngameProcess. That coroutine cycles through the players: it handles
 * vacation locks, rolls the dice (again after a double), moves the player and runs the landed
 * node's action, then re-ranks players by money. Before the next roll it waits until every popup
 * window is closed. Popups are separate components that this loop only polls by active state, so
 * each must deactivate its GameObject for play to continue. The own player's roll waits for a
 * RollDice command from SetPlayerCommand, and when CheckGameEnd holds, the Result state opens the
 * result window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbBoardGame : FbBaseObject
    {
        /// <summary>
        /// Inspector-set references and values for the board. Stage here feeds the Stage property,
        /// while initializeNodes picks its estate table by FbNetDataCenter.Stage instead.
        /// </summary>
        [Serializable]
        public class NSetting
        {
            // Node 
            public Transform BoardNodeRoot;
            // Player
            public Transform PlayerRoot;
            public FbDiceManager DiceManager;

            public int Stage = 1;
            public int Salary = 30000;
            // 적금
            public int _save_count;
            public int _save_money;
            [HideInInspector]
            public int _current_save_count;
            [HideInInspector]
            public int _current_save_money;
        }

        /// <summary>
        /// States handled by ChangeState; Max and None start nothing there.
        /// </summary>
        public enum eBoardGameState
        {
            Ready = 0,
            IngameProcess,
            Result,

            Max,
            None,
        }

        public int Stage
        {
            get
            {
                return Setting.Stage;
            }
        }

        public FbDiceManager DiceManager
        {
            get
            {
                return Setting.DiceManager;
            }
        }

        public int PlayerCount
        {
            get
            {
                return _players.Count;
            }
        }

        /// <summary>
        /// Indexes _players by _currentPlayerIndex, which NextUser keeps within 0..PlayerCount-1;
        /// reading it before initializePlayers fills the list throws.
        /// </summary>
        public FbPlayer CurrentPlayer
        {
            get
            {
                return _players[_currentPlayerIndex];
            }
        }

        /// <summary>
        /// Nothing in this class assigns _myPlayerIndex, so this is the first FbPlayer found under
        /// PlayerRoot.
        /// </summary>
        public FbPlayer MyPlayer
        {
            get
            {
                return _players[_myPlayerIndex];
            }
        }

        public ePlayerCommand PlayerCommand
        {
            get
            {
                return _playerCommand;
            }
        }

        public List<FbPlayer> Players
        {
            get
            {
                return _players;
            }
        }

        /// <summary>
        /// Counts players flagged IsGameOver; CheckGameEnd ends the match once this reaches 3.
        /// </summary>
        public int GameOverPlayerCount
        {
            get
            {
                return _players.Count(s => s.IsGameOver);
            }
        }

        public NSetting Setting = new NSetting();

        private eBoardGameState _gameState;
        private List<FbPlayer> _players = new List<FbPlayer>();
        private FbBoardNode[] _nodes;
        private FbDataInfo_Estate[] _database_estates;
        private int _currentPlayerIndex;
        private int _myPlayerIndex;
        private ePlayerCommand _playerCommand;
        /// <summary>
        /// Public so FbWindow_Quiz can add one per correct answer; coroutine_ready clears it and
        /// FbWindow_Result displays it.
        /// </summary>
        [HideInInspector]
        public int _correct_count = 0;
        /// <summary>
        /// Counts only the own player's turns, including vacation turns, and CheckGameEnd stops the
        /// match at 30.
        /// </summary>
        [HideInInspector]
        public int _turn = 0;
        private Vector3 _origin_camera_pos;
        private Vector3 _origin_camera_rot;
        private float _origin_camera_size;
        private bool _camera_zoom;
        
        /// <summary>
        /// Init
        /// </summary>
        public void Init()
        {
            JSoundManager.Instance.PlayBGM("Game", true);

            // Nodes are set up before players, and both before the Ready state, whose coroutine
            // calls Init on every player.
            initializeNodes();
            initializePlayers();

            // 게임 시작
            ChangeState(eBoardGameState.Ready);
        }

        /// <summary>
        /// Change State
        /// </summary>
        public void ChangeState(eBoardGameState state)
        {
            // Stopping every coroutine on this object first, nested ones such as
            // coroutine_DiceRolling included, keeps a single state coroutine alive; a state
            // coroutine that calls ChangeState itself ends at its next yield.
            StopAllCoroutines();

            _gameState = state;

            switch (_gameState)
            {
                case eBoardGameState.Ready:
                    StartCoroutine(coroutine_ready());
                    break;

                case eBoardGameState.IngameProcess:
                    StartCoroutine(coroutine_ingameProcess());
                    break;

                // Result starts no coroutine, so the turn loop stays stopped and
                // FbWindow_Result.Open works out the outcome.
                case eBoardGameState.Result:
                    Scene_BoardGame.Window_Result.Open();
                    break;
            }
        }

        /// <summary>
        /// Ready
        /// </summary>
        private IEnumerator coroutine_ready()
        {
            // Resets each player, unpauses the scene, hides the dice button and any open result
            // window, then hands over to IngameProcess without waiting a frame.
            Players.ForEach(p => p.Init());
            Scene_BoardGame.Pause(false);

            Window_BoardGame.BaseSetting._btn_dice.SetActive(false);
            Scene_BoardGame.Window_Result.gameObject.SetActive(false);

            _correct_count = 0;
            
            Root.GameSetting._camera.Reset(Setting.BoardNodeRoot.transform);

            ChangeState(eBoardGameState.IngameProcess);
            yield return null;
        }

        /// <summary>
        /// IngameProcess
        /// </summary>
        private IEnumerator coroutine_ingameProcess()
        {
            yield return new WaitForSeconds(1f);

            // Carries whether the last roll was a double into the next pass of the do-while, so
            // the double notice shows before that extra roll.
            bool Double = false;
            while (true)
            {
                #region Gameover Check
                // Checked at the top of every pass, so no player starts a turn once an ending
                // condition holds.
                if(CheckGameEnd())
                {
                    ChangeState(eBoardGameState.Result);
                    break;
                }
                #endregion

                #region Turn State
                // A game-over current player skips this whole block but still falls through to
                // NextTurn.
                if (!CurrentPlayer.IsGameOver)
                {
                    foreach(var player in Players)
                    {
                        // Highlights only the current player's piece and turn UI.
                        player.ChangeMat(player == CurrentPlayer);
                        player.SetTurnUI(player == CurrentPlayer);
                    }

                    #region Turn notice
                    if (CurrentPlayer.IsMyPlayer)
                    {
                        // Counted before the vacation check, so turns spent on vacation also move
                        // the 30-turn limit closer.
                        _turn++;
                        Window_BoardGame.BaseSetting.Turn.text = $"{_turn}턴";
                        FbTurnUI.Instance.ActiveMyTurn();
                    }
                    else
                    {
                        FbTurnUI.Instance.ActiveOtherTurn();
                    }
                    #endregion

                    // The lock is decremented before it is tested, so a lock of 3 gives two
                    // vacation turns (3 to 2, 2 to 1) and the third visit (1 to 0) is a normal
                    // turn; each vacation turn still gets one escape roll below.
                    if (CurrentPlayer._turn_lock != 0)
                        CurrentPlayer._turn_lock--;

                    #region TurnSkip Logic
                    if (CurrentPlayer._turn_lock > 0)
                    {
                        if(CurrentPlayer.IsMyPlayer)
                        {
                            // Only the own player sees the vacation window; for other players the
                            // wait below passes at once because the window is not opened here.
                            Window_Vacation.Open(CurrentPlayer._turn_lock);
                        }
                        while(Window_Vacation.gameObject.activeSelf)
                        {
                            yield return null;
                        }
                        // The dice button stays hidden on this path, so its handler is called
                        // directly; coroutine_DiceRolling then waits for the roll command on the
                        // own player's turn.
                        Window_BoardGame.OnClick_RollDice();
                        yield return coroutine_DiceRolling();

                        // A double clears the lock and lets the player go on into the normal turn
                        // below, which rolls again; any other result ends the turn.
                        if(DiceManager.IsDouble)
                            CurrentPlayer._turn_lock = 0;
                        else
                        {
                            NextTurn();
                            yield return null;
                            // continue skips the NextTurn call at the end of the loop body, since
                            // it has already run.
                            continue;
                        }
                    }
                    #endregion

                    #region Board Game Logic
                    // Each pass is one roll, move and node-action cycle; the closing condition
                    // reads DiceManager.IsDouble after the node action, so a double repeats the
                    // cycle.
                    do
                    {
                        #region Double
                        if (Double)
                        {
                            FbTurnUI.Instance.ActiveDouble();
                            Double = false;
                        }
                        #endregion

                        #region Player Set Dice Roll Button
                        // Only the own player gets the dice button; other players roll without
                        // waiting for input.
                        if (CurrentPlayer.IsMyPlayer)
                        {
                            Window_BoardGame.BaseSetting._btn_dice.SetActive(true);
                        }
                        #endregion

                        #region DiceRoll
                        // 주사위 굴림
                        yield return coroutine_DiceRolling();
                        // 더블 판정
                        Double = DiceManager.IsDouble;
                        #endregion

                        // 플레이어 주사위 버튼 비활성화
                        Window_BoardGame.BaseSetting._btn_dice.SetActive(false);

                        // 이동
                        yield return coroutine_PlayerMovement();

                        // 도착 했을때 이벤트 처리
                        yield return coroutine_NodeAction();

                        // 순위 정리
                        FbPlayer[] ranking = Players.Where(w => !w.IsGameOver).OrderByDescending(o => o.CurrentMoney).ToArray();
                        // Ranks are zero-based among players not game over, richest first, e.g.
                        // money 500, 900, 700 gives ranks 2, 0, 1.
                        for (int i = 0; i < ranking.Length; i++)
                            ranking[i].SetCurrentRank(i);

                        yield return new WaitForSeconds(1f);

                        // Window 팝업 체크
                        while (Window_RealEstate.gameObject.activeSelf || Window_Quiz.gameObject.activeSelf
                            || Window_Event.gameObject.activeSelf || Window_Chance.gameObject.activeSelf)
                        {
                            // Polls each frame until every popup the node action opened is closed,
                            // so the next roll never overlaps a window.
                            yield return null;
                        }

                        // 더블이 true 일 경우 1회 더 루프
                    } while (DiceManager.IsDouble);
                    // A vacation roll may end the loop after a double; no notice carries over.
                    Double = false;
                    #endregion
                }
                #endregion

                #region Next Turn
                // 다음턴으로 넘어감
                NextTurn();
                #endregion

                yield return null;
            }
        }

        /// <summary>
        /// 게임 결과
        /// </summary>
        public IEnumerator coroutine_GameResult()
        {
            yield return new WaitForSeconds(1f);
            yield return null;
        }

        /// <summary>
        /// 다음턴
        /// </summary>
        public void NextTurn()
        {
            Debug.Log("[BoardGame] NextTurn");
            NextUser();
        }

        /// <summary>
        /// 다음 유저
        /// </summary>
        public void NextUser()
        {
            // 유저에게 턴을 넘김
            _currentPlayerIndex++;
            // Wraps to the first player, e.g. with 4 players index 3 becomes 0; a bankrupt player
            // at the new index is skipped by recursing to the next one.
            _currentPlayerIndex %= PlayerCount;

            // 다음 유저가 파산 상태인 경우 다시 NextUser 처리
            if (CurrentPlayer.IsBankrupt)
            {
                NextUser();
            }
        }

        /// <summary>
        /// 엔딩
        /// </summary>
        public bool CheckGameEnd()
        {
            // 플레이어가 모두 파산
            // 내 플레이어 골인
            // 30턴 까지 진행
            if(GameOverPlayerCount >= 3
                || _players.FirstOrDefault(f => f.IsMyPlayer).IsGameOver
                || _turn >= 30)
            {
                // The match ends when at least three players are game over, when the own player is
                // game over, or once _turn reaches 30; because the check runs at the top of the
                // loop, the own player's thirtieth turn is played and the match ends right after
                // it.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 주사위 굴림
        /// </summary>
        public IEnumerator coroutine_DiceRolling()
        {
            #region General Player
            if (CurrentPlayer.IsMyPlayer)
            {
                // The own player's roll waits for SetPlayerCommand(RollDice); the command is reset
                // to None right after, so each roll needs a fresh command.
                while(_playerCommand != ePlayerCommand.RollDice)
                {
                    yield return null;
                }

                _playerCommand = ePlayerCommand.None;
            }
            #endregion

            #region Dice Rolling
            // 주사위 굴림
            DiceManager.RollDices();

            // 주사위 굴림 끝 대기
            while (true)
            {
                // Polls once per frame until the dice settle; coroutine_PlayerMovement reads
                // DiceValue only after this returns.
                if (DiceManager.IsDiceFinish)
                {
                    Debug.Log("[DiceRolling]" + DiceManager.DiceValue);
                    break;
                }

                yield return null;
            }
            #endregion
        }

        /// <summary>
        /// 플레이어 이동
        /// </summary>
        public IEnumerator coroutine_PlayerMovement()
        {
            // Moves the current player by the settled DiceValue and waits for the player's step
            // coroutine to finish.
            yield return CurrentPlayer.coroutine_StepNode(DiceManager.DiceValue);
            yield return null;
        }

        /// <summary>
        /// 도착한 칸의 이벤트 처리
        /// </summary>
        public IEnumerator coroutine_NodeAction()
        {
            // The node's own action runs first and may open a popup; the switch below then waits
            // for the windows that node type uses.
            CurrentPlayer.CurrentNode.PlayAction(CurrentPlayer);

            switch (CurrentPlayer.CurrentNodeType)
            {
                case eBoardNodeType.Estate:
                    // Waits while the quiz or the real-estate window is open; the quiz opens the
                    // real-estate window before hiding itself, so no frame has both closed.
                    while (Window_RealEstate.gameObject.activeSelf || Window_Quiz.gameObject.activeSelf)
                        yield return null;
                    break;

                case eBoardNodeType.Vacation:

                    // After its window closes, landing on Vacation gives an immediate escape roll:
                    // a double clears _turn_lock, otherwise the lock is left as is, and this
                    // roll's IsDouble also decides whether the caller's do-while repeats.
                    while (Window_Vacation.gameObject.activeSelf)
                        yield return null;

                    Window_BoardGame.OnClick_RollDice();

                    // 주사위 굴림
                    yield return coroutine_DiceRolling();

                    // 더블 판정
                    if (DiceManager.IsDouble)
                        CurrentPlayer._turn_lock = 0;
                    break;

                case eBoardNodeType.Travel:
                    // Only the own player picks a travel target; other players stay on the Travel
                    // node.
                    if(CurrentPlayer.IsMyPlayer)
                    {
                        while (Window_Event.gameObject.activeSelf)
                            yield return null;

                        Vector2 pick_pos = Vector2.zero;
                        FbBoardNode findnode = null;
                        while (true)
                        {
                            yield return null;

                            // Input
                            bool isinput = false;
                            // Mouse clicks and single touches both count; a touch in the same
                            // frame replaces the mouse position.
                            if (Input.GetMouseButtonDown(0))
                            {
                                pick_pos = Input.mousePosition;
                                isinput = true;
                            }

                            if (Input.touchCount == 1)
                            {
                                pick_pos = Input.GetTouch(0).position;
                                isinput = true;
                            }

                            if (isinput)
                            {
                                // Ray
                                Ray ray = Camera.main.ScreenPointToRay(pick_pos);
                                // raycast all
                                foreach (var go in Physics.RaycastAll(ray.origin, ray.direction).Select(s => s.collider.gameObject))
                                {
                                    FbBoardNode node = go.GetComponent<FbBoardNode>();
                                    if (node != null && node.NodeType != eBoardNodeType.Travel)
                                    {
                                        findnode = node;
                                        break;
                                    }
                                }
                                // find node
                                if (findnode != null)
                                {
                                    break;
                                }
                            }
                        }

                        int findnodeindex = GetNodeIndex(findnode);
                        // The second argument is true when the target index is below the current
                        // one, i.e. the jump passes the end of the board, e.g. from node 15 to
                        // node 3.
                        yield return CurrentPlayer.JumpToNode(findnodeindex, findnodeindex < GetNodeIndex(CurrentPlayer.CurrentNode));

                        findnode.ThroughAction(CurrentPlayer);
                        findnode.PlayAction(CurrentPlayer);
                    }
                    break;

                case eBoardNodeType.Saving:
                    // Saving waits only for the event window.
                    while (Window_Event.gameObject.activeSelf)
                        yield return null;
                    break;
            }
            yield return null;
        }

        /// <summary>
        /// 줌 연출
        /// </summary>
        public IEnumerator coroutine_ZoomCamera(bool zoomin)
        {
            yield return null;
        }
        #region utility

        /// <summary>
        /// Sets the command polled by coroutine_DiceRolling; any value other than RollDice leaves
        /// that wait running.
        /// </summary>
        public void SetPlayerCommand(ePlayerCommand playerCommand)
        {
            _playerCommand = playerCommand;
        }

        /// <summary>
        /// Loads the estate table for FbNetDataCenter.Stage (1-based, so stage 1 reads entry 0),
        /// then numbers every node under BoardNodeRoot, inactive ones included, in hierarchy order.
        /// </summary>
        public void initializeNodes()
        {
            // DB 정보 가져오기
            _database_estates = FbBase.ConvertFromTextAsset<FbDataInfo_Estate>(FbRoot.Instance.GameSetting._database_board[FbNetDataCenter.Stage - 1]);

            // 전체 노드적용
            int estate_index = 0;
            _nodes = Setting.BoardNodeRoot.GetComponentsInChildren<FbBoardNode>(true);
            for(int i = 0; i < _nodes.Length; i++)
            {
                if (_nodes[i] is FbBoardNode_Estate)
                {
                    // Estate nodes take table rows in board order, e.g. nodes Start, Estate,
                    // Event, Estate get rows 0 and 1; the table needs at least as many rows as
                    // there are estate nodes.
                    _nodes[i].Init(_database_estates[estate_index++]);
                }
                else
                {
                    _nodes[i].Init(null);
                }
                // NodeIndex equals the array position, which GetNodeIndex and GetNextNodeIndex
                // also rely on.
                _nodes[i].NodeIndex = i;
            }
        }

        /// <summary>
        /// 노드 가져오기
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public FbBoardNode GetNode(int index)
        {
            return _nodes[index];
        }

        public int NodeCount
        {
            get
            {
                return _nodes.Length;
            }
        }

        public FbBoardNode[] GetNodes()
        {
            return _nodes;
        }

        /// <summary>
        /// 노드인덱스 가져오기
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public int GetNodeIndex(FbBoardNode node)
        {
            // Linear search by reference; returns -1 for a node not on this board.
            for(int i = 0; i < _nodes.Length; i++)
            {
                if (_nodes[i] == node)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// 노드 위치
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Vector3 GetNodePosition(int index)
        {
            return GetNode(index).Position;
        }

        /// <summary>
        /// 다음 노드 인덱스
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetNextNodeIndex(int index)
        {
            // Steps forward with wrap-around, e.g. with 20 nodes index 19 gives 0.
            index++;
            if (index >= NodeCount)
                index = 0;

            return index;
        }

        /// <summary>
        /// 플레이어 정보 초기화
        /// </summary>
        public void initializePlayers()
        {
            // 플레이어 리스트
            _players = Setting.PlayerRoot.GetComponentsInChildren<FbPlayer>(true).ToList();
            // The list order, taken from PlayerRoot's hierarchy with inactive children included,
            // is the turn order starting at index 0; the player at _myPlayerIndex is then marked
            // as the own player.
            MyPlayer.IsMyPlayer = true;
        }

        #endregion
    }
}
