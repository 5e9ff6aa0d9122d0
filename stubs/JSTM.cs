// Stand-in for the JSTM transactional memory library, which no registry serves: transactions run
// one at a time under one lock, and a channel's rcv waits on that lock for a snd.
using System.Threading;
using Microsoft.FSharp;

namespace JSTM
{
    public class Tx
    {
        internal static readonly object Lock = new object();
        [System.ThreadStatic] private static Tx current;

        public static Tx Current { get { return current; } }

        public static void Run(ThreadStart body)
        {
            lock (Lock)
            {
                current = new Tx();
                try { body(); }
                finally { current = null; }
            }
        }

        // With one transaction at a time there is no conflict to track.
        public void OpenRead(object o) { }
        public void OpenWrite(object o) { }
    }

    public class MChan<T>
    {
        private List<T> sent = List<T>.Empty; // newest first

        public void snd(T v)
        {
            lock (Tx.Lock)
            {
                sent = List<T>.Cons(v, sent);
                Monitor.PulseAll(Tx.Lock);
            }
        }

        public List<T> rcv()
        {
            lock (Tx.Lock)
            {
                while (sent.IsEmpty) Monitor.Wait(Tx.Lock);
                List<T> l = List<T>.Empty;
                for (; !sent.IsEmpty; sent = sent.tail) l = List<T>.Cons(sent.head, l);
                return l;
            }
        }
    }
}
