/*
 * One face of a die: it has a face value and a trigger that plays the dice sound on each contact.
 * While a board-ground collider overlaps the trigger, OnGround is true.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbDiceSide : MonoBehaviour
    {
        public int Value;
        bool _onGround;
        public bool OnGround => _onGround;

        private void OnTriggerEnter(Collider other)
        {
            JSoundManager.Instance.PlayEffectSync("Dice", 1f);
        }

        private void OnTriggerStay(Collider other)
        {
            // Compares the collider with this component.
            if (other == this)
                return;

            if (other.gameObject.GetComponent<FcBoardGround>() != null)
                _onGround = true;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other == this)
                return;

            // Any ground collider leaving clears the flag, even if another one still overlaps.
            if (other.gameObject.GetComponent<FcBoardGround>() != null)
                _onGround = false;
        }
    }
}
