public enum ButtonType {
	Locked,
	Challanging,
	Cleard
}
