using Game.UI;
using Garmerel;
using Garmerel.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Логика таб-бара в META игре
/// </summary>
public class MetaGameTabBar : UITabBar
{
	
}
