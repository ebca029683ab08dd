// How AssetBundleManager gets its bundles: one URL, or every bundle an XML manifest lists.
public enum DownloadAssetBundleType
{
	DIRECT,
	XML
}

// How a loaded bundle is looked up: by its URL, or by its name.
public enum GetAssetBundleType
{
	URL,
	NAME
}

// Whether the progress shown is one bundle's or the whole list's.
public enum ProgressType
{
	SINGLE,
	MULTIPLE
}
