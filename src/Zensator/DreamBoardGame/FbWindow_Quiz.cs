/*
 * Runs the city quiz shown before a real-estate action. Init loads the quiz table, Open picks a
 * random quiz for the city and wires the answer buttons, and a button press runs
 * coroutine_checkanswer. That coroutine shows the comment with a correct or wrong popup and counts
 * correct answers on the board game. After the popup closes it opens the real-estate window with
 * the answer as its discount flag, then hides itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

namespace Zensator.DreamBoardGame
{
    public class FbWindow_Quiz : FbBaseObject
    {
        [Serializable]
        public class NSetting
        {
            // Quiz
            public Text _quiz;
            public Text[] _options;
            public GameObject _option_root;
            public Button[] _btn_options;
            // OX
            public GameObject _ox_root;
            public Button[] _btn_ox;
        }

        [Serializable]
        public class NPopup
        {
            public GameObject _quiz_root;
            public GameObject _comment_root;
            public GameObject _correct;
            public GameObject _wrong;
            public Text _comment;
        }

        public NSetting Setting = new NSetting();
        public NPopup Popup     = new NPopup();
        private FbDataInfo_Quiz[] _database_quiz;

        public void Awake()
        {
        }

        public void Init()
        {
            // Always reads the first quiz asset, whatever the stage.
            _database_quiz = FbBase.ConvertFromTextAsset<FbDataInfo_Quiz>(FbRoot.Instance.GameSetting._database_quiz[0]);
        }

        /// <summary>
        /// Open
        /// </summary>
        public void Open(string city_name, eEstateWindowType type)
        {
            gameObject.SetActive(true);
            Popup._quiz_root.SetActive(true);
            Popup._comment_root.SetActive(false);

            if (_database_quiz.IsNullOrEmpty())
                return;

            // 퀴즈 정보 해당 도시에 일치하는 정보만 추출
            FbDataInfo_Quiz[] quizzes = _database_quiz.Where(w => w.City == city_name).ToArray();
            // A city with no quiz leaves the window as it is with no quiz data.
            if (quizzes.IsNullOrEmpty())
                return;

            // 퀴즈 랜덤하게 추출 및 데이터 세팅
            FbDataInfo_Quiz data = quizzes[UnityEngine.Random.Range(0, quizzes.Length)];
            // Quotes are stripped, and every occurrence of the city name is wrapped in a red
            // rich-text tag.
            Setting._quiz.text = data.Quiz.Replace("\"", "").Replace(data.City, "<color=red>" + data.City + "</color>");
            Popup._comment.text = data.Comment.Replace("\"", "");

            // OX 퀴즈
            if(data.Option3.IsEmpty() && data.Option4.IsEmpty())
            {
                // Empty third and fourth options mark an O/X quiz that uses two buttons.
                Setting._ox_root.SetActive(true);
                Setting._option_root.SetActive(false);

                for(int i = 0; i < 2; i++)
                {
                    // The answer is matched by substring, so "2" makes only the second button
                    // correct while "13" would mark buttons 1 and 3; answer is a loop-local, so
                    // each listener keeps its own value.
                    bool answer = data.Answer.Contains((i + 1).ToString());
                    // Listeners are cleared first so callbacks from an earlier quiz do not fire as
                    // well.
                    Setting._btn_ox[i].onClick.RemoveAllListeners();
                    Setting._btn_ox[i].onClick.AddListener(() => { OnClick_Check(answer, type); });
                }
            }
            // 총 4지선지 퀴즈
            else
            {
                Setting._option_root.SetActive(true);
                Setting._ox_root.SetActive(false);

                Setting._options[0].text = data.Option1.Replace("\"", "");
                Setting._options[1].text = data.Option2.Replace("\"", "");
                Setting._options[2].text = data.Option3.Replace("\"", "");
                Setting._options[3].text = data.Option4.Replace("\"", "");

                for(int i = 0; i < Setting._btn_options.Length; i++)
                {
                    bool answer = data.Answer.Contains((i + 1).ToString());
                    Setting._btn_options[i].onClick.RemoveAllListeners();
                    Setting._btn_options[i].onClick.AddListener(() => { OnClick_Check(answer, type); });
                }
            }
        }

        /// <summary>
        /// OnClick
        /// </summary>
        public void OnClick_Check(bool answer, eEstateWindowType type)
        {
            StartCoroutine(coroutine_checkanswer(answer, type));
        }

        public IEnumerator coroutine_checkanswer(bool answer, eEstateWindowType type)
        {
            Popup._quiz_root.SetActive(false);
            Popup._comment_root.SetActive(true);

            if(answer)
            {
                JSoundManager.Instance.PlayEffectSync("Correct", 1f);
                // Adds to the board game's count that FbWindow_Result displays.
                CurrentBoardGame._correct_count++;
                Popup._correct.SetActive(true);
                
                // Waits until something else deactivates the popup; nothing in this coroutine
                // closes it.
                while (Popup._correct.activeSelf)
                    yield return null;
            }
            else
            {
                JSoundManager.Instance.PlayEffectSync("Wrong", 1f);
                Popup._wrong.SetActive(true);
                
                while (Popup._wrong.activeSelf)
                    yield return null;
            }

            // A correct answer opens the real-estate window with its half-price flag set; it opens
            // before this window hides, so the board game's wait on either window never sees both
            // closed.
            Window_RealEstate.Open(type, answer);
            gameObject.SetActive(false);
        }

        public void OnClick_Close()
        {
            gameObject.SetActive(false);
        }
    }
}
