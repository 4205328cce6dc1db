/*
 * Turns a horizontal swipe on this widget into map page turns. The press stores the pointer x. On
 * release, a drag of more than 10 pixels to the right goes back a page, and more than 10 to the
 * left goes forward.
 */
using UnityEngine;

public class UiBagDrag : MonoBehaviour
{
    private Client m_Client;
	private float m_nPressX;
	void Awake()
    {
        m_Client = Client.GetInstance();	
	}

    void OnPress(bool state)
    {
        if (state)
        {
            m_nPressX = Input.mousePosition.x;
        }
        else
        {
            
            float nOffset = Input.mousePosition.x - m_nPressX;
			
            if (nOffset > 10) //表示向右移动
            {
                m_Client.m_MapWin.Map_BackBt_Event(gameObject, 0);
            }
            else if (nOffset < -10) //表示向左移动
            {
                m_Client.m_MapWin.Map_FrontBt_Event(gameObject, 0); 
            }
        }
    }
}
