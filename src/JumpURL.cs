using UnityEngine;

public class JumpURL : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the given address with the platform's default handler.
	/// </summary>
	public void OnClickJumpURL(string url)
	{
		Application.OpenURL(url);
	}
}
