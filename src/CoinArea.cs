using UnityEngine;
using UnityEngine.UI;

public class CoinArea : Singleton<CoinArea> {
	[SerializeField] Text coinText;

	public void InitCoinArea(int stageIdx) {
		coinText.text = PlayerPrefsManager.Instance.GetCoin().ToString();
	}
}
