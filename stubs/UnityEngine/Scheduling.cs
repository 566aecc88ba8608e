// Stand-in for the Unity engine: the coroutine and Invoke schedulers behind MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Reset() { s_Running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(c);
            Step(c);    // runs at once up to the first yield, as in the engine
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.m_Done) { c.m_Done = true; return; }

            object y = c.m_Routine.Current;
            c.m_ResumeFrame = Time.frameCount + 1;
            c.m_ResumeTime = 0f;
            c.m_ResumeRealtime = 0f;
            c.m_WaitingOn = null;
            c.m_EndOfFrame = false;
            // Any other yielded value, null included, resumes on the next frame; Unity instead
            // resumes a WaitForFixedUpdate after the next fixed step.
            switch (y)
            {
                case WaitForSeconds w: c.m_ResumeTime = Time.time + w.m_Seconds; break;
                case WaitForSecondsRealtime r: c.m_ResumeRealtime = Time.realtimeSinceStartup + r.waitTime; break;
                case WaitForEndOfFrame _: c.m_EndOfFrame = true; c.m_ResumeFrame = Time.frameCount; break;
                case Coroutine other: c.m_WaitingOn = other; break;
                case IEnumerator nested: c.m_WaitingOn = Start(c.m_Owner, nested); break;
            }
            if (c.m_WaitingOn != null && c.m_WaitingOn.m_Done) c.m_ResumeFrame = Time.frameCount;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_Done || c.m_EndOfFrame != endOfFrame) return false;
            if (Time.frameCount < c.m_ResumeFrame) return false;
            if (Time.time < c.m_ResumeTime || Time.realtimeSinceStartup < c.m_ResumeRealtime) return false;
            return c.m_WaitingOn == null || c.m_WaitingOn.m_Done;
        }

        // Resumes every coroutine whose wait is over (endOfFrame: the WaitForEndOfFrame ones).
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Owner == null) c.m_Done = true;
                if (Ready(c, endOfFrame)) Step(c);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running)
            {
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
            }
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Reset() { s_Entries.Clear(); }

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Entries.Add(new Entry { owner = owner, method = method, due = Time.time + Mathf.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
            {
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
            {
                if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            }
            return false;
        }

        // Calls each invoke that has come due in scaled time, at most once a frame.
        internal static void Tick()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner == null) { e.cancelled = true; continue; }
                if (Time.time < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat; else e.cancelled = true;
                if (!Messages.Call(e.owner, e.method, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }
    }
}
