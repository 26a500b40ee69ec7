/*
 * Menu button handlers: each plays a sound, then loads the Slot scene or opens the payouts table
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Menu
{
	public class MenuManager   : MonoBehaviour 
	{

		public void OnClickPlay()
		{
			Sound.Instance.PlayDoubleQuick();
			SceneManager.LoadScene("Slot");
		}

		public void OnClickPaytable()
		{
			Sound.Instance.PlayDoubleQuick();
			PopUpWindows.PopUpManager.Instance.ShowPayoutsTable();
		}




	}
}
