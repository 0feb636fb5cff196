using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Zensator;
using Zensator.Network;

/// <summary>
/// Login, stage clear and quit notices to the game server. Answers are JSON: {"code":1,...} on
/// success, another code with "error" otherwise. A guest (no "uuid" in the launch address) sends
/// nothing.
/// </summary>
public class NetworkManager : SingletonDonDestoryMono<NetworkManager>
{
    public const int GameId = 6;

    public static string uuid;
    public static bool isLogin;
    public static bool isGuestLogin;

    private const string loginPath = "game/login";
    private const string stageClearPath = "game/stage/clear";
    private const string quitPath = "game/quit";

    /// <summary>
    /// Without a "uuid" in the launch address the login is a guest's and is done at once; with
    /// one, isLogin is set when the server accepts it, and the star records are then loaded.
    /// </summary>
    public static void Login()
    {
        uuid = JUtil.GetParameterInUrl("uuid");
        if (uuid.IsEmpty())
        {
            isGuestLogin = true;
            isLogin = true;
            JLogger.Write("[Login] Guest");
            return;
        }

        isGuestLogin = false;

        WWWForm form = newForm();

        Instance.StartCoroutine(GameConnect(loginPath, form, data =>
        {
            if (checkAnswer("Login", data))
            {
                isLogin = true;
                if (StarDataManager.Instance != null)
                {
                    StarDataManager.Instance.GetStarData();
                }
            }
        }));
    }

    public static void StageClear(int grade, int stage, int level)
    {
        if (isGuestLogin || uuid.IsEmpty())
        {
            return;
        }

        WWWForm form = newForm();
        form.AddField("grade", grade);
        form.AddField("stage", stage);
        form.AddField("level", level);

        Instance.StartCoroutine(GameConnect(stageClearPath, form, data => checkAnswer("StageClear", data)));
    }

    public static void QuitGame(bool isQuit)
    {
        if (isGuestLogin || uuid.IsEmpty())
        {
            return;
        }

        WWWForm form = newForm();
        form.AddField("isQuit", isQuit ? "true" : "false");

        Instance.StartCoroutine(GameConnect(quitPath, form, data => checkAnswer("QuitGame", data)));
    }

    /// <summary>
    /// Posts the form to the server path and hands the answer's text to the callback. A failed
    /// request is logged and the callback is not called.
    /// </summary>
    public static IEnumerator GameConnect(string path, WWWForm form, Action<string> callback)
    {
        using (var req = UnityWebRequest.Post(JWebBase.MakeUrl(JWebBase.BaseUrl, path), form))
        {
            yield return req.SendWebRequest();

            if (req.result == UnityWebRequest.Result.Success)
            {
                callback?.Invoke(req.downloadHandler.text);
            }
            else
            {
                Debug.LogWarning("[" + path + "] " + req.error);
            }
        }
    }

    private static WWWForm newForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("uuid", uuid);
        form.AddField("gameId", GameId);
        return form;
    }

    /// <summary>
    /// True for code 1; any other code, or an answer that is not JSON, is logged.
    /// </summary>
    private static bool checkAnswer(string name, string data)
    {
        try
        {
            var json = SimpleJSON.JSONNode.Parse(data);
            if (json["code"].AsInt == 1)
            {
                Debug.Log("[" + name + "] OK");
                return true;
            }

            Debug.LogWarning("[" + name + " failed] " + (string)json["error"]);
        }
        catch (Exception e)
        {
            Debug.LogError("[" + name + " error] " + e.Message);
        }
        return false;
    }
}
