/*
 * Property square that can be bought, charged for and built up three times: villa, then building,
 * then hotel. Init takes the estate data and hides the three building meshes. PlayAction branches
 * on ownership. The local player gets a window, and any other player is resolved at once. Build
 * charges the current player the buy price for each level, then shows and animates the next mesh
 * in the player's colour.
 */
using DG.Tweening;
using UnityEngine;
using System.Linq;

namespace Zensator.DreamBoardGame
{
    public class FbBoardNode_Estate : FbBoardNode
    {
        public enum eBuildingType { Villa, Building, Hotel }

        /// <summary>
        /// Read by PlayAction and Build, so Init must receive an FbDataInfo_Estate before any
        /// player lands here.
        /// </summary>
        protected FbDataInfo_Estate _datainfo;

        public UnityEngine.MeshRenderer _villa;
        public UnityEngine.MeshRenderer _building;
        public UnityEngine.MeshRenderer _hotel;

        /// <summary>
        /// Levels are set only in order, because Build checks villa, then building, then hotel.
        /// </summary>
        public bool _build_villa = false;
        public bool _build_building = false;
        public bool _build_hotel = false;

        //Calue
        public new string NodeName => _datainfo.Name;
        public FbDataInfo_Estate DataInfo => _datainfo;

        //Func
        public override void Awake()
        {
            Setting.NodeType = eBoardNodeType.Estate;
        }

        public override void Init(JDataInfo data = null)
        {
            // The base Init is called without the data, and this class keeps the data itself.
            base.Init();

            // Data of any other type leaves _datainfo unchanged.
            if (data is FbDataInfo_Estate)
                _datainfo = data as FbDataInfo_Estate;

            var renders = GetComponentsInChildren<MeshRenderer>();

            // Picks the first child renderer whose object name contains the text, and the match is
            // case-sensitive. If no child matches, the field is null.
            _villa = renders.FirstOrDefault(f => f.gameObject.name.Contains("villa"));
            _building = renders.FirstOrDefault(f => f.gameObject.name.Contains("Building"));
            _hotel = renders.FirstOrDefault(f => f.gameObject.name.Contains("Hotel"));

            // The buildings stay hidden until Build reveals them one at a time.
            if (_villa != null) _villa.gameObject.SetActive(false);
            if (_building != null) _building.gameObject.SetActive(false);
            if (_hotel != null) _hotel.gameObject.SetActive(false);

        }

        public override void PlayAction(FbPlayer player)
        {
            // Three branches: the square is unowned and can be bought, it belongs to someone else
            // and toll is due, or it is the player's own and can be built on.
            if (_owner == null)
            {
                if (player.IsMyPlayer)
                {
                    Window_Quiz.Open(_datainfo.Name, eEstateWindowType.Buy);
                }
                else
                {
                    if (player.CheckMoney(_datainfo.Buy))
                    {
                        player.BuyEstate();
                    }
                }
            }
            else if (_owner != player)
            {
                if (player.IsMyPlayer)
                {
                    Window_Quiz.Open(_datainfo.Name, eEstateWindowType.Pay);
                }
                else
                {
                    // A held Hipath is used up instead of paying the toll.
                    if (player.CheckHipath())
                    {
                        player.UseHipath();
                    }
                    else
                    {
                        // The toll is the base royalty plus one more royalty for each level built.
                        // For example, with a royalty of 1000 and a villa and a building: 1000 +
                        // 1000 + 1000 = 3000.
                        var _pay = _datainfo.Royaltie;
                        if (_build_villa) _pay += _datainfo.Royaltie;
                        if (_build_building) _pay += _datainfo.Royaltie;
                        if (_build_hotel) _pay += _datainfo.Royaltie;

                        if (player.CheckMoney(_pay))
                        {
                            player.PayMoney(_pay);
                            Owner.AddMoney(_pay);
                        }
                        else
                        {
                            // A player who cannot cover the toll is out of the game, and the owner
                            // receives nothing.
                            player.GameOver();
                        }
                    }
                }
            }
            else if (_owner == player)
            {
                if (player.IsMyPlayer)
                {
                    Window_RealEstate.Open(eEstateWindowType.Build);
                }
                else
                {
                    if (player.CheckMoney(_datainfo.Buy))
                    {
                        // Builds on the current player's current node, through Build, which
                        // charges CurrentBoardGame.CurrentPlayer.
                        var node = CurrentBoardGame.CurrentPlayer.CurrentNode as FbBoardNode_Estate;
                        node.Build();
                    }
                }
            }
        }

        /// <summary>
        /// Adds at most one level per call, and each level costs DataInfo.Buy. If the payment
        /// fails, or all three levels already exist, mr stays null and the method returns with
        /// nothing shown.
        /// </summary>
        public void Build()
        {
            MeshRenderer mr = null;

            if (!_build_villa)
            {
                if (CurrentBoardGame.CurrentPlayer.PayMoney(DataInfo.Buy))
                {
                    mr = _villa;
                    _build_villa = true;
                }
            }
            else if (!_build_building)
            {
                if (CurrentBoardGame.CurrentPlayer.PayMoney(DataInfo.Buy))
                {
                    mr = _building;
                    _build_building = true;
                }
            }
            else if (!_build_hotel)
            {
                if (CurrentBoardGame.CurrentPlayer.PayMoney(DataInfo.Buy))
                {
                    mr = _hotel;
                    _build_hotel = true;
                }
            }

            if (mr == null)
                return;

            mr.gameObject.SetActive(true);
            mr.material.color = CurrentBoardGame.CurrentPlayer.Setting.PersonalColor;
            var localPos = mr.gameObject.transform.localPosition;
            // Drops the mesh 0.5 below its resting spot, then a relative 0.5 tween over 3 seconds
            // raises it back, so the building appears to rise out of the board.
            localPos.y -= 0.5f;
            mr.gameObject.transform.localPosition = localPos;
            mr.gameObject.transform.DOLocalMoveY(0.5f, 3f).SetRelative();

            CurrentBoardGame.CurrentPlayer.SetBuildingCount();

            // The build effect is parented to the building and destroyed after 4 seconds.
            Object.Destroy(Object.Instantiate(Root.GameSetting.EffectBuild, mr.gameObject.transform), 4);
        }
    }
}
