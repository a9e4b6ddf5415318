// Stand-in for Photon Unity Networking (PUN), whose servers are not rebuilt here: this client is alone in
// its room, so an RPC reaches the [RPC] method on this client's object when its target includes this client.
using System.Linq;
using System.Reflection;

namespace Photon {
    public class MonoBehaviour : UnityEngine.MonoBehaviour {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets { All, AllBuffered, AllBufferedViaServer, OthersBuffered }

public class PhotonView : Photon.MonoBehaviour {
    public bool isMine = true;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
        if(target == PhotonTargets.OthersBuffered) {
            return;
        }
        foreach(UnityEngine.MonoBehaviour script in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList()) {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(method != null && method.IsDefined(typeof(UnityEngine.RPCAttribute))) {
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, parameters, null);
            }
        }
    }
}

public class PhotonStream { }

public class PhotonMessageInfo { }
