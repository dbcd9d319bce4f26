// Sustituto de un OpenTelemetry Collector: imprime el texto de lo que recibe por OTLP/gRPC.
using System.Text.RegularExpressions;

namespace Stubs
{
    public static class OtlpCollector
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:4317", Console.WriteLine).WaitForShutdown();
        }

        public static WebApplication Start(string url, Action<string> received)
        {
            var app = WebApplication.CreateSlimBuilder(["--urls=" + url, "--Kestrel:EndpointDefaults:Protocols=Http2"]).Build();
            // Any path gets grpc-status 0 with the protobuf unparsed; a real Collector decodes
            // OTLP and rejects unknown methods.
            app.Run(async context =>
            {
                var cuerpo = await new StreamReader(context.Request.Body).ReadToEndAsync();
                received(context.Request.Path + ": " + Regex.Replace(cuerpo, @"[\p{C}\uFFFD]+", " "));
                context.Response.ContentType = "application/grpc";
                context.Response.AppendTrailer("grpc-status", "0");
                await context.Response.Body.WriteAsync(new byte[5]);
            });
            app.Start();
            return app;
        }
    }
}
