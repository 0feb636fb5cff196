/*
 * Shows a short turn banner. Each Active method turns on one of three child objects, then a
 * reusable sequence fades the group in over 0.5 seconds, holds it for 1.5, fades it out over 0.5
 * and deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbTurnUI : MonoBehaviour
    {
        /// <summary>
        /// Set to the latest instance in Awake.
        /// </summary>
        public static FbTurnUI Instance;
        private CanvasGroup canvasGroup;
        private Sequence sequence;
        public GameObject[] Turns = new GameObject[3];

        public void Awake()
        {
            Instance = this;
            canvasGroup = GetComponent<CanvasGroup>();
            sequence = DOTween.Sequence();

            // SetAutoKill(false) keeps the sequence alive after it completes, so each Active
            // method can Restart it from the beginning.
            sequence.SetAutoKill(false).Append(canvasGroup.DOFade(1, 0.5f)).AppendInterval(1.5f).Append(canvasGroup.DOFade(0, 0.5f)).onComplete += () =>
            {
                gameObject.SetActive(false);
            };
            gameObject.SetActive(false);
        }

        public void ActiveMyTurn()
        {
            gameObject.SetActive(true);
            // Index 0 is the local player's banner, 1 another player's, and 2 the double banner.
            Turns[0].SetActive(true);
            Turns[1].SetActive(false);
            Turns[2].SetActive(false);
            sequence.Restart();
        }
        public void ActiveOtherTurn()
        {
            gameObject.SetActive(true);
            Turns[0].SetActive(false);
            Turns[1].SetActive(true);
            Turns[2].SetActive(false);
            sequence.Restart();
        }
        public void ActiveDouble()
        {
            gameObject.SetActive(true);
            Turns[0].SetActive(false);
            Turns[1].SetActive(false);
            Turns[2].SetActive(true);
            sequence.Restart();
        }
    }
}
