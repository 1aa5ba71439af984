/*
 * Contract for types that can render themselves as a debug string.
 */
using System;

namespace Melvitia.CommunicationLibrary.Protocols
{
    public interface IDebugStringClass
    {
        String ToDebugString();
    }
}
