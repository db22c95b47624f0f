using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine.Advertisements;
using UnityEngine.UI;

public class DLCButton1 : MonoBehaviour
{

	private static AssetBundle assetBundle = new AssetBundle();
	private List<string> sceneNames = new List<string>();
	public bool isDropBox;
	public Image downloadingImage;
	public Sprite[] downloadingImages;
	public Sprite availableImage;
	public Sprite downloadImage;
	public bool downloaded;
	public string dlcUrl;
	public string nextSceneName;
	public GameObject loading;
	public Slider progressSlider;

	public GameObject internetPanel;

	private Button button;
	private Image buttonImage;
	private string dlcPath;
	private string filePath;

	public Text Percentage;

	private int percenTage;
	private double downloadingSpeedValue;
	private double DownloadedValue;
	private float progressSliderValue;

	private bool checkIsFileDownloaded;
	private bool checkIsDownloadFailed;
  private bool checkIsDownloading;
  private bool firstTime;
	public Text LoadingText;
	private AssetBundleCreateRequest assetbundleLoading;

	// Use this for initialization
	void Start () {
        firstTime = false;
		progressSliderValue = 0;
		downloadingSpeedValue = 0;
		DownloadedValue = 0;
		if (assetBundle != null) {
			assetBundle.Unload (true);
		}
		setFilePath();
		if (PlayerPrefs.GetInt ("PPTRT") == 1) {
			if (!checkFileSize ()) {
				print("not valid size");
				File.Delete (filePath);
				PlayerPrefs.SetInt ("PPTRT", 0);
				RefreshEditorProjectWindow ();
			} 
		}
		SetDownloadIamge();
	}

