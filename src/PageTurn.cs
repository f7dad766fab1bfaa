/*
 * Turns this page about z while bTurning_ is set. It turns at speedup_ degrees a second above 280
 * and at speeddown_ below that. When the angle falls into (100, 182] it snaps to 180 and fires
 * PageEndFun. ResetTurn puts the angle back to 0.
 */
using UnityEngine;

public class PageTurn : MonoBehaviour {

	public delegate void PageEndHandler() ;
	
	public event PageEndHandler PageEndFun ;
	
	private Transform mytrans_ ;
	private bool bTurning_ = false ;
	public float speedup_ = 40.0f ;
	public float speeddown_ = 300.0f ;
	
	// Use this for initialization
	void Start () 
	{
		mytrans_ = transform ;
	}
	
	// Update is called once per frame
	void Update () {
		if(bTurning_)
		{
			// The lower bound of 100 keeps the start angle 0 from counting as a finished turn.
			if(mytrans_.eulerAngles.z <= 182.0f && mytrans_.eulerAngles.z > 100.0f)
			{
				bTurning_ = false ;
				mytrans_.eulerAngles = new Vector3(0,0,180) ;
				if(PageEndFun != null)
				{
					PageEndFun() ;
				}
				return ;
			}

			if(mytrans_.eulerAngles.z > 280.0f)
				mytrans_.Rotate(-Vector3.forward*Time.deltaTime*speedup_) ;
			else
				mytrans_.Rotate(-Vector3.forward*Time.deltaTime*speeddown_) ;
		}
	}
	
	public void ResetTurn()
	{
		mytrans_.eulerAngles = new Vector3(0,0,0) ;
	}

	public void StartTurn()
	{
		bTurning_ = true ;
	}
	
	public void PauseTurn()
	{
		bTurning_ = false ;
	}
	
	public void ResumeTurn()
	{
		bTurning_ = true ;
	}
}
