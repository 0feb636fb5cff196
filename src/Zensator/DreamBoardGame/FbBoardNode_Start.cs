/*
 * Start square: the salary is paid whenever a player passes it.
 */
namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Start : FbBoardNode
    {
        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.StartPoint;
        }
        public override void ThroughAction(FbPlayer player)
        {
            player.GetSalaly();
        }
    }
}
