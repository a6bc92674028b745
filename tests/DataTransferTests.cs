using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Moving a save to another phone, with the server's stand-in as the game's server, reached through the proxy setting.</summary>
public class DataTransferTests : GameTest
{
	static readonly int port = StartServer();

	static int StartServer()
	{
		// Port 0 lets the system pick a free port; the listener stops at once so the server can
		// bind that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer.Start(freePort);
		return freePort;
	}

	void ThroughTheServer()
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	void AskForTheCode()
	{
		Returning(3);
		Launch(DEFAULT);
		Tap("ok");
		Tap("menu");
		Tap("data_transfer_add");
		Tap("yes");
	}

	void RestoreWith(string code)
	{
		Returning(0);
		Launch(DEFAULT);
		Tap("ok");
		Tap("menu");
		Tap("data_transfer_get");
		Tap("type " + code);
		Tap("ok");
	}

	[Fact]
	public void SavingShowsTheServersCode()
	{
		ThroughTheServer();
		AskForTheCode();
		WaitFor(() => Screen().Contains("dialog_body: Your code: "));
	}

	[Fact]
	public void SavingWithNoServerShowsTheErrorDialog()
	{
		AskForTheCode();
		WaitFor(() => Screen().Contains("dialog_title: An error has occured."));
	}

	[Fact]
	public async Task RestoringBringsBackTheNameAndFirstLaunchAfterTheReload()
	{
		ThroughTheServer();
		// The save is made through the same proxy, with a first launch 9 days back in DateTime
		// binary form as SaveDate stores it; after the restore and reload that gives Day 10.
		string firstLaunch = System.DateTime.Now.AddDays(-9).ToBinary().ToString();
		string answer = await new HttpClient().GetStringAsync("http://myappnotice.example/dataTransfer_add?name=Kurage&date_text=" + firstLaunch);
		RestoreWith(JsonDocument.Parse(answer).RootElement.GetProperty("code").GetString());
		WaitFor(() => Screen().Contains("dialog_title: Your data was successfully restored."));
		Tap("ok");
		Frames(0.2f);
		Assert.Contains("day_text: Day 10", Screen());
		Assert.Equal("Kurage", Object.FindObjectOfType<Player>().GetPlayerName());
	}

	[Fact]
	public void AnUnknownCodeShowsTheFailureDialog()
	{
		ThroughTheServer();
		// A code made up by the test, not one returned by a save in this run, so the failure
		// dialog is expected.
		RestoreWith("00000000");
		WaitFor(() => Screen().Contains("dialog_title: An error has occured."));
	}
}
