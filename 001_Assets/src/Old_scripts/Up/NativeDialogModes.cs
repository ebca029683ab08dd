using UnityEngine;

namespace NativeDialogModes
{
	/// <summary>
	/// WEBVIEW_DIALOG_MODE is 0, so it is the default mode.
	/// </summary>
	public enum eModes
	{
		/**
		 * Webview-dialog mode
		 */
		WEBVIEW_DIALOG_MODE, 
		/**
		 * App-switch based share dialog
		 */
		FAST_APP_SWITCH_SHARE_DIALOG
		
	};
}
