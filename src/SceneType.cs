public enum SceneType {
	SelectStage,
	SelectLevel,
	InGame
}
