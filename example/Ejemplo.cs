// Servicio de ejemplo: envía una traza, una métrica y un log con la configuración de appsettings.json.
#:package Microsoft.Extensions.Hosting@10.0.0
#:project ../src/Valvidor.OpenTelemetry/Valvidor.OpenTelemetry.csproj
using System.Diagnostics;
using System.Diagnostics.Metrics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Valvidor.OpenTelemetry;
using Valvidor.OpenTelemetry.Monitoring;

var builder = Host.CreateApplicationBuilder(args);
// Reads the OpenTelemetry section (Name, EndPoint, Version, AutoGenerateServiceInstanceId) that
// CreateApplicationBuilder loads from appsettings.json.
builder.Services.AgregarOpenTelemetry(builder.Configuration);
using var host = builder.Build();
// GetService, not GetRequiredService: a blank EndPoint registers nothing, so this yields null
// instead of throwing.
host.Services.GetService<IOpenTelemetryManager>();
// StartActivity gives null when nothing listens to the source, hence the null-conditional.
new ActivitySource("Ejemplo").StartActivity("Saludar")?.Dispose();
new Meter("Ejemplo").CreateCounter<int>("saludos").Add(1);
host.Services.GetRequiredService<ILogger<Program>>().LogInformation("Hola desde {Servicio}", "Ejemplo");
