/*
 * Holds an assignable array of transforms; its enable and per-frame hooks do nothing.
 */
using DG.Tweening;
using Zensator.DreamBoardGame;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class BGIsland_Director : MonoBehaviour
    {
        public Transform[] _obj_up_down;
        public void OnEnable()
        {
        }
        void Update()
        {

        }


    }
}
