using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by the scenes: sound and vibration that follow the settings, delayed level loads,
/// the player model and the hole shapes.
/// </summary>
public static class commonutil
{
    /// <summary>
    /// Shape names in the order of the page's hole prefab arrays (TR_1X1, TR_2x2, TR_3X3), so a
    /// grid code 10+n, 20+n or 30+n is the hole whose mark is n.
    /// </summary>
    private static string[] arrHoleNames_ = { "star", "moon", "cloud", "thornball", "flower", "heart", "diamond", "mouth" };

    public static void PlaySound(AudioSource audio)
    {
        if (DataManager.GlobalData_.CanPlaySound)
        {
            audio.Play();
        }
    }

    public static void PlayVibrate()
    {
        if (DataManager.GlobalData_.CanVibrate)
        {
            Handheld.Vibrate();
        }
    }

    public static IEnumerator LoadLevelDelay(string levelname, float fseconds)
    {
        yield return new WaitForSeconds(fseconds);
        Application.LoadLevel(levelname);
    }

    public static void GeneratePlayer(int nType)
    {
        GeneratePlayer(nType, DataManager.PlayerData_.ClothIndex);
    }

    /// <summary>
    /// Type 0 is the menu player, 1 the player of a round, 2 the shop preview. Nothing is made while
    /// a "Player" exists.
    /// </summary>
    public static void GeneratePlayer(int nType, int nCloth)
    {
        if (GameObject.Find("Player") != null)
        {
            return;
        }
        GameObject player = Object.Instantiate(Resources.Load("Players/Player" + nType + "_" + nCloth)) as GameObject;
        player.name = "Player";
    }

    /// <summary>
    /// The part after the 7-character "TR_nxn_" prefix, e.g. "TR_2x2_moon" gives 1; -1 for others.
    /// </summary>
    public static int GetIndexFromHoleName(string name)
    {
        if (name == null || name.Length <= 7)
        {
            return -1;
        }
        return System.Array.IndexOf(arrHoleNames_, name.Substring(7));
    }
}
