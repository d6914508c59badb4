using System;
using System.Runtime.InteropServices;

namespace HierarchicalViewer.Tests
{
    /// <summary>
    /// Runs the tests, then ends the process at once. Under Mono the normal shutdown can abort the
    /// runner's last thread-pool work item as it starts, and then crashes with SIGABRT after every
    /// test has passed.
    /// </summary>
    static class Program
    {
        [DllImport("libc")]
        static extern void _exit(int status);

        static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Console.Out.Flush();
            Console.Error.Flush();
            _exit(result);
            return result;
        }
    }
}
