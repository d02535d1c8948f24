// Stand-in for the Unity player process: each run loads the game and the engine afresh in its own collectible load context.
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Player
{
    public static class Host
    {
        class RunContext : AssemblyLoadContext
        {
            readonly string folder;

            public RunContext(string folder) : base("PlayerRun", true)
            {
                this.folder = folder;
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
                var path = Path.Combine(folder, assemblyName.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        // Runs the game with args = <settings.json> [<input script>] (else input lines from stdin); the log goes to output.
        public static int Run(string[] args, TextWriter output)
        {
            var self = typeof(Host).Assembly.Location;
            var context = new RunContext(Path.GetDirectoryName(self));
            try
            {
                var runner = context.LoadFromAssemblyPath(self).GetType(typeof(Runner).FullName);
                return (int)runner.GetMethod(nameof(Runner.Run)).Invoke(null, new object[] { args, output });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                context.Unload();
            }
        }
    }
}
