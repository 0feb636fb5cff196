/*
 * Keeps the best star count for each grade, stage and level in a 1×1×6 array, mirrors it in a JSON
 * tree keyed "gradeN"/"stageN", and syncs that tree with the server. CheckNewRecord raises a
 * record and calls SendStarData, which writes the value into the tree and posts the whole tree.
 * GetStarData replaces the tree with the server's copy, refills the array from it, then asks a
 * StarActiveManager to redraw. Both requests run as coroutines started on the NetworkManager
 * singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class StarDataManager : MonoBehaviour
{
    // 싱글톤
    private static StarDataManager _instance;
    public static StarDataManager Instance => _instance;

    // 서버 전송 단위 (이 디렉토리 자체가 하나의 게임이기 때문에 완료 시 1만 넘겨줌)
    // 등급
    public const int MAX_GRADE = 1;
    // 회차
    public const int MAX_STAGE = 1;
    // 난이도
    public const int MAX_LEVEL = 6;
    
    // 데이터
    private int[, ,] starDatas = new int[MAX_GRADE, MAX_STAGE, MAX_LEVEL];
    /// <summary>
    /// After a load this holds the server's tree, so later sends carry that tree plus any updated
    /// entries.
    /// </summary>
    private JSONNode jsonData = new JSONObject();
    public int[, ,] StarDatas
    {
        get => starDatas;
        set => starDatas = value;
    }

    // 서버 전송 시 사용하는 경로
    private string sendPath = "game/prog/detail/save";
    private string getPath = "game/get/prog/detail";
    
    // 성적별 지급 별(3,2,1) 갯수
    public static int CheckStarCount(int rank)
    {
        // Rank 1 gives 3 stars, rank 2 gives 2, and rank 3 gives 1.
        return 4 - rank;
    }

    private void Awake()
    {
        // Each Awake overwrites the static field, so Instance returns the last instance to wake.
        _instance = this;
    }

    // 난이도별 획득 별 갯수
    public void CheckNewRecord(int grade, int stage, int level, int curStar)
    {
        // Only a strictly higher count is stored and sent; an equal or lower result changes
        // nothing.
        if (StarDatas[grade, stage, level] < curStar)
        {
            StarDatas[grade, stage, level] = curStar;
            SendStarData(grade, stage, level);
        }
    }

    
    // 서버 송신
    public void SendStarData(int grade, int stage, int level)
    {
        // Array indices are zero-based but JSON keys are one-based, so grade 0, stage 0 maps to
        // grade1/stage1.
        if (jsonData["grade"+(grade+1)]["stage"+(stage+1)] == null)
        {
            // A new stage array gets MAX_LEVEL zeros so the level index below is in range; level
            // 5, for example, writes the sixth slot.
            jsonData["grade"+(grade+1)]["stage"+(stage+1)] = new JSONArray();
            for (int i = 0; i < MAX_LEVEL; i++)
                jsonData["grade"+(grade+1)]["stage"+(stage+1)].Add(0);
        }
        jsonData["grade"+(grade+1)]["stage" + (stage+1)][level] = StarDatas[grade, stage, level];
        
        // The whole tree is posted on every new record, not just the changed level.
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(SendToServer());
    }

    // 서버수신
    public void GetStarData()
    {
        SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(GetFromServer());
    }

    // 코루틴 송신 매서드
    IEnumerator SendToServer()
    {
        Debug.Log("[송신할 데이터] " + jsonData.ToString());

        WWWForm form = new WWWForm();
        form.AddField("gameId", NetworkManager.GameId);
        // The tree goes as one serialized string field rather than as one field per level.
        form.AddField("starData", jsonData.ToString());
        form.AddField("uuid", NetworkManager.uuid);

        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(
            NetworkManager.GameConnect(sendPath, form, data =>
            {
                try
                {
                    var json = SimpleJSON.JSONNode.Parse(data);
                    var resultCode = json["code"].AsInt;
                    // A code of 1 marks success; any other code only logs the server's error
                    // field.
                    if (resultCode == 1)
                    {
                        Debug.Log("[송신 성공]");
                    }
                    else
                    {
                        Debug.LogWarning("[송신 실패] " + json["error"]);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[송신 중 알 수 없는 오류] " + e.Message);
                }
            }));
    }
    
    // 코루틴 수신 매서드
    IEnumerator GetFromServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", NetworkManager.uuid);
        form.AddField("gameId", NetworkManager.GameId);

        yield return SingletonDonDestoryMono<NetworkManager>.Instance.StartCoroutine(
            NetworkManager.GameConnect(getPath, form, data =>
            {
                try
                {
                    var json = SimpleJSON.JSONNode.Parse(data);
                    var resultCode = json["code"].AsInt;

                    if (resultCode == 1)
                    {
                        // progDetailContent holds JSON as a string, so it is parsed a second time
                        // and replaces the local tree.
                        jsonData = SimpleJSON.JSON.Parse(json["data"]["progDetailContent"]);

                        for (int i = 0; i < MAX_GRADE; i++)
                        {
                            for (int j = 0; j < MAX_STAGE; j++)
                            {
                                for (int k = 0; k < MAX_LEVEL; k++)
                                {
                                    StarDatas[i, j, k] =
                                        (int)jsonData["grade" + (i + 1)]["stage" + (j + 1)][k];
                                }
                            }
                        }

                        // Stars are redrawn only if a StarActiveManager exists in the scene; any
                        // exception in this callback is caught and logged below.
                        var star = FindObjectOfType<StarActiveManager>();
                        if (star != null)
                        {
                            star.InitStars();
                        }
                    }
                    else
                    {
                        Debug.LogWarning("[수신 실패] " + json["error"]);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[수신 중 알 수 없는 오류] " + e.Message);
                }
            }));
    }
}
