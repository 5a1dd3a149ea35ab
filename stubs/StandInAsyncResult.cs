// Host stand-in, shared by the Guide and storage stand-ins: the IAsyncResult that their Begin... calls hand
// back. It completes once its answer is known; its wait handle is set then and its callback is called.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    class StandInAsyncResult : IAsyncResult
    {
        readonly ManualResetEvent done = new ManualResetEvent(false);
        readonly AsyncCallback callback;

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return done; } }
        public bool CompletedSynchronously { get; private set; }
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The answer that the matching End... call returns.
        /// </summary>
        public object Answer { get; private set; }

        public StandInAsyncResult(AsyncCallback callback, object state)
        {
            this.callback = callback;
            AsyncState = state;
        }

        public StandInAsyncResult Complete(object answer, bool synchronously)
        {
            Answer = answer;
            CompletedSynchronously = synchronously;
            IsCompleted = true;
            done.Set();
            if (callback != null)
                callback(this);
            return this;
        }
    }
}
