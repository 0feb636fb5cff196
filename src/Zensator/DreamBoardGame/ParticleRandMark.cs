/*
 * Rot stretches the first child's local scale to 1.5 on x; DeActive does nothing.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class ParticleRandMark : MonoBehaviour, IParticle
    {
        public void Rot()
        {
            transform.GetChild(0).localScale = new Vector3(1.5f, 1.0f, 1);
        }

        public void DeActive()
        {
        }
    }
}
