using UnityEngine;

/// <summary>
/// Ui bag drag.
/// </summary>
public class UiBagDrag : MonoBehaviour
{
    private Client m_Client;
	private float x;
	void Awake()
    {
        m_Client = Client.GetInstance();	
	}

    void OnPress(bool state)
    {
        if (state)
        {
            x = Input.mousePosition.x;
        }
        else
        {
            
            float ol = Input.mousePosition.x - x;
			
            // A horizontal drag of more than 10 pixels counts as a swipe. Rightward pages back and
            // leftward pages forward. Shorter drags do nothing.
            if (ol > 10) //表示向右移动
            {
                m_Client.m_MapWin.Map_BackBt_Event(gameObject, 0);
            }
            else if (ol < -10) //表示向左移动
            {
                m_Client.m_MapWin.Map_FrontBt_Event(gameObject, 0); 
            }
        }
    }
}
