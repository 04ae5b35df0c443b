// Stand-in for the Unity player's frame loop: Start, Update, coroutines and OnGUI each frame in
// creation order, then the destruction of what was destroyed during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step advances Time, then calls Start on each active, enabled script that has not started,
    /// calls Update on each started one, resumes the coroutines whose wait is over, calls OnGUI,
    /// and finally applies the Destroy calls queued during the frame. It repeats that last step
    /// until no new ones are queued. Unlike Unity, it never calls FixedUpdate, LateUpdate or
    /// OnDestroy, and it calls OnGUI only once per frame; the scripts of a destroyed object get
    /// OnDisable at most. Start and Update run over a list of scripts taken at the start of the
    /// frame, so an object created during the frame first gets Start on the next one. A
    /// WaitForSeconds resumes once Time.time comes within 1e-5 seconds of its wake time.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();

        /// <summary>Forgets every object, coroutine, key and touch, as a newly started player would.</summary>
        public static void Reset()
        {
            scene = new List<GameObject>();
            coroutines = new List<Coroutine>();
            pendingDestroy = new List<Object>();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.Reload();
            Application.ResetQuit();
            // The services' SDKs start anew with the player.
            GoogleIABManager.Reset();
            AdColony.Ads.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            AppLovin.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            Facebook.Unity.FB.Reset();
            TapjoyUnity.Tapjoy.Reset();
        }

        /// <summary>Takes a prefab out of the scene: it is kept for Instantiate and never runs.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            RemoveTree(go);
            return go;
        }

        static void RemoveTree(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform t in go.transform) RemoveTree(t.gameObject);
        }

        /// <summary>Every object of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => scene.Where(g => g);

        /// <summary>Runs one frame of <paramref name="deltaTime"/> seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            foreach (MonoBehaviour mb in live)
                if (mb.started && Runs(mb)) mb.Call("Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.Ready()) Guard(co.Step);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in Live())
                if (mb.started && Runs(mb)) mb.Call("OnGUI");
            FlushDestroyed();
        }

        /// <summary>Unity logs an exception thrown by a script's callback and goes on with the frame.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Debug.LogError(inner);
            }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Live() =>
            scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }

        static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy;
                pendingDestroy = new List<Object>();
                foreach (Object o in batch)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) DestroyTree(go, true);
                    else if (o is Component c)
                    {
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                    else o.destroyed = true;
                }
            }
        }

        static void DestroyTree(GameObject go, bool detach)
        {
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabled) mb.Call("OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject, false);
            if (detach && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            scene.Remove(go);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float wakeTime;
        Func<bool> waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready() => Time.time >= wakeTime - 1e-5f && (waitFor == null || waitFor());

        internal void Step()
        {
            try
            {
                StepOn();
            }
            catch (Exception)
            {
                done = true;
                throw;
            }
        }

        void StepOn()
        {
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w) wakeTime = Time.time + w.seconds;
                else if (current is IEnumerator nested) { stack.Push(nested); continue; }
                else if (current is Coroutine other) waitFor = () => other.done;
                else if (current is AsyncOperation op) waitFor = () => op.isDone;
                return;
            }
            done = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }
}
