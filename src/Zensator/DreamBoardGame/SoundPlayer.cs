/*
 * Lets a button event play the "Button" effect through the shared sound manager.
 */
using DG.Tweening;
using Zensator.DreamBoardGame;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class SoundPlayer : MonoBehaviour
    {

        public void ButtonSound()
        {
            JSoundManager.Instance.PlayEffectSync("Button");
        }
    }
}
