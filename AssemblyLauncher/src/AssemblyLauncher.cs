internal class AssemblyLauncher {
    private static int Main(string[] args) {
        System.AppDomain domain = System.AppDomain.CreateDomain("F# targeting NetFx 2.0");
        // With no arguments this throws IndexOutOfRangeException.
        // The target's Main return value becomes this process's exit code.
        return domain.ExecuteAssembly(args[0]);
    }
}
