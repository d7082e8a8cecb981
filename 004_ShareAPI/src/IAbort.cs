/*
 * A single IsAbort check that implementers answer with true or false.
 */
namespace ShareAPI
{
    public interface IAbort
    {
        bool IsAbort();
    }
}
