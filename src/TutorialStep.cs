public enum TutorialStep {
	None,
	Done
}
