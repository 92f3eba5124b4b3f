using UnityEngine;

public class SceneChanger : MonoBehaviour {
	public bool ChangeFlag;
	[SerializeField]
	private Animator SceneChangerAnimetor;
	// Use this for initialization
	void Start () {
		this.ChangeFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SceneChangeStart()
	{
		this.SceneChangerAnimetor.CrossFade("SceneChangerOn", 0.1f);
	}
	public void SceneChangeStay()
	{
	}
	public void SceneChangeEnd()
	{
		// Called by an animation event at the end of the transition. ChangeFlag starts false in
		// Start.
		this.ChangeFlag = true;
	}
}
