/*
 * Savings square that shares a pool and a visit counter with the game settings. Each landing
 * counts, and most landings take _save_money from the player and add it to the pool. The landing
 * that brings the count to _save_count pays the whole pool to that player and resets both values.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Saving : FbBoardNode
    {
        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.Saving;
        }

        public override void PlayAction(FbPlayer player)
        {
            // The count rises before the check. With _save_count = 3 starting from 0, the first
            // two landings deposit and the third pays out.
            CurrentBoardGame.Setting._current_save_count++;

            if (CurrentBoardGame.Setting._current_save_count >= CurrentBoardGame.Setting._save_count)
            {
                if (player.IsMyPlayer)
                {
                    Window_Event.Open(FbWindow_Event.eEventType.Recept, CurrentBoardGame.Setting._current_save_money);
                }

                player.AddMoney(CurrentBoardGame.Setting._current_save_money);
                CurrentBoardGame.Setting._current_save_count = 0;
                CurrentBoardGame.Setting._current_save_money = 0;
            }
            else
            {
                // A failed payment deposits nothing, but the landing has still been counted.
                if (player.PayMoney(CurrentBoardGame.Setting._save_money))
                {
                    CurrentBoardGame.Setting._current_save_money += CurrentBoardGame.Setting._save_money;

                    if (player.IsMyPlayer)
                    {
                        Window_Event.Open(FbWindow_Event.eEventType.Saving, CurrentBoardGame.Setting._current_save_money);
                    }
                }
            }
        }
    }
}
