/*
 * Drives one die through its Ready, Rolling and Finish states. RollDice puts it back at the pose
 * saved in Awake and throws it with physics. Update then polls every frame until the body sleeps
 * and a child side reports the ground. ResetDice freezes it at that pose again for the next roll.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    /// <summary>
    /// One die, rolled by physics. Its FbDiceSide children tell which face lies on the ground;
    /// the value is the face opposite it.
    /// </summary>
    public class FbDice : MonoBehaviour
    {
        public Rigidbody _rigidbody;

        /// <summary>
        /// Goes to Rolling on RollDice and to Finish once Update reads a face. It stays Finish
        /// until RollDice or ResetDice is called.
        /// </summary>
        public eDiceState DiceState { get; private set; } = eDiceState.Ready;
        public int Value { get; private set; }

        /// <summary>
        /// Local pose captured in Awake. Both RollDice and ResetDice return the die to it, so every
        /// roll starts from the same place.
        /// </summary>
        private Vector3 _startPosition;
        private Quaternion _startRotation;
        private float _rollTime;

        // The body gets this long to wake and leave the ground before a rest counts.
        private const float MinRollTime = 0.1f;

        public void Awake()
        {
            _startPosition = transform.localPosition;
            _startRotation = transform.localRotation;
        }

        public void Update()
        {
            if (DiceState != eDiceState.Rolling)
            {
                return;
            }

            // The rest check counts from the time of the last RollDice, and a body that is still
            // awake keeps the die Rolling.
            if (Time.time - _rollTime < MinRollTime || !_rigidbody.IsSleeping())
            {
                return;
            }

            // If no side reports OnGround, nothing changes and the same check runs again next
            // frame.
            foreach (var side in GetComponentsInChildren<FbDiceSide>())
            {
                if (side.OnGround)
                {
                    // Opposite faces sum to 7, so a grounded side worth 2 gives a Value of 5.
                    Value = 7 - side.Value;
                    DiceState = eDiceState.Finish;
                    return;
                }
            }
        }

        public void RollDice()
        {
            setStartPose();
            _rigidbody.isKinematic = false;
            // An upward impulse of 4 to 6 with up to 1 of sideways drift each way, plus a random
            // spin, so rolls land differently.
            _rigidbody.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(4f, 6f), Random.Range(-1f, 1f)), ForceMode.Impulse);
            _rigidbody.AddTorque(new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)), ForceMode.Impulse);

            _rollTime = Time.time;
            DiceState = eDiceState.Rolling;
        }

        public void ResetDice()
        {
            setStartPose();
            // Kinematic holds the die still at its start pose until the next RollDice turns
            // physics back on.
            _rigidbody.isKinematic = true;
            DiceState = eDiceState.Ready;
        }

        private void setStartPose()
        {
            transform.localPosition = _startPosition;
            transform.localRotation = _startRotation;
        }
    }
}
