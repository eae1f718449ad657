/*
 * Declares an empty public class with no members or behavior.
 */
namespace SDAdaptor
{
    public class TransportProtocolServiceProvider
    {
    }
}
