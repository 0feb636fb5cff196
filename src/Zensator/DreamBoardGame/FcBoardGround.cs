/*
 * Declares an empty board ground class that adds nothing to FbBaseObject.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FcBoardGround : FbBaseObject
    {
    }
}
