/*
 * Acts as the entry point for the game scene. Awake publishes this component as the static
 * Instance, sets the window prefab path and seeds FbNetDataCenter. Start then stores the stage
 * from JUtil.GetStageInUrl and asks the scene manager to load the configured start scene. Other
 * code reaches managers, scenes and settings through Instance, so Instance is null until Awake has
 * run.
 */
using System;
using UnityEngine;
using Zensator.DreamBoardGame;
using Newtonsoft.Json;

namespace Zensator.DreamBoardGame
{
    public class FbRoot : MonoBehaviour
    {
        public static FbRoot Instance;

        #region Manager
        [Serializable]
        public class NManager
        {
            public JSceneManager SceneManager;
            public JSoundManager SoundManager;

            public FbScene_Lobby Scene_Lobby;
            public FbScene_BoardGame Scene_BoardGame;
        }
        public NManager Manager = new NManager();

        /// <summary>
        /// Shortcuts into Manager, so callers reach the scenes without going through the nested
        /// object.
        /// </summary>
        public FbScene_Lobby Scene_Lobby { get { return Manager.Scene_Lobby; } }
        public FbScene_BoardGame Scene_BoardGame { get { return Manager.Scene_BoardGame; } }
        #endregion

        #region GameSetting
        [Serializable]
        public class NGameSetting
        {
            public bool Sound = true;
            public Material AlphaMat;
            public GameObject EffectBuild;
            public int StartStage = 1;

            public float GameSpeed = 1;

            /// <summary>
            /// Scene name passed to the scene manager in Start; changing it changes which scene
            /// loads first.
            /// </summary>
            public string StartScene = "DbScene_Lobby";

            public TextAsset[] _database_quiz;
            public TextAsset[] _database_board;

            public FbEffectLine _prefab_effect;
            public GameObject[] _prefabs_effect;
            public GameObject[] _prefabs_randMark_effect;
            public FbCamera _camera;
        }
        //게임의 데이터
        public NGameSetting GameSetting = new NGameSetting();
        #endregion
        #region WindowSetting
        [Serializable]
        public class NWindowSetting
        {
            public GameObject Tutorial;
        }
        public NWindowSetting WindowSetting = new NWindowSetting();
        #endregion

        #region BaseMono
        public void Awake()
        {
            // Assigned before anything else, so the rest of Awake and every later Start can
            // already use Instance; a second FbRoot would overwrite it.
            Instance = this;

            JWindow_base.GuiPath = "Assets/Data/05. DinoHiddenObject/02. Gui/Prefabs/";
            FbNetDataCenter.InitVirtualDatas();
        }

        public void Start()
        {
            // The stage is stored before the scene change is requested, so scenes that read
            // FbNetDataCenter.Stage, such as the board game scene, see it.
            FbNetDataCenter.Stage = JUtil.GetStageInUrl();
            changeStartScene();
        }
        #endregion
        #region Function
        private void changeStartScene()
        {
            // The result of ChangeScene is not awaited; WrapErrors is applied to it and Start
            // returns without waiting.
            Manager.SceneManager.ChangeScene(GameSetting.StartScene).WrapErrors();
        }
        #endregion

    }
}
