// Stand-in for Unity's Android bridge (AndroidJavaObject/Class) with the billing SDK's activity behind it.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        // 设备上没有这个 SDK 方法时抛出
        public T Call<T>(string methodName, params object[] args)
        {
            // In this stub every call throws as if the method were missing. Unity invokes the real
            // Java method and returns its result.
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "'");
        }

        public virtual void Call(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "'");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private string m_strClassName;

        public AndroidJavaClass(string className)
        {
            m_strClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity resolves here; Unity reads any static Java field.
            if (m_strClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new BillingStandIn();
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "'");
        }
    }

    // 计费 SDK 的替身：只认识 Order，回调 RunSdk.OrderBack("0,<id>")；只有测试自己能让它回答已支付
    public class BillingStandIn : AndroidJavaObject
    {
        public static bool AnswerPaid;

        public override void Call(string methodName, params object[] args)
        {
            if (methodName != "Order")
            {
                base.Call(methodName, args);
                return;
            }
            com.unity3d.player.UnityPlayer.UnitySendMessage("RunSdk", "OrderBack", (AnswerPaid ? "1," : "0,") + args[0]);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string arg)
        {
            UnityEngine.GameObject obj = UnityEngine.GameObject.Find(objectName);
            if (obj != null)
            {
                obj.SendMessage(methodName, arg);
            }
        }
    }
}
