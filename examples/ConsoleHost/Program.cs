using System;
using System.Threading.Tasks;

namespace TotalBattleHelper.ConsoleHost
{
    /// <summary>
    /// The start here: plays the phone's part for the app, reading typed commands.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            var host = await ConsoleApp.StartAsync(Console.In, Console.Out);
            host.Echo = Console.IsInputRedirected;
            await new CommandLoop(host).RunAsync();
        }
    }
}
