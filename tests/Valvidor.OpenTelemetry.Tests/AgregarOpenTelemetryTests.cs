using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Valvidor.OpenTelemetry.Tests
{
    public class AgregarOpenTelemetryTests
    {
        private static IConfiguration Configuracion(string endPoint, string? version = "1.0") =>
            new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["OpenTelemetry:Name"] = "ventas",
                ["OpenTelemetry:EndPoint"] = endPoint,
                ["OpenTelemetry:Version"] = version,
                ["OpenTelemetry:AutoGenerateServiceInstanceId"] = "true"
            }).Build();

        [Fact]
        public void SinVersionLanzaYEndPointEnBlancoNoRegistraNada()
        {
            Assert.Throws<ArgumentNullException>(() => new ServiceCollection().AgregarOpenTelemetry(Configuracion("http://localhost:4317", null)));
            Assert.Empty(new ServiceCollection().AgregarOpenTelemetry(Configuracion(" ")));
        }
    }
}
