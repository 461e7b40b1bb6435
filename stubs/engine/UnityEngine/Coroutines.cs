// Stand-in for Unity's coroutine scheduler and yield instructions (engine not available here): null, WaitForSeconds, WaitForEndOfFrame, nested routines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>Base of the things a coroutine can yield.</summary>
    public class YieldInstruction {
    }

    /// <summary>Waits the given seconds of scaled time (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction {
        /// <summary>
        /// Coroutines sit in one static list in start order. Start runs a routine to its first
        /// yield at once. Step records what the routine waits on: a frame, a scaled-time deadline,
        /// the end of the frame, or another coroutine. EngineHost calls Step(bool) after Update and
        /// again after LateUpdate to resume the due routines. A routine that runs to its end
        /// resumes its waiters in the same moment, while a stopped one frees them for the next
        /// frame.
        /// </summary>
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) {
            m_Seconds = seconds;
        }
    }

    /// <summary>Waits for the end of the current frame (after LateUpdate).</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    /// <summary>A running coroutine; yielding it waits for it to finish.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal Coroutine m_waitFor;
        internal Coroutine m_child;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
        internal int m_readyFrame;
        internal bool m_hasResumeTime;
        internal double m_resumeTime;
        internal bool m_endOfFrame;

        internal Coroutine() {
        }
    }

    /// <summary>Runs the coroutines of all behaviours, in start order.</summary>
    internal static class Coroutines {

        private static readonly List<Coroutine> s_all = new List<Coroutine>();
        private static bool s_inEndPhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name) {
            if (routine == null) {
                throw new ArgumentNullException(nameof(routine));
            }
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.gameObject?.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = owner, m_name = name, m_routine = routine };
            s_all.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine c) {
            if (c.m_done) {
                return;
            }
            c.m_waitFor = null;
            c.m_child = null;
            c.m_hasResumeTime = false;
            c.m_endOfFrame = false;
            object current;
            try {
                if (!c.m_routine.MoveNext()) {
                    Finish(c, true);
                    return;
                }
                current = c.m_routine.Current;
            } catch (Exception e) {
                EngineHost.ReportError(e);
                Finish(c, true);
                return;
            }
            c.m_readyFrame = Time.frameCount + 1;
            if (current is WaitForSeconds wait) {
                c.m_hasResumeTime = true;
                c.m_resumeTime = Time.s_time + wait.m_Seconds;
            } else if (current is WaitForEndOfFrame) {
                c.m_endOfFrame = true;
                c.m_readyFrame = EngineHost.s_inFrame && !s_inEndPhase ? Time.frameCount : Time.frameCount + 1;
            } else if (current is Coroutine inner) {
                WaitOn(c, inner);
            } else if (current is IEnumerator nested) {
                Coroutine child = Start(c.m_owner, nested, null);
                c.m_child = child;
                WaitOn(c, child);
            }
        }

        private static void WaitOn(Coroutine c, Coroutine inner) {
            if (inner != null && !inner.m_done) {
                c.m_waitFor = inner;
                inner.m_waiters.Add(c);
            }
        }

        /// <summary>Ends c; waiters resume at once when it ran to its end, next frame when it was stopped.</summary>
        private static void Finish(Coroutine c, bool completed) {
            c.m_done = true;
            foreach (Coroutine w in c.m_waiters.ToArray()) {
                if (w.m_done || w.m_waitFor != c) {
                    continue;
                }
                w.m_waitFor = null;
                if (completed) {
                    Step(w);
                } else {
                    w.m_readyFrame = Time.frameCount + 1;
                }
            }
            c.m_waiters.Clear();
        }

        internal static void Stop(Coroutine c) {
            if (c == null || c.m_done) {
                return;
            }
            Coroutine child = c.m_child;
            Finish(c, false);
            if (child != null) {
                Stop(child);
            }
        }

        internal static void StopAll(MonoBehaviour owner, string name) {
            foreach (Coroutine c in s_all.ToArray()) {
                if (!c.m_done && ReferenceEquals(c.m_owner, owner) && (name == null || c.m_name == name)) {
                    Stop(c);
                }
            }
        }

        internal static void StopObject(GameObject go) {
            foreach (Coroutine c in s_all.ToArray()) {
                if (!c.m_done && ReferenceEquals(c.m_owner.m_gameObject, go)) {
                    Stop(c);
                }
            }
        }

        /// <summary>Resumes the routines that are due: after Update (endOfFrame false) or after LateUpdate (true).</summary>
        internal static void Step(bool endOfFrame) {
            s_all.RemoveAll(c => c.m_done);
            s_inEndPhase = endOfFrame;
            try {
                foreach (Coroutine c in s_all.ToArray()) {
                    if (c.m_done) {
                        continue;
                    }
                    if (Object.IsNull(c.m_owner) || !c.m_owner.gameObject.activeInHierarchy) {
                        Stop(c);
                        continue;
                    }
                    if (c.m_endOfFrame != endOfFrame || c.m_waitFor != null || Time.frameCount < c.m_readyFrame) {
                        continue;
                    }
                    if (c.m_hasResumeTime && Time.s_time + 1e-5 < c.m_resumeTime) {
                        continue;
                    }
                    Step(c);
                }
            } finally {
                s_inEndPhase = false;
            }
        }

        internal static void Clear() {
            s_all.Clear();
            s_inEndPhase = false;
        }
    }
}
