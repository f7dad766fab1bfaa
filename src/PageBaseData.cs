/// <summary>
/// Builds fixed position tables for the page grid: one Matrix3x3 per 1x1 cell, per 2x2 corner and
/// per 3x3 corner, with x, y, z stored in row 0. The constructor sizes the three arrays from the
/// MAX counts and fills them. The Get methods return entries by an index that PageGenDetail
/// computes from grid row and column. Release drops the tables, and after that the getters throw.
/// </summary>
public class PageBaseData
{
	private Matrix3x3[] td1_ ;	//1x1 Transform Matrix
	private Matrix3x3[] td2_ ;	//2x2 Transform Matric
	private Matrix3x3[] td3_ ;	//3x3 Transform Matric
	
	/// <summary>
	/// The counts match the grid: 20 is the 4x5 cells, 12 is the 3x4 possible 2x2 corners and 6 is
	/// the 2x3 possible 3x3 corners. The arrays are sized only in the constructor, so changing
	/// these values later resizes nothing.
	/// </summary>
	public int MAX1X1 = 20 ;
	public int MAX2X2 = 12 ;
	public int MAX3X3 = 6 ;
	
	public PageBaseData ()
	{
		td1_ = new Matrix3x3[MAX1X1] ;
		for(int i=0; i<MAX1X1; i++)
		{
			td1_[i] = new Matrix3x3() ;
		}
		
		td2_ = new Matrix3x3[MAX2X2] ;
		for(int i=0; i<MAX2X2; i++)
		{
			td2_[i] = new Matrix3x3() ;
		}
		
		td3_ = new Matrix3x3[MAX3X3] ;
		for(int i=0; i<MAX3X3; i++)
		{
			td3_[i] = new Matrix3x3() ;
		}
		
		// The Define calls need the arrays filled with Matrix3x3 objects first, because SetRowData
		// is called on each element.
		Define1x1Transform() ;
		Define2x2Transform() ;
		Define3x3Transform() ;

	}
	
	private void Define1x1Transform()
	{
		// Each group of five is one grid row. x steps by 0.1 per row, and z runs from -0.2 to 0.2
		// across the five columns.
		td1_[0].SetRowData(0,	-0.3770543f,	-2.723187E-08f,		-0.2f	) ;
		td1_[1].SetRowData(0,	-0.3770543f,	-1.590699E-08f,		-0.09999999f	) ;
		td1_[2].SetRowData(0,	-0.3770543f,	 7.823109E-10f,		-2.681845E-09f	);
		td1_[3].SetRowData(0,	-0.3770543f,	 1.210719E-08f,		0.09999999f	);
		td1_[4].SetRowData(0,	-0.3770543f,	 2.343208E-08f,		0.2f	);

		td1_[5].SetRowData(0,	-0.2770543f,	-2.24635E-08f,		-0.2f	);
		td1_[6].SetRowData(0,	-0.2770543f,	-6.370246E-09f,		-0.09999999f	);
		td1_[7].SetRowData(0,	-0.2770543f,	 7.823109E-10f,		-2.681845E-09f	);
		td1_[8].SetRowData(0,	-0.2770543f,	 1.687556E-08f,		0.09999999f	);
		td1_[9].SetRowData(0,	-0.2770543f,	 3.296882E-08f,		0.2f	);

		td1_[10].SetRowData(0,	-0.1770543f,	-2.24635E-08f,		-0.2f	);
		td1_[11].SetRowData(0,	-0.1770543f,	-6.370246E-09f,		-0.09999999f	);
		td1_[12].SetRowData(0,	-0.1770543f,	 7.823109E-10f,		-2.681845E-09f	);
		td1_[13].SetRowData(0,	-0.1770543f,	 1.687556E-08f,		0.09999999f	);
		td1_[14].SetRowData(0,	-0.1770543f,	 3.296882E-08f,		0.2f	);

		td1_[15].SetRowData(0,	-0.07705433f,	-2.24635E-08f,		-0.2f	);
		td1_[16].SetRowData(0,	-0.07705433f,	-6.370246E-09f,		-0.09999999f	);
		td1_[17].SetRowData(0,	-0.07705433f,	 7.823109E-10f,		-2.681845E-09f	);
		td1_[18].SetRowData(0,	-0.07705433f,	 1.687556E-08f,		0.09999999f	);
		td1_[19].SetRowData(0,	-0.07705433f,	-1.005828E-09f,		0.2f	);

		
	}
	
	public Matrix3x3 Get1x1Data(int nIndex)
	{
		// Any index outside 0-19 throws.
		return( td1_[nIndex] );
	}
		
	private void Define2x2Transform()
	{
		// Each 2x2 entry lies midway between the cells it covers. For example, x -0.3270543 is
		// halfway between rows 0 and 1 (-0.3770543 and -0.2770543), and z -0.15 is halfway between
		// columns 0 and 1.
		td2_[0].SetRowData(0,	-0.3270543f,	 -1.661479E-08f,		-0.15f	) ;
		td2_[1].SetRowData(0,	-0.3270543f,	 -5.215406E-10f,		-0.05000001f	) ;
		td2_[2].SetRowData(0,	-0.3270543f,	  6.03497E-09f,			0.04999999f	);
		td2_[3].SetRowData(0,	-0.3270543f,	  2.272427E-08f,		0.15f	);

		td2_[4].SetRowData(0,	-0.2270543f,	 -1.184642E-08f,		-0.15f	);
		td2_[5].SetRowData(0,	-0.2270543f,	  4.246831E-09f,		-0.05000001f	);
		td2_[6].SetRowData(0,	-0.2270543f,	  6.03497E-09f,	 		0.04999999f	);
		td2_[7].SetRowData(0,	-0.2270543f,	  2.749264E-08f,		0.15f	);

		td2_[8].SetRowData(0,	-0.1270543f,	 -1.184642E-08f,		-0.15f	);
		td2_[9].SetRowData(0,	-0.1270543f,	  4.246831E-09f,		-0.05000001f	);
		td2_[10].SetRowData(0,	-0.1270543f,	  6.03497E-09f,				0.04999999f	);
		td2_[11].SetRowData(0,	-0.1270543f,	  2.749264E-08f,		0.15f	);

	}
	
	public Matrix3x3 Get2x2Data(int nIndex)
	{
		return( td2_[nIndex] );
	}
		
	private void Define3x3Transform()
	{
		// Each 3x3 entry sits on the centre cell of its block. For example, td3_[0] has x
		// -0.2770543 and z -0.1, which match the cell at row 1, column 1.
		td3_[0].SetRowData(0,	-0.2770543f,	 -1.400709E-08f,		-0.1f	) ;
		td3_[1].SetRowData(0,	-0.2770543f,	  2.682209E-09f,		-7.714123E-09f	) ;
		td3_[2].SetRowData(0,	-0.2770543f,	  1.400709E-08f,		 0.09999999f	);
		
		td3_[3].SetRowData(0,	-0.1770543f,	 -4.470348E-09f,		-0.1f	);
		td3_[4].SetRowData(0,	-0.1770543f,	  2.682209E-09f,		-7.714123E-09f	);
		td3_[5].SetRowData(0,	-0.1770543f,	  1.877546E-08f,		 0.09999999f	);
	}
	
	public Matrix3x3 Get3x3Data(int nIndex)
	{
		return(td3_[nIndex] ) ;
	}
	
	public void Release()
	{
		td1_ = null ;
		td2_ = null ;
		td3_ = null ;
	}
}
