/// <summary>
/// Start calls commonutil.GeneratePlayer, sets the born state, finds Player and plays Born.
/// BornPlayer then calls the player's Born and destroys this object one second later.
/// </summary>
public class InitBornEffect: UnityEngine.MonoBehaviour {
    PlayerAction player_;

    void Start() {
        commonutil.GeneratePlayer(1);

        DataManager.GlobalData_.TheGameState = GameState.GameState_Born;
        player_ = UnityEngine.GameObject.Find("Player").GetComponent<PlayerAction>();
        animation.CrossFade("Born");
    }

    void Update() {

    }

    public void BornPlayer() {
        player_.Born();

        StartCoroutine(End());
    }

    System.Collections.IEnumerator End() {
        yield return new UnityEngine.WaitForSeconds(1.0f);

        UnityEngine.Object.Destroy(transform.gameObject);
    }
}
