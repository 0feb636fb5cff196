/*
 * Shows the event popup for savings, receipt or travel events. The enum value picks which body to
 * show and which info text to fill, so _bodies and _info must follow the enum order. The board
 * game waits while this window is active, and OnClick_Close ends that wait.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Event : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public Text _title;
            public GameObject[] _bodies;
            public Text[] _info;
        }

        public enum eEventType
        {
            Saving = 0,
            Recept,
            Travel
        }

        public NSetting Setting = new NSetting();

        public void Open(eEventType type, int value = 0)
        {
            gameObject.SetActive(true);

            foreach(var v in Setting._bodies)
            {
                v.gameObject.SetActive(false);
            }

            // Only the selected body stays visible, e.g. Travel (2) shows _bodies[2].
            Setting._bodies[(int)type].gameObject.SetActive(true);

            switch(type)
            {
                case eEventType.Saving:
                    Setting._title.text = "적금";
                    Setting._info[(int)type].text = string.Format("쌓인 금액 : {0}만원", value);
                    break;

                case eEventType.Recept:
                    Setting._title.text = "적금";
                    Setting._info[(int)type].text = string.Format("쌓인 금액 : {0}만원", value);
                    break;

                case eEventType.Travel:
                    Setting._title.text = "여행";
                    break;
            }
        }

        public void OnClick_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
