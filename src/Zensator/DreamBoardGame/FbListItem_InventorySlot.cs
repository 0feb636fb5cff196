/*
 * Holds one inventory item type per slot. A static field tracks the single selected slot, and
 * clicking a slot toggles it into or out of that selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbListItem_InventorySlot : FbBaseObject
    {
        public static FbListItem_InventorySlot Selected;

        public eItemType ItemType { get; set; }
        public Image ItemIcon;
        public GameObject SelectedBox;

        public virtual void SetItem(eItemType itemType)
        {
            ItemType = itemType;
        }

        public virtual void OnClick_Item()
        {
            if (Selected == this)
            {
                Selected = null;
                return;
            }

            Selected = this;
        }
    }
}
