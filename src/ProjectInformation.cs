/*
 * Counts app launches in PlayerPrefs and holds a static game-process counter that other code sets
 * and reads.
 */
using UnityEngine;
public class ProjectInformation : MonoBehaviour
{
    private static int countOfOpenGame = 0;

	private static int countOfGameProcesses;

	public static int GetCountOfOpenGame()
	{
		return countOfOpenGame;
	}

	public static int GetCountOfGameProcesses()
	{
		return countOfGameProcesses;
	}

    public static void SetCountOfGameProcesses(int value)
    {
        countOfGameProcesses = value;
    }

	public void Awake()
	{
		// The first run stores 1; later runs increment the saved value, so a stored 4 becomes 5.
		// Every Awake of an instance adds one.
		if(!PlayerPrefs.HasKey("countOfOpenGame"))
		{
			countOfOpenGame = 1;
			PlayerPrefs.SetInt("countOfOpenGame", countOfOpenGame);
		}
		else
		{
			countOfOpenGame = PlayerPrefs.GetInt("countOfOpenGame");
			countOfOpenGame++;
			PlayerPrefs.SetInt("countOfOpenGame", countOfOpenGame);
		}
	}
}
