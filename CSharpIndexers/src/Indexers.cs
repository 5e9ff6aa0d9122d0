namespace CSharpIndexers
{
    public interface IIntIndexer
    {
        int this[int i] { get; set; }
    }

    public class BasicIndexer : IIntIndexer
    {
        /// <summary>
        /// Explicit implementation, reached only through an IIntIndexer reference: index 5 reads
        /// 105 there but 205 through the class. Assigned values are discarded.
        /// </summary>
        int IIntIndexer.this[int i] { get {return 100 + i; } set {} }
        public virtual int this[int i] { get { return 200 + i; } set { } }
    }

    public class DerivedIndexer : BasicIndexer
    {
        /// <summary>
        /// Through an IIntIndexer reference a DerivedIndexer still reads 100 + i, since this
        /// override replaces only the public indexer.
        /// </summary>
        public override int this[int i] { get { return 300 + i; } set { } }
    }

    public interface IOverloadedIndexer
    {
        int this[int i] { get; set; }
        int this[string i] { get; set; }
    }
    public class OverloadedIndexer : IOverloadedIndexer
    {
        int IOverloadedIndexer.this[int i] { get { return 100 + i; } set { } }
        /// <summary>
        /// The string overload uses the key's length, so "abc" reads 103.
        /// </summary>
        int IOverloadedIndexer.this[string i] { get { return 100 + i.Length; } set {} }
        public virtual int this[int i] { get { return 200 + i; } set { } }
        public virtual int this[string i] { get { return 200 + i.Length; } set { } }
    }
}
