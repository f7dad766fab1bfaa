/// <summary>
/// Plays countdown sounds taken from children of the SoundManager object. On_3, On_2 and On_1 each
/// play Time_10. EndGo sets the global state to playing, plays Time_5 and destroys this object.
/// Start must have run first, or the sources are still null.
/// </summary>
public class Go321Effect: UnityEngine.MonoBehaviour {
    UnityEngine.AudioSource SoundTime10;
    UnityEngine.AudioSource SoundTime5;

    void Start() {
        UnityEngine.Transform trans = UnityEngine.GameObject.Find("SoundManager").transform;

        SoundTime10 = trans.FindChild("Time_10").gameObject.GetComponent<UnityEngine.AudioSource>();
        SoundTime5 = trans.FindChild("Time_5").gameObject.GetComponent<UnityEngine.AudioSource>();
    }

    void Update() {

    }

    public void On_3() {
        commonutil.PlaySound(SoundTime10);
    }

    public void On_2() {
        commonutil.PlaySound(SoundTime10);
    }

    public void On_1() {
        commonutil.PlaySound(SoundTime10);
    }

    public void EndGo() {
        DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
        commonutil.PlaySound(SoundTime5);
        UnityEngine.Object.Destroy(transform.gameObject);
    }
}
