using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back key calls OnBack of the screen on top of the stack.
/// </summary>
public class BackKeyManager : Singleton<BackKeyManager> {
	Stack<IBackable> backStack = new Stack<IBackable>();

	public void InitBackKeyMgr() {
		backStack.Clear();
	}

	public void PushStack(IBackable backable) {
		backStack.Push(backable);
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && backStack.Count > 0) {
			backStack.Peek().OnBack();
		}
	}
}
