// NGUI event receiver (on every button: taps and presses come as OnClick/OnPress messages).
using UnityEngine;

public class UIGameEvent : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject obj, int nIndex);
    public delegate void BoolDelegate(GameObject obj, bool bState, int nIndex);

    public VoidDelegate onClick;    //点击
    public BoolDelegate onPress;    //按下 / 松开
    public int m_nIndex;            //按钮下标，随事件传出

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject, m_nIndex);
        }
    }

    void OnPress(bool bState)
    {
        if (onPress != null)
        {
            onPress(gameObject, bState, m_nIndex);
        }
    }
}
