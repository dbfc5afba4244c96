/*
 * Navigation contract with Push and Pop; Push's show flag defaults to true.
 */
namespace Game.UI
{
    public interface IUINavigationController
    {
        void Push(UIView pushedView, bool show = true);

        void Pop();
    }
}
