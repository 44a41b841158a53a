/*
 * Copies the options' support text file onto the support information on every call, including
 * null, and never returns an exit code.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class SupportTextHandler : ParametricHandler<ParametricPreference>
    {
        private readonly ISupportInformation supportInformation;

        public SupportTextHandler(ISupportInformation supportInformation): base()
        {
            this.supportInformation = supportInformation;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            supportInformation.SupportTextFile = options.SupportTextFile;
            return null;
        }
    }
}
