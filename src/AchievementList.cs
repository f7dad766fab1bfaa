/*
 * Holds two public Texture arrays that are set in the Unity Inspector.
 */
using UnityEngine;

public class AchievementList : MonoBehaviour {
	
	public Texture[] AchievementList_ ;
	public Texture[] AchievementListLabels_ ;
}
