/*
 * Holds one shared instance of T, made once, for every caller.
 */
namespace Obsalin
{
    public class BaseConfig<T> where T : new()
    {
        public static T Current { get; } = new T();
    }
}
