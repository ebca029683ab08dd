using UnityEngine; 
using System.Collections.Generic; 

/// <summary>
/// This class is to test the asset bundle download from the server. 
/// </summary>
public class TestAssetBundleManager : MonoBehaviour 
{ 
	// The URL for the asset bundle 
	public string url; 
	
	// The version number of the AssetBundle. 
	public int version; 
	private float temp;
	private List<GameObject> tempList;

	// Use this for initialization 
	private void Start () 
	{ 
		Debug.Log(Application.streamingAssetsPath);
		// Runs the download as a coroutine; Update polls its progress each frame.
		StartCoroutine(AssetBundleManager.DownloadAssetBundle(url, version, DownloadAssetBundleType.XML, ProgressType.SINGLE, 0)); 
		tempList = new List<GameObject>();
	} 

	// Update is called once per frame 
	private void Update () 
	{
		temp = AssetBundleManager.GetDownloadProgress();
		
		// Progress is logged only while this url and version are not cached and progress is below
		// 100.
		if(!Caching.IsVersionCached(url, version)) 
		{
			if(temp < 100)
			{
				Debug.Log("Progress: " + temp);
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			// This local temp hides the float field inside this block.
			List<string> temp = new List<string> ();
			temp = AssetBundleManager.GetAssetBundleUrlList();

			for ( int i = 0; i < temp.Count; i++ )
			{
				tempList = (AssetBundleManager.LoadAssetBundle<UnityEngine.GameObject>(temp[i], GetAssetBundleType.URL));
				if ( tempList != null )
				{
					for ( int j = 0; j < tempList.Count; j++)
					{
						Instantiate (tempList[j]);
					}
					
					// Objects are instantiated before their bundle is unloaded.
					AssetBundleManager.UnloadBundle(temp[i], GetAssetBundleType.URL, false);
				}
			}

			AssetBundleManager.CleanCache();
		}

		// Right click loads only the configured url, not the whole list.
		if ( Input.GetMouseButtonDown(1) )
		{
			tempList = (AssetBundleManager.LoadAssetBundle<UnityEngine.GameObject>(url, GetAssetBundleType.URL));
			if ( tempList != null )
			{
				for ( int j = 0; j < tempList.Count; j++)
				{
					Instantiate (tempList[j]);
				}
				
				AssetBundleManager.UnloadBundle(url, GetAssetBundleType.URL, false);
			}

			AssetBundleManager.CleanCache();
		}
	} 

	/// <summary>
	/// This is for delegate function. 
	/// </summary>
	private void DownloadComplete()
	{
		Debug.Log("This is for delegate function. Download Completed!");
	}
}
