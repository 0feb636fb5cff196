// Stand-in for the Unity engine: UnityEngine.Input and Touch (fed through Engine.MouseMove/MouseDown/MouseUp).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; }
    }

    public static class Input
    {
        private const int Buttons = 3;
        private static readonly bool[] s_down = new bool[Buttons];
        private static readonly bool[] s_up = new bool[Buttons];
        private static Vector3 s_mousePosition;
        private static Vector2 s_mouseDelta;
        private static readonly Touch[] s_touches = new Touch[0];

        private static Vector3 s_pendingMousePosition;
        private static readonly List<(int button, bool down)> s_pendingButtons = new List<(int, bool)>();

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < Buttons && s_down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < Buttons && s_up[button];
        }

        /// <summary>
        /// In this stub, names other than Mouse X and Mouse Y give 0. Unity throws for an axis that
        /// is not set up in the Input Manager, and reads keys or sticks for axes such as
        /// Horizontal.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return s_mouseDelta.x * 0.1f;
                case "Mouse Y":
                    return s_mouseDelta.y * 0.1f;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// No touches are ever fed in, so this stub always reports 0. Unity reports the touches
        /// currently on the screen.
        /// </summary>
        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        internal static void QueueMouseMove(Vector2 position)
        {
            s_pendingMousePosition = new Vector3(position.x, position.y, 0f);
        }

        internal static void QueueButton(int button, bool down)
        {
            s_pendingButtons.Add((button, down));
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < Buttons; i++)
            {
                s_down[i] = false;
                s_up[i] = false;
            }
            s_mouseDelta = new Vector2(s_pendingMousePosition.x - s_mousePosition.x, s_pendingMousePosition.y - s_mousePosition.y);
            s_mousePosition = s_pendingMousePosition;
            foreach ((int button, bool down) in s_pendingButtons)
            {
                if (button < 0 || button >= Buttons)
                {
                    continue;
                }
                if (down)
                {
                    s_down[button] = true;
                }
                else
                {
                    s_up[button] = true;
                }
            }
            s_pendingButtons.Clear();
        }

        internal static void Reset()
        {
            for (int i = 0; i < Buttons; i++)
            {
                s_down[i] = false;
                s_up[i] = false;
            }
            s_mousePosition = Vector3.zero;
            s_pendingMousePosition = Vector3.zero;
            s_mouseDelta = Vector2.zero;
            s_pendingButtons.Clear();
        }
    }
}
