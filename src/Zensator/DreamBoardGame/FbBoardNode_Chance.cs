/*
 * Golden-key chance square: landing draws one of eight outcomes at random. The local player sees
 * the draw in Window_Chance, while any other player has PlayChance applied at once. The outcomes
 * change the player's money or salary, pay every player, or use the savings pool that
 * FbBoardNode_Saving also fills and pays out.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Chance : FbBoardNode
    {
        public enum eEventType { BoomBoom/*경매*/, End }

        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.Chance;
            _name = "황금열쇠";
        }

        public override void PlayAction(FbPlayer player)
        {
            if (player.IsMyPlayer)
            {
                // The int overload of Random.Range leaves out its upper bound, so the draw is 0 to
                // 7, one value for each case in PlayChance.
                var _chance_type = UnityEngine.Random.Range(0, 8);
                Window_Chance.Open(_chance_type);
            }
            else
            {
                var _chance_type = UnityEngine.Random.Range(0, 8);
                PlayChance(player, _chance_type);
            }
        }

        public void PlayChance(FbPlayer currentPlayer, int chanceType)
        {
            // Every player in the game, used by case 2, which pays each of them, the current
            // player included.
            var _list = CurrentBoardGame.Players;
            switch (chanceType)
            {
                case 0: // 파티비 지불
                    currentPlayer.PayMoney(10000);
                    break;
                case 1: // 관광소득
                    currentPlayer.AddMoney(20000);
                    break;
                case 2: // 선거측대위원 선출.
                    _list.ForEach(f => { f.AddMoney(10000); });
                    break;
                case 3: // 증권투자
                    // The pool grows only when the payment succeeds, the same way a Saving-node
                    // deposit works.
                    if (currentPlayer.PayMoney(CurrentBoardGame.Setting._save_money))
                        CurrentBoardGame.Setting._current_save_money += CurrentBoardGame.Setting._save_money;
                    break;
                case 4: // 증권환매
                    // Pays out the whole pool and resets both counters, so the next deposit on the
                    // Saving node starts a fresh cycle.
                    currentPlayer.AddMoney(CurrentBoardGame.Setting._current_save_money);
                    CurrentBoardGame.Setting._current_save_count = 0;
                    CurrentBoardGame.Setting._current_save_money = 0;
                    break;
                case 5: // 연말정산 공제
                    currentPlayer.AddHipath();
                    break;
                case 6: // 승급.
                    currentPlayer.RiseSalaly(10000);
                    break;
                case 7:
                    currentPlayer.CutSalaly(10000);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Waits for the jump to node index 24 to finish before running that node's landing action,
        /// so the action sees the player already there.
        /// </summary>
        public IEnumerator coroutine_travel(FbPlayer currentPlayer)
        {
            yield return currentPlayer.JumpToNode(24);

            CurrentBoardGame.GetNode(24).PlayAction(currentPlayer);
        }
    }
}
