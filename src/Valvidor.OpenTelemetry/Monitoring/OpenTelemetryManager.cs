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

        public void Dispose()
        {
            _tracerProvider?.Dispose();
            _meterProvider?.Dispose();
            _loggerProvider?.Dispose();
        }
    }
}
