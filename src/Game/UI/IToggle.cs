/*
 * Lets UI code subscribe to toggle changes through one BoolDelegate event.
 */
using Garmerel.Utils.Delegates.Shared;

namespace Game.UI
{
    public interface IToggle
    {
        event BoolDelegate OnToggle;
    }
}
