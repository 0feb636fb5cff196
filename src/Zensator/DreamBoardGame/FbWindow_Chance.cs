/*
 * Runs the chance popup. Open shows the one subwindow for a chance type, and OK closes the popup
 * and plays that chance on the current player's node.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Chance : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
        }
        public NSetting Setting = new NSetting();
        public GameObject[] _subwindows;
        private int _chance_type;

        public void Awake()
        {
        }

        public void Init()
        {
        }

        public void Open(int chance_type)
        {
            // Types that are out of range or unassigned are ignored; chance_type is expected to be
            // zero or above.
            if (_subwindows.Length <= chance_type || _subwindows[chance_type] == null)
                return;

            gameObject.SetActive(true);
            _subwindows.ForEach(f => f.SetActive(false));
            _subwindows[chance_type].SetActive(true);
            _chance_type = chance_type;
        }
        
        public void OnClick_OK()
        {
            // OK requires the current player's node to be a chance node, while Close only hides
            // the popup without playing anything.
            gameObject.SetActive(false);
            (CurrentBoardGame.CurrentPlayer.CurrentNode as FbBoardNode_Chance).PlayChance(CurrentBoardGame.CurrentPlayer, _chance_type);
        }

        public void OnClick_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
