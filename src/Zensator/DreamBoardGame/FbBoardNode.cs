/*
 * Base type for a board square: it holds a serialized node type, an index, a display name and an
 * owning player. Each subclass sets its type in Awake and overrides PlayAction, which runs when a
 * player lands, and ThroughAction, which runs when a player passes. The game reads NodeType
 * through Setting, so Awake must run before anyone checks a node's type.
 */
using UnityEngine;

namespace Zensator.DreamBoardGame
{
    public class FbBoardNode : FbBaseObject
    {
        [System.Serializable]
        public class NSetting
        {
            public eBoardNodeType NodeType;
        }
        public NSetting Setting = new NSetting();
        private int _nodeIndex;
        protected string _name;
        protected FbPlayer _owner;


        //Prop
        public eBoardNodeType NodeType => Setting.NodeType;
        public int NodeIndex { get => _nodeIndex; set => _nodeIndex = value; }
        public string NodeName => _name;

        public FbPlayer Owner { get => _owner; set => _owner = value; }

        /// <summary>
        /// Drops the height, so the position lies on the y = 0 ground plane whatever the node's own
        /// height is.
        /// </summary>
        public Vector3 Pos => new Vector3(transform.position.x, 0, transform.position.z);


        //Func
        public virtual void Awake()
        {
        }

        public virtual void Init(JDataInfo data = null)
        {
        }

        public virtual void PlayAction(FbPlayer player)
        {
            switch (Setting.NodeType)
            {
                case eBoardNodeType.Vacation:
                    break;
                case eBoardNodeType.Travel:
                    break;
                case eBoardNodeType.Saving:
                    break;
            }
        }

        /// <summary>
        /// In the base class, only a StartPoint node does anything on pass-through: it pays the
        /// salary.
        /// </summary>
        public virtual void ThroughAction(FbPlayer player)
        {
            switch (Setting.NodeType)
            {
                case eBoardNodeType.StartPoint:
                    player.GetSalaly();
                    break;
            }
        }
    }
}
