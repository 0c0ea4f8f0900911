/*
 * Tutorial popup with snap-scrolled pages, each with its own Animator. Only the page in view
 * animates, playing a state named after the current country type. SetTexts fills the localized
 * descriptions and writes one character per sample Text from the string chosen for the country.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialPopup : BasePopup, ISnapListen {

	[SerializeField] SnapScrollView snapScroll;
	[SerializeField] Text[] tutoDescs;
	[SerializeField] Animator[] anis;

	[SerializeField] string[] t1Tutorial;
	[SerializeField] string[] t2Tutorial;
	[SerializeField] string[] t3Tutorial;

	[SerializeField] Text[] t1Texts;
	[SerializeField] Text[] t2Texts;
	[SerializeField] Text[] t3Texts;

	int currIdx;
	public override void PreInit() {
		base.PreInit();
		snapScroll.InitSnapScrollView(0, this);
	}

	public override void SetTexts() {
		base.SetTexts();
		for(int i=0; i < tutoDescs.Length;i++) {
			tutoDescs[i].text = GameUtil.GetTextValue("tutorial" + (i+1), tutoDescs[i]);
		}

		CountryType cType = CountryManager.Instance.currCountryType;
		for(int i=0;i< t1Texts.Length; i++) {
			// Indexes the arrays with (int)cType-1, so entry 0 belongs to country type value 1.
			// Each Text takes the character at its own position.
			t1Texts[i].text = t1Tutorial[(int)cType-1][i].ToString();
			t1Texts[i].font = CountryManager.Instance.GetCurrFontByCurrCountry(t1Texts[i].text);
		}

		for(int i=0;i< t2Texts.Length; i++) {
			t2Texts[i].text = t2Tutorial[(int)cType-1][i].ToString();
			t2Texts[i].font = CountryManager.Instance.GetCurrFontByCurrCountry(t2Texts[i].text);
		}

		for(int i=0;i< t3Texts.Length; i++) {
			t3Texts[i].text = t3Tutorial[(int)cType-1][i].ToString();
			t3Texts[i].font = CountryManager.Instance.GetCurrFontByCurrCountry(t3Texts[i].text);
		}
	}

	public override void ShowPopup() {
		base.ShowPopup();
		snapScroll.SetPageForIndex(0);
		for(int i=0;i<anis.Length;i++) {
			anis[i].enabled = false;
		}

		SetAnimation(0);
	}

	public void ShowTutorialPopup(int startIdx) {
		base.ShowPopup();
		snapScroll.SetPageForIndex(startIdx);
		for(int i=0;i<anis.Length;i++) {
			anis[i].enabled = false;
		}

		SetAnimation(startIdx);
	}

	public void OnListen(int idx) {
		// Ignores the page already shown; otherwise it disables the old animator before starting
		// the new one.
		if(idx == currIdx) return;
		anis[currIdx].enabled = false;
		SetAnimation(idx);
	}
	void SetAnimation(int newIdx) {
		anis[newIdx].enabled = true;
		anis[newIdx].Play(CountryManager.Instance.currCountryType.ToString(), 0, 0);
		currIdx = newIdx;
	}



}
