/*
 * Internal record pairing name strings with a Reflection.GenericGetter for one member.
 */
namespace fastJSON
{
    internal struct Getters
    {
        public string Name;
        public string lcName;
        public string memberName;
        public Reflection.GenericGetter Getter;
    }
}
