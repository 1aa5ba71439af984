/*
 * Base for protocol requests, which must describe themselves for debug logs.
 */
namespace Melvitia.CommunicationLibrary.Protocols
{
    public abstract class Request : IDebugStringClass
    {
        public abstract string ToDebugString();
    }
}
