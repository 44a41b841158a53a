/*
 * Logging callback that receives a context string, an ElbelixLogLevel and the message text, and
 * returns nothing.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public delegate void ElbelixLoggerDelegate(string context, ElbelixLogLevel level, string message);
}
