using System;
using UnityEngine;

/// <summary>
/// A named log for one module; messages are built only when written.
/// </summary>
public class PTModuleLog
{
	private string m_name;

	public static PTModuleLog Create(string name)
	{
		PTModuleLog log = new PTModuleLog();
		log.m_name = name;
		return log;
	}

	public void ErrorLog(Func<string> message)
	{
		Debug.LogError("[" + m_name + "] " + message());
	}
}
