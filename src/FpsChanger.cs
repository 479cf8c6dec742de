using UnityEngine;

public class FpsChanger : MonoBehaviour {
	private int frameRate = 60;

	public int FrameRate{
		get{return frameRate;}
		set{frameRate = value;
			Application.targetFrameRate = this.frameRate;}
	}

	// Use this for initialization
	void Start () {
		// Runs the value back through the setter, so the serialized rate reaches
		// Application.targetFrameRate.
		this.FrameRate = frameRate;
	}

	// Update is called once per frame
	void Update () {
	}
}
