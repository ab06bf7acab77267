/*
 * Loads connection and saved login settings from an XML file under the data folder into static
 * fields, and writes login details back. Init reads the children of the Servers root element by
 * their name attribute, decoding the GameLogin address and port and the Info account, password and
 * activation key. SaveUserInfo encodes new values into that same Info element. Both methods load
 * the file and save it again, and Init leaves every field at its default when the file is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using UnityEngine;

public class JXNetConfig : object{
	public static string ipServer = string.Empty;
	/// <summary>
	/// Default port, kept when the file is absent or has no GameLogin entry.
	/// </summary>
	public static int portServer = 1024;
	
	public static ServerIpPort[] LoginServers = new ServerIpPort[]{};
	
	public static ServerIpPort[] GameServers = new ServerIpPort[]{};
	
	public static ServerIpPort[] ChatServers = new ServerIpPort[]{};
	
	private static string filepath = Application.dataPath+"/Config/ServerCfg.xml";
	
	public static string userAccount;

	public static string userPass;
	
	public static string activateKey;
	
	public static string userNickname;
	
	private static Dictionary<string, int> xe;
	
	/// <summary>
	/// Random.Range with integer bounds excludes the maximum, so the index runs from 0 to Length
	/// minus one; an empty array has no valid index and the access throws.
	/// </summary>
	public static ServerIpPort getServerInfo(ServerIpPort[] sip){
		
		int serverId = UnityEngine.Random.Range(0,sip.Length);
		return sip[serverId];
	}
	
	public static void Init()
	{
		if(File.Exists(filepath))
		{
			XmlDocument xd = new XmlDocument();
			xd.Load(filepath);
			
			
			XmlNodeList xnl = xd.SelectSingleNode("Servers").ChildNodes;
			foreach (XmlElement xe in xnl)
			{
				string sName = xe.GetAttribute("name");
				switch(sName)
				{
				case "GameLogin":
					
					ipServer = JXNetUtils.AESDecodeString(xe.GetAttribute("ip"),JXNetUtils.AESPrivateKey);
					// Int32.Parse throws if the decoded text is not a whole number.
					portServer = Int32.Parse(JXNetUtils.AESDecodeString(xe.GetAttribute("port"),JXNetUtils.AESPrivateKey));
					break;
				case "Game":
					break;
				case "Chat":
					break;
				case "Info":
					// GetAttribute returns an empty string for a missing attribute, so an absent
					// or empty value is stored as empty without decoding.
					if(xe.GetAttribute("account")!=string.Empty)
					{
						userAccount=JXNetUtils.AESDecodeString(xe.GetAttribute("account"),JXNetUtils.AESPrivateKey);
					}
					else
					{
						userAccount=string.Empty;
					}
					if(xe.GetAttribute("pass")!=string.Empty)
					{
						userPass=JXNetUtils.AESDecodeString(xe.GetAttribute("pass"),JXNetUtils.AESPrivateKey);
					}
					else
					{
						userPass=string.Empty;
					}
					if(xe.GetAttribute("activateKey")!=string.Empty)
					{
						activateKey=JXNetUtils.AESDecodeString(xe.GetAttribute("activateKey"),JXNetUtils.AESPrivateKey);
					}
					else
					{
						activateKey=string.Empty;
					}
					break;
				default:
					break;
				}
			}
			xd.Save(filepath);
		}
	}
	
	public static void SaveUserInfo(string userName, string userPass, string activationKey)
	{
		XmlDocument xd = new XmlDocument();
		xd.Load(filepath);
		
		XmlNodeList xnl = xd.SelectSingleNode("Servers").ChildNodes;
		
		string a = JXNetUtils.AESEncodeString(userName,JXNetUtils.AESPrivateKey);
		string p = JXNetUtils.AESEncodeString(userPass,JXNetUtils.AESPrivateKey);
		string k = JXNetUtils.AESEncodeString(activationKey,JXNetUtils.AESPrivateKey);
		
		foreach (XmlElement xe in xnl)
		{
			string sName = xe.GetAttribute("name");
			if(sName == "Info")
			{
				xe.SetAttribute("account", a);
				xe.SetAttribute("pass", p);
				xe.SetAttribute("activateKey", k);
				// Empty inputs replace the just-written encoded value with an empty attribute,
				// which Init then reads back as empty without decoding.
				if(userName==string.Empty)
				{
					xe.SetAttribute("account", userName);
				}
				if(userPass==string.Empty)
				{
					xe.SetAttribute("pass", userPass);
				}
				if(activationKey==string.Empty)
				{
					xe.SetAttribute("activateKey", activationKey);
				}
				break;				
			}
		}		
		
		xd.Save(filepath);
	}
}
