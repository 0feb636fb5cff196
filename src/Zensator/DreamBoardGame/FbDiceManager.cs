/*
 * Controls the set of child dice. It rolls them, reports state only when every die agrees, and
 * sums their values, with inspector debug overrides. After a roll, coroutine_animation_dice makes
 * each die kinematic and moves it to its own camera-facing anchor. It turns the die so the rolled
 * face shows, waits, then hides every die. ResetDices returns them for the next roll.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbDiceManager : MonoBehaviour
    {
        FbDice[] _dices;

        public Transform[] _forward_camera_pos;

        /// <summary>
        /// Local rotations that put each face value toward the camera anchor, chosen in
        /// GetRotationBySide.
        /// </summary>
        private readonly Vector3 OneSide = new Vector3(90, 0, 0);
        private readonly Vector3 TwoSide = new Vector3(0, 180, 0);
        private readonly Vector3 ThreeSide = new Vector3(0, 0, 90);
        private readonly Vector3 FourSide = new Vector3(0, 0, 270);
        private readonly Vector3 FiveSide = new Vector3(0, 0, 0);
        private readonly Vector3 SixSide = new Vector3(90, 180, 0);

        /// <summary>
        /// Each state check needs all dice to agree, so while the dice are in mixed states all
        /// three are false.
        /// </summary>
        public bool IsDiceReady => _dices.All(d => d.DiceState == eDiceState.Ready);
        public bool IsDiceRolling => _dices.All(d => d.DiceState == eDiceState.Rolling);
        public bool IsDiceFinish => _dices.All(d => d.DiceState == eDiceState.Finish);

        /// <summary>
        /// When _use_debug_dice is set, the given value replaces the real sum.
        /// </summary>
        public int DiceValue => _use_debug_dice ? _debug_dice_value : _dices.Sum(d => d.Value);
        /// <summary>
        /// Groups the dice by value. The roll is a double when the first group holds every die: for
        /// a 3 and a 3, one group of two equals two dice.
        /// </summary>
        public bool IsDouble => _debug_double ? true : _dices.GroupBy(g => g.Value).FirstOrDefault().Count() == _dices.Count();

        #region Debug
        public bool _use_debug_dice;
        public int _debug_dice_value;
        public bool _debug_double;
        #endregion

        public void Awake()
        {
            // Filled once, and index i pairs each die with _forward_camera_pos[i] in the
            // animation.
            _dices = gameObject.GetComponentsInChildren<FbDice>();
        }

        public void RollDices()
        {
            for (int i = 0; i < _dices.Length; i++)
            {
                _dices[i].RollDice();
            }
        }

        public IEnumerator coroutine_animation_dice()
        {
            var ease = Ease.InOutCubic;
            var duration = 2.00f;

            for (int i = 0; i < _dices.Length; i++)
            {
                // A kinematic body stops physics from fighting the tweens. Reparenting lets a
                // local move to zero land the die on its anchor.
                _dices[i]._rigidbody.isKinematic = true;
                _dices[i].transform.parent = _forward_camera_pos[i];
                _dices[i].transform.DOLocalMove(Vector3.zero, duration).SetEase(ease);
                _dices[i].transform.DOLocalRotate(GetRotationBySide(i), duration).SetEase(ease);
            }

            // Holds for 50 seconds before hiding the dice.
            yield return new WaitForSeconds(50);

            _dices.ForEach(f =>
            {
                f.gameObject.SetActive(false);
            });

            yield return null;
        }

        public void ResetDices()
        {
            for (int i = 0; i < _dices.Length; i++)
            {
                _dices[i].ResetDice();
            }
        }

        public Vector3 GetRotationBySide(int idx)
        {
            switch (_dices[idx].Value)
            {
                case 1: return OneSide;
                case 2: return TwoSide;
                case 3: return ThreeSide;
                case 4: return FourSide;
                case 5: return FiveSide;
                case 6: return SixSide;
            }

            // Any value outside 1 to 6 gets no rotation, the same as FiveSide.
            return Vector3.zero;
        }
    }
}
