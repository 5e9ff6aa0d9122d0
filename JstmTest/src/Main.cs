/*
 * Static helpers that pair closure objects with shared channels and counters, plus a summing
 * routine. doWork folds SumListFolder over the outer list, and SumListFolder folds AddFolder over
 * each inner list, so every number is added into one running total. Each FastFunc<Unit, Unit>
 * subclass wraps one action: reading a counter after an OpenRead call, sending or receiving on a
 * channel, or starting worker code with captured arguments. The UnitCallback classes turn such a
 * closure into a parameterless Invoke.
 */
using Microsoft.FSharp;
using JSTM;

[CompilationMapping(SourceLevelConstruct.Module)]
public static partial class Main
{
  /// <summary>
  /// Held in Ref cells so code that captures them can change the flag in place.
  /// </summary>
  public static Ref<bool> doDBG = new Ref<bool>(false);
  public static Ref<bool> doVerbose = new Ref<bool>(false);

  public static double doWork(
      int numSum,
      List<List<double>> inputs)
  {
    // The total carries over between rounds, so the result is numSum times the sum of all inputs;
    // for inputs [[1,2],[3]] and numSum 2 it goes 6 then 12, and numSum of zero or less returns
    // 0.0.
    Ref<double> res = new Ref<double>(0.0);
    for (int i = 1; i <= numSum; i++)
    {
      res.contents = Microsoft.FSharp.Primitives.Basics.List.fold_left<List<double>, double>(new Main.SumListFolder(), res.contents, inputs);
    }
    return res.contents;
  }

  [CompilationMapping(SourceLevelConstruct.Closure)]
  internal class UnitCallback1
  {
    internal FastFunc<Unit, Unit> f;
    public UnitCallback1(FastFunc<Unit, Unit> f) { this.f = f; }
    /// <summary>
    /// Passes null because F# represents the unit value as null.
    /// </summary>
    internal void Invoke() { this.f.Invoke(null); }
  }

  internal class ReadTestCounter : FastFunc<Unit, Unit>
  {
    public Ref<int> cntr0;

    public ReadTestCounter(Ref<int> cntr0) { this.cntr0 = cntr0; }

    public override Unit Invoke(Unit unit)
    {
      // OpenRead is called on the counter before its v field is copied; keep that order.
      Tx.Current.OpenRead(Main.tstCntr);
      this.cntr0.contents = Main.tstCntr.v;
      return null;
    }
  }

  [CompilationMapping(SourceLevelConstruct.Closure)]
  internal class UnitCallback2
  {
    internal FastFunc<Unit, Unit> f;
    public UnitCallback2(FastFunc<Unit, Unit> f) { this.f = f; }
    internal void Invoke() { this.f.Invoke(null); }
  }

  internal class ReceiveTopChannel : FastFunc<Unit, Unit>
  {
    public Ref<List<List<double>>> v0;

    public override Unit Invoke(Unit unit)
    {
      this.v0.contents = Main.topMChan0.rcv();
      return null;
    }
  }

  [CompilationMapping(SourceLevelConstruct.Closure)]
  internal class UnitCallback3
  {
    internal FastFunc<Unit, Unit> f;
    public UnitCallback3(FastFunc<Unit, Unit> f) { this.f = f; }
    internal void Invoke() { this.f.Invoke(null); }
  }

  internal class SendTopChannel : FastFunc<Unit, Unit>
  {
    public List<double> data0;

    internal SendTopChannel(List<double> data0) { this.data0 = data0; }

    public override Unit Invoke(Unit unit)
    {
      Main.topMChan0.snd(this.data0);
      return null;
    }
  }

  internal partial class RunWorkerThread : FastFunc<Unit, Unit>
  {
    public int i0;
    public int numIter0;
    public int numSum0;

    public override Unit Invoke(Unit unit)
    {
      // Forwards the captured fields unchanged; they must be set before Invoke runs.
      Main.wrkThrd(this.i0, this.numIter0, this.numSum0, this.w0);
      return null;
    }
  }

  internal class IntToDouble : FastFunc<int, double>
  {
    public IntToDouble() { }

    public override double Invoke(int i) {
      // Uses the implicit widening from int to double, which loses nothing.
      return i;
    }
  }

  [CompilationMapping(SourceLevelConstruct.Closure)]
  internal class UnitCallback4
  {
    internal FastFunc<Unit, Unit> f;
    public UnitCallback4(FastFunc<Unit, Unit> f) { this.f = f; }
    internal void Invoke() { this.f.Invoke(null); }
  }

  internal class SendHeadOnChannel : FastFunc<Unit, Unit>
  {
    public Ref<List<List<double>>> v0;

    public override Unit Invoke(Unit unit)
    {
      // List.hd throws on an empty list, so v0 must hold at least one element.
      mchn0.snd(Microsoft.FSharp.MLLib.List.hd<List<double>>(this.v0.contents));
      return null;
    }
  }

  [CompilationMapping(SourceLevelConstruct.Closure)]
  internal class UnitCallback5
  {
    internal FastFunc<Unit, Unit> f;
    public UnitCallback5(FastFunc<Unit, Unit> f) { this.f = f; }
    internal void Invoke() { this.f.Invoke(null); }
  }

  internal class ReceiveOnChannel : FastFunc<Unit, Unit>
  {
    public Ref<List<List<double>>> v0;

    public override Unit Invoke(Unit unit)
    {
      this.v0.contents = mchn0.rcv();
      return null;
    }
  }

  internal class SumListFolder : Microsoft.FSharp.Primitives.OptimizedClosures.FastFunc2<double, List<double>, double>
  {
    public SumListFolder() { }

    public override double Invoke(double t, List<double> inputs)
    {
      // Adds each element of one inner list to the running total t, left to right.
      return Microsoft.FSharp.Primitives.Basics.List.fold_left<double, double>(new Main.AddFolder(), t, inputs);
    }
  }

  internal class AddFolder : Microsoft.FSharp.Primitives.OptimizedClosures.FastFunc2<double, double, double>
  {
    public AddFolder() { }

    public override double Invoke(double x, double i)
    {
      return x + i;
    }
  }
}
