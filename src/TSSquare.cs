using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TSSquare : MonoBehaviour
{
    public GameObject rotateSquare;
    public GameObject ledSquare;

    public GameObject img1;
    public GameObject img2;
    public GameObject img3;
    public GameObject img4;

    public GameObject[] imgs;

    public Image drawLineImg;

    public Image blinkImg;

    public Button selfBtn;

    public Text debugText;

    public int startDirect;

    int _iColumn;
    int _iRow;

    int _iType;
    int _iRotation;

    bool _bTurnedOn;
    bool _bLightedOn;

    bool _bChecked;

    
    //_____________________________________________________________________________________________________________
    // Rotating square
    public TSRotatingSquare rs;
    
    //_____________________________________________________________________________________________________________
    public int GetIType()
    {
        return _iType;
    }

    //_____________________________________________________________________________________________________________
    public int GetIRotation()
    {
        return _iRotation;
    }

    //_____________________________________________________________________________________________________________
    // Init Data
    public void InitData(int iColumn, int iRow, int iType, int iRotation)
    {
        _iColumn = iColumn;
        _iRow = iRow;

        _iType = iType;

        // The stored rotation is the complement of the level's value, so a level rotation of 90 is
        // kept as 270 and 0 as 0; this is the target angle (0..359) randomizeSquare compares against.
        _iRotation = (360 - iRotation) % 360;

        _bTurnedOn = false;
        _bLightedOn = false;

        // The rotating child gets the already-inverted angle, not the raw level value.
        rs.InitData(_iColumn, _iRow, iType, _iRotation);

        // Debuging
        debugText.text = _iRow + "," + _iColumn;
    }
    
    
    //_____________________________________________________________________________________________________________
    // set Rotation of the square
    public void setRotatingSquare()
    {
        rs.SetRotation(_iRotation);
    }

    //_____________________________________________________________________________________________________________
    // Set animation when turn on the first square
    void setEndSquareAnimations()
    {
        
    }
    public void BlinkRed()
    {
        // Fades the overlay fully in over 0.3 s, then the completion callback fades it back out,
        // giving one red flash.
        iTween.FadeTo(blinkImg.gameObject, iTween.Hash("alpha", 1, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "BlinkRedEnd"));
    }
    /// <summary>
    /// Called by name through iTween's oncomplete, so renaming it silently breaks the fade-out.
    /// </summary>
    void BlinkRedEnd()
    {
        iTween.FadeTo(blinkImg.gameObject, iTween.Hash("alpha", 0, "time", 0.3f));
    }
    //_____________________________________________________________________________________________________________
    // Set animation when turn on the second square
    void setStartSquareAnimations()
    {
        rotateSquare.GetComponent<Animator>().SetInteger("status", 1);

        _bTurnedOn = true;
    }

    //_____________________________________________________________________________________________________________
    // Check the square type
    public void checkSquareType()
    {
        switch (_iType)
        {
            case Settings.SQUARE_END:     // Final square
                setEndSquareAnimations();
                break;
            case Settings.SQUARE_START:     // Start square
                setStartSquareAnimations();
                break;
        }
    }

    //_____________________________________________________________________________________________________________
    // Handle when player touch on the square

    public void onClickedSquare(bool playAni = true)    // Default parameter value
    {
        // When playAni is false the guard is skipped, so a call without animation still rotates
        // even before the game starts or while another square is moving.
        if (!TSGame.Instance.isStartGame() || TSGame.Instance.isMoving())
        {
            if (playAni)
                return;
        }

        // Moving stays true until onRotationFinished clears it; that blocks further animated
        // clicks in the meantime.
        TSGame.Instance.setMoving(true);

        // Clearing the visited flags on every square lets the next connectivity pass start fresh.
        TSGame.Instance._oMatrix.resetCheck();

        // Each click turns the square a further 90 degrees clockwise; from 270 the target is 180.
        int currentRotationZ = (int)rotateSquare.transform.localEulerAngles.z - 90;

        rs.InitRotation(currentRotationZ, playAni);

        Vector3 temp = rotateSquare.transform.localEulerAngles;

        // Unity reports localEulerAngles in the 0..360 range, so this reset only matters if a
        // negative value is read back.
        if (temp.z <= -360)
            temp.z = 0;

        rotateSquare.transform.localEulerAngles = temp;

        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.ROTATION);
    }


    //_____________________________________________________________________________________________________________
    // Stop square rotation when finish
    public void onRotationFinished()
    {
        rs.StopRotation();
        TSGame.Instance.setMoving(false);
    }

    //_____________________________________________________________________________________________________________
    // Get openings
    public bool[] getOpenings(out int iRotate)
    {
        bool[] openings = new bool[4];
        // Euler z is read as quarter turns 0..3; 1 and 3 are swapped because positive z turns
        // counter-clockwise while the tables below list clockwise steps.
        int currentRotation = (int)rotateSquare.transform.localEulerAngles.z / 90;
        if (currentRotation == 1)
        {
            currentRotation = 3;
        }
        else if(currentRotation == 3)
        {
            currentRotation = 1;
        }
        
        List<bool[]> openingTable;
        switch (_iType)
        {
            // Each table row gives Top, Right, Bottom, Left openings for one quarter turn; the
            // index comes from the swapped quarter count.
            case Settings.SQUARE_T: // T shape

                openingTable = new List<bool[]>
            {
                // Top, Right, Bottom, Left
                new bool[]{false, true, true, true},            // 0 degree
                new bool[]{true, false, true, true},            // 90 degree
                new bool[]{true, true, false, true},            // 180 degree
                new bool[]{true, true, true, false}             // 270 degree
            };

            openings = openingTable[currentRotation];
                break;
            case Settings.SQUARE_I: // straight
                openingTable = new List<bool[]>
            {
                // Top, Right, Bottom, Left
                new bool[]{false, true, false, true},           // 0 degree
                new bool[]{true, false, true, false},           // 90 degree
                new bool[]{false, true, false, true},           // 180 degree
                new bool[]{true, false, true, false}            // 270 degree
            };

            openings = openingTable[currentRotation];
                break;
            case Settings.SQUARE_L: // L shape
                openingTable = new List<bool[]>
                {
                    // Top, Right, Bottom, Left
                    new bool[]{false, true, true, false},           // 0 degree
                    new bool[]{false, false, true, true},           // 90 degree
                    new bool[]{true, false, false, true},           // 180 degree
                    new bool[]{true, true, false, false}            // 270 degree
                };

                openings = openingTable[currentRotation];
                break;
            case Settings.SQUARE_CROSS: // 4 way shape
                // A cross is open on all sides whatever its rotation.
                openings = new bool[] { true, true, true, true };
                break;
            case Settings.SQUARE_END: // End way shape
            // Start and end squares share one single-opening table, pointing down at 0 degrees.
            case Settings.SQUARE_START: // Start square: Treat Normal square

                openingTable = new List<bool[]>
                {
                    // Top, Right, Bottom, Left
                    new bool[]{false, false, true, false},           // 0 degree
                    new bool[]{false, false, false, true},           // 90 degree
                    new bool[]{true, false, false, false},           // 180 degree
                    new bool[]{false, true, false, false}            // 270 degree
                };

                openings = openingTable[currentRotation];
                break;
            // Any other type returns all sides closed.
            default:
                break;
        }

        // The out value is the swapped quarter count, not the raw angle.
        iRotate = currentRotation;
        return openings;
    }

    // ____________________________________________________________________________________________________________________
    // Check if this square is start square
    public bool isStartSquare()
    {
        if (_iType == Settings.SQUARE_START)
            return true;

        return false;
    }

    // ____________________________________________________________________________________________________________________
    // Get square column
    public int getColumn()
    {
        return _iColumn;
    }

    // ____________________________________________________________________________________________________________________
    // Get square row
    public int getRow()
    {
        return _iRow;
    }

    // ____________________________________________________________________________________________________________________
    // Randomize the square
    public void randomizeSquare()
    {
        // Keeps rerolling until the angle differs from the target, so a square never starts
        // already solved.
        while(rotateSquare.transform.localEulerAngles.z == _iRotation)
        {
            // Picks one of 0, -90, -180 or -270 degrees.
            int degree = -90 * Random.Range(0, 4);

            rs.SetRotation(degree);
        }

        // The start square always counts as powered regardless of angle; after the loop above, the
        // else-if branch cannot be true.
        if (_iType == Settings.SQUARE_START)    // Start square
            _bTurnedOn = true;  // Always turn on
        else if (rotateSquare.transform.localEulerAngles.z == _iRotation)
            _bTurnedOn = true;
        else
            _bTurnedOn = false;
    }

    // ____________________________________________________________________________________________________________________
    // Get square type
    int getType()
    {
        return _iType;
    }

    // ____________________________________________________________________________________________________________________
    // Get current rotation of square
    int getRotation()
    {
        return (int)rotateSquare.transform.localEulerAngles.z;
    }

    // ____________________________________________________________________________________________________________________
    // Light up the LED (the end square)
    public void turnOnLed(bool bValue)
    {
        // Only the end square has an LED; calls on other types do nothing.
        if (_iType != Settings.SQUARE_END)       // if this isn't the final square -> return
            return;

        // The flag makes repeated calls with the same value no-ops, so sound and animation fire
        // only on a real change.
        if (bValue && !_bLightedOn)
        {
            _bLightedOn = true;
            
            // Sound is skipped outside a running game, e.g. while the board is being built, and is
            // not restarted if already playing.
            if(TSGame.Instance.isStartGame())
                if (!TSSoundController.Instance.IsPlaying(TSSoundController.SOUND_TYPE.LIGHT_ON))
                    TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.LIGHT_ON);

            ledSquare.GetComponent<Animator>().SetInteger("status", 1);     // Light up
        }
        if(!bValue && _bLightedOn)
        {
            _bLightedOn = false;
            
            if (TSGame.Instance.isStartGame())
                if (!TSSoundController.Instance.IsPlaying(TSSoundController.SOUND_TYPE.LIGHT_OFF))
                    TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.LIGHT_OFF);

            ledSquare.GetComponent<Animator>().SetInteger("status", 2);     // Turn off
        }
    }

    // ____________________________________________________________________________________________________________________
    // Turning on square
    public void turnOnSquare(bool bValue)
    {
        // The start square keeps its own animation and on state; only other squares switch here.
        if (_iType != Settings.SQUARE_START)  // if this isn't the start square -> set image and animation
        {
            if (bValue)
            {
                rotateSquare.GetComponent<Animator>().SetInteger("status", 1);      // Turn on
            }
            else
            {
                rotateSquare.GetComponent<Animator>().SetInteger("status", 2);      // Turn off
            }

            _bTurnedOn = bValue;
        }
    }

    // ____________________________________________________________________________________________________________________
    // Check if this square is already turned on
    public bool isTurnedOn()
    {
        return _bTurnedOn;
    }

    // ____________________________________________________________________________________________________________________
    // Check if this square is already checked
    public bool isChecked()
    {
        return _bChecked;
    }

    // ____________________________________________________________________________________________________________________
    // Set check 
    public void setChecked(bool bValue)
    {
        _bChecked = bValue;
    }

    // ____________________________________________________________________________________________________________________
    // Use this for initialization
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
