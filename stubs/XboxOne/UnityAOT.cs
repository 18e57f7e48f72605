// Stand-in for the Xbox One plug-ins' async operations (UnityAOT): an operation that completes with
// success or a result code, and one that carries a result object.
namespace UnityAOT
{
    public enum AsyncStatus
    {
        Completed,
        Error
    }

    public class AsyncOp
    {
        public bool IsComplete { get; private set; }
        public bool Success { get; private set; }
        /// <summary>0 on success, else the failure's code.</summary>
        public int Result { get; private set; }

        internal void Complete(bool success, int result)
        {
            Success = success;
            Result = result;
            IsComplete = true;
        }
    }

    public class ActionAsyncOp : AsyncOp
    {
    }

    public class GetObjectAsyncOp<T> : AsyncOp
    {
        public T ResultObject { get; private set; }

        internal void Complete(T resultObject)
        {
            ResultObject = resultObject;
            Complete(true, 0);
        }
    }
}
