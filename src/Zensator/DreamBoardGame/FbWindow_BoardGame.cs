/*
 * Runs the board-game main window. It has a play timer shown as minutes and seconds, a fixed set
 * of inventory slots that each hold one item type, and buttons to roll the dice, reset the game or
 * leave for the lobby. AddItem and RemoveItem locate slots through FindItemSlot and
 * FindEmptyItemSlot, which scan the slots gathered in Awake in hierarchy order.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_BoardGame : FbBaseObject
    {
        [Serializable]
        public class NBaseSetting
        {
            public Text Turn;
            public GameObject TimerIcon;
            public Text TimerGage;
            public GameObject _btn_dice;
            public GameObject _prefab_effect_text;
            public GameObject _root_playerinfo;
        }
        public NBaseSetting BaseSetting = new NBaseSetting();
        public GameObject _Popup_Pause;

        [HideInInspector]
        public float _timer = 0;

        private FbListItem_InventorySlot[] _slots;

        public void Awake()
        {
            // Only slots active at Awake are collected, and later changes to the children are not
            // picked up.
            _slots = GetComponentsInChildren<FbListItem_InventorySlot>();
        }

        public void OnEnable()
        {
            _timer = 0;
        }

        private void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so the timer advances once per
            // physics step; 125.7 seconds shows as 2:05.
            _timer += Time.deltaTime;
            BaseSetting.TimerGage.text = string.Format("{0:0}:{1:00}", (int)_timer / 60, (int)_timer % 60);
        }

        /// <summary>
        /// Refuses an item that is already in a slot, and refuses when every slot is full,
        /// returning false in both cases.
        /// </summary>
        public virtual bool AddItem(eItemType itemType)
        {
            var slot = FindItemSlot(itemType);

            if (slot != null)
            {
                Debug.Log("Item Exist." + itemType);
                return false;
            }

            slot = FindEmptyItemSlot();

            if (null == slot)
            {
                Debug.Log("Slot Full." + itemType);
                return false;
            }

            slot.SetItem(itemType);
            return true;
        }

        public virtual bool RemoveItem(eItemType itemType)
        {
            var slot = FindItemSlot(itemType);

            if (slot == null)
            {
                Debug.Log("Item Not Exist." + itemType);
                return false;
            }

            // eItemType.None marks a slot as empty, and it is also the value FindEmptyItemSlot
            // looks for.
            slot.SetItem(eItemType.None);
            return true;
        }

        public virtual FbListItem_InventorySlot FindItemSlot(eItemType itemType)
        {
            return _slots.FirstOrDefault(s => s.ItemType == itemType);
        }

        public virtual FbListItem_InventorySlot FindEmptyItemSlot()
        {
            return _slots.FirstOrDefault(s => s.ItemType == eItemType.None);
        }

        public void OnClick_Close()
        {
            JLogger.ColorWrite(eLogColor.CLEAR, "버튼 - 닫기");

            _Popup_Pause.SetActive(false);
            Scene_BoardGame.Pause(false);
            // The scene change is not awaited; its task goes to AwaitExtensions.WrapErrors, and
            // the stage is then reset to 0.
            AwaitExtensions.WrapErrors(JSceneManager.Instance.ChangeScene<FbScene_Lobby>());
            FbNetDataCenter.Stage = 0;
        }

        public void OnClick_RollDice()
        {
            // Only the local player may roll, and only on their own turn.
            if (CurrentBoardGame.CurrentPlayer.IsMyPlayer == true)
            {
                CurrentBoardGame.SetPlayerCommand(ePlayerCommand.RollDice);
            }
        }

        public void OnClick_Reset()
        {
            _Popup_Pause.SetActive(false);
            Scene_BoardGame.Pause(false);
            _timer = 0;
            Scene_BoardGame.ResetBoardGame();
        }
    }
}
