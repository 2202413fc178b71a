using UnityEngine;
using UnityEngine.UI;

namespace BRIVEVEL
{
	/// <summary>
	/// The hero's spawn, health bar and gold purse.
	/// </summary>
	public class NKPlayerManager : MonoBehaviour
	{
		public static NKPlayerManager Instance;

		public HeroAnimationController playerController;
		public GameObject player;
		public Transform spawnPoint;
		public Slider playerHealthSlider;
		public Image healthFillImage;
		public Text goldLabel;

		void Awake ()
		{
			Instance = this;
		}

		void Start ()
		{
			addPlayerGold (0);
		}

		public void addPlayerGold (double value)
		{
			// DailyBonusManager adds its souls to the same stored purse, so it is read first.
			double gold = PlayerPrefs.GetInt (VALDANIXConstants.PLAYER_GOLD, 0) + value;
			PlayerPrefs.SetInt (VALDANIXConstants.PLAYER_GOLD, (int)gold);
			goldLabel.text = NKNumber.format (gold);
		}

		public void savePlayerGold (bool save)
		{
			// The purse is stored on every change; true also writes the prefs out.
			if (save) {
				PlayerPrefs.Save ();
			}
		}

		public void DespawnPlayer ()
		{
			player.SetActive (false);
		}

		public void SpawnPlayer ()
		{
			player.transform.position = spawnPoint.position;
			player.SetActive (true);
		}
	}
}
