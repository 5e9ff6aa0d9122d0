/*
 * Runs a threaded JSTM test. main posts the initial inputs, starts the workers, then collects
 * results until every worker iteration has reported. Each worker iteration receives, re-sends,
 * computes doWork, bumps a shared counter and sends its result, each step in its own Tx.Run. The
 * exit code compares that counter with threads times iterations.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.FSharp;
using JSTM;

public static partial class Main
{
  public static TestCounter tstCntr = new TestCounter();
  public static MChan<List<double>> topMChan0 = new MChan<List<double>>();
  public static MChan<List<double>> mchn0 = new MChan<List<double>>();

  public class TestCounter
  {
    public int v;
  }

  internal partial class RunWorkerThread
  {
    public TextWriter w0;
  }

  internal class IncrTestCounter : FastFunc<Unit, Unit>
  {
    public override Unit Invoke(Unit unit)
    {
      // Called through Tx.Run in wrkThrd, so the counter is opened for writing in that transaction
      // before its field changes.
      Tx.Current.OpenWrite(Main.tstCntr);
      Main.tstCntr.v = Main.tstCntr.v + 1;
      return null;
    }
  }

  public static void wrkThrd(int i, int numIter, int numSum, TextWriter w)
  {
    for (int iter = 1; iter <= numIter; iter++)
    {
      ReceiveOnChannel rcv = new ReceiveOnChannel();
      // The same Ref is later handed to sndHead and read by doWork, so whatever the receive
      // transaction stores in it is both sent on and summed.
      rcv.v0 = new Ref<List<List<double>>>(null);
      Tx.Run(new UnitCallback5(rcv).Invoke);
      SendHeadOnChannel sndHead = new SendHeadOnChannel();
      sndHead.v0 = rcv.v0;
      Tx.Run(new UnitCallback4(sndHead).Invoke);
      double res = doWork(numSum, rcv.v0.contents);
      if (doVerbose.contents)
      {
        w.WriteLine("thread {0} iteration {1}: {2}", i, iter, res);
      }
      Tx.Run(new UnitCallback3(new IncrTestCounter()).Invoke);
      Tx.Run(new UnitCallback3(new SendTopChannel(List<double>.Cons(res, List<double>.Empty))).Invoke);
    }
  }

  public static int main(string[] argv)
  {
    // The defaults are 2 threads, 5 iterations, numSum 3 and 10 inputs. Numeric arguments replace
    // them in that order, so "2 3 1 4 -v" gives 2, 3, 1, 4 plus verbose, and a fifth number throws
    // IndexOutOfRangeException.
    int[] nums = new int[] { 2, 5, 3, 10 };
    int n = 0;
    for (int j = 0; j < argv.Length; j++)
    {
      if (argv[j] == "-v") doVerbose.contents = true;
      else if (argv[j] == "-dbg") doDBG.contents = true;
      else { nums[n] = int.Parse(argv[j]); n++; }
    }
    int numThreads = nums[0];
    int numIter = nums[1];
    int numSum = nums[2];
    int numInputs = nums[3];
    SendHeadOnChannel sndInputs = new SendHeadOnChannel();
    List<double> inputs = Microsoft.FSharp.MLLib.List.init<double>(numInputs, new IntToDouble());
    sndInputs.v0 = new Ref<List<List<double>>>(List<List<double>>.Cons(inputs, List<List<double>>.Empty));
    Tx.Run(new UnitCallback4(sndInputs).Invoke);
    for (int i = 0; i < numThreads; i++)
    {
      RunWorkerThread wrk = new RunWorkerThread();
      wrk.i0 = i;
      wrk.numIter0 = numIter;
      wrk.numSum0 = numSum;
      wrk.w0 = Console.Out;
      new Thread(new UnitCallback1(wrk).Invoke).Start();
    }
    double total = 0.0;
    int numRes = 0;
    ReceiveTopChannel rcvTop = new ReceiveTopChannel();
    rcvTop.v0 = new Ref<List<List<double>>>(null);
    // The workers are never joined. main instead counts one result per element of each received
    // batch until it reaches numThreads × numIter, which is 6 for 2 threads and 3 iterations.
    while (numRes < numThreads * numIter)
    {
      Tx.Run(new UnitCallback2(rcvTop).Invoke);
      for (List<List<double>> l = rcvTop.v0.contents; !l.IsEmpty; l = l.tail)
      {
        total = new SumListFolder().Invoke(total, l.head);
        numRes++;
      }
    }
    Ref<int> cntr = new Ref<int>(0);
    Tx.Run(new UnitCallback1(new ReadTestCounter(cntr)).Invoke);
    Console.WriteLine("total: {0}", total);
    if (doDBG.contents) Console.WriteLine("tstCntr: {0}", cntr.contents);
    // Exit code 0 only when the counter reads exactly numThreads × numIter.
    return cntr.contents == numThreads * numIter ? 0 : 1;
  }
}

/// <summary>The start: C# allows no member Main inside class Main.</summary>
internal static class Program
{
  private static int Main(string[] args) { return global::Main.main(args); }
}
