/*
 * Holds one user's id, display name and picture. The constructors and the protected internal
 * setters write the fields, and callers read them through getters. The Facebook manager fills them
 * after login, friend lookups and picture downloads.
 */
using System;

using UnityEngine;

using Facebook.Unity;

[Serializable]
public abstract class AUserData 
{
	string m_userId;
	string m_userName;
	Texture2D m_userPicture;
	
	public AUserData()
	{
	}
	
	public AUserData(string userId)
	{
		m_userId = userId;
	}
    
	public string userId
	{
		get { return m_userId; }
	}
	
	public string userName
	{
		get { return m_userName; }
	}
	
	public Texture2D userPicture
	{
		get { return m_userPicture; }
	}

	protected internal void SetTexture(Texture2D texture) 
	{
		m_userPicture = texture;
	}
	
	protected internal void SetUserName(string userName)
	{
		m_userName = userName;
	}
	
	protected internal void SetUserId(string userId)
	{
		m_userId = userId;
	}
}
