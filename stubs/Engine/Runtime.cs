// Stand-in for Unity's Time, Input, KeyCode, Screen, SleepTimeout, Application, Debug, Random, Handheld, Shader and WaitForSeconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        // FixedUpdate 里也是这一帧的步长
        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float time
        {
            get { return Engine.s_fTime; }
        }

        public static float realtimeSinceStartup
        {
            // Returns the engine time, the same as Time.time; in Unity this is real time,
            // unaffected by time scale.
            get { return Engine.s_fTime; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        // 主机用：下一帧里按下
        public static void PressKey(KeyCode key)
        {
            s_Keys.Add(key);
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;

        public static int height { get; set; } = 640;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; }

        // 结束主机的循环
        public static void Quit()
        {
            Engine.s_bQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>
        /// These debug draw calls do nothing here; Unity draws the lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Random
    {
        static int s_nSeed = Environment.TickCount;
        static System.Random s_Random = new System.Random(s_nSeed);

        public static int seed
        {
            get { return s_nSeed; }
            set
            {
                s_nSeed = value;
                s_Random = new System.Random(value);
            }
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        // 上界不含
        public static int Range(int min, int max)
        {
            return min < max ? s_Random.Next(min, max) : min;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; Unity vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The delay is ignored here; in Unity, a coroutine that yields this resumes after that
        /// many scaled seconds.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
        }
    }
}
