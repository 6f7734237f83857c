// Stand-in for the web site's server behind https://citywalk.example and https://harborlight.example.
// It answers the app's calls, keeps every request it received for tests to read and prints each one.
// It listens on 127.0.0.1:443 inside the process that starts it; stubs/run points both names there
// and hands it its certificate (SITE_CERT, SITE_KEY).
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Site
{
    public static class Server
    {
        // "METHOD PATH?QUERY BODY", in the order received.
        public static readonly List<string> Requests = new List<string>();
        static readonly RequestCounter Counter = new RequestCounter();
        static WebApplication site;
        // Set by a test: the site drops each connection, as when it cannot be reached.
        public static bool Down;

        public static void Start()
        {
            if (site != null)
                return;
            var certificate = X509Certificate2.CreateFromPemFile(Environment.GetEnvironmentVariable("SITE_CERT"), Environment.GetEnvironmentVariable("SITE_KEY"));
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate)));
            site = builder.Build();
            site.Run(async context =>
            {
                if (Down)
                {
                    context.Abort();
                    return;
                }
                var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                var request = $"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} {body}".TrimEnd();
                lock (Requests)
                    Requests.Add(request);
                Console.WriteLine("site: " + request);
                var known = context.Request.Path == "/AjaxFunctions" || context.Request.Path == "/api.aspx";
                context.Response.StatusCode = known ? 200 : 404;
                await context.Response.WriteAsync(known ? "OK" : "");
            });
            site.StartAsync().Wait();
        }

        // Waits until no HTTP request of this process is on its way, so each one has reached the site.
        public static void Settle()
        {
            for (var waited = 0; Counter.InFlight > 0 && waited < 10000; waited += 20)
                Thread.Sleep(20);
        }

        sealed class RequestCounter : EventListener
        {
            public int InFlight;

            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http")
                    EnableEvents(source, EventLevel.Informational);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart")
                    Interlocked.Increment(ref InFlight);
                else if (e.EventName == "RequestStop")
                    Interlocked.Decrement(ref InFlight);
            }
        }
    }
}
