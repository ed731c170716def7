/*
 * Drives the showroom's buy and select buttons from Showroom's current index, a price table, and
 * ownership and coin counts kept in PlayerPrefs. Each frame it caches the index and coins, hides
 * Select for cars barred on highway scenes, and shows the price of cars not yet owned. BuyVehicle
 * spends the coins cached by the last Update.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowroomHandler : MonoBehaviour {

	private static ShowroomHandler _Instance;

	public static ShowroomHandler Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(ShowroomHandler)) as ShowroomHandler;
			}
			return _Instance;
		}
	}

	public int[] highwayForbiddenCarIDs;
	public GameObject selectButton;
	public GameObject cantSelectThisVehicle;
	public GameObject buyThisVehicle;
	public GameObject notEnoughCoins;

	public Text priceLabel;

	private int playerCoins;
	private int carIndex;

	public int[] vehiclePrices;

	private bool forbidden;

	public Camera showroomCamera;

	private void Awake()
	{
		// Makes the first vehicle owned from the start; ownership is tested only by whether this
		// key exists, not by its value.
		if(!PlayerPrefs.HasKey("OwnedCarIndex0"))
		{
			PlayerPrefs.SetInt("OwnedCarIndex0", 1);
		}
	}

	void OnEnable()
	{
		if(PlayerPrefs.GetInt("LensFlares") == 0)
		{
			showroomCamera.GetComponent<FlareLayer>().enabled = false;
		}
		else
		{
			showroomCamera.GetComponent<FlareLayer>().enabled = true;
		}
	}

	void Update ()
	{
		carIndex = Showroom.Instance.carIndex;
		playerCoins = PlayerPrefs.GetInt("PlayerCoins");
		if(Showroom.Instance.highwayMode)
		{
			// Stops at the first match, so forbidden ends true only when carIndex is in the list.
			for(int i = 0; i < highwayForbiddenCarIDs.Length; i++)
			{
				if(carIndex == highwayForbiddenCarIDs[i])
				{
					forbidden = true;
					cantSelectThisVehicle.SetActive(true);
					break;
				}
				else
				{
					forbidden = false;
					cantSelectThisVehicle.SetActive(false);
				}
			}
		}
		else
		{
			forbidden = false;
			cantSelectThisVehicle.SetActive(false);
		}
		if(PlayerPrefs.HasKey("OwnedCarIndex" + carIndex.ToString()))
		{
			buyThisVehicle.gameObject.SetActive(false);
			if(!forbidden)
			{
				selectButton.SetActive(true);
			}
			else
			{
				selectButton.SetActive(false);
			}
		}
		else
		{
			buyThisVehicle.gameObject.SetActive(true);
			selectButton.SetActive(false);
			// vehiclePrices is indexed by car index, so it needs an entry for each vehicle.
			priceLabel.text = vehiclePrices[carIndex].ToString();
		}
	}

	public void BuyVehicle()
	{
		if(playerCoins >= vehiclePrices[carIndex])
		{
			notEnoughCoins.SetActive(false);
			PlayerPrefs.SetInt("OwnedCarIndex" + carIndex.ToString(), 1);
			PlayerPrefs.SetInt("PlayerCoins", playerCoins - vehiclePrices[carIndex]);
		}
		else
		{
			notEnoughCoins.SetActive(true);
			// With a price of 500 and 320 coins, the message asks for 180 more.
			notEnoughCoins.GetComponentInChildren<Text>().text = "You have to earn " + (vehiclePrices[carIndex] -  playerCoins).ToString() + " tokens too!";
		}
	}
}
