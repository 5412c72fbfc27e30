// Stand-in for 2D Toolkit (tk2d): the text mesh, sprite, clipped sprite, sprite animator and toggle button group
// members that the scripts call. Nothing is drawn; each keeps what it would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
}

public class tk2dSprite : MonoBehaviour {
	public string spriteName = "";

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dClippedSprite : MonoBehaviour {
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

// A clip with a time plays once, then completes; any other clip loops.
public class tk2dSpriteAnimationClip {
	public string name;
	public float time;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
	public tk2dSpriteAnimationClip CurrentClip;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	float left;

	public void Play(string name) {
		CurrentClip = clips.Find(c => c.name == name) ?? new tk2dSpriteAnimationClip { name = name };
		left = CurrentClip.time;
	}

	void Update() {
		if (left > 0 && (left -= Time.deltaTime) <= 0 && AnimationCompleted != null) AnimationCompleted(this, CurrentClip);
	}
}

// Selecting a toggle sends the change message to the target.
public class tk2dUIToggleButtonGroup : MonoBehaviour {
	public GameObject sendMessageTarget;
	public string SendMessageOnChangeMethodName;
	int selectedIndex;

	public int SelectedIndex {
		get { return selectedIndex; }
		set {
			selectedIndex = value;
			sendMessageTarget.SendMessage(SendMessageOnChangeMethodName);
		}
	}
}
