/*
 * Moves a highlight across a grid of menu buttons with a gamepad stick and presses the highlighted
 * button with joystick button 0. Update turns a stick push past 0.6 into one step, then waits for
 * the stick to return to center before allowing another; horizontal wins over vertical. Steps wrap
 * at the edges and skip empty or inactive cells, sending ButtonExit to the old button and
 * ButtonEnter to the new one. After enabling or ChangeMenu, the first push only highlights the
 * current button, and presses are ignored until then.
 */
using UnityEngine;

[System.Serializable]
public class buttonsMenu
{
	public GameObject buttons;
	public int[] layout1 = new int[2];
	
}

/// <summary>
/// rowsColumns[0] is the row count and rowsColumns[1] the column count; menuButtons is indexed
/// [row][column] through MenuNavigation's indexer.
/// </summary>
[System.Serializable]
public class MenuTest
{
	//Array de los rows
	public int[] rowsColumns = new int[2];
    //Matrix de los botones en la row y column correspondiente
	public MenuNavigation[] menuButtons = new MenuNavigation[0];
}

[System.Serializable]
public class MenuNavigation
{
	public GameObject[] objectArray = new GameObject[0];
	
	public GameObject this[int index]
	{
        get { 
			return objectArray[index];  }
        set {
			objectArray[index] = value;  }
	}
}


public class GamePadSelection : MonoBehaviour 
{
	public MenuTest[] menus = new MenuTest[2];	// Varios Layouts para diferentes menus

	private bool canChangeButton;
	
	private int currentMenu;
	private int currentRow;
	private int currentColumn;
	
	private float horizontalInput;
	private float verticalInput;
	
	/// <summary>
	/// True after OnEnable or ChangeMenu until the first stick step. While it is true, a step
	/// highlights the current button without moving, and presses are skipped.
	/// </summary>
	private bool initialInput;
	
	private KeyCode enterButton;

	
	void Awake () 
	{
		enterButton = KeyCode.JoystickButton0;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnEnable ()
	{
		initialInput = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		horizontalInput = Input.GetAxis("MovementHorizontal");
		verticalInput = Input.GetAxis("MovementVertical");
		
		// Any stick value within ±0.6 on both axes re-arms canChangeButton, so holding a direction
		// moves only once.
		if(horizontalInput < -0.6f || horizontalInput > 0.6f)
		{
			if(canChangeButton && GameInfo.Instance.CanClick)
			{
				canChangeButton = false;
				ChangeColumn();
			}
		}
		else if(verticalInput < -0.6f || verticalInput > 0.6f)
		{
			if(canChangeButton && GameInfo.Instance.CanClick)
			{	
				canChangeButton = false;
				ChangeRow();
			}
		}
		else
		{
			canChangeButton = true;
		}
		
		if(Input.GetKeyUp(enterButton) && GameInfo.Instance.CanClick)
		{
			// Pressing enter in scene 2 records that a gamepad is in use.
			if(Application.loadedLevel == 2)
			{
				GameInfo.Instance.GamePad = true;
			}
			
			if(!initialInput)
			{
				menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonPressed", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	//Horizontal Check
	void ChangeColumn()
	{
		int dir;
		
		if(horizontalInput > 0.6f)
			dir = 1;
		else
			dir = -1;
		
		CheckColumn(dir);
	}
	
	void CheckColumn(int dir)
	{
		int wantedColumn = currentColumn;
		if(!initialInput)
		{
			do 
			{
				// search con direccion
				wantedColumn += dir;
				// si llegas al limite a un lado vas al otro
				if(wantedColumn < 0)
				{
					// Wraps left to the last column: with 4 columns, moving left from 0 gives 3.
					wantedColumn = menus[currentMenu].rowsColumns[1] - 1;
				}
				else if(wantedColumn >= menus[currentMenu].rowsColumns[1])
				{
					wantedColumn = 0;
				}  // el loop acaba cuando el objeto no es null y esta activo
			} while ( 
				!(menus[currentMenu].menuButtons[currentRow][wantedColumn]) ||
				!(menus[currentMenu].menuButtons[currentRow][wantedColumn].activeInHierarchy)
				);
		}
		
		// If the search lands back on the same button, as in a row with only one active button, no
		// messages are sent.
		if(menus[currentMenu].menuButtons[currentRow][wantedColumn] != menus[currentMenu].menuButtons[currentRow][currentColumn] ||
		initialInput)
		{
			menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonExit", SendMessageOptions.DontRequireReceiver);
			currentColumn = wantedColumn;
			menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonEnter", SendMessageOptions.DontRequireReceiver);
			
		}
		initialInput = false;
	}
	
	void ChangeRow()
	{
		int dir;
		
		// Pushing up gives -1, which moves toward row 0.
		if(verticalInput > 0.6f)
			dir = -1;
		else
			dir = 1;
			

		CheckRow(dir);
	}
	
	void CheckRow(int dir)
	{
		int wantedRow = currentRow;
		if(!initialInput)
		{
			do 
			{
				wantedRow += dir;
				if(wantedRow < 0)
				{
					wantedRow = menus[currentMenu].rowsColumns[0] -  1;
				}
				else if(wantedRow >= menus[currentMenu].rowsColumns[0])
				{
					wantedRow = 0;
				}
			} while ( 
				!(menus[currentMenu].menuButtons[wantedRow][currentColumn]) ||
				!(menus[currentMenu].menuButtons[wantedRow][currentColumn].activeInHierarchy)
				);
		}
		
		if(menus[currentMenu].menuButtons[wantedRow][currentColumn] != menus[currentMenu].menuButtons[currentRow][currentColumn] ||
		initialInput)
		{
			menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonExit", SendMessageOptions.DontRequireReceiver);
			currentRow = wantedRow;
			menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonEnter", SendMessageOptions.DontRequireReceiver);
		}
		initialInput = false;
	}
	
	//Cambiar de menu, llamar el controlador cada vez que entres en uno nuevo y pones el numero del ObjectArray en el que quieres ir
	void ChangeMenu(int num)
	{
		initialInput = true;
		// num is 1-based.
		currentMenu = num - 1;
		currentRow = 0;
		
		// Starts on the selected level's button. Level 5 has no fifth column, so it maps to row 1,
		// column 3. Menus 0, 1, 7 and 8 then reset to row 0, column 0.
		currentColumn = GameInfo.Instance.LevelSelected - 1;
		
		if(currentColumn == 4)
		{
			currentRow = 1;
			currentColumn = 3;
		}
		switch(currentMenu)
		{
			case 0:
				currentRow = 0; currentColumn = 0;
			break;
			
			case 1:
				currentRow = 0; currentColumn = 0;
			break;
			
			case 2:
			break;
			
			case 3:
			break;
			
			case 4:
			break;
			
			case 5:
			break;
			
			case 6:
			break;
			
			case 7:
				currentRow = 0; currentColumn = 0;
			break;
			
			case 8:
				currentRow = 0; currentColumn = 0;
			break;
			
			default:
			break;
			
		}
	}
	
	void ChangeNow()
	{
		 // Highlights the current button without sending ButtonExit to any other.
		 menus[currentMenu].menuButtons[currentRow][currentColumn].SendMessage("ButtonEnter", SendMessageOptions.DontRequireReceiver);
	}
}
