using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The texture download (A2) against the server stand-in, hosted here on a free loopback port with a folder of bundles.
/// </summary>
public class DownloadTests : IDisposable
{
	readonly string m_Assets;
	readonly GameServerHost m_Server;

	public DownloadTests()
	{
		string dir = TestWorld.Begin();
		m_Assets = Path.Combine(dir, "server-assets");
		Directory.CreateDirectory(Path.Combine(m_Assets, "item"));
		File.WriteAllBytes(Path.Combine(m_Assets, "item", "Item1908"), new byte[] { 1, 2, 3 });
		m_Server = new GameServerHost(0, m_Assets);
		m_Server.Start();
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, m_Server.Url);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, null);
		m_Server.Dispose();
	}

	/// Runs frames until cond holds (at most 10 s of real time: the requests are real).
	static void RunUntil(Func<bool> cond)
	{
		var watch = Stopwatch.StartNew();
		while (!cond())
		{
			Assert.True(watch.Elapsed.TotalSeconds < 10, "timed out");
			EngineHost.Step();
			Thread.Sleep(1);
		}
	}

	/// GameController.Start's download: the server's list, then the bundles not yet in the cache.
	static bool Download()
	{
		Singleton<ResourceManager>.I.DownloadVersionDicStart();
		bool isError;
		RunUntil(() => !ResourceManager.CheckDownLoadList(out isError));
		ResourceManager.CheckDownLoadList(out isError);
		return !isError;
	}

	static string CachePath(string path)
	{
		return Path.Combine(Singleton<ResourceManager>.I.GetCacheDirectory(), path);
	}

	// A2: a listed bundle lands in the texture cache and its version is recorded.
	[Fact]
	public void DownloadWritesTheFileAndRecordsItsVersion()
	{
		lock (m_Server.State) m_Server.State.Assets["item/Item1908"] = 4;
		Assert.True(Download());
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(CachePath("item/Item1908")));
		Assert.Equal(4, TextureDownloader.GetVersion("item/Item1908", 0));
	}

	// A2: when the list request fails, the list saved from the last answer is used.
	[Fact]
	public void DownloadListFallsBackToTheSavedListWhenTheRequestFails()
	{
		Assert.True(Download());
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable(HTTP.SERVER_URL_VARIABLE, "http://127.0.0.1:" + closedPort);

		TextureDownloader downloader = Singleton<TextureDownloader>.I;
		bool? listed = null;
		downloader.GetDownLoadList(() => listed = true, () => listed = false);
		RunUntil(() => listed != null);
		Assert.True(listed.Value);
		Assert.Equal(1, downloader.m_DownloadList["item/Item1908"]);
	}

	// A2: without a saved list, a failed list request fails the download.
	[Fact]
	public void DownloadFailsWithoutAListFromServerOrPrefs()
	{
		m_Server.Dispose();
		Assert.False(Download());
	}

	// A2: a bundle that cannot be downloaded stops the download as failed and records no version for it.
	[Fact]
	public void BundleErrorFailsTheDownload()
	{
		lock (m_Server.State) m_Server.State.Assets["item/Missing"] = 2;
		Assert.False(Download());
		Assert.True(Singleton<TextureDownloader>.I.HasErrorOccured());
		Assert.False(TextureDownloader.HasKey("item/Missing"));
		Assert.False(File.Exists(CachePath("item/Missing")));
	}

	// A2: at boot a listed file that cannot be downloaded shows the error dialog; its Close lets the boot go on to the
	// title, whose Start, pressed where the title shows it, reaches the island.
	[Fact]
	public void BootShowsTheDownloadErrorAndGoesOnAfterClose()
	{
		lock (m_Server.State) m_Server.State.Assets["item/Missing"] = 2;
		GameHost.Begin(Application.persistentDataPath, m_Server.Url);
		EngineHost.LoadLevel("Boot");
		GameObject error = null;
		Assert.True(GameHost.RunUntil(() => (error = UIController._GetDialog("DialogTextureDownloadError")) != null && error.activeSelf
			&& Singleton<DialogManager>.I.ForefrontPanel != null && Singleton<DialogManager>.I.ForefrontPanel.GetState() == PanelState.OPENED, 300));
		GameHost.RunFrames(30);
		Assert.False(Title.sInstance.m_StartGame);
		Assert.False(GameObject.Find("Title/Start").GetComponent<Animation>().IsPlaying("OpenUI"));
		GameHost.Tap(error.transform.Find("CloseButton").gameObject);
		Assert.True(GameHost.RunUntilTitleOpen(300));
		Assert.False(error.GetComponent<DialogBase>().IsShowing());
		StartTests.StartToIsland();
		Assert.Empty(EngineHost.Exceptions);
	}
}
