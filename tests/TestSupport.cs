/*
 * Provides shared test plumbing. One free loopback port is picked per test run, and a module
 * initializer publishes it as Attachment__Service before any test code can read the settings.
 * LocalGateway gives each instance its own temporary root. AttachmentServiceFixture launches the
 * built service as a child process on that port, passing its storage root, base URL and chunk size
 * through the environment, and blocks until the port accepts connections.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using BribeVik.SF.Files.Attachment.Client;

namespace BribeVik.SF.Files.Attachment.Client.Tests;

/// <summary>Points Attachment:Service at a free loopback port before any setting is read.</summary>
internal static class TestSettings
{
    internal static readonly int ServicePort = FreePort();
    internal static readonly string ServiceAddress = $"http://127.0.0.1:{ServicePort}";

    /// <summary>
    /// The slashes are quoted so that they stay literal instead of becoming the culture's date
    /// separator, matching the folders and URLs the tests assert.
    /// </summary>
    internal static string Today => DateTime.Now.ToString("yyyy'/'MM'/'dd");

    [ModuleInitializer]
    internal static void PointServiceAtTestPort() => Environment.SetEnvironmentVariable("Attachment__Service", ServiceAddress);

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port. The listener is stopped at once so that the
        // service process can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>A host's gateway in local mode, storing under its own test folder.</summary>
public class LocalGateway : AttachmentControllerBase
{
    public string Root { get; } = Path.Combine(Path.GetTempPath(), "attachment-tests", Guid.NewGuid().ToString("N"));

    protected override string RootPath => Root;
}

/// <summary>Starts the stand-in attachment service on the test port, storing under its own folder.</summary>
public sealed class AttachmentServiceFixture : IDisposable
{
    private readonly Process _process;

    public string Root { get; } = Path.Combine(Path.GetTempPath(), "attachment-service-tests", Guid.NewGuid().ToString("N"));

    public AttachmentServiceFixture()
    {
        // Swaps tests/bin for stubs/AttachmentService/bin in the base directory, so the same
        // configuration and framework subfolders are reused to find the service's build output.
        var dir = AppContext.BaseDirectory.Replace(Path.Combine("tests", "bin"), Path.Combine("stubs", "AttachmentService", "bin"));
        var start = new ProcessStartInfo("dotnet", [Path.Combine(dir, "AttachmentService.dll"), "--urls", TestSettings.ServiceAddress]) { WorkingDirectory = dir };
        start.Environment["Attachment__Root"] = Root;
        start.Environment["Attachment__BaseUrl"] = TestSettings.ServiceAddress;
        // A small chunk size lets the 2500-byte upload in RemoteTests span several chunks.
        start.Environment["ChunkSize"] = "1024";
        start.Environment["Logging__LogLevel__Default"] = "Warning";
        _process = Process.Start(start);

        // Polls every 200 ms for up to 30 seconds. The exception filter stops catching once time
        // runs out or the process has exited, so a failed start throws out of the constructor
        // instead of hanging.
        var until = DateTime.UtcNow.AddSeconds(30);
        while (true)
        {
            try
            {
                using var tcp = new TcpClient();
                tcp.Connect(IPAddress.Loopback, TestSettings.ServicePort);
                return;
            }
            catch (SocketException) when (DateTime.UtcNow < until && !_process.HasExited)
            {
                Thread.Sleep(200);
            }
        }
    }

    public void Dispose()
    {
        // Kills the whole process tree so that no service process outlives the test class and
        // keeps holding the port.
        _process.Kill(entireProcessTree: true);
        _process.Dispose();
    }
}
