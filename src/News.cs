/*
 * A message between two players, built either from explicit fields or from a LeanCloud AVObject.
 * The AVObject constructor copies only the keys that are present, leaving the rest null or
 * default, and parses newsType from its stored name.
 */
using UnityEngine;
using System;
using LeanCloud;

public class News
{
	//信件來源玩家ID
	public string fromUserId;
	//信件來源玩家暱稱
	public string fromUserName;
	//信件目標玩家ID
	public string toUserId;
	//信件目標玩家暱稱
	public string toUserName;
	//信件的類型
	public NewsType newsType;
	//信件的內容
	public string newsContent;
	
	/// <summary>
	/// Neither constructor sets this, so it keeps DateTime's default until assigned.
	/// </summary>
	public DateTime createdTime;
	
	public News( string _fromUserId, string _fromUserName, string _toUserId, string _toUserName, NewsType _newsType, string _newsContent )
	{
		fromUserId = _fromUserId;
		fromUserName =  _fromUserName;
		toUserId = _toUserId;
		toUserName =  _toUserName;
		newsType = _newsType;
		newsContent =  _newsContent;
	}
	
	public News( AVObject parseObj )
	{
		if( parseObj.ContainsKey( "fromUserId" ) )
		{
			fromUserId =  parseObj.Get<String>( "fromUserId" );
		}
		if( parseObj.ContainsKey( "fromUserName" ) )
		{
			fromUserName =  parseObj.Get<String>( "fromUserName" );
		}
		if( parseObj.ContainsKey( "toUserId" ) )
		{
			toUserId =  parseObj.Get<String>( "toUserId" );
		}
		if( parseObj.ContainsKey( "toUserName" ) )
		{
			toUserName =  parseObj.Get<String>( "toUserName" );
		}
		if( parseObj.ContainsKey( "newsType" ) )
		{
            // Enum.Parse here is case-sensitive and throws on a name that is not in NewsType.
            newsType = (NewsType)Enum.Parse(typeof(NewsType), parseObj.Get<String>("newsType"));
        }
        if( parseObj.ContainsKey( "newsContent" ) )
		{
			newsContent =  parseObj.Get<String>( "newsContent" );
		}
	}
	
	public override string ToString()
	{
		// The recipient fields are left out of the text form.
		string content = string.Format( "{0} / {1} - {2}", fromUserName, newsType, newsContent );
		return content;
	}
}
