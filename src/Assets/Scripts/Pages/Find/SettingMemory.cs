/*
 * A settings panel wired to the MemoryGamePage found on MainPanel. Start connects the size
 * toggles, the restart button, the sound toggle, the close button and the backdrop Container to
 * that page. The sound, restart and size actions and a click on Container each call SettingClosing
 * and hide Container. Restart, and a size different from the current one, also hide Animal and
 * rebuild the board through CreateColorsRange.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.Scripts.Pages.Find
{
	public class SettingMemory :  MonoBehaviour
	{
		public GameObject Animal;
		public List<UIToggle> FieldSizeChecks = new List<UIToggle>(); 
		public UIButton Restart;
		public UIToggle SoundCheck;
		public UIButtonSimple SettingClosingButton;
		public UIPanel MainPanel;
		public UIButtonSimple Container;

		/// <summary>
		/// Each pair is {columns, lines} and is chosen by the toggle's position in FieldSizeChecks,
		/// so the second toggle asks for 4 columns by 3 lines.
		/// </summary>
		private readonly List<List<int>> _settingSize = new List<List<int>>()
		{
			new List<int> { 3, 2 },
			new List<int> { 4, 3 },
			new List<int> { 4, 4}
		};

		private void Start()
		{
			var mainScript = MainPanel.gameObject.GetComponent<MemoryGamePage>();
			// The page's flag starts from the toggle's initial state, and SoundOnOff flips it on
			// each click.
			mainScript.OnOffColorNameSounds = SoundCheck.startsActive;

			int s = 0;
			foreach (var fieldSetting in FieldSizeChecks)
			{
				// Each pass makes its own copy because handlers that captured s would all see its
				// final value.
				int index = s;
				UIButtonSimple toogle = fieldSetting.GetComponent<UIButtonSimple>();
				toogle.Click += delegate {
					ChangSize(index, mainScript);
				};
				s++;
			}

			EventDelegate.Add(Restart.onClick, () => RestartClick(mainScript));

			UIButtonSimple toogleSound = SoundCheck.GetComponent<UIButtonSimple>();
			toogleSound.Click += delegate { 
				SoundOnOff(mainScript);
			};


			SettingClosingButton.Click += delegate {
				mainScript.SettingClosing();
			};

			Container.Click += delegate {
				Container.gameObject.SetActive(false);
				mainScript.SettingClosing();
			};
		}

		private void SoundOnOff(MemoryGamePage mainScript)
		{
			mainScript.OnOffColorNameSounds = !mainScript.OnOffColorNameSounds;
			mainScript.SettingClosing();
			Container.gameObject.SetActive(false);
		}

		private void RestartClick(MemoryGamePage mainScript)
		{
			mainScript.CreateColorsRange();
			mainScript.SettingClosing();
			Container.gameObject.SetActive(false);
			Animal.gameObject.SetActive(false);
		}

		private void ChangSize(int i, MemoryGamePage mainScript)
		{
			int amountButtonColumns = mainScript.AmountButtonColumns;
			int amountButtonLines = mainScript.AmountButtonLines;
			int columnsChecked = _settingSize[i][0];
			int linesChecked = _settingSize[i][1];

			// Choosing the size already in use leaves the board and the open panel untouched.
			if(amountButtonColumns == columnsChecked && amountButtonLines == linesChecked)
				return;

			Animal.gameObject.SetActive(false);
			mainScript.AmountButtonColumns = _settingSize[i][0];
			mainScript.AmountButtonLines = _settingSize[i][1];
			mainScript.CreateColorsRange();
			mainScript.SettingClosing();
			Container.gameObject.SetActive(false);
		}
	}

}
