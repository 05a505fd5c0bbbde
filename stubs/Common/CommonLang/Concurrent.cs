// Stand-in for the CommonLang library (outside code): thread-safe counters.
using System.Threading;

namespace CommonLang.Concurrent
{
    public class AtomicInteger
    {
        private int value;

        public AtomicInteger(int value)
        {
            this.value = value;
        }

        public int Value
        {
            get { return Volatile.Read(ref value); }
            set { Interlocked.Exchange(ref this.value, value); }
        }

        public int IncrementAndGet()
        {
            return Interlocked.Increment(ref value);
        }
    }

    public class AtomicFloat
    {
        private readonly object sync = new object();
        private float value;

        public AtomicFloat(float value)
        {
            this.value = value;
        }

        public float Value
        {
            get { lock (sync) { return value; } }
            set { lock (sync) { this.value = value; } }
        }
    }
}
