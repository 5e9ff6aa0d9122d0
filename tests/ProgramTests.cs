/*
 * Checks doWork on fixed lists and runs main with the console captured to check its exit code,
 * total and a verbose line. It also calls the entry point of an assembly named AssemblyLauncher by
 * reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.FSharp;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void DoWorkSumsEveryListNumSumTimes()
    {
        List<double> empty = List<double>.Empty;
        List<List<double>> inputs = List<List<double>>.Cons(List<double>.Cons(1, List<double>.Cons(2, empty)),
            List<List<double>>.Cons(List<double>.Cons(3, empty), List<List<double>>.Empty));
        // Worked case: the inner lists hold 1, 2 and 3, which total 6, so numSum 3 expects 18 and
        // numSum 0 expects 0.
        Assert.Equal(18.0, Main.doWork(3, inputs));
        Assert.Equal(0.0, Main.doWork(0, inputs));
    }

    [Fact]
    public void MainSumsTheWorkersResults()
    {
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // 2 threads, 3 iterations, numSum 1, inputs [0; 1; 2; 3]: each result is 6.
            Assert.Equal(0, Main.main(new[] { "2", "3", "1", "4", "-v" }));
        }
        finally
        {
            // Restored even if main throws, so later tests print to the real console.
            Console.SetOut(stdout);
        }
        Assert.Contains("total: 36", output.ToString());
        Assert.Contains("thread 1 iteration 3: 6", output.ToString());
    }

    [Fact]
    public void AssemblyLauncherReturnsTheProgramsExitCode()
    {
        MethodInfo entry = Assembly.Load("AssemblyLauncher").EntryPoint;
        Assert.Equal(0, entry.Invoke(null, new object[] { new[] { typeof(Main).Assembly.Location } }));
        // Invoke wraps the launcher's exception. With no path argument, the inner exception is
        // IndexOutOfRangeException.
        TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => entry.Invoke(null, new object[] { new string[0] }));
        Assert.IsType<IndexOutOfRangeException>(e.InnerException);
    }
}
