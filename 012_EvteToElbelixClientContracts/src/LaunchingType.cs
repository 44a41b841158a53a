/*
 * Names the three ways a launch can start.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public enum LaunchingType
    {
        /// <summary>
        /// Starting at 1 leaves the default value zero unnamed.
        /// </summary>
        ParametricLaunch = 1,
        ControllerApiLaunch,
        UserLaunch
    }
}
