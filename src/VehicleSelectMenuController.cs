using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Vehicle choice: one model for each of the run's player vehicles, in the same order.
/// </summary>
public class VehicleSelectMenuController : MonoBehaviour
{
	/// <summary>
	/// Static, so the run scene reads the choice after the scene load.
	/// </summary>
	public static int SELECTED_VEHICLE_INDEX;
	
	public GameObject[] vehicles;
	public Text vehicleName;
	
	void Start ()
	{
		Select (SELECTED_VEHICLE_INDEX);
	}
	
	public void OnNextClicked ()
	{
		Select ((SELECTED_VEHICLE_INDEX + 1) % vehicles.Length);
	}
	
	public void OnPlayClicked ()
	{
		SceneManager.LoadScene (2);
	}
	
	private void Select (int index)
	{
		SELECTED_VEHICLE_INDEX = index;
		for (int i = 0; i < vehicles.Length; i++)
		{
			vehicles [i].SetActive (i == index);
		}
		vehicleName.text = vehicles [index].name;
	}
}
