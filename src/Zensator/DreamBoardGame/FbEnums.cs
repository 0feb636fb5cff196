/*
 * Enumerations for the board game: square kinds, estate ranks, estate window modes, player
 * commands, the three dice states FbDice moves through, and item kinds.
 */
namespace Zensator.DreamBoardGame
{
    public enum eBoardNodeType
    {
        StartPoint,
        Estate,
        Chance,
        Vacation,
        Travel,
        Saving,
    }

    public enum eEstateRank
    {
        Low,
        Middle,
        High,
    }

    public enum eEstateWindowType
    {
        Buy,
        Pay,
        Build,
    }

    public enum ePlayerCommand
    {
        None,
        RollDice,
    }

    public enum eDiceState
    {
        Ready,
        Rolling,
        Finish,
    }

    public enum eItemType
    {
        None,
        Hipath,
    }
}
