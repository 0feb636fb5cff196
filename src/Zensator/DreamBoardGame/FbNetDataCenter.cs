/*
 * Static, process-wide holders for player and game state; Stage is written by the lobby's stage
 * selection and read when Play is pressed.
 */
using UnityEngine;


namespace Zensator.DreamBoardGame
{
    public static class FbNetDataCenter
    {
        //Server Data Local
        public static int Stage;
        public static FbNetData_GameState GameState = new FbNetData_GameState();
        public static FbNetData_User User = new FbNetData_User();
        public static FbNetData_Inventory Inventory = new FbNetData_Inventory();

    public static void InitVirtualDatas()
    {
    }

    }
}
