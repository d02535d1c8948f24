// Stand-in for the Unity player executable: `dotnet run --project stubs/Player -- <settings.json> [<input script>]`.
using System;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Player <settings.json> [<input script>]");
                return 2;
            }
            return Host.Run(args, Console.Out);
        }
    }
}
