/*
 * Builds the puzzle grid for one mode and level and keeps the created TSSquare components. The
 * squares can then be looked up by column and row, and their checked flags can be cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TSMatrix : MonoBehaviour {
	
	#region Member Declaration

	// Variable List
	private int _iMode;
	private int _iLevel;

	// UI reference
	public Button squareBtn;

	// Instances
	public static TSMatrix s_instance = null;

	// List
	private List<TSSquare> _aSquares;

	#endregion

	#region Properties

	public static TSMatrix Instance
	{
		get
		{
			if (s_instance == null) 
			{
				s_instance = FindObjectOfType<TSMatrix> ();
			}
			
			return s_instance;
		}
	}

	#endregion

	#region Lifecycles

	/// <summary>
	/// The grid's existing children are destroyed, then one square button is created per cell.
	/// Cells are taken in row-major order from the level data, so with 4 columns the square at
	/// column 1, row 2 uses entry 9. Each square gets the entry's two values as its third and
	/// fourth InitData arguments and is then randomized.
	/// </summary>
	public void InitData ( int iMode, int iLevel, GridLayoutGroup grid)
	{
		_iMode = iMode;
		_iLevel = iLevel;

		_aSquares =new List<TSSquare>();

		for (int i = 0; i < grid.transform.childCount; i++) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		List<int[]> aMatrixSetting = TSLevelSettings.MATRIX_SETTINGS [_iMode] [_iLevel];
		int iCounter = 0;
		for (int row = 0; row < Settings.NUM_ROWS[_iMode]; row++) {
			for (int col = 0; col < Settings.NUM_COLS[_iMode]; col++) {
				int[] aData = aMatrixSetting [iCounter];
				Button btnSquare = Instantiate (squareBtn);
				TSSquare oSquare = btnSquare.GetComponent<TSSquare> ();
				btnSquare.transform.parent = grid.transform;
				btnSquare.transform.localScale = Vector3.one;
				btnSquare.transform.localPosition = Vector3.zero;
				oSquare.InitData (col, row, aData [0], aData [1]);
				_aSquares.Add (oSquare);	
				iCounter += 1;
				oSquare.randomizeSquare ();
			}
		}
	}

	public List<TSSquare> getSquares ()
	{
		return _aSquares;
	}

	/// <summary>
	/// Scans the list in order and returns the first square that matches both coordinates. Returns
	/// null if there is no match.
	/// </summary>
	public TSSquare findSquare(int iColumn,int iRow)
	{
		for (int i = 0; i < _aSquares.Count; i++) {
			if (_aSquares[i].getColumn() == iColumn && _aSquares[i].getRow() == iRow) {
				return _aSquares[i];
			}
		}
		return null;
	}

	public void resetCheck ()
	{
		for (int i = 0; i < _aSquares.Count; i++) {
			_aSquares [i].setChecked (false);
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	#endregion
}
