/*
 * Drives one row of the multiplayer room list. It stores the room's data in the
 * MultiplayerRoomInfo component on the same object and writes each value into the child UI object
 * whose name matches a label. Awake looks up the lobby manager by scene name, the "Selected" child
 * and the sibling info component, so the setters and OnSelected need Awake to have run. Selecting
 * the row reports its roomID back to the lobby manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerMyRoom : MonoBehaviour {
    public GameObject[] roomInfos;
    public GameObject selected;

    /// <summary>
    /// Found in Awake by the scene object name "MultiplayerLobby"; OnSelected forwards the room ID
    /// to it.
    /// </summary>
    private MultiplayerLobbyManager multiplayerLobbyManager;
    private MultiplayerRoomInfo myRoomInfo;

    private void Awake() {
        multiplayerLobbyManager = GameObject.Find("MultiplayerLobby").GetComponent<MultiplayerLobbyManager>();

        selected = transform.FindChild("Selected").gameObject;
        myRoomInfo = GetComponent<MultiplayerRoomInfo>();
    }

    public void OnSelected() {
        multiplayerLobbyManager.OnRoomSelected(myRoomInfo.roomID);
    }

    public void OnDeselect() {
        // Only hides the highlight child; no data is cleared and the lobby manager is not told.
        selected.SetActive(false);
    }

    public void SetUniqueID(string _roomID) {
        // Stored only and never displayed; OnSelected sends this value to the lobby manager.
        myRoomInfo.roomID = _roomID;
    }

    public void SetRoomNumber(string _roomNumber) {
        myRoomInfo.roomNumber = _roomNumber;

        DisplayInfo("Room", _roomNumber);
    }

    public void SetRoomName(string _roomName) {
        myRoomInfo.roomName = _roomName;

        DisplayInfo("Name", _roomName);
    }

    public void SetPassword(string _password) {
        myRoomInfo.password = _password;

        // Only string.Empty counts as no password; the result decides whether the "Lock" icon
        // shows.
        if (myRoomInfo.password == string.Empty)
            myRoomInfo.hasPassword = false;
        else
            myRoomInfo.hasPassword = true;

        DisplayInfo(myRoomInfo.hasPassword);
    }

    public void SetMatchType(int _matchType) {
        myRoomInfo.matchType = _matchType;

        // Shows the number followed by the localized word, e.g. 21 becomes "21 " plus the text for
        // "points".
        DisplayInfo("MatchType", _matchType.ToString() + " " + LanguageManager.Instance.GetText("points"));
    }

    public void SetHostName(string _hostName) {
        myRoomInfo.hostName = _hostName;

        DisplayInfo("Host", _hostName);
    }

    private void DisplayInfo(string _objectName, string _data) {
        // Every entry with a matching name is updated, so duplicates all change and an unknown
        // name changes nothing; a matched object needs a Text component.
        foreach (GameObject _object in roomInfos) {
            if (_object.name == _objectName) {
                _object.GetComponent<Text>().text = _data;
            }
        }
    }

    private void DisplayInfo(bool _hasPassword) {
        foreach (GameObject _object in roomInfos) {
            if (_object.name == "Lock") {
                // Shows the lock icon for protected rooms and hides it otherwise.
                _object.SetActive(_hasPassword);
            }
        }
    }
}
