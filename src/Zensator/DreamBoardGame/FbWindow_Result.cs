/*
 * Fills the end-of-match window from the board game's players: the own player's money, building
 * count and correct-quiz count, a win or lose banner, and up to three stars from that player's
 * money rank. A win reports a stage clear and the star record is saved, both skipped for guest
 * logins. The buttons restart the board or return to the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Result : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public GameObject _win;
            public GameObject _lose;
            public GameObject[] _stars = new GameObject[3];
            public Text _gold;
            public Text _building;
            public Text _correct;
        }

        public NSetting Setting = new NSetting();

        public void Awake()
        {
        }

        public void Init()
        {
        }

        /// <summary>
        /// Open
        /// </summary>
        public void Open()
        {
            gameObject.SetActive(true);

            List<FbPlayer> playerlist = CurrentBoardGame.Players;
            FbPlayer me = playerlist.FirstOrDefault(w => w.IsMyPlayer);
            Setting._gold.text = FbBase.ToKoreaMoney(me.CurrentMoney);
            Setting._building.text = me.CurrentBuildingCount.ToString();
            Setting._correct.text = CurrentBoardGame._correct_count.ToString();

            // A win needs the own player not game over and richest of all players, game-over ones
            // included; with equal money the earlier player in the list ranks first, since
            // OrderByDescending is stable.
            if (!me.IsGameOver && playerlist.OrderByDescending(o => o.CurrentMoney).FirstOrDefault().IsMyPlayer)
            {
                Setting._win.gameObject.SetActive(true);
                Setting._lose.gameObject.SetActive(false);

                if (!NetworkManager.isGuestLogin)
                    NetworkManager.StageClear(0, FbNetDataCenter.Stage, 0);
            }
            else
            {
                Setting._win.gameObject.SetActive(false);
                Setting._lose.gameObject.SetActive(true);
            }

            List<FbPlayer> ranklist = playerlist.OrderByDescending(o => o.CurrentMoney).ToList();
            for (int i = 0; i < ranklist.Count; i++)
            {
                if (ranklist[i].IsMyPlayer)
                {
                    // The 1-based money rank decides the stars, e.g. second place passes 2; the
                    // first starCount of the three star slots are shown.
                    int starCount = StarDataManager.CheckStarCount(i + 1);
                    if(!NetworkManager.isGuestLogin)
                        StarDataManager.Instance.CheckNewRecord(0, 0, FbNetDataCenter.Stage - 1, starCount);

                    for(int j = 0; j < 3; j++)
                    {
                        Setting._stars[j].SetActive(j < starCount);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public void OnClick_OK()
        {
        }

        public void OnClick_Restart()
        {
            Scene_BoardGame.Pause(false);
            Window_BoardGame._timer = 0f;
            Scene_BoardGame.ResetBoardGame();
        }

        public void OnClick_Close()
        {
            gameObject.SetActive(false);
            JSceneManager.Instance.ChangeScene<FbScene_Lobby>().WrapErrors();
            FbNetDataCenter.Stage = 0;
        }
    }
}
