/*
 * Connects the game to methods on the current Android activity. Start registers this component
 * with Client and fetches the activity once, and each other member calls a Java method of its own
 * name through that handle. Most getters fall back to 0, or to a fixed description, when the Java
 * call throws. Payment is split in two: Order sends an item id out, and OrderBack takes a result
 * string and reports it to the prompt and shop windows.
 */
using UnityEngine;
using System;

public class RunSdk : MonoBehaviour {

    private AndroidJavaClass jc;
    /// <summary>
    /// Activity handle set in Start. A getter called before Start has run hits a null here, and its
    /// catch block turns that into the fallback value.
    /// </summary>
    private AndroidJavaObject jo;

    void Start ()
    {
        Client.GetInstance().m_RunSdk = this;

        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public int GetRunType()
    {
        try
        {
            return jo.Call<int>("GetRunType");
        }
        catch (Exception)
        {

        }
        return 0;
    }

    public string GetCompanyDesc()
    {
        try
        {
            return jo.Call<string>("GetCompanyDesc");
        }
        catch (Exception)
        {
            // Fixed two-line description used only when the Java call fails.
            return "游戏名称：暴力摩托2015\n应用类型：赛车竞速";
        }
    }


    public int GetPhoneType()
    {
        try
        {
            return jo.Call<int>("GetPhoneType");
        }
        catch (Exception) { }
        return 0;
    }

    public int GetPopupOrder()
    {
        try
        {
            return jo.Call<int>("GetPopupOrder");
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public int GetMoreGame()
    {
        try
        {
            return jo.Call<int>("GetMoreGame");
        }
        catch (Exception)
        {
            
        }
        return 0;
    }

    /// <summary>
    /// Unlike the getters, this has no try, so a failing Java call or a missing handle throws to
    /// the caller.
    /// </summary>
    public void Order(int nId)
    {
        Debug.Log("支付请求: " + nId);
        jo.Call("Order", nId);
    }


    /// <summary>
    /// Expects text of the form code,id with both parts integers, e.g. "1,5" is a success for item
    /// 5. Input with fewer than two parts or a non-numeric part throws from the indexing or from
    /// int.Parse.
    /// </summary>
    public void OrderBack(string str)
    {
        Debug.Log("支付回调: " + str);
        string[] str_ary = str.Split(',');
        int nCode = int.Parse(str_ary[0]);
        int nId = int.Parse(str_ary[1]);
        Debug.Log(nCode);
        Debug.Log(nId);
        // Code 0 is the only failure value. Any other code counts as success and hands the id to
        // BuyItemBack.
        if (nCode == 0)
        {
            Client.GetInstance().m_PromptWin.ShowConfirm("支付失败", null);
        }
        else
        {
            Client.GetInstance().m_PromptWin.ShowConfirm("支付成功", null);
            Client.GetInstance().m_PublicWin.BuyItemBack(nId);
        }
    }

    public void MoreGame()
    {
        try
        {
            jo.Call("MoreGame");
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    public int ExitGame()
    {
        try
        {
            return jo.Call<int>("ExitGame");
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return 0;
    }

    public void OnExitGame()
    {
        Application.Quit();
    }
}
