/*
 * Applies a requested UI language: when the options carry a language id, a CultureInfo built from
 * it becomes the current UI culture on the UI thread. Failures are logged, and null is returned in
 * every case.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class LanguageHandler : ParametricHandler<ParametricPreference>
    {
        private readonly IApplication app;
        private readonly ILogger logger;

        public LanguageHandler(IApplication app, ILogger logger) 
        {
            this.app = app;
            this.logger = logger;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options.LanguageId != null)
            {
                var langId = options.LanguageId.Value;
                try
                {
                    // The constructor throws for an identifier it doesn't support; the catch logs
                    // it and leaves the culture unchanged.
                    var culture = new CultureInfo(langId);

                    // CurrentUICulture applies to the thread that sets it, so the assignment runs
                    // on the UI thread.
                    app.RunOnUIThread(() =>
                    {
                        CultureInfo.CurrentUICulture = culture;
                    }, true);

                    logger.For().Info("Set UI culture to {Culture}", culture);
                }
                catch (Exception ex)
                {
                    logger.For().Exception(ex, "Failed to set language to {LanguageId}", langId);
                }
            }

            return null;
        }
    }
}
