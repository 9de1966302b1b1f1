// Stand-in for the Syrovia backend server (http://<any host>:42143/items/..., /rest/Saveaddress) and for the
// easywaysms SMS gateway (https://login.easywaysms.com/app/smsapi/index.php), which cannot be had here.
// Start:  . stubs/env.sh; dotnet run --project stubs/Backend
// In-process (tests):  await using var server = await BackendServer.StartAsync(port);
//   It listens on 127.0.0.1:<port> (default 42143) and throws InvalidOperationException when the port is taken or
//   when the certificate made by stubs/env.sh is missing. State lives as long as the returned object; disposing
//   it stops the server. Every start begins again from seed.json. server.Offline = true: every request gets 502.
// Settings (environment): SYROVIA_BACKEND_PORT (default 42143), SYROVIA_CA_DIR (set by stubs/env.sh).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Syrovia.Backend
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var portText = Environment.GetEnvironmentVariable("SYROVIA_BACKEND_PORT");
            var port = string.IsNullOrEmpty(portText) ? BackendServer.DefaultPort : int.Parse(portText);

            await using var server = await BackendServer.StartAsync(port);
            Console.WriteLine("Syrovia backend replacement listening on 127.0.0.1:" + port + " (Ctrl+C to stop)");

            var stop = new TaskCompletionSource();
            using var onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.TrySetResult(); });
            using var onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });
            await stop.Task;
        }
    }

    public sealed class BackendServer : IAsyncDisposable
    {
        public const int DefaultPort = 42143;

        private readonly WebApplication app;
        private readonly Front front;

        private BackendServer(WebApplication app, Front front)
        {
            this.app = app;
            this.front = front;
        }

        public static async Task<BackendServer> StartAsync(int port = DefaultPort, string caDir = null)
        {
            caDir ??= Environment.GetEnvironmentVariable("SYROVIA_CA_DIR");
            var certFile = caDir == null ? null : Path.Combine(caDir, "server.pem");
            var keyFile = caDir == null ? null : Path.Combine(caDir, "server.key");
            if (certFile == null || !File.Exists(certFile) || !File.Exists(keyFile))
            {
                throw new InvalidOperationException("The gateway certificate is missing (SYROVIA_CA_DIR=" + caDir + "): source stubs/env.sh first.");
            }
            var certificate = X509Certificate2.CreateFromPemFile(certFile, keyFile);

            var front = Front.Bind(port);
            try
            {
                var baseDir = Path.GetDirectoryName(typeof(BackendServer).Assembly.Location);
                var store = Store.Load(Path.Combine(baseDir, "seed.json"));

                var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = baseDir, Args = Array.Empty<string>() });
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
                builder.WebHost.ConfigureKestrel(kestrel =>
                {
                    kestrel.Listen(IPAddress.Loopback, 0);
                    kestrel.Listen(IPAddress.Loopback, 0, listen => listen.UseHttps(certificate));
                });
                var app = builder.Build();

                Identity.Map(app, store);
                Location.Map(app, store);
                Restaurants.Map(app, store);
                Menu.Map(app, store);
                Cart.Map(app, store);
                Orders.Map(app, store);
                Ratings.Map(app, store);
                Search.Map(app, store);
                Gateway.Map(app, store);

                await app.StartAsync();
                var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.Select(a => new Uri(a)).ToList();
                front.Run(addresses.First(a => a.Scheme == "http").Port, addresses.First(a => a.Scheme == "https").Port);
                return new BackendServer(app, front);
            }
            catch
            {
                await front.DisposeAsync();
                throw;
            }
        }

        public bool Offline
        {
            get => front.Offline;
            set => front.Offline = value;
        }

        public async ValueTask DisposeAsync()
        {
            await front.DisposeAsync();
            await app.StopAsync();
            await app.DisposeAsync();
        }
    }
}
