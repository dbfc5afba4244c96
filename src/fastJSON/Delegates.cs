/*
 * Delegate shapes for custom conversion: object to string and string back to object.
 */
namespace fastJSON
{
    public delegate string Serialize(object data);
    public delegate object Deserialize(string data);
}
