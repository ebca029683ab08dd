/*
 * Picks a cloud master-server host name from the region chosen in myServer and stores it in
 * masterServer during Awake. A region outside the four cases leaves masterServer as it was, so
 * readers should wait until after Awake.
 */
using UnityEngine;

public class PhotonServerList : MonoBehaviour {
    public PhotonServer myServer;
    public string masterServer;

    private void Awake() {
        switch (myServer) {
            case PhotonServer.US:
                masterServer = "app-us.exitgamescloud.com";
                break;
            case PhotonServer.EU:
                masterServer = "app-eu.exitgamescloud.com";
                break;
            case PhotonServer.ASIA:
                masterServer = "app-asia.exitgamescloud.com";
                break;
            case PhotonServer.JAPAN:
                masterServer = "app-jp.exitgamescloud.com";
                break;
        }
    }
}
