// Stand-in for UnityEngine.ResourceManagement.AsyncOperations (Addressables / Resource Manager package):
// the handle the Localization package returns for its lookups. Lookups here finish at once, so a handle is
// done when it is handed out, Completed handlers run as they are added, and a coroutine that yields the
// handle goes on without waiting.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        sealed class Operation
        {
            internal TObject result;
            internal AsyncOperationStatus status;
            internal Exception exception;
        }

        readonly Operation op;

        internal AsyncOperationHandle(TObject result, Exception failure = null)
        {
            op = new Operation
            {
                result = result,
                status = failure == null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed,
                exception = failure,
            };
        }

        public TObject Result => op != null ? op.result : default;
        public bool IsDone => op != null;

        /// <summary>Runs the handler at once: the operation is already complete.</summary>
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (value == null) return;
                try { value(this); }
                catch (Exception ex) { Engine.Report(ex); }
            }
            remove { }
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}
