// Stand-in for Unity's yield instructions (YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, AsyncOperation): values a coroutine yields to say when it goes on (see Coroutine).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes once this many seconds of scaled time have passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Resumes at the end of the frame, after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Resumes after the next fixed step.
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A level load started by Application.LoadLevelAsync/LoadLevelAdditiveAsync; done on a later frame.
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
