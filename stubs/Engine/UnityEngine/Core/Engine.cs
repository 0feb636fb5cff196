// Stand-in for the Unity engine: the player loop, as the public entry the host and the tests step.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 0.02f;

        private static readonly LoopSynchronizationContext s_context = new LoopSynchronizationContext();
        private static double s_fixedAccumulator;
        internal static int s_pendingWebRequests;

        public static event Action<float> Tick;

        public static bool QuitRequested { get; internal set; }

        public static int PendingWebRequests
        {
            get { return Volatile.Read(ref s_pendingWebRequests); }
        }

        public static IEnumerable<GameObject> AllObjects
        {
            get { return Lifecycle.Objects.FindAll(o => !o._destroyed); }
        }

        public static void Step(int frames = 1)
        {
            s_context.Install();
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            Step(FramesFor(seconds));
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            s_context.Install();
            int frames = FramesFor(maxSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        public static int FramesFor(float seconds)
        {
            return Math.Max(0, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        private static void Frame()
        {
            // Each frame advances time by exactly FrameTime, scaled by timeScale, unlike Unity,
            // where deltaTime follows real elapsed time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_time += Time.deltaTime;
            Time.frameCount++;

            Input.BeginFrame();
            s_context.RunPending();
            Lifecycle.RunStarts();

            float frameDelta = Time.deltaTime;
            s_fixedAccumulator += frameDelta;
            float fixedStep = Time.fixedDeltaTime;
            if (fixedStep > 0f)
            {
                // Nothing caps the number of fixed steps in one frame here, unlike Unity, where
                // Time.maximumDeltaTime limits them.
                while (s_fixedAccumulator >= fixedStep - 1e-6)
                {
                    s_fixedAccumulator -= fixedStep;
                    Time.deltaTime = fixedStep;
                    Lifecycle.RunFixedUpdates();
                    try
                    {
                        Physics.Simulate(fixedStep);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            Time.deltaTime = frameDelta;

            Lifecycle.RunUpdates();
            Coroutines.RunFrame();
            RaiseTick(frameDelta);
            Lifecycle.RunPendingDestroys();
        }

        private static void RaiseTick(float deltaTime)
        {
            Action<float> tick = Tick;
            if (tick == null)
            {
                return;
            }
            foreach (Action<float> handler in tick.GetInvocationList())
            {
                try
                {
                    handler(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static void Reset()
        {
            Lifecycle.DestroyAll();
            Coroutines.Clear();
            s_context.Clear();
            Time.Reset();
            s_fixedAccumulator = 0;
            Input.Reset();
            Resources.s_assets.Clear();
            Gizmos.Lines.Clear();
            QuitRequested = false;
            Application.absoluteURL = "";
            EventSystem.current = null;
        }

        public static void RegisterResource(string path, Object asset)
        {
            Resources.s_assets[path] = asset;
        }

        public static void DrawGizmos()
        {
            Gizmos.Lines.Clear();
            Lifecycle.DrawGizmos();
        }

        public static void MouseMove(Vector2 screenPos)
        {
            Input.QueueMouseMove(screenPos);
        }

        public static void MouseDown(int button = 0)
        {
            Input.QueueButton(button, true);
        }

        public static void MouseUp(int button = 0)
        {
            Input.QueueButton(button, false);
        }
    }

    // Runs posted callbacks (e.g. awaited task continuations) in the frame, on the loop's thread.
    internal sealed class LoopSynchronizationContext : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback callback, object state)> _queue = new Queue<(SendOrPostCallback, object)>();

        internal void Install()
        {
            if (SynchronizationContext.Current != this)
            {
                SynchronizationContext.SetSynchronizationContext(this);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_queue)
            {
                _queue.Enqueue((d, state));
            }
        }

        // Runs the callbacks queued before this call; ones they queue run in the next frame.
        internal void RunPending()
        {
            int count;
            lock (_queue)
            {
                count = _queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback callback, object state) item;
                lock (_queue)
                {
                    item = _queue.Dequeue();
                }
                try
                {
                    item.callback(item.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Clear()
        {
            lock (_queue)
            {
                _queue.Clear();
            }
        }
    }
}
