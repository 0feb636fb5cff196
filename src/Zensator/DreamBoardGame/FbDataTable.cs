/*
 * Row types for the quiz and estate tables, filled field by field from tab-separated text, so each
 * public field name must match a column header.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Zensator.DreamBoardGame
{
    /* Quiz Info - QuizTable :: 퀴즈정보 */
    [Serializable]
    public class FbDataInfo_Quiz : JDataInfo
    {
        /* items */
        public string Quiz;
        public string City;
        public string Answer;
        public string Option1;
        public string Option2;
        public string Option3;
        public string Option4;
        public string Comment;
    }

    /* Estate Info - EstateTable :: 도시정보 */
    [Serializable]
    public class FbDataInfo_Estate : JDataInfo
    {      
        /* items */
        public int Idx;
        public string Name;
        public eBoardNodeType Type;
        public eEstateRank Rank;
        public int Buy;
        public int Royaltie;
        /// <summary>
        /// A runtime link from an estate row to its board node, kept out of serialization.
        /// </summary>
        [NonSerialized] public FbBoardNode _node;
    }
}
