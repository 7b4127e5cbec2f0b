// Stand-in for RSG C-Sharp-Promise (RSG): a generic promise with the resolve/reject constructor, Then and Catch.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise<PromisedT>
    {
        /// <summary>
        /// Then here returns a generic promise that resolves again with the same value once
        /// onResolved returns. RSG's Then overload that takes an Action returns a non-generic
        /// IPromise instead.
        /// </summary>
        IPromise<PromisedT> Then(Action<PromisedT> onResolved);

        IPromise<PromisedT> Catch(Action<Exception> onRejected);
    }

    /// <summary>
    /// Settles synchronously: handlers added after settling run at once. A handler that throws
    /// rejects the promise that Then or Catch returned.
    /// </summary>
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private enum State { Pending, Resolved, Rejected }

        private State state = State.Pending;
        private PromisedT value;
        private Exception error;
        private readonly List<Action> handlers = new List<Action>();

        public Promise() { }

        public Promise(Action<Action<PromisedT>, Action<Exception>> resolver)
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception e)
            {
                Reject(e);
            }
        }

        public void Resolve(PromisedT value)
        {
            // A second resolve or reject throws InvalidOperationException in this stub, while RSG
            // throws its own PromiseStateException.
            if (state != State.Pending) throw new InvalidOperationException("Attempt to resolve a promise that is already " + state);
            this.value = value;
            Settle(State.Resolved);
        }

        public void Reject(Exception ex)
        {
            if (state != State.Pending) throw new InvalidOperationException("Attempt to reject a promise that is already " + state);
            error = ex;
            Settle(State.Rejected);
        }

        private void Settle(State s)
        {
            state = s;
            foreach (Action h in handlers) h();
            handlers.Clear();
        }

        private void OnSettled(Action h)
        {
            if (state == State.Pending) handlers.Add(h);
            else h();
        }

        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            Promise<PromisedT> next = new Promise<PromisedT>();
            OnSettled(() =>
            {
                if (state == State.Rejected)
                {
                    next.Reject(error);
                    return;
                }
                try
                {
                    onResolved(value);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }
                next.Resolve(value);
            });
            return next;
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            Promise<PromisedT> next = new Promise<PromisedT>();
            OnSettled(() =>
            {
                if (state == State.Resolved)
                {
                    next.Resolve(value);
                    return;
                }
                try
                {
                    onRejected(error);
                }
                catch (Exception e)
                {
                    next.Reject(e);
                    return;
                }
                next.Resolve(default(PromisedT));
            });
            return next;
        }
    }
}
