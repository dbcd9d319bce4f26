/*
 * Checks how AgregarOpenTelemetry handles its configuration section, which Configuracion builds in
 * memory, and that a configured provider exports all three signals over OTLP. The export test
 * points the section at the stub collector, emits one trace, metric and log, disposes the
 * provider, then searches the collector's printable text.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Stubs;
using Valvidor.OpenTelemetry.Monitoring;
using Xunit;

namespace Valvidor.OpenTelemetry.Tests
{
    public class AgregarOpenTelemetryTests
    {
        private static IConfiguration Configuracion(string endPoint, string? version = "1.0", string? auto = "true") =>
            new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["OpenTelemetry:Name"] = "ventas",
                ["OpenTelemetry:EndPoint"] = endPoint,
                ["OpenTelemetry:Version"] = version,
                ["OpenTelemetry:AutoGenerateServiceInstanceId"] = auto
            }).Build();

        [Fact]
        public void SinVersionLanzaYEndPointEnBlancoNoRegistraNada()
        {
            // Version is required, but a missing AutoGenerateServiceInstanceId is accepted below,
            // and a whitespace-only EndPoint registers nothing without throwing.
            Assert.Throws<ArgumentNullException>(() => new ServiceCollection().AgregarOpenTelemetry(Configuracion("http://localhost:4317", null)));
            Assert.Empty(new ServiceCollection().AgregarOpenTelemetry(Configuracion(" ")));
            Assert.NotEmpty(new ServiceCollection().AgregarOpenTelemetry(Configuracion("http://localhost:4317", "1.0", null)));
        }

        [Fact]
        public void ExportaTrazasMetricasYLogsAlCollector()
        {
            var recibido = "";
            using var collector = OtlpCollector.Start("http://127.0.0.1:43170", texto => recibido += texto);
            var provider = new ServiceCollection().AddLogging().AgregarOpenTelemetry(Configuracion("http://127.0.0.1:43170")).BuildServiceProvider();
            provider.GetRequiredService<IOpenTelemetryManager>();
            new ActivitySource("Pedidos").StartActivity("CrearPedido")?.Dispose();
            new Meter("Pedidos").CreateCounter<int>("pedidos_creados").Add(1);
            provider.GetRequiredService<ILoggerFactory>().CreateLogger("Pedidos").LogWarning("Pedido {Id} sin stock", 7);
            // The assertion follows with no waiting, so every signal must have reached the
            // collector by the time disposal returns.
            provider.Dispose();
            // "ventas" comes from OpenTelemetry:Name, and the log is matched by its template, not
            // the formatted message.
            Assert.All(new[] { "ventas", "CrearPedido", "pedidos_creados", "Pedido {Id} sin stock" }, s => Assert.Contains(s, recibido));
        }
    }
}
