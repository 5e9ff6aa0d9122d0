/*
 * Pins down which indexer each access path reaches. Interface casts give 105 or 103, class-typed
 * access gives 205, 305 or 203, and a null string key throws NullReferenceException both ways.
 */
using System;
using CSharpIndexers;
using Xunit;

public class IndexerTests
{
    [Fact]
    public void ExplicitInterfaceIndexerWinsThroughTheInterface()
    {
        Assert.Equal(105, ((IIntIndexer)new BasicIndexer())[5]);
        // Through the interface, DerivedIndexer gives the same 105 as BasicIndexer, unlike the 305
        // its class-typed access gives in the next test.
        Assert.Equal(105, ((IIntIndexer)new DerivedIndexer())[5]);
    }

    [Fact]
    public void OverrideWinsThroughAClassVariable()
    {
        BasicIndexer derived = new DerivedIndexer();
        Assert.Equal(205, new BasicIndexer()[5]);
        Assert.Equal(305, derived[5]);
    }

    [Fact]
    public void OverloadedIndexerAnswersEachWay()
    {
        OverloadedIndexer o = new OverloadedIndexer();
        IOverloadedIndexer io = o;
        Assert.Equal(205, o[5]);
        Assert.Equal(203, o["abc"]);
        Assert.Equal(105, io[5]);
        Assert.Equal(103, io["abc"]);
    }

    [Fact]
    public void NullStringKeyThrows()
    {
        OverloadedIndexer o = new OverloadedIndexer();
        Assert.Throws<NullReferenceException>(() => o[null]);
        Assert.Throws<NullReferenceException>(() => ((IOverloadedIndexer)o)[null]);
    }
}
