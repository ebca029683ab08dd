// Stand-in for PUN's PhotonView: RPC calls the [RPC] method by name on the GameObject whose
// PhotonView has the same viewID in the other clients of the room (through the relay).
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public int viewID;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        NetworkScope.Of(this).Photon.Rpc(this, methodName, target, parameters ?? new object[0]);
    }
}