	void RefreshEditorProjectWindow(){
		#if UNITY_EDITOR
		EditorUtility.UnloadUnusedAssetsImmediate();//Unload the deleted ones. ...or any unused assets.
		System.Type projectWindowUtilType = typeof(ProjectWindowUtil);
		object obj = System.Activator.CreateInstance(projectWindowUtilType);
		System.Reflection.MethodInfo method = projectWindowUtilType.GetMethod ("GetActiveFolderPath", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		object result = method.Invoke(obj,new object[]{});
		print(result);//<-Get Current folder path where a project file deleted.
		#endif
	}
	// Update is called once per frame
	void Update () {
		if (checkIsDownloading) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				if (!(internetPanel.activeSelf)) {
                    internetPanel.SetActive(true);
				}
			}
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                if (internetPanel.activeSelf) {
                    internetPanel.SetActive(false);
                }
                progressSlider.value = progressSliderValue;
				Percentage.text = percenTage.ToString() + "%";
				changeImage(progressSlider.value);
			}
		}else
        {
            if (assetbundleLoading != null)
            {
                if (assetbundleLoading.progress < 1)
                {
                    LoadingText.text = "Loading...";
                    progressSlider.value =  (assetbundleLoading.progress);
					Percentage.text = Convert.ToInt32(assetbundleLoading.progress * 100) + "%";
					changeImage(progressSlider.value);
				}
			}
			
		}

        
        if (checkIsFileDownloaded)
        {	
			PlayerPrefs.SetInt("PPTRT" , 1);
			assetbundleLoading = AssetBundle.LoadFromFileAsync(filePath);
			assetBundle = assetbundleLoading.assetBundle;
            sceneNames.AddRange(assetBundle.GetAllScenePaths());
            StopDownload();
            firstTime = true;

        }
		if (checkIsDownloadFailed)
		{
			checkIsDownloadFailed = false;
			StopDownload();
		}

	}

	public void DisableInternetPanel()
    {
        internetPanel.SetActive(false);
    }

	public bool isGameDownloaded()
	{
		dlcPath = (Application.platform == RuntimePlatform.Android) ? Application.persistentDataPath + "/DLC/" : Application.dataPath + "/DLC/";
		if (!Directory.Exists(dlcPath))
		{
			Directory.CreateDirectory(dlcPath);
		}

		var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(dlcUrl);
		filePath =  dlcPath + Path.GetFileName(fileNameWithoutExtension);
		downloaded = File.Exists(filePath);

		return downloaded;
	}

	void setFilePath()
	{
		dlcPath = (Application.platform == RuntimePlatform.Android) ? Application.persistentDataPath + "/DLC/" : Application.dataPath + "/DLC/";
		if (!Directory.Exists(dlcPath))
		{
			Directory.CreateDirectory(dlcPath);
		}

		var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(dlcUrl);

		filePath = dlcPath + Path.GetFileName(fileNameWithoutExtension);
	}


	public void LoadDLCAsset(){
		loading.SetActive(false);
		StartCoroutine (LoadDLC ());

	}

	IEnumerator LoadDLC(){
        
        if(!firstTime)
        {
			print("First Time");
        	LoadingText.text = "Loading...";
        	loading.SetActive(true);
			dlcPath = (Application.platform == RuntimePlatform.Android) ? Application.persistentDataPath + "/DLC/" : Application.dataPath + "/DLC/";
			if (!Directory.Exists(dlcPath))
			{
				Directory.CreateDirectory(dlcPath);
			}
			sceneNames.Clear ();
			if (assetBundle != null) {
				assetBundle.Unload (true);
			}
			string filename = string.Empty;
			if (isDropBox) {
				string[] tokens = dlcUrl.Split (new string[]{ "?" }, StringSplitOptions.None);
				filename = Path.GetFileNameWithoutExtension (tokens [0]);
			}else{
				
				filename = Path.GetFileNameWithoutExtension(dlcUrl);
			}
            filePath = dlcPath + Path.GetFileName(filename);
		downloaded = File.Exists(filePath);
			AssetBundleCreateRequest assetSceneRequest =AssetBundle.LoadFromFileAsync(filePath);
			assetbundleLoading = assetSceneRequest;
			yield return assetSceneRequest;
			assetBundle = assetSceneRequest.assetBundle;
            sceneNames.AddRange(assetBundle.GetAllScenePaths());
		}
        LoadingText.enabled = false;

        LoadScene(nextSceneName);
	}
		


	void download(){
		loading.SetActive (true);
		progressSlider.gameObject.SetActive(true);
		checkIsDownloading = true;
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Reset();
		sw.Start();
		System.Net.WebRequest req = System.Net.WebRequest.Create(dlcUrl);
		req.Method = "HEAD";

		try {
		using (System.Net.WebResponse resp = req.GetResponse())
		{
			string ContentLengthString = resp.Headers.Get("Content-Length");
			var size = Math.Round((Convert.ToDouble(ContentLengthString) / 1024.0f)/1024.0f,2);
			PlayerPrefs.SetString(dlcUrl , ContentLengthString);

		}
		} catch (System.Net.WebException) {
			checkIsDownloading = false;
			StopDownload();
			return;
		}
		using (System.Net.WebClient client = new System.Net.WebClient())
		{			
			client.DownloadProgressChanged += (sender, e) =>
			{
				progressSliderValue = e.ProgressPercentage /100f;
				percenTage = e.ProgressPercentage;
				downloadingSpeedValue = System.Math.Round(e.BytesReceived / 1024f / sw.Elapsed.TotalSeconds, 1);
				DownloadedValue = System.Math.Round(e.BytesReceived/1024.0f/1024.0f,1);
			};    
			client.DownloadFileCompleted += (sender, e) =>
			{
				    client.Dispose();
                    checkIsFileDownloaded = e.Error == null && !e.Cancelled;
                    checkIsDownloadFailed = !checkIsFileDownloaded;
                    checkIsDownloading = false;
			};

			client.DownloadFileAsync(new Uri(dlcUrl),filePath);
		}

	}


	public string getFilePath(){
		string fileName = string.Empty;
		if (isDropBox) {
			string[] tokens = dlcUrl.Split (new string[]{ "?" }, StringSplitOptions.None);
			fileName = Path.GetFileNameWithoutExtension (tokens [0]);
			filePath = dlcPath + Path.GetFileName(fileName);
			return filePath;
		}
		fileName = Path.GetFileNameWithoutExtension(dlcUrl);
		filePath = dlcPath + Path.GetFileName(fileName);
		return filePath;
	}

	bool checkFileSize(){
		long fileSize = long.Parse(PlayerPrefs.GetString(dlcUrl));
		if (File.Exists (filePath)) {
			long size = new FileInfo(filePath).Length;
			print("the size " + PlayerPrefs.GetString(dlcUrl) +" and size  " + size);
			if (fileSize.Equals(size)) {
                return true;

			} else {
                return false;

			}

		}
        return false;
	
	}

	void SetDownloadIamge(){
		buttonImage = GetComponent<Image>();
		button = GetComponent<Button>();
		button.interactable = true;
		if (PlayerPrefs.GetInt ("PPTRT") == 1)
        {
            buttonImage.sprite = availableImage;
            button.AddEventListener(LoadDLCAsset);

        } else {
			buttonImage.sprite = downloadImage;
			button.AddEventListener(Download);
		}
	}

	public void LoadScene(string sceneName){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (PlayerPrefs.GetInt ("RemoveAds") == 0) {
				ConsoliAds ads = ConsoliAds.Instance;
				UnityEngine.PlugIn.Utils.sl();
				ads.ShowBanner(0);
			}		
		}
		UnityEngine.PlugIn.Utils.loadSceneSV(sceneName);
	}
		
	public void Download()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
            internetPanel.SetActive(true);
            Invoke("DisableInternetPanel", 2f);
          
		} else {
			
				download();	
			
		}
        
	}

	public void StopDownload(){
		loading.SetActive(false);

        checkIsFileDownloaded = false;
		SetDownloadIamge();
	}

	void changeImage(float val){
			
			downloadingImage.sprite = downloadingImages [0];
		
	}
}
