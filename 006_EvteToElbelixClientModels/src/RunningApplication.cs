namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// An application running in a remote session, read from the SDK running application.
    /// </summary>
    public class RunningApplication : IRunningApplication
    {
        private readonly IElbelixRunningApplication application;

        public RunningApplication(IElbelixRunningApplication application)
        {
            this.application = application;
        }

        public string Name => application.Name;

        public string Icon => application.Icon;
    }
}
