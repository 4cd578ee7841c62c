// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds and the scheduler (Unity is not available here).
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

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingFor;
        internal int yieldFrame;
        internal double resumeAt;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(owner) || owner.go.isPrefab || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            bool moved;
            try { moved = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Engine.Report(e);
                c.done = true;
                return;
            }
            if (c.done) return;
            if (!moved)
            {
                c.done = true;
                return;
            }
            c.waitingFor = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            if (c.waitingFor is WaitForSeconds w) c.resumeAt = Time.exactTime + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.yieldFrame) return false;
            // Only WaitForSeconds delays beyond one frame. Any other yielded value, including a
            // nested Coroutine, resumes on the next frame, unlike Unity, which waits for a nested
            // coroutine to finish.
            return !(c.waitingFor is WaitForSeconds) || Time.exactTime + 1e-6 >= c.resumeAt;
        }

        // One frame's coroutine phase.
        internal static void Step()
        {
            int count = running.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = running[i];
                if (c.done) continue;
                if (Object.IsNull(c.owner) || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (Ready(c)) Advance(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null) c.done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        internal static void Clear() => running.Clear();
    }
}
