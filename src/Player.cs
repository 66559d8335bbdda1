using UnityEngine;

public class Player : MonoBehaviour {
	public tk2dTextMesh playerNameLabel;
	public tk2dUIItem sitButton;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		
	}
	void OnDisable()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
