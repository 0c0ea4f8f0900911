public enum EffectSound {
	Touch
}
