// The game's own base class for its Photon scripts (missing from the sources): a Photon.MonoBehaviour whose
// Photon callbacks Table overrides.
public class PhotonCore : Photon.MonoBehaviour
{
    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
    }
}
