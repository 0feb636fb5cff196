/*
 * Shows the buy, pay or build panel for the estate node the current player stands on and applies
 * the choice when its button is pressed. Open fills one panel for the given type and stores the
 * type and the sale flag, which halves the buy price and the royalty. OnClick_Buy reads them back,
 * so Open must run first. The board game keeps waiting while this window is active, and every
 * button path except a refused purchase closes it.
 */
using System;
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_RealEstate : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public UnityEngine.Sprite _villa_icon;
            public UnityEngine.Sprite _building_icon;
            public UnityEngine.Sprite _hotel_icon;

            // Name
            public Text _name;
            public Image _img;
            // Buy
            [Header("Buy")]
            public GameObject _buy_root;
            public Text _buy_price;
            public Text _sale_price;
            public Text _use_price;
            public Button _btn_buy;
            // Pay
            [Header("Pay")]
            public GameObject _pay_root;
            public Text _pay_price;
            public GameObject _btn_hipath;
            // Build
            [Header("Build")]
            public GameObject _build_root;
            public Image _build_img;
            public Text _build_price;
            public Text _build_pay_price;
            public Button _btn_build;
            public GameObject _complete_root;
        }

        [Serializable]
        public class NPopup
        {
        }

        public NSetting Setting = new NSetting();
        public NPopup Popup     = new NPopup();
        private FbDataInfo_Estate _data;
        private eEstateWindowType _current_type;
        private bool _sale = false;

        public void Awake()
        {
        }

        /// <summary>
        /// Open
        /// </summary>
        public void Open(eEstateWindowType type, bool sale = false)
        {
            _current_type = type;
            _sale         = sale;

            // On any other node type nothing is shown, though the stored type and sale flag still
            // change.
            if (CurrentBoardGame.CurrentPlayer.CurrentNode.NodeType == eBoardNodeType.Estate)
            {
                FbBoardNode_Estate node = (FbBoardNode_Estate)CurrentBoardGame.CurrentPlayer.CurrentNode;
                
                #region Set Data
                gameObject.SetActive(true);
                Setting._name.text = node.DataInfo.Name;
                // The image is loaded from Resources under NodeImgs, named after the estate with
                // dots removed.
                Setting._img.sprite = Resources.Load<Sprite>($"NodeImgs/{node.DataInfo.Name.Replace(".", "")}");

                Setting._buy_root.SetActive(false);
                Setting._pay_root.SetActive(false);
                Setting._build_root.SetActive(false);
                Setting._complete_root.SetActive(false);

                switch (type)
                {
                    case eEstateWindowType.Buy:
                        // Integer division halves the price on a sale, e.g. 30000 becomes 15000
                        // and 15001 becomes 7500; the button is enabled only when the player can
                        // afford the reduced price.
                        int salemoney = node.DataInfo.Buy / (sale ? 2 : 1);
                        Setting._buy_root.SetActive(true);
                        Setting._buy_price.text = FbBase.ToKoreaMoney(node.DataInfo.Buy);
                        Setting._sale_price.text = FbBase.ToKoreaMoney(salemoney);
                        Setting._use_price.text = FbBase.ToKoreaMoney(node.DataInfo.Royaltie);
                        Setting._btn_buy.interactable = CurrentBoardGame.CurrentPlayer.CheckMoney(salemoney);
                        break;

                    case eEstateWindowType.Pay:
                        Setting._pay_root.SetActive(true);
                        // Royalty is the base plus one more base per built villa, building and
                        // hotel, e.g. base 1000 with villa and building gives 3000, shown as 1500
                        // on a sale; OnClick_Buy repeats this formula, so both must change
                        // together.
                        int royalty = node.DataInfo.Royaltie;
                        if (node._build_villa)
                            royalty += node.DataInfo.Royaltie;
                        if (node._build_building)
                            royalty += node.DataInfo.Royaltie;
                        if (node._build_hotel)
                            royalty += node.DataInfo.Royaltie;
                        Setting._pay_price.text = FbBase.ToKoreaMoney(royalty / (_sale ? 2 : 1));
                        Setting._btn_hipath.SetActive(CurrentBoardGame.CurrentPlayer.CheckHipath());
                        break;

                    case eEstateWindowType.Build:
                        
                        // Complete is shown once a hotel stands or the node has no villa object,
                        // so such nodes offer no build.
                        if(node._build_hotel || node._villa == null)
                        {
                            Setting._complete_root.SetActive(true);
                        }
                        else
                        {
                            Setting._build_root.SetActive(true);
                            Setting._build_price.text = FbBase.ToKoreaMoney(node.DataInfo.Buy);
                            Setting._build_pay_price.text = FbBase.ToKoreaMoney(node.DataInfo.Royaltie);

                            // The icon shows the next structure in the order villa, building,
                            // hotel.
                            if (!node._build_villa)
                                Setting._build_img.sprite = Setting._villa_icon;
                            else if (!node._build_building)
                                Setting._build_img.sprite = Setting._building_icon;
                            else if (!node._build_hotel)
                                Setting._build_img.sprite = Setting._hotel_icon;

                            // Building is priced at the estate's full buy price.
                            Setting._btn_build.interactable = CurrentBoardGame.CurrentPlayer.CheckMoney(node.DataInfo.Buy);
                        }

                        break;
                }

                // Kept for the Pay branch of OnClick_Buy.
                _data = node.DataInfo;
                #endregion
            }
        }

        /// <summary>
        /// On Click
        /// </summary>
        public void OnClick_Buy()
        {
            if(_current_type == eEstateWindowType.Buy)
            {
                // The window stays open when BuyEstate returns false.
                if(CurrentBoardGame.CurrentPlayer.BuyEstate(_sale))
                    gameObject.SetActive(false);
            }
            else if(_current_type == eEstateWindowType.Pay)
            {
                FbBoardNode_Estate node = (FbBoardNode_Estate)CurrentBoardGame.CurrentPlayer.CurrentNode;
                int royalty = _data.Royaltie;
                if (node._build_villa)
                    royalty += node.DataInfo.Royaltie;
                if (node._build_building)
                    royalty += node.DataInfo.Royaltie;
                if (node._build_hotel)
                    royalty += node.DataInfo.Royaltie;
                royalty /= (_sale ? 2 : 1);
                    
                // Money moves from the current player to the node's owner only when CheckMoney
                // succeeds; the window closes either way.
                if (CurrentBoardGame.CurrentPlayer.CheckMoney(royalty))
                {
                    CurrentBoardGame.CurrentPlayer.PayMoney(royalty);
                    node.Owner.AddMoney(royalty);
                }
                
                gameObject.SetActive(false);
            }
            else if(_current_type == eEstateWindowType.Build)
            {
                FbBoardNode_Estate node = (FbBoardNode_Estate)CurrentBoardGame.CurrentPlayer.CurrentNode;

                // Affordability is gated here only by the build button's interactable state set in
                // Open.
                node.Build();
                gameObject.SetActive(false);
            }
        }

        public void OnClick_UseHipath()
        {
            CurrentBoardGame.CurrentPlayer.UseHipath();
            gameObject.SetActive(false);
        }

        public void OnClick_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
