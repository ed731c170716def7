/*
 * Loads one prefab per Vehicle_List member from Resources/PlayerVehicles on Awake and stores it at
 * that member's index, so Showroom's car indices follow the enum's order.
 */
using UnityEngine;

public class VehicleList : MonoBehaviour 
{
	
	private static VehicleList _Instance;
	
	public static VehicleList Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(VehicleList)) as VehicleList;
			}
			return _Instance;
		}
	}

	internal enum Vehicle_List
	{
		Truck1, 
		Truck2, 
		Truck3, 
		Truck4, 
		Truck5,
		Truck6,
		Truck7,
		Truck8, 
		Truck10
	};

	internal GameObject[] playerCars;
	
	internal Vehicle_List _vehicleList;

	private void Awake()
	{
		playerCars = new GameObject[System.Enum.GetValues(typeof(Vehicle_List)).Length];
		for(int i = 0; i < playerCars.Length; i++)
		{
			// Index i maps to a member name because the members keep default values counting up
			// from 0.
			playerCars[i] = (GameObject) (Resources.Load("PlayerVehicles/" + System.Enum.GetName(typeof(Vehicle_List), i), typeof(GameObject)));
		}
	}
}
