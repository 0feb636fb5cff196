/*
 * A lobby window whose button handlers log in, quit, open the stage select popup or enter the
 * board game scene. Play and stage selection share the static FbNetDataCenter.Stage, so a stage
 * picked earlier makes Play skip the lobby panel and load the board game directly.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Lobby : JWindow_base
    {
        /* settings */
        [Serializable]
        public class NSetting
        {
            public GameObject PopupStageEnterance;
            public GameObject PopupStageSelect;
            public GameObject Lobby;
        } public NSetting Setting = new NSetting();

        bool _firstLogin = true;
        /* override methods */
        public override void OnEnable()
		{
			base.OnEnable();
            
            _firstLogin = false;
        }

        // Button
        public void OnClick_Exit()
        {
            JLogger.ColorWrite(eLogColor.CLEAR, "버튼 - 게임종료");
            
            NetworkManager.QuitGame(true);
            
            Application.Quit();
        }
        
        public void OnClick_GameInfo()
        {
            JLogger.ColorWrite(eLogColor.CLEAR, "버튼 - 게임방법");
        }

        public void OnClick_Rank()
        {
            
        }
        
        public void OnClick_RankClose()
        {
            
        }
        
        public void OnClick_StageSelectPopup()
        {
            Setting.PopupStageSelect.SetActive(true);
        }

        public void OnClick_Play()
        {
            if (!NetworkManager.isLogin)
            {
                NetworkManager.Login();
            }

            // A stage of 0 or less means none has been chosen yet, so the lobby panel is shown
            // instead; e.g. after stage 2 was selected, Play goes straight to stage 2.
            if (FbNetDataCenter.Stage > 0)
            {
                OnClick_StageSelect(FbNetDataCenter.Stage);
                return;
            }
            Setting.Lobby.SetActive(true);
            
        }

        public void OnClick_StageSelect(int stage)
        {
            JLogger.Write("[Button]StageSelect:" + stage);
            // The stage is stored first, so it is already set when the scene change begins and is
            // reused by later Play clicks.
            FbNetDataCenter.Stage = stage;
            JSceneManager.Instance.ChangeScene<FbScene_BoardGame>().WrapErrors();
            
        }
    }
}
