/// <summary>
/// Shows a one-time pop-up for each achievement index that CheckEffect receives.
/// DataManager.AchieveData_.GetSimpleAchievement supplies the index. effectnum flags it so it fires
/// once until Reset, and the index picks one of twenty builder methods. Indices 0 to 3 spawn a
/// single CommonEffect prefab and clear it after 5 seconds. Indices 4 to 19 spawn CommonEffect[0]
/// plus a type prefab and a number prefab, and clear them after 2 seconds. Each builder stores its
/// instances in the shared fields, and Disappear copies them at once, so overlapping pop-ups don't
/// remove each other's objects.
/// </summary>
public class SpecialEffect: UnityEngine.MonoBehaviour {
    /// <summary>
    /// Index 0 is the shared frame for three-part pop-ups, and indices 1 to 4 are the single-part
    /// ones, so at least five entries are needed.
    /// </summary>
    public UnityEngine.GameObject[] CommonEffect;
    /// <summary>
    /// Eight entries are read, 0 to 7, used in turn by the cloud, flower, diamond, heart, mouth,
    /// moon, star and thornball builders.
    /// </summary>
    public UnityEngine.GameObject[] EffectTypes;
    /// <summary>
    /// Index 0 is used by every _3 builder and index 1 by every _5 builder.
    /// </summary>
    public UnityEngine.GameObject[] EffectNum;

    /// <summary>
    /// Each builder overwrites these, and Disappear reads them as soon as it starts, before its
    /// first wait.
    /// </summary>
    UnityEngine.GameObject common_;
    UnityEngine.GameObject type_;
    UnityEngine.GameObject num_;

    /// <summary>
    /// One flag per achievement index 0 to 19; 1 means that pop-up was already shown.
    /// </summary>
    byte[] effectnum;

    /// <summary>
    /// Runs when the component is created, so the flags exist before any CheckEffect call.
    /// </summary>
    public SpecialEffect() {
        // Starts all zero, so every pop-up may show once before any Reset.
        effectnum = new byte[20];
    }

    public void Reset() {
        // Clears every flag so each achievement pop-up can appear again.
        for(int i=0; i<effectnum.Length; i++) {
            effectnum[i] = 0;
        }
    }

    public void CheckEffect(string stypes) {
        // -1 means no pop-up for this string; any other result must be 0 to 19 to index effectnum
        // and match a case.
        int ntype = DataManager.AchieveData_.GetSimpleAchievement(stypes);
        if( ntype == -1) {
            return;
        }
        
        // A second call for an index already shown does nothing until Reset.
        if( effectnum[ntype] == 1) {
            return;
        }

        // Set before the pop-up is built, so a repeat call for the same index returns early.
        effectnum[ntype] = 1;
        // From 4 up, even cases pick a _3 builder and odd ones a _5 builder; e.g. 9 runs moon_5,
        // spawning CommonEffect[0], EffectTypes[5] and EffectNum[1], removed after 2 seconds.
        switch( ntype) {
            case 0:
                star_moon();
                break;
            case 1:
                star_cloud();
                break;
            case 2:
                thornball_moon();
                break;
            case 3:
                cloud_moon();
                break;
            case 4://star
                star_3();
                break;
            case 5:
                star_5();
                break;
            case 6:
                thornball_3();
                break;
            case 7:
                thornball_5();
                break;
            case 8://moon
                moon_3();
                break;
            case 9:
                moon_5();
                break;
            case 10://cloud
                cloud_3();
                break;
            case 11:
                cloud_5();
                break;
            case 12://flower
                flower_3();
                break;
            case 13:
                flower_5();
                break;
            case 14://heart
                heart_3();
                break;
            case 15:
                heart_5();
                break;
            case 16://diamond
                diamond_3();
                break;
            case 17:
                diamond_5();
                break;
            case 18://mouth
                mouth_3();
                break;
            case 19:
                mouth_5();
                break;
        }
    }

    /// <summary>
    /// Single-part pop-ups set only common_; type_ and num_ keep whatever an earlier pop-up set,
    /// and Disappear(0) copies those too.
    /// </summary>
    public void cloud_moon() {
        // Instantiate without a position keeps the prefab's own placement and rotation.
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[1]);
        StartCoroutine(Disappear(0));
    }

    public void star_cloud() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[2]);
        StartCoroutine(Disappear(0));
    }

    public void star_moon() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[3]);
        StartCoroutine(Disappear(0));
    }

    public void thornball_moon() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[4]);
        StartCoroutine(Disappear(0));
    }

    /// <summary>
    /// Three-part pop-ups share the frame CommonEffect[0], add a type and a number, and use the
    /// 2-second wait.
    /// </summary>
    public void cloud_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[0]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        // Started after all three fields are set, since Disappear copies them before its first
        // wait.
        StartCoroutine(Disappear(1));
    }

    public void cloud_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[0]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void diamond_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[2]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void diamond_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[2]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void flower_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[1]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void flower_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[1]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void heart_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[3]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void heart_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[3]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void moon_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[5]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void moon_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[5]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void mouth_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[4]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void mouth_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[4]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void star_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[6]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void star_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[6]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    public void thornball_3() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[7]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[0]);
        StartCoroutine(Disappear(1));
    }

    public void thornball_5() {
        common_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(CommonEffect[0]);
        type_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectTypes[7]);
        num_ = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(EffectNum[1]);
        StartCoroutine(Disappear(1));
    }

    /// <summary>
    /// ntype 0 waits 5 seconds and any other value waits 2. When the wait ends, the objects the
    /// fields held when it began are destroyed, so a later pop-up keeps its own.
    /// </summary>
    System.Collections.IEnumerator Disappear(int ntype) {
        UnityEngine.GameObject common = common_;
        UnityEngine.GameObject type = type_;
        UnityEngine.GameObject num = num_;
        if(ntype == 0) {
            yield return new UnityEngine.WaitForSeconds(5.0f);
        } else {
            yield return new UnityEngine.WaitForSeconds(2.0f);
        }

        // A destroyed Unity object compares equal to null, so one left over from an earlier
        // pop-up is skipped.
        if(common != null) { 
            // Deactivated first because Destroy only takes effect at the end of the frame, so this
            // hides the object at once.
            common.SetActiveRecursively(false);
            UnityEngine.Object.Destroy(common);
        }

        if(type != null) {
            type.SetActiveRecursively(false);
            UnityEngine.Object.Destroy(type);
        }

        if(num != null) {
            num.SetActiveRecursively(false);
            UnityEngine.Object.Destroy(num);
        }
    }
}
