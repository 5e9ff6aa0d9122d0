/*
 * Prints each indexer result twice, once through the object's own type and once through a
 * base-class or interface reference, so the two access paths can be compared for the same key.
 */
using System;
using CSharpIndexers;

internal class Program
{
    private static void Main()
    {
        BasicIndexer b = new BasicIndexer();
        DerivedIndexer d = new DerivedIndexer();
        BasicIndexer db = d;
        OverloadedIndexer o = new OverloadedIndexer();
        IOverloadedIndexer io = o;
        Console.WriteLine("BasicIndexer x[5]: {0}, through IIntIndexer: {1}", b[5], ((IIntIndexer)b)[5]);
        // The tests expect 305 from both d[5] and db[5], but 105 through IIntIndexer.
        Console.WriteLine("DerivedIndexer x[5]: {0}, through BasicIndexer: {1}, through IIntIndexer: {2}", d[5], db[5], ((IIntIndexer)d)[5]);
        Console.WriteLine("OverloadedIndexer x[5]: {0}, through IOverloadedIndexer: {1}", o[5], io[5]);
        Console.WriteLine("OverloadedIndexer x[\"abc\"]: {0}, through IOverloadedIndexer: {1}", o["abc"], io["abc"]);
    }
}
