public enum PopupType {
	SettingTuto,
	TutorialPopup,
	CreditPopup,
	CollectPopup,
	CoinAdPopup
}
