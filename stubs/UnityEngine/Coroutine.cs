// Stand-in for Unity's Coroutine: a running IEnumerator of a MonoBehaviour. Each step runs until the next yield;
// the yielded value says when it goes on: null or anything unknown -> next frame; WaitForSeconds -> after that
// much scaled time; WaitForFixedUpdate -> after the next fixed step; WaitForEndOfFrame -> at the end of the frame;
// a Coroutine or a nested IEnumerator (started as a coroutine of the same behaviour) -> when it has run to its end
// (one stopped by StopCoroutine or a deactivation never does);
// AsyncOperation -> when it is done. EngineHost resumes them in the frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, FixedStep, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly IEnumerator routine;
        internal bool finished;
        private bool stepping;

        internal Wait wait;
        internal int yieldFrame;
        internal long yieldTick;
        internal float resumeAt;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        // Whether the wait is over, for the pass that resumes this kind of wait.
        internal bool Ready
        {
            get
            {
                switch (wait)
                {
                    case Wait.NextFrame: return yieldFrame < Time.frameCount;
                    case Wait.Seconds: return yieldFrame < Time.frameCount && Time.time + 1e-5f >= resumeAt;
                    case Wait.Operation: return waitOperation.isDone;
                    case Wait.FixedStep:
                    case Wait.EndOfFrame: return yieldTick < EngineHost.tick;
                    default: return false;
                }
            }
        }

        // Runs to the next yield (or the end).
        internal void Step()
        {
            if (finished || stepping) return;
            stepping = true;
            try
            {
                while (true)
                {
                    bool more;
                    try
                    {
                        more = routine.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        more = false;
                    }
                    if (finished) return;
                    if (!more)
                    {
                        Finish();
                        return;
                    }
                    if (!SetWait(routine.Current)) return;
                }
            }
            finally
            {
                stepping = false;
            }
        }

        // Records what to wait for; false if the routine should go on at once.
        private bool SetWait(object yielded)
        {
            yieldFrame = Time.frameCount;
            yieldTick = EngineHost.tick;
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null) yielded = owner.StartCoroutine(nested);

            Coroutine other = yielded as Coroutine;
            if (other != null)
            {
                if (other.finished) return true;
                wait = Wait.Routine;
                waitRoutine = other;
            }
            else if (yielded is WaitForSeconds)
            {
                wait = Wait.Seconds;
                resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is WaitForFixedUpdate) wait = Wait.FixedStep;
            else if (yielded is WaitForEndOfFrame) wait = Wait.EndOfFrame;
            else if (yielded is AsyncOperation)
            {
                wait = Wait.Operation;
                waitOperation = (AsyncOperation)yielded;
            }
            else wait = Wait.NextFrame;
            return false;
        }

        // Ended by running out: whatever waits for it goes on now.
        private void Finish()
        {
            Stop();
            foreach (Coroutine c in EngineHost.coroutines.ToArray())
            {
                if (!c.finished && c.wait == Wait.Routine && c.waitRoutine == this) c.Step();
            }
        }

        // Ended without resuming what waits for it.
        internal void Stop()
        {
            finished = true;
            EngineHost.coroutines.Remove(this);
        }
    }
}
