/*
 * Writes turn into the info text as a count out of 3, or stays hidden when turn is zero or less;
 * the board game's vacation path waits until OnClick_Close hides it.
 */
using System;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Vacation : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public Text _info;
        }

        public NSetting Setting = new NSetting();

        /// <summary>
        /// Open
        /// </summary>
        public void Open(int turn)
        {
            if(turn <= 0)
                return;

            gameObject.SetActive(true);
            Setting._info.text = $"남은 턴 {turn}/3";
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public void OnClick_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
