// Prompt window script (added to the UI Anchor after the PromptWin window loads).
using UnityEngine;

/// <summary>
/// 提示框：PromptWin/Info/text 显示文字，PromptWin/Info/ok 关闭后回调。
/// </summary>
public class PromptWin : MonoBehaviour
{
    public delegate void ConfirmDelegate();

    private Client m_Client;
    private GameObject m_Win;
    private UILabel m_TextLabel;
    private ConfirmDelegate m_OnConfirm;

    void Awake()
    {
        m_Client = Client.GetInstance();
        m_Client.m_PromptWin = this;

        // The window was loaded under the Anchor just before this script was added there.
        m_Win = transform.Find("PromptWin").gameObject;
        m_TextLabel = m_Win.transform.Find("Info").Find("text").GetComponent<UILabel>();
        m_Win.transform.Find("Info").Find("ok").GetComponent<UIGameEvent>().onClick = PromptWin_OkBt_Event;

        m_Win.SetActive(false);
    }

    public void ShowConfirm(string strText, ConfirmDelegate onConfirm)
    {
        m_OnConfirm = onConfirm;
        m_TextLabel.text = strText;
        m_Win.SetActive(true);
    }

    void PromptWin_OkBt_Event(GameObject obj, int index)
    {
        SoundManger.playOneShot(Comm.SOUND_BTN);

        // Hidden first, so a callback may open the prompt again.
        m_Win.SetActive(false);
        if (m_OnConfirm != null)
        {
            m_OnConfirm();
        }
    }
}
