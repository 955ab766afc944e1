using UnityEngine.UI;
using UnityEngine;


public class TSLevelButton : MonoBehaviour
{
    public Text LevelText;
    public GameObject StarsGroup;
	public Image Star1;
	public Image Star2;
	public Image Star3;
    public Image medalImg;

    public bool IfClickable()
    {
        //the level unlocked is clickable
        if (GetComponent<Image>().sprite.name == "but_level_0")
        {
            return true;
        }
        return false;
    }
    
	// Use this for initialization
	void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

}
