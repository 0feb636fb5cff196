/*
 * Declares two methods with no parameters or result: Rot and DeActive.
 */
namespace Zensator.DreamBoardGame
{
    public interface IParticle
    {
        void Rot();
        void DeActive();
    }
}
