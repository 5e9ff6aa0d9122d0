// Stand-in for the parts of the F# runtime that module Main (JstmTest) was compiled against.
namespace Microsoft.FSharp
{
    public enum SourceLevelConstruct { Module, Closure }

    public class CompilationMappingAttribute : System.Attribute
    {
        /// <summary>
        /// The construct argument is dropped in this stub, whereas the F# runtime attribute keeps
        /// it and exposes it as a property.
        /// </summary>
        public CompilationMappingAttribute(SourceLevelConstruct construct) { }
    }

    public sealed class Unit { }

    public class Ref<T>
    {
        public T contents;
        public Ref(T contents) { this.contents = contents; }
    }

    public abstract class FastFunc<T, U>
    {
        public abstract U Invoke(T arg);
    }

    // Immutable; Empty is the one node with a null tail.
    public sealed class List<T>
    {
        public static readonly List<T> Empty = new List<T>(default(T), null);
        public readonly T head;
        public readonly List<T> tail;
        private List(T head, List<T> tail) { this.head = head; this.tail = tail; }
        public bool IsEmpty { get { return tail == null; } }
        public static List<T> Cons(T head, List<T> tail) { return new List<T>(head, tail); }
    }
}

namespace Microsoft.FSharp.Primitives.OptimizedClosures
{
    public abstract class FastFunc2<T1, T2, U>
    {
        public abstract U Invoke(T1 a, T2 b);
    }
}

namespace Microsoft.FSharp.Primitives.Basics
{
    public static class List
    {
        public static S fold_left<T, S>(OptimizedClosures.FastFunc2<S, T, S> f, S acc, List<T> l)
        {
            for (; !l.IsEmpty; l = l.tail) acc = f.Invoke(acc, l.head);
            return acc;
        }
    }
}

namespace Microsoft.FSharp.MLLib
{
    public static class List
    {
        public static T hd<T>(List<T> l)
        {
            if (l.IsEmpty) throw new System.ArgumentException("The input list was empty.");
            return l.head;
        }

        public static List<T> init<T>(int n, FastFunc<int, T> f)
        {
            List<T> l = List<T>.Empty;
            for (int i = n - 1; i >= 0; i--) l = List<T>.Cons(f.Invoke(i), l);
            return l;
        }
    }
}
