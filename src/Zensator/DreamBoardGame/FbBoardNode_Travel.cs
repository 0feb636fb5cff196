/*
 * Travel square: landing opens the travel event window, but only for the local player.
 */
namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Travel : FbBoardNode
    {
        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.Travel;
        }

        public override void PlayAction(FbPlayer player)
        {
            if (player.IsMyPlayer)
            {
                Window_Event.Open(FbWindow_Event.eEventType.Travel, 0);
            }
        }
    }
}
