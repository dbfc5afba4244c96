/*
 * Adds no members to UINavigationBar, giving a separate component type with identical behaviour.
 */
using Game.UI;
using Garmerel.Utils;

public class MenuNavigationBar : UINavigationBar
{
}
