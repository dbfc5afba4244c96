/*
 * Callback signatures shared across the code: none, int or bool.
 */
namespace Garmerel.Utils.Delegates.Shared
{
    public delegate void VoidDelegate();

    public delegate void IntDelegate(int value);

    public delegate void BoolDelegate(bool value);
}
