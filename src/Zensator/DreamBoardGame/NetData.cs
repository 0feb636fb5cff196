/*
 * Serializable data shapes for the locally held server state: the game stage, user credentials,
 * and inventory lists of products and items with counts.
 */
using System;
using System.Collections.Generic;

namespace Zensator.DreamBoardGame
{
    /* NetData - Base */
    [Serializable]
    public class FbNetData : JNetData
    {
    }

    /* NetData - GameState */
    [Serializable]
    public class FbNetData_GameState : FbNetData 
    {
        public int Stage;
    }

    /* NetData - User */
    [Serializable]
    public class FbNetData_User : FbNetData
    {
        public string UserID;
        public string Password;
    }

    /* NetData - Product */
    [Serializable]
    public class FbNetData_Product : FbNetData
    {
        public string ProductID;
        public int Count;
    }

    /* NetData - Item */
    [Serializable]
    public class FbNetData_Item : FbNetData
    {
        public string ItemID;
        public eItemType ItemType;
        public int Count;
    }

    /* NetData - Inventory (보유하는 아이템 데이터) */
    [Serializable]
    public class FbNetData_Inventory : JNetData
    {
        /// <summary>
        /// Both lists start empty rather than null, so code can add to them or loop over them on a
        /// new inventory.
        /// </summary>
        public List<FbNetData_Product> Products = new List<FbNetData_Product>();
        public List<FbNetData_Item> Items = new List<FbNetData_Item>();
    }
}
