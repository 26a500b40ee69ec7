/*
 * Shows the win pop-up for timeShow seconds or until tapped, then hides it and calls the callback
 * set by Init. Run also starts the FlyManager badge showing GameSettings.wonMoney. Finish reuses
 * Start to reset before the callback, so Update cannot finish twice and the callback may start
 * another pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class WonPopUp : MonoBehaviour
    {
        [SerializeField]
        private GameObject informerObj;
        [SerializeField]
        private FlyManager flyManager;

        [SerializeField]
        private float timeShow;

        private float timer;

        private System.Action callback;

        private bool isActive ;
      
        private void Start()
        {
            informerObj.SetActive(false);
            isActive = false;
            timer = 0;
        }

        private void Update()
        {
            if (isActive)
            {
                timer += Time.deltaTime;
                if (timer > timeShow)
                {
                    Finish();
                }
            }

        }

        public void Init(System.Action callback)
        {
            this.callback = callback;
        }

        public void Run()
        {
            flyManager.SetText("$ " + GameSettings.Instance.wonMoney);
            flyManager.Run();
            informerObj.SetActive(true);
            isActive = true;
        }

        public void OnTap()
        {
            Finish();
        }

        private void Finish()
        {
            Start();
            callback();
        }
    }
}
