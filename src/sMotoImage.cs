using System;
using UnityEngine;

/// <summary>
/// A bike's icon, as listed in SpriteLists.
/// </summary>
[Serializable]
public struct sMotoImage
{
	public eBike type;
	public Sprite image;
}
