// Stand-in for the game engine's coroutines and delayed calls (UnityEngine: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, atEndOfFrame;
        internal int readyFrame;
        internal double readyTime;
    }

    public static partial class EngineHost
    {
        internal struct PendingInvoke { public MonoBehaviour owner; public string method; public float due; }
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static bool inEndOfFrame;

        static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.FindAll(i => i.due <= Time.time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                int at = invokes.IndexOf(i);
                if (at < 0) continue;
                invokes.RemoveAt(at);
                if (!i.owner.destroyed) Call(i.owner, i.method, null);
            }
        }

        // Runs to the first yield at once, like the engine.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                LogException(e, c.owner.GetType().Name + " coroutine");
                c.done = true;
                return;
            }
            // null, anything else (a WWW, loaded at once): next frame; WaitForSeconds: scaled time; WaitForEndOfFrame: after OnGUI.
            object y = c.routine.Current;
            // A yielded Coroutine waits only one frame here, while Unity resumes the caller when
            // that coroutine finishes.
            c.readyFrame = frame + 1;
            c.readyTime = 0;
            c.atEndOfFrame = y is WaitForEndOfFrame;
            if (c.atEndOfFrame && !inEndOfFrame) c.readyFrame = frame;
            if (y is WaitForSeconds w) c.readyTime = now + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || c.atEndOfFrame != endOfFrame || frame < c.readyFrame || now < c.readyTime - 1e-6) continue;
                Step(c);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }
    }
}
