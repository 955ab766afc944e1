/*
 * Runs one level of a puzzle in which rotatable squares must all be lit from a start square.
 * InitStart (or InitData plus restart) picks the mode's grid, builds the squares through TSMatrix
 * and floods light outward from the start square. Each recount clears the lit state and repeats
 * the flood. Update counts down once per second, refreshes the texts and calls gameOver once the
 * timer passes zero. When the lit count reaches the square count, checkForWin blinks the squares,
 * PrepareDrawLine and DrawLightLine animate the level's line fills round by round, and _checkWin
 * saves the score and shows the win panel. Hints compare each square's rotation with the level
 * settings and turn up to three mismatched squares.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TSGame : MonoBehaviour 
{

	/// <summary>
	/// True while play is active; set by _onExitHelp and GetMoreTime, and cleared on a win and in
	/// gameOver. The low-time reminder sound only plays while it is set.
	/// </summary>
	bool _bStartGame;
	/// <summary>
	/// Set true by gameOver and back to false by resetVariables.
	/// </summary>
	bool _bDisableEvents;
	bool _bWin;
	/// <summary>
	/// True until the low-time reminder sound has played once this level; resetVariables re-arms
	/// it.
	/// </summary>
	bool _bTimesUp;
	bool _bMovingSquares;
	/// <summary>
	/// Gates the countdown in Update; false while the first-level help is open, after a win and
	/// after game over.
	/// </summary>
	bool _canUpdate = true;
	/// <summary>
	/// Mirrored onto getHintBtn's active state every frame in Update.
	/// </summary>
	bool _isShowHintBtn = true;

	int _iScore;
	int _iMode;
	/// <summary>
	/// Seconds left; starts at Settings.GAME_TIME for the mode and drops by one per tick in Update.
	/// </summary>
	int _iTimer;
	int _iLevel;
	/// <summary>
	/// Number of squares the current flood has lit; a win is detected when it equals
	/// _aSquares.Count.
	/// </summary>
	int _iLightedSquares;
	int _iLevelStars;
	/// <summary>
	/// Derived in RefreshTexts as Settings.TIME minus _iTimer, so it holds the value from the last
	/// tick.
	/// </summary>
	int _iTimeSpent;
	int _iTotalScore;

   	public GameObject endPanel;
	public GameObject helpPanel;
    public GameObject winPanel;
    

	public Text timerText;
	public Text levelText;
	public Text pointsText;
	public Text hintText;

	public Button backBtn;
	public Button soundToggleBtn;
	public Button restartBtn;
	public Button getHintBtn;
	

	/// <summary>
	/// Squares returned by TSMatrix; used for the reset loop, the LED sync and the win count.
	/// </summary>
	List<TSSquare> _aSquares;
	
	public TSMatrix _oMatrix;

    public GameObject testAni;

    public GridLayoutGroup squareGrid;
	public GridLayoutGroup squareGrid33;
    public GridLayoutGroup squareGrid55;
    public GridLayoutGroup squareGrid57;
    public GridLayoutGroup squareGrid68;
    public ScrollRect scrollRect;
    public ParticleSystem victoryPart;

    /// <summary>
    /// Accumulates frame time; each time it reaches one second while the countdown runs, one tick
    /// is taken and it is reset.
    /// </summary>
    float totalTime;

	/// <summary>
	/// Initial hint label text captured in Start, used as the prefix that RefreshHintText builds
	/// on.
	/// </summary>
	string hintContent;
    public static TSGame s_instance = null;
	
	/// <summary>
	/// Looks the component up with FindObjectOfType on first use and caches it in s_instance.
	/// </summary>
	public static TSGame Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<TSGame>();
			}
			return s_instance;
		}
	}
	
	//Public functions

	public void InitData(int iMode, int iLevel)
	{
		// Only stores mode and level; the grid for the mode is chosen in InitStart, so restart
		// builds on whichever squareGrid is already set.
		_iMode = iMode;
		_iLevel = iLevel;
	}
	
	//Private functions
	void resetVariables()
	{
		// Drops the endPanel reference along with the per-level state.
		this.endPanel = null;
		_bStartGame = false;
		_bDisableEvents = false;
		_bTimesUp = true;
		_bWin = false;
		_bMovingSquares = false;
		_canUpdate = true;
		_iScore = 0;
		// The countdown starts from Settings.GAME_TIME, while time spent and points are measured
		// against Settings.TIME.
		_iTimer = Settings.GAME_TIME[_iMode];
		_iLightedSquares = 0;
		_iLevelStars = 0;
		_iTimeSpent = 0;
		// Starts from the saved total so updateScores can add this level's score to it.
		_iTotalScore = TSMain.Instance.s_iTotalScore;
		_aSquares = new List<TSSquare>();
	}
	
	void initMatrix()
	{
		// squareGrid must already hold the grid for _iMode, because TSMatrix builds the squares
		// into it.
		_oMatrix = TSMatrix.Instance;
		_oMatrix.InitData(_iMode, _iLevel, squareGrid);
		_aSquares = _oMatrix.getSquares();

		for (int i = 0; i < _aSquares.Count; i++)
		{
			_aSquares[i].checkSquareType();
		}

		// The flood needs the square types set by the loop above.
		startCheck();
		arrangeMatrix();
	}
	
	/// <summary>
	/// Resets every non-start square to off with all its connector images hidden, then floods from
	/// the start square. If several squares report isStartSquare the last one found is used; if
	/// none does, the flood starts at row 0, column 0.
	/// </summary>
	public void startCheck()
	{
		int iRow = 0;
		int iCol = 0;

		for (int i=0; i<_aSquares.Count; i++)
		{
			TSSquare oSquare = _aSquares[i];

			if (oSquare.isStartSquare())
			{
				iRow = oSquare.getRow();
				iCol = oSquare.getColumn();
			}
			else
			{
				oSquare.turnOnSquare(false);

				for (int a=0; a<oSquare.imgs.Length; a++)
				{
					oSquare.imgs[a].SetActive(false);
				}
			}
		}

		// Cleared so the count reflects only the current rotations.
		_iLightedSquares = 0;
		bool bDummy;
		// The root call's result is unused; with the default direction of -1 the start square
		// skips the opening test and is always lit.
		checkMatrix(iRow, iCol, out bDummy);
		// LEDs are set only after the flood, so each one matches its square's final on state.
		checkLeds();
	}
	
	void checkLeds()
	{
		for (int i=0; i<_aSquares.Count; i++)
		{
			TSSquare oSquare = _aSquares[i];
			bool isOn = oSquare.isTurnedOn();
			oSquare.turnOnLed(isOn);
		}
	}
	
	/// <summary>
	/// Depth-first flood. Note the findSquare argument order is column, row. iDirection is the side
	/// of this square that faces the caller. bNeedLight returns true when the caller should keep
	/// its connector image on that side: either this square was already lit, or it has no opening
	/// there. It returns false when this square is newly lit through that side.
	/// </summary>
	void checkMatrix(int r, int c, out bool bNeedLight, int iDirection = -1)
	{
		bNeedLight = false;
		TSSquare oTempSquare = _oMatrix.findSquare(c, r);

		// Stops the recursion on a square already lit in this flood, so loops in the path
		// terminate.
		if (oTempSquare.isChecked() && oTempSquare.isTurnedOn())
		{
			bNeedLight = true;
			return;
		}

		oTempSquare.setChecked(true);
		int iRot;
		bool[] aOpenings = oTempSquare.getOpenings(out iRot);
		GameObject img1 = oTempSquare.img1;
		GameObject img2 = oTempSquare.img2;
		GameObject img3 = oTempSquare.img3;
		GameObject img4 = oTempSquare.img4;
		
		// Reorders the four images so imgs[i] is the image on side i after rotation; e.g. with
		// iRot 1 slot 0 gets img4 and slot 1 gets img1, one slot shift per quarter turn.
		switch (iRot)	{
			
			case 1:
				oTempSquare.imgs[0] = img4;
				oTempSquare.imgs[1] = img1;
				oTempSquare.imgs[2] = img2;			
				oTempSquare.imgs[3] = img3;				
				break;
			
			case 2:
				oTempSquare.imgs[0] = img3;
				oTempSquare.imgs[1] = img4;
				oTempSquare.imgs[2] = img1;			
				oTempSquare.imgs[3] = img2;				
				break;
			
			case 3:
				oTempSquare.imgs[0] = img2;
				oTempSquare.imgs[1] = img3;
				oTempSquare.imgs[2] = img4;			
				oTempSquare.imgs[3] = img1;				
				break;
			
			default:
				oTempSquare.imgs[0] = img1;
				oTempSquare.imgs[1] = img2;
				oTempSquare.imgs[2] = img3;			
				oTempSquare.imgs[3] = img4;				
				break;
		}		
		
		if (iDirection != -1)
		{
            // No matching opening: the square stays unlit, but it is marked checked and is not
            // counted.
            if (!aOpenings[iDirection])
			{
				bNeedLight = true;
				return;
			}
            
			oTempSquare.turnOnSquare(true);
			// Records the side the light came in on; checkConnections hides that side's image on
			// non-start squares.
			oTempSquare.startDirect = iDirection;
			bNeedLight = false;		
		}
		
		checkConnections(aOpenings, r, c, oTempSquare);
		// Counts the root and every newly lit square exactly once per flood.
		_iLightedSquares++;
        // The coroutine's check runs at once, before any yield, so it ends immediately unless this
        // visit lit the last square.
        StartCoroutine(checkForWin());
	}

    /// <summary>
    /// On a full board: stops play and the countdown, blinks every square, waits 0.8 s, prepares
    /// the fill images, lowers the main volume, starts the draw-line sound and begins the
    /// round-by-round line animation.
    /// </summary>
    IEnumerator checkForWin()
    {
        if (_iLightedSquares == _aSquares.Count)
        {
            _bStartGame = false;
            _bWin = true;
            _canUpdate = false;

            for (int i = 0; i < _aSquares.Count; i++)
            {
               _aSquares[i].BlinkRed();
            }
            
            yield return new WaitForSeconds(0.8f);
            PrepareDrawLine();
            TSSoundController.Instance.SubMainVol();
            TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.DRAWLINE);
            StartCoroutine(DrawLightLine());
        }
    }
	
    /// <summary>
    /// Plays the win sound and restores the main volume three seconds later, undoing SubMainVol
    /// from checkForWin; scoring and the win panel happen only when _bWin is set.
    /// </summary>
    void _checkWin()
	{
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.GAME_WIN);
        Invoke("PlayMainSound", 3f);

		if (_bWin)
		{
			updateScores();
			TSUIController.Instance.ShowWin();
			TSWin.Instance.InitData(_iMode, _iTimeSpent, _iLevel, _iLevelStars);
		}
	}

    void PlayMainSound()
    {
        TSSoundController.Instance.ResumeMainVol();
    }
	
	void updateScores()
	{
        // Decimal division keeps the fraction for Ceiling: with TIME 9000, 60 s spent and
        // multiplier 2, 8940 / 100 = 89.4, which rounds up to 90, giving 180 points.
        _iScore = (int)System.Math.Ceiling((decimal)(Settings.TIME[_iMode] - _iTimeSpent) / 100) * Settings.SCORE_MULTIPLIER[_iMode];
        if (_iScore < 0)
            _iScore = 0;
		_iTotalScore += _iScore;	
		
		TSMain.Instance.s_iTotalScore = _iTotalScore;
		// Persists the running total under "lights_total_score".
		TSMain.Instance.SaveItem("lights_total_score", TSMain.Instance.s_iTotalScore.ToString());

		if (_iScore > TSMain.Instance.s_aBestScore[_iMode])
		{
			TSMain.Instance.s_aBestScore[_iMode] = _iScore;
		}
						
		// Progress and stars are updated before RefreshPrefData is called.
		updateLastLevel();
		updateLevelStars();
		TSMain.Instance.RefreshPrefData();
	}
	
	void updateLastLevel()
	{
		// Stores the one-based number of the next level, matching the "LEVEL n" display: winning
		// level index 0 stores 2.
		if (_iLevel+2 > TSMain.Instance.s_aLastLevel[_iMode])
		{
			TSMain.Instance.s_aLastLevel[_iMode] = _iLevel+2;
		}
	}
	
	void updateLevelStars()
	{
		// With no stored array for the mode, a zero-filled array sized to the mode's level count
		// is used.
		int[] aLevelStars = TSMain.Instance.s_aLevelStars[_iMode];
		
		if (aLevelStars == null || aLevelStars.Length == 0)
		{
			int iTotalElements = TSLevelSettings.MATRIX_SETTINGS[_iMode].Count;
			aLevelStars = new int[iTotalElements];
			
			for (int i=0; i<iTotalElements; i++)
			{
				aLevelStars[i] = 0;
			}
		}
		
		// Thresholds are thirds of TIME/30 in integer division: with TIME 9000 the cut is 300, so
		// a timer of 300 or less gives 1 star, 301 to 600 gives 2 stars, and above 600 gives 3
		// stars. Every timer value falls into one branch, so at least one star is given.
		if (_iTimer <= Settings.TIME[_iMode] / 30)
		{
			_iLevelStars = 1;
		}
        else if (_iTimer <= Settings.TIME[_iMode] / 30 * 2 && _iTimer > Settings.TIME[_iMode] / 30)
		{
			_iLevelStars = 2;
		}
        else if (_iTimer > Settings.TIME[_iMode] / 30 * 2)
		{
			_iLevelStars = 3;
		}
		
		// Writes back only when this result improves on the stored count, which always holds for a
		// freshly created array.
		if (_iLevelStars > aLevelStars[_iLevel])
		{
			aLevelStars[_iLevel] = _iLevelStars;
			TSMain.Instance.s_aLevelStars[_iMode] = aLevelStars;
		}
	}
	
	/// <summary>
	/// For each open side with an in-range neighbour, recurses with the opposite side as the entry
	/// direction. openings is the same array as aOpenings, so each recursive call overwrites that
	/// side's flag with its bNeedLight result. Each index is read before it is written. Closed
	/// sides stay false and open edge sides stay true, and these flags then decide which connector
	/// images show.
	/// </summary>
	void checkConnections(bool[] aOpenings, int r, int c, TSSquare tsq = null)
	{
        bool[] openings = aOpenings;
		
		if(aOpenings[Settings.DIRECTION_TOP] && r-1 >= 0) 
		{
			checkMatrix(r-1, c, out openings[Settings.DIRECTION_TOP], Settings.DIRECTION_BOTTOM);
		}		
		
		if(aOpenings[Settings.DIRECTION_RIGHT] && c+1 < Settings.NUM_COLS[_iMode]) 
		{
            checkMatrix(r, c + 1, out openings[Settings.DIRECTION_RIGHT], Settings.DIRECTION_LEFT);
		}		
		
		if(aOpenings[Settings.DIRECTION_BOTTOM] && r+1 < Settings.NUM_ROWS[_iMode]) 
		{
			checkMatrix(r+1, c, out openings[Settings.DIRECTION_BOTTOM], Settings.DIRECTION_TOP);
		}	
		
		if(aOpenings[Settings.DIRECTION_LEFT] && c-1 >= 0) 
		{
			checkMatrix(r, c-1, out openings[Settings.DIRECTION_LEFT], Settings.DIRECTION_RIGHT);
		}	
			
		if (tsq != null)
		{
            for (int i = 0; i < openings.Length; i++)
            {
                tsq.imgs[i].SetActive(openings[i]);

                // The entry side stays dark on every square except the start square.
                if (i == tsq.startDirect && tsq.GetIType() != Settings.SQUARE_START)
                {
                    tsq.imgs[i].SetActive(false);
                }
            }
		}

	}

    /// <summary>
    /// DRAW_SETTINGS[mode][level] is a list of rounds; each entry holds row, column and a fill
    /// code. Each image is zeroed and given a fill. Codes 1 to 4 are fixed linear fills. Codes 5
    /// and 10 are Radial90 from bottom right, with 10 counter-clockwise; 5 leaves fillClockwise as
    /// it was. Codes 6 to 9 depend on the square type and its current rotation, and any other code
    /// only zeroes the fill.
    /// </summary>
    void PrepareDrawLine()
    {
        List<List<int[]>> currLvDrawline = TSDrawSettings.DRAW_SETTINGS[_iMode][_iLevel];

        foreach (List<int[]> item in currLvDrawline)
        {
            foreach (int[] fills in item)
            {
                int iRow = fills[0];
                int iCol = fills[1];
                int fillDirection = fills[2];
                TSSquare tempSquare = _oMatrix.findSquare(iCol, iRow);

                int tempType = tempSquare.GetIType();
                // The z angle is truncated to int and compared with exact values; the cross branch
                // sets a fill method only at 0, 90, 180 or 270.
                int tempRotate = (int)tempSquare.rotateSquare.transform.localEulerAngles.z;

                Image tempImage = tempSquare.drawLineImg;
                tempImage.fillAmount = 0;
                Vector3 tempRotation = tempImage.transform.localEulerAngles;
                switch (fillDirection)
                {
                    case 1: 
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Horizontal;
                        tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                        break;
                    case 2: 
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Horizontal;
                        tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                        break;
                    case 3: 
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Vertical;
                        tempImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                        break;
                    case 4: 
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Vertical;
                        tempImage.fillOrigin = (int)Image.OriginVertical.Top;
                        break;
                    case 5:
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Radial90;
                        tempImage.fillOrigin = (int)Image.Origin90.BottomRight;
                        break;
                    case 10:
                        tempImage.type = Image.Type.Filled;
                        tempImage.fillMethod = Image.FillMethod.Radial90;
                        tempImage.fillOrigin = (int)Image.Origin90.BottomRight;
                        tempImage.fillClockwise = false;
                        break;

                    case 6:
                        tempImage.type = Image.Type.Filled;
                        if (tempType == Settings.SQUARE_CROSS)
                        {
                            if (tempRotate == 0)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                            if (tempRotate == 90)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }
                            if (tempRotate == 180)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            if (tempRotate == 270)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }
                        }
                        else
                        {
                            tempImage.fillMethod = Image.FillMethod.Horizontal;
                            if (tempRotate == 180)
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;    
                            }
                        }
                        break;
                    case 7:
                        tempImage.type = Image.Type.Filled;
                        if (tempType == Settings.SQUARE_CROSS)
                        {
                            if (tempRotate == 0)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }
                            if (tempRotate == 90)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            if (tempRotate == 180)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }
                            if (tempRotate == 270)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                        }
                        else
                        {
                            tempImage.fillMethod = Image.FillMethod.Horizontal;
                            if (tempRotate == 270)
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                        }
                        break;
                    case 8:
                        tempImage.type = Image.Type.Filled;
                        if (tempType == Settings.SQUARE_CROSS)
                        {
                            if (tempRotate == 0)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            if (tempRotate == 90)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }
                            if (tempRotate == 180)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                            if (tempRotate == 270)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }
                        }
                        else
                        {
                            tempImage.fillMethod = Image.FillMethod.Horizontal;
                            if (tempRotate == 0)
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                        }
                        break;
                    case 9:
                        tempImage.type = Image.Type.Filled;
                        if (tempType == Settings.SQUARE_CROSS)
                        {
                            if (tempRotate == 0)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Top;
                            }
                            if (tempRotate == 90)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                            if (tempRotate == 180)
                            {
                                tempImage.fillMethod = Image.FillMethod.Vertical;
                                tempImage.fillOrigin = (int)Image.OriginVertical.Bottom;
                            }
                            if (tempRotate == 270)
                            {
                                tempImage.fillMethod = Image.FillMethod.Horizontal;
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                        }
                        else
                        {
                            tempImage.fillMethod = Image.FillMethod.Horizontal;
                            if (tempRotate == 90)
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Right;
                            }
                            else
                            {
                                tempImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                            }
                        }
                        break;
                    default: break;
                }
            }
        }
    }
    
    /// <summary>
    /// Index of the round DrawLightLine animates; reset to 0 after the last round.
    /// </summary>
    int _iDrawRound = 0;

    //draw the square with linear
    IEnumerator DrawLightLine()
    {
        // Requires at least one round for the level. All images in the current round fill together
        // in ten 0.1 steps with 0.01 s waits. The coroutine then restarts itself by name for the
        // next round, or after the last round stops the draw-line sound and calls _checkWin.
        List<List<int[]>> currLvDrawline = TSDrawSettings.DRAW_SETTINGS[_iMode][_iLevel];
        
        List<int[]> currRound = currLvDrawline[_iDrawRound];
        List<Image > imgList = new List<Image>();

        foreach (int[] item in currRound)
        {
            int iRow = item[0];
            int iCol = item[1];
            TSSquare tempSquare = _oMatrix.findSquare(iCol, iRow);
            Image tempImage = tempSquare.drawLineImg;

            imgList.Add(tempImage);
        }

        float duration = 0;
        for (int i = 0; i < 10; i++)
        {
            duration += 0.1f;
            for (int j = 0; j < imgList.Count; j++)
            {
                imgList[j].fillAmount = duration;
            }
            yield return new WaitForSeconds(0.01f);
        }

        _iDrawRound++;

        if (_iDrawRound < currLvDrawline.Count)
        {
            StopCoroutine("DrawLightLine");
            StartCoroutine("DrawLightLine");
        }
        else
        {
            if (TSSoundController.Instance.IsPlaying(TSSoundController.SOUND_TYPE.DRAWLINE))
                TSSoundController.Instance.StopPlaySound(TSSoundController.SOUND_TYPE.DRAWLINE);
            _iDrawRound = 0;
            yield return new WaitForSeconds(0.1f);
            StopCoroutine("DrawLightLine");
            _checkWin();
        }
    }
	
	void arrangeMatrix()
	{
		float fScale = Settings.MATRIX_SCALE[_iMode];
		float fMatrixW = 200F;
		float fMatrixH = 200F;
		float fShift = Settings.SQUARE_SIZE/2 * fScale;
    }
	
	//Public functions
	public void setMoving(bool bValue)
	{
		_bMovingSquares = bValue;
	}
	
	public bool isMoving()
	{
		return _bMovingSquares;
	}
	
	/// <summary>
	/// Forwards the column and row order that findSquare expects.
	/// </summary>
	public void onRotationFinished(int iColumn, int iRow)
	{
		TSSquare oTempSquare = _oMatrix.findSquare(iColumn, iRow);
		oTempSquare.onRotationFinished();
    }

    //exit game to menu
	public void onExit()
	{
        // Both exit paths hide the confirm dialog first.
        TSUIController.Instance.HideConfirm();
		TSMain.Instance.GotoMenu();
    }

    public void OnNoBtnClick()
    {
        TSUIController.Instance.HideConfirm();
    }

    public void OnBackBtnClick()
    {
        // Opens the exit confirmation rather than leaving directly.
        TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_EXITGAME, string.Empty);
    }

    /// <summary>
    /// Re-runs the level on the current grid. Points show TIME/10, the full value before any time
    /// passes, and the countdown resumes at once without showing help.
    /// </summary>
    public void restart()
	{
		resetVariables();
		RefreshPointsText(Settings.TIME[_iMode]/10);
		RefreshLevelText(_iLevel + 1);
		initMatrix();
        _onExitHelp();
	}

    /// <summary>
    /// Marks play started and resumes the countdown; used when help closes, on restart and on
    /// levels that skip the help.
    /// </summary>
    void _onExitHelp()
    {
        _bStartGame = true;
        ResumeGameCountDown();
    }

    //HelpPanel
    public void CloseHelpPanel()
    {
        TSUIController.Instance.HideHelp();

        _onExitHelp();
    }
	
	public void gameOver()
	{
		// Also disables the countdown below, so Update calls this only once; GetMoreTime reverses
		// both flags.
		_bStartGame = false;
		_iScore = 0;
		_iLevelStars = 0;
		
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.GAME_OVER);
        TSSoundController.Instance.StopPlaySound(TSSoundController.SOUND_TYPE.SOUND_TRACK);
		// Resumes the soundtrack five seconds after the game-over sound.
		Invoke("ResumeBackgroundSound", 5f);
        TSUIController.Instance.ShowEnd();
		TSLose.Instance.InitData(_iMode);
		_bDisableEvents = true;
        _canUpdate = false;
	}
	
	void ResumeBackgroundSound()
	{
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.SOUND_TRACK);
	}
	
	/// <summary>
	/// Since time spent is TIME minus _iTimer, the points shown equal ceil(_iTimer / 10): e.g. 95
	/// seconds left shows 10 PTS.
	/// </summary>
	void RefreshTexts()
	{
		RefreshTimer(_iTimer);
		_iTimeSpent = Settings.TIME[_iMode]-_iTimer;
		
        RefreshPointsText((int)Math.Ceiling((Settings.TIME[_iMode] - _iTimeSpent) / 10d));
        RefreshLevelText(_iLevel + 1);
        RefreshHintText();
	}
	
	void RefreshTimer(int iTimer)
	{
		// Only the display is clamped at zero; the field itself is left unchanged.
		if (iTimer < 0)
		{
			iTimer = 0;
		}
        // Below Settings.TIMER_REMINDER the ScaleInOut pulse on the timer text is switched on.
        if (iTimer < Settings.TIMER_REMINDER)
		{
			timerText.GetComponent<ScaleInOut>().enableScript = true;
			timerText.GetComponent<ScaleInOut>().enableScaleY = true;
		}
		else
		{
			timerText.GetComponent<ScaleInOut>().enableScript = false;
			timerText.GetComponent<ScaleInOut>().enableScaleY = false;
		}
		
		timerText.text = iTimer.ToString();
	}
	
	void RefreshPointsText(int iValue)
	{
		pointsText.text = iValue + " PTS";
	}
	
	void RefreshLevelText(int iLevelN)
	{
		levelText.text = "LEVEL " + iLevelN;
	}

	void RefreshHintText()
	{
		// Appends ":" and the count only when it is non-zero.
		if (Settings.HINT_COUNT != 0)
		{
			hintText.text = hintContent + ":" + Settings.HINT_COUNT;
		}
		else
		{
			hintText.text = hintContent;
		}
		
	}

	void updateTimer()
	{

	}
	
	//Public functions
	public bool isStartGame()
	{
		return _bStartGame;
	}

	//initial in views
	void Start ()
    {
		// hintText's starting text is captured here; RefreshHintText builds on it and rewrites
		// hintText, so it must be read before the first refresh.
		TSMain.Instance.UpdateSoundBtnStatus(soundToggleBtn);
		hintContent = hintText.text;
    }
	
	/// <summary>
	/// Activates only the grid for the saved mode, makes it the scroll content and squareGrid, then
	/// builds the level; an unknown mode falls back to squareGrid33. The first level of mode 0
	/// shows help with the countdown held until CloseHelpPanel.
	/// </summary>
	public void InitStart()
	{
		_iMode = Settings.LAST_MODE;
		_iLevel = Settings.LAST_LEVEL;

        TSUIController.Instance.UpdateThemeDisplay();
        TSMain.Instance.UpdateSoundBtnStatus(soundToggleBtn);

        switch (_iMode)
        {
            case Settings.MODE_EASY:
                squareGrid33.gameObject.SetActive(true);
                squareGrid55.gameObject.SetActive(false);
                squareGrid57.gameObject.SetActive(false);
                squareGrid68.gameObject.SetActive(false);
                scrollRect.content = squareGrid33.GetComponent<RectTransform>();
                squareGrid = squareGrid33;
                break;
            case Settings.MODE_MEDIUM:
                squareGrid55.gameObject.SetActive(true);
                squareGrid33.gameObject.SetActive(false);
                squareGrid57.gameObject.SetActive(false);
                squareGrid68.gameObject.SetActive(false);
                scrollRect.content = squareGrid55.GetComponent<RectTransform>();
                squareGrid = squareGrid55;
                break;
            case Settings.MODE_HARD:
                squareGrid57.gameObject.SetActive(true);
                squareGrid55.gameObject.SetActive(false);
                squareGrid33.gameObject.SetActive(false);
                squareGrid68.gameObject.SetActive(false);
                scrollRect.content = squareGrid57.GetComponent<RectTransform>();
                squareGrid = squareGrid57;
                break;
            case Settings.MODE_EXTREME:
                squareGrid68.gameObject.SetActive(true);
                squareGrid55.gameObject.SetActive(false);
                squareGrid57.gameObject.SetActive(false);
                squareGrid33.gameObject.SetActive(false);
                scrollRect.content = squareGrid68.GetComponent<RectTransform>();
                squareGrid = squareGrid68;
                break;
            default:
                squareGrid33.gameObject.SetActive(true);
                squareGrid55.gameObject.SetActive(false);
                squareGrid57.gameObject.SetActive(false);
                squareGrid68.gameObject.SetActive(false);
                scrollRect.content = squareGrid33.GetComponent<RectTransform>();
                squareGrid = squareGrid33;
                break;
        }

		resetVariables();
		initMatrix();
		RefreshTexts();
        ShowGetHintBtn();
		
		if (_iLevel == 0 && _iMode == 0)
		{
			TSUIController.Instance.ShowHelp();
            StopGameCountDown();
		}
		else
		{
            _onExitHelp();
		}

    }

    public void CheckGetOrUseHint()
    {
        // Offers to use a hint when any remain, otherwise offers to get more.
        if (Settings.HINT_COUNT > 0)
        {
            TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_USEHINT, string.Empty);
        }
        else
        {
            TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_GETHINT, string.Empty);
        }
    }

    public void GetMoreTime()
    {
        _bStartGame = true;
        // Adds another full GAME_TIME to what is left; _bTimesUp is not re-armed, so the reminder
        // sound does not replay.
        _iTimer = _iTimer + Settings.GAME_TIME[_iMode];
        _canUpdate = true;
        TSUIController.Instance.HideEnd();
    }

    public void StopGameCountDown()
    {
        _canUpdate = false;
    }

    public void ResumeGameCountDown()
    {
        _canUpdate = true;
    }

    public void GetHintBtnClick()
    {
        TSUIController.Instance.ShowConfirm(Settings.CONFIRM_TYPE_GETHINT, string.Empty);
    }

    public void ShowGetHintBtn()
    {
        _isShowHintBtn = true;
    }

    public void HideGetHintBtn()
    {
        _isShowHintBtn = false;
    }

    List<int[]> needRotateSquares;
    /// <summary>
    /// Walks the grid row by row while cl steps through the level's MATRIX_SETTINGS entries, so
    /// those entries must be in the same row-major order; element 1 is the target rotation. The 90
    /// and 270 angles are swapped before comparing. At most three mismatched squares are recorded
    /// as row, column, current rotation, type and target. One hint is spent even when none
    /// mismatch.
    /// </summary>
    public void HintBtnClick()
    {
        needRotateSquares = new List<int[]>();
        TSSquare tempSQ;
        int[] tempInts;
        List<int[]> tempList = TSLevelSettings.MATRIX_SETTINGS[_iMode][_iLevel];
        int cl = 0;
        needRotateSquares.Clear();

        for (int i = 0; i < Settings.NUM_ROWS[_iMode]; i++)
        {
            for (int j = 0; j < Settings.NUM_COLS[_iMode]; j++)
            {
                // Once three are found this exits each inner loop at once, so the outer loop runs
                // on with no effect.
                if (needRotateSquares.Count > 2)
                {
                    break;
                }
                
                int[] tempColInt = tempList[cl]; cl++;
                tempSQ = _oMatrix.findSquare(j, i);
                
                int iType = tempSQ.GetIType();

                int currRotation = (int)tempSQ.rotateSquare.transform.localEulerAngles.z;
                if (currRotation == 90)
                    currRotation = 270;
                else if (currRotation == 270)
                    currRotation = 90;

                if (tempColInt[1] == currRotation)
                    continue;

                tempInts = new int[5];
                tempInts[0] = i;
                tempInts[1] = j;
                
                tempInts[2] = currRotation;
                tempInts[3] = iType;
                tempInts[4] = tempColInt[1];

                needRotateSquares.Add(tempInts);
            }
        }

        TSMain.Instance.SubHintCount(1);
        DisplayHint();
    }

    void DisplayHint()
    {
        int[] tempint;
        List<TSSquare> tempSquares = new List<TSSquare>();

        for (int i = 0; i < needRotateSquares.Count; i++)
        {
            tempint = needRotateSquares[i];
            tempSquares.Add(_oMatrix.findSquare(tempint[1], tempint[0]));
            FlashSquare(tempSquares[i], tempint[2], tempint[4]);
        }
    }

    /// <summary>
    /// Converts the gap to quarter turns and wraps it into 0 to 3: current 270 and target 0 gives
    /// -3, then 1 turn.
    /// </summary>
    void FlashSquare(TSSquare tempSqu, int currRotation, int endRotation)
    {
        int res = (endRotation - currRotation) / 90;
       
        if (res < 0 )
        {
            res = 4 + res;
        }
        StartCoroutine(TurnAround(tempSqu, res));
    }

    /// <summary>
    /// Turns the square one step at a time, blinking each step, 0.9 s apart; zero turns does
    /// nothing.
    /// </summary>
    IEnumerator TurnAround(TSSquare tempSqu, int res)
    {
        for (int i = 0; i < res; i++)
        {
            tempSqu.onClickedSquare(false);
            tempSqu.BlinkRed();
            yield return new WaitForSeconds(0.9f);
        }
    }

    //Adjust get hint btn visible
    void Update()
    {
        // frame time still accumulates while the countdown is held, so the first tick after
        // resuming can land immediately.
        if (_isShowHintBtn)
        {
            getHintBtn.gameObject.SetActive(true);
        }
        else
        {
            getHintBtn.gameObject.SetActive(false);
        }

        totalTime += Time.deltaTime;
        if (totalTime >= 1f && _canUpdate)
        {
            _iTimer--;
            totalTime = 0;

            // The timer shows 0 for one full second; the next tick takes it to -1, which clamps
            // it, zeroes the score and ends the game.
            if (_iTimer > -1)
            {
                RefreshTexts();

                // Plays the reminder sound only once per level.
                if (_bStartGame && _iTimer < Settings.TIMER_REMINDER && _bTimesUp)
                {
                    TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.TIMER);
                    _bTimesUp = false;
                }
            }
            else
            {
                _iTimer = 0;
                _iScore = 0;
                TSSoundController.Instance.StopPlaySound(TSSoundController.SOUND_TYPE.TIMER);
                gameOver();
            }
        }
    }
}
