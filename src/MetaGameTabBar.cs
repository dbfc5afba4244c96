using Game.UI;
using Game.UI.Panels;
using Garmerel;
using Garmerel.Utils;
using Garmerel.Utils.Events.Guards;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Логика таб-бара в META игре
/// </summary>
public class MetaGameTabBar : UITabBar
{
	
}
