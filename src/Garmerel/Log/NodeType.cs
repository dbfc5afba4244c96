/*
 * Two node kinds in the log namespace: Toggle and Button.
 */
namespace Garmerel.Log
{
    public enum NodeType
    {
        Toggle,
        Button
    }
}
