/*
 * Vacation square: landing locks the player for three turns and shows the count to the local
 * player.
 */
namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Vacation : FbBoardNode
    {
        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.Vacation;
        }

        public override void PlayAction(FbPlayer player)
        {
            player._turn_lock = 3;

            if (player.IsMyPlayer)
            {
                Window_Vacation.Open(player._turn_lock);
            }
        }
    }
}
