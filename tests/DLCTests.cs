using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DLCTests : SceneTest, System.IDisposable
{
	static readonly string file = Application.dataPath + "/DLC/pack";
	HttpListener http = new HttpListener ();
	int requests;

	public void Dispose ()
	{
		http.Close ();
		Directory.Delete (Application.dataPath, true);
	}

	// Serves an 8 KB bundle on a free local port: HEAD gives its length, GET sends it in two halves.
	// The first request fails and the first GET breaks off after its first half.
	string Serve ()
	{
		var tcp = new TcpListener (IPAddress.Loopback, 0);
		tcp.Start ();
		string url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
		tcp.Stop ();
		http.Prefixes.Add (url);
		http.Start ();
		Task.Run (() => {
			while (true) {
				HttpListenerContext c = http.GetContext ();
				requests++;
				if (requests == 1)
					c.Response.StatusCode = 500;
				c.Response.ContentLength64 = 8192;
				if (c.Request.HttpMethod == "GET") {
					c.Response.OutputStream.Write (new byte [4096]);
					c.Response.OutputStream.Flush ();
					Thread.Sleep (300);
					if (requests == 3) {
						c.Response.Abort ();
						continue;
					}
					c.Response.OutputStream.Write (new byte [4096]);
				}
				c.Response.Close ();
			}
		});
		return url + "pack.unity3d";
	}

	[Fact]
	public void DownloadsWithProgressThenLaunches ()
	{
		var dlc = Add<DLCButton1> ("DLC");
		var image = dlc.gameObject.AddComponent<Image> ();
		var button = dlc.gameObject.AddComponent<Button> ();
		dlc.dlcUrl = Serve ();
		dlc.nextSceneName = "PPTRT_MainMenu";
		dlc.availableImage = new Sprite ();
		dlc.downloadImage = new Sprite ();
		dlc.downloadingImage = Add<Image> ("Downloading");
		dlc.downloadingImages = new [] { new Sprite () };
		dlc.loading = Obj ("Loading");
		dlc.internetPanel = Obj ("NoInternet");
		dlc.progressSlider = Add<Slider> ("Progress");
		dlc.Percentage = Add<Text> ("Percent");
		dlc.LoadingText = Add<Text> ("LoadingText");
		// A stored bundle of another size than the stored one is deleted at Start.
		Directory.CreateDirectory (Path.GetDirectoryName (file));
		File.WriteAllText (file, "old");
		PlayerPrefs.SetInt ("PPTRT", 1);
		PlayerPrefs.SetString (dlc.dlcUrl, "99");
		Run (0.02f);
		Assert.True (!File.Exists (file) && PlayerPrefs.GetInt ("PPTRT") == 0 && image.sprite == dlc.downloadImage);
		Application.internetReachability = NetworkReachability.NotReachable;
		button.onClick.Invoke ();
		Run (1.9f);
		Assert.True (dlc.internetPanel.activeSelf);
		Run (0.2f);
		Assert.False (dlc.internetPanel.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The client's events go to the thread pool, not to the test runner's threads.
		SynchronizationContext.SetSynchronizationContext (null);
		// A failed size request or download leaves the button to download again.
		for (int i = 0; i < 2; i++) {
			button.onClick.Invoke ();
			for (int j = 0; j < 300 && dlc.loading.activeSelf; j++) {
				Thread.Sleep (10);
				Run (0.02f);
			}
			Assert.True (PlayerPrefs.GetInt ("PPTRT") == 0 && image.sprite == dlc.downloadImage);
		}
		button.onClick.Invoke ();
		var shown = new List<float> ();
		for (int i = 0; i < 300 && PlayerPrefs.GetInt ("PPTRT") == 0; i++) {
			Thread.Sleep (10);
			Run (0.02f);
			float v = dlc.progressSlider.value;
			if (dlc.Percentage.text == System.Math.Round (v * 100) + "%")
				shown.Add (v);
		}
		Assert.Contains (shown, v => v > 0 && v < 1);
		Assert.Equal (8192, new FileInfo (file).Length);
		Assert.Equal ("8192", PlayerPrefs.GetString (dlc.dlcUrl));
		Assert.Equal (dlc.availableImage, image.sprite);
		// The click now launches only: no second download.
		button.onClick.Invoke ();
		Run (0.04f);
		Assert.Equal ("PPTRT_MainMenu", SceneManager.GetActiveScene ().name);
		Assert.Equal (5, requests);
	}
}
