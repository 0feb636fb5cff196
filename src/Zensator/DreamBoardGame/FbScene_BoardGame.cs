/*
 * Runs one board game at a time for the current stage. Awake collects every FbBoardGame under the
 * prefab root and hides them as templates. Enabling the scene shows the board window and clones
 * the template whose Stage matches FbNetDataCenter.Stage under BoardGameRoot, then initialises the
 * clone; disabling destroys it. The scene also forwards message boxes to the window manager and
 * remembers the time scale so pause can be undone.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbScene_BoardGame : JScene
    {
        /// <summary>
        /// Resolved from FbRoot.Instance on each access, so it needs FbRoot's Awake to have run.
        /// </summary>
        public FbRoot Root {
            get { return FbRoot.Instance; }
        }

        private FbBoardGame[] _boardGamePrefabs;
        private FbBoardGame _boardGame;
        public FbBoardGame CurrentBoardGame {  get { return _boardGame; } }
        /// <summary>
        /// Valid only while a board game exists; before StartBoardGame or after DestroyBoardGame,
        /// CurrentBoardGame is null.
        /// </summary>
        public FbDiceManager DiceManager { get { return CurrentBoardGame.DiceManager; } }
        public GameObject _prefab_marker;  //실제 보드게임 별 위치

        public FbScene_Lobby Scene_Lobby { get { return Root.Scene_Lobby; } }
        public FbScene_BoardGame Scene_BoardGame { get { return this; } }
        public FbWindow_BoardGame Window_BoardGame { get { return Setting.Window_BoardGame; } }
        public FbWindow_RealEstate Window_RealEstate { get { return Setting.Window_RealEstate; } }
        public FbWindow_Quiz Window_Quiz { get { return Setting.Window_Quiz; } }
        public FbWindow_Vacation Window_Vacation { get { return Setting.Window_Vacation; } }
        public FbWindow_Event Window_Event { get { return Setting.Window_Event; } }
        public FbWindow_Chance Window_Chance { get { return Setting.Window_Chance; } }
        public FbWindow_Result Window_Result { get { return Setting.Window_Result; } }

        [Serializable]
        public class NSetting
        {
            public GameObject BoardGamePrefabRoot;
            public Transform BoardGameRoot;
            public FbWindow_BoardGame Window_BoardGame;
            public FbWindow_RealEstate Window_RealEstate;
            public FbWindow_Quiz Window_Quiz;
            public FbWindow_Vacation Window_Vacation;
            public FbWindow_Event Window_Event;
            public FbWindow_Chance Window_Chance;
            public FbWindow_Result Window_Result;
            public Sprite[] RankImgs;
        }

        public NSetting Setting = new NSetting();

        public void Awake()
        {
            // Templates are gathered in Awake, which Unity runs before OnEnable, so
            // FindBoardGamePrefab has them on the first enable.
            initAllBoardGamePrefabs();
            // Window_Quiz reads Setting.Window_Quiz, so Setting must be filled in the inspector
            // before Awake.
            Window_Quiz.Init();
        }
        public override void OnEnable()
        {
            base.OnEnable();

            Setting.Window_BoardGame.gameObject.SetActive(true);
            // Uses the stage that FbRoot.Start stored.
            StartBoardGame(FbNetDataCenter.Stage);
        }
        public override void OnDisable()
        {
            DestroyBoardGame();

            // The null-conditional access skips the call when no window is assigned.
            Setting.Window_BoardGame?.gameObject?.SetActive(false);
            base.OnDisable();
        }

        public void StartBoardGame(int stage)
        {
            // Drops any earlier clone first, so at most one board is referenced; Unity removes the
            // old object at the end of the frame.
            DestroyBoardGame();
            // If no template has this stage, FindBoardGamePrefab returns null and reading
            // .gameObject throws, so every playable stage needs a template.
            var boardGamePrefab = Instantiate(FindBoardGamePrefab(stage).gameObject, Setting.BoardGameRoot);
            // Activated explicitly because the templates were deactivated and Instantiate copies
            // that state.
            boardGamePrefab.SetActive(true);

            _boardGame = boardGamePrefab.GetComponent<FbBoardGame>();
            _boardGame.Init();

            // Resets the remembered speed to normal; Time.timeScale itself is not changed here.
            _time_scale = 1f;
        }

        /// <summary>
        /// Behaves like StartBoardGame(FbNetDataCenter.Stage).
        /// </summary>
        public void ResetBoardGame()
        {
            DestroyBoardGame();
            var boardGamePrefab = Instantiate(FindBoardGamePrefab(FbNetDataCenter.Stage).gameObject, Setting.BoardGameRoot);
            boardGamePrefab.SetActive(true);

            _boardGame = boardGamePrefab.GetComponent<FbBoardGame>();
            _boardGame.Init();

            _time_scale = 1f;
        }

        public void InitNodes()
        {
        }

        public void DestroyBoardGame()
        {
            if (_boardGame != null) { Destroy(_boardGame.gameObject); }
            _boardGame = null;
        }
        public void initAllBoardGamePrefabs()
        {
            // Passing true includes inactive children, so templates that are already hidden are
            // still found.
            _boardGamePrefabs = Setting.BoardGamePrefabRoot.GetComponentsInChildren<FbBoardGame>(true);
            _boardGamePrefabs.ForEach(p => p.gameObject.SetActive(false));
        }
        public FbBoardGame FindBoardGamePrefab(int stage)
        {
            // Returns the first template whose Stage equals stage, or null when none does; with
            // duplicate stages, the one found first wins.
            return _boardGamePrefabs.FirstOrDefault(p => p.Stage == stage);
        }
        public void ShowMessageBox(eMessageBoxType mbtype, string text, Action<eMessageBoxButton> fun_res = null)
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(mbtype, text, fun_res);
        }
        public void CloseMessageBox(eMessageBoxButton btnType = eMessageBoxButton.OK)
        {
            JSingleton<JWindowManager>.Instance.CloseMessageBox(btnType);
        }
        public void ShowErrorMessage(string text, Action<eMessageBoxButton> fun_res = null)
        {
            // Same as ShowMessageBox with eMessageBoxType.None.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.None, text, fun_res);
        }

        /// <summary>
        /// Last speed set through SetTimeScale, restored by Pause(false). For example,
        /// SetTimeScale(2), then Pause(true), then Pause(false) leaves Time.timeScale at 2.
        /// </summary>
        float _time_scale = 1;
        public void Pause(bool pause)
        {
            if (pause)
            {
                // Time.timeScale is global, so this freezes scaled time for the whole app, not
                // just this scene.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = _time_scale;
            }
        }
        public void SetTimeScale(float scale)
        {
            Time.timeScale = scale;
            _time_scale = scale;
        }
     
    }
}
