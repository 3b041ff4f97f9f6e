// Stand-in for the phone's native services (sharing, mail, page tracking, app version, process control): nothing is sent, it is logged.
using System;
using UnityEngine;

public class Native
{
	/// <summary>
	/// Setting that gives the app version; without it the version is FALLBACK_VERSION.
	/// </summary>
	public const string VERSION_VARIABLE = "GAME_VERSION";
	public const string FALLBACK_VERSION = "1.0.0";

	public static string getVersion()
	{
		string version = Environment.GetEnvironmentVariable(VERSION_VARIABLE);
		return string.IsNullOrEmpty(version) ? FALLBACK_VERSION : version;
	}

	public static void TrackPageView(string page)
	{
		Debug.Log("[Native] TrackPageView (not sent): " + page);
	}

	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	public static void CopyText(string text)
	{
		Debug.Log("[Native] CopyText: " + text);
	}

	public static void OpenMail(string subject, string body, string to)
	{
		Debug.Log("[Native] OpenMail (not sent): to=" + to + " subject=" + subject + " body=" + body);
	}

	public static void PostLine(string text, string url = null)
	{
		Debug.Log("[Native] PostLine (not sent): " + text + (url == null ? string.Empty : " " + url));
	}

	public static void PostTwitter(string text, string url = null)
	{
		Debug.Log("[Native] PostTwitter (not sent): " + text + (url == null ? string.Empty : " " + url));
	}

	public static void PostWhatsApp(string text, string url = null)
	{
		Debug.Log("[Native] PostWhatsApp (not sent): " + text + (url == null ? string.Empty : " " + url));
	}

	public static void postFacebook(string link, string title, string caption, string description, string pictureUrl)
	{
		Debug.Log("[Native] postFacebook (not sent): " + link + " " + title + " " + caption + " " + description + " " + pictureUrl);
	}

	/// <summary>
	/// No other app is installed here.
	/// </summary>
	public static bool checkInstallPackage(string packageName)
	{
		return false;
	}

	public static void applicationQuit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Ends the app, as the phone would kill the process.
	/// </summary>
	public static void ProcessKillCommit()
	{
		Debug.Log("[Native] ProcessKillCommit");
		Application.Quit();
	}
}
