/*
 * Drives a payouts screen. One component shows or hides scroll arrows from a horizontal
 * ScrollRect's normalized position. The other fills text cells from the GameSettings singleton at
 * Start: for each of payoutForSingle, payoutForDouble and payoutForFive it writes the base value,
 * its double and its triple into three column arrays, formatted as dollar strings. Each column
 * array's length sets how many settings entries are read, so those settings arrays must be at
 * least as long.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Payouts
{
	public class ButtonObserver : MonoBehaviour 
	{
		[SerializeField] private GameObject arrowForwardObj;
		[SerializeField] private GameObject arrowBackObj;
		[SerializeField] private ScrollRect scrollRect;
		private bool isVisiableForward;
		private bool isVisiableBack;

		private void Start ()
		{
			arrowForwardObj.SetActive(true);
			arrowBackObj.SetActive(false);
			isVisiableForward = true;
			isVisiableBack = false;
		}

		private void Update ()
		{
			// Below 0.1 the forward arrow shows, above 0.9 the back arrow shows, and in between
			// both hide; the flags stop SetActive from being repeated every frame.
			bool front = (scrollRect.horizontalNormalizedPosition) < 0.1f;
			bool back = (scrollRect.horizontalNormalizedPosition) > 0.9f;

			if(front && !isVisiableForward)
			{
				arrowForwardObj.SetActive(true);
				isVisiableForward = true;
			}

			if(back && !isVisiableBack)
			{
				arrowBackObj.SetActive(true);
				isVisiableBack = true;
			}

			if(!front && !back)
			{
				if(isVisiableForward || isVisiableBack)
				{
					arrowForwardObj.SetActive(false);
					arrowBackObj.SetActive(false);
					isVisiableForward = false;
					isVisiableBack = false;
				}
			}
		}

		/// <summary>
		/// Hides both arrows and jumps to the right end; the next Update sees a position above 0.9
		/// and shows the back arrow.
		/// </summary>
		public void OnForceButton()
		{
			Clear();
			scrollRect.horizontalNormalizedPosition = 1f;
		}

		public void OnBeckforceButton()
		{
			Clear();
			scrollRect.horizontalNormalizedPosition = 0f;
		}

		private void Clear()
		{
			arrowForwardObj.SetActive(false);
			arrowBackObj.SetActive(false);
			isVisiableForward = false;
			isVisiableBack = false;
		}
	}
}
namespace Payouts
{
	public class PayoutsManager : MonoBehaviour 
	{
		[SerializeField] private Text[] textForSingleColSec;
		[SerializeField] private Text[] textForSingleColFird;
		[SerializeField] private Text[] textForSingleColFour;
		[SerializeField] private Text[] textForDoubleColSec;
		[SerializeField] private Text[] textForDoubleColFird;
		[SerializeField] private Text[] textForDoubleColFour;
		[SerializeField] private Text[] textForFiveColSec;
		[SerializeField] private Text[] textForFiveColFird;
		[SerializeField] private Text[] textForFiveColFour;
		[SerializeField] private Text[] textForScatters;

		public void OnClick()
		{
			Sound.Instance.PlayBeep();

			PopUpWindows.PopUpManager.Instance.Close();
		}

		public void Start()
		{
			InitFirstTable();
			InitSecondTable();
			InitFirdTable();
			InitFourTable();
		}

		/// <summary>
		/// By index, the three column arrays get the base payout, twice it and three times it.
		/// </summary>
		private void InitFirstTable()
		{
			string text = null;
			for (int i = 0; i < textForSingleColSec.Length; i++) 
			{
				text = Converter(GameSettings.Instance.payoutForSingle[i]);
				textForSingleColSec[i].text = text;
			}
			for (int i = 0; i < textForSingleColFird.Length; ++i) 
			{
				text = Converter((GameSettings.Instance.payoutForSingle[i] * 2));
				textForSingleColFird[i].text = text;
			}
			for (int i = 0; i < textForSingleColFour.Length; ++i) 
			{
				text = Converter((GameSettings.Instance.payoutForSingle[i] * 3));
				textForSingleColFour[i].text = text;
			}
		}

		private void InitSecondTable()
		{
			string text = null;
			for (int i = 0; i < textForDoubleColSec.Length; ++i)
			{
				text = Converter(GameSettings.Instance.payoutForDouble[i]);
				textForDoubleColSec[i].text = text;
			}
			for (int i = 0; i < textForDoubleColFird.Length; i++)
			{
				text = Converter((GameSettings.Instance.payoutForDouble[i] * 2));
				textForDoubleColFird[i].text = text;
			}
			for (int i = 0; i < textForDoubleColFour.Length; i++)
			{
				text = Converter((GameSettings.Instance.payoutForDouble[i] * 3));
				textForDoubleColFour[i].text = text;
			}
		}

		private void InitFirdTable()
		{
			string text = null;
			for (int i = 0; i < textForFiveColSec.Length; ++i)
			{
				text = Converter(GameSettings.Instance.payoutForFive[i]);
				textForFiveColSec[i].text = text;
			}

			for (int i = 0; i < textForFiveColFird.Length; i++)
			{
				text = Converter((GameSettings.Instance.payoutForFive[i] * 2));
				textForFiveColFird[i].text = text;
			}

			for (int i = 0; i < textForFiveColFour.Length; i++)
			{
				text = Converter((GameSettings.Instance.payoutForFive[i] * 3));
				textForFiveColFour[i].text = text;
			}
		}
		private void InitFourTable()
		{
			string text = null;
			for (int i = 0; i < textForScatters.Length; ++i)
			{
				// Scatter cells show a plain count with a suffix and skip Converter.
				text = GameSettings.Instance.freeGameForScatters[i].ToString() + " free game";
				textForScatters[i].text = text;
			}
		}

		/// <summary>
		/// Gives "$ " plus the absolute value with exactly two decimals, cut rather than rounded,
		/// and commas every three integer digits. Example: 1234.5 prints as "1234.5", one decimal
		/// digit gets a "0" to make "1234.50", dotIndex is 4, a comma goes in at index 1, and the
		/// result is "$ 1,234.50".
		/// </summary>
		private string Converter(float number)
		{
			number = Mathf.Abs(number);
			int dotIndex = 0;
			string converted = number.ToString (System.Globalization.CultureInfo.InvariantCulture);
			if(converted.Contains("."))
			{
				dotIndex = converted.IndexOf (".");

				// More than two digits after the dot are cut to two, so "2.345" becomes "2.34".
				if((converted.Length - 1) - dotIndex > 2)
				{
					converted = converted.Remove (dotIndex+3);
				}

				if((converted.Length - 1) - dotIndex == 1)
				{
					converted += "0";
				}
			}
			else
			{
				converted += ".00"; 
			}
			dotIndex = converted.IndexOf (".");
			// Commas go in at dotIndex-3, dotIndex-6 and so on; each insert lies left of the one
			// before, so earlier commas never shift a later index.
			if(dotIndex > 3)
				for(int i = 0; i < dotIndex; i++)
				{
					if(i % 3 == 0 && i != 0)
						converted = converted.Insert ((dotIndex-i), ",");
				}
			converted = "$ " + converted;
			return converted;
		}
	}
}
