/*
 * Runs a weighted prize wheel that spins on click or automatically after autoTime, then closes its
 * popup doneTime after the spin ends. Start fills a pool with one entry per sector of positive
 * weight. Each spin picks a pool entry uniformly, subtracts the smallest weight from it, and drops
 * it once its weight reaches zero, refilling the pool when it is empty. So a sector wins about
 * weight/minimum times per refill: weights 2 and 1 give sector 0 two wins and sector 1 one win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PopUpWindows;
namespace Wheel
{
    public class WheelPresenter : MonoBehaviour
    {
        [SerializeField]
        WheelManager wheelManager;

        List<Probability> probabilitisList;
        float minProbability;
        bool isClicked;
        bool isDone;
        bool isExit;
        int sectorToWin;
        float workTimer;
        
        private void Start()
        {
            probabilitisList = new List<Probability>();
            CopyListProbabilitys();

            // The smallest positive weight; sectors of zero or less never enter the pool.
            minProbability = float.MaxValue;
            foreach (var x in GameSettings.Instance.wheelSectorProbability)
            {
                if (x > 0f && minProbability > x)
                {
                    minProbability = x;
                }
            }

            int sectorQty = GameSettings.Instance.wheelSectorProbability.Length;
            // The count includes zero-weight sectors, so they appear on the wheel but can never
            // win.
            wheelManager.Init(sectorQty, 1.5f, 1);
            isClicked = false;
            isDone = false;
            isExit = false;

            workTimer = 0f;
        }

        private void Update()
        {
            if (isExit)
            {
                return;
            }

            // The timer counts toward the auto spin until Finish resets it, then counts toward
            // closing.
            workTimer += Time.deltaTime;
            if (!isClicked && workTimer > GameSettings.Instance.autoTime)
            {
                OnSpin();
            }
            
            if (isDone && workTimer > GameSettings.Instance.doneTime)
            {
                // isExit is set before Close so Update stops and Close runs only once.
                isExit = true;
                Close();    
            }
        }

        public void OnSpin()
        {
            // Guards against a second spin from a repeat click or the auto-spin timer.
            if (!isClicked)
            {
                Sound.Instance.PlayClean();
                Sound.Instance.PlayElevator();
                isClicked = true;
                sectorToWin = RandomNumberSector();
                wheelManager.Run(sectorToWin, Finish);
            }
        }

        private void Finish()
        {
            Sound.Instance.PlayFanfare();

            // Adds to the total rather than replacing it.
            GameSettings.Instance.wonWheelMultiplic += GameSettings.Instance.multiplic[sectorToWin];
            

            workTimer = 0f;
            isDone = true;
            

        }
        private void Close()
        {
            PopUpManager.Instance.Close();
            
            
        }
        private int RandomNumberSector()
        {
            if (probabilitisList.Count == 0)
            {
                CopyListProbabilitys();
            }
            int randomIndex = Random.Range(0, probabilitisList.Count);

            probabilitisList[randomIndex].probability -= minProbability;
            sectorToWin = probabilitisList[randomIndex].sectorNumber;
            // A weight of 2.5 with minimum 1 stays for three picks (1.5, 0.5, then -0.5).
            if (probabilitisList[randomIndex].probability <= 0f)
            {
                probabilitisList.RemoveAt(randomIndex);
            }

            return sectorToWin;
        }

        /// <summary>
        /// Appends without clearing, so it is only called on an empty list.
        /// </summary>
        private void CopyListProbabilitys()
        {
            for (int i = 0; i < GameSettings.Instance.wheelSectorProbability.Length; i++)
            {
                if (GameSettings.Instance.wheelSectorProbability[i] > 0f)
                {
                    Probability probability = new Probability();
                    probability.probability = GameSettings.Instance.wheelSectorProbability[i];
                    probability.sectorNumber = i;
                    probabilitisList.Add(probability);
                }

            }
        }

        /// <summary>
        /// Mutable so RandomNumberSector can lower the weight in place.
        /// </summary>
        public class Probability
        {
            public float probability;
            public int sectorNumber;
        }
    }
}
