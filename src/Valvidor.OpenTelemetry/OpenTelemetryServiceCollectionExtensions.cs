/*
 * Extension that reads OpenTelemetry settings from configuration and builds one shared resource
 * description. It then registers a singleton telemetry manager for traces and metrics, plus an
 * OpenTelemetry logging provider, all exporting to the configured OTLP endpoint. Name, EndPoint
 * and Version are required; Namespace and ServiceInstanceId may be absent. The container builds
 * the manager through a factory, so its providers start only when IOpenTelemetryManager is first
 * resolved.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Exporter;
using OpenTelemetry.Logs;
using OpenTelemetry.Resources;
using Valvidor.OpenTelemetry.Monitoring;
using Microsoft.Extensions.Logging;
using System;

namespace Valvidor.OpenTelemetry
{
    public static class OpenTelemetryServiceCollectionExtensions
    {
        public static IServiceCollection AgregarOpenTelemetry(this IServiceCollection services, IConfiguration configuration)
        {
            // Obtener valores de configuración comunes
            var name = configuration["OpenTelemetry:Name"];
            var endPoint = configuration["OpenTelemetry:EndPoint"];
            var serviceNamespace = configuration["OpenTelemetry:Namespace"];
            var serviceVersion = configuration["OpenTelemetry:Version"];
            // A missing key defaults to true. Any value other than a case-insensitive true or
            // false makes bool.Parse throw FormatException.
            var autoGenerateServiceInstanceId = bool.Parse(configuration["OpenTelemetry:AutoGenerateServiceInstanceId"] ?? "true");
            var serviceInstanceId = configuration["OpenTelemetry:ServiceInstanceId"];

            // Validar que name, endPoint y serviceVersion no sean nulos
            if (name == null || endPoint == null || serviceVersion == null)
            {
                throw new ArgumentNullException("Uno o más de los valores requeridos para OpenTelemetry (Name, EndPoint, Version) es null.");
            }

            // Crear ResourceBuilder una vez
            var resourceBuilder = ResourceBuilder.CreateDefault()
                .AddService(name, serviceNamespace, serviceVersion, autoGenerateServiceInstanceId, serviceInstanceId);

            // Null was already rejected, so this skips registration only for empty or whitespace
            // values. For example, Name set to " " returns the collection unchanged without error.
            if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(endPoint))
            {
                // Registrar OpenTelemetryManager y exportadores
                services.AddSingleton<IOpenTelemetryManager>(provider =>
                {
                    // The same resourceBuilder instance is shared with the logging exporter below.
                    return new OpenTelemetryManager(resourceBuilder, endPoint);
                });

                // Configurar logging
                services.AddLogging(loggingBuilder =>
                {
                    loggingBuilder.AddOpenTelemetry(logging =>
                    {
                        logging.SetResourceBuilder(resourceBuilder);
                        logging.AddOtlpExporter(options =>
                        {
                            options.Endpoint = new Uri(endPoint);
                        });
                    });
                });
            }

            return services;
        }
    }
}
