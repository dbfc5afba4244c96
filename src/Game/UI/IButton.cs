/*
 * Lets UI code subscribe to a click through one VoidDelegate event.
 */
using Garmerel.Utils.Delegates.Shared;

namespace Game.UI
{
    public interface IButton
    {
        event VoidDelegate OnClick;
    }
}
