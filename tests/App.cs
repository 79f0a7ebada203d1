// The program as a user meets it: the server stand-in and the Player, each test a fresh start.
// The Player runs in its own load context, so that every start begins with the scripts' static
// state as new, as a real start does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class App : IDisposable
{
    public const string ServerAddress = "http://127.0.0.1:5080/";
    static readonly string[] Isolated = { "Player", "UnityEngine", "Plugins", "Assembly-CSharp", "Newtonsoft.Json" };

    readonly WebApplication _server;
    object _device;
    MethodInfo _execute;

    /// <summary>Starts the server stand-in and the program with a fresh data folder.</summary>
    public App(string screen = "1920x1080", string platform = "Android", bool server = true)
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        if (server) _server = Server.ServerApp.Start(ServerAddress);
        StartOutput = Restart(screen, platform);
    }

    public string DataFolder { get; }
    public string StartOutput { get; }

    /// <summary>Starts the program again on the same data folder, as a user reopening it.</summary>
    public string Restart(string screen = "1920x1080", string platform = "Android")
    {
        var context = new Context();
        var type = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll")).GetType("Device");
        _device = Activator.CreateInstance(type);
        _execute = type.GetMethod("Execute");
        return (string)type.GetMethod("Start").Invoke(_device, new object[] { new[] { "--screen", screen, "--platform", platform, "--data", DataFolder } });
    }

    /// <summary>Types the commands one by one and returns all that the program printed.</summary>
    public string Do(params string[] commands)
    {
        return string.Concat(commands.Select(c => (string)_execute.Invoke(_device, new object[] { c })));
    }

    public string Show() { return Do("show"); }

    /// <summary>Logs in with a seed account and waits for Home.</summary>
    public void LogIn(string account = "demo", string password = "demo123")
    {
        Do("wait 1.5", "type Account " + account, "type Password " + password, "click LoginBtn", "wait 1");
    }

    public void Dispose()
    {
        _server?.StopAsync().Wait();
        _server?.DisposeAsync().AsTask().Wait();
    }

    class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return Isolated.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }
}
