using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the phone shell as its user does: a store folder, typed lines, and what it printed, cut
/// into the start (index 0) and what each typed line showed (index 1 on).
/// </summary>
internal static class Phone
{
    internal static string NewStore()
    {
        // A new Guid makes each path unique. Only the path is returned; Seeded creates the folder,
        // and the shell fills it otherwise.
        return Path.Combine(Path.GetTempPath(), "vbdcpt-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>A store that holds the bundled database, with these rows added through its schema.</summary>
    internal static string Seeded(params string[] inserts)
    {
        string store = NewStore();
        string database = Path.Combine(store, "Resources", "DLL", "algorithms.base.dll");
        Directory.CreateDirectory(Path.GetDirectoryName(database));
        // The bundled database sits in the test output folder and is copied to the same relative
        // path inside the store.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "DLL", "algorithms.base.dll"), database);
        using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + database))
        {
            connection.Open();
            foreach (string insert in inserts)
            {
                new SQLiteCommand(insert, connection).ExecuteNonQuery();
            }
        }
        return store;
    }

    internal static string[] Run(string store, params string[] lines)
    {
        return RunWith(null, store, lines);
    }

    internal static string[] RunWith(string service, string store, params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PhoneShell.dll"));
        start.ArgumentList.Add(store);
        start.Environment["VBDCPT_SERVICE"] = service ?? "http://127.0.0.1:" + FreePort();
        using (Process shell = Process.Start(start))
        {
            foreach (string line in lines) shell.StandardInput.WriteLine(line);
            // Closing input gives the shell its end of input. Output is read in full before
            // waiting, so the process cannot block on a full pipe while this side waits for it to
            // exit.
            shell.StandardInput.Close();
            string output = shell.StandardOutput.ReadToEnd();
            shell.WaitForExit();
            // Each prompt is "> " at the start of a line. The added "\n" lets a prompt at the very
            // start split too. For example "\nA\n> B\n> C" gives "A", "B", "C".
            return ("\n" + output).Split("\n> ");
        }
    }

    internal static int FreePort()
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once, so the port is
        // free again when it is returned.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>The service stand-in on a free port of this machine, in a folder of its own.</summary>
internal sealed class Service : IDisposable
{
    private readonly Process process;
    private readonly string folder = Phone.NewStore();

    public Service()
    {
        Directory.CreateDirectory(folder);
        Address = "http://127.0.0.1:" + Phone.FreePort();
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = folder };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ServiceStandIn.dll"));
        start.ArgumentList.Add(Address.Substring(Address.LastIndexOf(':') + 1));
        process = Process.Start(start);
        process.StandardOutput.ReadLine();
    }

    public string Address { get; private set; }

    public string Suggestions
    {
        get
        {
            string path = Path.Combine(folder, "suggestions.txt");
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    public void Dispose()
    {
        process.Kill();
        process.Dispose();
    }
}
