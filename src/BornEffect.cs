/// <summary>
/// Start finds the object named Player, and StopAni forwards to its StopBornHeart.
/// </summary>
public class BornEffect: UnityEngine.MonoBehaviour {
    PlayerAction player_;

	void Start () {
        player_ = UnityEngine.GameObject.Find("Player").GetComponent<PlayerAction>();
	}

	void Update () {
	
	}

    public void StopAni() {
        player_.StopBornHeart();
    }
}
