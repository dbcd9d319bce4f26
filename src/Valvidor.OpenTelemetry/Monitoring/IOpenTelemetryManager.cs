/*
 * Service contract whose only member releases telemetry resources on disposal.
 */
using System;

namespace Valvidor.OpenTelemetry.Monitoring
{
    public interface IOpenTelemetryManager : IDisposable
    {
        void Dispose();
    }
}
