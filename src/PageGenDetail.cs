/*
 * Builds one page of tiles on a 4x5 grid under this object. A layout array of cell codes is filled
 * either by a GenPage_ helper, which places 1x1, 2x2 and 3x3 holes at random through FindHole and
 * IsHoleFine, or by a caller passing its own layout. PageGen_DetailModal scans that grid and
 * instantiates a prefab at the position PageBaseData stores for each cell or block. ResetHole
 * blanks the cells a block covers, and Reset destroys the generated children before the next page.
 */
using UnityEngine;

public class PageGenDetail : MonoBehaviour {
	
	/// <summary>
	/// These are the prefab pools that cell codes draw from: TR_1X1_map for empty cells, and
	/// TR_1X1, TR_2x2 and TR_3X3 for holes of each size. Each pool must be non-empty for the codes
	/// that are used.
	/// </summary>
	public GameObject[] TR_1X1_map ;
	public GameObject[] TR_1X1 ;
	public GameObject[] TR_2x2 ;
	public GameObject[] TR_3X3 ;
	
	private Transform mytrans_ ;
	/// <summary>
	/// This is static, so every instance shares one position table that is built once.
	/// </summary>
	public static PageBaseData preData_ = new PageBaseData() ;

	// Use this for initialization
	void Start () 
	{
		mytrans_ = transform ;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Reset()
	{
		// Destroy is deferred until the end of the frame, so childCount and the child indexes stay
		// fixed while this loop runs.
		for(int i=0; i<transform.childCount; i++)
		{
			Destroy(mytrans_.GetChild(i).gameObject) ;
		}
	}

	/// <summary>
	/// A PAGETYPE that matches no branch generates nothing.
	/// </summary>
	public void GenPage(PAGETYPE pagetype)
	{
		if(pagetype == PAGETYPE.BIG1_SMALL1)
		{
			GenPage_Big1_Small1() ;
		}
		else if(pagetype == PAGETYPE.SMALL1)
		{
			GenPage_Small1() ;
		}
		else if(pagetype == PAGETYPE.SMALL2)
		{
			GenPage_Small2() ;
		}
		else if(pagetype == PAGETYPE.BIG1_MID1_SMALL1)
		{
			GenPage_Big1_Mid1_Small1() ;
		}
		else if(pagetype == PAGETYPE.MID2_SMALL1)
		{
			GenPage_Mid2_Small1() ;
		}
		else if(pagetype == PAGETYPE.MID1_SMALL3)
		{
			GenPage_Mid1_Small3() ;
		}
		else if(pagetype == PAGETYPE.MID1_SMALL2)
		{
			GenPage_Mid1_Small2() ;
		}
		else if(pagetype == PAGETYPE.MID1)
		{
			GenPage_Mid1() ;
		}
	}
	
	public void GenPage(int[,] pos)
	{
		// The caller's layout is used as given, and codes 10-39 choose a specific prefab. Placed
		// blocks are overwritten with -1, so the caller's array is changed.
		PageGen_DetailModal(pos) ;
	}
	
	private void GenPage_Small1()
	{
		// A new array is all zeros, so every cell starts as a plain tile.
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}
	
	private void GenPage_Small2()
	{
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}

	private void GenPage_Big1_Small1()
	{
		int[,] pos = new int[4,5] ;
		// The big hole must go first. A small hole at row 1, column 2 lies inside all six possible
		// 3x3 positions, and then FindHole would never find room.
		FindHole(pos, HOLETYPE.BIGHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}
	
	private void GenPage_Big1_Mid1_Small1()
	{
		int[,] pos = new int[4,5] ;
		
		int i=0 ;
		int j=0 ;
		int k=0 ;
		// j picks row 0 or 1 and k picks column 0 or 2, so the 3x3 block touches the left or right
		// edge. For example, j=1 and k=2 covers rows 1-3 and columns 2-4.
		j = Random.Range(0,2) ;
		k = Random.Range(0,2) ;
		if(k==1)
			k= 2 ;
		for(int m=0; m<3; m++)
		{
			for(int n=0; n<3; n++)
			{
				pos[j+m,k+n] = 3 ;
			}
		}
		// The 2x2 goes into the two columns the big block leaves free, starting at row 0-2, so the
		// two blocks never overlap. Writing codes 3 and 2 by hand matches what IsHoleFine writes.
		if(k==0)
		{
			i = Random.Range(0,3) ;
			for(int m=0; m<2; m++)
			{
				for(int n=0; n<2; n++)
				{
					pos[i+m,3+n] = 2 ;
				}
			}
		}
		else if(k == 2)
		{
			i = Random.Range(0,3) ;
			for(int m=0; m<2; m++)
			{
				for(int n=0; n<2; n++)
				{
					pos[i+m,0+n] = 2 ;
				}
			}
		}
		
		// The small hole takes one of the cells still at 0.
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}
	
	private void GenPage_Mid1_Small2()
	{
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.MIDHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}
	
	private void GenPage_Mid2_Small1()
	{
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.MIDHOLE) ;
		FindHole(pos, HOLETYPE.MIDHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}

	private void GenPage_Mid1_Small3()
	{
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.MIDHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		FindHole(pos, HOLETYPE.SMALLHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}

	private void GenPage_Mid1()
	{
		int[,] pos = new int[4,5] ;
		FindHole(pos, HOLETYPE.MIDHOLE) ;
		
		PageGen_DetailModal(pos) ;
	}

	/// <summary>
	/// Cell codes: 0 is a plain tile, and 1, 2 or 3 is a random 1x1, 2x2 or 3x3 prefab. Codes
	/// 10-19, 20-29 and 30-39 pick the prefab at the code minus 10, 20 or 30. A -1 or any other
	/// value draws nothing.
	/// </summary>
	private void PageGen_DetailModal(int[,] pos)
	{
		Matrix3x3 data = null ;
		GameObject tr = null ;
		int randomtype = 0 ;
		
		// The row-major scan reaches a block's top-left cell first. ResetHole then sets the whole
		// block to -1, so the rest of it is skipped.
		for(int i=0; i<4; i++)
		{
			for(int j=0; j<5; j++)
			{
				if(pos[i,j] == 0)
				{
					// 1x1 positions are indexed row*5+col over all 20 cells, so row 2, column 3
					// gives 13.
					data = preData_.Get1x1Data(i*5+j) ;
					randomtype = Random.Range(0,TR_1X1_map.Length) ;
					tr = GameObject.Instantiate(TR_1X1_map[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;
				}
				else if(pos[i,j] == 1)
				{
					data = preData_.Get1x1Data(i*5+j) ;
					randomtype = Random.Range(0,TR_1X1.Length) ;
					tr = GameObject.Instantiate(TR_1X1[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;	
					ResetHole(pos, i, j, HOLETYPE.SMALLHOLE) ;
				}
				else if(pos[i,j] == 2)
				{
					// 2x2 corners can lie only in rows 0-2 and columns 0-3, so the index is
					// row*4+col over 12 entries. Row 1, column 2 gives 6.
					data = preData_.Get2x2Data(i*4+j) ;
					randomtype = Random.Range(0,TR_2x2.Length) ;
					tr = GameObject.Instantiate(TR_2x2[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;
					ResetHole(pos, i, j, HOLETYPE.MIDHOLE) ;
				}
				else if(pos[i,j] == 3)
				{
					// 3x3 corners lie in rows 0-1 and columns 0-2, so the index is row*3+col over
					// 6 entries. Row 1, column 2 gives 5.
					data = preData_.Get3x3Data(i*3+j) ;
					randomtype = Random.Range(0,TR_3X3.Length) ;
					tr = GameObject.Instantiate(TR_3X3[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;
					ResetHole(pos, i, j, HOLETYPE.BIGHOLE) ;
				}
				else if(pos[i,j] >= 10 && pos[i,j] < 20)
				{
					data = preData_.Get1x1Data(i*5+j) ;
					// Code 12 picks TR_1X1[2], so the offset must stay below the array length.
					randomtype = pos[i,j] - 10 ;
					tr = GameObject.Instantiate(TR_1X1[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;	
					ResetHole(pos, i, j, HOLETYPE.SMALLHOLE) ;
				}
				else if(pos[i,j] >= 20 && pos[i,j] < 30)
				{
					data = preData_.Get2x2Data(i*4+j) ;
					randomtype = pos[i,j] - 20 ;
					tr = GameObject.Instantiate(TR_2x2[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;
					ResetHole(pos, i, j, HOLETYPE.MIDHOLE) ;
				}
				else if(pos[i,j] >= 30 && pos[i,j] < 40)
				{
					data = preData_.Get3x3Data(i*3+j) ;
					randomtype = pos[i,j] - 30 ;
					tr = GameObject.Instantiate(TR_3X3[randomtype],
							new Vector3(data.GetData(0,0), data.GetData(0,1), data.GetData(0,2)),
							Quaternion.identity) as GameObject;
					tr.transform.parent = mytrans_ ;
					ResetHole(pos, i, j, HOLETYPE.BIGHOLE) ;
				}
			}
		}
	}

	/// <summary>
	/// Sets the 1x1, 2x2 or 3x3 block starting at (row, col) to -1. An unknown hole type marks
	/// nothing.
	/// </summary>
	private void ResetHole(int[,] pos, int row, int col, HOLETYPE hole)
	{
		int res = 0 ;
		if(hole == HOLETYPE.SMALLHOLE)
		{
			res = 1 ;
		}
		else if(hole == HOLETYPE.MIDHOLE)
		{
			res = 2 ;
		}
		else if(hole == HOLETYPE.BIGHOLE)
		{
			res = 3 ;
		}
		for(int i=0; i<res; i++)
		{
			for(int j=0; j<res; j++)
			{
				pos[row+i,col+j] = -1 ;
			}
		}
	}

	private void FindHole(int[,] pos, HOLETYPE hole)
	{
		int random = 0 ;
		int row = 0 ;
		int col = 0 ;
		while(true)
		{
			// Draws a cell from 0-19 and splits it into row and column, so 13 gives row 2, column
			// 3. There is no attempt limit, and the loop runs until IsHoleFine accepts a spot.
			random = Random.Range(0,preData_.MAX1X1) ;
			row = random / 5 ;
			col = random % 5 ;
			if(IsHoleFine(pos,row,col,hole))
				break ;
		}
	}
	
	/// <summary>
	/// On success this writes the hole code into the block in the same call, so a true result means
	/// pos has already changed.
	/// </summary>
	private bool IsHoleFine(int[,] pos, int row, int col, HOLETYPE hole)
	{
		if(hole == HOLETYPE.SMALLHOLE)
		{
			if(pos[row,col] == 0)
			{
				pos[row,col] = 1 ;
				return true ;
			}
			else
				return false ;
		}
		else if(hole == HOLETYPE.MIDHOLE)
		{
			// A 2x2 must fit within 4 rows and 5 columns, so row can be at most 2 and col at most
			// 3.
			if(row+2 > 4 || col+2 > 5)
				return false ;
			for(int i=0; i<2; i++)
			{
				for(int j=0; j<2; j++)
				{
					if(pos[row+i,col+j] != 0)
						return false ;
				}
			}
			for(int i=0; i<2; i++)
			{
				for(int j=0; j<2; j++)
				{
					pos[row+i,col+j] = 2 ;
				}
			}
			return true ;
		}
		else if(hole == HOLETYPE.BIGHOLE)
		{
			// A 3x3 needs row at most 1 and col at most 2.
			if(row+3 > 4 || col+3 > 5)
				return false ;
			for(int i=0; i<3; i++)
			{
				for(int j=0; j<3; j++)
				{
					if(pos[row+i,col+j] != 0)
						return false ;
				}
			}
			for(int i=0; i<3; i++)
			{
				for(int j=0; j<3; j++)
				{
					pos[row+i,col+j] = 3 ;
				}
			}
			return true ;
		}
		return false ;
	}
}
