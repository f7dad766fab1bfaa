/// <summary>
/// Wraps a 3x3 float array that is read and written by row and column. PageBaseData fills only row
/// 0 of each matrix.
/// </summary>
public class Matrix3x3
{
	private float[,] datas_ = new float[3,3] ;

	public Matrix3x3 ()
	{
	}
	
	public float GetData(int row, int col)
	{
		return datas_[row,col] ;
	}
	
	public void SetData(int row, int col, float value)
	{
		datas_[row,col] = value ;
	}
	
	public void Release()
	{
		datas_ = null ;
	}
	
	public override string ToString ()
	{
		return datas_.ToString();
	}
	
	public void SetRowData(int row, float col1, float col2, float col3)
	{
		datas_[row, 0] = col1 ;
		datas_[row, 1] = col2 ;
		datas_[row, 2] = col3 ;
		
	}
	
	public bool Compare(Matrix3x3 m)
	{
		if(m == null)
			return false ;
		
		// Only row 0 is compared, using exact float equality.
		if(datas_[0,0] == m.GetData(0,0) && datas_[0,1] == m.GetData(0,1) && datas_[0,2] == m.GetData(0,2))
			return true ;
		return false ;
	}
}
