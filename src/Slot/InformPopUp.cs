/*
 * Shows an info text for timeShow seconds or until tapped, then hides it and calls the callback
 * given to Init. Init must come before Run. Finish reuses Start to hide the text and reset the
 * timer before the callback runs, which stops Update from finishing twice and lets the callback
 * start a new message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class InformPopUp : MonoBehaviour
    {
        [SerializeField]
        private GameObject informerObj;
        [SerializeField]
        private Text infoText;

        [SerializeField]
        private float timeShow;
        private float timer;

        private System.Action callback;

        private bool isActive;

        private void Start()
        {
            informerObj.SetActive(false);
            isActive = false;
            timer = 0;
        }

        void Update()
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

        public void Init(string infoStr, System.Action callback)
        {
            infoText.text = infoStr;
            this.callback = callback;
        }

        public void Run()
        {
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
