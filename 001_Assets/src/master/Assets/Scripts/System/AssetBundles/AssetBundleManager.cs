using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public static class AssetBundleManager {

	#region Net Callback Methods
	/// <summary>
	/// These actions are raised only when non-null, except OnPingSuccess and OnPingFail, which
	/// InternetChecker invokes directly and which must be assigned before it pings.
	/// </summary>
	public static System.Action OnCompleteDownload;
	public static System.Action OnEachCompleteDownload;
	public static System.Action OnErrorDownload;
	public static System.Action OnXMLErrorDownload;
	public static System.Action OnClearWWWStream;

	public static System.Action OnPingSuccess;
	public static System.Action OnPingFail;
	#endregion

	//Reference to what has been loaded so far. The key is the URL used to fetch the bundle.
	public static Dictionary<string, AssetBundleReference> dictAssetBundleRefsForUrl = new Dictionary<string, AssetBundleReference>();
	/// <summary>
	/// Keys come from GetBundleNameFromUrl. Two URLs ending in the same file name map to the same
	/// key, and Dictionary.Add throws on the second one.
	/// </summary>
	public static Dictionary<string, AssetBundleReference> dictAssetBundleRefsForName = new Dictionary<string, AssetBundleReference>();

	/// <summary>
	/// The current request, replaced on every download and disposed and set to null by
	/// ClearWWWStream.
	/// </summary>
	public static WWW www;

	/// <summary>
	/// Parallel lists: index i in all three describes one manifest entry. Only ClearWWWStream
	/// empties them, so entries from an earlier manifest remain otherwise.
	/// </summary>
	private static List<string> urlList = new List<string>();
	private static List<int> versionList = new List<int>();
	private static List<uint> crcList = new List<uint> ();

	/// <summary>
	/// Overall progress in percent, 0 to 100. downloadScale is the share of that 100 given to each
	/// file.
	/// </summary>
	private static float downloadProgress = 0.0F;
	private static float downloadScale = 0.0F;

	/// <summary>
	/// xmlDownloadFlag records whether the last manifest parse succeeded. downloadFlag goes false
	/// to stop the per-file loop after a failure. progressScaleFlag is only ever cleared, so the
	/// scale is computed from the first non-empty manifest alone.
	/// </summary>
	private static bool xmlDownloadFlag = false;
	private static bool downloadFlag = true;
	private static bool progressScaleFlag = true;

	// =========================================================================
	// Download Process
	// =========================================================================

	/// <summary>
	/// Download the asset bundle by direct, xml URL method.
	/// </summary>
	/// <returns>The download.</returns>
	/// <param name="_url">URL address of asset.</param>
	/// <param name="_version">Version of asset.</param>
	/// <param name="_type">Access type.</param>
	public static IEnumerator DownloadAssetBundle(string _url, int _version, DownloadAssetBundleType _type, ProgressType _progressType = ProgressType.SINGLE, uint _crc = 0) {

		// tempProgress is the progress already earned by finished files and serves as the base for
		// the file in flight.
		float tempProgress = 0.0F;
		bool perDownloadFlag = true;
		bool timeOutFlag = true;
		float startTime = 0.0F;
		// Seconds that progress may stay unchanged before the current file counts as timed out.
		float timeOutDuration = 60.0F;

		switch (_type) {
			case DownloadAssetBundleType.DIRECT:

				string bundleName = GetBundleNameFromUrl (_url);

				// A URL that is already registered yields one frame and ends without raising any
				// callback.
				if (dictAssetBundleRefsForUrl.ContainsKey (_url)) {
					yield return null;
				} else {

					www = WWW.LoadFromCacheOrDownload (_url, _version, _crc);

					while (!www.isDone) {
						// Converts the WWW progress fraction to percent. For example, 0.4 becomes
						// 40.
						downloadProgress = www.progress * 100;

						yield return new WaitForSeconds (0.1f);
					}

					yield return www;

					if (Caching.IsVersionCached (_url, _version)) {
						downloadProgress = 100.0F;
					}

					// Check errors in result for WWW.
					if (www.error != null) {
						// The exception ends this coroutine before anything is registered and
						// before OnCompleteDownload is raised.
						throw new System.Exception ("WWW Download Error:" + www.error);
					}

					if (www.isDone) {
						AssetBundleReference abRef = new AssetBundleReference (bundleName, _url, _version);
						abRef.assetBundle = www.assetBundle;
						dictAssetBundleRefsForUrl.Add (_url, abRef);
						dictAssetBundleRefsForName.Add (bundleName, abRef);

						Debug.Log ("Download Completed");
						Debug.Log ("Crc download");

						if (OnCompleteDownload != null) {
							OnCompleteDownload ();
						}
					}
				}
				break;

			case DownloadAssetBundleType.XML:
				// Direct to XML and read copy data in XML
				GetAssetBundleFromXML (_url, ref urlList, ref versionList, ref crcList);

				// Counts down as files complete. Reaching zero sets progress to 100 and raises
				// OnCompleteDownload.
				int fileCount = GetAssetBundleUrlListCount ();

				// The per-file scale is set only once. For example, four files under MULTIPLE give
				// each file 25.
				if (progressScaleFlag && fileCount > 0) {
					GetDownloadProgressScale (_progressType);
					progressScaleFlag = false;
				}

				// False when the manifest could not be loaded. That takes the else branch, which
				// raises OnXMLErrorDownload.
				if (xmlDownloadFlag) {

					for (int i = 0; i < urlList.Count; i++) {

						string tempUrl = urlList [i];
						int tempVersion = versionList[i];
						uint tempCrc = crcList[i];
						string xmlBundleName = GetBundleNameFromUrl (urlList [i]);

						if (!dictAssetBundleRefsForUrl.ContainsKey (tempUrl)) {

							Debug.Log ("Not cached in Dictionary.. Downloading");

							// The using block disposes this request when the block ends, after its
							// bundle has been registered.
							using (www = WWW.LoadFromCacheOrDownload (tempUrl, tempVersion, tempCrc)) {

								float timeOutProgress = downloadProgress;

								Debug.Log ("Not cached. Downloading..");

								if (www != null) {
									while (!www.isDone && perDownloadFlag) {
										if (fileCount > 0) {
											// Base plus this file's part of its share. For
											// example, with four files the second file at 0.4
											// gives 25 + 0.4 * 25 = 35. Under SINGLE the base
											// stays 0 and the share is 100, so each file counts
											// from 0 on its own.
											downloadProgress = tempProgress + (www.progress * downloadScale);
										}

										// Any change in progress re-arms the timer. The first
										// unchanged poll records startTime, and if progress stays
										// frozen past 60 seconds the error is raised, the stream
										// is cleared and the loop breaks. Time.time and
										// WaitForSeconds both follow scaled game time.
										if (timeOutProgress != downloadProgress) {
											timeOutProgress = downloadProgress;
											timeOutFlag = true;
										} else {
											if (timeOutFlag) {
												startTime = Time.time;
											}

											timeOutFlag = false;

											if (Time.time < (startTime + timeOutDuration)) {
												Debug.Log ("Timeout countdown: " + (Time.time - startTime));
												Debug.Log ("Time Left : " + (timeOutDuration - (Time.time - startTime)));
											}
										
											//URL takes more than timeOutDuration = download timeout.
											if (Time.time > (startTime + timeOutDuration)) {
												Debug.LogWarning ("Timeout!");

												if (www != null) {

													if (OnErrorDownload != null) {
														OnErrorDownload ();
													}

													downloadFlag = false;

													ClearWWWStream ();

													break;
												}
											}
										}	

										yield return new WaitForSeconds (0.1f);
									}

									// After a timeout ClearWWWStream has already set www to null,
									// so this block is skipped.
									if (www != null) {
										yield return www;

										if (!string.IsNullOrEmpty(www.error)) {
											Debug.LogError ("WWW Download Error: " + www.error);

											if (OnErrorDownload != null) {
												OnErrorDownload ();
											}

											ClearWWWStream ();
											// Setting this false makes the check after this entry
											// break out of the file loop.
											downloadFlag = false;
										} else {

											// If progress never moved off the base, for example
											// because the request finished before the first poll,
											// a cached version advances progress by this file's
											// share.
											if (downloadProgress == tempProgress) {
												Debug.Log ("Checking cached in memory.");
												CheckCachedAssetBundle (tempUrl, tempVersion, ref tempProgress, _progressType);
											}

											if (www.isDone) {
												//create the actual bundle
												AssetBundleReference abRef = new AssetBundleReference (xmlBundleName, tempUrl, tempVersion); 
												abRef.assetBundle = www.assetBundle;
												dictAssetBundleRefsForUrl.Add (tempUrl, abRef);
												dictAssetBundleRefsForName.Add (xmlBundleName, abRef);

												Debug.Log ("Storing AssetBundle in Dictionary");

												// Under MULTIPLE, progress carries forward as the
												// next file's base. Under SINGLE it resets, so every
												// file runs from 0 to 100.
												if (_progressType == ProgressType.MULTIPLE) {
													tempProgress = downloadProgress;
												} else if (_progressType == ProgressType.SINGLE) {
													tempProgress = 0f;
												}

												perDownloadFlag = true;

												CompleteDownloadEachAssetBundle (ref fileCount);

												Debug.Log ("Bundle Name : " + xmlBundleName);
												Debug.Log ("URL         : " + tempUrl);
												Debug.Log ("Version     : " + tempVersion);
												Debug.Log ((i + 1) + " Files Download Completed");
											}
										}
									}
								}
							}
						} else {

							// A bundle that is already registered counts as complete. Progress
							// advances only if Caching also holds that URL and version.
							CheckCachedAssetBundle (tempUrl, tempVersion, ref tempProgress, _progressType);

							CompleteDownloadEachAssetBundle (ref fileCount);

							Debug.Log ((i + 1) + " Files Download Completed");
						}

						if (!downloadFlag) {
							break;
						}
					}
				} else {

					// ClearWWWStream runs here only when a handler is attached.
					if (OnXMLErrorDownload != null) {
						OnXMLErrorDownload ();
						ClearWWWStream ();
					}
				}

				// Reset so that the next call can run every entry again.
				downloadFlag = true;
				break;
		}
	}

	/// <summary>
	/// Returns true when Caching holds this URL at this version. Under MULTIPLE it then adds one
	/// file's share to the progress. Under SINGLE it sets progress to 100 and resets the caller's
	/// base to 0.
	/// </summary>
	private static bool CheckCachedAssetBundle(string _tempUrl, int _tempVersion, ref float _tempProgress, ProgressType _progressType) {
		if (Caching.IsVersionCached (_tempUrl, _tempVersion)) {

			Debug.Log ("Found AssetBundle in Cache");

			if (_progressType == ProgressType.MULTIPLE) {
				downloadProgress += downloadScale;
				_tempProgress = downloadProgress;
			} else if (_progressType == ProgressType.SINGLE) {
				downloadProgress = 100.0F;
				_tempProgress = 0f;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// The per-file action fires for every file. On the last one, progress is set to 100 before
	/// OnCompleteDownload runs, so handlers see the finished value.
	/// </summary>
	private static void CompleteDownloadEachAssetBundle(ref int _fileCount) {

		Debug.Log ("Completed download this AssetBundle");

		_fileCount--;

		if (OnEachCompleteDownload != null) {
			OnEachCompleteDownload();
		}

		if (_fileCount == 0) {

			downloadProgress = 100.0F;

			if (OnCompleteDownload != null) {
				OnCompleteDownload();
			}
		}
	}

	/// <summary>
	/// Does nothing when www is already null, leaving the lists and progress as they were.
	/// Otherwise it empties all three lists, which also makes GetAssetBundleUrlListCount return 0,
	/// then disposes the request, zeroes progress and forces a full garbage collection.
	/// </summary>
	private static void ClearWWWStream() {

		if (www != null) {

			Debug.Log ("Clearing WWW Stream.");

			urlList.Clear ();
			versionList.Clear ();
			crcList.Clear ();
			www.Dispose ();
			www = null;
			downloadProgress = 0.0F;

			System.GC.Collect ();

			if (OnClearWWWStream != null) {
				OnClearWWWStream ();
			}
		}
	}

	// =========================================================================
	// AssetBundle Loading 
	// =========================================================================

	/// <summary>
	/// Load asset form assetbundle with unspecific object name, return a list of the assets.
	/// The class type is mandatory.
	/// </summary>
	/// <returns>The asset bundle as List.</returns>
	/// <param name="_accessString">Access string.</param>
	/// <param name="_getAssetType">Get asset type.</param>
	/// <typeparam name="T">The object type.</typeparam>
	public static List<T> LoadAssetBundle <T> (string _accessString, GetAssetBundleType _getAssetType) {

		// The bundle must be registered and must contain a StringHolder named
		// ListOfObjectsName.asset that lists asset names. An unknown key gives a null bundle, and
		// the LoadAsync call on it throws. Reading asset on each request waits for that load to
		// finish. Only assets whose runtime type is exactly T are kept, so subclasses of T are
		// left out.
		string listName = "ListOfObjectsName.asset";
		List<T> tempList = new List<T> ();
		AssetBundle bundle = GetAssetBundle (_accessString, _getAssetType);
		AssetBundleRequest abq = bundle.LoadAsync (listName, typeof(StringHolder));
		StringHolder holder = (StringHolder) (abq.asset);

		Debug.Log (holder);

		for (int i = 0; i < holder.contentName.Length; i++) {
			AssetBundleRequest request = bundle.LoadAsync (holder.contentName [i], typeof(T));

			if (request.asset != null) {
				if (request.asset.GetType () == typeof(T))
					tempList.Add ((T) System.Convert.ChangeType (request.asset, typeof(T)));
			}
		}

		return tempList;
	}

	/// <summary>
	/// Load asset form assetbundle by specific object name, return target object of loading.
	/// The class type is mandatory.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="_objectName">Object name.</param>
	/// <param name="_accessString">Access string.</param>
	/// <param name="_getAssetType">Get asset type.</param>
	/// <typeparam name="T">The object type.</typeparam>
	public static T LoadAssetBundle <T> (string _objectName, string _accessString, GetAssetBundleType _getAssetType) {

		string listName = "ListOfObjectsName.asset";
		// Returns default(T), which is null for reference types, when the name is missing or the
		// asset's runtime type is not exactly T. The same null-bundle rule as the list overload
		// applies.
		AssetBundle bundle = GetAssetBundle (_accessString, _getAssetType);
		AssetBundleRequest abq = bundle.LoadAsync (_objectName, typeof(T));

		if (abq.asset != null) {
			if (abq.asset.GetType () == typeof(T))
				return (T) System.Convert.ChangeType (abq.asset, typeof(T));
			else
				return default(T);
		} else {
			return default(T);
		}
	}

	/// <summary>
	/// Returns null for an unknown key or an unknown lookup mode. The URL case and the NAME case
	/// read different dictionaries.
	/// </summary>
	private static AssetBundle GetAssetBundle(string _accessString, GetAssetBundleType _getAssetType) {

		Debug.Log (_accessString);

		switch (_getAssetType) {
			case GetAssetBundleType.URL:
				AssetBundleReference abRef = null;

				if (dictAssetBundleRefsForUrl.TryGetValue (_accessString, out abRef)) {

					Debug.Log ("AssetBundle Found");

					return abRef.assetBundle;
				} else {

					Debug.Log ("AssetBundle Not Found");

					return null;
				}
			case GetAssetBundleType.NAME:

				if (dictAssetBundleRefsForName.TryGetValue (_accessString, out abRef)) {

					Debug.Log ("AssetBundle Found");

					return abRef.assetBundle;
				} else {

					Debug.Log ("AssetBundle Not Found");

					return null;
				}
			default:
				return null;
		}

	}

	// =========================================================================
	// AssetBundle Unloading
	// =========================================================================

	public static void UnloadBundle(string _accessString , GetAssetBundleType _getAssetType, bool _allObjects) {

		// Unloads the bundle, passing _allObjects on to AssetBundle.Unload. It then removes the
		// entry from both dictionaries using the url and name stored in the reference, so the two
		// maps stay paired. A missing key is only logged.
		AssetBundleReference abRef = null;

		switch (_getAssetType) {
			case GetAssetBundleType.URL:

				if (dictAssetBundleRefsForUrl.TryGetValue (_accessString, out abRef)) {
					if (abRef == null) {
						Debug.Log ("Unable to locate reference from AssetBundle Dictionary for Name");
					} else {
						abRef.assetBundle.Unload (_allObjects);
						abRef.assetBundle = null;

						dictAssetBundleRefsForUrl.Remove (_accessString);
						dictAssetBundleRefsForName.Remove (abRef.bundleName);

						Debug.Log ("Unloading all assets - with Asset Bundle Url references");
					}
				}
				else {
					Debug.Log ("Unable to find Bundle. Unloading fail - with Asset Bundle Url references");
				}
				break;
			case GetAssetBundleType.NAME:

				if (dictAssetBundleRefsForName.TryGetValue (_accessString, out abRef)) {
					if (abRef == null) {
						Debug.Log ("Unable to locate reference from AssetBundle Dictionary for Dictionary");
					} else {
						abRef.assetBundle.Unload (_allObjects);
						abRef.assetBundle = null;

						dictAssetBundleRefsForName.Remove (_accessString);
						dictAssetBundleRefsForUrl.Remove (abRef.url);

						Debug.Log ("Unloading all assets - with Asset Bundle Name references");
					}
				}
				else {
					Debug.Log ("Unable to find Bundle. Unloading fail - with Asset Bundle Name references");
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Takes the text between the last slash and the last dot. For example, bundles/chars.unity3d
	/// gives chars. If the last dot comes before the last slash, the name runs to the end, so
	/// v1.2/chars also gives chars.
	/// </summary>
	private static string GetBundleNameFromUrl(string _url) {

		int firstIndex = _url.LastIndexOf("/");
		int secondIndex = _url.LastIndexOf (".");
		if (secondIndex <= firstIndex) secondIndex = _url.Length;
		string bundleName = _url.Substring (firstIndex + 1, secondIndex - firstIndex - 1);

		return bundleName;
	}

	/// <summary>
	/// Two-column manifest reader: each child of the root needs non-empty first and second
	/// children, read as the url and the integer version. An entry whose version fails to parse is
	/// skipped before either Add, keeping the two lists the same length.
	/// </summary>
	private static void GetAssetBundleFromXML(string _url, ref List<string> urlList, ref List<int> versionList) {

		string tempUrl = string.Empty;
		int tempVersion = 0;
		uint tempCrc = 0;

		XmlDocument xmlDoc = new XmlDocument ();
		XmlReaderSettings settings = new XmlReaderSettings ();
		// Documents that contain a DTD are rejected, and the failure lands in the catch below.
		settings.ProhibitDtd = true;

		try {
			// XmlReader.Create fetches the URL synchronously, so the calling frame waits for the
			// whole manifest.
			using (XmlReader reader = XmlReader.Create (_url, settings)) {
				xmlDoc.Load (reader);
			}
		} catch (System.SystemException) {
			Debug.LogError ("XML Error: Fail to download");
			xmlDoc = null;
			xmlDownloadFlag = false;

			return;
		}

		xmlDownloadFlag = true;

		XmlNode rootNode = xmlDoc.DocumentElement;

		if (rootNode.HasChildNodes) {
			for (int i = 0; i < rootNode.ChildNodes.Count; i++) { // For read all node in list of xml file

				XmlNode node = rootNode.ChildNodes [i]; // Read node in List of XML

				if (node.HasChildNodes) // Read its child node
					if (node.ChildNodes [0].InnerText != string.Empty && node.ChildNodes [1].InnerText != string.Empty) { // Read String in node

					try {
						Debug.Log ("URL: " + node.ChildNodes [0].InnerText);
						Debug.Log ("Version: " + node.ChildNodes [1].InnerText);

						tempUrl = node.ChildNodes [0].InnerText;
						tempVersion = int.Parse (node.ChildNodes [1].InnerText);

						urlList.Add (tempUrl);
						versionList.Add (tempVersion);
					} catch (System.FormatException) {
						Debug.LogError ("Version Wrong Format! Please enter only integer value for Version");
					}
				}
			}
		}
	}

	/// <summary>
	/// Three-column manifest reader used by DownloadAssetBundle. Each entry needs non-empty url,
	/// version and crc children. All parses run before any Add, so a FormatException skips the
	/// whole entry and the three lists stay index-aligned. On a load failure xmlDownloadFlag goes
	/// false and the lists are left unchanged.
	/// </summary>
	private static void GetAssetBundleFromXML(string _url, ref List<string> urlList, ref List<int> versionList, ref List<uint> crcList) {

		string tempUrl = string.Empty;
		int tempVersion = 0;
		uint tempCrc = 0;

		XmlDocument xmlDoc = new XmlDocument ();
		XmlReaderSettings settings = new XmlReaderSettings ();
		settings.ProhibitDtd = true;

		try {
			using (XmlReader reader = XmlReader.Create (_url, settings)) {
				xmlDoc.Load (reader);
			}
		} catch (System.Exception) {
			Debug.Log ("XML Error: Fail to download");
			xmlDownloadFlag = false;

			return;
		}

		xmlDownloadFlag = true;

		XmlNode rootNode = xmlDoc.DocumentElement;

		if (rootNode.HasChildNodes) {
			for (int i = 0; i < rootNode.ChildNodes.Count; i++) { // For read all node in list of xml file

				XmlNode node = rootNode.ChildNodes [i]; // Read node in List of XML

				if (node.HasChildNodes) // Read its child node
				if (node.ChildNodes [0].InnerText != string.Empty && node.ChildNodes [1].InnerText != string.Empty && node.ChildNodes [2].InnerText != string.Empty) { // Read String in node

						try {
							Debug.Log ("URL: " + node.ChildNodes [0].InnerText);
							Debug.Log ("Version: " + node.ChildNodes [1].InnerText);
							Debug.Log ("CRC Checksum: " + node.ChildNodes [2].InnerText);

							tempUrl = node.ChildNodes [0].InnerText;
							tempVersion = int.Parse (node.ChildNodes [1].InnerText);
							tempCrc = uint.Parse (node.ChildNodes [2].InnerText);

							urlList.Add (tempUrl);
							versionList.Add (tempVersion);
							crcList.Add (tempCrc);
						} catch (System.FormatException) {
							Debug.LogError ("Version Wrong Format! Please enter only integer value for Version");
						}
					}
			}
		}
	}

	public static bool CheckPlayerPrefCache(string _key) {
		if (PlayerPrefs.HasKey (_key)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Pings only when reachability reports a carrier or LAN connection. An unreachable network
	/// just logs and raises neither action. The ping is polled every 0.1 seconds, and if it is not
	/// done within _timeOutDuration seconds of game time, OnPingFail runs. Otherwise OnPingSuccess
	/// runs.
	/// </summary>
	public static IEnumerator InternetChecker(bool _pingToServer, string _ip = "8.8.8.8", float _timeOutDuration = 5F){

		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			Debug.Log ("Connection is available.");

			if (_pingToServer) {

				Ping pingServer = new Ping (_ip);

				float startTime = Time.time;
				bool pingFlag = true;

				while(!pingServer.isDone){

					if (Time.time < (startTime + _timeOutDuration)) {
						Debug.Log (_timeOutDuration);

						Debug.Log ("Time: " + Time.time);
						Debug.Log (startTime);

						yield return new WaitForSeconds (0.1f);
						pingFlag = true;
					}

					if (Time.time > (startTime + _timeOutDuration)) {
						pingFlag = false;
						break;
					}
				}

				if (pingFlag) {
					OnPingSuccess ();
				} else {
					OnPingFail ();
					
				}
			}
		} else {
			Debug.Log ("Connection is not available.");
		}
	}

	/// <summary>
	/// Removes cached bundle files. Bundles already registered in the dictionaries stay loaded.
	/// </summary>
	public static void CleanCache() {
		Caching.CleanCache ();
	}

	#region Getter and Setter

	/// <summary>
	/// Returns the shared list itself, so changes made by the caller affect later downloads.
	/// </summary>
	public static List<string> GetAssetBundleUrlList() {
		return urlList;
	}

	public static List<int> GetAssetBundleVersionList() {
		return versionList;
	}

	public static int GetAssetBundleUrlListCount() {
		return urlList.Count;
	}

	public static int GetAssetBundleVersionListCount() {
		return versionList.Count;
	}

	public static float GetDownloadProgress() {
		return downloadProgress;
	}

	/// <summary>
	/// MULTIPLE splits 100 evenly, so three files give about 33.33 each. SINGLE gives every file
	/// the full 100. The only shown caller runs this when the count is above zero.
	/// </summary>
	private static void GetDownloadProgressScale(ProgressType _type) {
	
		if (_type == ProgressType.MULTIPLE) {
			downloadScale = 100.0F / urlList.Count;
		} else if (_type == ProgressType.SINGLE) {
			downloadScale = 100.0F;
		}
	}
	#endregion
}

/// <summary>
/// Pairs a loaded bundle with its URL, version and derived name. UnloadBundle uses the stored url
/// and name to remove the entry from both dictionaries. assetBundle is null until a download
/// assigns it and again after an unload.
/// </summary>
public class AssetBundleReference {

	public AssetBundle assetBundle = null;

	public int version;
	public string url;

	public string bundleName;

	public AssetBundleReference(string name, string strUrlIn, int intVersionIn) {
		bundleName = name;
		url = strUrlIn; 
		version = intVersionIn; 
	}
}
