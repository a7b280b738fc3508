/*
 * Concrete user type with nothing added, so the Facebook manager can create users through new().
 */
using System;

using UnityEngine;

[Serializable]
public class RTTMUserData : AUserData 
{
	public RTTMUserData() : base()
	{
	}
}
