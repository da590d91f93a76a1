using System;
using System.Diagnostics;

/// <summary>
/// Each class records the creating thread so later use can tell whether it is on that same thread.
/// </summary>
internal static class ThreadBoundHelpers
{
    internal sealed class ThreadBoundCounter : ThreadBoundBase<int>, IThreadBound, IValueHolder<int>, IRefreshable, IResource
    {
        private int state;

        private int current;

        private int initialThreadId;

        private int counter;

        public int Value;

        private int position;

        private int count;

        private IValueHolder<int> inner;

        private int extra;

        /// <summary>
        /// Hidden from the debugger so stepping skips this constructor.
        /// </summary>
        [DebuggerHidden]
        public ThreadBoundCounter(int initialState)
        {
            // The starting state is supplied by the caller; the thread id is captured once at
            // construction.
            state = initialState;
            initialThreadId = Environment.CurrentManagedThreadId;
        }
    }

    internal sealed class ThreadBoundTally : ThreadBoundBase<int>, IThreadBound, IValueHolder<int>, IRefreshable, IResource
    {
        private int state;

        private int current;

        private int initialThreadId;

        private int value;

        [DebuggerHidden]
        public ThreadBoundTally(int initialState)
        {
            // Same construction as the counter: state from the caller, thread id fixed at
            // creation.
            state = initialState;
            initialThreadId = Environment.CurrentManagedThreadId;
        }
    }

    internal sealed class ThreadBoundGauge : ThreadBoundBase<int>, IThreadBound, IValueHolder<int>, IRefreshable, IResource
    {
        private int state;

        private int current;

        private int initialThreadId;

        private int counter;

        public int Value;

        private int position;

        private IValueHolder<int> inner;

        [DebuggerHidden]
        public ThreadBoundGauge(int initialState)
        {
            // Same pattern again; this class also keeps an inner holder and a public Value.
            state = initialState;
            initialThreadId = Environment.CurrentManagedThreadId;
        }
    }
}
