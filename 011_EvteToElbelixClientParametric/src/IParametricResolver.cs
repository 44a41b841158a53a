/*
 * Declares the step that fills a ParametricPreference from raw arguments.
 */
namespace EvteTo.Elbelix.Client.Parametric
{
    internal interface IParametricResolver
    {
        void Resolve(string[] args, ParametricPreference result);
    }
}
