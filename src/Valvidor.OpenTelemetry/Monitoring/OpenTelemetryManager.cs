/*
 * Builds OpenTelemetry tracer and meter providers that share one resource description and export
 * over OTLP to a single endpoint. The providers are created in the constructor, so building the
 * object starts collection, and Dispose shuts them down.
 */
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Logs;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using Valvidor.OpenTelemetry.Monitoring;

namespace Valvidor.OpenTelemetry.Monitoring
{
    public class OpenTelemetryManager : IOpenTelemetryManager
    {
        private readonly TracerProvider? _tracerProvider;
        private readonly MeterProvider? _meterProvider;
        private readonly OpenTelemetryLoggerProvider? _loggerProvider;

        /// <summary>
        /// endPoint must parse as an absolute URI, or new Uri throws.
        /// </summary>
        public OpenTelemetryManager(ResourceBuilder resourceBuilder, string endPoint)
        {
            // Todas las fuentes y medidores de la aplicación
            _tracerProvider = Sdk.CreateTracerProviderBuilder()
                .SetResourceBuilder(resourceBuilder)
                .AddSource("*")
                .AddOtlpExporter(options => options.Endpoint = new Uri(endPoint))
                .Build();
            _meterProvider = Sdk.CreateMeterProviderBuilder()
                .SetResourceBuilder(resourceBuilder)
                .AddMeter("*")
                .AddOtlpExporter(options => options.Endpoint = new Uri(endPoint))
                .Build();
        }

        public void Dispose()
        {
            // Null-conditional calls let disposal continue even when a provider field holds no
            // instance.
            _tracerProvider?.Dispose();
            _meterProvider?.Dispose();
            _loggerProvider?.Dispose();
        }
    }
}
