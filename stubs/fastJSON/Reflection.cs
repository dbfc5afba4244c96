// Plain stand-in for the fastJSON library's Reflection class: only the getter delegate Getters names.
namespace fastJSON
{
    internal sealed class Reflection
    {
        public delegate object GenericGetter(object obj);
    }
}
