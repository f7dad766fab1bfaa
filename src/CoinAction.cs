/// <summary>
/// Plays a pickup's animations and removes it on contact. Start records the spawn position and runs
/// Born, which cross-fades the birth clip and enables the particle emitter on the child named
/// ParticleName. OnPlayerCollisition spawns the DisappearAni prefab at that recorded position
/// rather than the current one, then destroys the pickup.
/// </summary>
public class CoinAction: UnityEngine.MonoBehaviour {
    public string BornAniName;
    public string ParticleName;
    public int GoldAdd;
    public UnityEngine.GameObject DisappearAni;

    UnityEngine.Vector3 v3Pos_;

	void Start () {
        v3Pos_ = transform.position;

        Born();
	}

	void Update () {
	
	}

    public void Born() {
        animation.CrossFade(BornAniName);
        OpenParticleEmitter();
    }

    public void Stand() {
        animation.CrossFade("Stand");
        // Stops the birth clip outright so it cannot keep blending after the cross-fade.
        animation.Stop(BornAniName);
    }

    public void Disappear() {
        animation.CrossFade("Disappear");
    }

    void OpenParticleEmitter() {
        UnityEngine.Transform transParticle = null;
        UnityEngine.ParticleEmitter emitter = null;

        transParticle = transform.FindChild(ParticleName);
        // A missing child or emitter is skipped without error.
        if( transParticle != null) {
            emitter = transParticle.gameObject.GetComponent<UnityEngine.ParticleEmitter>();
            if(emitter) { 
                emitter.enabled = true;
            }
        }
    }

    public void OnPlayerCollisition() {
        UnityEngine.GameObject effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(DisappearAni, v3Pos_, UnityEngine.Quaternion.identity);
        effect.transform.eulerAngles = new UnityEngine.Vector3(300.0f, 90.0f, 0.0f);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public int GetGoldAdded() {
        return GoldAdd;
    }
}
