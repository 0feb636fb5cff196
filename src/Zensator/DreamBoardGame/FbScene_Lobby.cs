/*
 * A lobby scene that shows its window root and starts the "Lobby" background music when enabled,
 * and hides the root again when disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.DreamBoardGame
{
    public class FbScene_Lobby : JScene
    {
        /* settings */
        [Serializable]
        public class NSetting
        {
            public GameObject WindowRoot;
        } public NSetting Setting = new NSetting();

        /* override methods */
		public override void OnEnable()
		{
			base.OnEnable();
            
			Setting.WindowRoot.SetActive(true);
            
            JSoundManager.Instance.PlayBGM("Lobby");
        }

		public override void OnDisable()
		{
			// The null check lets disabling go ahead when no window root is assigned.
			Setting.WindowRoot?.SetActive(false);
		}
	}
}
