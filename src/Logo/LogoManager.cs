/*
 * Plays a clip at start, then loads the Menu scene once accumulated frame time passes
 * timeNextScene, or at once when OnClick is called.
 */
using UnityEngine;

namespace Logo
{
	public class LogoManager : MonoBehaviour 
	{
		[SerializeField] private AudioClip yahoClip;
		[SerializeField] private float timeNextScene;
		private float time;

		private void Start()
		{
			Sound.Instance.PlaySound(yahoClip);
		}
		private void Update()
		{
			time += Time.deltaTime;
			if(time>timeNextScene)
				LoadNextScene();
		}

		private void LoadNextScene()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
		}

		public void OnClick()
		{
			LoadNextScene();
		}
	}
}
