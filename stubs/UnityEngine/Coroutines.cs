// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, AsyncOperation. EngineLoop runs the coroutines once per frame (after Update).
//
// What a coroutine may yield, and how long it waits:
//   null (or any unknown value)  one frame
//   WaitForSeconds(s)            until simulated Time.time has advanced by s (scaled time)
//   WaitForEndOfFrame            until the end-of-frame phase (after LateUpdate)
//   IEnumerator                  runs it nested, at once; resumes when it ends
//   Coroutine                    until that coroutine ends
//   AsyncOperation               until isDone
//   any object with a public bool property `isDone` (e.g. WWW)   until it reads true
//
// Hook for other stand-ins (web requests): AsyncOperation has an internal constructor taking a
// Func<bool> that says when the operation is done (progress reads 1 once done), and `isDone` and
// `progress` are virtual, so a subclass may override them instead:
//   return new AsyncOperation(() => task.IsCompleted);
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;          // what the innermost routine last yielded
        internal int waitFrame;        // frame of that yield
        internal bool waitInEndPhase;  // yielded during the end-of-frame phase
        internal double waitUntil;     // WaitForSeconds: Time.time to reach
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        readonly Func<bool> doneWhen;
        bool doneFlag;
        float progressValue;
        public AsyncOperation() { }
        internal AsyncOperation(Func<bool> doneWhen) { this.doneWhen = doneWhen; }

        public virtual bool isDone => doneFlag || (doneWhen != null && doneWhen());
        public virtual float progress => isDone ? 1f : progressValue;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        internal void SetProgress(float p) { progressValue = p; }
        internal void SetDone() { doneFlag = true; progressValue = 1f; }
    }
}
