/*
 * Drives one board-game player token: its money, salary, owned estates, its own UI panel, and the
 * tweened jumps that move it around the board. Init must run after Awake to bind the panel and
 * place the token on the start node. coroutine_StepNode calls JumpToNextNode once per step, and
 * each hop runs the landed node's ThroughAction before it commits the new index; JumpToNode
 * instead flies straight to a node in one arc. Money only changes through AddMoney and PayMoney,
 * which refresh the money text and spawn a floating number through PlayTextEffect.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamBoardGame
{
    public class FbPlayer : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public GameObject Model;
            public Color PersonalColor;
            public int _playerID;
            public float MoveSpeed = 1;
        }
        public NSetting Setting = new NSetting();

        /// <summary>
        /// Index the current move should end on; MoveNode advances it and wraps it into the board's
        /// range.
        /// </summary>
        private int _targetNodeIndex;
        /// <summary>
        /// Index of the node the token stands on or is heading to. CurrentNode reads it, and each
        /// hop writes it only after the node's ThroughAction has run.
        /// </summary>
        private int _nextNodeIndex;
        private bool _moving;
        private bool _bankrupt;

        public bool IsMoving { get { return _moving;} }
        public FbBoardNode CurrentNode { get { return CurrentBoardGame.GetNode(_nextNodeIndex); } }
        public eBoardNodeType CurrentNodeType { get { return CurrentNode.NodeType; } }
        public bool IsGameOver { get { return _game_over; } }
        public int CurrentMoney { get { return _money; } }
        /// <summary>
        /// Returns the number of owned nodes, not the villa, hotel and building total that
        /// SetBuildingCount shows.
        /// </summary>
        public int CurrentBuildingCount { get { return _capitals.Count; } }
        public bool IsBankrupt { get { return _bankrupt; } }
        public bool IsMyPlayer { get; set; }

        private Animator _animator;
        private List<FbBoardNode> _capitals = new List<FbBoardNode>();

        private Image _ui_rank;
        private Text _ui_money;
        private Text _ui_house;
        private Text _ui_estate;
        private Image _ui_sad;
        private Image _ui_face;
        private Image _ui_gameover;
        private Image _ui_finger;

        /// <summary>
        /// Serialized so the starting balance can be set on the component; Init shows it, and
        /// AddMoney and PayMoney keep the text in step.
        /// </summary>
        [SerializeField]
        private int _money;
        /// <summary>
        /// Counter that CheckHipath reports as available only while it is above zero.
        /// </summary>
        private int _hipath;
        /// <summary>
        /// Turns to skip, summed by LockTurn; nothing in this class lowers it.
        /// </summary>
        public int _turn_lock;
        /// <summary>
        /// Salary per lap, seeded from the board setting in Init and changed by RiseSalaly and
        /// CutSalaly.
        /// </summary>
        private int _salaly;

        private bool _game_over = false;

        /// <summary>
        /// Original materials keyed by each renderer's GameObject name, so ChangeMat can swap in
        /// the alpha material and back; duplicate names among child renderers make Dictionary.Add
        /// throw in Awake.
        /// </summary>
        private Dictionary<string, Material> _origin_mats = new Dictionary<string, Material>();
        public Animator animator;

        public virtual void Awake()
        {
            // The Animator on Setting.Model serves the obsolete walk code; JumpToNextNode triggers
            // the public animator field instead.
            _animator = Setting.Model.GetComponent<Animator>();

            var renders = this.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var render in renders)
                _origin_mats.Add(render.gameObject.name, render.material);
        }

        public virtual void Update() { }

        public void Init()
        {
            // The panel is chosen by position, as the child at index _playerID under the
            // player-info root, so panel order must match player IDs.
            var playerinfo = Window_BoardGame.BaseSetting._root_playerinfo.transform.GetChild(Setting._playerID).gameObject;
            playerinfo.SetActive(true);

            // Rank, Money, House and Estate are found by their parent's name among active
            // components; the rest are found by their own name with inactive objects included, so
            // hidden ones are found too.
            _ui_rank = playerinfo.GetComponentsInChildren<Image>().Where(w=>w.transform.parent.gameObject.name.Equals("Rank")).FirstOrDefault();
            _ui_money = playerinfo.GetComponentsInChildren<Text>().Where(w => w.transform.parent.gameObject.name.Equals("Money")).FirstOrDefault();
            _ui_house = playerinfo.GetComponentsInChildren<Text>().Where(w => w.transform.parent.gameObject.name.Equals("House")).FirstOrDefault();
            _ui_estate = playerinfo.GetComponentsInChildren<Text>().Where(w => w.transform.parent.gameObject.name.Equals("Estate")).FirstOrDefault();
            _ui_sad = playerinfo.GetComponentsInChildren<Image>(true).Where(w => w.transform.gameObject.name.Equals("Sad")).FirstOrDefault();
            _ui_face = playerinfo.GetComponentsInChildren<Image>(true).Where(w => w.transform.gameObject.name.Equals("Face")).FirstOrDefault();
            _ui_finger = playerinfo.GetComponentsInChildren<Image>(true).Where(w => w.transform.gameObject.name.Equals("Finger")).FirstOrDefault();
            _ui_gameover = playerinfo.GetComponentsInChildren<Image>(true).Where(w => w.transform.gameObject.name.Equals("Gameover")).FirstOrDefault();

            _ui_sad.transform.gameObject.SetActive(false);
            _ui_gameover.transform.gameObject.SetActive(false);

            _ui_money.text = FbBase.ToKoreaMoney(_money);
            _ui_house.text = "0";
            _ui_estate.text = "0";

            _salaly = CurrentBoardGame.Setting.Salary;
            // The Unity object-to-bool conversion of the cast drops every node that is not a start
            // node, and the token is placed on the first one left.
            transform.position = CurrentBoardGame.GetNodes().Where(f=>f as FbBoardNode_Start).FirstOrDefault().Pos;

            // Killing earlier tweens first stops a second Init from stacking another endless
            // pulse; the pulse loops forever (-1) toward scale 1.2 and is shown only by SetTurnUI.
            _ui_finger.transform.DOKill();
            _ui_finger.transform.DOScale(1.2f, 1).SetLoops(-1, LoopType.Yoyo);
            _ui_finger.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the move target without animating. Passing the end of the board pays the board's
        /// current player a salary before the index wraps: with 32 nodes, target 30 plus 5 gives
        /// 35, which pays and wraps to 3.
        /// </summary>
        public void MoveNode(int nodeMovement)
        {
            _moving = true;
            _targetNodeIndex += nodeMovement;

            if (_targetNodeIndex >= CurrentBoardGame.NodeCount)
            {
                //now starting point
                CurrentBoardGame.CurrentPlayer.GetSalaly();
            }
            _targetNodeIndex %= CurrentBoardGame.NodeCount;
        }

        /// <summary>
        /// Walks frame by frame toward the next node at MoveSpeed units per second and counts a
        /// node as reached within 0.05 units, repeating until _targetNodeIndex; facing is index / 8
        /// times 90 degrees, so index 10 gives 90.
        /// </summary>
        [Obsolete]
        public IEnumerator coroutine_Movement()
        {
            if (_moving == false)
            {
                yield break;
            }

            _animator.SetBool("Walk", true);

            while (true)
            {
                var currentPosition = this.LocalPosition;
                var nextNodePosition = CurrentBoardGame.GetNodePosition(_nextNodeIndex);
                var step = Setting.MoveSpeed * Time.deltaTime;

                currentPosition = Vector3.MoveTowards(currentPosition, nextNodePosition, step);

                var arrivedNextNode = Vector3.Distance(currentPosition, nextNodePosition) < 0.05f;

                this.LocalPosition = currentPosition;

                if (arrivedNextNode)
                {
                    Setting.Model.transform.localRotation = new Vector3(0, (_nextNodeIndex / 8) * 90, 0).ToQuaternion();

                    if (_nextNodeIndex == _targetNodeIndex)
                    {
                        _moving = false;
                        OnArrivedNode(CurrentBoardGame.GetNode(_nextNodeIndex));
                        _animator.SetBool("Walk", false);
                        yield break;
                    }
                    else
                    {
                        _nextNodeIndex = CurrentBoardGame.GetNextNodeIndex(_nextNodeIndex);
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Hops count nodes one at a time, each hop waiting for the one before to finish; a count
        /// of zero or less does nothing.
        /// </summary>
        public IEnumerator coroutine_StepNode(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return JumpToNextNode();
            }
        }

        /// <summary>
        /// One hop takes about 0.45 seconds, or 0.75 with a turn: a jump arc, a shared dip of
        /// player and node, an optional turn, then ThroughAction. ThroughAction runs before
        /// _nextNodeIndex moves on, so during it CurrentNode is still the node being left.
        /// </summary>
        public IEnumerator JumpToNextNode()
        {
            animator.SetTrigger("Jump");
            yield return new WaitForSeconds(0.1f);
            var nextidx = CurrentBoardGame.GetNextNodeIndex(_nextNodeIndex);
            var node = CurrentBoardGame.GetNode(nextidx);
            DOTween.Kill(this);
            var seq = transform.DOJump(node.Pos, 0.25f, 1, 0.25f);

            yield return new WaitForSeconds(0.25f);
            
            JSoundManager.Instance.PlayEffectSync("Jumping");
            // SetRelative with two yoyo loops moves down 0.2 and back, a 0.2 second bounce on
            // landing, for both the token and the node.
            transform.DOLocalMoveY(-0.2f, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);
            node.transform.DOLocalMoveY(-0.2f, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);

            yield return new WaitForSeconds(0.1f);

            // rot stays -1 for every other node type, which means no turn; each of the four listed
            // types sets a fixed facing.
            float rot = -1;
            switch (node.NodeType)
            {
                case eBoardNodeType.StartPoint: rot = 180; break;
                case eBoardNodeType.Vacation: rot = 270; break;
                case eBoardNodeType.Saving: rot = 0; break;
                case eBoardNodeType.Travel: rot = 90; break;
            }

            if(rot != -1)
            {
                var cr = transform.localRotation.eulerAngles;
                cr.y = rot;
                transform.DOLocalRotate(cr, 0.3f);
                yield return new WaitForSeconds(0.3f);
            }

            node.ThroughAction(this);

            _nextNodeIndex = nextidx;
        }

        /// <summary>
        /// Flies straight to targetNodeIndex in one higher arc and faces by side: index / 8 gives 0
        /// to 3, so 17 gives 2 and 0 degrees, and indices from 32 up leave the facing unchanged.
        /// Unlike JumpToNextNode it calls no ThroughAction, and it pays salary only when asked,
        /// after landing.
        /// </summary>
        public IEnumerator JumpToNode(int targetNodeIndex, bool salary = false)
        {
            _targetNodeIndex = targetNodeIndex;
            var node = CurrentBoardGame.GetNode(targetNodeIndex);
            var sq = transform.DOJump(node.Pos, 1, 1, 0.5f);

            // Polls once per frame until the jump tween stops playing.
            while (sq.IsPlaying())
                yield return null;

            JSoundManager.Instance.PlayEffectSync("Flying");
            transform.DOLocalMoveY(-0.2f, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);
            node.transform.DOLocalMoveY(-0.2f, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);

            yield return new WaitForSeconds(0.1f);

            float rot = -1;

            switch (targetNodeIndex / 8)
            {
                case 0: rot = 180; break;
                case 1: rot = 270; break;
                case 2: rot = 0; break;
                case 3: rot = 90; break;
            }

            if (rot != -1)
            {
                var cr = transform.localRotation.eulerAngles;
                cr.y = rot;
                transform.DOLocalRotate(cr, 0.3f);
                yield return new WaitForSeconds(0.3f);
            }

            _nextNodeIndex = targetNodeIndex;

            if (salary == true)
                GetSalaly();

        }




        [Obsolete]
        protected void updateMovement()
        {
            if (_moving == false)
            {
                return;
            }

            _animator.SetBool("Walk", true);

            var currentPosition = this.LocalPosition;
            var nextNodePosition = CurrentBoardGame.GetNodePosition(_nextNodeIndex);
            var step = Setting.MoveSpeed * Time.deltaTime;
            
            currentPosition = Vector3.MoveTowards(currentPosition, nextNodePosition, step);
            
            var arrivedNextNode = Vector3.Distance(currentPosition, nextNodePosition) < 0.05f;
            
            this.LocalPosition = currentPosition;

            if (arrivedNextNode)
            {
                Setting.Model.transform.localRotation = new Vector3(0, (_nextNodeIndex / 8) * 90, 0).ToQuaternion();

                if (_nextNodeIndex == _targetNodeIndex)
                {
                    _moving = false;

                    _animator.SetBool("Walk", false);
                    OnArrivedNode(CurrentBoardGame.GetNode(_nextNodeIndex));
                    return;
                }
                _nextNodeIndex = CurrentBoardGame.GetNextNodeIndex(_nextNodeIndex);
            }
        }
        
        public void OnArrivedNode(FbBoardNode node)
        {
            Debug.Log("OnArrivedNode:" + node.NodeIndex);
        }

        /// <summary>
        /// Adds with no bound check and refreshes the text; PlayTextEffect adds a plus sign only
        /// for positive amounts.
        /// </summary>
        public void AddMoney(int money)
        {
            _money += money;
            _ui_money.text = FbBase.ToKoreaMoney(_money);
            PlayTextEffect(_ui_money.transform, money);
            JSoundManager.Instance.PlayEffectSync("Coin");
        }
        
        /// <summary>
        /// Pays the current _salaly through AddMoney, so it gets the same text effect and coin
        /// sound.
        /// </summary>
        public void GetSalaly()
        {
            AddMoney(_salaly);
        }

        public void RiseSalaly(int rise)
        {
            _salaly += rise;
        }

        /// <summary>
        /// Lowers salary but never below zero: 100 cut by 150 gives 0.
        /// </summary>
        public void CutSalaly(int cut)
        {
            _salaly -= cut;
            _salaly = _salaly < 0 ? 0 : _salaly;
        }
        
        /// <summary>
        /// Deducts only when the balance covers the whole amount. Otherwise nothing changes and
        /// false is returned, so the caller must handle the shortfall.
        /// </summary>
        public bool PayMoney(int money)
        {
            if (CheckMoney(money) == true)
            {
                _money -= money;
                _ui_money.text = FbBase.ToKoreaMoney(_money);
                PlayTextEffect(_ui_money.transform, -money);
                JSoundManager.Instance.PlayEffectSync("Coin");
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// An equal amount passes: 100 checked against 100 returns true.
        /// </summary>
        public bool CheckMoney(int money)
        {
            return _money >= money;
        }

        public void AddHipath()
        {
            _hipath += 1;
        }

        public void UseHipath()
        {
            _hipath -= 1;
        }

        public bool CheckHipath()
        {
            return _hipath > 0;
        }

        /// <summary>
        /// Adds to any turns already locked, so two locks of 1 give 2.
        /// </summary>
        public void LockTurn(int lockcount)
        {
            _turn_lock += lockcount;
        }

        /// <summary>
        /// rank indexes RankImgs directly, so it must lie within that array.
        /// </summary>
        public void SetCurrentRank(int rank)
        {
            _ui_rank.sprite = Scene_BoardGame.Setting.RankImgs[rank];
        }

        public void GameOver()
        {
            // The rank sprite is chosen from players still in, before this player counts as out,
            // e.g. 4 players with 0 out gives index 3, the last place.
            _ui_rank.sprite = Scene_BoardGame.Setting.RankImgs[CurrentBoardGame.PlayerCount - CurrentBoardGame.GameOverPlayerCount - 1];

            _game_over = true;
            _ui_gameover.transform.gameObject.SetActive(true);
            _ui_sad.transform.gameObject.SetActive(true);
        }

        /// <summary>
        /// Buys the estate the player stands on, so CurrentNode must be an estate node. A sale
        /// halves the price with integer division, so 301 becomes 150. Only a successful payment
        /// sets the owner, updates the estate count, closes the real-estate window and adds an
        /// effect and an owner marker in the player's colour. The return value is PayMoney's
        /// result.
        /// </summary>
        public bool BuyEstate(bool sale = false)
        {
            var node = CurrentNode as FbBoardNode_Estate;
            
            var b = PayMoney(node.DataInfo.Buy / (sale ? 2  : 1));

            if (b == true)
            {
                _capitals.Add(node);
                node.Owner = this;
                _ui_estate.text = _capitals.Count().ToString();
                PlayTextEffect(_ui_estate.transform, 1, _ui_estate.fontSize);
                Window_RealEstate.OnClick_Close();

                var effect = GameObject.Instantiate(Root.GameSetting._prefab_effect.gameObject, node.transform);
                effect.GetComponent<FbEffectLine>().Active(Setting.PersonalColor);

                var nodeidx = CurrentBoardGame.GetNodeIndex(node);

                // Indices 9 to 15 and 25 to 31 rotate the effect 90 degrees; all other indices,
                // corners 8, 16 and 24 included, keep the default.
                if (nodeidx > 8 && nodeidx < 16 || nodeidx > 24 && nodeidx < 32)
                {
                    
                    effect.transform.Rotate(0, 0, 90);
                }

                //주인 마커 생성
                var marker = GameObject.Instantiate(Scene_BoardGame._prefab_marker, node.transform);
                marker.GetComponentInChildren<SpriteRenderer>().color = Setting.PersonalColor;

                // Marker placement depends on the first character of the node's GameObject name; a
                // name starting with any other character keeps the prefab's position and rotation.
                switch (node.name[0])
                {
                    case '1':
                    case '3':
                        marker.transform.localPosition = new Vector3(-0.5f, 0, 0.2f);
                        marker.transform.localEulerAngles = new Vector3(0, 0, 90);
                        break;
                    case '2':
                    case '4':
                        marker.transform.localPosition = new Vector3(0, 0.5f , 0.2f);
                        marker.transform.localEulerAngles = new Vector3(0, 0, 0);
                        break;
                }

            }

            return b;
        }

        
        /// <summary>
        /// Spawns a floating text under parent that rises 30 units over 2 seconds and is destroyed
        /// at the same moment; a fontsize of -1 keeps the prefab's size. The value is formatted as
        /// money even when it is a count, as for estates.
        /// </summary>
        public void PlayTextEffect(Transform parent, int value, int fontsize = -1)
        {
            var item = GameObject.Instantiate(Window_BoardGame.BaseSetting._prefab_effect_text, parent);
            var txt = item.GetComponent<Text>();
            txt.text = (value > 0 ? "+" : "") + FbBase.ToKoreaMoney(value);
            if (fontsize != -1)
                txt.fontSize = fontsize;

            item.transform.DOLocalMoveY(30, 2).SetEase(Ease.OutCubic);
            GameObject.Destroy(item.gameObject, 2);
        }

        /// <summary>
        /// Counts the villa, hotel and building flags across all owned estates, so one estate adds
        /// up to 3: a villa plus a hotel counts 2. Owned nodes that are not estates are skipped.
        /// </summary>
        public void SetBuildingCount()
        {
            int count = 0;
            foreach(var capital in _capitals)
            {
                if(capital as FbBoardNode_Estate)
                {
                    if ((capital as FbBoardNode_Estate)._build_villa)
                        count++;
                    if ((capital as FbBoardNode_Estate)._build_hotel)
                        count++;
                    if ((capital as FbBoardNode_Estate)._build_building)
                        count++;
                }
            }

            _ui_house.text = count.ToString();
        }

        /// <summary>
        /// Uses full opacity on this player's turn and 0.2 otherwise. The sad face takes the
        /// opacity once the player is out, the normal face before that, and the finger shows only
        /// on the player's turn.
        /// </summary>
        public void SetTurnUI(bool is_my_turn)
        {
            float alpha = is_my_turn ? 1 : 0.2f;

            if (_game_over == true)
            {
                _ui_sad.color = new Color(1, 1, 1, alpha);
            }
            else
            {
                _ui_face.color = new Color(1, 1, 1, alpha);
            }

            _ui_finger.gameObject.SetActive(is_my_turn);
        }

        /// <summary>
        /// Returns a new array of owned nodes of that type, empty if there are none.
        /// </summary>
        public FbBoardNode[] GetCapital(eBoardNodeType type)
        {
            return _capitals.Where(w => w.NodeType == type).ToArray();
        }

        /// <summary>
        /// Switches every child skinned renderer to the shared alpha material, or back to the one
        /// recorded in Awake when origin is true; a renderer whose name was not recorded then
        /// throws KeyNotFoundException.
        /// </summary>
        public void ChangeMat(bool origin)
        {
            var renders = this.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var render in renders)
                render.material = origin ? _origin_mats[render.gameObject.name] : Root.GameSetting.AlphaMat;
        }
    }
}
